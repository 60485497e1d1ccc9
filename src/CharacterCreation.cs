/*
 * Holds the state of a Unity MonoBehaviour for a character-creation screen, and declares only
 * fields. These include references to UI elements such as texts, images, scroll views, scrollbars
 * and buttons, arranged in parallel groups for the load, traits, items and abilities lists. It
 * also holds the chosen stats, the appearance strings with their option lists, point and count
 * tallies, and the currently selected controls for each section. Public fields are serialized by
 * Unity and can be set in the Inspector. Private fields are not serialized and keep their declared
 * initial values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterCreation : MonoBehaviour
{
    public GameObject go;
    public Transform tr;
    public Agent agent;
    public string menuType;

    public PlayfieldObject otherObject;

    /// <summary>
    /// Starts at 0 like every numeric field here without an initializer.
    /// </summary>
    public float timeOnMenu;

    /// <summary>
    /// This field and cantPressButtons further down are two independent bools, and setting one does
    /// not change the other.
    /// </summary>
    public bool canPressButtons;

    public Text titleText;

    public Text loadMenuTitleText;

    public Transform characterName;

    public Transform characterDescription;

    public Transform attributesMenu;

    public Transform loadMenu;

    public Transform savePrompt;

    public Transform clearCharacterPrompt;

    public Transform cancelPrompt;

    public Transform notification;

    public Transform deletePrompt;

    public Transform traitsMenu;

    public Transform itemsMenu;

    public Transform menuSelector;

    public Transform basicDetails;

    public Transform appearance;

    public Transform abilitiesMenu;

    public Transform pointTally;

    public GameObject contentLoad;

    public ScrollRect scrollViewLoad;

    public Scrollbar scrollBarLoad;

    public Scrollbar scrollBarDetailsLoad;

    public GameObject contentTraits;

    public ScrollRect scrollViewTraits;

    public Scrollbar scrollBarTraits;

    public Scrollbar scrollBarDetailsTraits;

    public GameObject contentItems;

    public ScrollRect scrollViewItems;

    public Scrollbar scrollBarItems;

    public Scrollbar scrollBarDetailsItems;

    public GameObject contentAbilities;

    public ScrollRect scrollViewAbilities;

    public Scrollbar scrollBarAbilities;

    public Scrollbar scrollBarDetailsAbilities;

    public GameObject detailsAttributes;

    public Text detailsTitleAttributes;

    public Text detailsTextAttributes;

    public GameObject detailsLoad;

    public Text detailsTitleLoad;

    public Text detailsTextLoad;

    public Image detailsImageLoad;

    public GameObject detailsTraits;

    public Text detailsTitleTraits;

    public Text detailsTextTraits;

    public Image detailsImageTraits;

    public GameObject detailsItems;

    public Text detailsTitleItems;

    public Text detailsTextItems;

    public Image detailsImageItems;

    public GameObject detailsAbilities;

    public Text detailsTitleAbilities;

    public Text detailsTextAbilities;

    public Image detailsImageAbilities;

    public Transform instructionText;

    public Text instructionTextMain;

    public Text instructionText1;

    public Text instructionText2;

    public Text instructionText3;

    public Text instructionText4;

    public Image instructionTextImage1;

    public Image instructionTextImage2;

    public Image instructionTextImage3;

    public Image instructionTextImage4;

    public Image instructionTextImage5;

    public Image instructionTextImageLB;

    public Image instructionTextImageRB;

    public Text pointTallyText;

    public Text sortByText;

    public GameObject controlInstructions;

    public MenuButtonHelper saveCharacterButton;

    public MenuButtonHelper deleteButton;

    public MenuButtonHelper sortByButton;

    public MenuButtonHelper clearCharacterButton;

    public MenuButtonHelper cancelButton;

    public MenuButtonHelper cancelButton2;

    public MenuButtonHelper loadButton;

    /// <summary>
    /// Each list starts empty through its initializer, so Add works without a null check. As
    /// serialized public fields, any contents saved with the scene or prefab replace that empty
    /// starting list.
    /// </summary>
    public List<ButtonHelper> buttonsLoad = new List<ButtonHelper>();

    public List<ButtonHelper> buttonsTraits = new List<ButtonHelper>();

    public List<ButtonHelper> buttonsItems = new List<ButtonHelper>();

    public List<ButtonHelper> buttonsAbilities = new List<ButtonHelper>();

    /// <summary>
    /// These cache lists hold GameObjects, while the lists above hold ButtonHelper components, so
    /// one kind cannot be stored in the other.
    /// </summary>
    public List<GameObject> buttonCacheLoad = new List<GameObject>();

    public List<GameObject> buttonCacheTraits = new List<GameObject>();

    public List<GameObject> buttonCacheItems = new List<GameObject>();

    public List<GameObject> buttonCacheAbilities = new List<GameObject>();

    /// <summary>
    /// Unlocks are held per section here, but only traits and items have matching chosen lists
    /// below; the ability choice is a single string, abilityChosen.
    /// </summary>
    public List<Unlock> listUnlocksTraits = new List<Unlock>();

    public List<Unlock> listUnlocksItems = new List<Unlock>();

    public List<Unlock> listUnlocksAbilities = new List<Unlock>();

    /// <summary>
    /// Starts empty; it has no tie to listUnlocksTraits, so an entry here need not appear in that
    /// list.
    /// </summary>
    public List<Unlock> traitsChosen = new List<Unlock>();

    public List<Unlock> itemsChosen = new List<Unlock>();

    public bool sortByName;

    public GameObject scrollingMenuButtonGo;

    public ButtonHelper scrollingMenuButton;

    public float yOffset;

    /// <summary>
    /// Declared as float rather than int, so any arithmetic done with them is floating point.
    /// </summary>
    public float numButtonsLoad;

    public float numButtonsTraits;

    public float numButtonsItems;

    public float numButtonsAbilities;

    public float numButtonsOnScreen;

    public float totalSizeLoad;

    public float totalSizeTraits;

    public float totalSizeItems;

    public float totalSizeAbilities;

    public ButtonHelper curSelectedButton;

    /// <summary>
    /// Kept apart from curSelectedButton; changing one does not update the other.
    /// </summary>
    public int curSelectedButtonNum;

    public int twitchButtonNum;

    public bool twitchCountdownOn;

    public float twitchCountdown;

    /// <summary>
    /// The limit is an int while twitchCountdown is a float, so comparing them converts the int to
    /// float.
    /// </summary>
    public int twitchCountdownLimit;

    public bool justOpened;
    public bool justClosed;
    public bool hasSetupLoadouts;
    public bool loadingLoadouts;
    public NuggetSlot nuggetSlot;
    public InputField characterNameField;

    public InputField descriptionField;

    public Text menuSelectorText;
    /// <summary>
    /// The displayed Text fields are separate from the int stats declared below, so changing
    /// strength does not change strengthTextAmount.
    /// </summary>
    public Text enduranceTextAmount;

    public Text strengthTextAmount;

    public Text accuracyTextAmount;

    public Text speedTextAmount;

    /// <summary>
    /// Plain ints with no bounds in their declarations; any range limit has to be applied wherever
    /// they are changed.
    /// </summary>
    public int endurance;

    public int strength;

    public int accuracy;

    public int speed;

    /// <summary>
    /// Current appearance choices are stored as strings, and each has a matching option list
    /// declared further down, for example hairType with hairTypes.
    /// </summary>
    public string bodyType;

    public string bodyColor;

    public string hairType;

    public string hairColor;

    public string facialHair;

    public string skinColor;

    public string legsColor;

    public string eyesType;

    public string eyesColor;

    public string startingHeadPiece;

    public Text bodyTypeText;

    public Text bodyColorText;

    public Text hairTypeText;

    public Text hairColorText;

    public Text facialHairText;

    public Text skinColorText;

    public Text legsColorText;

    public Text eyesTypeText;

    public Text eyesColorText;

    public Text startingHeadPieceText;

    public string abilityChosen;

    public string nameChosen;

    public string descriptionChosen;

    /// <summary>
    /// Both start at 0, so they stay equal until one of them is assigned.
    /// </summary>
    public int usedPoints;

    public int totalPoints;

    public int traitCount;

    public int traitLimit;

    public int itemCount;

    public int itemLimit;

    /// <summary>
    /// Appearance option lists; each starts empty unless filled from serialized data or at runtime.
    /// </summary>
    public List<string> bodyTypes = new List<string>();

    public List<string> bodyColors = new List<string>();

    public List<string> hairTypes = new List<string>();

    public List<string> facialHairTypes = new List<string>();

    public List<string> hairColors = new List<string>();

    public List<string> skinColors = new List<string>();

    public List<string> legsColors = new List<string>();

    public List<string> eyesTypes = new List<string>();

    public List<string> eyesColors = new List<string>();

    public List<string> startingHeadPieces = new List<string>();

    /// <summary>
    /// Of these three lists, the first holds Unlock objects, the second InvItem objects and the
    /// third plain strings.
    /// </summary>
    public List<Unlock> smallTraitList = new List<Unlock>();

    public List<InvItem> smallRewardList = new List<InvItem>();

    public List<string> smallLevelFeelingList = new List<string>();

    public GameObject slotAgent;

    public Agent dummyAgent;

    public string selectedSpace;

    public string previousSelectedSpace;

    public string previousSelectedSpaceLoad;

    public MenuButtonHelper strengthButton;

    public MenuButtonHelper enduranceButton;

    public MenuButtonHelper accuracyButton;

    public MenuButtonHelper speedButton;

    public MenuButtonHelper bodyTypeButton;

    public MenuButtonHelper bodyColorButton;

    public MenuButtonHelper hairTypeButton;

    public MenuButtonHelper hairColorButton;

    public MenuButtonHelper facialHairButton;

    public MenuButtonHelper skinColorButton;

    public MenuButtonHelper legsColorButton;

    public MenuButtonHelper eyesTypeButton;

    public MenuButtonHelper eyesColorButton;

    public MenuButtonHelper startingHeadPieceButton;

    public MenuButtonHelper randomizeButton;

    /// <summary>
    /// One remembered Selectable per section, so each section can keep its own selection while
    /// another section is active.
    /// </summary>
    public Selectable curSelectedBasicDetails;

    public Selectable curSelectedAppearance;

    public Selectable curSelectedAttributes;

    public Selectable curSelectedTraits;

    public Selectable curSelectedItems;

    public Selectable curSelectedAbilities;

    /// <summary>
    /// The three list sections also keep an int child index next to their Selectable.
    /// </summary>
    public int curSelectedChildTraits;

    public int curSelectedChildItems;

    public int curSelectedChildAbilities;

    public Selectable previousCurSelectedMenuGUI;

    public Selectable previousCurSelectedMainGUI;

    public Selectable previousCurSelectedMainGUILoad;

    /// <summary>
    /// Private and not serialized, so the Inspector cannot override it and each instance starts at
    /// 211.
    /// </summary>
    private float MinDetailsScroll = 211f;

    /// <summary>
    /// Fixed at 100 on every instance for the same reason as the field above.
    /// </summary>
    private float DetailsScrollSpeed = 100f;

    public Canvas canvas;
    public GameController gc;
    public GameResources gr;

    public int slotNumber;

    public bool showingCharacterCreation;

    /// <summary>
    /// Not serialized, so it starts false on every new component instance no matter what the scene
    /// holds.
    /// </summary>
    private bool needSave;

    private bool openedAlready;

    /// <summary>
    /// Has no initializer, so it is 0 until assigned, which is below MinDetailsScroll's 211.
    /// </summary>
    private float MaxDetailsScroll;

    /// <summary>
    /// The initializer is its only source of a starting value, because private lists are not
    /// serialized.
    /// </summary>
    private List<string> removeCustomCharacters = new List<string>();

    private string previousButtonName;

    /// <summary>
    /// Starts at 0 on each new instance and is never set from the Inspector.
    /// </summary>
    private int openLoadCount;

    public bool cantPressButtons;

    /// <summary>
    /// Like needSave, it starts false on every new component instance.
    /// </summary>
    private bool justDeleted;

    public bool loadedCharacter;

    public bool deleteMode;

    /// <summary>
    /// Public and therefore serialized, unlike the private flags above, so a value can also come
    /// from the scene.
    /// </summary>
    public string curDeleting;
}
