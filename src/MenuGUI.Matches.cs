/*
 * Runs the menu side of hosting, joining and browsing multiplayer games. To host, the LAN button
 * checks its fields, may load a saved game, stores the settings and starts the host; the internet
 * host instead waits in CheckForHostStarted. Both host routes end in BeginHostMatch2, which resets
 * or keeps session data, picks the starting floor and turns on player adding one frame later. To
 * join, the per-platform press methods store the chosen match, PressedJoinMatch checks the name,
 * version and password, PressedJoinMatch2 calls the right NetworkManagerExtra join, and the
 * connect coroutines lead to BeginJoinMatch2. Browser listings are built into matchesGo and
 * matchHelpers, then sorted and placed by the filter and region controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class MenuGUI : MonoBehaviour
{
	/// <summary>
	/// Sets the resume flag before the shared start path so that PressedStartLANHostButton2 loads
	/// the saved game; every failed check below clears it again.
	/// </summary>
	public void PressedResumeLANHostButton()
	{
		this.resumingMultGame = true;
		this.PressedStartLANHostButton();
	}

	public void PressedStartLANHostButton()
	{
		// Choosing the "ResumeSavedGame" LAN level setting also resumes, even when the plain start
		// button was pressed.
		if (this.levelSettingLAN == "ResumeSavedGame")
		{
			this.resumingMultGame = true;
		}
		string text = GameObject.Find("LANPlayerNameField").GetComponent<InputField>().text;
		string text2 = GameObject.Find("LANHostPortField").GetComponent<InputField>().text;
		// Checks run in order (name over 20 characters, blank name, blank port), and the first
		// failure plays the refusal sound, shows its notification and stops; a 21-character name
		// shows PlayerNameTooLong even when the port is also blank.
		if (text.Length > 20)
		{
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
			this.notificationType = "PlayerNameTooLong";
			this.OpenNotification();
			this.resumingMultGame = false;
		}
		else if (text.Length == 0)
		{
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
			this.notificationType = "PlayerNameBlank";
			this.OpenNotification();
			this.resumingMultGame = false;
		}
		else if (text2.Length == 0)
		{
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
			this.notificationType = "PortBlank";
			this.OpenNotification();
			this.resumingMultGame = false;
		}
		else
		{
			// Run as a coroutine because on console the save load has to be waited for over
			// several frames.
			base.StartCoroutine(this.PressedStartLANHostButton2(text, text2));
		}
	}

	/// <summary>
	/// The resume branch must finish before the match is set up, because BeginHostMatch2 keeps the
	/// loaded level and session data only while restoringGame is set.
	/// </summary>
	private IEnumerator PressedStartLANHostButton2(string myHostPlayerName, string myHostPort)
	{
		if (this.resumingMultGame)
		{
			// restoringGame is what BeginHostMatch2 reads to skip clearing session data, the level
			// counters and the character data.
			this.gc.sessionDataBig.restoringGame = true;
			this.gc.saveGame.Load(false, true);
			this.blackScreen.GetComponent<CanvasGroup>().blocksRaycasts = true;
			this.gc.sessionDataBig.generatingFloorText = string.Empty;
			// Only the console build is waited on frame by frame; elsewhere the load is treated as
			// done once Load returns, and loadedGame is cleared either way so the next load can be
			// waited for again.
			if (this.gc.consoleVersion)
			{
				while (!this.gc.saveGame.loadedGame)
				{
					yield return null;
				}
			}
			this.gc.saveGame.loadedGame = false;
			this.blackScreen.GetComponent<CanvasGroup>().blocksRaycasts = false;
			this.gc.sessionDataBig.nextLevelType = "Normal";
			// gotData is set so the loaded data counts as present before IncreaseLevel runs with a
			// Normal level type.
			this.gc.sessionData.gotData = true;
			this.gc.loadLevel.IncreaseLevel();
		}
		this.gc.sessionDataBig.multPlayerName = myHostPlayerName;
		this.gc.sessionDataBig.multGameType = "LAN";
		// LAN games always set passwordProtection, for the host here and for the client in
		// PressedStartLANClientButton.
		this.gc.sessionDataBig.passwordProtection = true;
		this.gc.networkManagerExtra.networkPort = int.Parse(myHostPort);
		this.gc.sessionDataBig.multLANPlayerName = myHostPlayerName;
		this.gc.sessionDataBig.multLANLevelSetting = this.levelSettingLAN;
		this.gc.sessionDataBig.multHostPort = myHostPort;
		// Saves the settings after the name, level setting and port are stored in sessionDataBig,
		// so these values are written with them.
		this.gc.saveLoad.SaveSettings();
		// The menus close and the match is set up before StartHost is called.
		this.BeginLANHostMatch();
		this.gc.networkManagerExtra.StartHost();
		yield break;
	}

	/// <summary>
	/// Internet host wait: polls once per frame until the network server is active and, when NAT
	/// traversal is on, until the facilitator check is done; it then opens the match. It has no
	/// time limit.
	/// </summary>
	public IEnumerator CheckForHostStarted()
	{
		Debug.Log("WAITING FOR SERVER ACTIVE");
		while (!NetworkServer.active)
		{
			yield return null;
		}
		// Restores the chosen game speed once the server is running.
		this.gc.mainTimeScale = this.gc.selectedTimeScale;
		Debug.Log("WAITING FOR FACILITOR");
		if (this.gc.networkManagerExtra.usingNATTraversal)
		{
			while (!this.gc.networkManagerExtra.checkedFacilitator)
			{
				yield return null;
			}
			Debug.Log("STOP WAITING FOR FACILITATOR");
			// Cleared after use so the next session waits for its own facilitator check.
			this.gc.networkManagerExtra.checkedFacilitator = false;
		}
		this.BeginHostMatch();
		yield break;
	}

	/// <summary>
	/// Internet host route, which also closes the connecting panel and the host menu before the
	/// shared setup.
	/// </summary>
	public void BeginHostMatch()
	{
		this.CloseConnecting();
		this.CloseMultiplayerHost();
		this.CloseMultiplayerMenu();
		this.CloseGameStartMenu();
		this.CloseMainMenu();
		this.BeginHostMatch2();
	}

	/// <summary>
	/// LAN host route, which closes only the LAN menu; no connecting panel is opened on this route.
	/// </summary>
	public void BeginLANHostMatch()
	{
		this.CloseMultiplayerLAN();
		this.CloseMultiplayerMenu();
		this.CloseGameStartMenu();
		this.CloseMainMenu();
		this.BeginHostMatch2();
	}

	/// <summary>
	/// Shared setup for both host routes. The loading tip starts at 1 of 8 before
	/// IncreaseLoadAmount runs.
	/// </summary>
	public void BeginHostMatch2()
	{
		this.onMenu = false;
		this.titleScreen = false;
		this.gc.multiplayerMode = true;
		this.gc.sessionDataBig.multiplayerMode = true;
		this.gc.proTip.gameObject.SetActive(true);
		ProTip proTip = this.gc.proTip;
		string name = this.gc.nameDB.GetName("StartingGame", "Interface");
		proTip.myText.text = name;
		this.gc.sessionDataBig.generatingFloorText = name;
		this.gc.proTip.loadTotal = 8f;
		this.gc.proTip.loadAmount = 1f;
		Debug.Log("25%");
		this.gc.proTip.IncreaseLoadAmount();
		this.gc.proTip.SetupEscText();
		// Makes the resume button usable and sets its text fully opaque, keeping the text's red,
		// green and blue values.
		this.resumeGame.GetComponent<Button>().interactable = true;
		Color color = this.resumeGame.transform.Find("Text").GetComponent<Text>().color;
		this.resumeGame.transform.Find("Text").GetComponent<Text>().color = new Color(color.r, color.g, color.b, 1f);
		this.resumeGame.SetActive(true);
		// A fresh game clears session and NPC data and the used chunks, then starts at level 1 and
		// invalidates the saved game; a restored game keeps all of these.
		if (!this.gc.sessionDataBig.restoringGame)
		{
			this.gc.sessionData.ClearData();
			this.gc.sessionData.ClearNPCData();
			this.gc.sessionData.gotData = false;
			this.gc.sessionData.usedChunks.Clear();
		}
		if (!this.gc.sessionDataBig.restoringGame)
		{
			this.gc.sessionDataBig.curLevel = 1;
			Debug.Log("CURLEVEL_1: " + this.gc.sessionDataBig.curLevel);
			this.gc.sessionDataBig.curLevelEndless = 1;
			this.gc.saveGame.Invalidate(true);
		}
		this.gc.sessionDataBig.startedGame = true;
		this.gc.SetControllersAndLighting();
		// The floor comes from levelSettingHost for internet games and from levelSettingLAN for
		// LAN games. This chain runs even when restoring. HomeBase gives level 0; floor n gives
		// level 3n-2, so Floor2 gives 4 and Floor5 gives 13. Any other setting keeps the level set
		// above.
		if ((this.levelSettingHost == "HomeBase" && this.gc.sessionDataBig.multGameType == "Internet") || (this.levelSettingLAN == "HomeBase" && this.gc.sessionDataBig.multGameType == "LAN"))
		{
			// HomeBase sets the level type and level 0 but leaves curLevelEndless and
			// comingFromElevator unchanged.
			this.gc.levelType = "HomeBase";
			this.gc.sessionDataBig.curLevel = 0;
			Debug.Log("CURLEVEL_2: " + this.gc.sessionDataBig.curLevel);
		}
		else if ((this.levelSettingHost == "Floor2" && this.gc.sessionDataBig.multGameType == "Internet") || (this.levelSettingLAN == "Floor2" && this.gc.sessionDataBig.multGameType == "LAN"))
		{
			this.gc.sessionDataBig.curLevel = 4;
			Debug.Log("CURLEVEL_2: " + this.gc.sessionDataBig.curLevel);
			this.gc.sessionDataBig.curLevelEndless = 4;
			// The later floors set both level counters and mark the start as arriving by elevator.
			this.gc.sessionDataBig.comingFromElevator = true;
		}
		else if ((this.levelSettingHost == "Floor3" && this.gc.sessionDataBig.multGameType == "Internet") || (this.levelSettingLAN == "Floor3" && this.gc.sessionDataBig.multGameType == "LAN"))
		{
			this.gc.sessionDataBig.curLevel = 7;
			Debug.Log("CURLEVEL_15: " + this.gc.sessionDataBig.curLevel);
			this.gc.sessionDataBig.curLevelEndless = 7;
			this.gc.sessionDataBig.comingFromElevator = true;
		}
		else if ((this.levelSettingHost == "Floor4" && this.gc.sessionDataBig.multGameType == "Internet") || (this.levelSettingLAN == "Floor4" && this.gc.sessionDataBig.multGameType == "LAN"))
		{
			this.gc.sessionDataBig.curLevel = 10;
			Debug.Log("CURLEVEL_16: " + this.gc.sessionDataBig.curLevel);
			this.gc.sessionDataBig.curLevelEndless = 10;
			this.gc.sessionDataBig.comingFromElevator = true;
		}
		else if ((this.levelSettingHost == "Floor5" && this.gc.sessionDataBig.multGameType == "Internet") || (this.levelSettingLAN == "Floor5" && this.gc.sessionDataBig.multGameType == "LAN"))
		{
			this.gc.sessionDataBig.curLevel = 13;
			Debug.Log("CURLEVEL_17: " + this.gc.sessionDataBig.curLevel);
			this.gc.sessionDataBig.curLevelEndless = 13;
			this.gc.sessionDataBig.comingFromElevator = true;
		}
		this.gc.sessionDataBig.coopMode = this.coopMode;
		this.gc.sessionDataBig.fourPlayerMode = this.fourPlayerMode;
		if (!this.gc.sessionDataBig.restoringGame)
		{
			this.gc.sessionDataBig.newCharacter = string.Empty;
			this.gc.sessionDataBig.newCharacter2 = string.Empty;
			this.gc.sessionDataBig.customData1 = null;
			this.gc.sessionDataBig.customData2 = null;
			this.gc.sessionDataBig.customData3 = null;
			this.gc.sessionDataBig.customData4 = null;
		}
		// Empties every next-character slot and marks every color as available, so a new match
		// starts with no earlier picks.
		for (int i = 0; i < this.gc.networkManagerExtra.nextCharacter.Count; i++)
		{
			this.gc.networkManagerExtra.nextCharacter[i] = string.Empty;
		}
		for (int j = 0; j < this.gc.networkManagerExtra.colorsAvailable.Count; j++)
		{
			this.gc.networkManagerExtra.colorsAvailable[j] = true;
		}
		Debug.Log("STARTING MATCH ");
		this.gc.networkManagerExtra.gameObject.SetActive(true);
		this.gc.sessionDataBig.startedFirstGame = true;
		this.transform.Find("SettingsButton").GetComponent<MenuButtonHelper>().SetupText();
		this.transform.Find("ReadThisButton").GetComponent<MenuButtonHelper>().SetupText();
		// The nugget slot and mutator list are shown only in the full, non-demo build.
		if (!this.gc.freeVersion && !this.gc.demoMode)
		{
			this.nuggetSlot.SetActive(true);
			this.mutatorList.gameObject.SetActive(true);
		}
		this.gc.SetVersionText();
		// canAddPlayer is turned on one frame after the setup above.
		this.gc.StartCoroutine(this.BeginHostMatch3());
	}

	/// <summary>
	/// Yields one frame so that players can be added only after BeginHostMatch2's changes have been
	/// in place for a frame.
	/// </summary>
	private IEnumerator BeginHostMatch3()
	{
		yield return null;
		this.gc.networkManagerExtra.canAddPlayer = true;
		yield break;
	}

	public void CreateMatchFailed(string failReason)
	{
		// Closes the connecting panel and shows CreateMatchFailed; failReason does not change the
		// message.
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
		this.CloseConnecting();
		this.notificationType = "CreateMatchFailed";
		this.OpenNotification();
	}

	/// <summary>
	/// Matchmaker route: a public match drops any password, so PressedJoinMatch joins straight away
	/// without asking for one.
	/// </summary>
	public void PressedJoinMatchUnet(MatchInfoSnapshot myMatch, string myMatchPassword, string myMatchVersion)
	{
		string text = this.multiplayerJoinContent.transform.Find("ClientPlayerNameButton").transform.Find("ClientPlayerNameField").GetComponent<InputField>().text;
		this.myCurrentMatch = myMatch;
		if (!myMatch.isPrivate)
		{
			myMatchPassword = string.Empty;
		}
		// Keeps the current menu selection in previousCurSelected before the join starts.
		this.previousCurSelected = this.curSelected;
		this.PressedJoinMatch(myMatchPassword, myMatchVersion);
	}

	/// <summary>
	/// Steam route: the lobby id is stored for PressedJoinMatch2 and for the retries in
	/// JoinMatchFailed, and the password is passed on as given.
	/// </summary>
	public void PressedJoinMatchSteam(CSteamID myMatch, string myMatchPassword, string myMatchVersion)
	{
		string text = this.multiplayerJoinContent.transform.Find("ClientPlayerNameButton").transform.Find("ClientPlayerNameField").GetComponent<InputField>().text;
		this.myCurrentMatchSteam = myMatch;
		this.previousCurSelected = this.curSelected;
		this.PressedJoinMatch(myMatchPassword, myMatchVersion);
	}

	/// <summary>
	/// Console route: the lobby is stored by its number, which PressedJoinMatch2 and
	/// JoinMatchFailed pass to JoinMatchConsole.
	/// </summary>
	public void PressedJoinMatchConsole(int myMatch, string myMatchPassword, string myMatchVersion)
	{
		string text = this.multiplayerJoinContent.transform.Find("ClientPlayerNameButton").transform.Find("ClientPlayerNameField").GetComponent<InputField>().text;
		this.myCurrentMatchConsole = myMatch;
		this.previousCurSelected = this.curSelected;
		this.PressedJoinMatch(myMatchPassword, myMatchVersion);
	}

	/// <summary>
	/// Common join step for all three routes. The typed name is checked only when the build is
	/// neither Steam nor console, because those builds take the name from the platform further
	/// down.
	/// </summary>
	public void PressedJoinMatch(string myMatchPassword, string myMatchVersion)
	{
		string text = this.multiplayerJoinContent.transform.Find("ClientPlayerNameButton").transform.Find("ClientPlayerNameField").GetComponent<InputField>().text;
		this.myCurrentPassword = myMatchPassword;
		if (!this.gc.sessionDataBig.usingSteam && !this.gc.consoleVersion)
		{
			// Checks run in this order: over 20 characters, blank, a forbidden character, then a
			// reserved name fragment; the first failure shows its notice and the join stops.
			if (text.Length > 20)
			{
				this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
				this.notificationType = "PlayerNameTooLong";
				this.OpenNotification();
				return;
			}
			if (text.Length == 0)
			{
				this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
				this.notificationType = "PlayerNameBlank";
				this.OpenNotification();
				return;
			}
			// '^' is the field separator in matchmaker match names, which ListMatches splits on;
			// '|' and ':' are refused as well.
			if (text.Contains("^") || text.Contains("|") || text.Contains(":"))
			{
				this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
				this.notificationType = "NamesCantContainChar";
				this.OpenNotification();
				return;
			}
			// The match ignores case because of ToLower; devCheat lets these names through.
			if ((text.ToLower().Contains("studiodev") || text.ToLower().Contains("leaddev")) && !this.devCheat)
			{
				this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
				this.notificationType = "NiceTry";
				this.OpenNotification();
				return;
			}
		}
		// The match version has to equal this game's version exactly; otherwise DifferentVersions
		// is shown and nothing is joined.
		if (this.gc.version != myMatchVersion)
		{
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
			this.notificationType = "DifferentVersions";
			this.OpenNotification();
		}
		else
		{
			if (this.gc.consoleVersion)
			{
				text = this.gc.consoleFunctions.GetUserName();
			}
			else if (this.gc.sessionDataBig.usingSteam)
			{
				text = SteamFriends.GetPersonaName();
			}
			this.gc.sessionDataBig.multPlayerName = text;
			this.gc.sessionDataBig.multGameType = "Internet";
			// The password here is the listing's stored value, which PressedSubmitPasswordButton
			// compares with the hash of the typed text. A non-empty value opens the password
			// entry; an empty one joins at once with no password.
			if (myMatchPassword != string.Empty)
			{
				this.gc.sessionDataBig.passwordProtection = true;
				this.OpenPasswordEntry();
			}
			else
			{
				this.gc.sessionDataBig.passwordProtection = false;
				this.PressedJoinMatch2(string.Empty);
			}
		}
	}

	public void PressedSubmitPasswordButton()
	{
		string text = GameObject.Find("PasswordEntryField").GetComponent<InputField>().text;
		this.gc.sessionDataBig.quitToMainMenuReason = string.Empty;
		// On a match, myCurrentPassword changes from the hash to the plain text, which
		// JoinMatchFailed sends again on a retry. A wrong password closes the entry and shows
		// PasswordIncorrect.
		if (NetworkManagerExtra.PasswordHash(text) == this.myCurrentPassword)
		{
			this.myCurrentPassword = text;
			this.PressedJoinMatch2(text);
		}
		else
		{
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
			this.ClosePasswordEntry();
			this.notificationType = "PasswordIncorrect";
			this.OpenNotification();
		}
	}

	/// <summary>
	/// LAN client: checks run in order (name over 20, blank name, blank port, blank address); the
	/// character and reserved-name checks of PressedJoinMatch are not applied here.
	/// </summary>
	public void PressedStartLANClientButton()
	{
		string text = GameObject.Find("LANPlayerNameField").GetComponent<InputField>().text;
		string text2 = GameObject.Find("LANClientPortField").GetComponent<InputField>().text;
		string text3 = GameObject.Find("LANClientAddressField").GetComponent<InputField>().text;
		if (text.Length > 20)
		{
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
			this.notificationType = "PlayerNameTooLong";
			this.OpenNotification();
		}
		else if (text.Length == 0)
		{
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
			this.notificationType = "PlayerNameBlank";
			this.OpenNotification();
		}
		else if (text2.Length == 0)
		{
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
			this.notificationType = "PortBlank";
			this.OpenNotification();
		}
		else if (text3.Length == 0)
		{
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
			this.notificationType = "IPAddressBlank";
			this.OpenNotification();
		}
		else
		{
			this.gc.sessionDataBig.multPlayerName = text;
			this.gc.sessionDataBig.multGameType = "LAN";
			this.gc.sessionDataBig.passwordProtection = true;
			this.gc.networkManagerExtra.networkAddress = text3;
			this.gc.networkManagerExtra.networkPort = int.Parse(text2);
			this.gc.sessionDataBig.multLANPlayerName = text;
			this.gc.sessionDataBig.multIPAddress = text3;
			this.gc.sessionDataBig.multClientPort = text2;
			this.gc.saveLoad.SaveSettings();
			// A connecting type of "Client" tells PressedCancelConnectingButton to stop the
			// client, and the stored coroutine lets it stop the wait too. The wait starts before
			// StartClient is called.
			this.currentConnectingType = "Client";
			this.OpenConnecting();
			this.checkForLANConnectCoroutine = base.StartCoroutine(this.CheckForLANConnect());
			this.gc.networkManagerExtra.StartClient();
		}
	}

	/// <summary>
	/// Polls once per frame until the client is connected, then opens the LAN game. It has no time
	/// limit and runs until it connects or is stopped by cancel.
	/// </summary>
	public IEnumerator CheckForLANConnect()
	{
		while (!this.gc.networkManagerExtra.IsClientConnected())
		{
			yield return null;
		}
		this.BeginLANJoinMatch();
		yield break;
	}

	/// <summary>
	/// Internet client wait: the same connect poll, followed by the facilitator wait when NAT
	/// traversal is on, before BeginJoinMatch runs.
	/// </summary>
	public IEnumerator CheckForInternetConnect()
	{
		Debug.Log("WAITING FOR CLIENT CONNECT");
		while (!this.gc.networkManagerExtra.IsClientConnected())
		{
			yield return null;
		}
		this.gc.mainTimeScale = this.gc.selectedTimeScale;
		if (this.gc.networkManagerExtra.usingNATTraversal)
		{
			Debug.Log("WAITING FOR FACILITOR");
			while (!this.gc.networkManagerExtra.checkedFacilitator)
			{
				yield return null;
			}
			Debug.Log("STOP WAITING FOR FACILITATOR");
			this.gc.networkManagerExtra.checkedFacilitator = false;
		}
		this.BeginJoinMatch();
		yield break;
	}

	/// <summary>
	/// The connect wait starts only when NAT traversal is on; otherwise only the connecting panel
	/// opens. The join call is picked by build, checking console first, then Steam, then the
	/// matchmaker.
	/// </summary>
	public void PressedJoinMatch2(string myPassword)
	{
		this.ClosePasswordEntry();
		this.currentConnectingType = "Client";
		if (this.gc.networkManagerExtra.usingNATTraversal)
		{
			this.OpenConnecting();
			base.StartCoroutine(this.CheckForInternetConnect());
		}
		else
		{
			this.OpenConnecting();
		}
		if (this.gc.consoleVersion)
		{
			this.gc.networkManagerExtra.JoinMatchConsole(this.myCurrentMatchConsole, myPassword);
		}
		else if (this.gc.sessionDataBig.usingSteam)
		{
			this.gc.networkManagerExtra.JoinMatchSteam(this.myCurrentMatchSteam, myPassword);
		}
		else
		{
			this.gc.networkManagerExtra.JoinMatch(this.myCurrentMatch, myPassword);
		}
	}

	/// <summary>
	/// Internet join route, which closes the connecting panel and the join browser before the
	/// shared client setup.
	/// </summary>
	public void BeginJoinMatch()
	{
		this.CloseConnecting();
		this.CloseMultiplayerJoin();
		this.CloseMultiplayerMenu();
		this.CloseGameStartMenu();
		this.CloseMainMenu();
		this.BeginJoinMatch2();
	}

	/// <summary>
	/// LAN join route, which closes the LAN menu instead of the join browser.
	/// </summary>
	public void BeginLANJoinMatch()
	{
		this.CloseConnecting();
		this.CloseMultiplayerLAN();
		this.CloseMultiplayerMenu();
		this.CloseGameStartMenu();
		this.CloseMainMenu();
		this.BeginJoinMatch2();
	}

	/// <summary>
	/// Shared client setup. Unlike the host setup, it always clears session data and character
	/// data, starts at level 1 and ignores the level settings.
	/// </summary>
	public void BeginJoinMatch2()
	{
		this.onMenu = false;
		this.titleScreen = false;
		this.gc.multiplayerMode = true;
		this.gc.sessionDataBig.multiplayerMode = true;
		this.gc.proTip.gameObject.SetActive(true);
		ProTip proTip = this.gc.proTip;
		string name = this.gc.nameDB.GetName("WaitingForHost", "Interface");
		proTip.myText.text = name;
		this.gc.sessionDataBig.generatingFloorText = name;
		this.gc.proTip.loadTotal = 8f;
		this.gc.proTip.loadAmount = 1f;
		Debug.Log("25%");
		this.gc.proTip.IncreaseLoadAmount();
		this.gc.proTip.SetupEscText();
		this.resumeGame.GetComponent<Button>().interactable = true;
		Color color = this.resumeGame.transform.Find("Text").GetComponent<Text>().color;
		this.resumeGame.transform.Find("Text").GetComponent<Text>().color = new Color(color.r, color.g, color.b, 1f);
		this.resumeGame.SetActive(true);
		this.gc.sessionData.ClearData();
		this.gc.sessionData.ClearNPCData();
		this.gc.sessionData.gotData = false;
		this.gc.sessionData.usedChunks.Clear();
		this.gc.clientRestoringCharacter = false;
		// An onlineClientSaveValid of 2 marks the client as restoring its character; any other
		// value creates a fresh client save.
		if (this.onlineClientSaveValid == 2)
		{
			this.gc.clientRestoringCharacter = true;
		}
		else
		{
			this.gc.saveGame.CreateSavedGameClient();
		}
		this.gc.sessionDataBig.curLevel = 1;
		Debug.Log("CURLEVEL_3: " + this.gc.sessionDataBig.curLevel);
		this.gc.sessionDataBig.curLevelEndless = 1;
		this.gc.sessionDataBig.startedGame = true;
		this.gc.SetControllersAndLighting();
		this.gc.sessionDataBig.coopMode = this.coopMode;
		this.gc.sessionDataBig.fourPlayerMode = this.fourPlayerMode;
		this.gc.sessionDataBig.newCharacter = string.Empty;
		this.gc.sessionDataBig.newCharacter2 = string.Empty;
		this.gc.sessionDataBig.customData1 = null;
		this.gc.sessionDataBig.customData2 = null;
		this.gc.sessionDataBig.customData3 = null;
		this.gc.sessionDataBig.customData4 = null;
		for (int i = 0; i < this.gc.networkManagerExtra.nextCharacter.Count; i++)
		{
			this.gc.networkManagerExtra.nextCharacter[i] = string.Empty;
		}
		for (int j = 0; j < this.gc.networkManagerExtra.colorsAvailable.Count; j++)
		{
			this.gc.networkManagerExtra.colorsAvailable[j] = true;
		}
		// myCurrentMatch is set only on the matchmaker route, so other joins log no match name.
		if (this.myCurrentMatch == null)
		{
			Debug.Log("JOINING MATCH");
		}
		else
		{
			Debug.Log("JOINING MATCH " + this.myCurrentMatch.name);
		}
		this.gc.networkManagerExtra.gameObject.SetActive(true);
		this.gc.sessionDataBig.startedFirstGame = true;
		// serverPlayer is set to false here, on the client side.
		this.gc.serverPlayer = false;
		this.transform.Find("SettingsButton").GetComponent<MenuButtonHelper>().SetupText();
		this.transform.Find("ReadThisButton").GetComponent<MenuButtonHelper>().SetupText();
		if (!this.gc.freeVersion && !this.gc.demoMode)
		{
			this.nuggetSlot.SetActive(true);
			this.mutatorList.gameObject.SetActive(true);
		}
		this.gc.SetVersionText();
	}

	/// <summary>
	/// The retry applies only to Steam and console builds. Each failure raises tryAnotherRegion to
	/// 1, 2 or 3, picks the matching matchmaking host and joins the same lobby again with the
	/// stored password. On the fourth failure the count is already 3, so the notice is shown and
	/// the count resets to 0. Other builds fail on the first try.
	/// </summary>
	public void JoinMatchFailed(string failReason)
	{
		Debug.Log("JoinMatchFailed " + failReason);
		if (this.tryAnotherRegion < 3 && (this.gc.sessionDataBig.usingSteam || this.gc.consoleVersion))
		{
			this.tryAnotherRegion++;
			string text = string.Empty;
			if (this.tryAnotherRegion == 1)
			{
				text = "us1-mm.unet.unity3d.com";
			}
			else if (this.tryAnotherRegion == 2)
			{
				text = "eu1-mm.unet.unity3d.com";
			}
			else if (this.tryAnotherRegion == 3)
			{
				text = "ap1-mm.unet.unity3d.com";
			}
			Debug.Log("Retrying connect on " + text);
			this.gc.networkManagerExtra.SetMatchHost(text, this.gc.networkManagerExtra.matchPort, true);
			if (this.gc.consoleVersion)
			{
				this.gc.networkManagerExtra.JoinMatchConsole(this.myCurrentMatchConsole, this.myCurrentPassword);
			}
			else
			{
				this.gc.networkManagerExtra.JoinMatchSteam(this.myCurrentMatchSteam, this.myCurrentPassword);
			}
		}
		else
		{
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CantDo");
			this.CloseConnecting();
			this.notificationType = "JoinMatchFailed";
			// A failReason containing "match is already full" shows ServerFull instead of the
			// general JoinMatchFailed notice.
			if (failReason.Contains("match is already full"))
			{
				this.notificationType = "ServerFull";
			}
			this.OpenNotification();
			this.tryAnotherRegion = 0;
		}
	}

	/// <summary>
	/// Works by connecting type. "Host" stops the host, the host wait, multiplayer mode and
	/// startingGame. "Client" stops the client and both stored connect waits. Both types then stop
	/// the NAT helper and quit to the main menu with a reason that names the route. Any other type
	/// only closes the panel.
	/// </summary>
	public void PressedCancelConnectingButton()
	{
		this.CloseConnecting();
		if (this.currentConnectingType == "Host")
		{
			this.gc.networkManagerExtra.StopHost();
			if (this.checkForHostStartedCoroutine != null)
			{
				base.StopCoroutine(this.checkForHostStartedCoroutine);
			}
			this.gc.multiplayerMode = false;
			this.startingGame = false;
			// Stops the NAT helper's coroutines, punchthrough listening, port forwarding and
			// punching, so nothing keeps running after the quit.
			this.gc.networkManagerExtra.natHelper.StopAllCoroutines();
			this.gc.networkManagerExtra.natHelper.StopListeningForPunchthrough();
			this.gc.networkManagerExtra.natHelper.stopPortForwarding();
			this.gc.networkManagerExtra.natHelper.StopPunchingThrough();
			this.gc.loadLevel.QuitToMainMenu("CancelFromCharacterSelectMultHost");
		}
		else if (this.currentConnectingType == "Client")
		{
			this.gc.networkManagerExtra.StopClient();
			if (this.checkForLANConnectCoroutine != null)
			{
				base.StopCoroutine(this.checkForLANConnectCoroutine);
			}
			if (this.checkForInternetConnectCoroutine != null)
			{
				base.StopCoroutine(this.checkForInternetConnectCoroutine);
			}
			this.gc.networkManagerExtra.natHelper.StopAllCoroutines();
			this.gc.networkManagerExtra.natHelper.StopListeningForPunchthrough();
			this.gc.networkManagerExtra.natHelper.stopPortForwarding();
			this.gc.networkManagerExtra.natHelper.StopPunchingThrough();
			if (this.gc.sessionDataBig.multGameType == "LAN")
			{
				this.gc.loadLevel.QuitToMainMenu("CancelFromCharacterSelectMultLAN");
			}
			else
			{
				this.gc.loadLevel.QuitToMainMenu("CancelFromCharacterSelectMultJoin");
			}
		}
	}

	public void PressedRefreshMatches()
	{
		this.RefreshMatches();
	}

	/// <summary>
	/// Empties the game browser and asks for the matches again; they come back through ListMatches
	/// (matchmaker), ListIndividualMatchSteam (a Steam lobby at a time) or
	/// ListIndividualMatchConsole (a console lobby at a time).
	/// </summary>
	public void RefreshMatches()
	{
		this.ClearMatchListings();
		this.gameBrowserMessage.text = string.Empty;
		// true resets the scrollbar to the top once the emptied list has settled.
		base.StartCoroutine(this.SetGameListingScrolling(true));
		this.gc.networkManagerExtra.ListMatches();
	}

	/// <summary>
	/// The matchmaker's list. A match hosted by this game is named "game^host^version^password hash^"
	/// (see PressedStartHostMatch2); others are left out, as Steam lobbies without a version are.
	/// </summary>
	public void ListMatches(List<MatchInfoSnapshot> matches)
	{
		// A list that comes back after the browser closed is dropped.
		if (!this.multiplayerJoin.activeSelf)
		{
			return;
		}
		this.ClearMatchListings();
		foreach (MatchInfoSnapshot match in matches)
		{
			// For example, "MyGame^HostA^v2^^" splits into five parts: name "MyGame", host
			// "HostA", version "v2" and an empty password. Names with fewer than four parts or an
			// empty version are skipped.
			string[] nameParts = match.name.Split('^');
			if (nameParts.Length < 4 || nameParts[2] == string.Empty)
			{
				continue;
			}
			// The listing number is matchesGo.Count, so rows are numbered 0, 1, 2 in list order.
			// Matchmaker listings have no level name and no mutators.
			MenuButtonHelper menuButtonHelper = this.AddMatchListing(this.matchesGo.Count, nameParts[0], nameParts[1], nameParts[2], nameParts[3], match.currentSize, match.maxSize, string.Empty, new List<string>());
			menuButtonHelper.myMatch = match;
		}
		// NoGamesFound is shown when no match was kept, including when some matches came back but
		// all were skipped.
		if (this.matchesGo.Count == 0)
		{
			this.gameBrowserMessage.text = this.gc.nameDB.GetName("NoGamesFound", "Interface");
		}
		else
		{
			this.gameBrowserMessage.text = string.Empty;
		}
		this.PlaceMatchListings();
	}

	public void ListMatchesFailed(string failReason)
	{
		// A failed list is dropped when the browser is closed; otherwise it empties the browser
		// and shows NoGamesFound, the same as an empty list.
		if (!this.multiplayerJoin.activeSelf)
		{
			return;
		}
		this.ClearMatchListings();
		this.gameBrowserMessage.text = this.gc.nameDB.GetName("NoGamesFound", "Interface");
		this.PlaceMatchListings();
	}

	/// <summary>
	/// A Steam lobby whose data has come (NetworkManagerExtra.OnGetLobbyInfo); matchNum is its place
	/// in the lobbies found. The keys are the ones NetworkManagerExtra.CreatedLobby sets.
	/// </summary>
	public void ListIndividualMatchSteam(CSteamID myLobby, int matchNum)
	{
		if (!this.multiplayerJoin.activeSelf)
		{
			return;
		}
		// All three mutator keys are read; empty ones are left out by AddMatchListing.
		List<string> mutators = new List<string>();
		mutators.Add(SteamMatchmaking.GetLobbyData(myLobby, "mutator1"));
		mutators.Add(SteamMatchmaking.GetLobbyData(myLobby, "mutator2"));
		mutators.Add(SteamMatchmaking.GetLobbyData(myLobby, "mutator3"));
		// The player counts come from LobbyNumber, so a missing or non-numeric value shows as 0.
		MenuButtonHelper menuButtonHelper = this.AddMatchListing(matchNum, SteamMatchmaking.GetLobbyData(myLobby, "name"), SteamMatchmaking.GetLobbyData(myLobby, "hostName"), SteamMatchmaking.GetLobbyData(myLobby, "version"), SteamMatchmaking.GetLobbyData(myLobby, "password"), this.LobbyNumber(SteamMatchmaking.GetLobbyData(myLobby, "curPlayers")), this.LobbyNumber(SteamMatchmaking.GetLobbyData(myLobby, "maxPlayers")), SteamMatchmaking.GetLobbyData(myLobby, "levelName"), mutators);
		menuButtonHelper.myMatchSteam = myLobby;
		// Each lobby is placed as soon as its data arrives, so the list is sorted again on each
		// arrival.
		this.PlaceMatchListings();
	}

	/// <summary>
	/// A console lobby found by ConsoleFunctions.RequestLobbyList, by its number there; the same keys
	/// as a Steam lobby.
	/// </summary>
	public void ListIndividualMatchConsole(int lobbyNum)
	{
		if (!this.multiplayerJoin.activeSelf)
		{
			return;
		}
		// Reads the same keys through ConsoleFunctions.GetLobbyData. The lobby number is both the
		// row number and the stored match.
		ConsoleFunctions consoleFunctions = this.gc.consoleFunctions;
		List<string> mutators = new List<string>();
		mutators.Add(consoleFunctions.GetLobbyData(lobbyNum, "mutator1"));
		mutators.Add(consoleFunctions.GetLobbyData(lobbyNum, "mutator2"));
		mutators.Add(consoleFunctions.GetLobbyData(lobbyNum, "mutator3"));
		MenuButtonHelper menuButtonHelper = this.AddMatchListing(lobbyNum, consoleFunctions.GetLobbyData(lobbyNum, "name"), consoleFunctions.GetLobbyData(lobbyNum, "hostName"), consoleFunctions.GetLobbyData(lobbyNum, "version"), consoleFunctions.GetLobbyData(lobbyNum, "password"), this.LobbyNumber(consoleFunctions.GetLobbyData(lobbyNum, "curPlayers")), this.LobbyNumber(consoleFunctions.GetLobbyData(lobbyNum, "maxPlayers")), consoleFunctions.GetLobbyData(lobbyNum, "levelName"), mutators);
		menuButtonHelper.myMatchConsole = lobbyNum;
		this.PlaceMatchListings();
	}

	/// <summary>
	/// int.TryParse sets num to 0 when parsing fails, so an empty or missing value gives 0 and
	/// never throws.
	/// </summary>
	private int LobbyNumber(string lobbyValue)
	{
		int num = 0;
		int.TryParse(lobbyValue, out num);
		return num;
	}

	/// <summary>
	/// Makes a listing from gameListingPrefab in the browser. The listing's children show the match
	/// under the filter headings' names: GameName, HostName, NumPlayers ("1/4"), LevelName,
	/// Mutators and VersionNum texts, and PasswordProtected, shown when the match has a password.
	/// Its MenuButtonHelper keeps what the filters sort by and joins the match when pressed.
	/// </summary>
	private MenuButtonHelper AddMatchListing(int matchNum, string matchName, string hostName, string matchVersion, string matchPassword, int curPlayers, int maxPlayers, string levelName, List<string> mutators)
	{
		GameObject listing = UnityEngine.Object.Instantiate<GameObject>(this.gameListingPrefab, this.gameBrowserContent.transform);
		// The name SelectDown and SelectUp know browser rows by.
		listing.name = "GameListing" + matchNum;
		// A null password becomes empty, so the PasswordProtected marker is hidden and
		// PressedJoinMatch sees no password.
		if (matchPassword == null)
		{
			matchPassword = string.Empty;
		}
		string mutatorsText = string.Empty;
		int numMutators = 0;
		// Joins the display names of the non-empty mutators with ", ", using the nameDB "Unlock"
		// category, and counts only those. For example, ["A", "", "B"] gives "name of A, name of
		// B" and a count of 2.
		foreach (string mutator in mutators)
		{
			if (mutator == null || mutator == string.Empty)
			{
				continue;
			}
			if (numMutators > 0)
			{
				mutatorsText += ", ";
			}
			mutatorsText += this.gc.nameDB.GetName(mutator, "Unlock");
			numMutators++;
		}
		MenuButtonHelper component = listing.GetComponent<MenuButtonHelper>();
		component.matchName = matchName;
		component.hostName = hostName;
		component.matchVersion = matchVersion;
		component.matchPassword = matchPassword;
		component.numPlayers = curPlayers;
		component.levelName = levelName;
		component.numMutators = numMutators;
		this.SetMatchListingText(listing, "GameName", matchName);
		this.SetMatchListingText(listing, "HostName", hostName);
		this.SetMatchListingText(listing, "NumPlayers", curPlayers + "/" + maxPlayers);
		this.SetMatchListingText(listing, "LevelName", levelName);
		this.SetMatchListingText(listing, "Mutators", mutatorsText);
		this.SetMatchListingText(listing, "VersionNum", matchVersion);
		listing.transform.Find("PasswordProtected").gameObject.SetActive(matchPassword != string.Empty);
		// matchesGo holds the objects for ClearMatchListings; matchHelpers holds the order used
		// for sorting and placement.
		this.matchesGo.Add(listing);
		this.matchHelpers.Add(component);
		return component;
	}

	private void SetMatchListingText(GameObject listing, string textName, string myText)
	{
		Text component = listing.transform.Find(textName).GetComponent<Text>();
		component.text = myText;
		// Swaps the font when gc.changeFont is set, so listings match the rest of the text.
		if (this.gc.changeFont)
		{
			this.gc.SetFont(component);
		}
	}

	/// <summary>
	/// Puts the listings in the current filter's order as a newly chosen filter orders them (see
	/// FilterMatches: ascending, most first for players, level and mutators), one row of 60 under
	/// the other.
	/// </summary>
	private void PlaceMatchListings()
	{
		// Sorts only when a filter is set, and reverses for the three filters that show the
		// largest first. It does not read justFilteredReverse, so a toggled order from
		// FilterMatches goes back to the default direction when the list is placed again.
		if (this.multFilter != "None" && this.multFilter != string.Empty && this.multFilter != null)
		{
			this.matchHelpers.Sort();
			if (this.multFilter == "NumPlayers" || this.multFilter == "LevelName" || this.multFilter == "Mutators")
			{
				this.matchHelpers.Reverse();
			}
		}
		int num = 0;
		foreach (MenuButtonHelper menuButtonHelper in this.matchHelpers)
		{
			// Row y is index × -60 plus matchListingYOffset, with x fixed at -20; with an offset
			// of 0 the third row (index 2) sits at y = -120.
			menuButtonHelper.transform.localPosition = new Vector2(-20f, (float)(num * -60 + this.matchListingYOffset));
			num++;
		}
		base.StartCoroutine(this.SetGameListingScrolling(false));
	}

	private void ClearMatchListings()
	{
		foreach (GameObject listing in this.matchesGo)
		{
			// A selected listing that is about to be destroyed hands the selection to the refresh
			// button, so curSelected never refers to a destroyed object.
			if (this.curSelected != null && this.curSelected.gameObject == listing)
			{
				this.curSelected = this.multiplayerJoinContent.transform.Find("RefreshGamesButton").GetComponent<Selectable>();
			}
			UnityEngine.Object.Destroy(listing);
		}
		this.matchesGo.Clear();
		this.matchHelpers.Clear();
	}

	/// <summary>
	/// Fits the browser's content to its rows (60 each) and makes its scrollbar the one the mouse
	/// wheel and SelectDown move (5 rows show at once); toTop puts it back at the top. It waits a
	/// frame so that listings made or removed this frame have taken their places.
	/// </summary>
	public IEnumerator SetGameListingScrolling(bool toTop)
	{
		yield return null;
		// The content height is 60 per row; seven listings give a height of 420.
		this.gameBrowserContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, (float)this.matchHelpers.Count * 60f);
		// The scrollbar is taken only while the join browser is open.
		if (this.multiplayerJoin.activeSelf)
		{
			this.curScrollBar = this.gameBrowser.transform.Find("Scrollbar").GetComponent<Scrollbar>();
			if (toTop)
			{
				this.curScrollBar.value = 1f;
			}
		}
		yield break;
	}

	/// <summary>
	/// The free build uses ClosestRegion, US, EU and AP; the full build uses Far, Worldwide and
	/// Close. Any other value, including null, leaves the label unchanged.
	/// </summary>
	public void SetRegionText()
	{
		Text component = this.multiplayerJoinContent.transform.Find("RegionButton").transform.Find("Text2").GetComponent<Text>();
		if (this.gc.freeVersion)
		{
			string a = this.matchRegion;
			if (a != null)
			{
				if (!(a == "ClosestRegion"))
				{
					if (!(a == "US"))
					{
						if (!(a == "EU"))
						{
							if (a == "AP")
							{
								component.text = "AP";
							}
						}
						else
						{
							component.text = "EU";
						}
					}
					else
					{
						component.text = "US";
					}
				}
				else
				{
					component.text = this.gc.nameDB.GetName("ClosestRegion", "Interface");
				}
			}
		}
		else
		{
			string a2 = this.matchRegion;
			if (a2 != null)
			{
				if (!(a2 == "Far"))
				{
					if (!(a2 == "Worldwide"))
					{
						if (a2 == "Close")
						{
							component.text = this.gc.nameDB.GetName("RegionClose", "Interface");
						}
					}
					else
					{
						component.text = this.gc.nameDB.GetName("RegionWorldwide", "Interface");
					}
				}
				else
				{
					component.text = this.gc.nameDB.GetName("RegionFar", "Interface");
				}
			}
		}
	}

	/// <summary>
	/// Free-build order: ClosestRegion, US, EU, AP, then back to ClosestRegion. Full-build order:
	/// Far, Worldwide, Close, then back to Far. A value from the other build's set matches no
	/// branch and stays as it is, and it is still stored and saved.
	/// </summary>
	public void PressedIncreaseRegion()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.freeVersion)
		{
			if (this.matchRegion == "ClosestRegion")
			{
				this.matchRegion = "US";
			}
			else if (this.matchRegion == "US")
			{
				this.matchRegion = "EU";
			}
			else if (this.matchRegion == "EU")
			{
				this.matchRegion = "AP";
			}
			else if (this.matchRegion == "AP")
			{
				this.matchRegion = "ClosestRegion";
			}
		}
		else if (this.matchRegion == "Far")
		{
			this.matchRegion = "Worldwide";
		}
		else if (this.matchRegion == "Worldwide")
		{
			this.matchRegion = "Close";
		}
		else if (this.matchRegion == "Close")
		{
			this.matchRegion = "Far";
		}
		this.gc.sessionDataBig.regionSetting = this.matchRegion;
		this.SetRegionText();
		this.gc.saveLoad.SaveSettings();
	}

	/// <summary>
	/// Steps through the same cycles in the opposite order: AP comes before ClosestRegion, and
	/// Close comes before Far.
	/// </summary>
	public void PressedDecreaseRegion()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.freeVersion)
		{
			if (this.matchRegion == "ClosestRegion")
			{
				this.matchRegion = "AP";
			}
			else if (this.matchRegion == "AP")
			{
				this.matchRegion = "EU";
			}
			else if (this.matchRegion == "EU")
			{
				this.matchRegion = "US";
			}
			else if (this.matchRegion == "US")
			{
				this.matchRegion = "ClosestRegion";
			}
		}
		else if (this.matchRegion == "Far")
		{
			this.matchRegion = "Close";
		}
		else if (this.matchRegion == "Worldwide")
		{
			this.matchRegion = "Far";
		}
		else if (this.matchRegion == "Close")
		{
			this.matchRegion = "Worldwide";
		}
		this.gc.sessionDataBig.regionSetting = this.matchRegion;
		this.SetRegionText();
		this.gc.saveLoad.SaveSettings();
	}

	/// <summary>
	/// An empty or null filter becomes "None". "None" and "Mutators" use their own interface names;
	/// every other filter uses its name plus "Heading". The method then re-sorts the list, stores
	/// the filter and saves the settings.
	/// </summary>
	public void SetFilterText()
	{
		Text component = this.multiplayerJoinContent.transform.Find("FilterButton").transform.Find("Text2").GetComponent<Text>();
		if (this.multFilter == string.Empty || this.multFilter == null)
		{
			this.multFilter = "None";
		}
		if (this.multFilter == "None" || this.multFilter == "Mutators")
		{
			component.text = this.gc.nameDB.GetName(this.multFilter, "Interface");
		}
		else
		{
			component.text = this.gc.nameDB.GetName(this.multFilter + "Heading", "Interface");
		}
		this.FilterMatches();
		this.gc.sessionDataBig.multFilter = this.multFilter;
		this.gc.saveLoad.SaveSettings();
	}

	/// <summary>
	/// A newly chosen filter sorts ascending, but NumPlayers, LevelName and Mutators are reversed
	/// to put the largest first. When the same filter is applied again, the direction alternates.
	/// For NumPlayers, the first repeat keeps ascending order and sets the flag, and the next
	/// repeat reverses it and clears the flag. Other filters reverse on the first repeat and go
	/// back on the next.
	/// </summary>
	public void FilterMatches()
	{
		if (this.multFilter != "None")
		{
			this.matchHelpers.Sort();
		}
		if (this.multFilter == "NumPlayers" || this.multFilter == "LevelName" || this.multFilter == "Mutators")
		{
			if (this.multFilter != this.prevMultFilter)
			{
				this.matchHelpers.Reverse();
			}
			else if (!this.justFilteredReverse)
			{
				this.justFilteredReverse = true;
			}
			else
			{
				this.justFilteredReverse = false;
				this.matchHelpers.Reverse();
			}
		}
		else if (this.multFilter == this.prevMultFilter)
		{
			if (!this.justFilteredReverse)
			{
				this.matchHelpers.Reverse();
				this.justFilteredReverse = true;
			}
			else
			{
				this.justFilteredReverse = false;
			}
		}
		// Places the rows the same way as PlaceMatchListings, 60 apart starting at
		// matchListingYOffset.
		int num = 0;
		foreach (MenuButtonHelper menuButtonHelper in this.matchHelpers)
		{
			menuButtonHelper.transform.localPosition = new Vector2(-20f, (float)(num * -60 + this.matchListingYOffset));
			num++;
		}
		base.StartCoroutine(this.SetGameListingScrolling(false));
	}

	public void PressedIncreaseFilter()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		// Stores the previous filter and clears the reverse flag, so FilterMatches treats the new
		// filter as newly chosen.
		this.prevMultFilter = this.multFilter;
		this.justFilteredReverse = false;
		// Order: None, PasswordProtected, NumPlayers, GameName, HostName, LevelName, Mutators,
		// VersionNum, then back to None. Empty and null count as None.
		if (this.multFilter == "None" || this.multFilter == string.Empty || this.multFilter == null)
		{
			this.multFilter = "PasswordProtected";
		}
		else if (this.multFilter == "PasswordProtected")
		{
			this.multFilter = "NumPlayers";
		}
		else if (this.multFilter == "NumPlayers")
		{
			this.multFilter = "GameName";
		}
		else if (this.multFilter == "GameName")
		{
			this.multFilter = "HostName";
		}
		else if (this.multFilter == "HostName")
		{
			this.multFilter = "LevelName";
		}
		else if (this.multFilter == "LevelName")
		{
			this.multFilter = "Mutators";
		}
		else if (this.multFilter == "Mutators")
		{
			this.multFilter = "VersionNum";
		}
		else if (this.multFilter == "VersionNum")
		{
			this.multFilter = "None";
		}
		this.SetFilterText();
	}

	public void PressedDecreaseFilter()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		this.prevMultFilter = this.multFilter;
		this.justFilteredReverse = false;
		// Steps through the same cycle backwards: from None to VersionNum, and from
		// PasswordProtected back to None.
		if (this.multFilter == "None" || this.multFilter == string.Empty || this.multFilter == null)
		{
			this.multFilter = "VersionNum";
		}
		else if (this.multFilter == "PasswordProtected")
		{
			this.multFilter = "None";
		}
		else if (this.multFilter == "NumPlayers")
		{
			this.multFilter = "PasswordProtected";
		}
		else if (this.multFilter == "GameName")
		{
			this.multFilter = "NumPlayers";
		}
		else if (this.multFilter == "HostName")
		{
			this.multFilter = "GameName";
		}
		else if (this.multFilter == "LevelName")
		{
			this.multFilter = "HostName";
		}
		else if (this.multFilter == "Mutators")
		{
			this.multFilter = "LevelName";
		}
		else if (this.multFilter == "VersionNum")
		{
			this.multFilter = "Mutators";
		}
		this.SetFilterText();
	}
}
