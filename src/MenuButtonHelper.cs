using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking.Match;
using UnityEngine.UI;
using Steamworks;

/// <summary>
/// Helper on a button of the main menu, its sub-menus and character creation. The mouse hovering
/// it moves the menu selection onto it (mouseEnteredSlot); it lights up while hovered or selected,
/// or shows red while isRed is set; it writes its label for the menu's current state; and on a game
/// browser listing it carries the match that a press joins through MenuGUI.
/// </summary>
public class MenuButtonHelper : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IComparable<MenuButtonHelper>
{
	public GameController gc;
	public Selectable selectable;
	public Button button;
	public Image image;
	public Text myText;

	public bool mouseEnteredSlot;
	public bool isRed;

	public Color normalColor;
	public Color redColor = new Color32(197, 0, 94, byte.MaxValue);

	// A game browser listing: the match it stands for and what the filters sort by.
	public MatchInfoSnapshot myMatch;
	public CSteamID myMatchSteam;
	public int myMatchConsole;
	public string matchPassword = string.Empty;
	public string matchVersion = string.Empty;
	public string matchName = string.Empty;
	public string hostName = string.Empty;
	public string levelName = string.Empty;
	public int numPlayers;
	public int numMutators;

	private bool highlighted;
	private bool shownRed;
	private bool colorSet;

	private void Awake()
	{
		gc = GameController.gameController;
		selectable = GetComponent<Selectable>();
		button = GetComponent<Button>();
		image = GetComponent<Image>();
		Transform textTransform = transform.Find("Text");
		if (textTransform != null)
		{
			myText = textTransform.GetComponent<Text>();
		}
		if (image != null)
		{
			normalColor = image.color;
		}
		gc.menuButtonHelpersList.Add(this);
	}

	// Shown: a button whose press depends on the menu's state names what it does now.
	private void OnEnable()
	{
		switch (name)
		{
		case "ResumeGame":
		case "StartNewGame":
		case "SettingsButton":
		case "ReadThisButton":
			SetupText();
			break;
		}
	}

	private void OnDestroy()
	{
		if (gc != null)
		{
			gc.menuButtonHelpersList.Remove(this);
		}
	}

	public void OnPointerEnter(PointerEventData data)
	{
		if (selectable != null && !selectable.interactable)
		{
			return;
		}
		mouseEnteredSlot = true;
		if (gc.menuGUI != null && selectable != null)
		{
			gc.menuGUI.curSelected = selectable;
		}
	}

	public void OnPointerExit(PointerEventData data)
	{
		mouseEnteredSlot = false;
	}

	private void Update()
	{
		if (image == null || gc.menuGUI == null)
		{
			return;
		}
		bool nowHighlighted = mouseEnteredSlot || (selectable != null && gc.menuGUI.curSelected == selectable);
		if (colorSet && nowHighlighted == highlighted && isRed == shownRed)
		{
			return;
		}
		colorSet = true;
		highlighted = nowHighlighted;
		shownRed = isRed;
		Color baseColor = isRed ? redColor : normalColor;
		if (highlighted)
		{
			// 35% of the way to white.
			baseColor = new Color(baseColor.r + (1f - baseColor.r) * 0.35f, baseColor.g + (1f - baseColor.g) * 0.35f, baseColor.b + (1f - baseColor.b) * 0.35f, baseColor.a);
		}
		image.color = baseColor;
	}

	/// <summary>
	/// Writes the label. The main menu's four state-dependent buttons are named after what a press
	/// does now (see MenuGUI.PressedReturnToGame, PressedRestartGame, PressedSettings and
	/// PressedReadThis); any other button shows the interface name of its GameObject.
	/// </summary>
	public void SetupText()
	{
		if (myText == null)
		{
			return;
		}
		MenuGUI menuGUI = gc.menuGUI;
		string textName = name;
		switch (name)
		{
		case "ResumeGame":
			textName = (menuGUI.titleScreen && menuGUI.canResumeSavedGame) ? "ContinueGame" : "ResumeGame";
			break;
		case "StartNewGame":
			if (menuGUI.titleScreen)
			{
				textName = "NewGame";
			}
			else if (gc.demoMode || gc.levelType == "HomeBase")
			{
				textName = "ResumeGame";
			}
			else if (gc.levelType == "Tutorial")
			{
				textName = "SkipTutorial";
			}
			else if (gc.cinematic && gc.cinematics.currentCinematic == "Ending")
			{
				textName = "SkipEnding";
			}
			else
			{
				textName = "EndGame";
			}
			break;
		case "SettingsButton":
			if (menuGUI.titleScreen)
			{
				textName = "Settings";
			}
			else if (gc.demoMode)
			{
				textName = "PlayerLeave";
			}
			else
			{
				textName = "QuitToMainMenu";
			}
			break;
		case "ReadThisButton":
			if (menuGUI.titleScreen)
			{
				textName = "ReadThis";
			}
			else if (gc.demoMode)
			{
				textName = "RestartDemo";
			}
			else
			{
				textName = "Settings";
			}
			break;
		}
		myText.text = gc.nameDB.GetName(textName, "Interface");
		if (gc.changeFont)
		{
			gc.SetFont(myText);
		}
	}

	/// <summary>
	/// A press on a game browser listing: joins its match the way this build lists matches.
	/// </summary>
	public void PressedJoinMatch()
	{
		if (gc.consoleVersion)
		{
			gc.menuGUI.PressedJoinMatchConsole(myMatchConsole, matchPassword, matchVersion);
		}
		else if (gc.sessionDataBig.usingSteam)
		{
			gc.menuGUI.PressedJoinMatchSteam(myMatchSteam, matchPassword, matchVersion);
		}
		else
		{
			gc.menuGUI.PressedJoinMatchUnet(myMatch, matchPassword, matchVersion);
		}
	}

	/// <summary>
	/// Order of game browser listings under the menu's current filter, ascending; MenuGUI reverses
	/// the list for the filters that read best from the top.
	/// </summary>
	public int CompareTo(MenuButtonHelper other)
	{
		if (other == null)
		{
			return 1;
		}
		int result = 0;
		switch (gc.menuGUI.multFilter)
		{
		case "PasswordProtected":
			result = (matchPassword != string.Empty).CompareTo(other.matchPassword != string.Empty);
			break;
		case "NumPlayers":
			result = numPlayers.CompareTo(other.numPlayers);
			break;
		case "GameName":
			result = string.Compare(matchName, other.matchName, StringComparison.OrdinalIgnoreCase);
			break;
		case "HostName":
			result = string.Compare(hostName, other.hostName, StringComparison.OrdinalIgnoreCase);
			break;
		case "LevelName":
			result = string.Compare(levelName, other.levelName, StringComparison.OrdinalIgnoreCase);
			break;
		case "Mutators":
			result = numMutators.CompareTo(other.numMutators);
			break;
		}
		if (result == 0)
		{
			result = string.Compare(matchName, other.matchName, StringComparison.OrdinalIgnoreCase);
		}
		return result;
	}
}
