/*
 * Gathers input each frame for up to four local players, through Rewired and Unity's legacy Input,
 * into parallel per-player pressed/released/held flag arrays, then acts on those flags to drive
 * menus, inventory, toolbar items, special abilities, death screens and debug shortcuts. Setup
 * must run in order: RealAwake builds the arrays, default schemes and action names once the player
 * agents exist, SetInGameControllers binds joysticks to Rewired players, and RealStart links each
 * active player's GUI and calls ChangeKeys. Update first samples buttons into the flags, then
 * consumes them in a second loop and clears most of them. FixedUpdate clears the attack flags and
 * counts down a short global gameplay lock. Public helpers such as keyCheck, keyCheckHeld,
 * GetAnalogNEWS, analogNEWSUpdate and the vibration methods answer input queries for a given agent
 * or slot outside that loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Rewired;

/// <summary>
/// One component serves every local player. Per-player state lives in arrays indexed 0-3 by slot,
/// and an agent's 1-based isPlayer value maps to slot isPlayer - 1.
/// </summary>
public class PlayerControl : MonoBehaviour
{
	/// <summary>
	/// Cached GameController singleton. Awake fills it, and every other method assumes it is set
	/// before use.
	/// </summary>
	private GameController gc;

	public GameResources gr;

	public int players;

	public int playersWithClients;

	public GameObject[] inventory;

	/// <summary>
	/// Global gameplay lock checked in Update's second loop. When it is set to 1, FixedUpdate steps
	/// it to 2 and then to 0, so it clears after two physics steps unless set again.
	/// </summary>
	public int cantPressGameplayButtons;

	/// <summary>
	/// Per-player combined gameplay lock. It is 1 while any reason array below holds exactly 1 for
	/// that player, and SetCantPressGameplayButtons rebuilds it. Sized playersWithClients (5), so
	/// indices 0-4 are valid.
	/// </summary>
	public int[] cantPressGameplayButtonsP;

	/// <summary>
	/// Per-player lock written directly through the "Menu" type and left out of the rebuild, so it
	/// stays until set again. Update's sampling and keyCheck need both this and
	/// cantPressGameplayButtonsP at 0.
	/// </summary>
	public int[] cantPressGameplayButtonsPB;

	/// <summary>
	/// This and the following reason arrays each record one cause of blocked gameplay input per
	/// player. Only a value of exactly 1 counts when the combined lock is rebuilt.
	/// </summary>
	public int[] cantPressGameplayButtonsDead;

	public int[] cantPressGameplayButtonsEnraged;

	public int[] cantPressGameplayButtonsDizzy;

	public int[] cantPressGameplayButtonsDizzyB;

	public int[] cantPressGameplayButtonsElectrocuted;

	public int[] cantPressGameplayButtonsBite;

	public int[] cantPressGameplayButtonsTeleport;

	public int[] cantPressGameplayButtonsTrip;

	public int[] cantPressGameplayButtonsJump;

	public int[] cantPressGameplayButtonsFellInHole;

	public int[] cantPressGameplayButtonsCharge;

	public int[] cantPressGameplayButtonsCinematics;

	public int[] cantPressGameplayButtonsChatlog;

	public int[] cantPressGameplayButtonsAttract;

	public MainGUI[] mainGUI;

	public WorldSpaceGUI[] worldSpaceGUI;

	public InvInterface[] invInterface;

	/// <summary>
	/// Agents for the four slots, copied from gc.playerAgent through playerAgent4. Slots 3 and 4
	/// are only waited for in four-player mode, so outside it they hold whatever gc has, which can
	/// be null.
	/// </summary>
	public Agent[] player;

	/// <summary>
	/// Agent that ChangeKeys marks as using the keyboard, or null when player 1 is set to gamepad.
	/// The number-key toolbar code in Update operates this agent's inventory.
	/// </summary>
	public Agent keyboardPlayer;

	public CameraScript myCamera;

	/// <summary>
	/// Set to "Keyboard" or "Xbox" by ChangeKeys. In ChangeKeys' fallback branch, controller1
	/// decides whether later players take the xbox scheme of their own number or the one below it.
	/// </summary>
	public string controller1;

	public string controller2;

	public string controller3;

	public string controller4;

	public ControllerScheme keyboard;

	public ControllerScheme xbox1;

	public ControllerScheme xbox2;

	public ControllerScheme xbox3;

	public ControllerScheme xbox4;

	/// <summary>
	/// Attack flags are cleared in FixedUpdate, not at the end of Update. A press therefore stays
	/// visible from the frame that samples it until the next physics step, even across several
	/// rendered frames.
	/// </summary>
	public bool[] pressedAttack;

	public bool[] releasedAttack;

	public bool[] heldAttack;

	/// <summary>
	/// This and the other pressed/released/held flags below are set in Update's first loop, read in
	/// its second loop in the same frame, and cleared at the end of that frame.
	/// </summary>
	public bool[] pressedCancel;

	public bool[] releasedCancel;

	public bool[] heldCancel;

	public bool[] pressedSpecialAbility;

	public bool[] releasedSpecialAbility;

	public bool[] heldSpecialAbility;

	public bool[] pressedInteract;

	public bool[] releasedInteract;

	public bool[] heldInteract;

	public bool[] pressedInventory;

	public bool[] releasedInventory;

	public bool[] heldInventory;

	public bool[] pressedQuests;

	public bool[] releasedQuests;

	public bool[] heldQuests;

	public bool[] pressedStats;

	public bool[] releasedStats;

	public bool[] heldStats;

	public bool[] pressedUseItem;

	public bool[] releasedUseItem;

	public bool[] heldUseItem;

	public bool[] pressedUseHealth;

	public bool[] releasedUseHealth;

	public bool[] heldUseHealth;

	public bool[] pressedItemA;

	public bool[] releasedItemA;

	public bool[] heldItemA;

	public Sprite buttonA;

	public bool[] pressedItemB;

	public bool[] releasedItemB;

	public bool[] heldItemB;

	public Sprite buttonB;

	public bool[] pressedItemX;

	public bool[] releasedItemX;

	public bool[] heldItemX;

	public Sprite buttonX;

	public bool[] pressedItemY;

	public bool[] releasedItemY;

	public bool[] heldItemY;

	public Sprite buttonY;

	public Sprite buttonDPad;

	public Sprite buttonAnalogL;

	public Sprite buttonAnalogR;

	public Sprite buttonStart;

	public Sprite buttonBack;

	public Sprite buttonRB;

	public Sprite buttonLB;

	public Sprite buttonRT;

	public Sprite buttonLT;

	public Sprite buttonClear;

	public bool[] pressedItem1;

	public bool[] releasedItem1;

	public bool[] heldItem1;

	public bool[] pressedItem2;

	public bool[] releasedItem2;

	public bool[] heldItem2;

	public bool[] pressedItem3;

	public bool[] releasedItem3;

	public bool[] heldItem3;

	public bool[] pressedItem4;

	public bool[] releasedItem4;

	public bool[] heldItem4;

	public bool[] pressedItem5;

	public bool[] releasedItem5;

	public bool[] heldItem5;

	public bool[] pressedMenu;

	public bool[] releasedMenu;

	public bool[] heldMenu;

	public bool[] pressedChat;

	public bool[] pressedSelectUp;

	public bool[] pressedSelectDown;

	public bool[] pressedSelectLeft;

	public bool[] pressedSelectRight;

	public bool[] pressedSelectNext;

	public bool[] pressedSelectPrev;

	/// <summary>
	/// Keyboard movement directions for keyboard-controlled players. They are cleared and re-read
	/// every frame from the MoveLeftK to MoveDownK actions.
	/// </summary>
	public bool[] heldLeftK;

	public bool[] heldRightK;

	public bool[] heldUpK;

	public bool[] heldDownK;

	/// <summary>
	/// Raw Rewired MoveXJ/MoveYJ values for gamepad-controlled players. They are overwritten while
	/// sampled and are not reset at frame end.
	/// </summary>
	public float[] heldAxisX;

	public float[] heldAxisY;

	/// <summary>
	/// This and the following single flags are shared by all slots rather than kept per player. The
	/// modifier, extra-info and teleport flags are read from Rewired player 0 only.
	/// </summary>
	public bool pressedShift;

	public bool pressedExtraInfo;

	public bool pressedTeleportToObjective;

	public bool pressed1;

	public bool pressed2;

	public bool pressed3;

	public bool pressed4;

	public bool pressed5;

	public bool pressed6;

	public bool pressed7;

	public bool pressed8;

	public bool pressed9;

	public bool pressed0;

	public bool pressedR;

	public bool cycleUp;

	public bool cycleDown;

	/// <summary>
	/// Per-player Rewired action names, built in RealAwake2 from a base name plus "K" or "J".
	/// Update looks up every sampled button through these arrays.
	/// </summary>
	public string[] leftStr;

	public string[] rightStr;

	public string[] downStr;

	public string[] upStr;

	public string[] aimLeftStr;

	public string[] aimRightStr;

	public string[] aimDownStr;

	public string[] aimUpStr;

	public string[] selectLeftStr;

	public string[] selectRightStr;

	public string[] selectDownStr;

	public string[] selectUpStr;

	public string[] selectNextStr;

	public string[] selectPrevStr;

	public string[] attackStr;

	public string[] cancelStr;

	public string[] specialAbilityStr;

	public string[] interactStr;

	public string[] inventoryStr;

	public string[] questsStr;

	public string[] statsStr;

	public string[] useItemStr;

	public string[] useHealthStr;

	public string[] itemAStr;

	public string[] itemBStr;

	public string[] itemXStr;

	public string[] itemYStr;

	public string[] item1Str;

	public string[] item2Str;

	public string[] item3Str;

	public string[] item4Str;

	public string[] item5Str;

	public string[] menuJStr;

	public string[] chatStr;

	/// <summary>
	/// Set in a frame when an inventory slot, the inventory interface or the world-space GUI
	/// handled a right click, so the generic right-click close in Update does not also run. Cleared
	/// at frame end.
	/// </summary>
	public bool rightClickSuccess;

	/// <summary>
	/// Marks that a gamepad player moved an item to the toolbar this frame. It stops the
	/// face-button item use in the second loop from firing on the same press.
	/// </summary>
	public bool[] justMovedToToolbar;

	/// <summary>
	/// Action name treated as the right trigger. keyCheck and keyCheckHeld compare the resolved
	/// action name against it to decide when to use the analog trigger tests instead of a plain
	/// button.
	/// </summary>
	public string[] rightTriggerKey;

	/// <summary>
	/// Last trigger axis value keyCheck saw per player. It is used to find the frame where the
	/// trigger crosses the 0.3 threshold.
	/// </summary>
	public float[] lastRightTriggerVal;

	public string[] leftTriggerKey;

	public float[] lastLeftTriggerVal;

	/// <summary>
	/// Hold timers for interact, cancel, quests and special ability. Interact and quests count real
	/// seconds (frame time divided by timeScale), and 0 means the action is not being timed.
	/// </summary>
	public float[] pressedInteractTime;

	public float[] pressedCancelTime;

	public float[] pressedQuestsTime;

	public float[] pressedSpecialAbilityTime;

	/// <summary>
	/// Hold timers for the face-button items. A press sets 0.01 so the held check keeps adding
	/// frame time, and a release puts it back to 0.
	/// </summary>
	public float[] heldItemATime;

	public float[] heldItemBTime;

	public float[] heldItemXTime;

	public float[] heldItemYTime;

	public float holdTime = 0.25f;

	/// <summary>
	/// Set when a trigger pull has already been reported as a button-down or used by a UI action.
	/// keyCheck's analog edge test then does not report the same pull a second time.
	/// </summary>
	public bool[] initialPressAttackTrigger;

	public bool[] initialPressSpecialAbilityTrigger;

	/// <summary>
	/// One-frame direction pulse per player ("N", "S", "E", "W" or "None") written by
	/// analogNEWSUpdate. It is "None" on every frame where no direction fires.
	/// </summary>
	public string[] analogNEWSDir;

	/// <summary>
	/// Time since the current stick direction began, added in fixed 0.02 steps per frame. 0 means
	/// the stick is idle, and 0.0001 restarts the repeat count while keeping the value non-zero.
	/// </summary>
	public float[] analogNEWSTime;

	public bool pressedTeleport;

	public bool pressedTeleport2;

	public bool pressedZoomIn;

	public bool pressedZoomOut;

	public bool pressedPause;

	public bool pressedSlowMo1;

	public bool pressedSlowMo2;

	public bool pressedInvincible;

	public bool pressedInterfaceOff;

	public bool pressedNextLevel;

	public bool pressedIncreaseMusicVol;

	public bool pressedDecreaseMusicVol;

	/// <summary>
	/// Global block on input handling in Update's sampling and in the query helpers. It is toggled
	/// through the "All" type of SetCantPressGameplayButtons.
	/// </summary>
	public bool cantPressButtons;

	/// <summary>
	/// Demo-mode idle timer in real seconds. Any key or button resets it, and reaching 90 restarts
	/// the game unless the level type is Attract.
	/// </summary>
	public float timeUntilTimeout;

	/// <summary>
	/// Set by a slot's helper coroutine at each repeat interval, and consumed by analogNEWSUpdate
	/// to fire the held direction again.
	/// </summary>
	private bool[] doAnalogNewsChange;

	/// <summary>
	/// Per-slot flag the helper coroutine sets true as it starts and false when its loop ends.
	/// analogNEWSUpdate sets it false just before restarting the helper.
	/// </summary>
	private bool[] analogNewsUpdateHelperRunning;

	/// <summary>
	/// Marks that a new stick direction was seen on the previous frame and should fire on the next
	/// one.
	/// </summary>
	private bool[] startedNewAnalogNEWS;

	public Player systemPlayer;

	/// <summary>
	/// Rewired players 0-3, one per local slot. It stays null until RealAwake2 runs, which
	/// DoVibration and StopVibration check for.
	/// </summary>
	public Player[] rewiredPlayer;

	/// <summary>
	/// When true, SetInGameControllers2 reloads the default keyboard, mouse and joystick maps for
	/// all four Rewired players after binding controllers, except in demo mode.
	/// </summary>
	public bool resetControls;

	/// <summary>
	/// Remaining right-click cooldown for the keyboard player 1, in real seconds. While it is
	/// positive, cantRightClick stays true.
	/// </summary>
	public float timeSinceLastRightClick;

	public bool cantRightClick;

	/// <summary>
	/// When true, SetInGameControllers2 strips joysticks from all four Rewired players and hands
	/// them out again from the saved joystick assignments.
	/// </summary>
	public bool changingKeyboardGamepad;

	private bool realStarted;

	/// <summary>
	/// These four guards let only one analogNEWSUpdate loop run per slot. They are set on entry,
	/// and this class does not clear them.
	/// </summary>
	private bool analogNewsUpdating1;

	private bool analogNewsUpdating2;

	private bool analogNewsUpdating3;

	private bool analogNewsUpdating4;

	/// <summary>
	/// Handles of the four repeat-helper coroutines. analogNEWSUpdate keeps them so it can stop a
	/// slot's old helper before starting a new one.
	/// </summary>
	private Coroutine analogNewsUpdateHelperCoroutine;

	private Coroutine analogNewsUpdateHelper2Coroutine;

	private Coroutine analogNewsUpdateHelper3Coroutine;

	private Coroutine analogNewsUpdateHelper4Coroutine;

	/// <summary>
	/// Chooses which of keyCheck's and keyCheckHeld's two trigger paths runs. The alternative path
	/// reads the legacy per-joystick Axis 3 value, while the default path reads the Rewired
	/// AttackTriggerJ axis.
	/// </summary>
	private bool alternativeTriggerMode;

	/// <summary>
	/// Caches the GameController singleton and its resources so later methods can use gc. This
	/// assumes GameController.gameController is already set when this component wakes.
	/// </summary>
	private void Awake()
	{
		gc = GameController.gameController;
		gr = gc.gameResources;
	}

	/// <summary>
	/// Public setup entry. The work runs as a coroutine because it must wait for the player agents
	/// to exist.
	/// </summary>
	public void RealAwake()
	{
		StartCoroutine(RealAwake2());
	}

	/// <summary>
	/// Waits frame by frame until the agents the current mode needs exist: player 1 always, player
	/// 2 in coop or four-player mode, and players 3 and 4 only in four-player mode. It then
	/// allocates every per-player array, fills the default schemes, starts controller binding,
	/// seeds missing saved schemes and picks the platform's button sprites.
	/// </summary>
	private IEnumerator RealAwake2()
	{
		gc = GameController.gameController;
		gr = gc.gameResources;
		while (gc.playerAgent == null)
		{
			yield return null;
		}
		if (gc.coopMode || gc.fourPlayerMode)
		{
			while (gc.playerAgent2 == null)
			{
				yield return null;
			}
		}
		if (gc.fourPlayerMode)
		{
			while (gc.playerAgent3 == null)
			{
				yield return null;
			}
			while (gc.playerAgent4 == null)
			{
				yield return null;
			}
		}
		// Rewired players 0-3 are fetched by id here. They must exist before SetInGameControllers
		// is started below, because that coroutine uses them.
		rewiredPlayer = new Player[4];
		systemPlayer = ReInput.players.SystemPlayer;
		rewiredPlayer[0] = ReInput.players.GetPlayer(0);
		rewiredPlayer[1] = ReInput.players.GetPlayer(1);
		rewiredPlayer[2] = ReInput.players.GetPlayer(2);
		rewiredPlayer[3] = ReInput.players.GetPlayer(3);
		// Arrays are sized for four players whatever the mode. Every loop over players therefore
		// skips inactive slots itself.
		players = 4;
		// The lock arrays get one slot more than players, so indices up to 4 are valid in
		// SetCantPressGameplayButtons.
		playersWithClients = 5;
		inventory = new GameObject[players];
		mainGUI = new MainGUI[players];
		worldSpaceGUI = new WorldSpaceGUI[players];
		invInterface = new InvInterface[players];
		player = new Agent[players];
		pressedAttack = new bool[players];
		releasedAttack = new bool[players];
		heldAttack = new bool[players];
		pressedCancel = new bool[players];
		releasedCancel = new bool[players];
		heldCancel = new bool[players];
		pressedSpecialAbility = new bool[players];
		releasedSpecialAbility = new bool[players];
		heldSpecialAbility = new bool[players];
		pressedInteract = new bool[players];
		releasedInteract = new bool[players];
		heldInteract = new bool[players];
		pressedInventory = new bool[players];
		releasedInventory = new bool[players];
		heldInventory = new bool[players];
		pressedQuests = new bool[players];
		releasedQuests = new bool[players];
		heldQuests = new bool[players];
		pressedStats = new bool[players];
		releasedStats = new bool[players];
		heldStats = new bool[players];
		pressedUseItem = new bool[players];
		releasedUseItem = new bool[players];
		heldUseItem = new bool[players];
		pressedUseHealth = new bool[players];
		releasedUseHealth = new bool[players];
		heldUseHealth = new bool[players];
		pressedItemA = new bool[players];
		releasedItemA = new bool[players];
		heldItemA = new bool[players];
		pressedItemB = new bool[players];
		releasedItemB = new bool[players];
		heldItemB = new bool[players];
		pressedItemX = new bool[players];
		releasedItemX = new bool[players];
		heldItemX = new bool[players];
		pressedItemY = new bool[players];
		releasedItemY = new bool[players];
		heldItemY = new bool[players];
		pressedItem1 = new bool[players];
		releasedItem1 = new bool[players];
		heldItem1 = new bool[players];
		pressedItem2 = new bool[players];
		releasedItem2 = new bool[players];
		heldItem2 = new bool[players];
		pressedItem3 = new bool[players];
		releasedItem3 = new bool[players];
		heldItem3 = new bool[players];
		pressedItem4 = new bool[players];
		releasedItem4 = new bool[players];
		heldItem4 = new bool[players];
		pressedItem5 = new bool[players];
		releasedItem5 = new bool[players];
		heldItem5 = new bool[players];
		pressedMenu = new bool[players];
		releasedMenu = new bool[players];
		heldMenu = new bool[players];
		pressedChat = new bool[players];
		pressedSelectUp = new bool[players];
		pressedSelectDown = new bool[players];
		pressedSelectLeft = new bool[players];
		pressedSelectRight = new bool[players];
		pressedSelectNext = new bool[players];
		pressedSelectPrev = new bool[players];
		heldLeftK = new bool[players];
		heldRightK = new bool[players];
		heldUpK = new bool[players];
		heldDownK = new bool[players];
		heldAxisX = new float[players];
		heldAxisY = new float[players];
		justMovedToToolbar = new bool[players];
		rightTriggerKey = new string[players];
		lastRightTriggerVal = new float[players];
		leftTriggerKey = new string[players];
		lastLeftTriggerVal = new float[players];
		pressedInteractTime = new float[players];
		pressedCancelTime = new float[players];
		pressedQuestsTime = new float[players];
		pressedSpecialAbilityTime = new float[players];
		heldItemATime = new float[players];
		heldItemBTime = new float[players];
		heldItemXTime = new float[players];
		heldItemYTime = new float[players];
		initialPressAttackTrigger = new bool[players];
		initialPressSpecialAbilityTrigger = new bool[players];
		analogNEWSDir = new string[players];
		analogNEWSTime = new float[players];
		cantPressGameplayButtonsP = new int[playersWithClients];
		cantPressGameplayButtonsPB = new int[playersWithClients];
		cantPressGameplayButtonsDead = new int[playersWithClients];
		cantPressGameplayButtonsEnraged = new int[playersWithClients];
		cantPressGameplayButtonsDizzy = new int[playersWithClients];
		cantPressGameplayButtonsDizzyB = new int[playersWithClients];
		cantPressGameplayButtonsElectrocuted = new int[playersWithClients];
		cantPressGameplayButtonsBite = new int[playersWithClients];
		cantPressGameplayButtonsTeleport = new int[playersWithClients];
		cantPressGameplayButtonsTrip = new int[playersWithClients];
		cantPressGameplayButtonsJump = new int[playersWithClients];
		cantPressGameplayButtonsFellInHole = new int[playersWithClients];
		cantPressGameplayButtonsCharge = new int[playersWithClients];
		cantPressGameplayButtonsCinematics = new int[playersWithClients];
		cantPressGameplayButtonsChatlog = new int[playersWithClients];
		cantPressGameplayButtonsAttract = new int[playersWithClients];
		// Default schemes: one keyboard layout and four gamepad layouts that differ only in which
		// joystick's key constants they use. They serve as reset targets in ChangeKeys and as
		// seeds for the saved schemes.
		keyboard = new ControllerScheme();
		xbox1 = new ControllerScheme();
		xbox2 = new ControllerScheme();
		xbox3 = new ControllerScheme();
		xbox4 = new ControllerScheme();
		keyboard.leftKey = "A";
		keyboard.rightKey = "D";
		keyboard.downKey = "S";
		keyboard.upKey = "W";
		// Empty strings mark actions with no binding in this scheme.
		keyboard.aimLeftKey = string.Empty;
		keyboard.aimRightKey = string.Empty;
		keyboard.aimDownKey = string.Empty;
		keyboard.aimUpKey = string.Empty;
		keyboard.selectLeftKey = string.Empty;
		keyboard.selectRightKey = string.Empty;
		keyboard.selectDownKey = string.Empty;
		keyboard.selectUpKey = string.Empty;
		keyboard.selectNext = "Mouse Wheel Down";
		keyboard.selectPrev = "Mouse Wheel Up";
		keyboard.attack = "Mouse0";
		keyboard.cancel = "Mouse1";
		keyboard.specialAbility = "Mouse1";
		keyboard.interact = "E";
		keyboard.inventory = "Q";
		keyboard.quests = "Tab";
		keyboard.stats = "R";
		keyboard.useItem = string.Empty;
		keyboard.useHealth = "F";
		keyboard.itemA = string.Empty;
		keyboard.itemB = string.Empty;
		keyboard.itemX = string.Empty;
		keyboard.itemY = string.Empty;
		keyboard.item1 = "Alpha1";
		keyboard.item2 = "Alpha2";
		keyboard.item3 = "Alpha3";
		keyboard.item4 = "Alpha4";
		keyboard.item5 = "Alpha5";
		// Gamepad layout: left stick moves, right stick aims, the d-pad selects, the bumpers cycle
		// selection, and the triggers attack and use the special ability. A, B, X and Y serve both
		// as interact, cancel, inventory and quests and as item buttons A, B, X and Y.
		xbox1.leftKey = Keys.Xbox1LStickLeft;
		xbox1.rightKey = Keys.Xbox1LStickRight;
		xbox1.downKey = Keys.Xbox1LStickDown;
		xbox1.upKey = Keys.Xbox1LStickUp;
		xbox1.aimLeftKey = Keys.Xbox1RStickLeft;
		xbox1.aimRightKey = Keys.Xbox1RStickRight;
		xbox1.aimDownKey = Keys.Xbox1RStickDown;
		xbox1.aimUpKey = Keys.Xbox1RStickUp;
		xbox1.selectLeftKey = Keys.Xbox1DPadLeft;
		xbox1.selectRightKey = Keys.Xbox1DPadRight;
		xbox1.selectDownKey = Keys.Xbox1DPadDown;
		xbox1.selectUpKey = Keys.Xbox1DPadUp;
		xbox1.attack = Keys.Xbox1TriggerRight;
		xbox1.cancel = Keys.Xbox1B;
		xbox1.interact = Keys.Xbox1A;
		xbox1.inventory = Keys.Xbox1X;
		xbox1.quests = Keys.Xbox1Y;
		xbox1.stats = Keys.Xbox1Back;
		xbox1.useItem = string.Empty;
		xbox1.specialAbility = Keys.Xbox1TriggerLeft;
		xbox1.itemA = Keys.Xbox1A;
		xbox1.itemB = Keys.Xbox1B;
		xbox1.itemX = Keys.Xbox1X;
		xbox1.itemY = Keys.Xbox1Y;
		xbox1.menu = Keys.Xbox1Start;
		xbox1.item1 = string.Empty;
		xbox1.item2 = string.Empty;
		xbox1.item3 = string.Empty;
		xbox1.item4 = string.Empty;
		xbox1.item5 = string.Empty;
		xbox1.selectNext = Keys.Xbox1BumperRight;
		xbox1.selectPrev = Keys.Xbox1BumperLeft;
		xbox2.leftKey = Keys.Xbox2LStickLeft;
		xbox2.rightKey = Keys.Xbox2LStickRight;
		xbox2.downKey = Keys.Xbox2LStickDown;
		xbox2.upKey = Keys.Xbox2LStickUp;
		xbox2.aimLeftKey = Keys.Xbox2RStickLeft;
		xbox2.aimRightKey = Keys.Xbox2RStickRight;
		xbox2.aimDownKey = Keys.Xbox2RStickDown;
		xbox2.aimUpKey = Keys.Xbox2RStickUp;
		xbox2.selectLeftKey = Keys.Xbox2DPadLeft;
		xbox2.selectRightKey = Keys.Xbox2DPadRight;
		xbox2.selectDownKey = Keys.Xbox2DPadDown;
		xbox2.selectUpKey = Keys.Xbox2DPadUp;
		xbox2.attack = Keys.Xbox2TriggerRight;
		xbox2.cancel = Keys.Xbox2B;
		xbox2.interact = Keys.Xbox2A;
		xbox2.inventory = Keys.Xbox2X;
		xbox2.quests = Keys.Xbox2Y;
		xbox2.stats = Keys.Xbox2Back;
		xbox2.useItem = string.Empty;
		xbox2.specialAbility = Keys.Xbox2TriggerLeft;
		xbox2.itemA = Keys.Xbox2A;
		xbox2.itemB = Keys.Xbox2B;
		xbox2.itemX = Keys.Xbox2X;
		xbox2.itemY = Keys.Xbox2Y;
		xbox2.menu = Keys.Xbox2Start;
		xbox2.item1 = string.Empty;
		xbox2.item2 = string.Empty;
		xbox2.item3 = string.Empty;
		xbox2.item4 = string.Empty;
		xbox2.item5 = string.Empty;
		xbox2.selectNext = Keys.Xbox2BumperRight;
		xbox2.selectPrev = Keys.Xbox2BumperLeft;
		xbox3.leftKey = Keys.Xbox3LStickLeft;
		xbox3.rightKey = Keys.Xbox3LStickRight;
		xbox3.downKey = Keys.Xbox3LStickDown;
		xbox3.upKey = Keys.Xbox3LStickUp;
		xbox3.aimLeftKey = Keys.Xbox3RStickLeft;
		xbox3.aimRightKey = Keys.Xbox3RStickRight;
		xbox3.aimDownKey = Keys.Xbox3RStickDown;
		xbox3.aimUpKey = Keys.Xbox3RStickUp;
		xbox3.selectLeftKey = Keys.Xbox3DPadLeft;
		xbox3.selectRightKey = Keys.Xbox3DPadRight;
		xbox3.selectDownKey = Keys.Xbox3DPadDown;
		xbox3.selectUpKey = Keys.Xbox3DPadUp;
		xbox3.attack = Keys.Xbox3TriggerRight;
		xbox3.cancel = Keys.Xbox3B;
		xbox3.interact = Keys.Xbox3A;
		xbox3.inventory = Keys.Xbox3X;
		xbox3.quests = Keys.Xbox3Y;
		xbox3.stats = Keys.Xbox3Back;
		xbox3.useItem = string.Empty;
		xbox3.specialAbility = Keys.Xbox3TriggerLeft;
		xbox3.itemA = Keys.Xbox3A;
		xbox3.itemB = Keys.Xbox3B;
		xbox3.itemX = Keys.Xbox3X;
		xbox3.itemY = Keys.Xbox3Y;
		xbox3.menu = Keys.Xbox3Start;
		xbox3.item1 = string.Empty;
		xbox3.item2 = string.Empty;
		xbox3.item3 = string.Empty;
		xbox3.item4 = string.Empty;
		xbox3.item5 = string.Empty;
		xbox3.selectNext = Keys.Xbox3BumperRight;
		xbox3.selectPrev = Keys.Xbox3BumperLeft;
		xbox4.leftKey = Keys.Xbox4LStickLeft;
		xbox4.rightKey = Keys.Xbox4LStickRight;
		xbox4.downKey = Keys.Xbox4LStickDown;
		xbox4.upKey = Keys.Xbox4LStickUp;
		xbox4.aimLeftKey = Keys.Xbox4RStickLeft;
		xbox4.aimRightKey = Keys.Xbox4RStickRight;
		xbox4.aimDownKey = Keys.Xbox4RStickDown;
		xbox4.aimUpKey = Keys.Xbox4RStickUp;
		xbox4.selectLeftKey = Keys.Xbox4DPadLeft;
		xbox4.selectRightKey = Keys.Xbox4DPadRight;
		xbox4.selectDownKey = Keys.Xbox4DPadDown;
		xbox4.selectUpKey = Keys.Xbox4DPadUp;
		xbox4.attack = Keys.Xbox4TriggerRight;
		xbox4.cancel = Keys.Xbox4B;
		xbox4.interact = Keys.Xbox4A;
		xbox4.inventory = Keys.Xbox4X;
		xbox4.quests = Keys.Xbox4Y;
		xbox4.stats = Keys.Xbox4Back;
		xbox4.useItem = string.Empty;
		xbox4.specialAbility = Keys.Xbox4TriggerLeft;
		xbox4.itemA = Keys.Xbox4A;
		xbox4.itemB = Keys.Xbox4B;
		xbox4.itemX = Keys.Xbox4X;
		xbox4.itemY = Keys.Xbox4Y;
		xbox4.menu = Keys.Xbox4Start;
		xbox4.item1 = string.Empty;
		xbox4.item2 = string.Empty;
		xbox4.item3 = string.Empty;
		xbox4.item4 = string.Empty;
		xbox4.item5 = string.Empty;
		xbox4.selectNext = Keys.Xbox4BumperRight;
		xbox4.selectPrev = Keys.Xbox4BumperLeft;
		// Controller binding starts here as a coroutine. Outside the title screen it waits for the
		// level load, so the code below runs before binding has finished.
		SetInGameControllers();
		// Saved settings are filled in only where missing: player 1 defaults to keyboard and
		// player 2 to gamepad. Saved schemes start as copies of the defaults, so later edits to
		// them leave the defaults untouched.
		if (gc.sessionDataBig.player1Controller == null)
		{
			gc.sessionDataBig.player1Controller = "Keyboard";
		}
		if (gc.sessionDataBig.player2Controller == null)
		{
			gc.sessionDataBig.player2Controller = "Gamepad";
		}
		if (gc.sessionDataBig.player1Keyboard == null)
		{
			gc.sessionDataBig.player1Keyboard = TransferToMyScheme(keyboard);
		}
		if (gc.sessionDataBig.player1Gamepad == null)
		{
			gc.sessionDataBig.player1Gamepad = TransferToMyScheme(xbox1);
		}
		if (gc.sessionDataBig.player2Gamepad == null)
		{
			gc.sessionDataBig.player2Gamepad = TransferToMyScheme(xbox2);
		}
		// In four-player mode the saved schemes for players 3 and 4 are replaced with fresh
		// default copies every time, unlike the schemes above, which are kept when present.
		if (gc.fourPlayerMode)
		{
			gc.sessionDataBig.player3Gamepad = TransferToMyScheme(xbox3);
			gc.sessionDataBig.player4Gamepad = TransferToMyScheme(xbox4);
		}
		// Every slot treats AttackJ as its right trigger and SpecialAbilityJ as its left trigger.
		// keyCheck and keyCheckHeld compare resolved action names against these.
		rightTriggerKey[0] = "AttackJ";
		rightTriggerKey[1] = "AttackJ";
		rightTriggerKey[2] = "AttackJ";
		rightTriggerKey[3] = "AttackJ";
		leftTriggerKey[0] = "SpecialAbilityJ";
		leftTriggerKey[1] = "SpecialAbilityJ";
		leftTriggerKey[2] = "SpecialAbilityJ";
		leftTriggerKey[3] = "SpecialAbilityJ";
		player[0] = gc.playerAgent;
		player[1] = gc.playerAgent2;
		player[2] = gc.playerAgent3;
		player[3] = gc.playerAgent4;
		// Button-prompt sprites. The platform flags, checked in the order shown, pick different
		// entries of gr.gamepadButtons for the face buttons, start, back, bumpers and triggers.
		// The d-pad and both sticks use the same entries on every platform.
		if (gc.switchVersion)
		{
			buttonA = gr.gamepadButtons[14];
			buttonB = gr.gamepadButtons[15];
			buttonX = gr.gamepadButtons[16];
			buttonY = gr.gamepadButtons[17];
			buttonDPad = gr.gamepadButtons[4];
			buttonAnalogL = gr.gamepadButtons[6];
			buttonAnalogR = gr.gamepadButtons[7];
			buttonStart = gr.gamepadButtons[18];
			buttonBack = gr.gamepadButtons[19];
			buttonLB = gr.gamepadButtons[20];
			buttonRB = gr.gamepadButtons[21];
			buttonLT = gr.gamepadButtons[22];
			buttonRT = gr.gamepadButtons[23];
		}
		else if (gc.ps4Version)
		{
			buttonA = gr.gamepadButtons[24];
			buttonB = gr.gamepadButtons[25];
			buttonX = gr.gamepadButtons[26];
			buttonY = gr.gamepadButtons[27];
			buttonDPad = gr.gamepadButtons[4];
			buttonAnalogL = gr.gamepadButtons[6];
			buttonAnalogR = gr.gamepadButtons[7];
			buttonStart = gr.gamepadButtons[28];
			buttonBack = gr.gamepadButtons[29];
			buttonLB = gr.gamepadButtons[30];
			buttonRB = gr.gamepadButtons[31];
			buttonLT = gr.gamepadButtons[32];
			buttonRT = gr.gamepadButtons[33];
		}
		else if (gc.xboxVersion)
		{
			buttonA = gr.gamepadButtons[34];
			buttonB = gr.gamepadButtons[35];
			buttonX = gr.gamepadButtons[36];
			buttonY = gr.gamepadButtons[37];
			buttonDPad = gr.gamepadButtons[4];
			buttonAnalogL = gr.gamepadButtons[6];
			buttonAnalogR = gr.gamepadButtons[7];
			buttonStart = gr.gamepadButtons[18];
			buttonBack = gr.gamepadButtons[19];
			buttonLB = gr.gamepadButtons[20];
			buttonRB = gr.gamepadButtons[21];
			buttonLT = gr.gamepadButtons[22];
			buttonRT = gr.gamepadButtons[23];
		}
		else
		{
			buttonA = gr.gamepadButtons[0];
			buttonB = gr.gamepadButtons[1];
			buttonX = gr.gamepadButtons[2];
			buttonY = gr.gamepadButtons[3];
			buttonDPad = gr.gamepadButtons[4];
			buttonAnalogL = gr.gamepadButtons[6];
			buttonAnalogR = gr.gamepadButtons[7];
			buttonStart = gr.gamepadButtons[9];
			buttonBack = gr.gamepadButtons[8];
			buttonLB = gr.gamepadButtons[10];
			buttonRB = gr.gamepadButtons[11];
			buttonLT = gr.gamepadButtons[12];
			buttonRT = gr.gamepadButtons[13];
		}
		buttonClear = gr.gui[0];
		leftStr = new string[players];
		rightStr = new string[players];
		downStr = new string[players];
		upStr = new string[players];
		aimLeftStr = new string[players];
		aimRightStr = new string[players];
		aimDownStr = new string[players];
		aimUpStr = new string[players];
		selectLeftStr = new string[players];
		selectRightStr = new string[players];
		selectDownStr = new string[players];
		selectUpStr = new string[players];
		selectNextStr = new string[players];
		selectPrevStr = new string[players];
		attackStr = new string[players];
		cancelStr = new string[players];
		specialAbilityStr = new string[players];
		interactStr = new string[players];
		inventoryStr = new string[players];
		questsStr = new string[players];
		statsStr = new string[players];
		useItemStr = new string[players];
		useHealthStr = new string[players];
		itemAStr = new string[players];
		itemBStr = new string[players];
		itemXStr = new string[players];
		itemYStr = new string[players];
		item1Str = new string[players];
		item2Str = new string[players];
		item3Str = new string[players];
		item4Str = new string[players];
		item5Str = new string[players];
		menuJStr = new string[players];
		chatStr = new string[players];
		// Builds each slot's action names. Slot 0 gets suffix K when player 1's agent is set to
		// Keyboard and J otherwise, and every other slot always gets J. For example, slot 0 on
		// keyboard reads "AttackK" while slot 1 reads "AttackJ". The four select directions always
		// use the J names.
		for (int i = 0; i < players; i++)
		{
			string str = string.Empty;
			if (i == 0)
			{
				if (gc.playerAgent.controllerTypeSpecific == "Keyboard")
				{
					str = "K";
				}
				else
				{
					str = "J";
				}
			}
			else
			{
				str = "J";
			}
			leftStr[i] = "Left" + str;
			rightStr[i] = "Right" + str;
			downStr[i] = "Down" + str;
			upStr[i] = "Up" + str;
			aimLeftStr[i] = "AimLeft" + str;
			aimRightStr[i] = "AimRight" + str;
			aimDownStr[i] = "AimDown" + str;
			aimUpStr[i] = "AimUp" + str;
			selectLeftStr[i] = "SelectLeftJ";
			selectRightStr[i] = "SelectRightJ";
			selectDownStr[i] = "SelectDownJ";
			selectUpStr[i] = "SelectUpJ";
			selectNextStr[i] = "SelectNext" + str;
			selectPrevStr[i] = "SelectPrev" + str;
			attackStr[i] = "Attack" + str;
			cancelStr[i] = "Cancel" + str;
			specialAbilityStr[i] = "SpecialAbility" + str;
			interactStr[i] = "Interact" + str;
			inventoryStr[i] = "Inventory" + str;
			questsStr[i] = "Quests" + str;
			statsStr[i] = "Stats" + str;
			useItemStr[i] = "UseItem" + str;
			useHealthStr[i] = "UseHealth" + str;
			itemAStr[i] = "ItemA" + str;
			itemBStr[i] = "ItemB" + str;
			itemXStr[i] = "ItemX" + str;
			itemYStr[i] = "ItemY" + str;
			item1Str[i] = "Item1" + str;
			item2Str[i] = "Item2" + str;
			item3Str[i] = "Item3" + str;
			item4Str[i] = "Item4" + str;
			item5Str[i] = "Item5" + str;
			menuJStr[i] = "MenuJ" + str;
			chatStr[i] = "Chat" + str;
		}
		// The analog direction helpers use fixed four-element arrays, matching Rewired players
		// 0-3.
		doAnalogNewsChange = new bool[4];
		analogNewsUpdateHelperRunning = new bool[4];
		startedNewAnalogNEWS = new bool[4];
	}

	/// <summary>
	/// Rebinds the player array to the current agents without rebuilding anything else. The array
	/// must already exist from RealAwake2.
	/// </summary>
	public void RealAwakeB()
	{
		StartCoroutine(RealAwakeB2());
	}

	private IEnumerator RealAwakeB2()
	{
		while (gc.playerAgent == null)
		{
			yield return null;
		}
		if (gc.coopMode || gc.fourPlayerMode)
		{
			while (gc.playerAgent2 == null)
			{
				yield return null;
			}
		}
		if (gc.fourPlayerMode)
		{
			while (gc.playerAgent3 == null)
			{
				yield return null;
			}
			while (gc.playerAgent4 == null)
			{
				yield return null;
			}
		}
		player[0] = gc.playerAgent;
		player[1] = gc.playerAgent2;
		player[2] = gc.playerAgent3;
		player[3] = gc.playerAgent4;
	}

	/// <summary>
	/// Links each active slot to its agent's inventory and GUI and applies its key setup through
	/// ChangeKeys. A slot is active when it is slot 0, slot 1 in coop mode, or any slot in
	/// four-player mode; the same test recurs in Update and FixedUpdate. RealAwake2 must have
	/// filled player and the arrays first.
	/// </summary>
	public void RealStart()
	{
		realStarted = true;
		for (int i = 0; i < players; i++)
		{
			if (i == 0 || ((gc.coopMode && i <= 1) || gc.fourPlayerMode))
			{
				ChangeKeys(i + 1, player[i].controllerTypeSpecific, false);
				// Copying these references lets Update index inventory and GUI objects by slot.
				// Inactive slots stay null.
				inventory[i] = player[i].inventory.gameObject;
				mainGUI[i] = player[i].mainGUI;
				worldSpaceGUI[i] = player[i].worldSpaceGUI;
				invInterface[i] = mainGUI[i].invInterface;
			}
		}
		myCamera = gc.cameraScript;
		// Only the keyboard player's on-screen inventory, quest and character buttons are made
		// clickable here.
		if (keyboardPlayer != null)
		{
			foreach (Transform item in keyboardPlayer.mainGUI.transform)
			{
				if (item.gameObject.name == "InvButton" || item.gameObject.name == "QuestButton" || item.gameObject.name == "CharacterButton")
				{
					item.GetComponent<Button>().interactable = true;
				}
			}
		}
	}

	/// <summary>
	/// Title-screen binding. Joystick k goes to Rewired player k when more than k joysticks are
	/// connected, and the Gamepad map category is enabled for all four. Players 1-3 are cleared
	/// first, while player 0 keeps what it already has. Passing true to AddController also removes
	/// the joystick from any other Rewired player.
	/// </summary>
	public void SetTitleControllers()
	{
		if (ReInput.controllers.joystickCount > 0 && ReInput.controllers.Joysticks[0] != null)
		{
			rewiredPlayer[0].controllers.AddController(ReInput.controllers.Joysticks[0], true);
		}
		// The Gamepad category is enabled even when no joystick was added, so a pad added later
		// reads through it.
		rewiredPlayer[0].controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, "Gamepad", "Default");
		rewiredPlayer[1].controllers.ClearAllControllers();
		if (ReInput.controllers.joystickCount > 1 && ReInput.controllers.Joysticks[1] != null)
		{
			rewiredPlayer[1].controllers.AddController(ReInput.controllers.Joysticks[1], true);
		}
		rewiredPlayer[1].controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, "Gamepad", "Default");
		rewiredPlayer[2].controllers.ClearAllControllers();
		if (ReInput.controllers.joystickCount > 2 && ReInput.controllers.Joysticks[2] != null)
		{
			rewiredPlayer[2].controllers.AddController(ReInput.controllers.Joysticks[2], true);
		}
		rewiredPlayer[2].controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, "Gamepad", "Default");
		rewiredPlayer[3].controllers.ClearAllControllers();
		if (ReInput.controllers.joystickCount > 3 && ReInput.controllers.Joysticks[3] != null)
		{
			rewiredPlayer[3].controllers.AddController(ReInput.controllers.Joysticks[3], true);
		}
		rewiredPlayer[3].controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, "Gamepad", "Default");
	}

	public void SetInGameControllers()
	{
		StartCoroutine(SetInGameControllers2());
	}

	/// <summary>
	/// Binds joysticks to Rewired players for play. Player 0's Default maps are switched off, and
	/// either its Keyboard or its Gamepad category is enabled depending on player 1's chosen
	/// device. Joysticks are then handed out from gc.sessionDataBig.joystickAssignments. Each
	/// AddController call moves the joystick away from other players, so later calls override
	/// earlier ones. Finally, demo mode or resetControls can restore default maps.
	/// </summary>
	private IEnumerator SetInGameControllers2()
	{
		bool usingFix = false;
		if (!gc.menuGUI.titleScreen)
		{
			while (!gc.loadCompleteEarly)
			{
				yield return null;
			}
		}
		// Default maps are switched off before the chosen category is enabled, so player 0 only
		// reads the Keyboard or the Gamepad category.
		rewiredPlayer[0].controllers.maps.SetMapsEnabled(false, ControllerType.Keyboard, "Default", "Default");
		rewiredPlayer[0].controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, "Default", "Default");
		// Player 1 counts as keyboard if either the agent or the saved setting says Keyboard.
		if (gc.playerAgent.controllerTypeSpecific == "Keyboard" || gc.sessionDataBig.player1Controller == "Keyboard")
		{
			if (usingFix)
			{
				Debug.Log("F1");
			}
			rewiredPlayer[0].controllers.maps.SetMapsEnabled(true, ControllerType.Keyboard, "Keyboard", "Default");
			rewiredPlayer[0].controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, "Gamepad", "Default");
			// In debug mode the chosen device is written back to both the agent and the saved
			// setting so the two agree.
			if (gc.debugMode)
			{
				gc.playerAgent.controllerTypeSpecific = "Keyboard";
				gc.sessionDataBig.player1Controller = "Keyboard";
			}
		}
		else
		{
			if (usingFix)
			{
				Debug.Log("F2");
			}
			rewiredPlayer[0].controllers.maps.SetMapsEnabled(false, ControllerType.Keyboard, "Keyboard", "Default");
			rewiredPlayer[0].controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, "Gamepad", "Default");
			if (gc.debugMode)
			{
				gc.playerAgent.controllerTypeSpecific = "Gamepad";
				gc.sessionDataBig.player1Controller = "Gamepad";
			}
		}
		if (gc.coopMode || gc.fourPlayerMode || gc.menuGUI.titleScreen || !gc.coopMode)
		{
			bool playerClientExists = false;
			if (usingFix)
			{
				Debug.Log("F3");
			}
			// With player 1 on keyboard, gamepad assignments shift down one slot: Rewired player 1
			// takes joystickAssignments[0], player 2 takes [1] and player 3 takes [2]. The count
			// test keeps the assignment inside the connected range. If the assigned joystick is
			// null, the joystick at the fixed index is used instead.
			if (gc.playerAgent.controllerTypeSpecific == "Keyboard" || gc.sessionDataBig.player1Controller == "Keyboard")
			{
				rewiredPlayer[1].controllers.ClearAllControllers();
				if (usingFix)
				{
					Debug.Log("F4");
				}
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[0])
				{
					if (usingFix)
					{
						Debug.Log("F5");
					}
					if (ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[0]] != null && !usingFix)
					{
						rewiredPlayer[1].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[0]], true);
						// Reloading the Rewired user data store after adding a controller applies
						// saved custom bindings to it.
						ReInput.userDataStore.Load();
						playerClientExists = true;
					}
					else if (ReInput.controllers.Joysticks.Count > 1 && ReInput.controllers.Joysticks[1] != null)
					{
						if (usingFix)
						{
							Debug.Log("F6");
						}
						rewiredPlayer[1].controllers.AddController(ReInput.controllers.Joysticks[1], true);
						ReInput.userDataStore.Load();
						playerClientExists = true;
					}
				}
				if (gc.fourPlayerMode)
				{
					if (usingFix)
					{
						Debug.Log("F7");
					}
					rewiredPlayer[2].controllers.ClearAllControllers();
					if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[1])
					{
						if (usingFix)
						{
							Debug.Log("F8");
						}
						if (ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[1]] != null && !usingFix)
						{
							rewiredPlayer[2].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[1]], true);
							ReInput.userDataStore.Load();
							playerClientExists = true;
						}
						else if (ReInput.controllers.Joysticks.Count > 2 && ReInput.controllers.Joysticks[2] != null)
						{
							if (usingFix)
							{
								Debug.Log("F9");
							}
							rewiredPlayer[2].controllers.AddController(ReInput.controllers.Joysticks[2], true);
							ReInput.userDataStore.Load();
							playerClientExists = true;
						}
					}
					rewiredPlayer[3].controllers.ClearAllControllers();
					if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[2])
					{
						if (usingFix)
						{
							Debug.Log("F10");
						}
						if (ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[2]] != null && !usingFix)
						{
							rewiredPlayer[3].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[2]], true);
							ReInput.userDataStore.Load();
							playerClientExists = true;
						}
						else if (ReInput.controllers.Joysticks.Count > 3 && ReInput.controllers.Joysticks[3] != null)
						{
							if (usingFix)
							{
								Debug.Log("F11");
							}
							rewiredPlayer[3].controllers.AddController(ReInput.controllers.Joysticks[3], true);
							ReInput.userDataStore.Load();
							playerClientExists = true;
						}
					}
				}
			}
			else if (usingFix && !gc.menuGUI.titleScreen)
			{
				if (usingFix)
				{
					Debug.Log("F12");
				}
				rewiredPlayer[0].controllers.ClearAllControllers();
				if (ReInput.controllers.Joysticks.Count > gc.sessionDataBig.joystickAssignments[0] && ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[0]] != null)
				{
					if (usingFix)
					{
						Debug.Log("F13");
					}
					rewiredPlayer[0].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[0]], true);
					ReInput.userDataStore.Load();
				}
				rewiredPlayer[1].controllers.ClearAllControllers();
				if (ReInput.controllers.Joysticks.Count > gc.sessionDataBig.joystickAssignments[1] && ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[1]] != null)
				{
					if (usingFix)
					{
						Debug.Log("F14");
					}
					rewiredPlayer[1].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[1]], true);
					ReInput.userDataStore.Load();
				}
				if (gc.fourPlayerMode)
				{
					rewiredPlayer[2].controllers.ClearAllControllers();
					if (ReInput.controllers.Joysticks.Count > gc.sessionDataBig.joystickAssignments[2] && ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[2]] != null)
					{
						if (usingFix)
						{
							Debug.Log("F15");
						}
						rewiredPlayer[2].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[2]], true);
						ReInput.userDataStore.Load();
					}
					if (ReInput.controllers.Joysticks.Count > gc.sessionDataBig.joystickAssignments[3])
					{
						rewiredPlayer[3].controllers.ClearAllControllers();
						if (ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[3]] != null)
						{
							if (usingFix)
							{
								Debug.Log("F16");
							}
							rewiredPlayer[3].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[3]], true);
							ReInput.userDataStore.Load();
						}
					}
				}
			}
			// On the title screen, when no client pad was bound above, each Rewired player k gets
			// joystick joystickAssignments[k] if that index is in range.
			if (!playerClientExists && gc.menuGUI.titleScreen)
			{
				if (usingFix)
				{
					Debug.Log("F17");
				}
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[0])
				{
					rewiredPlayer[0].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[0]], true);
				}
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[1])
				{
					rewiredPlayer[1].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[1]], true);
				}
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[2])
				{
					rewiredPlayer[2].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[2]], true);
				}
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[3])
				{
					rewiredPlayer[3].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[3]], true);
				}
				ReInput.userDataStore.Load();
			}
			// Each Rewired player k gets joystick joystickAssignments[k], and the Gamepad category
			// is enabled for players 0 and 1, plus 2 and 3 in four-player mode. Since
			// AddController moves joysticks between players, this can undo the shifted assignment
			// made above.
			if (gc.coopMode || gc.fourPlayerMode || !gc.coopMode)
			{
				if (usingFix)
				{
					Debug.Log("F18");
				}
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[0])
				{
					rewiredPlayer[0].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[0]], true);
				}
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[1])
				{
					rewiredPlayer[1].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[1]], true);
				}
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[2])
				{
					rewiredPlayer[2].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[2]], true);
				}
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[3])
				{
					rewiredPlayer[3].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[3]], true);
				}
				// One user-data load after all four adds applies saved bindings to the assigned
				// joysticks.
				ReInput.userDataStore.Load();
				rewiredPlayer[0].controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, "Gamepad", "Default");
				rewiredPlayer[1].controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, "Gamepad", "Default");
				if (gc.fourPlayerMode)
				{
					if (usingFix)
					{
						Debug.Log("F19");
					}
					rewiredPlayer[2].controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, "Gamepad", "Default");
					rewiredPlayer[3].controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, "Gamepad", "Default");
				}
				// A keyboard player 1 drops every joystick from Rewired player 0 here, so it does
				// not also read a pad.
				if (gc.playerAgent.controllerTypeSpecific == "Keyboard" || gc.sessionDataBig.player1Controller == "Keyboard")
				{
					rewiredPlayer[0].controllers.ClearControllersOfType<Joystick>();
				}
				// On a keyboard/gamepad switch, all joysticks are stripped and handed out again.
				// With keyboard, Rewired player 0 gets none and players 1-3 take assignments 1-3.
				// With gamepad, players 0-3 take assignments 0-3.
				if (changingKeyboardGamepad)
				{
					if (gc.playerAgent.controllerTypeSpecific == "Keyboard" || gc.sessionDataBig.player1Controller == "Keyboard")
					{
						rewiredPlayer[0].controllers.ClearControllersOfType<Joystick>();
						rewiredPlayer[1].controllers.ClearControllersOfType<Joystick>();
						rewiredPlayer[2].controllers.ClearControllersOfType<Joystick>();
						rewiredPlayer[3].controllers.ClearControllersOfType<Joystick>();
						if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[1])
						{
							rewiredPlayer[1].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[1]], true);
						}
						if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[2])
						{
							rewiredPlayer[2].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[2]], true);
						}
						if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[3])
						{
							rewiredPlayer[3].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[3]], true);
						}
					}
					else
					{
						rewiredPlayer[0].controllers.ClearControllersOfType<Joystick>();
						rewiredPlayer[1].controllers.ClearControllersOfType<Joystick>();
						rewiredPlayer[2].controllers.ClearControllersOfType<Joystick>();
						rewiredPlayer[3].controllers.ClearControllersOfType<Joystick>();
						if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[0])
						{
							rewiredPlayer[0].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[0]], true);
						}
						if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[1])
						{
							rewiredPlayer[1].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[1]], true);
						}
						if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[2])
						{
							rewiredPlayer[2].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[2]], true);
						}
						if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[3])
						{
							rewiredPlayer[3].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[3]], true);
						}
					}
				}
			}
		}
		else
		{
			if (usingFix)
			{
				Debug.Log("F20");
			}
			if (gc.playerAgent.controllerTypeSpecific != "Keyboard" || gc.sessionDataBig.player1Controller != "Keyboard")
			{
				if (usingFix)
				{
					Debug.Log("F21");
				}
				rewiredPlayer[0].controllers.ClearAllControllers();
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[0])
				{
					if (usingFix)
					{
						Debug.Log("F22");
					}
					if (ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[0]] != null && !usingFix)
					{
						rewiredPlayer[0].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[0]], true);
						ReInput.userDataStore.Load();
						Debug.Log("Normal");
					}
					else if (ReInput.controllers.Joysticks.Count > 1)
					{
						if (usingFix)
						{
							Debug.Log("F23");
						}
						if (ReInput.controllers.Joysticks[1] != null)
						{
							if (usingFix)
							{
								Debug.Log("F24");
							}
							rewiredPlayer[0].controllers.AddController(ReInput.controllers.Joysticks[1], true);
							ReInput.userDataStore.Load();
							Debug.Log("Other");
						}
					}
				}
				rewiredPlayer[0].controllers.maps.SetMapsEnabled(true, ControllerType.Joystick, "Gamepad", "Default");
				rewiredPlayer[1].controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, "Gamepad", "Default");
				rewiredPlayer[2].controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, "Gamepad", "Default");
				rewiredPlayer[3].controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, "Gamepad", "Default");
			}
			else
			{
				rewiredPlayer[0].controllers.ClearAllControllers();
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[1])
				{
					rewiredPlayer[1].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[1]], true);
				}
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[2])
				{
					rewiredPlayer[2].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[2]], true);
				}
				if (ReInput.controllers.joystickCount > gc.sessionDataBig.joystickAssignments[3])
				{
					rewiredPlayer[3].controllers.AddController(ReInput.controllers.Joysticks[gc.sessionDataBig.joystickAssignments[3]], true);
				}
				ReInput.userDataStore.Load();
				if (usingFix)
				{
					Debug.Log("F25");
				}
				rewiredPlayer[0].controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, "Gamepad", "Default");
				rewiredPlayer[1].controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, "Gamepad", "Default");
				rewiredPlayer[2].controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, "Gamepad", "Default");
				rewiredPlayer[3].controllers.maps.SetMapsEnabled(false, ControllerType.Joystick, "Gamepad", "Default");
			}
		}
		// Demo builds return to the default joystick maps and stop here, so resetControls is not
		// applied in demo mode.
		if (gc.demoMode)
		{
			rewiredPlayer[0].controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
			rewiredPlayer[1].controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
			rewiredPlayer[2].controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
			rewiredPlayer[3].controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
			yield break;
		}
		if (resetControls && !gc.demoMode)
		{
			Debug.Log("RESET CONTROLS");
			rewiredPlayer[0].controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
			rewiredPlayer[0].controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
			rewiredPlayer[0].controllers.maps.LoadDefaultMaps(ControllerType.Mouse);
			rewiredPlayer[1].controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
			rewiredPlayer[1].controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
			rewiredPlayer[1].controllers.maps.LoadDefaultMaps(ControllerType.Mouse);
			rewiredPlayer[2].controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
			rewiredPlayer[2].controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
			rewiredPlayer[2].controllers.maps.LoadDefaultMaps(ControllerType.Mouse);
			rewiredPlayer[3].controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
			rewiredPlayer[3].controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
			rewiredPlayer[3].controllers.maps.LoadDefaultMaps(ControllerType.Mouse);
		}
	}

	/// <summary>
	/// Copies every binding string into a new ControllerScheme, so callers can store or edit the
	/// result without changing the scheme passed in. A null argument throws on the first field
	/// read.
	/// </summary>
	public ControllerScheme TransferToMyScheme(ControllerScheme existingScheme)
	{
		ControllerScheme controllerScheme = new ControllerScheme();
		controllerScheme.leftKey = existingScheme.leftKey;
		controllerScheme.rightKey = existingScheme.rightKey;
		controllerScheme.downKey = existingScheme.downKey;
		controllerScheme.upKey = existingScheme.upKey;
		controllerScheme.aimLeftKey = existingScheme.aimLeftKey;
		controllerScheme.aimRightKey = existingScheme.aimRightKey;
		controllerScheme.aimDownKey = existingScheme.aimDownKey;
		controllerScheme.aimUpKey = existingScheme.aimUpKey;
		controllerScheme.selectLeftKey = existingScheme.selectLeftKey;
		controllerScheme.selectRightKey = existingScheme.selectRightKey;
		controllerScheme.selectDownKey = existingScheme.selectDownKey;
		controllerScheme.selectUpKey = existingScheme.selectUpKey;
		controllerScheme.selectNext = existingScheme.selectNext;
		controllerScheme.selectPrev = existingScheme.selectPrev;
		controllerScheme.attack = existingScheme.attack;
		controllerScheme.cancel = existingScheme.cancel;
		controllerScheme.specialAbility = existingScheme.specialAbility;
		controllerScheme.interact = existingScheme.interact;
		controllerScheme.inventory = existingScheme.inventory;
		controllerScheme.quests = existingScheme.quests;
		controllerScheme.stats = existingScheme.stats;
		controllerScheme.useItem = existingScheme.useItem;
		controllerScheme.useHealth = existingScheme.useHealth;
		controllerScheme.itemA = existingScheme.itemA;
		controllerScheme.itemB = existingScheme.itemB;
		controllerScheme.itemX = existingScheme.itemX;
		controllerScheme.itemY = existingScheme.itemY;
		controllerScheme.menu = existingScheme.menu;
		controllerScheme.chat = existingScheme.chat;
		controllerScheme.item1 = existingScheme.item1;
		controllerScheme.item2 = existingScheme.item2;
		controllerScheme.item3 = existingScheme.item3;
		controllerScheme.item4 = existingScheme.item4;
		controllerScheme.item5 = existingScheme.item5;
		controllerScheme.selectNext = existingScheme.selectNext;
		controllerScheme.selectPrev = existingScheme.selectPrev;
		return controllerScheme;
	}

	/// <summary>
	/// Records which device each player uses by setting the agent's controllerType, controller1-4
	/// and keyboardPlayer, and picks the scheme that player would use. playerNum is 1-based. With
	/// saved schemes present and debug mode off, the saved settings decide, and reset true takes
	/// the default scheme instead of the saved copy. Otherwise the playerScheme argument and
	/// controller1 decide.
	/// </summary>
	public void ChangeKeys(int playerNum, string playerScheme, bool reset)
	{
		// The scheme starts as a copy of the keyboard defaults, and the branches below replace it.
		ControllerScheme controllerScheme = TransferToMyScheme(keyboard);
		if (gc.sessionDataBig.player1Keyboard != null && !gc.debugMode)
		{
			// Only player 1 can be on keyboard in this branch. A player1Controller value other
			// than Keyboard or Gamepad leaves player 1 untouched.
			if (playerNum == 1)
			{
				if (gc.sessionDataBig.player1Controller == "Keyboard")
				{
					player[0].controllerType = "Keyboard";
					controller1 = "Keyboard";
					// keyboardPlayer is set here and in the fallback branch, and a gamepad player
					// 1 clears it.
					keyboardPlayer = player[0];
					controllerScheme = ((!reset) ? TransferToMyScheme(gc.sessionDataBig.player1Keyboard) : TransferToMyScheme(keyboard));
				}
				else if (gc.sessionDataBig.player1Controller == "Gamepad")
				{
					player[0].controllerType = "Gamepad";
					controller1 = "Xbox";
					keyboardPlayer = null;
					controllerScheme = ((!reset) ? TransferToMyScheme(gc.sessionDataBig.player1Gamepad) : TransferToMyScheme(xbox1));
				}
			}
			else if (playerNum == 2)
			{
				if (player[1] != null)
				{
					player[1].controllerType = "Gamepad";
				}
				controller2 = "Xbox";
				// Players 2-4 are always gamepad here. When player 1 is on keyboard the saved
				// gamepad schemes shift by one: player 2 uses player1Gamepad, player 3 uses
				// player2Gamepad and player 4 uses player3Gamepad. Otherwise player N uses
				// playerNGamepad.
				controllerScheme = ((!(gc.sessionDataBig.player1Controller == "Keyboard")) ? ((!reset) ? TransferToMyScheme(gc.sessionDataBig.player2Gamepad) : TransferToMyScheme(xbox2)) : ((!reset) ? TransferToMyScheme(gc.sessionDataBig.player1Gamepad) : TransferToMyScheme(xbox1)));
			}
			else if (playerNum == 3)
			{
				if (player[2] != null)
				{
					player[2].controllerType = "Gamepad";
				}
				controller3 = "Xbox";
				controllerScheme = ((!(gc.sessionDataBig.player1Controller == "Keyboard")) ? ((!reset) ? TransferToMyScheme(gc.sessionDataBig.player3Gamepad) : TransferToMyScheme(xbox3)) : ((!reset) ? TransferToMyScheme(gc.sessionDataBig.player2Gamepad) : TransferToMyScheme(xbox2)));
			}
			else if (playerNum == 4)
			{
				if (player[3] != null)
				{
					player[3].controllerType = "Gamepad";
				}
				controller4 = "Xbox";
				controllerScheme = ((!(gc.sessionDataBig.player1Controller == "Keyboard")) ? ((!reset) ? TransferToMyScheme(gc.sessionDataBig.player4Gamepad) : TransferToMyScheme(xbox4)) : ((!reset) ? TransferToMyScheme(gc.sessionDataBig.player3Gamepad) : TransferToMyScheme(xbox3)));
			}
		}
		else
		{
			// Fallback path. The default scheme objects themselves are chosen and then compared by
			// reference below. When player 1 is not on Xbox, later players take the xbox scheme
			// one number lower; for example, player 3 gets xbox2. If playerScheme is neither
			// "Xbox" nor "Keyboard", the starting copy matches no default and nothing is recorded.
			if (playerScheme == "Xbox")
			{
				if (playerNum == 1)
				{
					controllerScheme = xbox1;
				}
				if (playerNum == 2)
				{
					if (controller1 == "Xbox")
					{
						controllerScheme = xbox2;
					}
					else
					{
						controllerScheme = xbox1;
					}
				}
				else if (playerNum == 3)
				{
					if (controller1 == "Xbox")
					{
						controllerScheme = xbox3;
					}
					else
					{
						controllerScheme = xbox2;
					}
				}
				else if (playerNum == 4)
				{
					if (controller1 == "Xbox")
					{
						controllerScheme = xbox4;
					}
					else
					{
						controllerScheme = xbox3;
					}
				}
			}
			else if (playerScheme == "Keyboard")
			{
				controllerScheme = keyboard;
			}
			// In this branch only players 1 and 2 can become the keyboard player.
			if (controllerScheme == keyboard)
			{
				if (playerNum == 1)
				{
					controller1 = "Keyboard";
					player[0].controllerType = "Keyboard";
					keyboardPlayer = player[0];
				}
				else if (playerNum == 2)
				{
					controller2 = "Keyboard";
					player[1].controllerType = "Keyboard";
					keyboardPlayer = player[1];
				}
			}
			else if (controllerScheme == xbox1 || controllerScheme == xbox2 || controllerScheme == xbox3 || controllerScheme == xbox4)
			{
				if (playerNum == 1)
				{
					controller1 = "Xbox";
					player[0].controllerType = "Gamepad";
				}
				else if (playerNum == 2)
				{
					controller2 = "Xbox";
					player[1].controllerType = "Gamepad";
				}
				else if (playerNum == 3)
				{
					controller3 = "Xbox";
					player[2].controllerType = "Gamepad";
				}
				else if (playerNum == 4)
				{
					controller4 = "Xbox";
					player[3].controllerType = "Gamepad";
				}
			}
		}
	}

	/// <summary>
	/// Records one reason for blocking a player's input and keeps the combined lock in step. Reason
	/// types (Dead, Enraged, Dizzy and the rest) set their own array and then rebuild
	/// cantPressGameplayButtonsP. "Gameplay" and "Menu" write their arrays directly without a
	/// rebuild, and "All" sets the global cantPressButtons, where any non-zero status blocks.
	/// playerNum is a 0-based slot from 0 to 4, and a null or unknown type changes nothing.
	/// </summary>
	public void SetCantPressGameplayButtons(string myType, int myStatus, int playerNum)
	{
		bool flag = false;
		if (myType != null)
		{
			switch (myType)
			{
			case "Dead":
				cantPressGameplayButtonsDead[playerNum] = myStatus;
				flag = true;
				break;
			case "Enraged":
				cantPressGameplayButtonsEnraged[playerNum] = myStatus;
				flag = true;
				break;
			case "Dizzy":
				cantPressGameplayButtonsDizzy[playerNum] = myStatus;
				flag = true;
				break;
			case "DizzyB":
				cantPressGameplayButtonsDizzyB[playerNum] = myStatus;
				flag = true;
				break;
			case "Electrocuted":
				cantPressGameplayButtonsElectrocuted[playerNum] = myStatus;
				flag = true;
				break;
			case "Bite":
				cantPressGameplayButtonsBite[playerNum] = myStatus;
				flag = true;
				break;
			case "Teleport":
				cantPressGameplayButtonsTeleport[playerNum] = myStatus;
				flag = true;
				break;
			case "Trip":
				cantPressGameplayButtonsTrip[playerNum] = myStatus;
				flag = true;
				break;
			case "Jump":
				cantPressGameplayButtonsJump[playerNum] = myStatus;
				flag = true;
				break;
			case "FellInHole":
				cantPressGameplayButtonsFellInHole[playerNum] = myStatus;
				flag = true;
				break;
			case "Charge":
				cantPressGameplayButtonsCharge[playerNum] = myStatus;
				flag = true;
				break;
			case "Cinematics":
				cantPressGameplayButtonsCinematics[playerNum] = myStatus;
				flag = true;
				break;
			case "Chatlog":
				cantPressGameplayButtonsChatlog[playerNum] = myStatus;
				flag = true;
				break;
			case "Attract":
				cantPressGameplayButtonsAttract[playerNum] = myStatus;
				flag = true;
				break;
			case "Gameplay":
				cantPressGameplayButtonsP[playerNum] = myStatus;
				break;
			case "Menu":
				cantPressGameplayButtonsPB[playerNum] = myStatus;
				break;
			case "All":
				if (myStatus == 0)
				{
					cantPressButtons = false;
				}
				else
				{
					cantPressButtons = true;
				}
				break;
			}
		}
		// Worked example: with Dizzy at 1 and Trip at 1, clearing Dizzy still leaves the lock at 1
		// because Trip holds it; clearing Trip too drops it to 0. A value written through
		// "Gameplay" is replaced by this rebuild the next time any reason changes.
		if (flag)
		{
			cantPressGameplayButtonsP[playerNum] = 0;
			if (cantPressGameplayButtonsDead[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsEnraged[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsDizzy[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsDizzyB[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsElectrocuted[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsBite[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsTeleport[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsTrip[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsJump[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsFellInHole[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsCharge[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsCinematics[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsChatlog[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
			if (cantPressGameplayButtonsAttract[playerNum] == 1)
			{
				cantPressGameplayButtonsP[playerNum] = 1;
			}
		}
	}

	/// <summary>
	/// Runs once per rendered frame in two passes. The first pass, skipped while cantPressButtons
	/// is set or the level is finished, samples Rewired and legacy Input into the flag arrays for
	/// each active slot. The second pass turns those flags into actions and then clears the
	/// per-frame flags. Nothing runs during level transitions, so presses made then are not
	/// sampled.
	/// </summary>
	private void Update()
	{
		if (gc.levelTransitioning)
		{
			return;
		}
		// These checks sit outside the cantPressButtons test, so chat, and the menu key while
		// chatting, register even while other input is blocked.
		if (player.Length > 0)
		{
			// A keyboard player 1 reads chat through its Rewired action; otherwise the legacy
			// Input button named Chat is used.
			if (player[0].controllerType == "Keyboard")
			{
				if (rewiredPlayer[0].GetButtonDown(chatStr[0]))
				{
					pressedChat[0] = true;
				}
			}
			else if (Input.GetButtonDown("Chat"))
			{
				pressedChat[0] = true;
			}
			if (gc.chatLog.chatting && Input.GetButtonDown("Menu"))
			{
				pressedMenu[0] = true;
			}
		}
		if (!cantPressButtons && !gc.finishedLevel)
		{
			if (Input.GetButtonDown("Menu"))
			{
				pressedMenu[0] = true;
			}
			if (Input.anyKeyDown)
			{
				timeUntilTimeout = 0f;
			}
			if (Input.GetKeyDown("r"))
			{
				pressedR = true;
			}
			// Debug shortcuts: F1 to F12 set both the normal and the endless level counters to 0
			// through 11 and call NextLevel. The else-if chain lets only the first matching key
			// act per frame.
			if (gc.debugControls)
			{
				if (Input.GetKeyDown(KeyCode.F1))
				{
					gc.sessionDataBig.curLevel = 0;
					gc.sessionDataBig.curLevelEndless = 0;
					gc.loadLevel.NextLevel();
				}
				else if (Input.GetKeyDown(KeyCode.F2))
				{
					gc.sessionDataBig.curLevel = 1;
					gc.sessionDataBig.curLevelEndless = 1;
					gc.loadLevel.NextLevel();
				}
				else if (Input.GetKeyDown(KeyCode.F3))
				{
					gc.sessionDataBig.curLevel = 2;
					gc.sessionDataBig.curLevelEndless = 2;
					gc.loadLevel.NextLevel();
				}
				else if (Input.GetKeyDown(KeyCode.F4))
				{
					gc.sessionDataBig.curLevel = 3;
					gc.sessionDataBig.curLevelEndless = 3;
					gc.loadLevel.NextLevel();
				}
				else if (Input.GetKeyDown(KeyCode.F5))
				{
					gc.sessionDataBig.curLevel = 4;
					gc.sessionDataBig.curLevelEndless = 4;
					gc.loadLevel.NextLevel();
				}
				else if (Input.GetKeyDown(KeyCode.F6))
				{
					gc.sessionDataBig.curLevel = 5;
					gc.sessionDataBig.curLevelEndless = 5;
					gc.loadLevel.NextLevel();
				}
				else if (Input.GetKeyDown(KeyCode.F7))
				{
					gc.sessionDataBig.curLevel = 6;
					gc.sessionDataBig.curLevelEndless = 6;
					gc.loadLevel.NextLevel();
				}
				else if (Input.GetKeyDown(KeyCode.F8))
				{
					gc.sessionDataBig.curLevel = 7;
					gc.sessionDataBig.curLevelEndless = 7;
					gc.loadLevel.NextLevel();
				}
				else if (Input.GetKeyDown(KeyCode.F9))
				{
					gc.sessionDataBig.curLevel = 8;
					gc.sessionDataBig.curLevelEndless = 8;
					gc.loadLevel.NextLevel();
				}
				else if (Input.GetKeyDown(KeyCode.F10))
				{
					gc.sessionDataBig.curLevel = 9;
					gc.sessionDataBig.curLevelEndless = 9;
					gc.loadLevel.NextLevel();
				}
				else if (Input.GetKeyDown(KeyCode.F11))
				{
					gc.sessionDataBig.curLevel = 10;
					gc.sessionDataBig.curLevelEndless = 10;
					gc.loadLevel.NextLevel();
				}
				else if (Input.GetKeyDown(KeyCode.F12))
				{
					gc.sessionDataBig.curLevel = 11;
					gc.sessionDataBig.curLevelEndless = 11;
					gc.loadLevel.NextLevel();
				}
			}
			if (gc.demoMode)
			{
				if (Input.GetKey("m") && Input.GetKey("l") && Input.GetKey("i"))
				{
					if (!gc.sessionDataBig.extraLifeMode)
					{
						gc.sessionDataBig.extraLifeMode = true;
						Debug.Log("Extra Life Mode On");
						gc.loadLevel.LoadScene("MainGame");
					}
					else
					{
						gc.sessionDataBig.extraLifeMode = false;
						Debug.Log("Extra Life Mode Off");
						gc.loadLevel.LoadScene("MainGame");
					}
				}
				if (Input.GetKeyDown("."))
				{
					if (gc.sessionDataBig.musicVolume < 100)
					{
						gc.sessionDataBig.musicVolume += 10;
					}
					Debug.Log("Music Vol: " + gc.sessionDataBig.musicVolume);
					gc.musicVolume = gc.sessionDataBig.musicVolume;
					gc.audioHandler.SetMusicVol();
				}
				if (Input.GetKeyDown(","))
				{
					if (gc.sessionDataBig.musicVolume > 0)
					{
						gc.sessionDataBig.musicVolume -= 10;
					}
					Debug.Log("Music Vol: " + gc.sessionDataBig.musicVolume);
					gc.musicVolume = gc.sessionDataBig.musicVolume;
					gc.audioHandler.SetMusicVol();
				}
			}
			// Samples input only for active slots; this continue test is the negation of the
			// active-slot test used in RealStart.
			for (int i = 0; i < players; i++)
			{
				if (i != 0 && ((!gc.coopMode || i > 1) && !gc.fourPlayerMode))
				{
					continue;
				}
				// In demo mode any button resets the idle timer. In four-player demo it also
				// refills that player's arcade time-out.
				if (gc.demoMode && rewiredPlayer[i].GetAnyButtonDown())
				{
					timeUntilTimeout = 0f;
					if (gc.fourPlayerMode && gc.demoMode)
					{
						player[i].mainGUI.arcadeGUIScript.gameTimeOut = player[i].mainGUI.arcadeGUIScript.gameTimeOutStandard;
					}
				}
				// Gamepad players read the menu button and the raw move axes; keyboard players
				// read four movement buttons instead.
				if (player[i].controllerType != "Keyboard")
				{
					if (rewiredPlayer[i].GetButtonDown(menuJStr[i]))
					{
						pressedMenu[i] = true;
					}
					heldAxisX[i] = rewiredPlayer[i].GetAxis("MoveXJ");
					heldAxisY[i] = rewiredPlayer[i].GetAxis("MoveYJ");
				}
				else
				{
					heldLeftK[i] = false;
					heldRightK[i] = false;
					heldUpK[i] = false;
					heldDownK[i] = false;
					if (rewiredPlayer[i].GetButton("MoveLeftK"))
					{
						heldLeftK[i] = true;
					}
					if (rewiredPlayer[i].GetButton("MoveRightK"))
					{
						heldRightK[i] = true;
					}
					if (rewiredPlayer[i].GetButton("MoveUpK"))
					{
						heldUpK[i] = true;
					}
					if (rewiredPlayer[i].GetButton("MoveDownK"))
					{
						heldDownK[i] = true;
					}
				}
				// Gameplay buttons are sampled only while the player is alive, no menu is open and
				// both per-player locks are 0. Otherwise the else branch releases any running
				// special-ability charge.
				if (!player[i].dead && !gc.mainGUI.menuGUI.onMenu && cantPressGameplayButtonsP[i] == 0 && cantPressGameplayButtonsPB[i] == 0)
				{
					// Number-key flags are sampled here. The shift-and-hover code further down may
					// clear them before the second pass reads them.
					if (rewiredPlayer[i].GetButtonDown(item1Str[i]))
					{
						pressedItem1[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(item2Str[i]))
					{
						pressedItem2[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(item3Str[i]))
					{
						pressedItem3[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(item4Str[i]))
					{
						pressedItem4[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(item5Str[i]))
					{
						pressedItem5[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(attackStr[i]))
					{
						pressedAttack[i] = true;
					}
					if (rewiredPlayer[i].GetButtonUp(attackStr[i]))
					{
						releasedAttack[i] = true;
					}
					if (rewiredPlayer[i].GetButton(attackStr[i]))
					{
						heldAttack[i] = true;
					}
					else
					{
						// When attack is not held, the interface's just-pressed mark is cleared.
						// keyCheck and keyCheckHeld return false while that mark is set.
						mainGUI[i].invInterface.justPressedAttackOnInterface = false;
					}
					if (rewiredPlayer[i].GetButtonDown(cancelStr[i]))
					{
						pressedCancel[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(specialAbilityStr[i]))
					{
						pressedSpecialAbility[i] = true;
					}
					if (rewiredPlayer[i].GetButtonUp(specialAbilityStr[i]))
					{
						releasedSpecialAbility[i] = true;
					}
					if (rewiredPlayer[i].GetButton(specialAbilityStr[i]))
					{
						heldSpecialAbility[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(interactStr[i]))
					{
						pressedInteract[i] = true;
					}
					if (rewiredPlayer[i].GetButtonUp(interactStr[i]))
					{
						releasedInteract[i] = true;
					}
					if (rewiredPlayer[i].GetButton(interactStr[i]))
					{
						heldInteract[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(inventoryStr[i]))
					{
						pressedInventory[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(questsStr[i]))
					{
						pressedQuests[i] = true;
					}
					if (rewiredPlayer[i].GetButtonUp(questsStr[i]))
					{
						releasedQuests[i] = true;
					}
					if (rewiredPlayer[i].GetButton(questsStr[i]))
					{
						heldQuests[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(statsStr[i]))
					{
						pressedStats[i] = true;
					}
					// UseHealth is accepted either through keyCheck, which also handles
					// trigger-style input, or as a plain button-down on the player's action name.
					if (keyCheck(buttonType.UseHealth, player[i]))
					{
						pressedUseHealth[i] = true;
					}
					else if (rewiredPlayer[i].GetButtonDown(useHealthStr[i]))
					{
						pressedUseHealth[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(selectUpStr[i]))
					{
						pressedSelectUp[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(selectDownStr[i]))
					{
						pressedSelectDown[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(selectLeftStr[i]))
					{
						pressedSelectLeft[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(selectRightStr[i]))
					{
						pressedSelectRight[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(selectNextStr[i]))
					{
						pressedSelectNext[i] = true;
					}
					if (rewiredPlayer[i].GetButtonDown(selectPrevStr[i]))
					{
						pressedSelectPrev[i] = true;
					}
					// Modifier, extra-info and teleport-to-objective always come from Rewired
					// player 0, so they belong to player 1 whichever slot is being sampled.
					if (rewiredPlayer[0].GetButton("ModifierK"))
					{
						pressedShift = true;
					}
					if (rewiredPlayer[0].GetButton("ExtraInfo"))
					{
						pressedExtraInfo = true;
					}
					if (rewiredPlayer[0].GetButtonDown("TeleportToObjective"))
					{
						pressedTeleportToObjective = true;
					}
					// Debug keys use legacy Input button names. The Rewired NextLevel binding on
					// console builds sets both level counters to 4 and calls NextLevel.
					if (gc.debugControls)
					{
						if (Input.GetButtonDown("Teleport"))
						{
							pressedTeleport = true;
						}
						if (Input.GetButtonDown("Teleport2"))
						{
							pressedTeleport2 = true;
						}
						if (Input.GetButtonDown("ZoomIn"))
						{
							pressedZoomIn = true;
						}
						if (Input.GetButtonDown("ZoomOut"))
						{
							pressedZoomOut = true;
						}
						if (Input.GetButtonDown("Pause"))
						{
							pressedPause = true;
						}
						if (Input.GetButtonDown("SlowMo1"))
						{
							pressedSlowMo1 = true;
						}
						if (Input.GetButtonDown("SlowMo2"))
						{
							pressedSlowMo2 = true;
						}
						if (Input.GetButtonDown("Invincible"))
						{
							pressedInvincible = true;
						}
						if (Input.GetButtonDown("InterfaceOff"))
						{
							pressedInterfaceOff = true;
						}
						if (Input.GetButtonDown("NextLevel"))
						{
							pressedNextLevel = true;
						}
						if (Input.GetButtonDown("IncreaseMusicVol"))
						{
							pressedIncreaseMusicVol = true;
						}
						if (Input.GetButtonDown("DecreaseMusicVol"))
						{
							pressedDecreaseMusicVol = true;
						}
						if (rewiredPlayer[0].GetButtonDown("NextLevel") && gc.consoleVersion)
						{
							gc.sessionDataBig.curLevel = 4;
							gc.sessionDataBig.curLevelEndless = 4;
							gc.loadLevel.NextLevel();
						}
					}
					// Keyboard players: a right click is offered to the inventory interface, the
					// world-space GUI and each active slot, and the first one that reports
					// handling it sets rightClickSuccess.
					if (player[i].controllerType == "Keyboard")
					{
						if (invInterface[i].RightClickInvInterface() && !rightClickSuccess)
						{
							rightClickSuccess = true;
						}
						if (worldSpaceGUI[i].RightClickWorldSpaceGUI() && !rightClickSuccess)
						{
							rightClickSuccess = true;
						}
						// Shift plus a number key while hovering a slot moves that item into
						// toolbar position 0-4, where Item1 gives 0 and Item5 gives 4; the target
						// index is playerInvSlots plus that number. The pressed flag is cleared,
						// so the key does not also use a toolbar item later this frame. Chest, NPC
						// chest and UseOn slots are not moved, and nothing moves when a
						// four-player GUI has no toolbar.
						foreach (InvSlot slot in invInterface[i].Slots)
						{
							if (!slot.isActiveAndEnabled)
							{
								continue;
							}
							int num = -1;
							if (pressedItem1[i] && pressedShift && slot.overSlot)
							{
								pressedItem1[i] = false;
								num = 0;
							}
							if (pressedItem2[i] && pressedShift && slot.overSlot)
							{
								pressedItem2[i] = false;
								num = 1;
							}
							if (pressedItem3[i] && pressedShift && slot.overSlot)
							{
								pressedItem3[i] = false;
								num = 2;
							}
							if (pressedItem4[i] && pressedShift && slot.overSlot)
							{
								pressedItem4[i] = false;
								num = 3;
							}
							if (pressedItem5[i] && pressedShift && slot.overSlot)
							{
								pressedItem5[i] = false;
								num = 4;
							}
							if (num != -1 && slot.slotType != "Chest" && slot.slotType != "NPCChest" && slot.slotType != "UseOn" && (!gc.fourPlayerMode || !mainGUI[i].fourPlayerNoToolbar))
							{
								slot.database.MoveItemToToolbarSlot(slot.slotNumber, slot.database.playerInvSlots + num);
								StartCoroutine(invInterface[i].SwitchTooltip(slot));
							}
							if (slot.rightClickSlot() && !rightClickSuccess)
							{
								rightClickSuccess = true;
							}
						}
						// A right click that no interface consumed, or any right click while the
						// quest sheet is open, closes panels and stops the current interaction.
						// While cantRightClick is set, the click is ignored.
						if (Input.GetMouseButtonDown(1) && !cantRightClick && ((!mainGUI[i].overInterface && !worldSpaceGUI[i].overInterface && !rightClickSuccess) || mainGUI[i].openedQuestSheet))
						{
							// When the shared quest sheet has an owner, only player 1's agent acts
							// here. Without an owner, the inventory, character sheet and big image
							// are closed instead.
							if (gc.mainGUI.questSheetScript.openedByPlayer != null)
							{
								if (gc.mainGUI.questSheetScript.openedByPlayer == gc.playerAgent)
								{
									if (mainGUI[i].openedQuestSheet)
									{
										mainGUI[i].HideQuestSheet();
									}
									// The interaction object's PlayfieldObject is looked for on
									// its parent first, then on the grandparent.
									if (player[i].interactionHelper.interactionObject != null)
									{
										if (player[i].interactionHelper.interactionObject.transform.parent.GetComponent<PlayfieldObject>() != null)
										{
											player[i].interactionHelper.interactionObject.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
										}
										else
										{
											player[i].interactionHelper.interactionObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
										}
									}
								}
							}
							else
							{
								if (mainGUI[i].openedInventory)
								{
									mainGUI[i].HideInventory();
								}
								if (mainGUI[i].openedCharacterSheet)
								{
									mainGUI[i].HideCharacterSheet();
								}
								if (mainGUI[i].openedBigImage)
								{
									mainGUI[i].HideBigImage();
								}
								if (player[i].interactionHelper.interactionObject != null)
								{
									if (player[i].interactionHelper.interactionObject.transform.parent.GetComponent<PlayfieldObject>() != null)
									{
										player[i].interactionHelper.interactionObject.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
									}
									else if (player[i].interactionHelper.interactionObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>() != null)
									{
										player[i].interactionHelper.interactionObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
									}
									else
									{
										player[i].interactionHelper.interactionObject.GetComponent<PlayfieldObject>().StopInteraction();
									}
								}
							}
						}
					}
					else
					{
						// Gamepad players: pressing a d-pad direction while hovering a slot in an
						// open, non-transparent inventory moves that item to the toolbar (up to 0,
						// left to 1, right to 2, down to 3), the same positions the d-pad uses
						// below. The matching face-button hold timer is reset, and
						// justMovedToToolbar blocks item use for the rest of this frame.
						foreach (InvSlot slot2 in invInterface[i].Slots)
						{
							if (!slot2.isActiveAndEnabled)
							{
								continue;
							}
							int num2 = -1;
							if (slot2.overSlot && rewiredPlayer[i].GetButtonDown(selectUpStr[i]))
							{
								num2 = 0;
								heldItemYTime[i] = 0f;
							}
							if (slot2.overSlot && rewiredPlayer[i].GetButtonDown(selectLeftStr[i]))
							{
								num2 = 1;
								heldItemXTime[i] = 0f;
							}
							if (slot2.overSlot && rewiredPlayer[i].GetButtonDown(selectRightStr[i]))
							{
								num2 = 2;
								heldItemBTime[i] = 0f;
							}
							if (slot2.overSlot && rewiredPlayer[i].GetButtonDown(selectDownStr[i]))
							{
								num2 = 3;
								heldItemATime[i] = 0f;
							}
							if (num2 != -1 && slot2.slotType != "Chest" && slot2.slotType != "NPCChest" && slot2.slotType != "UseOn" && mainGUI[i].openedInventory && !mainGUI[i].invInterface.transparentInventory && (!gc.fourPlayerMode || !mainGUI[i].fourPlayerNoToolbar))
							{
								slot2.database.MoveItemToToolbarSlot(slot2.slotNumber, slot2.database.playerInvSlots + num2);
								StartCoroutine(invInterface[i].SwitchTooltip(slot2));
								justMovedToToolbar[i] = true;
							}
							// rightClickSlot is called for every active slot each frame for
							// gamepad players, and its result is not used here.
							slot2.rightClickSlot();
						}
					}
				}
				else
				{
					if (pressedSpecialAbilityTime[i] > 0f)
					{
						pressedSpecialAbilityTime[i] = 0f;
						player[i].statusEffects.ReleasedSpecialAbility();
					}
				}
				invInterface[i].preventRightClicks = false;
			}
			// The idle timer adds frame time divided by timeScale, which gives real seconds; at
			// timeScale 0.5 a 0.01 delta adds 0.02. While time is stopped, nothing is added.
			if (gc.demoMode)
			{
				if (Time.timeScale != 0f)
				{
					timeUntilTimeout += Time.deltaTime * (1f / Time.timeScale);
				}
				if (timeUntilTimeout >= 90f && gc.levelType != "Attract")
				{
					gc.loadLevel.RestartGame(201);
				}
			}
		}
		// Second pass: acts on the sampled flags for each active slot, then clears that slot's
		// flags and the shared ones.
		for (int j = 0; j < players; j++)
		{
			if (j == 0 || ((gc.coopMode && j <= 1) || gc.fourPlayerMode))
			{
				// UISubmit on win, result and death screens. It dismisses a win message first,
				// else continues from the stats screen when the level is finished, else handles a
				// solo death once its animation ends. Demo mode returns to the main menu, a daily
				// run restarts, remaining continues resume the game (only on the server player),
				// and otherwise character select opens.
				if (rewiredPlayer[j].GetButtonDown("UISubmit") || rewiredPlayer[j].GetButtonDown("UISubmit2"))
				{
					if (!gc.mainGUI.openedCharacterSelect && !gc.mainGUI.menuGUI.onMenu && !gc.chatLog.chatting)
					{
						if (gc.mainGUI.questNotification.showingWinMessage)
						{
							gc.mainGUI.questNotification.showingWinMessage = false;
							if (gc.mainGUI.openedBigMessage)
							{
								gc.mainGUI.HideBigMessage();
							}
						}
						else if (gc.finishedLevel)
						{
							player[j].mainGUI.statsScreenScript.Continue();
						}
						else if (player[0].dead && !player[0].fakeDead && !gc.coopMode && !gc.fourPlayerMode && player[0].mainGUI.questNotification.deathAnimationComplete)
						{
							if (gc.demoMode)
							{
								gc.mainGUI.questNotification.GetComponent<CanvasGroup>().alpha = 0f;
								gc.playerAgent.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0f;
								if (gc.coopMode)
								{
									gc.playerAgent2.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0f;
								}
								if (gc.fourPlayerMode)
								{
									gc.playerAgent2.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0f;
									gc.playerAgent3.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0f;
									gc.playerAgent4.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0f;
								}
								gc.worldSpaceGUI.HideEverything();
								gc.mainGUI.ShowMainMenu();
							}
							else if (gc.sessionDataBig.dailyRun)
							{
								gc.loadLevel.RestartGame(1);
							}
							else if (gc.mainGUI.questNotification.continues > 0)
							{
								if (gc.serverPlayer)
								{
									gc.loadLevel.ContinueGame();
								}
							}
							else
							{
								if (mainGUI[j].openedCharacterSelect)
								{
									gc.mainGUI.HideCharacterSelect();
								}
								gc.mainGUI.ShowCharacterSelect();
							}
						}
						else if (gc.coopMode)
						{
							// In coop, continuing needs players 1 and 2 both dead (not fake-dead)
							// or ghosts, and player 1's death animation finished.
							if ((player[0].dead && !player[0].fakeDead) || player[0].ghost)
							{
								if (player[0].mainGUI.questNotification.deathAnimationComplete && ((player[1].dead && !player[1].fakeDead) || player[1].ghost))
								{
									if (gc.demoMode)
									{
										gc.mainGUI.questNotification.GetComponent<CanvasGroup>().alpha = 0f;
										gc.playerAgent.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0f;
										if (gc.coopMode)
										{
											gc.playerAgent2.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0f;
										}
										gc.worldSpaceGUI.HideEverything();
										gc.mainGUI.ShowMainMenu();
									}
									else if (gc.mainGUI.questNotification.continues > 0)
									{
										if (gc.serverPlayer)
										{
											gc.loadLevel.ContinueGame();
										}
									}
									else
									{
										gc.mainGUI.ShowCharacterSelect();
									}
								}
							}
						}
						else if (gc.fourPlayerMode && gc.mainGUI.questNotification.deathAnimationComplete)
						{
							if (gc.demoMode)
							{
								gc.loadLevel.RestartGame(201);
							}
							else if (gc.mainGUI.questNotification.continues > 0)
							{
								if (gc.serverPlayer)
								{
									gc.loadLevel.ContinueGame();
								}
							}
							else
							{
								gc.mainGUI.ShowCharacterSelect();
							}
						}
					}
				}
				// UIExtra restarts after death. Solo play needs player 1 dead with the animation
				// done and no restart already running, and a daily run quits to the main menu
				// instead; coop or four-player checks players 1 and 2. It is refused in demo mode
				// and when both the alpha and free-version flags are set.
				if (rewiredPlayer[j].GetButtonDown("UIExtra") && !gc.mainGUI.openedCharacterSelect && !gc.mainGUI.menuGUI.onMenu && !gc.mainGUI.questNotification.showingWinMessage)
				{
					if (player[0].dead && !player[0].fakeDead && !gc.coopMode && !gc.fourPlayerMode && gc.mainGUI.questNotification.deathAnimationComplete && !gc.loadLevel.restartingGame)
					{
						if ((!gc.alphasMode || !gc.freeVersion) && !gc.demoMode)
						{
							if (gc.sessionDataBig.dailyRun)
							{
								gc.loadLevel.QuitToMainMenu("DidDailyRun");
							}
							else if (gc.serverPlayer)
							{
								gc.loadLevel.RestartGame(0);
							}
						}
					}
					else if ((gc.coopMode || gc.fourPlayerMode) && ((player[0].dead && !player[0].fakeDead) || player[0].ghost) && ((player[1].dead && !player[1].fakeDead) || player[1].ghost) && gc.mainGUI.questNotification.deathAnimationComplete && !gc.loadLevel.restartingGame && (!gc.alphasMode || !gc.freeVersion) && !gc.demoMode)
					{
						gc.loadLevel.RestartGame(0);
					}
				}
				// Flag handling below runs only when the GUI allows both interface and gameplay
				// control and the global two-step gameplay lock is 0.
				if (!mainGUI[j].noInterfaceControl && !mainGUI[j].noGameplayControl && cantPressGameplayButtons == 0)
				{
					if (pressedInventory[j] && useItemCheck(buttonType.Inventory, j + 1) && !mainGUI[j].characterSelectScript.canvas.enabled)
					{
						mainGUI[j].ToggleInventory();
					}
					if (pressedStats[j] && useItemCheck(buttonType.Stats, j + 1) && !mainGUI[j].characterSelectScript.canvas.enabled)
					{
						mainGUI[j].ToggleCharacterSheet();
					}
					// While the shared quest sheet is closed, selection cycling and toolbar use
					// are available. The d-pad uses toolbar entries counted from playerInvSlots:
					// up uses +0, left +1, right +2, down +3, and UseItem +4. For example, with
					// playerInvSlots 20 an up press operates list entry 20. InvSlot.autoSort
					// chooses between the sorted and the unsorted item list.
					if (!gc.mainGUI.openedQuestSheet)
					{
						// Weapon cycling is skipped in scrolling menus, in the HomeBase level, and
						// for a keyboard player whose cursor is over an open character sheet.
						if (pressedSelectPrev[j] && !player[j].mainGUI.openedScrollingMenu && !player[j].mainGUI.openedScrollingMenuPersonal && gc.levelType != "HomeBase" && (!(player[j].controllerType == "Keyboard") || !player[j].mainGUI.openedCharacterSheet || !player[j].mainGUI.overInterface))
						{
							player[j].inventory.cycleWeapon("Up");
						}
						if (pressedSelectNext[j] && !player[j].mainGUI.openedScrollingMenu && !player[j].mainGUI.openedScrollingMenuPersonal && gc.levelType != "HomeBase" && (!(player[j].controllerType == "Keyboard") || !player[j].mainGUI.openedCharacterSheet || !player[j].mainGUI.overInterface))
						{
							player[j].inventory.cycleWeapon("Down");
						}
						if (pressedSelectUp[j] && (!mainGUI[j].showingInterface || mainGUI[j].invInterface.transparentInventory) && (!gc.fourPlayerMode || !mainGUI[j].fourPlayerNoToolbar))
						{
							if (InvSlot.autoSort)
							{
								player[j].inventory.sortedItemList[player[j].inventory.playerInvSlots].OperateItem();
							}
							else
							{
								player[j].inventory.InvItemList[player[j].inventory.playerInvSlots].OperateItem();
							}
						}
						if (pressedSelectDown[j] && (!mainGUI[j].showingInterface || mainGUI[j].invInterface.transparentInventory) && (!gc.fourPlayerMode || !mainGUI[j].fourPlayerNoToolbar))
						{
							if (InvSlot.autoSort)
							{
								player[j].inventory.sortedItemList[player[j].inventory.playerInvSlots + 3].OperateItem();
							}
							else
							{
								player[j].inventory.InvItemList[player[j].inventory.playerInvSlots + 3].OperateItem();
							}
						}
						if (pressedSelectLeft[j] && (!mainGUI[j].showingInterface || mainGUI[j].invInterface.transparentInventory) && (!gc.fourPlayerMode || !mainGUI[j].fourPlayerNoToolbar))
						{
							if (InvSlot.autoSort)
							{
								player[j].inventory.sortedItemList[player[j].inventory.playerInvSlots + 1].OperateItem();
							}
							else
							{
								player[j].inventory.InvItemList[player[j].inventory.playerInvSlots + 1].OperateItem();
							}
						}
						if (pressedSelectRight[j] && (!mainGUI[j].showingInterface || mainGUI[j].invInterface.transparentInventory) && (!gc.fourPlayerMode || !mainGUI[j].fourPlayerNoToolbar))
						{
							if (InvSlot.autoSort)
							{
								player[j].inventory.sortedItemList[player[j].inventory.playerInvSlots + 2].OperateItem();
							}
							else
							{
								player[j].inventory.InvItemList[player[j].inventory.playerInvSlots + 2].OperateItem();
							}
						}
						if (pressedUseItem[j] && (!mainGUI[j].showingInterface || mainGUI[j].invInterface.transparentInventory))
						{
							if (InvSlot.autoSort)
							{
								player[j].inventory.sortedItemList[player[j].inventory.playerInvSlots + 4].OperateItem();
							}
							else
							{
								player[j].inventory.InvItemList[player[j].inventory.playerInvSlots + 4].OperateItem();
							}
						}
						// Face-button item use: a press starts the hold timer at 0.01, each frame
						// held adds time, and a release resets it to 0. The item fires on press
						// only if UseItem is held in the same frame, no item was just moved to the
						// toolbar, and the inventory is closed or transparent. A maps to +3, B to
						// +2, X to +1 and Y to +0, the same entries as the d-pad.
						if (heldItemA[j] && heldItemATime[j] > 0f)
						{
							heldItemATime[j] += Time.deltaTime;
						}
						if (releasedItemA[j])
						{
							heldItemATime[j] = 0f;
						}
						if (pressedItemA[j])
						{
							if (!justMovedToToolbar[j] && heldUseItem[j] && (!mainGUI[j].openedInventory || mainGUI[j].invInterface.transparentInventory))
							{
								if (InvSlot.autoSort)
								{
									player[j].inventory.sortedItemList[player[j].inventory.playerInvSlots + 3].OperateItem();
								}
								else
								{
									player[j].inventory.InvItemList[player[j].inventory.playerInvSlots + 3].OperateItem();
								}
							}
							heldItemATime[j] = 0.01f;
						}
						if (heldItemB[j] && heldItemBTime[j] > 0f)
						{
							heldItemBTime[j] += Time.deltaTime;
						}
						if (releasedItemB[j])
						{
							heldItemBTime[j] = 0f;
						}
						if (pressedItemB[j])
						{
							if (!justMovedToToolbar[j] && heldUseItem[j] && (!mainGUI[j].openedInventory || mainGUI[j].invInterface.transparentInventory))
							{
								if (InvSlot.autoSort)
								{
									player[j].inventory.sortedItemList[player[j].inventory.playerInvSlots + 2].OperateItem();
								}
								else
								{
									player[j].inventory.InvItemList[player[j].inventory.playerInvSlots + 2].OperateItem();
								}
							}
							heldItemBTime[j] = 0.01f;
						}
						if (heldItemX[j] && heldItemXTime[j] > 0f)
						{
							heldItemXTime[j] += Time.deltaTime;
						}
						if (releasedItemX[j])
						{
							heldItemXTime[j] = 0f;
						}
						if (pressedItemX[j])
						{
							if (!justMovedToToolbar[j] && heldUseItem[j] && (!mainGUI[j].openedInventory || mainGUI[j].invInterface.transparentInventory))
							{
								if (InvSlot.autoSort)
								{
									player[j].inventory.sortedItemList[player[j].inventory.playerInvSlots + 1].OperateItem();
								}
								else
								{
									player[j].inventory.InvItemList[player[j].inventory.playerInvSlots + 1].OperateItem();
								}
							}
							heldItemXTime[j] = 0.01f;
						}
						if (heldItemY[j] && heldItemYTime[j] > 0f)
						{
							heldItemYTime[j] += Time.deltaTime;
						}
						if (releasedItemY[j])
						{
							heldItemYTime[j] = 0f;
						}
						if (pressedItemY[j])
						{
							if (!justMovedToToolbar[j] && heldUseItem[j] && (!mainGUI[j].openedInventory || mainGUI[j].invInterface.transparentInventory))
							{
								if (InvSlot.autoSort)
								{
									player[j].inventory.sortedItemList[player[j].inventory.playerInvSlots].OperateItem();
								}
								else
								{
									player[j].inventory.InvItemList[player[j].inventory.playerInvSlots].OperateItem();
								}
							}
							heldItemYTime[j] = 0.01f;
						}
					}
					// An attack press cancels any special-ability charge.
					if (pressedAttack[j])
					{
						pressedSpecialAbilityTime[j] = 0f;
						player[j].statusEffects.ReleasedSpecialAbility();
					}
					// A special-ability press starts its hold timer and calls
					// PressedSpecialAbility. It is refused when an interface is open, the player
					// is operating something, a target is shown (except for the Laptop item),
					// attack was just pressed on the interface, time is stopped, or a keyboard
					// player's cursor is over a GUI or in the right-click cooldown.
					if (pressedSpecialAbility[j])
					{
						bool flag = false;
						if (mainGUI[j].showingTarget)
						{
							flag = true;
							if (mainGUI[j].targetItem != null && mainGUI[j].targetItem.invItemName == "Laptop")
							{
								flag = false;
							}
						}
						bool blockedByInterface = player[j].controllerType == "Keyboard" && (mainGUI[j].overInterface || worldSpaceGUI[j].overInterface || cantRightClick);
						if (!blockedByInterface && !mainGUI[j].showingInterface && !player[j].isOperating && !flag && !mainGUI[j].invInterface.justPressedAttackOnInterface && Time.timeScale > 0f)
						{
							pressedSpecialAbilityTime[j] += Time.deltaTime;
							player[j].statusEffects.PressedSpecialAbility();
						}
					}
					// While the button is held, the timer keeps growing and HeldSpecialAbility
					// runs only if the press started a charge; any blocking condition releases it
					// instead. Nothing happens while time is stopped.
					if (heldSpecialAbility[j])
					{
						bool flag2 = false;
						if (mainGUI[j].showingTarget)
						{
							flag2 = true;
							if (mainGUI[j].targetItem != null && mainGUI[j].targetItem.invItemName == "Laptop")
							{
								flag2 = false;
							}
						}
						if (Time.timeScale > 0f)
						{
							if (!mainGUI[j].showingInterface && !player[j].isOperating && !flag2 && !mainGUI[j].invInterface.justPressedAttackOnInterface && pressedSpecialAbilityTime[j] > 0f)
							{
								pressedSpecialAbilityTime[j] += Time.deltaTime;
								player[j].statusEffects.HeldSpecialAbility();
							}
							else
							{
								pressedSpecialAbilityTime[j] = 0f;
								player[j].statusEffects.ReleasedSpecialAbility();
							}
						}
					}
					if (releasedSpecialAbility[j])
					{
						pressedSpecialAbilityTime[j] = 0f;
						player[j].statusEffects.ReleasedSpecialAbility();
					}
					// Gamepad hold-to-teleport on the quests button. The timer counts real
					// seconds, and past 0.4 it teleports to the objective and resets, so the
					// release below does not also toggle the quest sheet. Example: held 0.3 s then
					// released toggles the sheet; held 0.5 s teleports at 0.4 s.
					if (heldQuests[j] && player[j].controllerType != "Keyboard" && !mainGUI[j].showingInterface && pressedQuestsTime[j] > 0f && Time.timeScale > 0f && player[j].controllerType != "Keyboard" && !player[j].teleporting && !gc.arcadeMode)
					{
						pressedQuestsTime[j] += Time.deltaTime * (1f / Time.timeScale);
						if (pressedQuestsTime[j] > 0.4f)
						{
							player[j].TeleportToObjective();
							pressedQuestsTime[j] = 0f;
						}
					}
					// A gamepad release toggles the quest sheet only if the press started the
					// timer, no other player owns the sheet, character select is hidden and arcade
					// mode is off.
					if (releasedQuests[j])
					{
						if (player[j].controllerType != "Keyboard" && useItemCheck(buttonType.Quests, j + 1))
						{
							if (mainGUI[j].questSheetScript.openedByPlayer == null || mainGUI[j].questSheetScript.openedByPlayer == mainGUI[j].agent)
							{
								if (!mainGUI[j].characterSelectScript.canvas.enabled && pressedQuestsTime[j] > 0f && !gc.arcadeMode)
								{
									mainGUI[j].ToggleQuestSheet();
								}
							}
						}
						pressedQuestsTime[j] = 0f;
					}
					// Keyboard players, or anyone with another panel open, toggle the quest sheet
					// on press. Otherwise arcade mode toggles it at once, and other modes start
					// the hold timer that the held and released checks above use on later frames.
					if (pressedQuests[j])
					{
						if (player[j].controllerType == "Keyboard" || mainGUI[j].openedBigImage || mainGUI[j].openedCharacterSheet || mainGUI[j].openedInventory || worldSpaceGUI[j].openedObjectButtons)
						{
							if (useItemCheck(buttonType.Quests, j + 1) && (mainGUI[j].questSheetScript.openedByPlayer == null || mainGUI[j].questSheetScript.openedByPlayer == mainGUI[j].agent) && !mainGUI[j].characterSelectScript.canvas.enabled)
							{
								mainGUI[j].ToggleQuestSheet();
							}
						}
						else
						{
							if (gc.multiplayerMode && mainGUI[j].openedQuestSheet)
							{
								mainGUI[j].HideQuestSheet();
							}
							if (gc.arcadeMode)
							{
								mainGUI[j].ToggleQuestSheet();
							}
							else if (!mainGUI[j].showingInterface && !player[j].isOperating && Time.timeScale > 0f && !mainGUI[j].justClosedQuestSheet && !player[j].teleporting && player[j].controllerType != "Keyboard")
							{
								pressedQuestsTime[j] += Time.deltaTime * (1f / Time.timeScale);
							}
						}
					}
					// Cancel on an idle HUD picks a health item and hides a thrown-item preview.
					// For gamepad players it also closes a shown target and runs CancelThings.
					if (pressedCancel[j])
					{
						if (!mainGUI[j].showingInterface && !player[j].isOperating && !mainGUI[j].showingTarget && Time.timeScale > 0f)
						{
							player[j].inventory.ChooseHealthItem();
						}
						if (!mainGUI[j].showingInterface)
						{
							mainGUI[j].invInterface.HideThrownItem();
						}
						if (mainGUI[j].showingTarget && player[j].controllerType != "Keyboard")
						{
							gc.audioHandler.Play(player[j], "BeginCombine");
							mainGUI[j].invInterface.HideTarget();
						}
						if (useItemCheck(buttonType.Cancel, j + 1) && player[j].controllerType != "Keyboard")
						{
							CancelThings(j);
						}
					}
					// Interact held by a gamepad player for more than 0.25 real seconds shows
					// extra info every frame, and the release after such a hold hides it. The
					// press frame starts the timer when no interface or target is shown. Closing a
					// big image on press sets justClosedInterface, which the release clears.
					if (heldInteract[j] && !mainGUI[j].showingInterface && pressedInteractTime[j] > 0f && Time.timeScale > 0f && player[j].controllerType != "Keyboard")
					{
						pressedInteractTime[j] += Time.deltaTime * (1f / Time.timeScale);
						if (pressedInteractTime[j] > 0.25f)
						{
							mainGUI[j].HeldExtraInfo();
						}
					}
					if (releasedInteract[j])
					{
						mainGUI[j].invInterface.justClosedInterface = false;
						mainGUI[j].invInterface.justPressedInteract = false;
						if (pressedInteractTime[j] > 0.25f && player[j].controllerType != "Keyboard")
						{
							mainGUI[j].ReleasedExtraInfo();
						}
						pressedInteractTime[j] = 0f;
					}
					if (pressedInteract[j])
					{
						if (mainGUI[j].openedBigImage && mainGUI[j].interfaceAnimsPlaying == 0)
						{
							mainGUI[j].HideBigImage();
							mainGUI[j].invInterface.justClosedInterface = true;
						}
						if (!mainGUI[j].showingInterface && !mainGUI[j].showingTarget && Time.timeScale > 0f && player[j].controllerType != "Keyboard")
						{
							pressedInteractTime[j] += Time.deltaTime * (1f / Time.timeScale);
						}
					}
					// Keyboard player 1 shows extra info while ExtraInfo is held and hides it when
					// released. TeleportToObjective works only when gc.staticChunk is empty,
					// arcade mode is off, and no teleport is running or has just ended.
					if (j == 0 && player[j].controllerType == "Keyboard")
					{
						if (pressedExtraInfo)
						{
							if (Time.timeScale > 0f)
							{
								gc.mainGUI.HeldExtraInfo();
							}
						}
						else if (gc.mainGUI.openedExtraInfo)
						{
							gc.mainGUI.ReleasedExtraInfo();
						}
						if (pressedTeleportToObjective && !player[j].teleporting && !player[j].justEndedTeleport && gc.staticChunk == string.Empty && !gc.arcadeMode)
						{
							player[j].TeleportToObjective();
						}
					}
					if (pressedUseHealth[j])
					{
						player[j].inventory.ChooseHealthItem();
					}
					// Menu press outside the title screen. While chatting it only clears the UI
					// selection. Otherwise it hides an open main menu, or runs CancelThings when
					// an interface or target is shown and the menu button is no longer held, or
					// opens the main menu. ClosingMenu starts except in multiplayer right after a
					// menu was opened or closed.
					if (pressedMenu[j] && !gc.mainGUI.menuGUI.titleScreen)
					{
						if (gc.chatLog.chatting)
						{
							EventSystem.current.SetSelectedGameObject(null);
						}
						else if (!gc.mainGUI.menuGUI.onMenu && !gc.mainGUI.openedCharacterCreation)
						{
							if (gc.mainGUI.menuGUI.gameObject.activeSelf)
							{
								gc.mainGUI.HideMainMenu();
							}
							else
							{
								if ((player[j].mainGUI.showingInterface || player[j].mainGUI.showingTarget) && !rewiredPlayer[j].GetButton(menuJStr[j]))
								{
									CancelThings(j);
									if (gc.mainGUI.questNotification.deathSequenceBegan && !gc.mainGUI.openedCharacterSelect && !gc.mainGUI.openedCharacterCreation && !player[j].disappearedArcade)
									{
										gc.mainGUI.ShowMainMenu();
									}
									if (mainGUI[j].openedCharacterSelect && !mainGUI[j].openedCharacterCreation)
									{
										mainGUI[j].HideCharacterSelect();
									}
								}
								else if (!player[j].disappearedArcade)
								{
									gc.mainGUI.ShowMainMenu();
								}
							}
							if (!gc.multiplayerMode || !gc.mainGUI.justOpenedClosedMenuMult)
							{
								StartCoroutine(gc.mainGUI.ClosingMenu());
							}
						}
					}
					// In multiplayer, Return in the chat field sends the message. A chat press
					// opens and focuses the field unless a character-creation text field has
					// focus.
					if (gc.multiplayerMode)
					{
						if (EventSystem.current.currentSelectedGameObject == gc.chatLog.inputField.gameObject && Input.GetKeyDown(KeyCode.Return))
						{
							gc.chatLog.PlayerEntersInput();
						}
						else if (pressedChat[j])
						{
							bool flag3 = true;
							if (gc.mainGUI.openedCharacterCreation && (EventSystem.current.currentSelectedGameObject == gc.mainGUI.characterCreationScript.characterNameField.gameObject || EventSystem.current.currentSelectedGameObject == gc.mainGUI.characterCreationScript.descriptionField.gameObject))
							{
								flag3 = false;
							}
							if (flag3)
							{
								gc.chatLog.inputField.gameObject.SetActive(true);
								gc.chatLog.inputField.Select();
							}
						}
					}
					// Number keys act on keyboardPlayer's inventory whichever slot j is. They
					// first stop an open object-button interaction, then operate toolbar entries
					// playerInvSlots +0 to +4 for keys 1-5, unless a UseOn menu is open.
					if ((pressedItem1[j] || pressedItem2[j] || pressedItem3[j] || pressedItem4[j] || pressedItem5[j]) && keyboardPlayer.worldSpaceGUI.openedObjectButtons)
					{
						if (keyboardPlayer.interactionHelper.interactionObjectReal != null)
						{
							keyboardPlayer.interactionHelper.interactionObjectReal.StopInteraction();
						}
						else if (keyboardPlayer.interactionHelper.interactionAgent != null)
						{
							keyboardPlayer.interactionHelper.interactionAgent.StopInteraction();
						}
					}
					if (!gc.mainGUI.openedQuestSheet)
					{
						if (pressedItem1[j] && !player[j].worldSpaceGUI.openedUseOn && (!gc.fourPlayerMode || !mainGUI[j].fourPlayerNoToolbar))
						{
							if (InvSlot.autoSort)
							{
								keyboardPlayer.inventory.sortedItemList[keyboardPlayer.inventory.playerInvSlots].OperateItem();
							}
							else
							{
								keyboardPlayer.inventory.InvItemList[keyboardPlayer.inventory.playerInvSlots].OperateItem();
							}
						}
						if (pressedItem2[j] && !player[j].worldSpaceGUI.openedUseOn && (!gc.fourPlayerMode || !mainGUI[j].fourPlayerNoToolbar))
						{
							if (InvSlot.autoSort)
							{
								keyboardPlayer.inventory.sortedItemList[keyboardPlayer.inventory.playerInvSlots + 1].OperateItem();
							}
							else
							{
								keyboardPlayer.inventory.InvItemList[keyboardPlayer.inventory.playerInvSlots + 1].OperateItem();
							}
						}
						if (pressedItem3[j] && !player[j].worldSpaceGUI.openedUseOn && (!gc.fourPlayerMode || !mainGUI[j].fourPlayerNoToolbar))
						{
							if (InvSlot.autoSort)
							{
								keyboardPlayer.inventory.sortedItemList[keyboardPlayer.inventory.playerInvSlots + 2].OperateItem();
							}
							else
							{
								keyboardPlayer.inventory.InvItemList[keyboardPlayer.inventory.playerInvSlots + 2].OperateItem();
							}
						}
						if (pressedItem4[j] && !player[j].worldSpaceGUI.openedUseOn && (!gc.fourPlayerMode || !mainGUI[j].fourPlayerNoToolbar))
						{
							if (InvSlot.autoSort)
							{
								keyboardPlayer.inventory.sortedItemList[keyboardPlayer.inventory.playerInvSlots + 3].OperateItem();
							}
							else
							{
								keyboardPlayer.inventory.InvItemList[keyboardPlayer.inventory.playerInvSlots + 3].OperateItem();
							}
						}
						if (pressedItem5[j] && !player[j].worldSpaceGUI.openedUseOn && (!gc.fourPlayerMode || !mainGUI[j].fourPlayerNoToolbar))
						{
							if (InvSlot.autoSort)
							{
								keyboardPlayer.inventory.sortedItemList[keyboardPlayer.inventory.playerInvSlots + 4].OperateItem();
							}
							else
							{
								keyboardPlayer.inventory.InvItemList[keyboardPlayer.inventory.playerInvSlots + 4].OperateItem();
							}
						}
					}
					// Debug teleport moves player 1 to the mouse through player 1's camera, and in
					// four-player mode players 2-4 too (player 4 is skipped in three-player
					// sessions). It stops their motion, sets zoom to fixed levels and calls
					// DirtyWalls.
					if (pressedTeleport && gc.debugControls && !gc.mainGUI.openedCharacterCreation)
					{
						player[0].movement.SetPositionToMouse(player[0].agentCamera.actualCamera);
						player[0].rb.velocity = Vector2.zero;
						if (gc.scaledDown)
						{
							myCamera.zoomLevel = 1.5f;
						}
						else
						{
							myCamera.zoomLevel = 0.9f;
							if (gc.coopMode && gc.splitScreen)
							{
								gc.cameraScriptS1.zoomLevel = 0.8f;
								gc.cameraScriptS2.zoomLevel = 0.8f;
							}
							else if (gc.fourPlayerMode && gc.splitScreen)
							{
								gc.cameraScriptS1.zoomLevel = 0.6f;
								gc.cameraScriptS2.zoomLevel = 0.6f;
								gc.cameraScriptS3.zoomLevel = 0.6f;
								gc.cameraScriptS4.zoomLevel = 0.6f;
							}
						}
						player[0].agentCamera.fastLerpTime = 1f;
						if (gc.fourPlayerMode)
						{
							player[1].movement.SetPositionToMouse(player[0].agentCamera.actualCamera);
							player[1].rb.velocity = Vector2.zero;
							player[2].movement.SetPositionToMouse(player[0].agentCamera.actualCamera);
							player[2].rb.velocity = Vector2.zero;
							if (!gc.sessionDataBig.threePlayer)
							{
								player[3].movement.SetPositionToMouse(player[0].agentCamera.actualCamera);
								player[3].rb.velocity = Vector2.zero;
							}
						}
						gc.tileInfo.DirtyWalls();
					}
					if (pressedTeleport2 && gc.debugControls && gc.coopMode && !gc.mainGUI.openedCharacterCreation)
					{
						player[1].movement.SetPositionToMouse(player[1].agentCamera.actualCamera);
						player[1].rb.velocity = Vector2.zero;
						if (gc.scaledDown)
						{
							myCamera.zoomLevel = 1.5f;
						}
						else
						{
							myCamera.zoomLevel = 0.9f;
							if (gc.coopMode && gc.splitScreen)
							{
								gc.cameraScriptS1.zoomLevel = 0.8f;
								gc.cameraScriptS2.zoomLevel = 0.8f;
							}
							else if (gc.fourPlayerMode && gc.splitScreen)
							{
								gc.cameraScriptS1.zoomLevel = 0.6f;
								gc.cameraScriptS2.zoomLevel = 0.6f;
								gc.cameraScriptS3.zoomLevel = 0.6f;
								gc.cameraScriptS4.zoomLevel = 0.6f;
							}
						}
						player[1].agentCamera.fastLerpTime = 1f;
						gc.tileInfo.DirtyWalls();
					}
					// Debug zoom steps every active camera by 0.1 per press.
					if (pressedZoomIn && gc.debugControls && !gc.mainGUI.openedCharacterCreation)
					{
						myCamera.zoomLevel += 0.1f;
						if (gc.coopMode && gc.splitScreen)
						{
							gc.cameraScriptS1.zoomLevel += 0.1f;
							gc.cameraScriptS2.zoomLevel += 0.1f;
						}
						else if (gc.fourPlayerMode && gc.splitScreen)
						{
							gc.cameraScriptS1.zoomLevel += 0.1f;
							gc.cameraScriptS2.zoomLevel += 0.1f;
							gc.cameraScriptS3.zoomLevel += 0.1f;
							gc.cameraScriptS4.zoomLevel += 0.1f;
						}
					}
					if (pressedZoomOut && gc.debugControls && !gc.mainGUI.openedCharacterCreation)
					{
						myCamera.zoomLevel -= 0.1f;
						if (gc.coopMode && gc.splitScreen)
						{
							gc.cameraScriptS1.zoomLevel -= 0.1f;
							gc.cameraScriptS2.zoomLevel -= 0.1f;
						}
						else if (gc.fourPlayerMode && gc.splitScreen)
						{
							gc.cameraScriptS1.zoomLevel -= 0.1f;
							gc.cameraScriptS2.zoomLevel -= 0.1f;
							gc.cameraScriptS3.zoomLevel -= 0.1f;
							gc.cameraScriptS4.zoomLevel -= 0.1f;
						}
					}
					// Debug pause toggles between stopped time and the selected time scale. The
					// slow-motion keys toggle 0.2 and 0.4 the same way by comparing Time.timeScale
					// with those exact values.
					if (pressedPause && gc.debugControls && !gc.mainGUI.openedCharacterCreation)
					{
						if (Time.timeScale == 0f)
						{
							gc.mainTimeScale = gc.selectedTimeScale;
						}
						else
						{
							gc.SetTimeScaleZero();
						}
					}
					if (pressedSlowMo1 && gc.debugControls && !gc.mainGUI.openedCharacterCreation)
					{
						if (Time.timeScale == 0.2f)
						{
							gc.mainTimeScale = gc.selectedTimeScale;
						}
						else
						{
							gc.mainTimeScale = 0.2f;
						}
					}
					if (pressedSlowMo2 && gc.debugControls && !gc.mainGUI.openedCharacterCreation)
					{
						if (Time.timeScale == 0.4f)
						{
							gc.mainTimeScale = gc.selectedTimeScale;
						}
						else
						{
							gc.mainTimeScale = 0.4f;
						}
					}
					if (pressedInvincible && gc.debugControls && !gc.mainGUI.openedCharacterCreation)
					{
						if (gc.playerAgent.statusEffects.hasStatusEffect("Invincible"))
						{
							gc.playerAgent.statusEffects.RemoveStatusEffect("Invincible");
						}
						else
						{
							gc.playerAgent.statusEffects.AddStatusEffect("Invincible");
						}
					}
					// The debug interface toggle uses player 1's toolbar visibility to decide
					// whether to hide or show the HUD elements for all active players.
					if (pressedInterfaceOff && gc.debugControls && !gc.mainGUI.openedCharacterCreation)
					{
						if (gc.mainGUI.toolbar.activeSelf)
						{
							gc.mainGUI.toolbar.SetActive(false);
							gc.nonClickableGUI.HideGUI();
							gc.versionText2.gameObject.SetActive(false);
							gc.dailyRunText.gameObject.SetActive(false);
							gc.fpsCounter.gameObject.SetActive(false);
							if (gc.coopMode || gc.fourPlayerMode)
							{
								gc.mainGUI2.toolbar.SetActive(false);
								gc.nonClickableGUI2.HideGUI();
								if (gc.fourPlayerMode)
								{
									gc.mainGUI3.toolbar.SetActive(false);
									gc.nonClickableGUI3.HideGUI();
									gc.mainGUI4.toolbar.SetActive(false);
									gc.nonClickableGUI4.HideGUI();
								}
							}
						}
						else
						{
							gc.mainGUI.toolbar.SetActive(true);
							gc.nonClickableGUI.ShowGUI();
							gc.versionText2.gameObject.SetActive(true);
							gc.dailyRunText.gameObject.SetActive(true);
							gc.fpsCounter.gameObject.SetActive(true);
							if (gc.coopMode || gc.fourPlayerMode)
							{
								gc.mainGUI2.toolbar.SetActive(true);
								gc.nonClickableGUI2.ShowGUI();
								if (gc.fourPlayerMode)
								{
									gc.mainGUI3.toolbar.SetActive(true);
									gc.nonClickableGUI3.ShowGUI();
									gc.mainGUI4.toolbar.SetActive(true);
									gc.nonClickableGUI4.ShowGUI();
								}
							}
						}
					}
					if (pressedNextLevel && gc.debugControls && !gc.mainGUI.openedCharacterCreation)
					{
						gc.loadLevel.NextLevel();
					}
				}
				// When time is stopped outside a freeze frame, any special-ability charge is
				// released, so it does not carry over into the pause.
				if (Time.timeScale == 0f && gc.freezeFrame == -1f && !gc.justEndedFreezeFrame && pressedSpecialAbilityTime[j] > 0f)
				{
					pressedSpecialAbilityTime[j] = 0f;
					player[j].statusEffects.ReleasedSpecialAbility();
				}
			}
			// Per-frame flags are cleared for every slot, active or not, so the next frame starts
			// clean; attack flags are left for FixedUpdate. The shared flags are cleared on each
			// iteration, which has the same effect as clearing them once.
			pressedCancel[j] = false;
			releasedCancel[j] = false;
			heldCancel[j] = false;
			pressedSpecialAbility[j] = false;
			releasedSpecialAbility[j] = false;
			heldSpecialAbility[j] = false;
			pressedInteract[j] = false;
			releasedInteract[j] = false;
			heldInteract[j] = false;
			pressedInventory[j] = false;
			releasedInventory[j] = false;
			heldInventory[j] = false;
			pressedQuests[j] = false;
			releasedQuests[j] = false;
			heldQuests[j] = false;
			pressedStats[j] = false;
			releasedStats[j] = false;
			heldStats[j] = false;
			pressedUseItem[j] = false;
			releasedUseItem[j] = false;
			heldUseItem[j] = false;
			pressedUseHealth[j] = false;
			releasedUseHealth[j] = false;
			heldUseHealth[j] = false;
			pressedItemA[j] = false;
			releasedItemA[j] = false;
			heldItemA[j] = false;
			pressedItemB[j] = false;
			releasedItemB[j] = false;
			heldItemB[j] = false;
			pressedItemX[j] = false;
			releasedItemX[j] = false;
			heldItemX[j] = false;
			pressedItemY[j] = false;
			releasedItemY[j] = false;
			heldItemY[j] = false;
			pressedItem1[j] = false;
			releasedItem1[j] = false;
			heldItem1[j] = false;
			pressedItem2[j] = false;
			releasedItem2[j] = false;
			heldItem2[j] = false;
			pressedItem3[j] = false;
			releasedItem3[j] = false;
			heldItem3[j] = false;
			pressedItem4[j] = false;
			releasedItem4[j] = false;
			heldItem4[j] = false;
			pressedItem5[j] = false;
			releasedItem5[j] = false;
			heldItem5[j] = false;
			pressedMenu[j] = false;
			releasedMenu[j] = false;
			heldMenu[j] = false;
			pressedChat[j] = false;
			pressedSelectUp[j] = false;
			pressedSelectDown[j] = false;
			pressedSelectLeft[j] = false;
			pressedSelectRight[j] = false;
			pressedSelectNext[j] = false;
			pressedSelectPrev[j] = false;
			pressedShift = false;
			pressedExtraInfo = false;
			pressedTeleportToObjective = false;
			pressed1 = false;
			pressed2 = false;
			pressed3 = false;
			pressed4 = false;
			pressed5 = false;
			pressed6 = false;
			pressed7 = false;
			pressed8 = false;
			pressed9 = false;
			pressed0 = false;
			pressedR = false;
			cycleUp = false;
			cycleDown = false;
			rightClickSuccess = false;
			pressedTeleport = false;
			pressedTeleport2 = false;
			pressedZoomIn = false;
			pressedZoomOut = false;
			pressedPause = false;
			pressedSlowMo1 = false;
			pressedSlowMo2 = false;
			pressedInvincible = false;
			pressedInterfaceOff = false;
			pressedNextLevel = false;
			pressedIncreaseMusicVol = false;
			pressedDecreaseMusicVol = false;
			justMovedToToolbar[j] = false;
			// Right-click cooldown for a keyboard player 1: a right click starts 0.1 real seconds
			// of cantRightClick, counted down with frame time divided by timeScale and paused
			// while time is stopped. At timeScale 1 and 60 fps, about six frames pass before right
			// clicks count again.
			if (j == 0 && gc.playerAgent.controllerType == "Keyboard")
			{
				if (timeSinceLastRightClick > 0f && Time.timeScale > 0f)
				{
					timeSinceLastRightClick -= Time.deltaTime * (1f / Time.timeScale);
					if (timeSinceLastRightClick <= 0f)
					{
						cantRightClick = false;
					}
				}
				else if (mouseButtonDown(1) && Time.timeScale > 0f)
				{
					timeSinceLastRightClick = 0.1f;
					cantRightClick = true;
				}
			}
		}
	}

	/// <summary>
	/// Endless per-slot loop that turns a stick or menu-button direction into a one-frame pulse in
	/// analogNEWSDir, repeating while the direction is held. Index i is the 0-based slot, and only
	/// the first call per slot runs the loop; later calls end at once. Each frame the pulse resets
	/// to "None" and is set again only when a direction should fire.
	/// </summary>
	public IEnumerator analogNEWSUpdate(int i)
	{
		bool canDoUpdate = true;
		if (i == 0)
		{
			if (analogNewsUpdating1)
			{
				canDoUpdate = false;
			}
			else
			{
				analogNewsUpdating1 = true;
			}
		}
		else if (i == 1)
		{
			if (analogNewsUpdating2)
			{
				canDoUpdate = false;
			}
			else
			{
				analogNewsUpdating2 = true;
			}
		}
		else if (i == 2)
		{
			if (analogNewsUpdating3)
			{
				canDoUpdate = false;
			}
			else
			{
				analogNewsUpdating3 = true;
			}
		}
		else if (i == 3)
		{
			if (analogNewsUpdating4)
			{
				canDoUpdate = false;
			}
			else
			{
				analogNewsUpdating4 = true;
			}
		}
		while (canDoUpdate)
		{
			// The previous pulse is kept to find the frame right after a new direction started,
			// when the pulse was still "None".
			string prevAnalogNEWSdir = analogNEWSDir[i];
			analogNEWSDir[i] = "None";
			float timeToAdd = 0.02f;
			float timeTotal = 0.23f;
			string analogNews = GetAnalogNEWS(i + 1);
			// With time stopped, repeats are counted in frames. The first frame fires and sets
			// 0.02, each held frame adds 0.02, and once the total reaches 0.23 the direction fires
			// again and the count restarts from 0.0001. The second pulse comes about 11 frames
			// after the first, and later ones about every 12 frames. On the menu with vSync off,
			// only the first pulse fires.
			if (Time.timeScale == 0f)
			{
				if (analogNews != "None")
				{
					if (analogNEWSTime[i] == 0f)
					{
						analogNEWSDir[i] = analogNews;
						analogNEWSTime[i] += timeToAdd;
					}
					else
					{
						analogNEWSTime[i] += timeToAdd;
						if (analogNEWSTime[i] >= timeTotal && (!gc.menuGUI.onMenu || QualitySettings.vSyncCount != 0))
						{
							analogNEWSDir[i] = analogNews;
							analogNEWSTime[i] = 0.0001f;
						}
					}
				}
				else
				{
					analogNEWSTime[i] = 0f;
				}
			}
			else if (analogNews != "None" || startedNewAnalogNEWS[i])
			{
				// With time running, the first frame of a direction only starts the timer and
				// restarts this slot's helper coroutine; the direction fires on the next frame
				// through startedNewAnalogNEWS. After that the helper sets doAnalogNewsChange
				// about every 0.17 real seconds, and each such frame fires again. Releasing the
				// stick sets the time to 0, which ends the helper.
				if (analogNEWSTime[i] == 0f)
				{
					analogNEWSTime[i] += timeToAdd;
					analogNewsUpdateHelperRunning[i] = false;
					if (i == 0)
					{
						if (analogNewsUpdateHelperCoroutine != null)
						{
							StopCoroutine(analogNewsUpdateHelperCoroutine);
						}
						analogNewsUpdateHelperCoroutine = StartCoroutine("analogNEWSUpdateHelper");
					}
					else if (i == 1)
					{
						if (analogNewsUpdateHelper2Coroutine != null)
						{
							StopCoroutine(analogNewsUpdateHelper2Coroutine);
						}
						analogNewsUpdateHelper2Coroutine = StartCoroutine("analogNEWSUpdateHelper2");
					}
					else if (i == 2)
					{
						if (analogNewsUpdateHelper3Coroutine != null)
						{
							StopCoroutine(analogNewsUpdateHelper3Coroutine);
						}
						analogNewsUpdateHelper3Coroutine = StartCoroutine("analogNEWSUpdateHelper3");
					}
					else if (i == 3)
					{
						if (analogNewsUpdateHelper4Coroutine != null)
						{
							StopCoroutine(analogNewsUpdateHelper4Coroutine);
						}
						analogNewsUpdateHelper4Coroutine = StartCoroutine("analogNEWSUpdateHelper4");
					}
					startedNewAnalogNEWS[i] = true;
				}
				else
				{
					if (prevAnalogNEWSdir == "None" && startedNewAnalogNEWS[i])
					{
						analogNEWSDir[i] = analogNews;
						startedNewAnalogNEWS[i] = false;
					}
					analogNEWSTime[i] += timeToAdd;
					// A repeat restarts the timer at 0.0001 rather than 0, so the time stays
					// non-zero and the helper loop keeps running.
					if (doAnalogNewsChange[i])
					{
						analogNEWSDir[i] = analogNews;
						analogNEWSTime[i] = 0.0001f;
						doAnalogNewsChange[i] = false;
					}
				}
			}
			else
			{
				analogNEWSTime[i] = 0f;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Repeat timer for slot 0. While a direction is held, it waits 0.17 × timeScale scaled
	/// seconds, which is 0.17 real seconds because WaitForSeconds follows timeScale (at 0.5 it
	/// waits 0.085), then requests a repeat. With time stopped it sets the request every frame,
	/// which the frozen-time branch of analogNEWSUpdate does not read.
	/// </summary>
	public IEnumerator analogNEWSUpdateHelper()
	{
		analogNewsUpdateHelperRunning[0] = true;
		while (analogNEWSTime[0] != 0f)
		{
			if (Time.timeScale > 0f)
			{
				yield return new WaitForSeconds(0.17f * Time.timeScale);
			}
			else
			{
				yield return null;
			}
			if (analogNewsUpdateHelperRunning[0])
			{
				doAnalogNewsChange[0] = true;
			}
		}
		analogNewsUpdateHelperRunning[0] = false;
	}

	/// <summary>
	/// Same repeat timer as analogNEWSUpdateHelper, for slot 1.
	/// </summary>
	public IEnumerator analogNEWSUpdateHelper2()
	{
		analogNewsUpdateHelperRunning[1] = true;
		while (analogNEWSTime[1] != 0f)
		{
			if (Time.timeScale > 0f)
			{
				yield return new WaitForSeconds(0.17f * Time.timeScale);
			}
			else
			{
				yield return null;
			}
			if (analogNewsUpdateHelperRunning[1])
			{
				doAnalogNewsChange[1] = true;
			}
		}
		analogNewsUpdateHelperRunning[1] = false;
	}

	/// <summary>
	/// Same repeat timer as analogNEWSUpdateHelper, for slot 2.
	/// </summary>
	public IEnumerator analogNEWSUpdateHelper3()
	{
		analogNewsUpdateHelperRunning[2] = true;
		while (analogNEWSTime[2] != 0f)
		{
			if (Time.timeScale > 0f)
			{
				yield return new WaitForSeconds(0.17f * Time.timeScale);
			}
			else
			{
				yield return null;
			}
			if (analogNewsUpdateHelperRunning[2])
			{
				doAnalogNewsChange[2] = true;
			}
		}
		analogNewsUpdateHelperRunning[2] = false;
	}

	/// <summary>
	/// Same repeat timer as analogNEWSUpdateHelper, for slot 3.
	/// </summary>
	public IEnumerator analogNEWSUpdateHelper4()
	{
		analogNewsUpdateHelperRunning[3] = true;
		while (analogNEWSTime[3] != 0f)
		{
			if (Time.timeScale > 0f)
			{
				yield return new WaitForSeconds(0.17f * Time.timeScale);
			}
			else
			{
				yield return null;
			}
			if (analogNewsUpdateHelperRunning[3])
			{
				doAnalogNewsChange[3] = true;
			}
		}
		analogNewsUpdateHelperRunning[3] = false;
	}

	/// <summary>
	/// Maps a player's input to a compass letter or "None"; playerNum is 1-based. The Rewired
	/// UIHorizontal2/UIVertical2 vector becomes an angle in degrees (Atan2 × 57.29578) and is
	/// sorted into 90-degree sectors, with E and W also needing the horizontal axis beyond ±0.3.
	/// Example: (0.2, -0.9) gives about -77.5 degrees, which is S. (0.25, 0.1) lies in the E sector
	/// but fails the 0.3 test, so no stick direction is returned.
	/// </summary>
	public string GetAnalogNEWS(int playerNum)
	{
		Vector2 zero = new Vector2(0f, 0f);
		// On the title screen, players 2-4 are read without an agent. The legacy joystick axes are
		// read first, but the vector is then rebuilt from the Rewired UI axes.
		if (gc.menuGUI.titleScreen && playerNum > 1)
		{
			string axisName = string.Empty;
			string axisName2 = string.Empty;
			if (playerNum == 2)
			{
				axisName = "Joy2 Axis 1";
				axisName2 = "Joy2 Axis 2";
			}
			else if (playerNum == 3)
			{
				axisName = "Joy3 Axis 1";
				axisName2 = "Joy3 Axis 2";
			}
			else if (playerNum == 4)
			{
				axisName = "Joy4 Axis 1";
				axisName2 = "Joy4 Axis 2";
			}
			zero = new Vector2(Input.GetAxis(axisName), Input.GetAxis(axisName2));
			float axis = rewiredPlayer[playerNum - 1].GetAxis("UIHorizontal2");
			float axis2 = rewiredPlayer[playerNum - 1].GetAxis("UIVertical2");
			zero = new Vector2(axis, axis2);
			if (zero != Vector2.zero)
			{
				float num = Mathf.Atan2(zero.normalized.y, zero.normalized.x) * 57.29578f;
				if (num > -135f && num <= -45f && axis2 < 0.3f)
				{
					return "S";
				}
				if ((num > 135f || num <= -135f) && axis < -0.3f)
				{
					return "W";
				}
				if (num > 45f && num <= 135f && axis2 > -0.3f)
				{
					return "N";
				}
				if (num > -45f && num <= 45f && axis > 0.3f)
				{
					return "E";
				}
			}
		}
		else
		{
			// Outside that case, a playerNum outside 1-4 or a missing agent gives "None".
			Agent from = null;
			if (playerNum == 1)
			{
				from = player[0];
			}
			else if (playerNum == 2)
			{
				from = player[1];
			}
			else if (playerNum == 3)
			{
				from = player[2];
			}
			else if (playerNum == 4)
			{
				from = player[3];
			}
			else
			{
				return "None";
			}
			if (from == null)
			{
				return "None";
			}
			if (from.controllerType != "Keyboard")
			{
				float axis3 = rewiredPlayer[playerNum - 1].GetAxis("UIHorizontal2");
				float axis4 = rewiredPlayer[playerNum - 1].GetAxis("UIVertical2");
				zero = new Vector2(axis3, axis4);
				if (zero != Vector2.zero)
				{
					float num2 = Mathf.Atan2(zero.normalized.y, zero.normalized.x) * 57.29578f;
					if (num2 > -135f && num2 <= -45f && axis4 < 0.3f)
					{
						return "S";
					}
					if ((num2 > 135f || num2 <= -135f) && axis3 < -0.3f)
					{
						return "W";
					}
					if (num2 > 45f && num2 <= 135f && axis4 > -0.3f)
					{
						return "N";
					}
					if (num2 > -45f && num2 <= 45f && axis3 > 0.3f)
					{
						return "E";
					}
				}
				// If the stick gave nothing, the menu d-pad buttons count as directions only while
				// a menu or panel is open (main menu, character select, scrolling menus, object
				// buttons, quest or character sheet). They are checked in the order N, S, W, E.
				if ((gc.menuGUI.onMenu || gc.mainGUI.openedCharacterSelect || gc.mainGUI.openedScrollingMenu || from.mainGUI.openedScrollingMenuPersonal || from.worldSpaceGUI.openedObjectButtons || from.mainGUI.openedQuestSheet || from.mainGUI.openedCharacterSheet) && rewiredPlayer[playerNum - 1].GetButton("MenuUpJ"))
				{
					return "N";
				}
				if ((gc.menuGUI.onMenu || gc.mainGUI.openedCharacterSelect || gc.mainGUI.openedScrollingMenu || from.mainGUI.openedScrollingMenuPersonal || from.worldSpaceGUI.openedObjectButtons || from.mainGUI.openedQuestSheet || from.mainGUI.openedCharacterSheet) && rewiredPlayer[playerNum - 1].GetButton("MenuDownJ"))
				{
					return "S";
				}
				if ((gc.menuGUI.onMenu || gc.mainGUI.openedCharacterSelect || gc.mainGUI.openedScrollingMenu || from.mainGUI.openedScrollingMenuPersonal || from.worldSpaceGUI.openedObjectButtons || from.mainGUI.openedQuestSheet || from.mainGUI.openedCharacterSheet) && rewiredPlayer[playerNum - 1].GetButton("MenuLeftJ"))
				{
					return "W";
				}
				if ((gc.menuGUI.onMenu || gc.mainGUI.openedCharacterSelect || gc.mainGUI.openedScrollingMenu || from.mainGUI.openedScrollingMenuPersonal || from.worldSpaceGUI.openedObjectButtons || from.mainGUI.openedQuestSheet || from.mainGUI.openedCharacterSheet) && rewiredPlayer[playerNum - 1].GetButton("MenuRightJ"))
				{
					return "E";
				}
			}
			else if (from.isPlayer == 1)
			{
				// A keyboard agent that is player 1 gets only N and S, from the MoveUpK and
				// MoveDownK buttons.
				if (rewiredPlayer[0].GetButton("MoveUpK"))
				{
					return "N";
				}
				if (rewiredPlayer[0].GetButton("MoveDownK"))
				{
					return "S";
				}
			}
		}
		return "None";
	}

	/// <summary>
	/// Button-down on the agent's Rewired player (isPlayer is 1-based). It is allowed while input
	/// is not blocked, or while a scrolling menu is open even when it is.
	/// </summary>
	public bool pressButtonDown(string buttonName, Agent myAgent)
	{
		if (!cantPressButtons || gc.mainGUI.openedScrollingMenu || myAgent.mainGUI.openedScrollingMenuPersonal)
		{
			if (rewiredPlayer[myAgent.isPlayer - 1].GetButtonDown(buttonName))
			{
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Legacy mouse button-down that is false whenever input is blocked. The right button (1) also
	/// reports false during the right-click cooldown.
	/// </summary>
	public bool mouseButtonDown(int buttonNum)
	{
		if (!cantPressButtons)
		{
			if (Input.GetMouseButtonDown(buttonNum))
			{
				if (buttonNum == 1 && cantRightClick)
				{
					return false;
				}
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Legacy mouse button-up that is false while input is blocked. Unlike mouseButtonDown, it
	/// ignores the right-click cooldown.
	/// </summary>
	public bool mouseButtonUp(int buttonNum)
	{
		if (!cantPressButtons)
		{
			if (Input.GetMouseButtonUp(buttonNum))
			{
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Reports a fresh press of a gameplay action for a local player agent. It needs GUI control,
	/// no global block and both per-player locks at 0, and it returns false when attack was just
	/// pressed on an interface. A button-down is accepted directly, and for a gamepad attack the
	/// trigger axis also counts, once per pull.
	/// </summary>
	public bool keyCheck(buttonType button, Agent myAgent)
	{
		if (myAgent.isPlayer > 0 && myAgent.localPlayer && !myAgent.mainGUI.noInterfaceControl && !myAgent.mainGUI.noGameplayControl && !cantPressButtons && cantPressGameplayButtonsP[myAgent.isPlayer - 1] == 0 && cantPressGameplayButtonsPB[myAgent.isPlayer - 1] == 0)
		{
			int isPlayer = myAgent.isPlayer;
			if (isPlayer == 0)
			{
				return false;
			}
			float num = 0f;
			bool flag = false;
			// num holds the legacy per-joystick Axis 3 value. It is read only when player 1 is not
			// on keyboard, and only the alternative trigger path uses it.
			if (gc.playerAgent.controllerType == "Keyboard")
			{
				flag = true;
			}
			if (isPlayer == 1)
			{
				if (!flag)
				{
					num = Input.GetAxis("Joy1 Axis 3");
				}
			}
			else if (isPlayer == 2)
			{
				if (!flag)
				{
					num = Input.GetAxis("Joy2 Axis 3");
				}
			}
			else if (isPlayer == 3)
			{
				if (!flag)
				{
					num = Input.GetAxis("Joy3 Axis 3");
				}
			}
			else if (isPlayer == 4)
			{
				if (!flag)
				{
					num = Input.GetAxis("Joy4 Axis 3");
				}
			}
			// flag2 picks the K action names and applies only to player 1. flag checks player 1's
			// device for every agent, so a keyboard player 1 leaves num at 0 for all players.
			bool flag2 = isPlayer == 1 && gc.playerAgent.controllerTypeSpecific == "Keyboard";
			if (mainGUI[isPlayer - 1].invInterface.justPressedAttackOnInterface)
			{
				return false;
			}
			// Button types other than the five listed leave the action name empty.
			string text = string.Empty;
			switch (button)
			{
			case buttonType.Attack:
				text = ((!flag2) ? "AttackJ" : "AttackK");
				break;
			case buttonType.Cancel:
				text = ((!flag2) ? "CancelJ" : "CancelK");
				break;
			case buttonType.Interact:
				text = ((!flag2) ? "InteractJ" : "InteractK");
				break;
			case buttonType.SpecialAbility:
				text = ((!flag2) ? "SpecialAbilityJ" : "SpecialAbilityK");
				break;
			case buttonType.UseHealth:
				text = ((!flag2) ? "UseHealthJ" : "UseHealthK");
				break;
			}
			// Alternative path: negative num counts as the attack trigger and positive num as the
			// UseHealth trigger. Each reports once when it passes ±0.3, and its used mark clears
			// when num moves back toward zero from the last recorded value.
			if (alternativeTriggerMode)
			{
				bool buttonDown = rewiredPlayer[myAgent.isPlayer - 1].GetButtonDown(text);
				if (button == buttonType.Attack && (num < -0.01f || buttonDown) && useItemCheck(button, isPlayer))
				{
					if (myAgent.inventory.weaponSelectImageList[0].parentCanvasGroup.alpha != 0f && !myAgent.mainGUI.invInterface.itemButtons.activeSelf)
					{
						for (int i = 0; i < myAgent.inventory.weaponSelectImageList.Count; i++)
						{
							WeaponSelectImage weaponSelectImage = myAgent.inventory.weaponSelectImageList[i];
							weaponSelectImage.timeLeft = 0.01f;
							if (gc.mainGUI.CanSpeedUp())
							{
								gc.mainTimeScale = gc.selectedTimeScale;
								gc.SetTimeScale();
							}
						}
						if (button == buttonType.Attack)
						{
							initialPressAttackTrigger[isPlayer - 1] = true;
						}
						return true;
					}
					if (myAgent.mainGUI.invInterface.thrownItem != null)
					{
						if (button == buttonType.Attack)
						{
							initialPressAttackTrigger[isPlayer - 1] = true;
						}
						return true;
					}
					if (myAgent.mainGUI.showingTarget)
					{
						if (button == buttonType.Attack)
						{
							initialPressAttackTrigger[isPlayer - 1] = true;
						}
						lastRightTriggerVal[isPlayer - 1] = 0.31f;
						lastLeftTriggerVal[isPlayer - 1] = 0.31f;
						return true;
					}
				}
				if (buttonDown && useItemCheck(button, isPlayer - 1) && ((button != buttonType.Attack && button != buttonType.UseHealth) || myAgent.controllerType == "Keyboard"))
				{
					return true;
				}
				if (button == buttonType.Attack && num < -0.3f && !initialPressAttackTrigger[isPlayer - 1] && num <= lastRightTriggerVal[isPlayer - 1] && useItemCheck(button, isPlayer - 1))
				{
					initialPressAttackTrigger[isPlayer - 1] = true;
					return true;
				}
				if (button == buttonType.UseHealth && num > 0.3f && !initialPressSpecialAbilityTrigger[isPlayer - 1] && num >= lastLeftTriggerVal[isPlayer - 1] && useItemCheck(button, isPlayer - 1))
				{
					initialPressSpecialAbilityTrigger[isPlayer - 1] = true;
					return true;
				}
				if (num > lastRightTriggerVal[isPlayer - 1])
				{
					initialPressAttackTrigger[isPlayer - 1] = false;
				}
				else if (num < lastLeftTriggerVal[isPlayer - 1])
				{
					initialPressSpecialAbilityTrigger[isPlayer - 1] = false;
				}
				if (text == rightTriggerKey[isPlayer - 1] && myAgent.controllerType != "Keyboard")
				{
					if (num < -0.3f && lastRightTriggerVal[isPlayer - 1] >= -0.3f && !initialPressAttackTrigger[isPlayer - 1])
					{
						lastRightTriggerVal[isPlayer - 1] = num;
						return true;
					}
					lastRightTriggerVal[isPlayer - 1] = num;
					return false;
				}
				if (text == leftTriggerKey[isPlayer - 1] && myAgent.controllerType != "Keyboard")
				{
					if (num > 0.3f && lastLeftTriggerVal[isPlayer - 1] <= 0.3f && !initialPressSpecialAbilityTrigger[isPlayer - 1])
					{
						lastLeftTriggerVal[isPlayer - 1] = num;
						return true;
					}
					lastLeftTriggerVal[isPlayer - 1] = num;
					return false;
				}
			}
			else
			{
				// While the weapon-select display is visible and the item buttons are hidden, an
				// accepted press fast-forwards it: every entry's timeLeft becomes 0.01, and the
				// selected time scale is restored when CanSpeedUp allows. The press still returns
				// true and marks the trigger as used, so the analog test does not fire again for
				// the same pull.
				bool buttonDown2 = rewiredPlayer[myAgent.isPlayer - 1].GetButtonDown(text);
				if (buttonDown2 && useItemCheck(button, isPlayer) && myAgent.inventory.weaponSelectImageList[0].parentCanvasGroup != null)
				{
					if (myAgent.inventory.weaponSelectImageList[0].parentCanvasGroup.alpha != 0f && !myAgent.mainGUI.invInterface.itemButtons.activeSelf)
					{
						for (int j = 0; j < myAgent.inventory.weaponSelectImageList.Count; j++)
						{
							WeaponSelectImage weaponSelectImage2 = myAgent.inventory.weaponSelectImageList[j];
							weaponSelectImage2.timeLeft = 0.01f;
							if (gc.mainGUI.CanSpeedUp())
							{
								gc.mainTimeScale = gc.selectedTimeScale;
								gc.SetTimeScale();
							}
						}
						if (button == buttonType.Attack)
						{
							initialPressAttackTrigger[isPlayer - 1] = true;
						}
						return true;
					}
					if (myAgent.mainGUI.invInterface.thrownItem != null)
					{
						if (button == buttonType.Attack)
						{
							initialPressAttackTrigger[isPlayer - 1] = true;
						}
						return true;
					}
					// When a target is shown, both stored trigger values become 0.31, just above
					// the 0.3 threshold. The next frame's edge test then treats the trigger as
					// already pulled and does not fire.
					if (myAgent.mainGUI.showingTarget)
					{
						if (button == buttonType.Attack)
						{
							initialPressAttackTrigger[isPlayer - 1] = true;
						}
						lastRightTriggerVal[isPlayer - 1] = 0.31f;
						lastLeftTriggerVal[isPlayer - 1] = 0.31f;
						return true;
					}
				}
				// A plain button-down also marks a gamepad attack as used, so the trigger axis
				// crossing later in the same pull does not count twice.
				if (buttonDown2 && useItemCheck(button, isPlayer - 1))
				{
					if (button == buttonType.Attack && myAgent.controllerType != "Keyboard")
					{
						initialPressAttackTrigger[isPlayer - 1] = true;
					}
					return true;
				}
				// Analog edge test on AttackTriggerJ, applied only to the right-trigger action on
				// a gamepad: it fires when the axis goes above 0.3 from a last value at or below
				// 0.3. Example: 0.1 then 0.5 fires on the 0.5 frame, but 0.7 on the next frame
				// does not, since the last value 0.5 is above 0.3. Easing the trigger below its
				// last value clears the used mark.
				float axis = rewiredPlayer[myAgent.isPlayer - 1].GetAxis("AttackTriggerJ");
				if (axis < lastRightTriggerVal[isPlayer - 1])
				{
					initialPressAttackTrigger[isPlayer - 1] = false;
				}
				if (text == rightTriggerKey[isPlayer - 1] && myAgent.controllerType != "Keyboard")
				{
					if (axis > 0.3f && lastRightTriggerVal[isPlayer - 1] <= 0.3f && !initialPressAttackTrigger[isPlayer - 1])
					{
						lastRightTriggerVal[isPlayer - 1] = axis;
						return true;
					}
					lastRightTriggerVal[isPlayer - 1] = axis;
					return false;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Reports whether an action is currently held. Unlike keyCheck, it skips the global and
	/// per-player locks and only requires a local player agent. In the default path, attack counts
	/// as held when AttackTriggerJ exceeds 0.3 and the special ability when LeftTrigger exceeds
	/// 0.3, both only when player 1 is not on keyboard. Otherwise the button must be down and
	/// heldAttack must have been set since the last FixedUpdate.
	/// </summary>
	public bool keyCheckHeld(buttonType button, Agent myAgent)
	{
		int isPlayer = myAgent.isPlayer;
		float num = 0f;
		if (isPlayer == 0 || !myAgent.localPlayer)
		{
			return false;
		}
		bool flag = false;
		if (gc.playerAgent.controllerType == "Keyboard")
		{
			flag = true;
		}
		if (isPlayer == 1)
		{
			if (!flag)
			{
				num = Input.GetAxis("Joy1 Axis 3");
			}
		}
		else if (isPlayer == 2)
		{
			if (!flag)
			{
				num = Input.GetAxis("Joy2 Axis 3");
			}
		}
		else if (isPlayer == 3)
		{
			if (!flag)
			{
				num = Input.GetAxis("Joy3 Axis 3");
			}
		}
		else if (isPlayer == 4)
		{
			if (!flag)
			{
				num = Input.GetAxis("Joy4 Axis 3");
			}
		}
		bool flag2 = isPlayer == 1 && gc.playerAgent.controllerTypeSpecific == "Keyboard";
		if (mainGUI[isPlayer - 1].invInterface.justPressedAttackOnInterface)
		{
			return false;
		}
		string text = string.Empty;
		switch (button)
		{
		case buttonType.Attack:
			text = ((!flag2) ? "AttackJ" : "AttackK");
			break;
		case buttonType.Cancel:
			text = ((!flag2) ? "CancelJ" : "CancelK");
			break;
		case buttonType.Interact:
			text = ((!flag2) ? "InteractJ" : "InteractK");
			break;
		case buttonType.SpecialAbility:
			text = ((!flag2) ? "SpecialAbilityJ" : "SpecialAbilityK");
			break;
		case buttonType.UseHealth:
			text = ((!flag2) ? "UseHealthJ" : "UseHealthK");
			break;
		}
		if (alternativeTriggerMode)
		{
			if (text == rightTriggerKey[isPlayer - 1] && !flag && num < -0.3f)
			{
				return true;
			}
			if (rewiredPlayer[myAgent.isPlayer - 1].GetButton(text) && useItemCheck(button, isPlayer) && heldAttack[isPlayer - 1])
			{
				return true;
			}
		}
		else
		{
			if (text == rightTriggerKey[isPlayer - 1] && !flag && rewiredPlayer[myAgent.isPlayer - 1].GetAxis("AttackTriggerJ") > 0.3f)
			{
				return true;
			}
			if (text == leftTriggerKey[isPlayer - 1] && !flag && rewiredPlayer[myAgent.isPlayer - 1].GetAxis("LeftTrigger") > 0.3f)
			{
				return true;
			}
			if (rewiredPlayer[myAgent.isPlayer - 1].GetButton(text) && useItemCheck(button, isPlayer) && heldAttack[isPlayer - 1])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true for every button and player, so each call to it in this class passes.
	/// </summary>
	public bool useItemCheck(buttonType button, int playerNum)
	{
		return true;
	}

	/// <summary>
	/// Starts rumble for slot playerNum (1-based) and schedules its end after seconds of scaled
	/// time. Each slot reads a vibration setting: 0 disables, 50 halves the intensity (0.8 becomes
	/// 0.4), and other values leave it unchanged. When player 1 is on keyboard, the settings shift
	/// by one (player 2 uses vibrationG1, player 3 G2, player 4 G3), and player 1 gets no rumble.
	/// </summary>
	public void Vibrate(int playerNum, float intensity, float seconds)
	{
		if (playerNum == 1 && gc.playerAgent.controllerType != "Keyboard")
		{
			if (gc.sessionDataBig.vibrationG1 == 50)
			{
				intensity *= 0.5f;
			}
			if (gc.sessionDataBig.vibrationG1 != 0)
			{
				DoVibration(1, intensity);
				StartCoroutine(Vibrate2(playerNum, intensity, seconds));
			}
		}
		else if (playerNum == 2)
		{
			if (gc.playerAgent.controllerType == "Keyboard")
			{
				if (gc.sessionDataBig.vibrationG1 == 50)
				{
					intensity *= 0.5f;
				}
				if (gc.sessionDataBig.vibrationG1 != 0)
				{
					DoVibration(2, intensity);
					StartCoroutine(Vibrate2(playerNum, intensity, seconds));
				}
			}
			else
			{
				if (gc.sessionDataBig.vibrationG2 == 50)
				{
					intensity *= 0.5f;
				}
				if (gc.sessionDataBig.vibrationG2 != 0)
				{
					DoVibration(2, intensity);
					StartCoroutine(Vibrate2(playerNum, intensity, seconds));
				}
			}
		}
		else if (playerNum == 3)
		{
			if (gc.playerAgent.controllerType == "Keyboard")
			{
				if (gc.sessionDataBig.vibrationG2 == 50)
				{
					intensity *= 0.5f;
				}
				if (gc.sessionDataBig.vibrationG2 != 0)
				{
					DoVibration(3, intensity);
					StartCoroutine(Vibrate2(playerNum, intensity, seconds));
				}
			}
			else
			{
				if (gc.sessionDataBig.vibrationG3 == 50)
				{
					intensity *= 0.5f;
				}
				if (gc.sessionDataBig.vibrationG3 != 0)
				{
					DoVibration(3, intensity);
					StartCoroutine(Vibrate2(playerNum, intensity, seconds));
				}
			}
		}
		else if (playerNum == 4)
		{
			if (gc.playerAgent.controllerType == "Keyboard")
			{
				if (gc.sessionDataBig.vibrationG3 == 50)
				{
					intensity *= 0.5f;
				}
				if (gc.sessionDataBig.vibrationG3 != 0)
				{
					DoVibration(4, intensity);
					StartCoroutine(Vibrate2(playerNum, intensity, seconds));
				}
			}
			else
			{
				if (gc.sessionDataBig.vibrationG4 == 50)
				{
					intensity *= 0.5f;
				}
				if (gc.sessionDataBig.vibrationG4 != 0)
				{
					DoVibration(4, intensity);
					StartCoroutine(Vibrate2(playerNum, intensity, seconds));
				}
			}
		}
	}

	/// <summary>
	/// Waits the given seconds, which follow timeScale, then sets that player's rumble to 0. A
	/// playerNum outside 1-4, or player 1 on keyboard, does nothing.
	/// </summary>
	private IEnumerator Vibrate2(int playerNum, float intensity, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (playerNum == 1 && gc.playerAgent.controllerType != "Keyboard")
		{
			DoVibration(1, 0f);
			yield break;
		}
		if (playerNum == 2)
		{
			if (gc.playerAgent.controllerType == "Keyboard")
			{
				DoVibration(2, 0f);
				yield break;
			}
			DoVibration(2, 0f);
		}
		else if (playerNum == 3)
		{
			if (gc.playerAgent.controllerType == "Keyboard")
			{
				DoVibration(3, 0f);
				yield break;
			}
			DoVibration(3, 0f);
		}
		else
		{
			if (playerNum != 4)
			{
				yield break;
			}
			if (gc.playerAgent.controllerType == "Keyboard")
			{
				DoVibration(4, 0f);
				yield break;
			}
			DoVibration(4, 0f);
		}
	}

	/// <summary>
	/// Sets both motors of the first joystick of Rewired player playerNum - 1 to the same
	/// intensity. Players with no joystick, or with one that lacks vibration support, are skipped.
	/// </summary>
	public void DoVibration(int playerNum, float intensity)
	{
		if (rewiredPlayer != null && rewiredPlayer[playerNum - 1].controllers.Joysticks.Count > 0 && rewiredPlayer[playerNum - 1].controllers.Joysticks[0].supportsVibration)
		{
			rewiredPlayer[playerNum - 1].controllers.Joysticks[0].SetVibration(intensity, intensity);
		}
	}

	/// <summary>
	/// Stops rumble on player 1's pad, on player 2's in coop, and on players 2-4's in four-player
	/// mode. It does nothing before RealAwake2 creates rewiredPlayer.
	/// </summary>
	public void StopVibration()
	{
		if (rewiredPlayer == null)
		{
			return;
		}
		if (rewiredPlayer[0].controllers.Joysticks.Count > 0 && rewiredPlayer[0].controllers.Joysticks[0].supportsVibration)
		{
			rewiredPlayer[0].controllers.Joysticks[0].StopVibration();
		}
		if (gc.coopMode && rewiredPlayer[1].controllers.Joysticks.Count > 0 && rewiredPlayer[1].controllers.Joysticks[0].supportsVibration)
		{
			rewiredPlayer[1].controllers.Joysticks[0].StopVibration();
		}
		if (gc.fourPlayerMode)
		{
			if (rewiredPlayer[1].controllers.Joysticks.Count > 0 && rewiredPlayer[1].controllers.Joysticks[0].supportsVibration)
			{
				rewiredPlayer[1].controllers.Joysticks[0].StopVibration();
			}
			if (rewiredPlayer[2].controllers.Joysticks.Count > 0 && rewiredPlayer[2].controllers.Joysticks[0].supportsVibration)
			{
				rewiredPlayer[2].controllers.Joysticks[0].StopVibration();
			}
			if (rewiredPlayer[3].controllers.Joysticks.Count > 0 && rewiredPlayer[3].controllers.Joysticks[0].supportsVibration)
			{
				rewiredPlayer[3].controllers.Joysticks[0].StopVibration();
			}
		}
	}

	/// <summary>
	/// Losing focus stops all rumble. On any focus change, player 1's overInterface is cleared
	/// unless character select or character creation is open.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus)
	{
		if (!focusStatus)
		{
			StopVibration();
		}
		if (gc != null && gc.playerAgent != null && !gc.playerAgent.mainGUI.openedCharacterSelect && !gc.playerAgent.mainGUI.openedCharacterCreation)
		{
			gc.playerAgent.mainGUI.overInterface = false;
		}
	}

	/// <summary>
	/// Backs out one step for slot i, in priority order: hide the item buttons, else put back a
	/// dragged item, else hide the target. Failing those, and unless character select is open, it
	/// leaves a box, closes the inventory, quest sheet, big image and character sheet, and stops
	/// the current interaction.
	/// </summary>
	public void CancelThings(int i)
	{
		if (mainGUI[i].openedItemButtons)
		{
			gc.audioHandler.Play(player[i], "HideInterface");
			mainGUI[i].invInterface.HideItemButtons();
		}
		else if (mainGUI[i].invInterface.draggedInvItem != null)
		{
			gc.audioHandler.Play(player[i], "BeginCombine");
			mainGUI[i].invInterface.PutDraggedItemBack();
		}
		else if (mainGUI[i].showingTarget)
		{
			mainGUI[i].invInterface.HideTarget();
		}
		else
		{
			if (mainGUI[i].openedCharacterSelect)
			{
				return;
			}
			if (!mainGUI[i].showingInterface && player[i].underBox)
			{
				player[i].statusEffects.ExitBox(false);
				player[i].statusEffects.RemoveInvisibleLimited();
			}
			if (mainGUI[i].openedInventory)
			{
				mainGUI[i].HideInventory();
			}
			if (mainGUI[i].openedQuestSheet)
			{
				mainGUI[i].HideQuestSheet();
			}
			if (mainGUI[i].openedBigImage)
			{
				mainGUI[i].HideBigImage();
			}
			if (mainGUI[i].openedCharacterSheet)
			{
				mainGUI[i].HideCharacterSheet();
			}
			if (player[i].interactionHelper.interactionObject != null)
			{
				if (player[i].interactionHelper.interactionObject.transform.parent.GetComponent<PlayfieldObject>() != null)
				{
					player[i].interactionHelper.interactionObject.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
				}
				else if (player[i].interactionHelper.interactionObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>() != null)
				{
					player[i].interactionHelper.interactionObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
				}
			}
		}
	}

	/// <summary>
	/// Runs each physics step once game events have started. Attack flags last from the Update that
	/// sets them until this step, unlike the other flags, which Update clears every frame. A
	/// release also clears justPressedAttackOnInterface. Slot 1's flags clear in coop or
	/// four-player mode, and slots 2-3 only in four-player mode.
	/// </summary>
	private void FixedUpdate()
	{
		if (!gc.gameEventsStarted)
		{
			return;
		}
		for (int i = 0; i < players; i++)
		{
			if (i == 0 || ((gc.coopMode && i <= 1) || gc.fourPlayerMode))
			{
				if (releasedAttack[i])
				{
					mainGUI[i].invInterface.justPressedAttackOnInterface = false;
				}
			}
		}
		pressedAttack[0] = false;
		releasedAttack[0] = false;
		heldAttack[0] = false;
		if (gc.coopMode)
		{
			pressedAttack[1] = false;
			releasedAttack[1] = false;
			heldAttack[1] = false;
		}
		if (gc.fourPlayerMode)
		{
			pressedAttack[1] = false;
			releasedAttack[1] = false;
			heldAttack[1] = false;
			pressedAttack[2] = false;
			releasedAttack[2] = false;
			heldAttack[2] = false;
			pressedAttack[3] = false;
			releasedAttack[3] = false;
			heldAttack[3] = false;
		}
		// Two-step countdown of the global gameplay lock: 1 becomes 2, then 0 on the following
		// step. Other values are left as they are.
		if (cantPressGameplayButtons == 1)
		{
			cantPressGameplayButtons = 2;
		}
		else if (cantPressGameplayButtons == 2)
		{
			cantPressGameplayButtons = 0;
		}
	}
}
