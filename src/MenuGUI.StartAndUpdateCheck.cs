/*
 * Fills the main menu's localized titles and credits, checks remote text files for newer builds
 * and devlog updates, and opens the pause or title menu in the state the session flags call for.
 * Start reads results cached in the big session data and either fetches again over HTTP or just
 * redraws the cached result, so a result fetched once is shown again without a new request. The
 * fetch coroutines write those cached values (checkedNewBuild, checkedNewBuildBeta, latestDevlog)
 * and then call the matching Display methods, which only set text and toggle buttons. OpenMainMenu
 * hides in-game overlays, pauses time and sound where allowed, picks the selected button, then
 * opens a first-start dialog or the submenu named by quitToMainMenuReason, which it clears
 * afterwards.
 */
using System.Collections;
using Steamworks;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class MenuGUI : MonoBehaviour
{
	public void SetupMenuText()
	{
		// The coroutine is started on gc's MonoBehaviour, so its lifetime follows that object
		// rather than this menu component.
		this.gc.StartCoroutine(this.SetTextLate());
	}

	public void SetupMenuText2()
	{
		// Demo mode skips these panels; the settings titles below are set in every mode.
		if (!this.gc.demoMode)
		{
			// Each heading is the "Interface" entry from nameDB framed as "- name -"; for example,
			// an entry "Settings" becomes "- Settings -".
			this.gameStartMenu.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("GameStartMenu", "Interface") + " -";
			this.dailyRunScreen.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("DailyRun", "Interface") + " -";
			this.multiplayerMenu.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("MultiplayerMenu", "Interface") + " -";
			this.multiplayerHost.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("MultiplayerHost", "Interface") + " -";
			this.multiplayerJoin.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("MultiplayerJoin", "Interface") + " -";
			this.multiplayerLAN.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("MultiplayerLAN", "Interface") + " -";
			this.multiplayerSettings.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("MultiplayerSettings", "Interface") + " -";
			// The first-start dialogs and the soundtrack button take the plain entry, with no
			// dashes around it.
			this.firstSaveNotification.transform.Find("Text1").GetComponent<Text>().text = this.gc.nameDB.GetName("FirstSaveNotification", "Interface");
			this.firstControllerSelect.transform.Find("Text1").GetComponent<Text>().text = this.gc.nameDB.GetName("FirstControllerSelect", "Interface");
			this.firstLanguageSelect.transform.Find("Text1").GetComponent<Text>().text = this.gc.nameDB.GetName("FirstLanguageSelect", "Interface");
			this.soundtrackButton.transform.Find("Text").GetComponent<Text>().text = this.gc.nameDB.GetName("GetSoundtrack", "Interface");
		}
		this.settings.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("Settings", "Interface") + " -";
		this.settingsGraphics.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("Graphics", "Interface") + " -";
		this.settingsAudio.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("Audio", "Interface") + " -";
		this.settingsGameplay.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("Gameplay", "Interface") + " -";
		this.settingsLanguages.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("Languages", "Interface") + " -";
		this.settingsTwitch.transform.Find("TitleText").GetComponent<Text>().text = "- " + this.gc.nameDB.GetName("Twitch", "Interface") + " -";
		// Chinese, Korean or special-character fitting get a layout with blank lines between
		// heading and name; the Chinese build also drops the orange second line under each name.
		// With none of these and demo mode on, the credits text is left as it is.
		if (this.gc.sessionDataBig.gameLanguage == "schinese" || this.gc.sessionDataBig.gameLanguage == "koreana" || this.gc.sessionDataBig.specialCharacterSizeFitting)
		{
			if (this.gc.chineseVersion)
			{
				this.creditsTitle2.GetComponent<Text>().text = "<color=yellow>" + this.gc.nameDB.GetName("GameDevelopment", "Interface") + "</color>\n\nAlex Carter";
				this.creditsTitle3.GetComponent<Text>().text = "\n<color=yellow>" + this.gc.nameDB.GetName("EnvironmentalArt", "Interface") + "</color>\n\nJordan Blake";
				this.creditsTitle4.GetComponent<Text>().text = "\n\n<color=yellow>" + this.gc.nameDB.GetName("MusicAndSoundDesign", "Interface") + "</color>\n\nSam Rivers";
				this.creditsTitle5.GetComponent<Text>().text = this.gc.nameDB.GetName("PublishedBy", "Interface");
			}
			else
			{
				this.creditsTitle2.GetComponent<Text>().text = "<color=yellow>" + this.gc.nameDB.GetName("GameDevelopment", "Interface") + "</color>\n\nAlex Carter\n<color=orange>@alexcarter_dev</color>";
				this.creditsTitle3.GetComponent<Text>().text = "\n<color=yellow>" + this.gc.nameDB.GetName("EnvironmentalArt", "Interface") + "</color>\n\nJordan Blake\n<color=orange>@jordanblake_art</color>";
				this.creditsTitle4.GetComponent<Text>().text = "\n\n<color=yellow>" + this.gc.nameDB.GetName("MusicAndSoundDesign", "Interface") + "</color>\n\nSam Rivers\n<color=orange>rivers-audio.example</color>";
				this.creditsTitle5.GetComponent<Text>().text = this.gc.nameDB.GetName("PublishedBy", "Interface");
			}
		}
		else if (!this.gc.demoMode)
		{
			// Default layout: heading, name and orange line separated by single newlines, with no
			// leading blank lines.
			this.creditsTitle2.GetComponent<Text>().text = "<color=yellow>" + this.gc.nameDB.GetName("GameDevelopment", "Interface") + "</color>\nAlex Carter\n<color=orange>@alexcarter_dev</color>";
			this.creditsTitle3.GetComponent<Text>().text = "<color=yellow>" + this.gc.nameDB.GetName("EnvironmentalArt", "Interface") + "</color>\nJordan Blake\n<color=orange>@jordanblake_art</color>";
			this.creditsTitle4.GetComponent<Text>().text = "<color=yellow>" + this.gc.nameDB.GetName("MusicAndSoundDesign", "Interface") + "</color>\nSam Rivers\n<color=orange>rivers-audio.example</color>";
			this.creditsTitle5.GetComponent<Text>().text = this.gc.nameDB.GetName("PublishedBy", "Interface");
		}
	}

	/// <summary>
	/// Applying the text again after one yielded frame means any value another script writes to
	/// these Text components during that frame is replaced by the nameDB strings.
	/// </summary>
	private IEnumerator SetTextLate()
	{
		this.SetupMenuText2();
		yield return null;
		this.SetupMenuText2();
		yield break;
	}

	private void Start()
	{
		// An empty checkedNewBuildBeta means not yet checked, so only then is a fetch started, and
		// only for non-demo, free, non-console builds. "xx" is the cached "current dev build
		// installed" marker; any other non-empty value is the fetched dev build text, shown again
		// without a request.
		if (!this.gc.demoMode && this.gc.freeVersion && this.gc.sessionDataBig.checkedNewBuildBeta == string.Empty && !this.gc.consoleVersion)
		{
			base.StartCoroutine(this.GetNewBuildBeta());
		}
		else if (this.gc.sessionDataBig.checkedNewBuildBeta == "xx")
		{
			this.DisplayNoNewBuildBeta();
		}
		else if (this.gc.sessionDataBig.checkedNewBuildBeta != string.Empty)
		{
			this.DisplayNewBuildBeta();
		}
		// The devlog fetch runs only for paid, non-demo, non-console builds while latestDevlog is
		// empty; a cached devlog is displayed in any build type.
		if (!this.gc.demoMode && !this.gc.freeVersion && this.gc.sessionDataBig.latestDevlog == string.Empty && !this.gc.consoleVersion)
		{
			base.StartCoroutine(this.GetLatestDevlog());
		}
		else if (this.gc.sessionDataBig.latestDevlog != string.Empty)
		{
			this.DisplayLatestDevlog();
		}
		if (this.gc.freeVersion)
		{
			// In the free version this writes an empty string to the stable-version line.
			this.DisplayNoNewBuild();
		}
		if (this.gc.sessionDataBig.usingSteam)
		{
			// Registered only when the session uses Steam; the handle is kept in a field, and
			// OnGamepadTextInputDismissed receives the dismissal events.
			this.gamepadTextInputDismissed = Callback<GamepadTextInputDismissed_t>.Create(new Callback<GamepadTextInputDismissed_t>.DispatchDelegate(this.OnGamepadTextInputDismissed));
		}
	}

	private IEnumerator StartDemoInitial()
	{
		// Waits one frame, then presses start with argument 1.
		yield return null;
		this.PressedStartGame(1);
		yield break;
	}

	/// <summary>
	/// The update checks ask their files under an address that is a setting of the machine: the UPDATE_URL environment
	/// variable, else the game's update server.
	/// </summary>
	public const string UpdateURLVariable = "UPDATE_URL";

	private static string UpdateURL(string file)
	{
		// An unset or empty UPDATE_URL falls back to the built-in server address.
		string setting = System.Environment.GetEnvironmentVariable(UpdateURLVariable);
		// The file name is appended verbatim, so the setting must end with a separator: a base
		// ending in "/" plus "currentDevlog.html" yields that base followed directly by the file
		// name.
		return (string.IsNullOrEmpty(setting) ? "http://updates.example/" : setting) + file;
	}

	private IEnumerator GetNewBuild()
	{
		// The status line is found once and reused for both the progress and the error message.
		Text ctaText = this.websiteCTA.transform.Find("CTAtext").GetComponent<Text>();
		ctaText.text = "Checking for new versions...";
		WWW www = new WWW(UpdateURL("currentBuild.html"));
		WWW wwwBeta = new WWW(UpdateURL("currentBuildBeta.html"));
		// Waits only for the stable request; its reply is compared with gc.version.
		yield return www;
		// On a request error the cached checkedNewBuild is left as it was and only the error line
		// is shown.
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			ctaText.text = "Error retrieving version info";
		}
		else if (!this.gc.betaBranch && www.text == this.gc.version)
		{
			this.DisplayNoNewBuild();
			this.gc.sessionDataBig.checkedNewBuild = 1;
		}
		else if (this.gc.betaBranch && this.gc.version.Contains(www.text))
		{
			this.DisplayNoNewBuild();
			this.gc.sessionDataBig.checkedNewBuild = 1;
		}
		else
		{
			// Any reply not matched above counts as newer and is cached as 2, which makes
			// DisplayLatestDevlog keep its button hidden.
			this.DisplayNewBuild();
			this.gc.sessionDataBig.checkedNewBuild = 2;
		}
		yield break;
	}

	private IEnumerator GetNewBuildBeta()
	{
		// Result cache: "xx" for the current dev build, otherwise the fetched text. On error
		// nothing is cached, so the next Start fetches again.
		Text ctaText = this.websiteCTABeta.transform.Find("CTAtext").GetComponent<Text>();
		ctaText.text = "Checking for new dev builds...";
		WWW www = new WWW(UpdateURL("currentBuildBeta.html"));
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			ctaText.text = "Error retrieving dev build info";
		}
		else if (this.gc.betaBranch && www.text == this.gc.version)
		{
			this.DisplayNoNewBuildBeta();
			this.gc.sessionDataBig.checkedNewBuildBeta = "xx";
		}
		else
		{
			// Cached before displaying because DisplayNewBuildBeta reads the text from the session
			// data, not from the response.
			this.gc.sessionDataBig.checkedNewBuildBeta = www.text;
			this.DisplayNewBuildBeta();
		}
		yield break;
	}

	public void DisplayNoNewBuild()
	{
		// Free builds show nothing; the stable branch says up to date; the beta branch says no
		// newer stable build.
		if (this.gc.freeVersion)
		{
			this.websiteCTA.transform.Find("CTAtext").GetComponent<Text>().text = string.Empty;
		}
		else if (!this.gc.betaBranch)
		{
			this.websiteCTA.transform.Find("CTAtext").GetComponent<Text>().text = "Your version is up-to-date";
		}
		else
		{
			this.websiteCTA.transform.Find("CTAtext").GetComponent<Text>().text = "No new stable versions available";
		}
	}

	public void DisplayNewBuild()
	{
		if (!this.gc.betaBranch)
		{
			this.websiteCTA.transform.Find("CTAtext").GetComponent<Text>().text = "New version available!";
		}
		else
		{
			this.websiteCTA.transform.Find("CTAtext").GetComponent<Text>().text = "New stable version available!";
		}
		// Shows the download button and hides the devlog button; once checkedNewBuild is 2,
		// DisplayLatestDevlog also leaves the devlog button hidden.
		this.websiteCTA.transform.Find("DownloadButton").gameObject.SetActive(true);
		this.devlogCTA.transform.Find("LatestDevlogButton").gameObject.SetActive(false);
	}

	public void DisplayNoNewBuildBeta()
	{
		this.websiteCTABeta.transform.Find("CTAtext").GetComponent<Text>().text = "No new dev builds available";
	}

	public void DisplayNewBuildBeta()
	{
		// Prints the cached checkedNewBuildBeta, so it must hold the build text before this runs;
		// Start calls this only when that value is non-empty and not "xx".
		this.websiteCTABeta.transform.Find("CTAtext").GetComponent<Text>().text = "Current Dev Build:\n" + this.gc.sessionDataBig.checkedNewBuildBeta;
		this.websiteCTABeta.transform.Find("DownloadBetaButton").gameObject.SetActive(true);
	}

	private IEnumerator GetLatestDevlog()
	{
		WWW www = new WWW(UpdateURL("currentDevlog.html"));
		yield return www;
		// Errors are only logged, leaving latestDevlog empty so a later Start fetches again.
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
		}
		else if (www.text.Contains("*"))
		{
			string date = string.Empty;
			foreach (char singleChar in www.text)
			{
				if (singleChar != '*')
				{
					date += singleChar;
				}
			}
			this.gc.sessionDataBig.latestDevlog = date;
			this.DisplayLatestDevlog();
		}
		yield break;
	}

	public void DisplayLatestDevlog()
	{
		// Skipped while checkedNewBuild is 2, which means a newer stable build was reported.
		if (this.gc.sessionDataBig.checkedNewBuild != 2)
		{
			this.devlogCTA.transform.Find("LatestDevlogButton").gameObject.SetActive(true);
			this.devlogCTA.transform.Find("LatestDevlogButton").transform.Find("Text").GetComponent<Text>().text = "Devlog Updated " + this.gc.sessionDataBig.latestDevlog;
			// The button is moved under followButtons after its text is set.
			this.devlogCTA.transform.Find("LatestDevlogButton").transform.SetParent(this.followButtons.transform);
		}
	}

	public void SetInstructionText()
	{
		// The icons always get player control's A and B sprites, even when they are hidden below.
		this.mainInstructionTextImage1.sprite = this.gc.playerControl.buttonA;
		this.mainInstructionTextImage2.sprite = this.gc.playerControl.buttonB;
		// Keyboard shows two text lines and hides every icon and the container. Any other
		// controller shows the container and three lines, with A and B icons. Each line's x is
		// moved to -100 and its y and z are kept.
		if (this.gc.playerAgent.controllerType == "Keyboard")
		{
			this.mainInstructionText1.text = this.gc.nameDB.GetName("MainMenuInstr1", "Interface");
			this.mainInstructionText2.text = this.gc.nameDB.GetName("MainMenuInstr2", "Interface");
			this.mainInstructionText3.text = string.Empty;
			this.mainInstructionTextImage1.gameObject.SetActive(false);
			this.mainInstructionTextImage2.gameObject.SetActive(false);
			this.mainInstructionTextImage3.gameObject.SetActive(false);
			this.mainInstructionText.gameObject.SetActive(false);
		}
		else
		{
			this.mainInstructionText.gameObject.SetActive(true);
			this.mainInstructionText1.text = this.gc.nameDB.GetName("MainMenuInstr3", "Interface");
			this.mainInstructionText2.text = this.gc.nameDB.GetName("MainMenuInstr4", "Interface");
			this.mainInstructionText3.text = this.gc.nameDB.GetName("MainMenuInstr5", "Interface");
			Vector3 localPosition = this.mainInstructionText1.rectTransform.localPosition;
			Vector3 localPosition2 = this.mainInstructionText2.rectTransform.localPosition;
			Vector3 localPosition3 = this.mainInstructionText3.rectTransform.localPosition;
			this.mainInstructionText1.rectTransform.localPosition = new Vector3(-100f, localPosition.y, localPosition.z);
			this.mainInstructionText2.rectTransform.localPosition = new Vector3(-100f, localPosition2.y, localPosition2.z);
			this.mainInstructionText3.rectTransform.localPosition = new Vector3(-100f, localPosition3.y, localPosition3.z);
			this.mainInstructionTextImage1.gameObject.SetActive(true);
			this.mainInstructionTextImage2.gameObject.SetActive(true);
			// The third line and its icon are disabled as components rather than deactivated, so
			// their text is set but not drawn.
			this.mainInstructionText3.enabled = false;
			this.mainInstructionTextImage3.enabled = false;
		}
	}

	public void OpenMainMenu()
	{
		base.gameObject.SetActive(true);
		// On the demo title screen the menu is active but fully transparent.
		if (this.gc.demoMode && this.titleScreen)
		{
			base.GetComponent<CanvasGroup>().alpha = 0f;
		}
		// In game only: clears cursor text and tooltips on player 1's inventory, on player 2's in
		// coop or four-player mode, and on players 3 and 4 in four-player mode.
		if (this.gc.mainGUI.invInterface != null && !this.titleScreen)
		{
			this.gc.mainGUI.invInterface.HideCursorText();
			this.gc.mainGUI.invInterface.HideTooltip();
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				this.gc.mainGUI2.invInterface.HideCursorText();
				this.gc.mainGUI2.invInterface.HideTooltip();
				if (this.gc.fourPlayerMode)
				{
					this.gc.mainGUI3.invInterface.HideCursorText();
					this.gc.mainGUI3.invInterface.HideTooltip();
					this.gc.mainGUI4.invInterface.HideCursorText();
					this.gc.mainGUI4.invInterface.HideTooltip();
				}
			}
		}
		this.onMenu = true;
		if (this.gc.mainGUI.openedCharacterSelect)
		{
			this.gc.mainGUI.HideCharacterSelect();
		}
		// Hides each HUD by alpha. In four-player mode the fourth HUD is left untouched when the
		// session is three-player.
		this.gc.nonClickableGUI.GetComponent<CanvasGroup>().alpha = 0f;
		if (this.gc.coopMode || this.gc.fourPlayerMode)
		{
			if (this.gc.nonClickableGUI2 != null)
			{
				this.gc.nonClickableGUI2.GetComponent<CanvasGroup>().alpha = 0f;
				if (this.gc.fourPlayerMode)
				{
					this.gc.nonClickableGUI3.GetComponent<CanvasGroup>().alpha = 0f;
					if (!this.gc.sessionDataBig.threePlayer)
					{
						this.gc.nonClickableGUI4.GetComponent<CanvasGroup>().alpha = 0f;
					}
				}
			}
		}
		// Turning the version text off and on runs its disable and enable handlers again; only the
		// first of the two texts that is active is cycled.
		if (this.gc.versionText.gameObject.activeSelf)
		{
			this.gc.versionText.gameObject.SetActive(false);
			this.gc.versionText.gameObject.SetActive(true);
		}
		else if (this.gc.versionText2.gameObject.activeSelf)
		{
			this.gc.versionText2.gameObject.SetActive(false);
			this.gc.versionText2.gameObject.SetActive(true);
		}
		this.gc.dailyRunText.gameObject.SetActive(false);
		base.StartCoroutine(this.PauseCoroutine());
		// Remembers the time scale to restore on close; a scale already at 0 is stored as 1, so
		// opening the menu while gc.mainTimeScale is 0 records 1.
		this.previousTimeScale = this.gc.mainTimeScale;
		if (this.gc.mainTimeScale == 0f)
		{
			this.previousTimeScale = 1f;
		}
		// Single player only: time stops once a game has started or in debug mode. Before that,
		// gameplay buttons are blocked for player slots 0 to 3 instead, and the empty catch
		// swallows any exception so the rest of the menu still opens.
		if (!this.gc.multiplayerMode)
		{
			if (this.gc.sessionDataBig.startedGame || this.gc.debugMode)
			{
				this.gc.SetTimeScaleZero();
			}
			else
			{
				try
				{
					this.gc.playerControl.SetCantPressGameplayButtons("Menu", 1, 0);
					this.gc.playerControl.SetCantPressGameplayButtons("Menu", 1, 1);
					this.gc.playerControl.SetCantPressGameplayButtons("Menu", 1, 2);
					this.gc.playerControl.SetCantPressGameplayButtons("Menu", 1, 3);
					this.gc.mainGUI.StartCoroutine(this.gc.mainGUI.JustOpenedClosedMenuYield(true));
				}
				catch
				{
				}
			}
		}
		// The resume button is hidden in demo mode. On the title screen it is greyed (not
		// interactable, text alpha 0.5) when offlineSaveValid is 1 or in the free version; any
		// other value allows resuming. In game it is shown.
		if (this.gc.demoMode && this.resumeGame != null)
		{
			this.resumeGame.SetActive(false);
		}
		else if (this.titleScreen)
		{
			if (this.offlineSaveValid == 1 || this.gc.freeVersion)
			{
				if (!this.gc.demoMode)
				{
					this.resumeGame.GetComponent<Button>().interactable = false;
					Color color = this.resumeGame.transform.Find("Text").GetComponent<Text>().color;
					this.resumeGame.transform.Find("Text").GetComponent<Text>().color = new Color(color.r, color.g, color.b, 0.5f);
				}
			}
			else
			{
				this.canResumeSavedGame = true;
			}
			// A host save value of 2 marks a multiplayer game as resumable.
			if (this.onlineHostSaveValid == 2)
			{
				this.canResumeSavedMultGame = true;
			}
			this.gc.sessionDataBig.ClearLoadouts();
		}
		else
		{
			this.resumeGame.SetActive(true);
			// In game, new game is disabled at the home base or for a non-server player, and the
			// text alpha of 0.5 versus 1 follows the interactable state.
			if (this.gc.levelType == "HomeBase" || !this.gc.serverPlayer)
			{
				this.startNewGame.GetComponent<Button>().interactable = false;
				Color color2 = this.startNewGame.transform.Find("Text").GetComponent<Text>().color;
				this.startNewGame.transform.Find("Text").GetComponent<Text>().color = new Color(color2.r, color2.g, color2.b, 0.5f);
			}
			else
			{
				this.startNewGame.GetComponent<Button>().interactable = true;
				Color color3 = this.startNewGame.transform.Find("Text").GetComponent<Text>().color;
				this.startNewGame.transform.Find("Text").GetComponent<Text>().color = new Color(color3.r, color3.g, color3.b, 1f);
			}
		}
		if (!this.gc.multiplayerMode)
		{
			this.gc.audioHandler.PauseAllSounds();
		}
		if (this.gc.mainGUI.questNotification != null)
		{
			this.gc.mainGUI.questNotification.GetComponent<CanvasGroup>().alpha = 0f;
		}
		if (this.gc.playerAgent.mainGUI.statsScreen != null)
		{
			this.gc.playerAgent.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0f;
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				this.gc.playerAgent2.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0f;
				if (this.gc.fourPlayerMode)
				{
					this.gc.playerAgent3.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0f;
					this.gc.playerAgent4.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0f;
				}
			}
		}
		this.gc.SetCursorVisible(true);
		// This condition is the exact negation of the first-start check below, so a selection is
		// picked only when no first-start dialog opens. It is Start New Game on the title screen
		// or in demo mode when nothing can be resumed, otherwise Resume.
		if ((!this.firstStartup && (this.gc.sessionDataBig.finishedTutorial || this.gc.freeVersion)) || this.gc.demoMode || this.gc.sessionDataBig.startedGame || this.gc.debugMode)
		{
			if ((this.titleScreen || this.gc.demoMode) && !this.canResumeSavedGame)
			{
				this.curSelected = base.transform.Find("StartNewGame").GetComponent<Selectable>();
			}
			else
			{
				this.curSelected = base.transform.Find("ResumeGame").GetComponent<Selectable>();
			}
		}
		this.resumeGame.GetComponent<MenuButtonHelper>().SetupText();
		this.startNewGame.GetComponent<MenuButtonHelper>().SetupText();
		this.SetInstructionText();
		this.gc.proTip.SetProTipEscText();
		string text = string.Empty;
		try
		{
			// Takes the first joystick name; with no joysticks the index throws and the catch
			// leaves the string empty.
			text = Input.GetJoystickNames()[0];
		}
		catch
		{
		}
		// First-start flow. Consoles call IncreaseControllerType unless player 1 is on Gamepad,
		// then save settings, except that on Xbox with no signed-in user the user select opens
		// first. PCs show the save-failure notice after five or more failed file creations, else
		// controller selection when a joystick was found, else graphics selection (after
		// IncreaseControllerType if player 1 is on Gamepad).
		if ((this.firstStartup || (!this.gc.sessionDataBig.finishedTutorial && !this.gc.freeVersion)) && !this.gc.demoMode && !this.gc.sessionDataBig.startedGame && !this.gc.debugMode)
		{
			if (this.gc.consoleVersion)
			{
				if (this.gc.sessionDataBig.player1Controller != "Gamepad")
				{
					this.IncreaseControllerType();
				}
				if (this.gc.xboxVersion && this.gc.consoleFunctions.GetUserName() == string.Empty)
				{
					this.onFirstUserSelect = true;
					this.OpenFirstUserSelect();
				}
				else
				{
					this.gc.saveLoad.SaveSettings();
					this.gc.saveLoad.SaveTechSettings(true);
					this.FirstStartStuff();
				}
			}
			else if (this.gc.saveLoad.couldNotCreateFile >= 5)
			{
				this.OpenFirstSaveNotification();
			}
			else if (text != string.Empty)
			{
				this.OpenFirstControllerSelect();
			}
			else
			{
				if (this.gc.sessionDataBig.player1Controller == "Gamepad")
				{
					this.IncreaseControllerType();
				}
				this.OpenFirstGraphicsSelect();
			}
		}
		else if (!this.gc.sessionDataBig.viewedReadThis && this.gc.sessionDataBig.quitToMainMenuReason != "InvitedToMatch" && this.titleScreen && !this.gc.demoMode && !this.gc.consoleVersion)
		{
			// The read-this screen opens once: the flag is set and saved with the unlock data
			// right away. It is skipped when returning for a match invite.
			this.OpenReadThis();
			this.gc.sessionDataBig.viewedReadThis = true;
			this.gc.playerAgent.gc.unlocks.SaveUnlockData();
		}
		else if (this.gc.xboxVersion && this.gc.consoleFunctions.GetUserName() == string.Empty)
		{
			this.onFirstUserSelect = true;
			this.OpenFirstUserSelect();
		}
		if (this.nuggetSlot != null)
		{
			// The nugget slot and mutator list are hidden on the title screen, in the free version
			// and in demo mode; otherwise the nugget text is refreshed.
			if (this.titleScreen || this.gc.freeVersion || this.gc.demoMode)
			{
				this.nuggetSlot.SetActive(false);
				this.mutatorList.gameObject.SetActive(false);
			}
			else
			{
				this.nuggetSlot.GetComponent<NuggetSlot>().UpdateNuggetText();
			}
		}
		// Opens the menu chain that matches why the player returned, parent menus first, then
		// clears the reason so it applies only once. A reason not listed here is just cleared.
		if (this.gc.sessionDataBig.quitToMainMenuReason != string.Empty && this.gc.sessionDataBig.quitToMainMenuReason != null)
		{
			if (this.gc.sessionDataBig.quitToMainMenuReason == "CancelFromCharacterSelect")
			{
				this.OpenGameStartMenu();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "OpenOnline")
			{
				this.OpenGameStartMenu();
				this.OpenMultiplayerMenu();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "CancelFromCharacterSelectMultHost")
			{
				// Host, join and LAN cancels also clear leftover match state before their menus
				// are reopened.
				this.gc.loadLevel.QuitToMainMenuClearStuff();
				this.OpenGameStartMenu();
				this.OpenMultiplayerMenu();
				this.OpenMultiplayerHost();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "CancelFromCharacterSelectMultJoin")
			{
				this.gc.loadLevel.QuitToMainMenuClearStuff();
				this.OpenGameStartMenu();
				this.OpenMultiplayerMenu();
				this.OpenMultiplayerJoin();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "CancelFromCharacterSelectMultLAN")
			{
				this.gc.loadLevel.QuitToMainMenuClearStuff();
				this.OpenGameStartMenu();
				this.OpenMultiplayerMenu();
				this.OpenMultiplayerLAN();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "DidDailyRun")
			{
				this.OpenGameStartMenu();
				this.OpenDailyRunScreen();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "ChangedLanguage")
			{
				this.OpenSettings();
				this.OpenSettingsLanguages();
				this.gc.saveLoad.SaveSettings();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "ChangedControllerType")
			{
				this.OpenSettings();
				this.OpenControlSetup();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "Disconnected")
			{
				// Internet games return to the join list and all other game types to the LAN list,
				// then the notification named by notificationType opens. ServerQuit, Kicked and
				// Banned below follow the same pattern.
				if (this.gc.sessionDataBig.multGameType == "Internet")
				{
					this.OpenGameStartMenu();
					this.OpenMultiplayerMenu();
					this.OpenMultiplayerJoin();
				}
				else
				{
					this.OpenGameStartMenu();
					this.OpenMultiplayerMenu();
					this.OpenMultiplayerLAN();
				}
				this.notificationType = "Disconnected";
				this.OpenNotification();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "ServerQuit")
			{
				if (this.gc.sessionDataBig.multGameType == "Internet")
				{
					this.OpenGameStartMenu();
					this.OpenMultiplayerMenu();
					this.OpenMultiplayerJoin();
				}
				else
				{
					this.OpenGameStartMenu();
					this.OpenMultiplayerMenu();
					this.OpenMultiplayerLAN();
				}
				this.notificationType = "ServerQuit";
				this.OpenNotification();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "Kicked")
			{
				if (this.gc.sessionDataBig.multGameType == "Internet")
				{
					this.OpenGameStartMenu();
					this.OpenMultiplayerMenu();
					this.OpenMultiplayerJoin();
				}
				else
				{
					this.OpenGameStartMenu();
					this.OpenMultiplayerMenu();
					this.OpenMultiplayerLAN();
				}
				this.notificationType = "Kicked";
				this.OpenNotification();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "Banned")
			{
				if (this.gc.sessionDataBig.multGameType == "Internet")
				{
					this.OpenGameStartMenu();
					this.OpenMultiplayerMenu();
					this.OpenMultiplayerJoin();
				}
				else
				{
					this.OpenGameStartMenu();
					this.OpenMultiplayerMenu();
					this.OpenMultiplayerLAN();
				}
				this.notificationType = "Banned";
				this.OpenNotification();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "WrongVersion")
			{
				// WrongVersion and ServerFull always return to the LAN list; WrongVersion shows
				// the "DifferentVersions" notification.
				this.OpenGameStartMenu();
				this.OpenMultiplayerMenu();
				this.OpenMultiplayerLAN();
				this.notificationType = "DifferentVersions";
				this.OpenNotification();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "ServerFull")
			{
				this.OpenGameStartMenu();
				this.OpenMultiplayerMenu();
				this.OpenMultiplayerLAN();
				this.notificationType = "ServerFull";
				this.OpenNotification();
			}
			else if (this.gc.sessionDataBig.quitToMainMenuReason == "InvitedToMatch")
			{
				this.OpenGameStartMenu();
				this.OpenMultiplayerMenu();
				this.OpenMultiplayerJoin();
				// Joins with the lobby's password and version. Consoles pass lobby index -99.
				// Steam copies the stored invite lobby to a local and resets it to Nil before
				// joining, so the invite is used once.
				if (this.gc.consoleVersion)
				{
					string lobbyData = this.gc.consoleFunctions.GetLobbyData(-99, "password");
					string lobbyData2 = this.gc.consoleFunctions.GetLobbyData(-99, "version");
					this.PressedJoinMatchConsole(-99, lobbyData, lobbyData2);
				}
				else
				{
					CSteamID inviteLobby = this.gc.sessionDataBig.inviteLobby;
					string lobbyData = SteamMatchmaking.GetLobbyData(this.gc.sessionDataBig.inviteLobby, "password");
					string text2 = SteamMatchmaking.GetLobbyData(this.gc.sessionDataBig.inviteLobby, "version");
					this.gc.sessionDataBig.inviteLobby = CSteamID.Nil;
					this.PressedJoinMatchSteam(inviteLobby, lobbyData, text2);
				}
			}
			this.gc.sessionDataBig.quitToMainMenuReason = string.Empty;
		}
	}
}
