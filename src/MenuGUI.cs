using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InControl;
using Rewired;
using Steamworks;
using Open.Nat;
#if !UNITY_SWITCH
using TwitchChatter;
#endif
using SonySavedGames;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.Networking.Match;
using Rewired.UI.ControlMapper;
using UnityEngine.Networking.Types;
using SimpleJSON;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
#if UNITY_PS4
using TutoPS4;
#endif

public partial class MenuGUI : MonoBehaviour 
{
    GameController gc;

    public bool onMenu;
    public bool titleScreen;
    public GameObject startNewGame;
    public GameObject readThis;
    public GameObject feedbackInfo;
    public GameObject characterSelect;
    public GameObject blackScreen;

    public GameObject gameStartMenu;
    public GameObject gameStartMenuContent;
    public GameObject dailyRunScreen;
    public GameObject dailyRunScreenContent;
    public GameObject multiplayerMenu;
    public GameObject multiplayerMenuContent;
    public GameObject multiplayerHost;
    public GameObject multiplayerHostContent;
    public GameObject multiplayerJoin;
    public GameObject multiplayerJoinContent;
    public GameObject multiplayerLAN;
    public GameObject multiplayerLANContent;
    public GameObject multiplayerSettings;
    public GameObject multiplayerSettingsContent;
    public GameObject settings;
    public GameObject settingsContent;
    public GameObject settingsGraphics;
    public GameObject settingsGraphicsContent;
    public GameObject settingsAudio;
    public GameObject settingsAudioContent;
    public GameObject settingsGameplay;
    public GameObject settingsGameplayContent;
    public GameObject settingsLanguages;
    public GameObject settingsLanguagesContent;
    public GameObject settingsTwitch;
    public GameObject settingsTwitchContent;
    public GameObject yesNoScreen;
    public GameObject notification;
    public GameObject multBetaNotification;
    public GameObject passwordEntry;
    public GameObject connecting;
    public GameObject twitchSignIn;
    public GameObject firstSaveNotification;
    public GameObject firstControllerSelect;
    public GameObject firstGraphicsSelect;
    public GameObject firstLanguageSelect;
    public GameObject firstUserSelect;
    public GameObject controlSetup;
    public GameObject controlSetupContent;
    public GameObject controlSetupOld;
    public GameObject screenBlocker;
    public Transform scrollHelperS;
    public Transform scrollHelperN;
    public ControlMapper controlMapper;
    public ControlMapper controlMapper2;
    public Transform controlMapperCanvas;
    public Transform controlMapper2Canvas;
    public GameObject feedbackFormGo;
    public FeedbackForm feedbackForm;
    public MailingList mailingList;
    public GameObject websiteCTA;
    public GameObject websiteCTABeta;
    public GameObject steamButton;
    public GameObject soundtrackButton;
    public GameObject creditsTitle;
    public GameObject creditsTitle2;
    public GameObject creditsTitle3;
    public GameObject creditsTitle4;
    public GameObject creditsTitle5;
    public GameObject copyrightText;
    public GameObject devlogCTA;
    public GameObject veltaToLogo;
    public GameObject resumeGame;
    public GameObject followButtons;
    public Text instructionText;
    public Scrollbar curScrollBar;
    public float curNumChoices;
    public GameObject gameBrowser;
    public GameObject gameBrowserContent;
    public Text gameBrowserMessage;
    public GameObject gameListingPrefab;
    public GameObject nuggetSlot;
    public Text mutatorList;
    public CanvasGroup blackScreenCanvasGroup;

    public Transform mainInstructionText;
    public Text mainInstructionText1;
    public Text mainInstructionText2;
    public Text mainInstructionText3;
    public Image mainInstructionTextImage1;
    public Image mainInstructionTextImage2;
    public Image mainInstructionTextImage3;
    public Text controllerSelectText1;
    public Text controllerSelectText2;
    public Text characterSelectText1;
    public Text characterSelectText2;
    public Text lightingSelectText;

    public string player1Controller = "Keyboard";
    string player2Controller = "None";
    bool coopMode;
    public List<GameObject> matchesGo = new List<GameObject>();
    public List<MenuButtonHelper> matchHelpers = new List<MenuButtonHelper>();
    int matchListingYOffset = -30;
    bool fourPlayerMode;
    string lightingType = "Full";
    string matchRegion = "ClosestRegion";
    public string multFilter = "None";
    public string prevMultFilter = "None";
    public int playerLimitSetting = 4;
    public string levelSettingHost = "NewGame";
    public string levelSettingLAN = "NewGame";
    string newCharacter;
    string newCharacter2;
    public List<string> resolutionList = new List<string>();
    public int musicVol = 100;
    public int SFXVol = 100;
    int playerNum = 1;

    public bool endedGame;
    public bool demoOver;
    public bool firstStartup;
    public bool onFirstUserSelect;
    public string yesNoType;
    public string notificationType;
    public bool controlMapperWasJustOpen;
    public bool controlMapperJustClosed;
    public bool controlMapperWasJustOpen2;
    public bool controlMapperJustClosed2;
    public bool controlMapperWindowWasJustOpen;
    public bool controlMapper2WindowWasJustOpen;
    public bool genericJustClosed;
    public float previousTimeScale = 0;
    public bool startingGame;
    public bool canResumeSavedGame;
    public bool canResumeSavedMultGame;
    protected Callback<GamepadTextInputDismissed_t> gamepadTextInputDismissed;
    bool devCheat;
    public int offlineSaveValid;
    public int onlineHostSaveValid;
    public int onlineClientSaveValid;
    bool forNow = false;
    bool awoken = false;

    public bool accessingVirtualKeyboard;
    public string virtualKeyboardType;

    string dailyRunSeed;
    string dailyRunCharacter;
    string dailyRunMutator;
    string dailyRunMutator2;
    string dailyRunMutator3;
    int dailyRunMutatorCount;
    string dailyRunDate;
    private Coroutine dailyRunClockCoroutine;
    bool findingExternalIP;
    bool translatedControlMapper;
    bool translatedControlMapper2;
    string charSelectType;

    public Selectable previousCurSelected;
    bool dontRevertResolution;
    private Coroutine resolutionRevertCountdownCoroutine;

    private bool resumingMultGame;
    private MatchInfoSnapshot myCurrentMatch;
    private string myCurrentPassword;

    private CSteamID myCurrentMatchSteam;
    private int myCurrentMatchConsole;
    private int tryAnotherRegion;
    string currentConnectingType;

    public Coroutine checkForHostStartedCoroutine;
    public Coroutine checkForLANConnectCoroutine;
    public Coroutine checkForInternetConnectCoroutine;

    public bool justFilteredReverse;
    private int resolutionWidth;
    private int resolutionHeight;
    Resolution[] resolutions;
    Resolution myResolution;
    int resNum;

    public bool fullScreen;
    public int startingSaveSlotSetting;
    public int saveSlotSetting;
    public bool stoppedModifyingTwitchField;
    public bool changingKey;
    bool justChangedControllerType;
    bool okWithNoSplitScreen;
    int splitScreenPromptNumPlayers = 2;
    public string previousUserName;
    bool changingUserMidGame;

    public Selectable curSelected;
    public Selectable prevSelected;
}
