/*
 * Holds one long-lived object of per-session settings, unlock lists, loadouts and character looks
 * that other code reads and writes directly. Setup is split: Unity's Awake only destroys extra
 * copies once the static instance is set, and the first RealAwake call sets that instance, keeps
 * it across scene loads and creates its arrays and lists. Until RealAwake has run, most
 * collections are null, so ClearLoadouts and RetrieveInitialStats depend on it.
 * RetrieveInitialStats copies either a custom character's data or the per-player look arrays onto
 * a player agent, and GetSaveSlotText turns saveSlot into a name prefix.
 */
using System.Collections.Generic;
using UnityEngine;

public class SessionDataBig : MonoBehaviour {

    /// <summary>
    /// The shared instance; it is assigned only in RealAwake, by the first object to call it while
    /// it is still null.
    /// </summary>
    public static SessionDataBig sessionDataBig;
    /// <summary>
    /// Set to true by every RealAwake call, including on an object that does not become the shared
    /// instance.
    /// </summary>
    public bool loaded;

    /// <summary>
    /// Becomes true only through Store.
    /// </summary>
    public bool gotData;
    public bool setupFirstTime;
    public int checkedNewBuild;
    public string checkedNewBuildBeta;
    public string latestDevlog;


    public bool startedGame;
    public bool passwordProtection;
    public bool passedAttract;
    public bool coopMode;
    public bool fourPlayerMode;
    public bool threePlayer;
    public bool musicOn;
    public int curLevel;
    public int curLevelEndless;
    public List<string> proTips;
    public List<string> earlyProTips;
    public bool finishedEarlyProTips;
    public List<string> musicTracks;
    /// <summary>
    /// Created at declaration, unlike most collections here, so it exists even before RealAwake
    /// runs.
    /// </summary>
    public Dictionary<string, AudioClip> musicTrackDic = new Dictionary<string, AudioClip>();
    public int demoMusicTrack;
    public string newCharacter;
    public string newCharacter2;
    public string newCharacter3;
    public string newCharacter4;

    public bool loadedDialogue;
    public List<DialogueType> dialogueTypes;

    //Character Stats
    public SaveCharacterData customData1;
    public SaveCharacterData customData2;
    public SaveCharacterData customData3;
    public SaveCharacterData customData4;

    /// <summary>
    /// Per-player look data indexed by player number (1 to 4 in RetrieveInitialStats); RealAwake
    /// and ResetCharacterLooks size each array to 10.
    /// </summary>
    public string[] hairType;
    public string[] hairColor;
    public string[] facialHairColor;
    public string[] facialHairType;
    public string[] skinColor;
    public Color32[] hairColor32;
    public Color32[] facialHairColor32;
    public Color32[] skinColor32;

    /// <summary>
    /// Two-dimensional look tables sized [4, 50] in RealAwake and ResetCharSelect; the two bool
    /// arrays below are one-dimensional with 50 entries.
    /// </summary>
    public string[,] CSskinColor;
    public string[,] CShairColor;
    public string[,] CSfacialHairColor;
    public Color32[,] CSskinColor32;
    public Color32[,] CShairColor32;
    public Color32[,] CSfacialHairColor32;
    public string[,] CShairType;
    public string[,] CSfacialHairType;
    public bool[] CSarmorBehindHair;
    public bool[] CScantShowHair;

