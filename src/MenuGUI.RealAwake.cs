/*
 * RealAwake runs a one-time setup of the menu. It first looks up child panels, their scroll-view
 * "Content" containers and individual widgets by hierarchy name and stores them in fields. It then
 * shows, hides and moves those widgets according to flags read from the shared GameController:
 * demo, free, beta, Chinese, console and Xbox builds, and whether this menu is the title screen.
 * The lookups must come before the layout passes, because the passes read the fields the lookups
 * fill. The layout passes also depend on each other: most of them add fixed offsets to the
 * positions left by earlier passes, so their order and the single-run guard decide where each
 * widget ends up.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.UI;
using UnityEngine.Audio;
using Pathfinding.Ionic.Zip;
using UnityEngine.SceneManagement;
using InControl;
using UnityEngine.EventSystems;
using Rewired.UI.ControlMapper;
using Rewired.Integration.UnityUI;
using Rewired;

public partial class MenuGUI : MonoBehaviour
{
	public void RealAwake()
	{
		// Guard so the method runs at most once. Most of the layout below adds offsets to the
		// current positions, so a second run would shift every widget a second time.
		if (awoken)
		{
			return;
		}
		awoken = true;
		// The later checks read their build flags from this shared controller, so it has to be
		// cached before any of them run.
		gc = GameController.gameController;
		if (titleScreen && gc.demoMode)
		{
			// The demo coroutine is started on the controller rather than on this menu, so it runs
			// under the controller's object.
			gc.StartCoroutine(StartDemoInitial());
		}
		forNow = false;
		// Transform.Find returns null when no child has the name, and reading .gameObject from
		// that null throws. Each name here must therefore exist as a direct child, or as the exact
		// nested path shown.
		startNewGame = transform.Find("StartNewGame").gameObject;
		readThis = transform.Find("ReadThis").gameObject;
		feedbackInfo = transform.Find("FeedbackInfo").gameObject;
		settings = transform.Find("Settings").gameObject;
		settingsContent = settings.transform.Find("ScrollView").transform.Find("Content").gameObject;
		// Panels that exist only in full builds are looked up only outside demo mode, so a demo
		// hierarchy without them does not throw. Code further down touches these fields only
		// inside branches that also exclude demo mode.
		if (!gc.demoMode)
		{
			gameStartMenu = transform.Find("GameStartMenu").gameObject;
			gameStartMenuContent = gameStartMenu.transform.Find("ScrollView").transform.Find("Content").gameObject;
			dailyRunScreen = transform.Find("DailyRunScreen").gameObject;
			dailyRunScreenContent = dailyRunScreen.transform.Find("ScrollView").transform.Find("Content").gameObject;
			multiplayerMenu = transform.Find("MultiplayerMenu").gameObject;
			multiplayerMenuContent = multiplayerMenu.transform.Find("ScrollView").transform.Find("Content").gameObject;
			multiplayerHost = transform.Find("MultiplayerHost").gameObject;
			multiplayerHostContent = multiplayerHost.transform.Find("ScrollView").transform.Find("Content").gameObject;
			multiplayerJoin = transform.Find("MultiplayerJoin").gameObject;
			multiplayerJoinContent = multiplayerJoin.transform.Find("ScrollView").transform.Find("Content").gameObject;
			multiplayerLAN = transform.Find("MultiplayerLAN").gameObject;
			multiplayerLANContent = multiplayerLAN.transform.Find("ScrollView").transform.Find("Content").gameObject;
			multiplayerSettings = transform.Find("MultiplayerSettings").gameObject;
			multiplayerSettingsContent = multiplayerSettings.transform.Find("ScrollView").transform.Find("Content").gameObject;
			gameBrowser = multiplayerJoinContent.transform.Find("GameBrowser").gameObject;
			gameBrowserContent = gameBrowser.transform.Find("ScrollView").transform.Find("Content").gameObject;
			gameBrowserMessage = gameBrowser.transform.Find("GameBrowserMessage").GetComponent<Text>();
			multBetaNotification = transform.Find("MultBetaNotification").gameObject;
			passwordEntry = transform.Find("PasswordEntry").gameObject;
			connecting = transform.Find("Connecting").gameObject;
			firstLanguageSelect = transform.Find("FirstLanguageSelect").gameObject;
			mailingList = transform.Find("MailingList").transform.Find("MailChimpBlob").GetComponent<MailingList>();
			twitchSignIn = transform.Find("TwitchSignIn").gameObject;
			firstGraphicsSelect = transform.Find("FirstGraphicsSelect").gameObject;
			firstUserSelect = transform.Find("FirstUserSelect").gameObject;
			nuggetSlot = transform.Find("NuggetSlot").gameObject;
			mutatorList = transform.Find("MutatorList").GetComponent<Text>();
			// These two helpers are resolved through gc.menuGUI, not through this transform, so
			// they come from whichever menu the controller holds.
			scrollHelperS = gc.menuGUI.transform.Find("ScrollHelperS").transform;
			scrollHelperN = gc.menuGUI.transform.Find("ScrollHelperN").transform;
		}
		settingsGraphics = transform.Find("SettingsGraphics").gameObject;
		settingsGraphicsContent = settingsGraphics.transform.Find("ScrollView").transform.Find("Content").gameObject;
		settingsAudio = transform.Find("SettingsAudio").gameObject;
		settingsAudioContent = settingsAudio.transform.Find("ScrollView").transform.Find("Content").gameObject;
		settingsGameplay = transform.Find("SettingsGameplay").gameObject;
		settingsGameplayContent = settingsGameplay.transform.Find("ScrollView").transform.Find("Content").gameObject;
		settingsLanguages = transform.Find("SettingsLanguages").gameObject;
		settingsLanguagesContent = settingsLanguages.transform.Find("ScrollView").transform.Find("Content").gameObject;
		settingsTwitch = transform.Find("SettingsTwitch").gameObject;
		settingsTwitchContent = settingsTwitch.transform.Find("ScrollView").transform.Find("Content").gameObject;
		yesNoScreen = transform.Find("YesNoScreen").gameObject;
		notification = transform.Find("Notification").gameObject;
		firstSaveNotification = transform.Find("FirstSaveNotification").gameObject;
		firstControllerSelect = transform.Find("FirstControllerSelect").gameObject;
		controlSetup = transform.Find("ControlSetup").gameObject;
		controlSetupContent = controlSetup.transform.Find("ScrollView").transform.Find("Content").gameObject;
		controlSetupOld = transform.Find("ControlSetup-Old").gameObject;
		screenBlocker = controlSetupOld.transform.Find("ScreenBlocker").gameObject;
		characterSelect = transform.Find("CharacterSelect").gameObject;
		blackScreen = transform.Find("BlackScreen").gameObject;
		blackScreenCanvasGroup = blackScreen.GetComponent<CanvasGroup>();
		feedbackFormGo = transform.Find("Feedback").gameObject;
		feedbackForm = transform.Find("Feedback").GetComponent<FeedbackForm>();
		if (!gc.demoMode)
		{
			// In full builds the mailing-list panel is switched off by hiding the parent of the
			// component found above.
			mailingList.transform.parent.gameObject.SetActive(false);
			websiteCTA = transform.Find("Website CTA").gameObject;
			websiteCTABeta = transform.Find("Website CTA Beta").gameObject;
			devlogCTA = transform.Find("Devlog CTA").gameObject;
			steamButton = transform.Find("SteamButton").gameObject;
			soundtrackButton = transform.Find("GetSoundtrack").gameObject;
			creditsTitle = transform.Find("CreditsTitle").gameObject;
			creditsTitle2 = transform.Find("Credits").transform.Find("CreditsTitle2").gameObject;
			creditsTitle3 = transform.Find("Credits").transform.Find("CreditsTitle3").gameObject;
			creditsTitle4 = transform.Find("Credits").transform.Find("CreditsTitle4").gameObject;
			creditsTitle5 = transform.Find("Credits").transform.Find("CreditsTitle5").gameObject;
			copyrightText = transform.Find("CopyrightText").gameObject;
			veltaToLogo = transform.Find("veltaToLogo").gameObject;
			followButtons = transform.Find("FollowButtons").gameObject;
			// Only the vertical position of the follow buttons changes, and it depends on the
			// free-version flag; the horizontal position is kept.
			if (gc.freeVersion)
			{
				followButtons.transform.localPosition = new Vector2(followButtons.transform.localPosition.x, -32f);
			}
			else
			{
				followButtons.transform.localPosition = new Vector2(followButtons.transform.localPosition.x, -99f);
			}
		}
		// This layout is for full, non-free builds: the promotional buttons and the first credits
		// title are hidden, and the extra credit titles are shown. devlogCTA is placed twice; its
		// final position is the second one.
		if (!gc.freeVersion && !gc.demoMode)
		{
			websiteCTA.SetActive(value: false);
			websiteCTABeta.SetActive(value: false);
			steamButton.SetActive(value: false);
			creditsTitle.SetActive(value: false);
			creditsTitle2.SetActive(value: true);
			creditsTitle3.SetActive(value: true);
			creditsTitle4.SetActive(value: true);
			creditsTitle5.SetActive(value: true);
			devlogCTA.transform.localPosition = new Vector2(devlogCTA.transform.localPosition.x, -157f);
			soundtrackButton.SetActive(value: false);
			soundtrackButton.transform.localPosition = new Vector2(657f, -200f);
			copyrightText.transform.localPosition = new Vector2(928f, copyrightText.transform.localPosition.y);
			veltaToLogo.transform.localPosition = new Vector2(634f, -362f);
			devlogCTA.transform.localPosition = new Vector2(-1312f, -157f);
			// The nugget slot and mutator list are turned on only when this menu is not the title
			// screen.
			if (!titleScreen)
			{
				nuggetSlot.SetActive(value: true);
				mutatorList.gameObject.SetActive(value: true);
			}
		}
		else if (!gc.demoMode)
		{
			soundtrackButton.transform.localPosition = new Vector2(soundtrackButton.transform.localPosition.x, -500f);
			creditsTitle2.SetActive(value: false);
			creditsTitle3.SetActive(value: false);
			creditsTitle4.SetActive(value: false);
			creditsTitle5.SetActive(value: false);
			// The beta call-to-action stays visible only when the beta-branch flag is set.
			if (!gc.betaBranch)
			{
				websiteCTABeta.SetActive(value: false);
			}
		}
		resumeGame = transform.Find("ResumeGame").gameObject;
		mainInstructionText = transform.Find("InstructionText").transform;
		mainInstructionText1 = mainInstructionText.Find("InstructionText1").GetComponent<Text>();
		mainInstructionText2 = mainInstructionText.Find("InstructionText2").GetComponent<Text>();
		mainInstructionText3 = mainInstructionText.Find("InstructionText3").GetComponent<Text>();
		mainInstructionTextImage1 = mainInstructionText.Find("InstructionTextImage1").GetComponent<Image>();
		mainInstructionTextImage2 = mainInstructionText.Find("InstructionTextImage2").GetComponent<Image>();
		mainInstructionTextImage3 = mainInstructionText.Find("InstructionTextImage3").GetComponent<Image>();
		// A session value replaces the field's current value only when it differs from
		// string.Empty. A null value also passes this test and would be copied in.
		if (gc.sessionDataBig.player1Controller != string.Empty)
		{
			player1Controller = gc.sessionDataBig.player1Controller;
		}
		if (gc.sessionDataBig.player2Controller != string.Empty)
		{
			player2Controller = gc.sessionDataBig.player2Controller;
		}
		if (gc.sessionDataBig.lightingType != string.Empty)
		{
			lightingType = gc.sessionDataBig.lightingType;
		}
		// In debug mode the saved volumes are not loaded, so musicVol and SFXVol keep the values
		// they already had.
		if (!gc.debugMode)
		{
			musicVol = gc.sessionDataBig.musicVolume;
			SFXVol = gc.sessionDataBig.SFXVolume;
		}
		// GameObject.Find searches the whole scene, and only active objects, not this menu's
		// hierarchy. The control mappers must therefore be active scene objects under these exact
		// names.
		controlMapper = GameObject.Find("ControlMapper").GetComponent<ControlMapper>();
		controlMapper2 = GameObject.Find("ControlMapper2").GetComponent<ControlMapper>();
		controlMapperCanvas = controlMapper.transform.Find("Canvas").transform;
		controlMapper2Canvas = controlMapper2.transform.Find("Canvas").transform;
		// SetupMenuText is called after the session controller and lighting values have been
		// copied into the fields.
		SetupMenuText();
		newCharacter = "Hobo";
		newCharacter2 = "Soldier";
		// Chinese builds hide the feedback, read-this and follow buttons, then close up the gaps
		// in the main column and in the settings lists.
		if (gc.chineseVersion)
		{
			transform.Find("GiveFeedback").gameObject.SetActive(value: false);
			if (titleScreen)
			{
				transform.Find("ReadThisButton").gameObject.SetActive(value: false);
			}
			transform.Find("FollowButtons").gameObject.SetActive(value: false);
			if (!gc.consoleVersion)
			{
				if (titleScreen)
				{
					// Only direct children are iterated. The Unity object-to-bool conversion is
					// true when the child has a MenuButtonHelper, so only those children move
					// down.
					foreach (Transform menuChild in transform)
					{
						if ((bool)menuChild.GetComponent<MenuButtonHelper>())
						{
							menuChild.transform.localPosition = new Vector2(menuChild.transform.localPosition.x, menuChild.transform.localPosition.y - 70f);
						}
					}
					// Quit is raised after the loop has lowered the helper buttons. If Quit has a
					// helper itself, its net move is 140 − 70 = +70.
					transform.Find("Quit").transform.localPosition = new Vector2(transform.Find("Quit").transform.localPosition.x, transform.Find("Quit").transform.localPosition.y + 140f);
					// The background image and edge frame are resized to fit the shorter column;
					// the frame stays 10 units larger in each dimension.
					transform.Find("MainButtons").Find("Image").GetComponent<RectTransform>().sizeDelta = new Vector2(500f, 355f);
					transform.Find("MainButtons").Find("PanelEdges").GetComponent<RectTransform>().sizeDelta = new Vector2(510f, 365f);
				}
				else
				{
					// On non-title menus the shift is half the title-screen amount: 35 down per
					// helper child and 68 up for Quit.
					foreach (Transform menuChild in transform)
					{
						if ((bool)menuChild.GetComponent<MenuButtonHelper>())
						{
							menuChild.transform.localPosition = new Vector2(menuChild.transform.localPosition.x, menuChild.transform.localPosition.y - 35f);
						}
					}
					transform.Find("Quit").transform.localPosition = new Vector2(transform.Find("Quit").transform.localPosition.x, transform.Find("Quit").transform.localPosition.y + 68f);
					transform.Find("MainButtons").Find("Image").GetComponent<RectTransform>().sizeDelta = new Vector2(500f, 425f);
					transform.Find("MainButtons").Find("PanelEdges").GetComponent<RectTransform>().sizeDelta = new Vector2(510f, 435f);
				}
			}
			settingsContent.transform.Find("TwitchButton").gameObject.SetActive(value: false);
			settingsContent.transform.Find("LanguagesButton").gameObject.SetActive(value: false);
			if (!gc.consoleVersion)
			{
				settingsContent.transform.Find("TwitchButton").gameObject.SetActive(value: false);
				settingsContent.transform.Find("LanguagesButton").gameObject.SetActive(value: false);
				// The Done button is raised by 160 before the loop lowers every helper child by
				// 80. If Done carries a helper, its net move is +80.
				settingsContent.transform.Find("DoneButtonSettings").transform.localPosition = new Vector2(settingsContent.transform.Find("DoneButtonSettings").transform.localPosition.x, settingsContent.transform.Find("DoneButtonSettings").transform.localPosition.y + 160f);
				foreach (Transform settingsChild in settingsContent.transform)
				{
					if ((bool)settingsChild.GetComponent<MenuButtonHelper>())
					{
						settingsChild.transform.localPosition = new Vector2(settingsChild.transform.localPosition.x, settingsChild.transform.localPosition.y - 80f);
					}
				}
			}
			settingsGameplayContent.transform.Find("BloodButton").gameObject.SetActive(value: false);
			if (!gc.consoleVersion)
			{
				// The flag is set before the helper check, so AlienFXButton itself and every later
				// helper sibling in child order move up by 80. Helper siblings before it stay
				// where they are.
				bool pastAlienFXButton = false;
				foreach (Transform gameplayChild in settingsGameplayContent.transform)
				{
					if (gameplayChild.name == "AlienFXButton")
					{
						pastAlienFXButton = true;
					}
					if (!(bool)gameplayChild.GetComponent<MenuButtonHelper>())
					{
						continue;
					}
					if (pastAlienFXButton)
					{
						gameplayChild.transform.localPosition = new Vector2(gameplayChild.transform.localPosition.x, gameplayChild.transform.localPosition.y + 80f);
					}
				}
			}
		}
		// Console builds hide the follow and Quit buttons and collapse the settings, gameplay,
		// control-setup, languages and daily-run screens. If the Chinese flag is also set, these
		// offsets add to the ones applied above.
		if (gc.consoleVersion)
		{
			transform.Find("FollowButtons").gameObject.SetActive(value: false);
			// The feedback button stays visible only on the Xbox title screen; every other console
			// case hides it.
			if (!gc.xboxVersion || !titleScreen)
			{
				transform.Find("GiveFeedback").gameObject.SetActive(value: false);
			}
			transform.Find("Quit").gameObject.SetActive(value: false);
			// The Xbox title screen uses the smaller 35-unit shift and the taller panel. All other
			// console menus use 70 and the shorter panel, which reverses the sizes the Chinese
			// pass uses.
			if (gc.xboxVersion && titleScreen)
			{
				foreach (Transform menuChild in transform)
				{
					if ((bool)menuChild.GetComponent<MenuButtonHelper>())
					{
						menuChild.transform.localPosition = new Vector2(menuChild.transform.localPosition.x, menuChild.transform.localPosition.y - 35f);
					}
				}
				transform.Find("MainButtons").Find("Image").GetComponent<RectTransform>().sizeDelta = new Vector2(500f, 425f);
				transform.Find("MainButtons").Find("PanelEdges").GetComponent<RectTransform>().sizeDelta = new Vector2(510f, 435f);
			}
			else
			{
				foreach (Transform menuChild in transform)
				{
					if ((bool)menuChild.GetComponent<MenuButtonHelper>())
					{
						menuChild.transform.localPosition = new Vector2(menuChild.transform.localPosition.x, menuChild.transform.localPosition.y - 70f);
					}
				}
				transform.Find("MainButtons").Find("Image").GetComponent<RectTransform>().sizeDelta = new Vector2(500f, 355f);
				transform.Find("MainButtons").Find("PanelEdges").GetComponent<RectTransform>().sizeDelta = new Vector2(510f, 365f);
			}
			settingsContent.transform.Find("GraphicsButton").gameObject.SetActive(value: false);
			settingsContent.transform.Find("TwitchButton").gameObject.SetActive(value: false);
			// Audio is raised by 80 and Languages by 160 to fill the gaps left by the hidden
			// Graphics and Twitch buttons. The loop below then lowers every helper child by 80, or
			// by 120 in Chinese builds. For a non-Chinese Audio button with a helper, the net move
			// is 80 − 80 = 0.
			settingsContent.transform.Find("AudioButton").transform.localPosition = new Vector2(settingsContent.transform.Find("AudioButton").transform.localPosition.x, settingsContent.transform.Find("AudioButton").transform.localPosition.y + 80f);
			settingsContent.transform.Find("LanguagesButton").transform.localPosition = new Vector2(settingsContent.transform.Find("LanguagesButton").transform.localPosition.x, settingsContent.transform.Find("LanguagesButton").transform.localPosition.y + 160f);
			if (gc.chineseVersion)
			{
				settingsContent.transform.Find("DoneButtonSettings").transform.localPosition = new Vector2(settingsContent.transform.Find("DoneButtonSettings").transform.localPosition.x, settingsContent.transform.Find("DoneButtonSettings").transform.localPosition.y + 240f);
			}
			else
			{
				settingsContent.transform.Find("DoneButtonSettings").transform.localPosition = new Vector2(settingsContent.transform.Find("DoneButtonSettings").transform.localPosition.x, settingsContent.transform.Find("DoneButtonSettings").transform.localPosition.y + 160f);
			}
			foreach (Transform settingsChild in settingsContent.transform)
			{
				if ((bool)settingsChild.GetComponent<MenuButtonHelper>())
				{
					if (gc.chineseVersion)
					{
						settingsChild.transform.localPosition = new Vector2(settingsChild.transform.localPosition.x, settingsChild.transform.localPosition.y - 120f);
					}
					else
					{
						settingsChild.transform.localPosition = new Vector2(settingsChild.transform.localPosition.x, settingsChild.transform.localPosition.y - 80f);
					}
				}
			}
			// AlienFXButton is hidden, and CoopCameraButton plus every later helper sibling in
			// child order moves up: by 80, or by 160 in Chinese builds. Siblings earlier in the
			// order do not move.
			settingsGameplayContent.transform.Find("AlienFXButton").gameObject.SetActive(value: false);
			bool pastCoopCameraButton = false;
			foreach (Transform gameplayChild in settingsGameplayContent.transform)
			{
				if (gameplayChild.name == "CoopCameraButton")
				{
					pastCoopCameraButton = true;
				}
				if (!(bool)gameplayChild.GetComponent<MenuButtonHelper>())
				{
					continue;
				}
				if (pastCoopCameraButton)
				{
					if (gc.chineseVersion)
					{
						gameplayChild.transform.localPosition = new Vector2(gameplayChild.transform.localPosition.x, gameplayChild.transform.localPosition.y + 160f);
					}
					else
					{
						gameplayChild.transform.localPosition = new Vector2(gameplayChild.transform.localPosition.x, gameplayChild.transform.localPosition.y + 80f);
					}
				}
			}
			// Eight control-setup rows are hidden here. The loop below then raises the remaining
			// rows according to how many hidden rows sit above them.
			controlSetupContent.transform.Find("ControllerTypeButton").gameObject.SetActive(value: false);
			controlSetupContent.transform.Find("ControlSetup2Button").gameObject.SetActive(value: false);
			controlSetupContent.transform.Find("TrackpadModeButton").gameObject.SetActive(value: false);
			controlSetupContent.transform.Find("CameraSpeedKeyboardButton").gameObject.SetActive(value: false);
			controlSetupContent.transform.Find("ButtonImagesG1Button").gameObject.SetActive(value: false);
			controlSetupContent.transform.Find("ButtonImagesG2Button").gameObject.SetActive(value: false);
			controlSetupContent.transform.Find("ButtonImagesG3Button").gameObject.SetActive(value: false);
			controlSetupContent.transform.Find("ButtonImagesG4Button").gameObject.SetActive(value: false);
			// shiftStep changes only when one of the named children is reached, and it keeps that
			// value for the siblings after it, so the result depends on child order. The raise is
			// 160 + 80 × shiftStep. For example, a helper child that follows CameraSpeedG1Button
			// (step 2) is raised 160 + 160 = 320. Children before ControlSetup3Button keep the
			// starting value 0 and are raised 160.
			int shiftStep = 0;
			foreach (Transform controlChild in controlSetupContent.transform)
			{
				if ((bool)controlChild.GetComponent<MenuButtonHelper>())
				{
					if (controlChild.name == "ControlSetup3Button")
					{
						shiftStep = 0;
					}
					else if (controlChild.name == "TrackpadModeButton")
					{
						shiftStep = 1;
					}
					else if (controlChild.name == "CameraSpeedG1Button")
					{
						shiftStep = 2;
					}
					else if (controlChild.name == "CameraSpeedG2Button")
					{
						shiftStep = 3;
					}
					else if (controlChild.name == "CameraSpeedG3Button")
					{
						shiftStep = 4;
					}
					else if (controlChild.name == "CameraSpeedG4Button")
					{
						shiftStep = 5;
					}
					else if (controlChild.name == "ResetDefaultsButtonControlSetup")
					{
						shiftStep = 6;
					}
					if (shiftStep == 0)
					{
						controlChild.transform.localPosition = new Vector2(controlChild.transform.localPosition.x, controlChild.transform.localPosition.y + 160f);
					}
					else if (shiftStep == 1)
					{
						controlChild.transform.localPosition = new Vector2(controlChild.transform.localPosition.x, controlChild.transform.localPosition.y + 240f);
					}
					else if (shiftStep == 2)
					{
						controlChild.transform.localPosition = new Vector2(controlChild.transform.localPosition.x, controlChild.transform.localPosition.y + 320f);
					}
					else if (shiftStep == 3)
					{
						controlChild.transform.localPosition = new Vector2(controlChild.transform.localPosition.x, controlChild.transform.localPosition.y + 400f);
					}
					else if (shiftStep == 4)
					{
						controlChild.transform.localPosition = new Vector2(controlChild.transform.localPosition.x, controlChild.transform.localPosition.y + 480f);
					}
					else if (shiftStep == 5)
					{
						controlChild.transform.localPosition = new Vector2(controlChild.transform.localPosition.x, controlChild.transform.localPosition.y + 560f);
					}
					else if (shiftStep == 6)
					{
						controlChild.transform.localPosition = new Vector2(controlChild.transform.localPosition.x, controlChild.transform.localPosition.y + 640f);
					}
				}
			}
			// The two fan-translation rows are hidden, and the languages Done button is raised by
			// 80 into the freed space.
			settingsLanguagesContent.transform.Find("FanTranslationsOnButton").gameObject.SetActive(value: false);
			settingsLanguagesContent.transform.Find("FanTranslationsInstructions").gameObject.SetActive(value: false);
			settingsLanguagesContent.transform.Find("DoneButtonLanguages").transform.localPosition = new Vector2(settingsLanguagesContent.transform.Find("DoneButtonLanguages").transform.localPosition.x, settingsLanguagesContent.transform.Find("DoneButtonLanguages").transform.localPosition.y + 80f);
			// The start button is lowered by 80, and the leaderboard button is hidden. This uses
			// dailyRunScreenContent, which is only assigned outside demo mode.
			dailyRunScreenContent.transform.Find("StartDailyRunButton").transform.localPosition = new Vector2(dailyRunScreenContent.transform.Find("StartDailyRunButton").transform.localPosition.x, dailyRunScreenContent.transform.Find("StartDailyRunButton").transform.localPosition.y - 80f);
			dailyRunScreenContent.transform.Find("DailyRunLeaderboardsButton").gameObject.SetActive(value: false);
		}
		// The logo switches to its Chinese variant in two places: the child object in this menu,
		// and the sprite of the AnimatedLogo image on mainGUI. The sprite is taken from that
		// component's logoChinese field.
		if (gc.chineseVersion)
		{
			transform.Find("GameLogo").transform.Find("LogoSprite").gameObject.SetActive(value: false);
			transform.Find("GameLogo").transform.Find("LogoChinese").gameObject.SetActive(value: true);
			gc.mainGUI.transform.Find("AnimatedLogo").GetComponent<Image>().sprite = gc.mainGUI.transform.Find("AnimatedLogo").GetComponent<AnimatedLogo>().logoChinese;
		}
	}
}
