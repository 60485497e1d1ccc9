/*
 * Drives one menu or world-space button: it finds its owning agent, picks player-specific sprites,
 * swaps sprites each frame by selection and highlight state, routes presses by the GameObject's
 * name, and widens plain buttons to fit the widest label. Setup runs in Awake, then RealStart once
 * the game controller reports game events started, from the Start coroutine, Update or LateUpdate.
 * Within a frame, Update records each local player's widest label in the shared static arrays, and
 * LateUpdate applies that width and flags the maximum to restart on the next Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pointer enter and exit only matter for keyboard-controlled agents; other controllers get the
/// same EnteredSlot call from Update while the button is the current selection.
/// </summary>
public class ButtonHelper : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	private void Awake()
	{
		this.gc = GameController.gameController;
		this.gr = this.gc.gameResources;
		// Uses the button's own Canvas, else its grandparent's; when one is found, Update and
		// LateUpdate skip all work while that canvas is disabled.
		this.canvas = base.GetComponent<Canvas>();
		if (this.canvas == null && base.transform.parent != null && base.transform.parent.transform.parent != null)
		{
			this.canvas = base.transform.parent.transform.parent.GetComponent<Canvas>();
		}
		if (this.canvas != null)
		{
			this.hasCanvas = true;
		}
		this.selectable = base.GetComponent<Selectable>();
		this.button = base.GetComponent<Button>();
		this.image = base.GetComponent<Image>();
		// Requires child objects named Text and ButtonEdges; ButtonEdges2 is optional, and its
		// fields stay null when absent, which later code checks before use.
		this.myText = base.transform.Find("Text").GetComponent<Text>();
		this.myRect = base.GetComponent<RectTransform>();
		this.myTextRect = this.myText.GetComponent<RectTransform>();
		this.buttonEdgesRect = base.transform.Find("ButtonEdges").GetComponent<RectTransform>();
		if (base.transform.Find("ButtonEdges2"))
		{
			this.buttonEdges2Rect = base.transform.Find("ButtonEdges2").GetComponent<RectTransform>();
			this.buttonEdges2Image = base.transform.Find("ButtonEdges2").GetComponent<Image>();
		}
		else
		{
			this.buttonEdges2Rect = null;
			this.buttonEdges2Image = null;
		}
		this.buttonEdgesImage = base.transform.Find("ButtonEdges").GetComponent<Image>();
		// Default sprite set from the shared GUI sprite table; RealStart may replace the two base
		// sprites for players 2 to 4 in multiplayer modes.
		this.solidObjectButton = this.gr.gui[0x11];
		this.solidObjectButton2 = this.gr.gui[0x12];
		this.solidObjectButtonSelected = this.gr.gui[0x1D];
		this.solidObjectButtonSelected2 = this.gr.gui[0x1E];
		this.solidObjectButtonLocked = this.gr.gui[0x16];
		this.solidObjectButtonLocked2 = this.gr.gui[0x17];
		this.solidObjectButtonRed = this.gr.gui[0x1B];
		this.solidObjectButtonRed2 = this.gr.gui[0x1C];
		this.solidObjectButtonGrey = this.gr.gui[0x33];
		this.solidObjectButtonGrey2 = this.gr.gui[0x34];
		this.edgesNoTop = this.gr.gui[0x24];
		this.edgesNoTopOrBottom = this.gr.gui[0x25];
		this.edgesNoBottom = this.gr.gui[0x22];
		// Each Awake replaces the shared static arrays with fresh zeroed ones, so widths gathered
		// before the last button woke are discarded.
		ButtonHelper.biggestSize = new float[4];
		ButtonHelper.revertBiggestSize = new bool[4];
		this.gc.buttonHelpersList.Add(this);
	}

	private void Start()
	{
		base.StartCoroutine(this.YieldUntilMultStart());
	}

	/// <summary>
	/// Polls once per frame until game events have started, then runs the real setup.
	/// </summary>
	private IEnumerator YieldUntilMultStart()
	{
		while (!this.gc.gameEventsStarted)
		{
			yield return null;
		}
		this.RealStart();
		yield break;
	}

	/// <summary>
	/// Resolves the GUI and agent that own this button and applies per-player styling; it can run
	/// more than once, since LateUpdate reruns it after RealStartB clears didRealStart.
	/// </summary>
	public void RealStart()
	{
		this.realStarted = true;
		this.didRealStart = true;
		if (this.gc.changeFont)
		{
			this.gc.SetFont(this.myText);
		}
		// Item buttons keep the default sprites and colours; their agent is their GUI's.
		if (base.name.Contains("ItemButton"))
		{
			// For item buttons mainGUI has to be assigned before this runs, because the lookups
			// below are not reached.
			this.agent = this.mainGUI.agent;
			return;
		}
		if (this.mainGUI == null)
		{
			this.mainGUI = base.transform.parent.GetComponentInParent<MainGUI>();
		}
		if (this.worldSpaceGUI == null)
		{
			this.worldSpaceGUI = base.transform.parent.GetComponentInParent<WorldSpaceGUI>();
		}
		// In co-op and four-player modes, a button with no WorldSpaceGUI found takes its player's
		// GUI from the name of its great-great-grandparent; for example, WorldSpaceGUIP3 maps to
		// the third player agent.
		if (this.worldSpaceGUI == null && (this.gc.coopMode || this.gc.fourPlayerMode))
		{
			string text = base.transform.parent.transform.parent.transform.parent.transform.parent.name;
			if (text == "WorldSpaceGUIP1")
			{
				this.worldSpaceGUI = this.gc.playerAgent.worldSpaceGUI;
			}
			else if (text == "WorldSpaceGUIP2")
			{
				this.worldSpaceGUI = this.gc.playerAgent2.worldSpaceGUI;
			}
			else if (text == "WorldSpaceGUIP3")
			{
				this.worldSpaceGUI = this.gc.playerAgent3.worldSpaceGUI;
			}
			else if (text == "WorldSpaceGUIP4")
			{
				this.worldSpaceGUI = this.gc.playerAgent4.worldSpaceGUI;
			}
		}
		if (base.name.Contains("ItemButton"))
		{
			this.isItemButton = true;
		}
		// If mainGUI is still null, reading its agent throws, and the catch falls back to the
		// world-space GUI's agent.
		try
		{
			this.agent = this.mainGUI.agent;
		}
		catch
		{
			this.agent = this.worldSpaceGUI.agent;
		}
		// In multiplayer, players 2 to 4 get their own base sprites and edge tints; player 1 and
		// scrolling or character-creation buttons keep the defaults.
		if (!base.name.Contains("Scrolling") && !base.name.Contains("CharacterCreation") && (this.gc.coopMode || this.gc.fourPlayerMode))
		{
			if (this.agent.isPlayer == 2)
			{
				this.solidObjectButton = this.gr.gui[0x18];
				this.solidObjectButton2 = this.gr.gui[0x13];
				this.buttonEdgesImage.color = new Color32(0, 195, 33, byte.MaxValue);
				if (this.buttonEdges2Image != null)
				{
					this.buttonEdges2Image.color = new Color32(0, 203, 26, byte.MaxValue);
					return;
				}
			}
			else if (this.agent.isPlayer == 3)
			{
				this.solidObjectButton = this.gr.gui[0x19];
				this.solidObjectButton2 = this.gr.gui[0x14];
				this.buttonEdgesImage.color = new Color32(195, 0, 190, byte.MaxValue);
				if (this.buttonEdges2Image != null)
				{
					this.buttonEdges2Image.color = new Color32(183, 0, 203, byte.MaxValue);
					return;
				}
			}
			else if (this.agent.isPlayer == 4)
			{
				this.solidObjectButton = this.gr.gui[0x1A];
				this.solidObjectButton2 = this.gr.gui[0x15];
				this.buttonEdgesImage.color = new Color32(203, 155, 0, byte.MaxValue);
				if (this.buttonEdges2Image != null)
				{
					this.buttonEdges2Image.color = new Color32(195, 157, 0, byte.MaxValue);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Clears didRealStart so the next LateUpdate, once game events have started, runs RealStart
	/// again.
	/// </summary>
	public void RealStartB()
	{
		this.didRealStart = false;
	}

	public void PressedScrollingMenuButtonMouse()
	{
		if (this.gc.coopMode)
		{
			// In co-op, calls through on a left-mouse release, or on any frame where player 2's
			// pad did not press UISubmit; otherwise the press is ignored.
			if (Input.GetMouseButtonUp(0) || !this.gc.playerControl.rewiredPlayer[1].GetButtonDown("UISubmit"))
			{
				this.PressedScrollingMenuButton();
				return;
			}
		}
		else if (this.gc.fourPlayerMode)
		{
			// Calls through unless any of the other three pads pressed UISubmit this frame. A
			// mouse release always calls through.
			if (Input.GetMouseButtonUp(0) || (!this.gc.playerControl.rewiredPlayer[1].GetButtonDown("UISubmit") && !this.gc.playerControl.rewiredPlayer[2].GetButtonDown("UISubmit") && !this.gc.playerControl.rewiredPlayer[3].GetButtonDown("UISubmit")))
			{
				this.PressedScrollingMenuButton();
				return;
			}
		}
		else
		{
			this.PressedScrollingMenuButton();
		}
	}

	/// <summary>
	/// Forwards to the scrolling menu only after it has been open more than 0.75 seconds or while
	/// time is paused, and only when it accepts presses; without a scrolling menu the press goes to
	/// character creation, which must then be set.
	/// </summary>
	public void PressedScrollingMenuButton()
	{
		if (this.scrollingMenu != null)
		{
			if ((this.scrollingMenu.timeOnMenu > 0.75f || Time.timeScale == 0f) && this.scrollingMenu.canPressButtons)
			{
				this.scrollingMenu.PushedButton(this);
				return;
			}
		}
		else
		{
			this.PressedCharacterCreationButton();
		}
	}

	/// <summary>
	/// Same open-time and pause guard, applied to the character creation screen.
	/// </summary>
	public void PressedCharacterCreationButton()
	{
		if ((this.characterCreation.timeOnMenu > 0.75f || Time.timeScale == 0f) && this.characterCreation.canPressButtons)
		{
			this.characterCreation.PushedButton(this);
		}
	}

	/// <summary>
	/// Dispatches by GameObject name: ItemButton1 to 4 go to the inventory interface, ObjectButton1
	/// to 12 to the agent's world-space GUI with that number, TakeAllButton empties the chest, and
	/// QuestActionButton calls its parent's QuestSlot; any other name does nothing.
	/// </summary>
	public void PushButton()
	{
		switch (base.name)
		{
		case "ItemButton1":
			this.mainGUI.invInterface.PressedItemButton(1);
			return;
		case "ItemButton2":
			this.mainGUI.invInterface.PressedItemButton(2);
			return;
		case "ItemButton3":
			this.mainGUI.invInterface.PressedItemButton(3);
			return;
		case "ItemButton4":
			this.mainGUI.invInterface.PressedItemButton(4);
			return;
		case "ObjectButton1":
			this.agent.worldSpaceGUI.PressedButton(1);
			return;
		case "ObjectButton2":
			this.agent.worldSpaceGUI.PressedButton(2);
			return;
		case "ObjectButton3":
			this.agent.worldSpaceGUI.PressedButton(3);
			return;
		case "ObjectButton4":
			this.agent.worldSpaceGUI.PressedButton(4);
			return;
		case "ObjectButton5":
			this.agent.worldSpaceGUI.PressedButton(5);
			return;
		case "ObjectButton6":
			this.agent.worldSpaceGUI.PressedButton(6);
			return;
		case "ObjectButton7":
			this.agent.worldSpaceGUI.PressedButton(7);
			return;
		case "ObjectButton8":
			this.agent.worldSpaceGUI.PressedButton(8);
			return;
		case "ObjectButton9":
			this.agent.worldSpaceGUI.PressedButton(9);
			return;
		case "ObjectButton10":
			this.agent.worldSpaceGUI.PressedButton(10);
			return;
		case "ObjectButton11":
			this.agent.worldSpaceGUI.PressedButton(11);
			return;
		case "ObjectButton12":
			this.agent.worldSpaceGUI.PressedButton(12);
			return;
		case "TakeAllButton":
			this.agent.worldSpaceGUI.TakeAllFromChest();
			return;
		case "QuestActionButton":
			base.transform.parent.GetComponent<QuestSlot>().PushedButton();
			break;
		default:
			return;
		}
	}

	public void OnPointerEnter(PointerEventData data)
	{
		if (this.agent.controllerType == "Keyboard")
		{
			this.EnteredSlot();
		}
	}

	public void OnPointerExit(PointerEventData data)
	{
		if (this.agent.controllerType == "Keyboard")
		{
			this.ExitSlot();
		}
	}

	/// <summary>
	/// A scrolling menu takes priority over character creation; otherwise a tooltip keyed by this
	/// button's name is shown, only when the agent's current interaction object has button
	/// tooltips.
	/// </summary>
	public void EnteredSlot()
	{
		if (this.scrollingMenu != null)
		{
			this.scrollingMenu.ShowDetails(this);
			return;
		}
		if (this.characterCreation != null)
		{
			this.characterCreation.ShowDetails(this);
			return;
		}
		if (this.agent.interactionHelper.interactionObjectReal != null && this.agent.interactionHelper.interactionObjectReal.buttonsHaveTooltips)
		{
			this.agent.mainGUI.invInterface.ShowTooltip(Vector3.zero, null, base.name);
		}
	}

	public void ExitSlot()
	{
		this.agent.mainGUI.invInterface.HideTooltip();
	}

	private void Update()
	{
		if (this.hasCanvas && !this.canvas.enabled)
		{
			return;
		}
		// Nothing runs until game events have started, RealStart has run and loading is complete,
		// unless the character creation screen is open, in which case RealStart is forced below.
		if ((!this.gc.gameEventsStarted || !this.realStarted || !this.gc.loadComplete) && !this.gc.mainGUI.openedCharacterCreation)
		{
			return;
		}
		if (!this.realStarted)
		{
			this.RealStart();
		}
		// Tracks the widest label per local player across that player's non-item buttons, using
		// the agent's position in playerAgentList as the slot. If the previous LateUpdate flagged
		// the slot, the maximum restarts from zero first, so it reflects only this frame's
		// buttons.
		float width = this.myTextRect.rect.width;
		if (!this.isItemButton)
		{
			for (int i = 0; i < this.gc.playerAgentList.Count; i++)
			{
				if (this.agent == this.gc.playerAgentList[i] && this.agent.localPlayer)
				{
					if (ButtonHelper.revertBiggestSize[i])
					{
						ButtonHelper.revertBiggestSize[i] = false;
						ButtonHelper.biggestSize[i] = 0f;
					}
					if (width > ButtonHelper.biggestSize[i])
					{
						ButtonHelper.biggestSize[i] = width;
					}
				}
			}
		}
		// The selected button uses the first sprite set and all others the second; highlight flags
		// take priority in order 1 to 4 over the plain sprite.
		if (this.agent.mainGUI.curSelected != null)
		{
			if (this.agent.mainGUI.curSelected == this.selectable)
			{
				// The plain sprite needs an interactable button with no highlight flag set.
				if (!this.scrollingHighlighted && !this.scrollingHighlighted2 && !this.scrollingHighlighted3 && !this.scrollingHighlighted4 && this.button.interactable)
				{
					this.image.sprite = this.solidObjectButton;
				}
				else if (this.scrollingHighlighted)
				{
					this.image.sprite = this.solidObjectButtonSelected;
				}
				else if (this.scrollingHighlighted2)
				{
					this.image.sprite = this.solidObjectButtonLocked;
				}
				else if (this.scrollingHighlighted3)
				{
					this.image.sprite = this.solidObjectButtonRed;
				}
				else if (this.scrollingHighlighted4)
				{
					this.image.sprite = this.solidObjectButtonGrey;
				}
				else
				{
					this.image.color = new Color32(90, 0, 0, 192);
				}
				if (this.agent.controllerType != "Keyboard")
				{
					this.EnteredSlot();
				}
				// interactStr is indexed by isPlayer minus one, so isPlayer counts from 1. A press
				// only counts while the first player's quest sheet and the main menu are closed,
				// and, for world-space buttons, once timeOnObjectButtons has run down to zero or
				// below.
				if (this.gc.playerControl.pressButtonDown(this.gc.playerControl.interactStr[this.agent.isPlayer - 1], this.agent) && !GameController.gameController.playerAgent.mainGUI.questSheetScript.canvasEnabled && !this.gc.menuGUI.onMenu)
				{
					if (this.worldSpaceGUI != null)
					{
						if (this.worldSpaceGUI.timeOnObjectButtons <= 0f)
						{
							this.PushButton();
						}
					}
					else
					{
						this.PushButton();
					}
				}
				// Non-keyboard controllers submit scrolling-menu and character-creation buttons
				// from here, only while the button is interactable.
				if (this.gc.playerControl.pressButtonDown("UISubmit", this.agent) && !GameController.gameController.playerAgent.mainGUI.questSheetScript.canvasEnabled && !this.gc.menuGUI.onMenu && this.agent.controllerType != "Keyboard")
				{
					if (this.scrollingMenu != null && this.button.interactable)
					{
						this.PressedScrollingMenuButton();
					}
					else if (this.characterCreation != null && this.button.interactable && !this.gc.mainGUI.characterCreationScript.cantPressButtons)
					{
						this.PressedCharacterCreationButton();
					}
				}
			}
			else if (this.scrollingHighlighted)
			{
				this.image.sprite = this.solidObjectButtonSelected2;
			}
			else if (this.scrollingHighlighted2)
			{
				this.image.sprite = this.solidObjectButtonLocked2;
			}
			else if (this.scrollingHighlighted3)
			{
				this.image.sprite = this.solidObjectButtonRed2;
			}
			else if (this.scrollingHighlighted4)
			{
				this.image.sprite = this.solidObjectButtonGrey2;
			}
			else if (!this.button.interactable)
			{
				this.image.color = new Color32(30, 0, 0, 192);
			}
			else
			{
				this.image.sprite = this.solidObjectButton2;
			}
		}
		else if (this.scrollingHighlighted)
		{
			this.image.sprite = this.solidObjectButtonSelected2;
		}
		else if (this.scrollingHighlighted2)
		{
			this.image.sprite = this.solidObjectButtonLocked2;
		}
		else if (this.scrollingHighlighted3)
		{
			this.image.sprite = this.solidObjectButtonRed2;
		}
		else if (this.scrollingHighlighted4)
		{
			this.image.sprite = this.solidObjectButtonGrey2;
		}
		else if (!this.button.interactable)
		{
			this.image.color = new Color32(30, 0, 0, 192);
		}
		else
		{
			this.image.color = new Color32(1, 0, 30, 192);
			this.image.sprite = this.solidObjectButton2;
		}
		// Every path ends with this white tint at alpha 192 of 255.
		this.image.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 192);
	}

	/// <summary>
	/// Sets the width of plain buttons, those outside scrolling menus and character creation and
	/// not item or quest buttons, from the widest label Update recorded for the owning local
	/// player, then flags that maximum to restart next Update. Example: a recorded width of 124
	/// gives 124 × 0.5 + 50 = 112.
	/// </summary>
	public void UpdateButtonSize()
	{
		if (this.scrollingMenu == null && this.characterCreation == null && !this.isItemButton && !(base.name == "QuestActionButton"))
		{
			for (int i = 0; i < this.gc.playerAgentList.Count; i++)
			{
				if (this.agent == this.gc.playerAgentList[i] && this.agent.localPlayer)
				{
					// TakeAllButton sizes to its own label instead, overwriting the shared
					// maximum.
					if (base.name == "TakeAllButton")
					{
						ButtonHelper.biggestSize[i] = this.myTextRect.rect.width;
					}
					// A maximum above 2000, or the first pass after justOpened is set, falls back
					// to 62, giving 62 × 0.5 + 50 = 81; justOpened is then cleared.
					if (ButtonHelper.biggestSize[i] > 2000f || this.justOpened)
					{
						ButtonHelper.biggestSize[i] = 62f;
						this.justOpened = false;
					}
					this.myRect.sizeDelta = new Vector2(ButtonHelper.biggestSize[i] * 0.5f + 50f, this.myRect.sizeDelta.y);
					this.buttonEdgesRect.sizeDelta = this.myRect.sizeDelta;
					if (this.buttonEdges2Rect != null)
					{
						this.buttonEdges2Rect.sizeDelta = this.myRect.sizeDelta;
					}
					ButtonHelper.revertBiggestSize[i] = true;
				}
			}
		}
	}

	/// <summary>
	/// Runs after every Update has recorded label widths, so the sizes applied here use this
	/// frame's maximum.
	/// </summary>
	private void LateUpdate()
	{
		if (this.hasCanvas && !this.canvas.enabled)
		{
			return;
		}
		if (this.gc.gameEventsStarted)
		{
			if (!this.realStarted || !this.didRealStart)
			{
				this.RealStart();
			}
			this.UpdateButtonSize();
		}
	}

	public GameController gc;

	public GameResources gr;

	public Selectable selectable;

	public Button button;

	public MainGUI mainGUI;

	public WorldSpaceGUI worldSpaceGUI;

	public Agent agent;

	public Image image;

	public Text myText;

	public RectTransform buttonEdgesRect;

	public RectTransform buttonEdges2Rect;

	public RectTransform myRect;

	public RectTransform myTextRect;

	public Image buttonEdgesImage;

	public Image buttonEdges2Image;

	/// <summary>
	/// Widest label width per local player, indexed by position in playerAgentList, with four
	/// slots.
	/// </summary>
	public static float[] biggestSize;

	/// <summary>
	/// Set by UpdateButtonSize so the next Update restarts that player's maximum from zero.
	/// </summary>
	public static bool[] revertBiggestSize;

	public bool isItemButton;

	public bool justOpened;

	public SaveCharacterData saveCharacterData;

	public ScrollingMenu scrollingMenu;

	public CharacterCreation characterCreation;

	public int scrollingButtonNum;

	public string scrollingButtonType;

	public Unlock scrollingButtonUnlock;

	public InvItem scrollingButtonItem;

	public string scrollingButtonAgentName;

	public string scrollingButtonLevelFeeling;

	/// <summary>
	/// Highlight states for scrolling buttons; when more than one is set, the lowest-numbered one
	/// wins.
	/// </summary>
	public bool scrollingHighlighted;

	public bool scrollingHighlighted2;

	public bool scrollingHighlighted3;

	public bool scrollingHighlighted4;

	/// <summary>
	/// Sprites ending in 2 are shown when the button is not the current selection.
	/// </summary>
	public Sprite solidObjectButton;

	public Sprite solidObjectButton2;

	public Sprite solidObjectButton3;

	public Sprite solidObjectButton4;

	public Sprite solidObjectButtonSelected;

	public Sprite solidObjectButtonSelected2;

	public Sprite solidObjectButtonLocked;

	public Sprite solidObjectButtonLocked2;

	public Sprite solidObjectButtonRed;

	public Sprite solidObjectButtonRed2;

	public Sprite solidObjectButtonGrey;

	public Sprite solidObjectButtonGrey2;

	public Sprite edgesNoTop;

	public Sprite edgesNoTopOrBottom;

	public Sprite edgesNoBottom;

	public Canvas canvas;

	public bool hasCanvas;

	/// <summary>
	/// realStarted is only ever set, while didRealStart is also cleared by RealStartB to request a
	/// rerun.
	/// </summary>
	private bool realStarted;

	private bool didRealStart;
}