    public string player1Controller;
    public string player2Controller;
    public string lightingType;
    public int musicVolume;
    public int SFXVolume;
    public string gameLanguage;
    public bool screenShakeDisabled;
    public bool freezeFramesDisabled;
    public bool damageNumbersDisabled;
    public bool objectGlowDisabled;
    public bool autoSortInventory;
    public string autoAim;
    public bool pvp;
    public bool slowMotionMenus;
    public bool slowMotionCinematic;
    public bool autoEquipWeapons;
    public bool bloodEnabled;
    public bool alienFXEnabled;
    public string splitScreenMode;
    public string splitScreenModeFourPlayer;
    public bool vSyncEnabled;
    public int monitorNum;
    public float cameraSpeedKeyboard;
    public float cameraSpeedG1;
    public float cameraSpeedG2;
    public float cameraSpeedG3;
    public float cameraSpeedG4;
    public int vibrationG1;
    public int vibrationG2;
    public int vibrationG3;
    public int vibrationG4;
    public string buttonImagesG1;
    public string buttonImagesG2;
    public string buttonImagesG3;
    public string buttonImagesG4;
    public bool swapMouseButtons;
    public int resNum;
    public bool fullScreen;
    public string minimapSetting;
    public bool twitchOn;
    public string twitchName;
    public string twitchChannel;
    public string twitchOAuth;
    public int twitchVoteDuration;
    public bool twitchTraits;
    public bool twitchLevelFeelings;
    public bool twitchRewards;
    public bool fanTranslationsOn;
    public string regionSetting;


    public string proTipText;
    public string generatingFloorText;
    public string proTipEscText;

    public bool multiplayerMode;
    public string multPlayerName;
    public string multGameType;
    public bool dailyRun;
    public string dailyRunSeed;
    public string dailyRunDate;
    public string dailyRunInitialCharacter;
    public string userSetSeed;

    /// <summary>
    /// Four sets of four lists each, numbered per player; RealAwake creates them and ClearLoadouts
    /// empties all twelve in place.
    /// </summary>
    public List<string> loadouts1, loadouts2, loadouts3, loadouts4;
    public List<string> loadoutsForMachine1, loadoutsForMachine2, loadoutsForMachine3, loadoutsForMachine4;
    public List<string> characterStartingItems1, characterStartingItems2, characterStartingItems3, characterStartingItems4;


    public List<string> newRewardQueue;
    public List<string> newTraitQueue;


    public List<Unlock> unlocks;
    public List<Unlock> extraUnlocks;
    public List<Unlock> homeBaseUnlocks;
    public List<Unlock> agentUnlocks;
    public List<Unlock> bigQuestUnlocks;
    public List<Unlock> challengeUnlocks;
    public List<Unlock> floorUnlocks;
    public List<Unlock> itemUnlocks;
    public List<Unlock> itemUnlocksCharacterCreation;
    public List<Unlock> freeItemUnlocks;
    public List<Unlock> loadoutUnlocks;
    public List<Unlock> achievementUnlocks;
    public List<Unlock> traitUnlocks;
    public List<Unlock> traitUnlocksCharacterCreation;
    public List<Unlock> abilityUnlocks;
    public List<HighScore> highScores;
    /// <summary>
    /// Filled in RealAwake with 8 empty strings, matched index for index with the 8 entries of
    /// customCharacterSlotsDetails.
    /// </summary>
    public List<string> customCharacterSlots;
    public List<SaveCharacterData> customCharacterSlotsDetails;
    /// <summary>
    /// Kept if already set, except that debug mode always rebuilds it in RealAwake.
    /// </summary>
    public List<int> joystickAssignments;

    public InvItemLight storedItem;
    public int totalDeaths;
    public int totalWins;
    public int nuggets;
    public int loadoutNuggetsSpent;
    public string lastDailyRun;

    public bool finishedTutorial;
    public bool viewedReadThis;
    public bool justFinishedTutorial;
    public bool tutorialSeeDoctor;

    public string nextLevelType;
    public bool mustSelectCharacter;
    public bool startedFirstGame;
    public string quitToMainMenuReason;
    public bool progressedToLevel2;

    public bool cheatMode;
    public int fourPlayerStarted;
    public bool restoringGame;
    public bool inGameMenu;
    public bool comingFromElevator;
    public int elevatorLevel = -1;

    public bool newLanguageNextLevel;
    public string externalIP;
    public string fakePing;

    public bool usingSteam;

    public bool loadedPoolsScene;

    public int specialLevelFeeling;

    public bool specialCharacterSizeFitting;
    public bool usePolishCharacters;
    public bool trackpadMode;
    public bool showPlayerIdentifier;
    public bool timerOn;

    public int saveSlot;

    public string multLANPlayerName;
    public string multLANLevelSetting;
    public string multInternetLevelSetting;

	public string multHostPort;

	public string multIPAddress;

	public string multClientPort;

	public string multGameTitle;

	public string multPassword;

	public int multPlayerLimit;

	public ControllerScheme player1Keyboard;
    public ControllerScheme player1Gamepad;
    public ControllerScheme player2Gamepad;
    public ControllerScheme player3Gamepad;
    public ControllerScheme player4Gamepad;

    public bool demoAllMusic;

	public string multFilter;

    public SaveCharacterData[] homeBaseCustomCharacter;

    /// <summary>
    /// Removes a later copy of this object only when the shared instance already exists; before the
    /// first RealAwake call, extra copies survive.
    /// </summary>
    private void Awake()
    {
        //DESTROY ANY DUPLICATES THAT MIGHT HANG AROUND
        if (sessionDataBig != null && sessionDataBig != this)
        {
            // Only the GameObject is destroyed; the method has nothing after this, so no further
            // setup runs for the copy.
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Must run before the collections are used, because this is where they are created; calls
    /// after the shared instance exists only set loaded.
    /// </summary>
    public void RealAwake()
    {
        loaded = true;
        //DESTROY ANY DUPLICATES THAT MIGHT HANG AROUND
        if (sessionDataBig == null)
        {
            // Keeps this object alive across scene changes so the data outlives each level.
            DontDestroyOnLoad(gameObject);
            sessionDataBig = this;
            // Size 10 leaves room for player numbers 1 to 4 used as direct indexes; strings start
            // null and Color32 entries start as all-zero.
            hairType = new string[10];
            hairColor = new string[10];
            facialHairColor = new string[10];
            facialHairType = new string[10];
            skinColor = new string[10];
            hairColor32 = new Color32[10];
            facialHairColor32 = new Color32[10];
            skinColor32 = new Color32[10];
            //Custom Characters
            CShairType = new string[4, 50];
            CShairColor = new string[4, 50];
            CSfacialHairColor = new string[4, 50];
            CSfacialHairType = new string[4, 50];
            CSskinColor = new string[4, 50];
            CShairColor32 = new Color32[4, 50];
            CSfacialHairColor32 = new Color32[4, 50];
            CSskinColor32 = new Color32[4, 50];
            // Only these two look tables are single-dimension arrays.
            CSarmorBehindHair = new bool[50];
            CScantShowHair = new bool[50];


            proTips = new List<string>();
            earlyProTips = new List<string>();
            musicTracks = new List<string>();
            dialogueTypes = new List<DialogueType>();
            loadouts1 = new List<string>();
            loadouts2 = new List<string>();
            loadouts3 = new List<string>();
            loadouts4 = new List<string>();
            loadoutsForMachine1 = new List<string>();
            loadoutsForMachine2 = new List<string>();
            loadoutsForMachine3 = new List<string>();
            loadoutsForMachine4 = new List<string>();
            characterStartingItems1 = new List<string>();
            characterStartingItems2 = new List<string>();
            characterStartingItems3 = new List<string>();
            characterStartingItems4 = new List<string>();


            unlocks = new List<Unlock>();
            homeBaseUnlocks = new List<Unlock>();
            agentUnlocks = new List<Unlock>();
            bigQuestUnlocks = new List<Unlock>();
            challengeUnlocks = new List<Unlock>();
            floorUnlocks = new List<Unlock>();
            itemUnlocks = new List<Unlock>();
            itemUnlocksCharacterCreation = new List<Unlock>();
            freeItemUnlocks = new List<Unlock>();
            loadoutUnlocks = new List<Unlock>();
            achievementUnlocks = new List<Unlock>();
            traitUnlocks = new List<Unlock>();
            traitUnlocksCharacterCreation = new List<Unlock>();
            abilityUnlocks = new List<Unlock>();
            highScores = new List<HighScore>();
            customCharacterSlots = new List<string>();
            homeBaseCustomCharacter = new SaveCharacterData[10];
            customCharacterSlotsDetails = new List<SaveCharacterData>();
            // Each pass adds one string and one data object, so the two lists stay the same length
            // (8).
            for (int i = 0; i < 8; i++)
            {
                customCharacterSlots.Add(string.Empty);
                customCharacterSlotsDetails.Add(new SaveCharacterData());
            }


            // Builds five entries whose layout depends on player1Controller as set before this
            // call; a null value takes the second layout.
            if (joystickAssignments == null || GameController.gameController.debugMode)
            {
                joystickAssignments = new List<int>();
                // With a keyboard first player the list reads 0, 0, 1, 2, 3.
                if (player1Controller == "Keyboard")
                {
                    joystickAssignments.Add(0);
                    joystickAssignments.Add(0);
                    joystickAssignments.Add(1);
                    joystickAssignments.Add(2);
                    joystickAssignments.Add(3);
                }
                else
                {
                    // Otherwise the list reads 0, 1, 2, 3, 5.
                    joystickAssignments.Add(0);
                    joystickAssignments.Add(1);
                    joystickAssignments.Add(2);
                    joystickAssignments.Add(3);
                    joystickAssignments.Add(5);
                }
            }
            // Created here, not at declaration, so it stays null until this shared instance is set
            // up.
            chunkList = new List<GameObject>();

            // Debug mode forces several options on; music is left at whatever value it already
            // had.
            if (GameController.gameController.debugMode)
            {
                minimapSetting = "AlwaysOn";
                pvp = true;
                autoEquipWeapons = true;
                slowMotionMenus = true;
                slowMotionCinematic = true;
            }
            else
            {
                // Outside debug mode, music is switched on at startup.
                musicOn = true;

            }

        }
    }


    /// <summary>
    /// Replaces the per-player look arrays with fresh ones instead of clearing them, so any code
    /// still holding the old arrays keeps the old values.
    /// </summary>
    public void ResetCharacterLooks()
    {
        hairType = new string[10];
        hairColor = new string[10];
        facialHairColor = new string[10];
        facialHairType = new string[10];
        skinColor = new string[10];
        hairColor32 = new Color32[10];
        facialHairColor32 = new Color32[10];
        skinColor32 = new Color32[10];
    }

    /// <summary>
    /// Replaces the [4, 50] tables and the two 50-entry bool arrays with new empty ones, matching
    /// the sizes RealAwake uses.
    /// </summary>
    public void ResetCharSelect()
    {
        CShairType = new string[4, 50];
        CShairColor = new string[4, 50];
        CSfacialHairColor = new string[4, 50];
        CSfacialHairType = new string[4, 50];
        CSskinColor = new string[4, 50];
        CShairColor32 = new Color32[4, 50];
        CSfacialHairColor32 = new Color32[4, 50];
        CSskinColor32 = new Color32[4, 50];
        CSarmorBehindHair = new bool[50];
        CScantShowHair = new bool[50];
    }

    public List<SaveCharacterData> homeBaseCustomCharacters;

    public Steamworks.CSteamID inviteLobby;

    public bool didInitialInvite;

	/// <summary>
	/// Clears the twelve loadout and starting-item lists in place, so existing references see the
	/// empty lists; it needs RealAwake to have created them.
	/// </summary>
	public void ClearLoadouts()
	{
        loadouts1.Clear();
        loadouts2.Clear();
        loadouts3.Clear();
        loadouts4.Clear();
        loadoutsForMachine1.Clear();
        loadoutsForMachine2.Clear();
        loadoutsForMachine3.Clear();
        loadoutsForMachine4.Clear();
        characterStartingItems1.Clear();
        characterStartingItems2.Clear();
        characterStartingItems3.Clear();
        characterStartingItems4.Clear();
    }

	public List<GameObject> chunkList;
    public bool extraLifeMode;

    /// <summary>
    /// Both lists are created at declaration and are not touched by RealAwake.
    /// </summary>
    public List<string> challenges = new List<string>();
    public List<string> originalChallenges = new List<string>();
    public List<string> banList;

    void Start () {
	
	}

    /// <summary>
    /// Only raises gotData; it saves nothing itself.
    /// </summary>
    public void Store()
    {
        gotData = true;
    }

    public void RetrieveStuff()
    {
    }

    /// <summary>
    /// Picks the player agent by number, then sets up its hitbox looks, marks it set up and has its
    /// inventory choose a weapon.
    /// </summary>
    public void RetrieveInitialStats(int playerNum)
    {
        Agent agentToCheck = null;
        // Players 1 and 2 are always looked up; 3 and 4 only when the game controller is in
        // four-player mode, so callers must keep to those cases.
        if (playerNum == 1)
        {
            agentToCheck = GameController.gameController.playerAgent;
        }
        else if (playerNum == 2)
        {
            agentToCheck = GameController.gameController.playerAgent2;
        }
        else if (GameController.gameController.fourPlayerMode)
        {
            if (playerNum == 3)
            {
                agentToCheck = GameController.gameController.playerAgent3;
            }
            else if (playerNum == 4)
            {
                agentToCheck = GameController.gameController.playerAgent4;
            }
        }

        // A custom character takes its looks from its own customCharacterData; any other agent
        // takes them from this object's per-player arrays.
        if (agentToCheck.agentName == "Custom")
        {
            agentToCheck.agentHitboxScript.GetColorFromString(agentToCheck.customCharacterData.hairColorName, "Hair");
            agentToCheck.agentHitboxScript.GetColorFromString(agentToCheck.customCharacterData.skinColorName, "Skin");
            agentToCheck.agentHitboxScript.hairColorName = agentToCheck.customCharacterData.hairColorName;
            agentToCheck.agentHitboxScript.skinColorName = agentToCheck.customCharacterData.skinColorName;
            // Runs after the two GetColorFromString calls, so facial hair gets whatever hairColor
            // holds once those calls have finished.
            agentToCheck.agentHitboxScript.facialHairColor = agentToCheck.agentHitboxScript.hairColor;
            agentToCheck.agentHitboxScript.hairType = agentToCheck.customCharacterData.hairType;
            agentToCheck.agentHitboxScript.facialHairType = agentToCheck.customCharacterData.facialHair;

            //SEND TO CLIENTS
            agentToCheck.objectMult.NetworkhairColor = agentToCheck.customCharacterData.hairColorName;
            agentToCheck.objectMult.NetworkskinColor = agentToCheck.customCharacterData.skinColorName;
        }
        else
        {
            // The player number is the direct array index, e.g. player 3 reads skinColor[3], not
            // skinColor[2].
            agentToCheck.agentHitboxScript.skinColorName = skinColor[playerNum];
            agentToCheck.agentHitboxScript.hairColorName = hairColor[playerNum];
            agentToCheck.agentHitboxScript.facialHairColorName = hairColor[playerNum];
            agentToCheck.agentHitboxScript.skinColor = skinColor32[playerNum];
            agentToCheck.agentHitboxScript.hairColor = hairColor32[playerNum];
            agentToCheck.agentHitboxScript.facialHairColor = facialHairColor32[playerNum];
            agentToCheck.agentHitboxScript.hairType = hairType[playerNum];
            agentToCheck.agentHitboxScript.facialHairType = facialHairType[playerNum];
        }
        // Both branches end here, so every agent passed in is marked set up and given a weapon
        // choice.
        agentToCheck.agentHitboxScript.hasSetup = true;
        agentToCheck.inventory.ChooseWeapon();
    }

    /// <summary>
    /// Returns a prefix built from saveSlot: slots 0 and 1 (and any negative value) give an empty
    /// string, and slot 3 gives "3_".
    /// </summary>
    public string GetSaveSlotText()
    {
        if (saveSlot <= 1)
        {
            return string.Empty;
        }

        else
        {
            return saveSlot + "_";
        }
    }
}
