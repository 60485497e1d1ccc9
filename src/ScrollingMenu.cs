/*
 * Runs one scrolling list of buttons that serves many menus, chosen by the string menuType:
 * challenges, floors, item and trait unlocks, free items, character select, loadouts, end-of-level
 * traits, rewards, achievements and level feelings. OpenScrollingMenu needs agent and menuType set
 * first. It orders or draws the entries into listUnlocks or the small lists, takes numButtons
 * objects from a pool of 100 built in Awake, and fills each one through a Setup method or inline
 * code. PushedButton acts on a chosen button and ShowDetails fills the details panel, while
 * ScrollingMenuCoroutine polls closing, wheel and paging input each frame. Purchases and toggles
 * write to gc.sessionDataBig, gc.challenges and the Unlock objects, then redraw other open menus
 * of the same type through UpdateOtherVisibleMenus; for traits, rewards and level feelings a vote
 * can choose instead, ending in CountdownFinished, after which delay coroutines close the menu or
 * finish the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;

public partial class ScrollingMenu : MonoBehaviour
{
    /// <summary>
    /// Taken from GameController.gameController in Awake; session data, challenges, name lookups,
    /// audio and the vote functions are all reached through it.
    /// </summary>
    public GameController gc;
    public GameResources gr;
    public GameObject go;
    public Transform tr;
    public Canvas canvas;

    /// <summary>
    /// Buttons shown by the current menu, in display order. Index i lines up with listUnlocks[i],
    /// or with smallTraitList[i], smallRewardList[i] and smallLevelFeelingList[i]; PushedButton and
    /// UpdateOtherVisibleMenus rely on this when they redraw by index.
    /// </summary>
    public List<ButtonHelper> buttons = new List<ButtonHelper> { };
    /// <summary>
    /// Pool of 100 inactive button objects made once in Awake. OpenScrollingMenu activates the
    /// first numButtons of them, so a menu can show at most 100 entries.
    /// </summary>
    public List<GameObject> buttonCache = new List<GameObject> { };

    public Agent agent;
    /// <summary>
    /// Selects the branch of every switch in this class; it must be set before OpenScrollingMenu,
    /// and its values must match the case labels exactly.
    /// </summary>
    public string menuType;
    public PlayfieldObject otherObject;
    /// <summary>
    /// Reset to zero on each open and grown by ScrollingMenuCoroutine with frame time corrected for
    /// Time.timeScale.
    /// </summary>
    public float timeOnMenu;
    /// <summary>
    /// Cleared once a trait, reward or level feeling is chosen, which stops ScrollingMenuCoroutine
    /// from reading close and paging input; OpenScrollingMenu sets it true again.
    /// </summary>
    public bool canPressButtons;
    public bool isPersonal;
    /// <summary>
    /// True only from OpenScrollingMenu until the next frame (see JustOpenedYield); the keyboard
    /// SpecialAbilityK close check ignores input while it is set.
    /// </summary>
    public bool justOpened;

    public Text titleText;
    public ScrollRect scrollView;
    public ScrollRect scrollViewDetails;
    public GameObject content;
    public Scrollbar scrollBar;
    public Scrollbar scrollBarDetails;
    public GameObject details;
    public Text detailsTitle;
    public Text detailsText;
    public Image detailsImage;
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
    /// <summary>
    /// Captured once in Awake. SetInstructionText offsets from these instead of from the current
    /// positions, so calling it on every open does not keep moving the hint further down.
    /// </summary>
    Vector3 instructionText2OriginalPosition;
    Vector3 instructionTextImage2OriginalPosition;

    public Transform instructionTextB;
    public Text instructionTextB1;
    public Text instructionTextB2;
    public Text instructionTextB3;
    public GameObject controlInstructions;

    public GameObject scrollingMenuButtonGo;
    public ButtonHelper scrollingMenuButton;
    /// <summary>
    /// Vertical spacing between buttons, set to 46 in Awake; it also sets the content height
    /// (numButtons * yOffset) and the size of each scroll step.
    /// </summary>
    public float yOffset;
    /// <summary>
    /// A float that the Traits, Rewards and LevelFeelings build steps lower when a slot cannot be
    /// filled; the page jumps cast it to int for clamping.
    /// </summary>
    public float numButtons;
    /// <summary>
    /// Set to 12 in Awake; when numButtons is at or below this, the scrollbar is hidden.
    /// </summary>
    public float numButtonsOnScreen;
    public float totalSize;
    public ButtonHelper curSelectedButton;
    public int curSelectedButtonNum;
    /// <summary>
    /// Counts buttons that received a votable entry during OpenScrollingMenu; the vote reminder
    /// lists that many '#n' labels.
    /// </summary>
    public int twitchButtonNum;

    /// <summary>
    /// While true, PushedButton ignores presses in Traits, Rewards and LevelFeelings;
    /// CountdownFinished clears it and then presses the winning button itself.
    /// </summary>
    public bool twitchCountdownOn;
    public float twitchCountdown;
    public int twitchCountdownLimit;

    /// <summary>
    /// Lowest anchored y of the character details text; DoDetailsScroll clamps to it and the
    /// CharacterSelect setup starts the text there.
    /// </summary>
    private float MinDetailsScroll = 211;
    /// <summary>
    /// Recomputed on each DoDetailsScroll call as the details text height minus the details
    /// scrollbar height.
    /// </summary>
    private float MaxDetailsScroll;
    private float DetailsScrollSpeed = 100;

    // Loadouts
    public bool hasSetupLoadouts;
    /// <summary>
    /// Raised on gc.mainGUI.scrollingMenuScript only while the Loadouts case sorts its list, then
    /// cleared again.
    /// </summary>
    public bool loadingLoadouts;
    public NuggetSlot nuggetSlot;

    // Traits and Rewards
    public int minTraits;
    /// <summary>
    /// Minimum pool sizes for TraitUnlocks and Items. They start at 12 and 36 in Awake and are
    /// recomputed by UpdateActiveCount; PushedButton refuses to switch an entry off while the
    /// active count is at or below them.
    /// </summary>
    public int minRewards;
    /// <summary>
    /// Unlocked entries not marked notActive, counted by UpdateActiveCount for TraitUnlocks and
    /// Items.
    /// </summary>
    public int activeTraitCount;
    public int activeRewardCount;
    /// <summary>
    /// Entries drawn for the Traits, Rewards and LevelFeelings menus, cleared on each open. A slot
    /// whose draw fails is never added, so the entry at index i belongs to the button at index i.
    /// </summary>
    public List<Unlock> smallTraitList = new List<Unlock> { };
    public List<InvItem> smallRewardList = new List<InvItem> { };
    public List<string> smallLevelFeelingList = new List<string> { };
    /// <summary>
    /// Ordered unlocks for the current menu, rebuilt by SortUnlocks; UpdateOtherVisibleMenus reads
    /// it directly from other instances.
    /// </summary>
    private List<Unlock> listUnlocks = new List<Unlock> { };
    /// <summary>
    /// Up to five random owned item unlocks offered as loadouts; drawn on the first Loadouts open
    /// of this instance and reused on later opens.
    /// </summary>
    private List<Unlock> loadoutList = new List<Unlock> { };
    /// <summary>
    /// Set by the Setup methods when an unlock's prerequisites are newly met, so OpenScrollingMenu
    /// saves unlock data once after all buttons are built.
    /// </summary>
    private bool needSave;

    /// <summary>
    /// Last character shown in the details panel; the details scrollbar returns to the top only
    /// when a different character is shown.
    /// </summary>
    private string previousButtonName;

    /// <summary>
    /// Finds child UI by fixed names, so the prefab must contain them. The personal variant also
    /// needs ScrollbarDetails, ControlInstructions, InstructionText4 and InstructionTextImage5; the
    /// other variant needs InstructionTextB with three texts.
    /// </summary>
    void Awake()
    {
        gc = GameController.gameController;
        gr = gc.gameResources;
        tr = transform;
        canvas = GetComponent<Canvas>();
        titleText = tr.Find("ScrollingMenuTitle").GetComponent<Text>();
        scrollView = tr.Find("ScrollView").GetComponent<ScrollRect>();
        if (tr.Find("ScrollViewDetails") != null)
        {
            scrollViewDetails = tr.Find("ScrollViewDetails").GetComponent<ScrollRect>();
        }
        content = scrollView.transform.Find("Content").gameObject;
        scrollBar = tr.Find("Scrollbar").GetComponent<Scrollbar>();

        // isPersonal comes only from the object name containing "Personal", and decides which
        // optional children are looked up here and used later.
        if (name.Contains("Personal"))
        {
            isPersonal = true;
        }
        if (isPersonal)
        {
            scrollBarDetails = tr.Find("ScrollbarDetails").GetComponent<Scrollbar>();
            controlInstructions = tr.Find("ControlInstructions").gameObject;
        }

        details = tr.Find("Details").gameObject;
        detailsTitle = details.transform.Find("DetailsTitle").GetComponent<Text>();
        detailsText = details.transform.Find("DetailsText").GetComponent<Text>();
        detailsImage = details.transform.Find("DetailsImage").GetComponent<Image>();
        
        instructionText = tr.Find("InstructionText").transform;
        instructionTextMain = tr.Find("InstructionTextMain").GetComponent<Text>();
        instructionText1 = instructionText.Find("InstructionText1").GetComponent<Text>();
        instructionText2 = instructionText.Find("InstructionText2").GetComponent<Text>();
        instructionText3 = instructionText.Find("InstructionText3").GetComponent<Text>();

        instructionTextImage1 = instructionText.Find("InstructionTextImage1").GetComponent<Image>();
        instructionTextImage2 = instructionText.Find("InstructionTextImage2").GetComponent<Image>();
        instructionTextImage3 = instructionText.Find("InstructionTextImage3").GetComponent<Image>();
        instructionTextImage4 = instructionText.Find("InstructionTextImage4").GetComponent<Image>();
        if (isPersonal)
        {
            instructionText4 = instructionText.Find("InstructionText4").GetComponent<Text>();
            instructionTextImage5 = instructionText.Find("InstructionTextImage5").GetComponent<Image>();
        }
        else
        {
            instructionTextB = tr.Find("InstructionTextB").transform;
            instructionTextB1 = instructionTextB.Find("InstructionText1").GetComponent<Text>();
            instructionTextB2 = instructionTextB.Find("InstructionText2").GetComponent<Text>();
            instructionTextB3 = instructionTextB.Find("InstructionText3").GetComponent<Text>();
        }

        if (gc.sessionDataBig.gameLanguage == "schinese" || gc.sessionDataBig.specialCharacterSizeFitting)
        {
            detailsText.resizeTextForBestFit = false; // being able to resize text only really works in enlglish and with regular characters
        }

        // Taken before any method moves these hints, so the stored values are the prefab
        // positions.
        instructionText2OriginalPosition = instructionText2.transform.localPosition;
        instructionTextImage2OriginalPosition = instructionTextImage2.transform.localPosition;

        // Layout defaults: 46 units per button and 12 visible rows.
        nuggetSlot = tr.Find("NuggetSlot").GetComponent<NuggetSlot>();
        yOffset = 46;
        numButtonsOnScreen = 12;
        canPressButtons = true;

        // Buttons are made once under content and reused; OpenScrollingMenu repositions and
        // reconfigures them instead of instantiating new ones.
        for (int i = 0; i < 100; i++)
        {
            GameObject go = Instantiate(scrollingMenuButtonGo, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0), content.transform);
            buttonCache.Add(go);
            go.SetActive(false);
        }

        // Starting minimum pool sizes, used until UpdateActiveCount recalculates them.
        minTraits = 12;
        minRewards = 36;
    }

    /// <summary>
    /// Waits one frame, then clears justOpened, so a SpecialAbilityK press handled in the opening
    /// frame cannot also close the menu.
    /// </summary>
    private IEnumerator JustOpenedYield()
    {
        yield return null;
        justOpened = false;
    }

    /// <summary>
    /// Returns false when a trait would clash with a trait the agent already has, with its
    /// zombified state, with disabled blood or with active challenges, and true otherwise.
    /// OpenScrollingMenu uses it when drawing trait choices, so agent must be set.
    /// </summary>
    public bool CanHaveTrait(Unlock myUnlock)
    {
        // Unlocks marked notOnClient are offered only when this game is the server.
        if (myUnlock.notOnClient && !gc.serverPlayer)
        {
            return false;
        }
        // Each pair rejects a trait when the agent already has the named trait or condition; for
        // example MoreSkillPoints is refused once MoreSkillPoints2 is held.
        if ((myUnlock.unlockName == "ChanceToKnockWeapons" && agent.statusEffects.hasTrait("KnockWeapons")) ||
            (myUnlock.unlockName == "KnockbackLess" && agent.statusEffects.hasTrait("KnockbackLess2")) ||
            (myUnlock.unlockName == "MoreFollowers" && agent.statusEffects.hasTrait("ZombieArmy")) ||
            (myUnlock.unlockName == "BloodyMess" && agent.statusEffects.hasTrait("CannibalizeRestoresHealth")) ||
            (myUnlock.unlockName == "BloodyMess" && agent.zombified) ||
            (myUnlock.unlockName == "BloodyMess" && !gc.bloodEnabled) ||
            (myUnlock.unlockName == "GenericAgentsAligned" && agent.statusEffects.hasTrait("EveryoneHatesZombie")) ||
            (myUnlock.unlockName == "MoreSkillPoints" && agent.statusEffects.hasTrait("MoreSkillPoints2")))
        {
            return false;
        }
        // BigBullets is refused for agents that cannot use weapons at all, or cannot use guns
        // unless they have the ZombieSpit special ability.
        if (myUnlock.unlockName == "BigBullets")
        {
            if (agent.statusEffects.hasTrait("CantUseWeapons") || agent.statusEffects.hasTrait("CantUseWeapons2") || (agent.statusEffects.hasTrait("CantUseGuns") && !agent.statusEffects.hasSpecialAbility("ZombieSpit")))
            {
                return false;
            }
        }
        if (myUnlock.unlockName == "MeleeLastLonger")
        {
            if (agent.statusEffects.hasTrait("CantUseWeapons") || agent.statusEffects.hasTrait("CantUseWeapons2"))
            {
                return false;
            }
        }
        // Active challenge names also rule traits out; ChanceToKnockWeapons is refused only when
        // NoMelee and NoGuns are both active.
        if ((myUnlock.unlockName == "HardToShoot" && gc.challenges.Contains("NoGuns")) ||
            (myUnlock.unlockName == "BigBullets" && gc.challenges.Contains("NoGuns")) ||
            (myUnlock.unlockName == "MeleeLastLonger" && gc.challenges.Contains("NoMelee")) ||
            (myUnlock.unlockName == "MeleeLastLonger" && gc.challenges.Contains("InfiniteMeleeDurability")) ||
            (myUnlock.unlockName == "ChanceToKnockWeapons" && gc.challenges.Contains("NoMelee") && gc.challenges.Contains("NoGuns")) ||
            (myUnlock.unlockName == "GenericAgentsAligned" && gc.challenges.Contains("EveryoneHatesYou")))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Rebuilds listUnlocks from myUnlockList in three groups, each sorted with Unlock's default
    /// comparer: unlocked, available but locked, and hidden. As a side effect it sets nowAvailable
    /// on any locked unlock whose prerequisites are all unlocked; an unlock with no prerequisites
    /// counts as available. unlockType is the category passed to IsUnlocked.
    /// </summary>
    public void SortUnlocks(List<Unlock> myUnlockList, string unlockType)
    {
        listUnlocks.Clear();

        List<Unlock> unlockListUnlocked = new List<Unlock>();
        List<Unlock> unlockListNowAvailable = new List<Unlock>();
        List<Unlock> unlockListHidden = new List<Unlock>();

        foreach (Unlock unlock in myUnlockList)
        {
            if (unlock.unlocked)
            {
                unlockListUnlocked.Add(unlock);
            }
        }
        foreach (Unlock unlock in myUnlockList)
        {
            // A single unmet prerequisite keeps the flag false for this pass; once set on the
            // Unlock object, nowAvailable is not rechecked here.
            bool nowAvailable = true;

            if (!unlock.unlocked)
            {
                if (!unlock.nowAvailable)
                {
                    foreach (string prerequisite in unlock.prerequisites)
                    {
                        if (!gc.unlocks.IsUnlocked(prerequisite, unlockType))
                        {
                            nowAvailable = false;
                        }
                    }
                    if (nowAvailable)
                    {
                        unlock.nowAvailable = true;
                    }
                }
                if (unlock.nowAvailable)
                {
                    unlockListNowAvailable.Add(unlock);
                }
            }
        }
        // Hidden means locked and still not available after the pass above, so an unlock leaves
        // this group as soon as its prerequisites are met.
        foreach (Unlock unlock in myUnlockList)
        {
            if (!unlock.nowAvailable && !unlock.unlocked)
            {
                unlockListHidden.Add(unlock);
            }
        }
        unlockListUnlocked.Sort(); 
        unlockListNowAvailable.Sort();
        unlockListHidden.Sort();
        // Loadouts lists only unlocked entries; Items and TraitUnlocks put buyable entries first,
        // then hidden ones, then owned ones; every other type starts with owned entries.
        if (menuType == "Loadouts")
        {
            foreach (Unlock unlock in unlockListUnlocked)
            {
                listUnlocks.Add(unlock);
            }
        }
        else if (menuType == "Items" || menuType == "TraitUnlocks")
        {
            foreach (Unlock unlock in unlockListNowAvailable)
            {
                listUnlocks.Add(unlock);
            }
            foreach (Unlock unlock in unlockListHidden)
            {
                listUnlocks.Add(unlock);
            }
            foreach (Unlock unlock in unlockListUnlocked)
            {
                listUnlocks.Add(unlock);
            }
        }
        else
        {
            foreach (Unlock unlock in unlockListUnlocked)
            {
                listUnlocks.Add(unlock);
            }
            foreach (Unlock unlock in unlockListNowAvailable)
            {
                listUnlocks.Add(unlock);
            }
            foreach (Unlock unlock in unlockListHidden)
            {
                listUnlocks.Add(unlock);
            }
        }

        // Challenge lists gain a synthetic ClearAll entry at index 0, and CreateAMutator, if
        // present, is moved to index 1. For example [A, CreateAMutator, B] becomes [ClearAll, A,
        // CreateAMutator, B], then [ClearAll, CreateAMutator, A, B].
        if (unlockType == "Challenge")
        {
            Unlock clearAll = new Unlock("ClearAll", "Challenge", true);
            listUnlocks.Insert(0, clearAll);

            for (int i = 0; i < listUnlocks.Count; i++)
            {
                if (listUnlocks[i].unlockName == "CreateAMutator")
                {
                    Unlock createAMutator = listUnlocks[i];
                    listUnlocks.RemoveAt(i);
                    listUnlocks.Insert(1, createAMutator);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the whole menu for the current menuType and agent: positions a personal menu, sets
    /// the title and numButtons, sorts or draws the entries, recycles pooled buttons into a column
    /// and starts vote setup where needed. PushedButton also re-runs it through Invoke after a
    /// trait choice when more levels remain, which draws fresh choices.
    /// </summary>
    public void OpenScrollingMenu()
    {
        justOpened = true;
        StartCoroutine(JustOpenedYield());

        // Personal menus sit at a fixed position for each player number 1 to 4, and for players 2
        // and 4 the control instructions move to x -417; any other player number keeps the
        // previous position.
        if (isPersonal)
        {
            // new character positions
            if (agent.isPlayer == 1)
            {
                tr.localPosition = new Vector2(-724, 240);
            }
            else if (agent.isPlayer == 2)
            {
                tr.localPosition = new Vector2(428, 240);
                controlInstructions.transform.localPosition = new Vector2(-417, controlInstructions.transform.localPosition.y);
            }
            else if (agent.isPlayer == 3)
            {
                tr.localPosition = new Vector2(-724, -292);
            }
            else if (agent.isPlayer == 4)
            {
                tr.localPosition = new Vector2(428, -292);
                controlInstructions.transform.localPosition = new Vector2(-417, controlInstructions.transform.localPosition.y);
            }
            controlInstructions.SetActive(false);
        }

        // Cleared on every open; PushedButton sets it when a trait is taken, and ShowDetails
        // leaves trait details unchanged while it is true.
        agent.addedEndLevelTrait = false;

        // detailsText can refer to one of two Text objects; the old one is blanked before the
        // reference switches, so text from a previous menu type is not left on screen.
        if (menuType == "CharacterSelect")
        {
            detailsText.text = string.Empty;
            detailsText = tr.Find("ScrollViewDetails").transform.Find("DetailsText").GetComponent<Text>();
        }
        else
        {
            detailsText.text = string.Empty;
            detailsText = details.transform.Find("DetailsText").GetComponent<Text>();
        }

        // Item-based menus get a shorter text box placed higher than the one used by the other
        // menus.
        if (menuType == "Items" || menuType == "FreeItems" || menuType == "Loadouts")
        {
            detailsText.GetComponent<RectTransform>().sizeDelta = new Vector2(557.3f, 473);
            detailsText.GetComponent<RectTransform>().localPosition = new Vector2(0, 1);
        }
        else
        {
            detailsText.GetComponent<RectTransform>().sizeDelta = new Vector2(557.3f, 779);
            detailsText.GetComponent<RectTransform>().localPosition = new Vector2(0, -76);
        }
        
        // The pool counter lines are blanked here; SetInstructionText below refills them through
        // UpdateActiveCount for TraitUnlocks and Items.
        if (!isPersonal)
        {
            instructionTextB1.text = string.Empty;
            instructionTextB2.text = string.Empty;
            instructionTextB3.text = string.Empty;
        }

        titleText.color = Color.white;

        switch (menuType)
        {
            case "Challenges":
                titleText.text = gc.nameDB.GetName("Challenges", "Interface");
                nuggetSlot.gameObject.SetActive(false);
                // The +1 covers the ClearAll entry that SortUnlocks inserts; the total must equal
                // listUnlocks.Count, since the build loop reads listUnlocks[i] for every i below
                // numButtons.
                numButtons = Unlock.challengeCount + 1;
                SortUnlocks(gc.sessionDataBig.challengeUnlocks, "Challenge");
                break;

            case "Floors":
                titleText.text = gc.nameDB.GetName("Floors", "Interface");
                nuggetSlot.gameObject.SetActive(false);
                numButtons = Unlock.floorCount;
                break;

            case "Items":
                titleText.text = gc.nameDB.GetName("ItemUnlocks", "Interface");
                // The nugget slot is shown in single player and for players other than 1 in coop
                // or four player mode. In single player the global nugget display is hidden as
                // well, and CloseScrollingMenu shows it again.
                if (!gc.coopMode && !gc.fourPlayerMode || agent.isPlayer != 1)
                {
                    nuggetSlot.gameObject.SetActive(true);
                    if (!gc.coopMode && !gc.fourPlayerMode)
                    {
                        gc.nuggetDisplay.gameObject.SetActive(false);
                    }
                }
                else
                {
                    nuggetSlot.gameObject.SetActive(false);
                }
                // numButtons comes from Unlock.itemCount, so the sorted item list must hold at
                // least that many entries.
                numButtons = Unlock.itemCount;
                SortUnlocks(gc.sessionDataBig.itemUnlocks, "Item");
                break;

            case "FreeItems":
                titleText.text = gc.nameDB.GetName("ItemTeleporter", "Item");
                nuggetSlot.gameObject.SetActive(false);
                numButtons = Unlock.itemCountFree;
                SortUnlocks(gc.sessionDataBig.freeItemUnlocks, "Item");
                break;

            case "CharacterSelect":
                titleText.text = gc.nameDB.GetName("CharacterSelectScrolling", "Interface");

                nuggetSlot.gameObject.SetActive(false);
                // One button per slot agent type; the details scrollbar starts at the top and the
                // details text at MinDetailsScroll.
                numButtons = gc.mainGUI.characterSelectScript.slotAgentTypes.Count;

                scrollBarDetails.gameObject.SetActive(true);
                scrollBarDetails.value = 1;

                RectTransform r = detailsText.GetComponent<RectTransform>();
                r.anchoredPosition = new Vector2(0, MinDetailsScroll);

                controlInstructions.SetActive(true);
                break;

            case "Loadouts":
                // In coop or four player mode the title is colored by player number (1 cyan, 2
                // lime, 3 magenta, 4 orange) and gets the player label.
                if (gc.coopMode || gc.fourPlayerMode)
                {
                    if (agent.isPlayer == 1)
                    {
                        titleText.text = "<color=cyan>";
                    }
                    else if (agent.isPlayer == 2)
                    {
                        titleText.text = "<color=lime>";
                    }
                    else if (agent.isPlayer == 3)
                    {
                        titleText.text = "<color=magenta>";
                    }
                    else if (agent.isPlayer == 4)
                    {
                        titleText.text = "<color=orange>";
                    }
                    titleText.text += gc.nameDB.GetName("Loadouts", "Interface") + " (" + gc.nameDB.GetName("Player" + agent.isPlayer, "Interface") + ")</color>";
                }
                else
                {
                    titleText.text = gc.nameDB.GetName("Loadouts", "Interface");
                }

                if (!gc.coopMode && !gc.fourPlayerMode || agent.isPlayer != 1)
                {
                    nuggetSlot.gameObject.SetActive(true);
                    if (!gc.coopMode && !gc.fourPlayerMode)
                    {
                        gc.nuggetDisplay.gameObject.SetActive(false);
                    }
                }
                else
                {
                    nuggetSlot.gameObject.SetActive(false);
                }

                // option select
                if (!hasSetupLoadouts)
                {
                    hasSetupLoadouts = true;
                    loadoutList.Clear();

                    // Five draws from itemUnlocks build loadoutList; a slot whose draws all fail
                    // is dropped, so the list can hold fewer than five items, and numButtons
                    // follows its length.
                    for (int i = 0; i < 5; i++)
                    {
                        int randomCount = 0;
                        Unlock randomUnlock = null;
                        do
                        {
                            randomUnlock = null;
                            randomUnlock = gc.sessionDataBig.itemUnlocks[Random.Range(0, gc.sessionDataBig.itemUnlocks.Count)];
                            // The draw is retried up to 500 times for an owned, active item not
                            // already offered. If every try fails, nothing is added for this slot.
                            if (!randomUnlock.unlocked || loadoutList.Contains(randomUnlock) || randomUnlock.notActive)
                            {
                                randomUnlock = null;
                            }
                            randomCount++;
                        }
                        while (randomCount < 500 && randomUnlock == null);

                        if (randomUnlock != null)
                        {
                            loadoutList.Add(randomUnlock);
                        }
                    }
                }
                // loadingLoadouts is raised on the main scrolling menu script only while this sort
                // runs.
                gc.mainGUI.scrollingMenuScript.loadingLoadouts = true;
                SortUnlocks(loadoutList, "Loadout");
                gc.mainGUI.scrollingMenuScript.loadingLoadouts = false;
                numButtons = listUnlocks.Count;
                break;

            case "TraitUnlocks":
                titleText.text = gc.nameDB.GetName("TraitUnlocks", "Interface");
                if (!gc.coopMode && !gc.fourPlayerMode || agent.isPlayer != 1)
                {
                    nuggetSlot.gameObject.SetActive(true);
                    if (!gc.coopMode && !gc.fourPlayerMode)
                    {
                        gc.nuggetDisplay.gameObject.SetActive(false);
                    }
                }
                else
                {
                    nuggetSlot.gameObject.SetActive(false);
                }
                numButtons = Unlock.traitCount;
                SortUnlocks(gc.sessionDataBig.traitUnlocks, "Trait");
                break;

            case "Traits":
                // Traits titles are colored per player only in coop mode; four player mode uses
                // the plain title.
                if (gc.coopMode)
                {
                    if (agent.isPlayer == 1)
                    {
                        titleText.text = "<color=cyan>";
                    }
                    else if (agent.isPlayer == 2)
                    {
                        titleText.text = "<color=lime>";
                    }
                    else if (agent.isPlayer == 3)
                    {
                        titleText.text = "<color=magenta>";
                    }
                    else if (agent.isPlayer == 4)
                    {
                        titleText.text = "<color=orange>";
                    }
                    titleText.text += gc.nameDB.GetName("TraitSelection", "Interface") + " (" + gc.nameDB.GetName("Player" + agent.isPlayer, "Interface") + ")</color>";
                }
                else
                {
                    titleText.text = gc.nameDB.GetName("TraitSelection", "Interface");
                }
                nuggetSlot.gameObject.SetActive(false);

                // Three choices, or five with MoreTraitChoices; slots that cannot be filled are
                // removed while the buttons are built.
                if (agent.statusEffects.hasTrait("MoreTraitChoices"))
                {
                    numButtons = 5;
                }
                else
                {
                    numButtons = 3;
                }
                break;

            case "Rewards":
                // In coop, Rewards titles are cyan for player 1 and lime for any other player.
                if (gc.coopMode)
                {
                    if (agent.isPlayer == 1)
                    {
                        titleText.text = "<color=cyan>";
                    }
                    else
                    {
                        titleText.text = "<color=lime>";
                    }
                    titleText.text += gc.nameDB.GetName("RewardSelection", "Interface") + " (" + gc.nameDB.GetName("Player" + agent.isPlayer, "Interface") + ")</color>";
                }
                else
                {
                    titleText.text = gc.nameDB.GetName("RewardSelection", "Interface");
                }
                nuggetSlot.gameObject.SetActive(false);

                // Rewards starts with four slots and LevelFeelings with three; empty draws shrink
                // these later.
                numButtons = 4;
                break;

            case "Achievements":
                titleText.text = gc.nameDB.GetName("Achievements", "Interface");
                nuggetSlot.gameObject.SetActive(false);
                numButtons = Unlock.achievementCount;
                break;

            case "LevelFeelings":
                titleText.text = gc.nameDB.GetName("LevelFeelings", "Interface");
                nuggetSlot.gameObject.SetActive(false);
                numButtons = 3;
                break;

            // Unknown menu types fall back to 24 blank pooled buttons.
            default:
                numButtons = 24;
                break;
        }

        // The scrollbar is hidden when every button fits within numButtonsOnScreen rows.
        if (numButtons <= numButtonsOnScreen)
        {
            scrollBar.gameObject.SetActive(false);
        }
        else
        {
            scrollBar.gameObject.SetActive(true);
        }

        // Buttons from the previous opening are hidden and their highlight flags, sprites and
        // interactable state are reset before the list is cleared, because the same pooled objects
        // are reused below.
        foreach (ButtonHelper buttonHelper in buttons)
        {
            if (buttonHelper != null)
            {
                buttonHelper.gameObject.SetActive(false);
            }
            buttonHelper.scrollingHighlighted = false;
            buttonHelper.scrollingHighlighted2 = false;
            buttonHelper.scrollingHighlighted3 = false;
            buttonHelper.scrollingHighlighted4 = false;
            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = buttonHelper.solidObjectButton;
            buttonHelper.button.spriteState = highlightedSpriteState;
            buttonHelper.button.interactable = true;
        }
        buttons.Clear();

        detailsTitle.text = string.Empty;
        detailsText.text = string.Empty;
        detailsImage.gameObject.SetActive(false);

        SetInstructionText();

        // Vote state is reset: 20 counters, five per player for up to four players.
        twitchCountdownLimit = gc.twitchFunctions.twitchCountdownLimit;
        twitchButtonNum = 0;
        gc.twitchFunctions.voteCount = new int[20];
        timeOnMenu = 0;
        canPressButtons = true;
        // Raycasts are blocked only for keyboard players, so pointer clicks reach the buttons just
        // for them.
        if (agent.controllerType == "Keyboard")
        {
            GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        else
        {
            GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        // The per-open lists and needSave start empty; the Setup methods and draws below fill
        // them.
        needSave = false;
        smallTraitList.Clear();
        smallRewardList.Clear();
        smallLevelFeelingList.Clear();

        // Buttons are laid out from -yOffset/2 downward in yOffset steps and the content is sized
        // to fit; for example 3 buttons sit at y -23, -69 and -115 in content 138 units tall.
        float buttonYLoc = -(yOffset / 2);
        totalSize = numButtons * yOffset;
        RectTransform rectTransform = content.GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, totalSize);
        
        bool addedTrait1 = false;
        bool addedReward1 = false;
        // Started before the loop but resumes a frame later, when every button left in the list
        // has its alpha raised from 0 to 1.
        StartCoroutine(MakeButtonsVisible());

        // numButtons can shrink inside the loop, so the condition is rechecked on each pass; pool
        // objects are taken in order from index 0.
        for (int i = 0; i < numButtons; i++)
        {
            GameObject go = buttonCache[i];
            go.SetActive(true);
            ButtonHelper button = go.GetComponent<ButtonHelper>();
            button.transform.localScale = new Vector3(1, 1, 1);
            button.transform.localPosition = new Vector3(0, buttonYLoc, 0);
            button.mainGUI = agent.mainGUI;
            button.worldSpaceGUI = agent.worldSpaceGUI;
            button.scrollingMenu = this;
            button.canvas = canvas;
            button.hasCanvas = true;
            button.myText.resizeTextForBestFit = true;
            button.scrollingButtonNum = i;
            button.agent = agent;
            // Per-menu fields are cleared on every reuse; ShowDetails checks the level feeling and
            // agent name fields before the unlock, so stale values would show the wrong details.
            button.scrollingButtonUnlock = null;
            button.scrollingButtonItem = null;
            button.scrollingButtonAgentName = string.Empty;
            button.scrollingButtonLevelFeeling = string.Empty;
            button.GetComponent<CanvasGroup>().alpha = 0;
            buttons.Add(button);
            buttonYLoc -= yOffset;

            switch (menuType)
            {
                case "Challenges":
                    SetupChallenges(button, listUnlocks[i]);
                    break;

                case "Floors":
                    button.scrollingButtonType = gc.sessionDataBig.floorUnlocks[i].unlockName;
                    button.myText.text = gc.nameDB.GetName(gc.sessionDataBig.floorUnlocks[i].unlockName + "Name", "Interface");
                    button.scrollingButtonUnlock = gc.sessionDataBig.floorUnlocks[i];
                    // Locked floors get the red highlight sprite but stay interactable;
                    // PushedButton ignores them.
                    if (!gc.sessionDataBig.floorUnlocks[i].unlocked)
                    {
                        button.scrollingHighlighted3 = true;
                        SpriteState highlightedSpriteState = new SpriteState();
                        highlightedSpriteState.highlightedSprite = button.solidObjectButtonRed;
                        button.button.spriteState = highlightedSpriteState;
                        button.button.interactable = true;
                    }
                    break;

                case "Achievements":
                    button.scrollingButtonType = gc.sessionDataBig.achievementUnlocks[i].unlockName;
                    button.myText.text = gc.nameDB.GetName(gc.sessionDataBig.achievementUnlocks[i].unlockName, "Unlock");
                    button.scrollingButtonUnlock = gc.sessionDataBig.achievementUnlocks[i];
                    // Locked achievements are made non-interactable.
                    if (!gc.sessionDataBig.achievementUnlocks[i].unlocked)
                    {
                        button.button.interactable = false;
                    }
                    break;

                case "Items":
                    SetupItemUnlocks(button, listUnlocks[i]);
                    break;

                case "FreeItems":
                    SetupFreeItems(button, listUnlocks[i]);
                    break;

                case "CharacterSelect":
                    SetupCharacterSelect(button, gc.mainGUI.characterSelectScript.slotAgentTypes[i]);
                    break;

                case "Loadouts":
                    SetupLoadouts(button, listUnlocks[i]);
                    break;

                case "TraitUnlocks":
                    SetupTraitUnlocks(button, listUnlocks[i]);
                    break;

                case "Traits":
                    {
                        // newUnlock and myCount belong to this slot only; myCount reaching 500
                        // marks a failed draw.
                        Unlock newUnlock = null;
                        int myCount = 0;

                        // Only the first slot can take a trait from newTraitQueue. The entry used
                        // is removed, while queued traits the agent already has or cannot have
                        // stay in the queue.
                        if (!addedTrait1)
                        {
                            addedTrait1 = true;
                            bool quit = false;                            
                            if (gc.sessionDataBig.newTraitQueue.Count > 0)
                            {
                                for (int j = 0; j < gc.sessionDataBig.newTraitQueue.Count; j++)
                                {
                                    Unlock newTraitUnlock = gc.unlocks.GetUnlock(gc.sessionDataBig.newTraitQueue[j], "Trait");
                                    if (!agent.statusEffects.hasTrait(newTraitUnlock.unlockName) && CanHaveTrait(newTraitUnlock))
                                    {
                                        // A queued trait switched off in the pool is removed from
                                        // the queue, and this slot then falls through to a random
                                        // draw.
                                        if (newTraitUnlock.notActive)
                                        {
                                            gc.sessionDataBig.newTraitQueue.RemoveAt(j);
                                            break;
                                        }
                                        newUnlock = newTraitUnlock;
                                        gc.sessionDataBig.newTraitQueue.RemoveAt(j);
                                        quit = true;
                                        break;
                                    }
                                }
                            }
                            // Up to 500 random draws, accepting a trait not already offered, not
                            // held by the agent, unlocked, active and allowed by CanHaveTrait.
                            if (!quit)
                            {
                                do
                                {
                                    newUnlock = gc.sessionDataBig.traitUnlocks[Random.Range(0, gc.sessionDataBig.traitUnlocks.Count)];
                                    myCount++;
                                    if (!smallTraitList.Contains(newUnlock) && !agent.statusEffects.hasTrait(newUnlock.unlockName) && newUnlock.unlocked && !newUnlock.notActive && CanHaveTrait(newUnlock))
                                    {
                                        break;
                                    }
                                }
                                while (myCount < 500);
                            }
                        }
                        else
                        {
                            do
                            {
                                newUnlock = gc.sessionDataBig.traitUnlocks[Random.Range(0, gc.sessionDataBig.traitUnlocks.Count)];
                                myCount++;
                                if (!smallTraitList.Contains(newUnlock) && !agent.statusEffects.hasTrait(newUnlock.unlockName) && newUnlock.unlocked && !newUnlock.notActive && CanHaveTrait(newUnlock))
                                {
                                    break;
                                }
                            }
                            while (myCount < 500);
                        }

                        // A failed slot is removed and i is stepped back, so the same pool index
                        // is tried again with a smaller numButtons. For example, with 3 slots and
                        // a failure at i = 1, numButtons becomes 2, i returns to 1 and one more
                        // draw runs; a second failure sets numButtons to 1 and the loop ends.
                        if (myCount == 500)
                        {
                            numButtons--;
                            i--;
                            buttons.Remove(button);
                            go.SetActive(false);
                            buttonYLoc += yOffset;
                            // With no trait offered at all, levelsGained is zeroed and play moves
                            // on the same way as after the last trait pick in PushedButton.
                            if (numButtons == 0)
                            {
                                // no new traits left, go back to gameplay immediately
                                agent.skillPoints.levelsGained = 0;
                                if (!gc.coopMode && !gc.fourPlayerMode)
                                {
                                    if (gc.levelFeelingsScript.DoesNextLevelHaveFeeling(false))
                                    {
                                        if (gc.sessionDataBig.twitchOn || gc.twitchMode)
                                        {
                                            if (gc.sessionDataBig.twitchLevelFeelings || gc.twitchMode)
                                            {
                                                // A level feeling menu replaces finishing the level
                                                // only in single player with votes on for level
                                                // feelings, when the next level has a feeling, none
                                                // is chosen yet, NoLevelFeelings is off, not all
                                                // feelings are canceled, this is the server and
                                                // GetLevelFeeling returns a non-empty feeling.
                                                if (gc.sessionData.nextLevelFeeling == string.Empty || gc.sessionData.nextLevelFeeling == null)
                                                {
                                                    if (!gc.challenges.Contains("NoLevelFeelings") && !gc.levelFeelingsScript.CanceledAllLevelFeelings() && gc.serverPlayer && gc.levelFeelingsScript.GetLevelFeeling() != string.Empty)
                                                    {
                                                        StartCoroutine(ShowMenuDelay("LevelFeelings", gc.playerAgent));
                                                        // This break leaves the switch, so NextLevelDelay is
                                                        // not started as well.
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    StartCoroutine(NextLevelDelay());
                                }
                                else if (gc.coopMode || gc.fourPlayerMode)
                                {
                                    StartCoroutine(PersonalMenuDelay());
                                }
                                
                                break;
                            }
                        }
                        else
                        {
                            // smallTraitList grows in step with the buttons, so smallTraitList[i]
                            // is the trait just drawn; RefreshButtonText reads it by the same
                            // index.
                            smallTraitList.Add(newUnlock);
                            button.scrollingButtonType = smallTraitList[i].unlockName;
                            twitchButtonNum++;
                            RefreshButtonText(i, button);
                            button.scrollingButtonUnlock = smallTraitList[i];
                        }
                        break;
                    }

                case "Rewards":
                    {
                        // The GetRewardItem result passes through SwapWeaponTypes; an empty or
                        // null result removes the slot the same way as in Traits.
                        string rewardItem = gc.quests.GetRewardItem(false);
                        rewardItem = gc.playerAgent.inventory.SwapWeaponTypes(rewardItem);
                        if (rewardItem == string.Empty || rewardItem == null)
                        {
                            numButtons--;
                            i--;
                            buttons.Remove(button);
                            go.SetActive(false);
                            buttonYLoc += yOffset;
                        }
                        else
                        {
                            // The reward is a fresh InvItem whose count is its rewardCount after
                            // SetupDetails.
                            InvItem invItem = new InvItem();
                            invItem.invItemName = rewardItem;
                            invItem.SetupDetails(false);
                            invItem.invItemCount = invItem.rewardCount;
                            smallRewardList.Add(invItem);
                            button.scrollingButtonType = smallRewardList[i].invItemName;
                            twitchButtonNum++;
                            RefreshButtonText(i, button);
                            button.scrollingButtonItem = smallRewardList[i];
                        }
                        break;
                    }

                case "LevelFeelings":
                    {
                        // An empty or null feeling from GetLevelFeeling removes the slot.
                        string feelingName = gc.levelFeelingsScript.GetLevelFeeling();

                        if (feelingName == string.Empty || feelingName == null)
                        {
                            numButtons--;
                            i--;
                            buttons.Remove(button);
                            go.SetActive(false);
                            buttonYLoc += yOffset;
                        }
                        else
                        {
                            smallLevelFeelingList.Add(feelingName);
                            button.scrollingButtonType = feelingName;
                            twitchButtonNum++;
                            RefreshButtonText(i, button);
                            button.scrollingButtonLevelFeeling = smallLevelFeelingList[i];
                        }
                    }
                    break;
            }
        }

        // final setup
        bool showTwitchCountdown = false;
        // In twitchMode the three choice menus always start a countdown; otherwise one starts only
        // when twitchOn and the session setting for that menu are both on.
        if (gc.twitchMode)
        {
            if (menuType == "Traits" || menuType == "Rewards" || menuType == "LevelFeelings")
            {
                showTwitchCountdown = true;
            }
        }
        if ((menuType == "Traits" && gc.sessionDataBig.twitchTraits ||
            menuType == "Rewards" && gc.sessionDataBig.twitchRewards ||
            menuType == "LevelFeelings" && gc.sessionDataBig.twitchLevelFeelings) && gc.sessionDataBig.twitchOn || showTwitchCountdown)
        {
            twitchCountdownOn = true;
            twitchCountdown = 0;
            if (menuType == "LevelFeelings")
            {
                agent.objectMult.SendChatAnnouncement("WaitingForTwitchVoteDisasters", string.Empty, string.Empty);
            }
            else if (menuType == "Traits")
            {
                agent.objectMult.SendChatAnnouncement("WaitingForTwitchVoteTraits", string.Empty, string.Empty);
            }
            // NewVote receives the final count, after any removed slots.
            gc.twitchFunctions.NewVote(numButtons);
        }

        // Unlock data is saved once here instead of in each Setup call.
        if (needSave)
        {
            gc.unlocks.SaveUnlockData();
        }

        // Gamepad players start with the first button selected, if any button remains.
        if (agent.controllerType == "Gamepad")
        {
            if (buttons.Count > 0)
            {
                agent.mainGUI.curSelected = buttons[0].GetComponent<Selectable>();
                agent.mainGUI.curSelectedChild = 0;
            }
        }

        scrollBar.value = 1;

        // set up vote reminder if needed
        if (twitchButtonNum > 0)
        {
            // Builds the reminder from twitchButtonNum; for 3 buttons it reads the label, then #1,
            // #2, #3 in yellow with white commas, then "...".
            gc.twitchFunctions.twitchVoteText.text = gc.nameDB.GetName("TwitchVote", "Interface") + "<color=yellow> ";
            for (int i = 0; i < twitchButtonNum; i++)
            {
                gc.twitchFunctions.twitchVoteText.text += "#" + (i + 1);
                if (i != twitchButtonNum - 1)
                {
                    gc.twitchFunctions.twitchVoteText.text += "</color><color=white>, </color><color=yellow>";
                }
            }
            gc.twitchFunctions.twitchVoteText.text += "</color>...";

            // send chat message
            string chatString = string.Empty;
            // Chat choices are numbered with the same offset as RefreshButtonText, (i + 1) +
            // (isPlayer - 1) * 5, so player 2's first trait is #6. Only Traits adds the player
            // marker in coop or four player mode.
            chatString += "/me *** " + gc.nameDB.GetName("TwitchVoteChat", "Interface");
            if (gc.coopMode || gc.fourPlayerMode)
            {
                if (menuType == "Traits")
                {
                    chatString += " (" + gc.nameDB.GetName("PlayerMarker" + agent.isPlayer, "Interface") + ")";
                }
            }
            chatString += ":  ";
            if (menuType == "Traits")
            {
                for (int i = 0; i < smallTraitList.Count; i++)
                {
                    chatString += "#" + ((i + 1) + ((agent.isPlayer - 1) * 5)) + " - " + gc.nameDB.GetName(smallTraitList[i].unlockName, "StatusEffect");
                    if (i != smallTraitList.Count - 1)
                    {
                        chatString += " | ";
                    }
                }
            }
            else if (menuType == "Rewards")
            {
                for (int i = 0; i < smallRewardList.Count; i++)
                {
                    chatString += "#" + ((i + 1) + ((agent.isPlayer - 1) * 5)) + " - " + gc.nameDB.GetName(smallRewardList[i].invItemName, "Item");
                    if (i != smallRewardList.Count - 1)
                    {
                        chatString += " | ";
                    }
                }
            }
            else if (menuType == "LevelFeelings")
            {
                for (int i = 0; i < smallLevelFeelingList.Count; i++)
                {
                    chatString += "#" + ((i + 1) + ((agent.isPlayer - 1) * 5)) + " - " + gc.nameDB.GetName("LevelFeeling" + smallLevelFeelingList[i] + "_Name", "Interface");
                    if (i != smallLevelFeelingList.Count - 1)
                    {
                        chatString += " | ";
                    }
                }
            }
            chatString += " ***";
            gc.twitchFunctions.CreateVoteText(chatString);
        }
    }

    /// <summary>
    /// Alpha is raised only for buttons still in the list when the coroutine resumes, so removed
    /// slots stay hidden.
    /// </summary>
    public IEnumerator MakeButtonsVisible()
    {
        yield return null;
        foreach (ButtonHelper button in buttons)
        {
            button.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    /// <summary>
    /// Gives a challenge button one of three looks: locked challenges get the red sprite and flag
    /// 3, active ones in gc.challenges get the selected sprite and flag 1, and others are fully
    /// reset. UpdateOtherVisibleMenus calls it again after a change made elsewhere.
    /// </summary>
    public void SetupChallenges(ButtonHelper myButtonHelper, Unlock myUnlock)
    {
        myButtonHelper.scrollingButtonType = myUnlock.unlockName;
        myButtonHelper.myText.text = gc.unlocks.GetChallengeName(myUnlock.unlockName);
        myButtonHelper.scrollingButtonUnlock = myUnlock;

        if (!myUnlock.unlocked)
        {
            myButtonHelper.scrollingHighlighted3 = true;
            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButtonRed;
            myButtonHelper.button.spriteState = highlightedSpriteState;
            myButtonHelper.button.interactable = true;
        }
        else if (gc.challenges.Contains(myButtonHelper.scrollingButtonType))
        {
            myButtonHelper.scrollingHighlighted = true;
            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButtonSelected;
            myButtonHelper.button.spriteState = highlightedSpriteState;
        }
        else
        {
            myButtonHelper.scrollingHighlighted = false;
            myButtonHelper.scrollingHighlighted2 = false;
            myButtonHelper.scrollingHighlighted3 = false;
            myButtonHelper.scrollingHighlighted4 = false;
            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButton;
            myButtonHelper.button.spriteState = highlightedSpriteState;
            myButtonHelper.button.interactable = true;
        }
    }

    /// <summary>
    /// Works out availability from prerequisites as SortUnlocks does and marks needSave when an
    /// unlock has just become available.
    /// </summary>
    public void SetupItemUnlocks(ButtonHelper myButtonHelper, Unlock myUnlock)
    {
        myButtonHelper.scrollingButtonType = myUnlock.unlockName;
        bool nowAvailable = true;

        if (!myUnlock.nowAvailable)
        {
            foreach (string prerequisite in myUnlock.prerequisites)
            {
                if (!gc.unlocks.IsUnlocked(prerequisite, "Item"))
                {
                    nowAvailable = false;
                }
            }
            if (nowAvailable)
            {
                myUnlock.nowAvailable = true;
                needSave = true;
            }
        }

        // Hidden items show ?????, with the red sprite and flag 3. Buyable items show name and
        // price, e.g. cost 20 reads "<name> - $20", with the locked sprite and flag 2. Owned items
        // show the name, with flag 4 set for entries switched off in the pool.
        if (!nowAvailable)
        {
            myButtonHelper.myText.text = "?????";
            myButtonHelper.scrollingHighlighted3 = true;
            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButtonRed;
            myButtonHelper.button.spriteState = highlightedSpriteState;
            myButtonHelper.button.interactable = true;
        }
        else if (!myUnlock.unlocked)
        {
            myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item") + " - $" + myUnlock.cost;
            myButtonHelper.scrollingHighlighted2 = true;
            myButtonHelper.scrollingHighlighted3 = false;
            myButtonHelper.scrollingHighlighted4 = false;
            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButtonLocked;
            myButtonHelper.button.spriteState = highlightedSpriteState;
            myButtonHelper.button.interactable = true;
        }
        else
        {
            myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item");
            myButtonHelper.scrollingHighlighted2 = false;
            myButtonHelper.scrollingHighlighted3 = false;
            if (myUnlock.notActive)
            {
                myButtonHelper.scrollingHighlighted4 = true;
            }
            else
            {
                myButtonHelper.scrollingHighlighted4 = false;
            }

            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButton;
            myButtonHelper.button.spriteState = highlightedSpriteState;
            myButtonHelper.button.interactable = true;
        }
        myButtonHelper.scrollingButtonUnlock = myUnlock;
    }

    /// <summary>
    /// Free items have no price. Once available, locked ones keep their name but get the red sprite
    /// and owned ones get the plain sprite; unavailable ones show ?????.
    /// </summary>
    public void SetupFreeItems(ButtonHelper myButtonHelper, Unlock myUnlock)
    {
        myButtonHelper.scrollingButtonType = myUnlock.unlockName;
        bool nowAvailable = true;

        if (!myUnlock.nowAvailable)
        {
            foreach (string prerequisite in myUnlock.prerequisites)
            {
                if (!gc.unlocks.IsUnlocked(prerequisite, "Item"))
                {
                    nowAvailable = false;
                }
            }
            if (nowAvailable)
            {
                myUnlock.nowAvailable = true;
                needSave = true;
            }
        }

        if (nowAvailable)
        {
            if (!myUnlock.unlocked)
            {
                myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item");
                myButtonHelper.scrollingHighlighted3 = true;
                SpriteState highlightedSpriteState = new SpriteState();
                highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButtonRed;
                myButtonHelper.button.spriteState = highlightedSpriteState;
                myButtonHelper.button.interactable = true;
            }
            else
            {
                myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item");
                myButtonHelper.scrollingHighlighted2 = false;
                myButtonHelper.scrollingHighlighted3 = false;
                myButtonHelper.scrollingHighlighted4 = false;
                SpriteState highlightedSpriteState = new SpriteState();
                highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButton;
                myButtonHelper.button.spriteState = highlightedSpriteState;
                myButtonHelper.button.interactable = true;
            }
        }
        else
        {
            myButtonHelper.myText.text = "?????";
            myButtonHelper.scrollingHighlighted3 = true;
            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButtonRed;
            myButtonHelper.button.spriteState = highlightedSpriteState;
            myButtonHelper.button.interactable = true;
        }
        myButtonHelper.scrollingButtonUnlock = myUnlock;
    }

    /// <summary>
    /// Character buttons carry no unlock; ShowDetails and PushedButton use the agent name fields
    /// instead.
    /// </summary>
    public void SetupCharacterSelect(ButtonHelper myButtonHelper, string agentName)
    {
        myButtonHelper.scrollingButtonType = agentName;
        myButtonHelper.myText.text = gc.nameDB.GetName(agentName, "Agent");

        myButtonHelper.scrollingHighlighted2 = false;
        myButtonHelper.scrollingHighlighted3 = false;
        myButtonHelper.scrollingHighlighted4 = false;
        SpriteState highlightedSpriteState = new SpriteState();
        highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButton;
        myButtonHelper.button.spriteState = highlightedSpriteState;
        myButtonHelper.button.interactable = true;
            
        myButtonHelper.scrollingButtonUnlock = null;
        myButtonHelper.scrollingButtonAgentName = agentName;
    }

    /// <summary>
    /// Same availability and display rules as SetupItemUnlocks, with names looked up as
    /// StatusEffect and prerequisites checked as Trait.
    /// </summary>
    public void SetupTraitUnlocks(ButtonHelper myButtonHelper, Unlock myUnlock)
    {
        myButtonHelper.scrollingButtonType = myUnlock.unlockName;
        bool nowAvailable = true;

        if (!myUnlock.nowAvailable)
        {
            foreach (string prerequisite in myUnlock.prerequisites)
            {
                if (!gc.unlocks.IsUnlocked(prerequisite, "Trait"))
                {
                    nowAvailable = false;
                }
            }
            if (nowAvailable)
            {
                myUnlock.nowAvailable = true;
                needSave = true;
            }
        }

        if (!nowAvailable)
        {
            myButtonHelper.myText.text = "?????";
            myButtonHelper.scrollingHighlighted3 = true;
            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButtonRed;
            myButtonHelper.button.spriteState = highlightedSpriteState;
            myButtonHelper.button.interactable = true;
        }
        else if (!myUnlock.unlocked)
        {
            myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "StatusEffect") + " - $" + myUnlock.cost;
            myButtonHelper.scrollingHighlighted2 = true;
            myButtonHelper.scrollingHighlighted3 = false;
            myButtonHelper.scrollingHighlighted4 = false;
            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButtonLocked;
            myButtonHelper.button.spriteState = highlightedSpriteState;
            myButtonHelper.button.interactable = true;
        }
        else
        {
            myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "StatusEffect");
            myButtonHelper.scrollingHighlighted2 = false;
            myButtonHelper.scrollingHighlighted3 = false;
            if (myUnlock.notActive)
            {
                myButtonHelper.scrollingHighlighted4 = true;
            }
            else
            {
                myButtonHelper.scrollingHighlighted4 = false;
            }

            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButton;
            myButtonHelper.button.spriteState = highlightedSpriteState;
            myButtonHelper.button.interactable = true;
        }
        myButtonHelper.scrollingButtonUnlock = myUnlock;
    }

    /// <summary>
    /// Marks needSave like the other Setup methods when prerequisites are met, then shows the item
    /// as selected when the current player's loadout list holds it. The price is cost2, and a count
    /// in brackets appears only for items whose rewardCount is not 1 and that are not armor, head
    /// armor or melee weapons; rewardCount 3 and cost2 4 read "&lt;name&gt; (3) - $4".
    /// </summary>
    public void SetupLoadouts(ButtonHelper myButtonHelper, Unlock myUnlock)
    {
        myButtonHelper.scrollingButtonType = myUnlock.unlockName;
        bool nowAvailable = true;

        if (!myUnlock.nowAvailable)
        {
            foreach (string prerequisite in myUnlock.prerequisites)
            {
                if (!gc.unlocks.IsUnlocked(prerequisite, "Loadout"))
                {
                    nowAvailable = false;
                }
            }
            if (nowAvailable)
            {
                myUnlock.nowAvailable = true;
                needSave = true;
            }
        }

        // Players 1 to 4 each have their own loadouts list in session data; any other isPlayer
        // value never shows as selected.
        if (agent.isPlayer == 1 && gc.sessionDataBig.loadouts1.Contains(myButtonHelper.scrollingButtonType) ||
            agent.isPlayer == 2 && gc.sessionDataBig.loadouts2.Contains(myButtonHelper.scrollingButtonType) ||
            agent.isPlayer == 3 && gc.sessionDataBig.loadouts3.Contains(myButtonHelper.scrollingButtonType) ||
            agent.isPlayer == 4 && gc.sessionDataBig.loadouts4.Contains(myButtonHelper.scrollingButtonType))
        {
            InvItem loadoutItem = new InvItem();
            loadoutItem.invItemName = myUnlock.unlockName;
            loadoutItem.SetupDetails(false);
            if (loadoutItem.rewardCount != 1 && !loadoutItem.isArmor && !loadoutItem.isArmorHead && loadoutItem.itemType != "WeaponMelee")
            {
                myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item") + " (" + loadoutItem.rewardCount + ") - $" + myUnlock.cost2;
            }
            else
            {
                myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item") + " - $" + myUnlock.cost2;
            }
            myButtonHelper.scrollingHighlighted = true;
            myButtonHelper.scrollingHighlighted2 = false;
            myButtonHelper.scrollingHighlighted3 = false;
            myButtonHelper.scrollingHighlighted4 = false;
            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButtonSelected;
            myButtonHelper.button.spriteState = highlightedSpriteState;
        }
        else
        {
            InvItem loadoutItem = new InvItem();
            loadoutItem.invItemName = myUnlock.unlockName;
            loadoutItem.SetupDetails(false);
            if (loadoutItem.rewardCount != 1 && !loadoutItem.isArmor && !loadoutItem.isArmorHead && loadoutItem.itemType != "WeaponMelee")
            {
                myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item") + " (" + loadoutItem.rewardCount + ") - $" + myUnlock.cost2;
            }
            else
            {
                myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item") + " - $" + myUnlock.cost2;
            }
            myButtonHelper.scrollingHighlighted = false;
            myButtonHelper.scrollingHighlighted2 = false;
            myButtonHelper.scrollingHighlighted3 = false;
            myButtonHelper.scrollingHighlighted4 = false;
            SpriteState highlightedSpriteState = new SpriteState();
            highlightedSpriteState.highlightedSprite = myButtonHelper.solidObjectButton;
            myButtonHelper.button.spriteState = highlightedSpriteState;
            myButtonHelper.button.interactable = true;
        }
        myButtonHelper.scrollingButtonUnlock = myUnlock;
    }

    /// <summary>
    /// Hides the vote panel unless a new vote has just begun, and shows the global nugget display
    /// again for the three buying menus that can hide it when they open.
    /// </summary>
    public void CloseScrollingMenu()
    {
        if (gc.loadComplete && !gc.twitchFunctions.justStartedNewVote)
        {
            gc.twitchFunctions.twitchVote.SetActive(false);
        }

        if (menuType == "Items" || menuType == "Loadouts" || menuType == "TraitUnlocks")
        {
            gc.nuggetDisplay.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the main instruction line for the menu type, then either shows gamepad hints with
    /// button sprites from playerControl or clears them for keyboard players; Traits and Floors
    /// drop the trigger hints. For non-personal menus it ends by refreshing the pool counters.
    /// </summary>
    public void SetInstructionText()
    {
        switch (menuType)
        {
            case "Challenges":
                instructionTextMain.text = gc.nameDB.GetName("ChallengesInstr", "Interface");
                if (!gc.serverPlayer)
                {
                    // Non-host players see a red host-only note; PushedButton ignores Challenges
                    // presses unless serverPlayer is set.
                    instructionTextMain.text += " <color=red>(" + gc.nameDB.GetName("HostOnly", "Interface") + ")</color>";
                }
                break;
            case "Floors":
                instructionTextMain.text = gc.nameDB.GetName("FloorsInstr", "Interface");
                break;
            case "Items":
                instructionTextMain.text = gc.nameDB.GetName("ItemsInstr", "Interface");
                break;
            case "FreeItems":
                instructionTextMain.text = gc.nameDB.GetName("FreeItemsInstr", "Interface");
                break;
            case "CharacterSelect":
                instructionTextMain.text = gc.nameDB.GetName("CharacterSelectScrollingInstr", "Interface");
                break;
            case "Loadouts":
                instructionTextMain.text = gc.nameDB.GetName("LoadoutsInstr", "Interface");
                break;
            case "TraitUnlocks":
                instructionTextMain.text = gc.nameDB.GetName("TraitUnlocksInstr", "Interface");
                break;
            case "Traits":
                instructionTextMain.text = gc.nameDB.GetName("TraitsInstr", "Interface");
                break;
            case "Rewards":
                instructionTextMain.text = gc.nameDB.GetName("RewardsInstr", "Interface");
                break;
            case "Achievements":
                instructionTextMain.text = gc.nameDB.GetName("AchievementsInstr", "Interface");
                break;
            case "LevelFeelings":
                instructionTextMain.text = gc.nameDB.GetName("LevelFeelingsInstr", "Interface");
                break;
            default:
                break;
        }

        instructionTextImage2.sprite = gc.playerControl.buttonA;
        instructionTextImage3.sprite = gc.playerControl.buttonRT;
        instructionTextImage4.sprite = gc.playerControl.buttonLT;
        if (isPersonal)
        {
            instructionTextImage5.sprite = gc.playerControl.buttonDPad;
        }

        // This check uses controllerTypeSpecific, while the other input checks in this class use
        // controllerType.
        if (agent.controllerTypeSpecific == "Keyboard")
        {
            instructionText1.text = string.Empty;
            instructionText2.text = string.Empty;
            instructionText3.text = string.Empty;
            instructionTextImage1.gameObject.SetActive(false);
            instructionTextImage2.gameObject.SetActive(false);
            instructionTextImage3.gameObject.SetActive(false);
            instructionTextImage4.gameObject.SetActive(false);
            if (isPersonal)
            {
                instructionText4.text = string.Empty;
                instructionTextImage5.gameObject.SetActive(false);
            }
        }
        else
        {
            instructionText1.text = string.Empty;
            instructionText2.text = gc.nameDB.GetName("ScrollingInstr4", "Interface");
            instructionText3.text = gc.nameDB.GetName("ScrollingInstr5", "Interface");
            Vector3 v1 = instructionText1.rectTransform.localPosition;
            Vector3 v2 = instructionText2.rectTransform.localPosition;
            Vector3 v3 = instructionText3.rectTransform.localPosition;
            // Gamepad hint texts keep their y and z but move to x 0 in personal menus and x 54
            // otherwise.
            if (isPersonal)
            {
                instructionText1.rectTransform.localPosition = new Vector3(0, v1.y, v1.z);
                instructionText2.rectTransform.localPosition = new Vector3(0, v2.y, v2.z);
                instructionText3.rectTransform.localPosition = new Vector3(0, v3.y, v3.z);
            }
            else
            {
                instructionText1.rectTransform.localPosition = new Vector3(54, v1.y, v1.z);
                instructionText2.rectTransform.localPosition = new Vector3(54, v2.y, v2.z);
                instructionText3.rectTransform.localPosition = new Vector3(54, v3.y, v3.z);
            }
            instructionTextImage1.gameObject.SetActive(false);
            instructionTextImage2.gameObject.SetActive(true);
            instructionTextImage3.gameObject.SetActive(true);
            instructionTextImage4.gameObject.SetActive(true);
            if (isPersonal && menuType == "CharacterSelect")
            {
                instructionText4.text = gc.nameDB.GetName("ScrollingInstr6", "Interface");
                instructionTextImage5.gameObject.SetActive(true);
            }
            else if (isPersonal)
            {
                instructionText4.text = string.Empty;
                instructionTextImage5.gameObject.SetActive(false);
            }
        }

        // Traits and Floors have no trigger actions, so those hints are hidden; in personal menus
        // the A hint moves 30 units below its original position.
        if (menuType == "Traits" || menuType == "Floors")
        {
            instructionTextImage3.gameObject.SetActive(false);
            instructionTextImage4.gameObject.SetActive(false);
            instructionText3.text = string.Empty;

            if (isPersonal)
            {
                instructionText2.transform.localPosition = new Vector2(instructionText2OriginalPosition.x, instructionText2OriginalPosition.y - 30);
                instructionTextImage2.transform.localPosition = new Vector2(-180, instructionTextImage2OriginalPosition.y - 30);
                instructionText4.text = string.Empty;
                instructionTextImage5.gameObject.SetActive(false);

                // When votes decide Traits, the A hint and its text are cleared as well, since
                // PushedButton ignores presses while the countdown runs.
                if (menuType == "Traits" && (gc.twitchMode || (gc.sessionDataBig.twitchOn && gc.sessionDataBig.twitchTraits)))
                {
                    instructionTextImage2.gameObject.SetActive(false);
                    instructionText2.text = string.Empty;
                }
                else
                {
                    if (agent.controllerTypeSpecific != "Keyboard")
                    {
                        instructionTextImage2.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (!isPersonal)
        {
            UpdateActiveCount();
        }
    }

    /// <summary>
    /// Counts active and unlocked entries and derives the minimum pool: 12 plus a third of the
    /// unlocked traits above 12, or 36 plus a third of the unlocked items above 36, using integer
    /// division that truncates toward zero. For example 27 unlocked traits give (15 / 3) + 12 = 17,
    /// while 10 give (-2 / 3) + 12 = 12.
    /// </summary>
    public void UpdateActiveCount()
    {
        if (menuType == "TraitUnlocks")
        {
            activeTraitCount = 0;
            int totalUnlocked = 0;
            for (int i = 0; i < gc.sessionDataBig.traitUnlocks.Count; i++)
            {
                if (!gc.sessionDataBig.traitUnlocks[i].notActive && gc.sessionDataBig.traitUnlocks[i].unlocked)
                {
                    activeTraitCount++;
                }
                if (gc.sessionDataBig.traitUnlocks[i].unlocked)
                {
                    totalUnlocked++;
                }
            }
            minTraits = ((totalUnlocked - 12) / 3) + 12;
            if (!isPersonal)
            {
                if (agent.controllerType == "Keyboard")
                {
                    instructionTextB1.text = gc.nameDB.GetName("PoolTraits1", "Interface");
                }
                else
                {
                    instructionTextB1.text = string.Empty;
                }
                instructionTextB2.text = gc.nameDB.GetName("PoolTraits2", "Interface") + " " + activeTraitCount;
                instructionTextB3.text = gc.nameDB.GetName("PoolTraits3", "Interface") + " " + minTraits;
            }
        }

        if (menuType == "Items")
        {
            activeRewardCount = 0;
            int totalUnlocked = 0;
            for (int i = 0; i < gc.sessionDataBig.itemUnlocks.Count; i++)
            {
                if (!gc.sessionDataBig.itemUnlocks[i].notActive && gc.sessionDataBig.itemUnlocks[i].unlocked)
                {
                    activeRewardCount++;
                }
                if (gc.sessionDataBig.itemUnlocks[i].unlocked)
                {
                    totalUnlocked++;
                }
            }
            // For example 60 unlocked items give (24 / 3) + 36 = 44 as the minimum.
            minRewards = ((totalUnlocked - 36) / 3) + 36;
            if (!isPersonal)
            {
                if (agent.controllerType == "Keyboard")
                {
                    instructionTextB1.text = gc.nameDB.GetName("PoolRewards1", "Interface");
                }
                else
                {
                    instructionTextB1.text = string.Empty;
                }
                instructionTextB2.text = gc.nameDB.GetName("PoolRewards2", "Interface") + " " + activeRewardCount;
                instructionTextB3.text = gc.nameDB.GetName("PoolRewards3", "Interface") + " " + minRewards;
            }
        }
    }

    /// <summary>
    /// Only non-personal menus have the InstructionTextB counters to flash.
    /// </summary>
    public void ActiveCountFlash()
    {
        if (!isPersonal)
        {
            StartCoroutine(ActiveCountFlash2());
        }
    }

    /// <summary>
    /// Turns the three counter lines red for three seconds of scaled time, then white again.
    /// </summary>
    IEnumerator ActiveCountFlash2()
    {
        instructionTextB1.color = Color.red;
        instructionTextB2.color = Color.red;
        instructionTextB3.color = Color.red;
        yield return new WaitForSeconds(1);
        yield return new WaitForSeconds(1);
        yield return new WaitForSeconds(1);
        instructionTextB1.color = Color.white;
        instructionTextB2.color = Color.white;
        instructionTextB3.color = Color.white;
    }

    /// <summary>
    /// The parameter menuType hides the field of the same name. In multiplayer it redraws only the
    /// local player's main scrolling menu, and only for Challenges; otherwise it redraws the open
    /// personal menus of the other local players that show this type. The redraw indexes buttons
    /// and listUnlocks up to numButtons, so those menus must still hold what OpenScrollingMenu
    /// built.
    /// </summary>
    public void UpdateOtherVisibleMenus(string menuType)
    {
        if (gc.multiplayerMode)
        {
            if (gc.multiplayerMode)
            {
                // sm is the local player's main scrolling menu, which can be this same instance.
                ScrollingMenu sm = gc.playerAgent.mainGUI.scrollingMenuScript;

                if (gc.playerAgent.mainGUI.openedScrollingMenu && gc.playerAgent.mainGUI.scrollingMenuScript.menuType == menuType)
                {
                    for (int i = 0; i < sm.numButtons; i++)
                    {
                        if (menuType == "Challenges")
                        {
                            sm.SetupChallenges(sm.buttons[i], sm.listUnlocks[i]);
                        }
                    }
                }
            }
        }
        else
        {
            // This agent's own personal menu is skipped; PushedButton has already updated it.
            for (int i = 0; i < gc.playerAgentList.Count; i++)
            {
                ScrollingMenu sm = gc.playerAgentList[i].mainGUI.scrollingMenuPersonalScript;
                if (gc.playerAgentList[i].mainGUI.openedScrollingMenuPersonal && gc.playerAgentList[i] != agent && sm.menuType == menuType)
                {
                    for (int j = 0; j < sm.numButtons; j++)
                    {
                        if (menuType == "Loadouts")
                        {
                            sm.SetupLoadouts(sm.buttons[j], sm.listUnlocks[j]);
                        }
                        else if (menuType == "Items")
                        {
                            sm.SetupItemUnlocks(sm.buttons[j], sm.listUnlocks[j]);
                        }
                        else if (menuType == "TraitUnlocks")
                        {
                            sm.SetupTraitUnlocks(sm.buttons[j], sm.listUnlocks[j]);
                        }
                        else if (menuType == "Challenges")
                        {
                            sm.SetupChallenges(sm.buttons[j], sm.listUnlocks[j]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts on a chosen button according to menuType: toggling challenges, starting a floor, taking
    /// a trait or reward, buying or toggling unlocks, giving free items, picking a character,
    /// buying loadouts and choosing level feelings. CountdownFinished also calls it with the vote
    /// winner.
    /// </summary>
    public void PushedButton(ButtonHelper myButton)
    {
        switch (menuType)
        {
            case "Challenges":
                // Only unlocked challenges, and only on the server, can be changed; every other
                // press plays CantDo.
                if (myButton.scrollingButtonUnlock.unlocked && gc.serverPlayer)
                {
                    // ClearAll removes every highlighted challenge from both challenge lists;
                    // CreateAMutator changes no challenge here but still plays the click and
                    // updates session data below.
                    if (myButton.scrollingButtonType == "ClearAll")
                    {
                        foreach(ButtonHelper buttonHelper in buttons)
                        {
                            if (buttonHelper.scrollingHighlighted)
                            {
                                buttonHelper.scrollingHighlighted = false;
                                SpriteState highlightedSpriteState = new SpriteState();
                                highlightedSpriteState.highlightedSprite = buttonHelper.solidObjectButton;
                                buttonHelper.button.spriteState = highlightedSpriteState;
                                gc.challenges.Remove(buttonHelper.scrollingButtonType);
                                gc.originalChallenges.Remove(buttonHelper.scrollingButtonType);
                            }
                        }
                        if (gc.multiplayerMode && gc.serverPlayer)
                        {
                            agent.objectMult.SendChatAnnouncement("ClearedAllChallenges", string.Empty, string.Empty);
                        }
                    }
                    else if (myButton.scrollingButtonType != "CreateAMutator")
                    {
                        if (!myButton.scrollingHighlighted)
                        {
                            // Before a challenge is added, any active challenge named in its
                            // cancellations is switched off, so it and the challenge it cancels
                            // are not both active.
                            foreach (string cancellation in myButton.scrollingButtonUnlock.cancellations)
                            {
                                if (gc.challenges.Contains(cancellation))
                                {
                                    foreach (ButtonHelper buttonHelper in buttons)
                                    {
                                        if (buttonHelper.scrollingButtonType == cancellation)
                                        {
                                            buttonHelper.scrollingHighlighted = false;
                                            SpriteState cancelledSpriteState = new SpriteState();
                                            cancelledSpriteState.highlightedSprite = buttonHelper.solidObjectButton;
                                            buttonHelper.button.spriteState = cancelledSpriteState;
                                            gc.challenges.Remove(buttonHelper.scrollingButtonType);
                                            gc.originalChallenges.Remove(buttonHelper.scrollingButtonType);
                                        }
                                    }
                                }
                            }
                            myButton.scrollingHighlighted = true;
                            SpriteState highlightedSpriteState = new SpriteState();
                            highlightedSpriteState.highlightedSprite = myButton.solidObjectButtonSelected;
                            myButton.button.spriteState = highlightedSpriteState;

                            gc.challenges.Add(myButton.scrollingButtonType);
                            gc.originalChallenges.Add(myButton.scrollingButtonType);
                            if (gc.multiplayerMode && gc.serverPlayer)
                            {
                                agent.objectMult.SendChatAnnouncement("AddedChallenge", myButton.scrollingButtonType, string.Empty);
                            }
                        }
                        else
                        {
                            myButton.scrollingHighlighted = false;
                            SpriteState highlightedSpriteState = new SpriteState();
                            highlightedSpriteState.highlightedSprite = myButton.solidObjectButton;
                            myButton.button.spriteState = highlightedSpriteState;

                            gc.challenges.Remove(myButton.scrollingButtonType);
                            gc.originalChallenges.Remove(myButton.scrollingButtonType);
                            if (gc.multiplayerMode && gc.serverPlayer)
                            {
                                agent.objectMult.SendChatAnnouncement("RemovedChallenge", myButton.scrollingButtonType, string.Empty);
                            }
                        }
                    }

                    // Session data is pointed at the current lists after every change, then the
                    // daily run text and other open Challenges menus are refreshed.
                    gc.sessionDataBig.challenges = gc.challenges;
                    gc.sessionDataBig.originalChallenges = gc.originalChallenges;
                    
                    gc.audioHandler.Play(gc.playerAgent, "ClickButton");
                    gc.SetDailyRunText();
                    UpdateOtherVisibleMenus(menuType);
                }
                else
                {
                    gc.audioHandler.Play(agent, "CantDo");
                }
                break;

            case "Floors":
                if (myButton.scrollingButtonUnlock.unlocked)
                {
                    // Floor4 and Floor5 do nothing until gc.level4Ready or gc.level5Ready is set.
                    if (myButton.scrollingButtonType == "Floor4" && !gc.level4Ready)
                    {
                        return;
                    }
                    else if (myButton.scrollingButtonType == "Floor5" && !gc.level5Ready)
                    {
                        return;
                    }

                    agent.mainGUI.HideScrollingMenu();
                    gc.mainGUI.ShowCharacterSelect();

                    // elevatorLevel for floors 1 to 5 is 1, 4, 7, 10, 13 normally, or 1, 3, 5, 7,
                    // 9 with QuickGame.
                    bool quickGame = gc.challenges.Contains("QuickGame");
                    switch (myButton.scrollingButtonType)
                    {
                        case "Floor1":
                            gc.sessionDataBig.elevatorLevel = 1;
                            break;
                        case "Floor2":
                            if (quickGame)
                            {
                                gc.sessionDataBig.elevatorLevel = 3;
                                break;
                            }
                            else
                            {
                                gc.sessionDataBig.elevatorLevel = 4;
                                break;
                            }
                        case "Floor3":
                            if (quickGame)
                            {
                                gc.sessionDataBig.elevatorLevel = 5;
                                break;
                            }
                            else
                            {
                                gc.sessionDataBig.elevatorLevel = 7;
                                break;
                            }
                        case "Floor4":
                            if (quickGame)
                            {
                                gc.sessionDataBig.elevatorLevel = 7;
                                break;
                            }
                            else
                            {
                                gc.sessionDataBig.elevatorLevel = 10;
                                break;
                            }
                        case "Floor5":
                            if (quickGame)
                            {
                                gc.sessionDataBig.elevatorLevel = 9;
                                break;
                            }
                            else
                            {
                                gc.sessionDataBig.elevatorLevel = 13;
                                break;
                            }
                    }

                    // In multiplayer the server announces the choice and tells clients to show
                    // character select; a client sends the choice to the server through a command
                    // instead.
                    if (gc.multiplayerMode)
                    {
                        if (gc.serverPlayer)
                        {
                            gc.playerAgent.objectMult.SendChatAnnouncement("WantsToGo", myButton.scrollingButtonType, string.Empty);
                            gc.playerAgent.objectMult.CallRpcForceShowCharacterSelect();
                        }
                        else
                        {
                            gc.playerAgent.objectMult.CallCmdForceShowCharacterSelect(myButton.scrollingButtonType);
                        }
                    }
                }
                break;

            case "Traits":
                // Direct presses are ignored while a vote countdown runs; CountdownFinished clears
                // the flag before pressing.
                if (!twitchCountdownOn)
                {
                    myButton.scrollingHighlighted = true;
                    SpriteState highlightedSpriteState = new SpriteState();
                    highlightedSpriteState.highlightedSprite = myButton.solidObjectButtonSelected;
                    myButton.button.spriteState = highlightedSpriteState;

                    if (gc.twitchMode || (gc.sessionDataBig.twitchOn && gc.sessionDataBig.twitchTraits))
                    {
                        gc.twitchFunctions.ShowWinner(myButton.scrollingButtonUnlock.unlockName, "StatusEffect", agent.isPlayer);
                    }

                    // The trait is added, levelsGained is lowered on both the agent and session
                    // data, and presses stop. With levels left, the buttons are hidden and
                    // OpenScrollingMenu runs again after 0.1 seconds to draw new choices; with
                    // none left, single player moves to a level feeling menu or the next level and
                    // coop or four player closes the personal menu.
                    if (agent == gc.playerAgent)
                    {
                        gc.playerAgent.statusEffects.AddTrait(myButton.scrollingButtonType);
                        agent.addedEndLevelTrait = true;
                        gc.playerAgent.skillPoints.levelsGained--;
                        gc.sessionData.levelsGained[gc.playerAgent.isPlayer]--;
                        gc.audioHandler.Play(agent, "AddTrait");
                        gc.playerAgent.objectMult.SendChatAnnouncement("ChoseTrait", myButton.scrollingButtonType, string.Empty);
                        canPressButtons = false;
                        if (gc.playerAgent.skillPoints.levelsGained == 0)
                        {
                            if (!gc.coopMode && !gc.fourPlayerMode)
                            {
                                if (gc.levelFeelingsScript.DoesNextLevelHaveFeeling(false))
                                {
                                    if (gc.sessionDataBig.twitchOn || gc.twitchMode)
                                    {
                                        if (gc.sessionDataBig.twitchLevelFeelings || gc.twitchMode)
                                        {
                                            if (gc.sessionData.nextLevelFeeling == string.Empty || gc.sessionData.nextLevelFeeling == null)
                                            {
                                                if (!gc.challenges.Contains("NoLevelFeelings") && !gc.levelFeelingsScript.CanceledAllLevelFeelings() && gc.serverPlayer && gc.levelFeelingsScript.GetLevelFeeling() != string.Empty)
                                                {
                                                    StartCoroutine(ShowMenuDelay("LevelFeelings", gc.playerAgent));
                                                    // Leaves the switch, so NextLevelDelay is not also
                                                    // started.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                StartCoroutine(NextLevelDelay());
                            }
                            else if (gc.fourPlayerMode)
                            {
                                StartCoroutine(PersonalMenuDelay());
                            }
                            else if (gc.coopMode)
                            {
                                StartCoroutine(PersonalMenuDelay());
                            }
                        }
                        else
                        {
                            foreach (ButtonHelper b in buttons)
                            {
                                b.gameObject.SetActive(false);
                            }
                            Invoke("OpenScrollingMenu", 0.1f);
                        }

                    }
                    else
                    {
                        // For another local player, the matching agent in playerAgentList goes
                        // through the same steps, without the chat announcement.
                        for (int i = 0; i < gc.playerAgentList.Count; i++)
                        {
                            Agent examineAgent = gc.playerAgentList[i];
                            if (examineAgent == agent)
                            {
                                examineAgent.statusEffects.AddTrait(myButton.scrollingButtonType);
                                examineAgent.addedEndLevelTrait = true;
                                examineAgent.skillPoints.levelsGained--;
                                gc.sessionData.levelsGained[examineAgent.isPlayer]--;
                                gc.audioHandler.Play(agent, "AddTrait");
                                canPressButtons = false;
                                if (examineAgent.skillPoints.levelsGained == 0)
                                {
                                    if (gc.coopMode || gc.fourPlayerMode)
                                    {
                                        StartCoroutine(PersonalMenuDelay());
                                    }
                                    else
                                    {
                                        if (gc.levelFeelingsScript.DoesNextLevelHaveFeeling(false))
                                        {
                                            if (gc.sessionDataBig.twitchOn || gc.twitchMode)
                                            {
                                                if (gc.sessionDataBig.twitchLevelFeelings || gc.twitchMode)
                                                {
                                                    if (gc.sessionData.nextLevelFeeling == string.Empty || gc.sessionData.nextLevelFeeling == null)
                                                    {
                                                        if (!gc.challenges.Contains("NoLevelFeelings") && !gc.levelFeelingsScript.CanceledAllLevelFeelings() && gc.serverPlayer && gc.levelFeelingsScript.GetLevelFeeling() != string.Empty)
                                                        {
                                                            StartCoroutine(ShowMenuDelay("LevelFeelings", gc.playerAgent));
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        StartCoroutine(NextLevelDelay());
                                    }
                                }
                                else
                                {
                                    foreach (ButtonHelper b in buttons)
                                    {
                                        b.gameObject.SetActive(false);
                                    }
                                    Invoke("OpenScrollingMenu", 0.1f);
                                }

                            }
                        }
                    }
                }
                break;

            case "Items":
                // Locked but available items are bought when nuggets cover the cost, and locked
                // hidden items are refused. Owned items toggle notActive, but switching one off is
                // refused while activeRewardCount is at or below minRewards, e.g. 44 active
                // against a minimum of 44. Every change redraws all buttons, other open Items
                // menus and the counters.
                Unlock item = myButton.scrollingButtonUnlock;
                if (!item.unlocked && item.nowAvailable)
                {
                    if (item.cost <= gc.sessionDataBig.nuggets)
                    {
                        gc.unlocks.SubtractNuggets(item.cost);
                        gc.unlocks.DoUnlock(myButton.scrollingButtonType, "Item");
                        UpdateActiveCount();
                        gc.audioHandler.Play(agent, "BuyUnlock");
                        for (int i = 0; i < numButtons; i++)
                        {
                            SetupItemUnlocks(buttons[i], listUnlocks[i]);
                        }
                        UpdateOtherVisibleMenus(menuType);
                    }
                    else
                    {
                        gc.audioHandler.Play(agent, "CantDo");
                    }
                }
                else if (!item.unlocked)
                {
                    gc.audioHandler.Play(agent, "CantDo");
                }
                else if (item.unlocked)
                {
                    bool toggle = true;
                    if (!item.notActive && activeRewardCount <= minRewards)
                    {
                        gc.audioHandler.Play(agent, "CantDo");
                        ActiveCountFlash();
                        toggle = false;
                    }
                    if (toggle)
                    {
                        if (item.notActive)
                        {
                            item.notActive = false;
                        }
                        else
                        {
                            item.notActive = true;
                        }
                        gc.audioHandler.Play(gc.playerAgent, "ClickButton");

                        for (int i = 0; i < numButtons; i++)
                        {
                            SetupItemUnlocks(buttons[i], listUnlocks[i]);
                        }

                        UpdateOtherVisibleMenus(menuType);
                        UpdateActiveCount();
                        gc.unlocks.SaveUnlockData();
                    }
                }
                break;

            case "FreeItems":
                // Owned free items are given to the agent as a new item with its initCount through
                // AddItemOrDrop, with pickup sounds turned off around the call; locked ones play
                // CantDo.
                Unlock item2 = myButton.scrollingButtonUnlock;
                if (item2.unlocked)
                {
                    InvItem newInvItem1 = new InvItem();
                    newInvItem1.invItemName = item2.unlockName;
                    newInvItem1.SetupDetails(false);
                    newInvItem1.invItemCount = newInvItem1.initCount;
                    agent.inventory.DontPlayPickupSounds(true);
                    agent.agentInvDatabase.AddItemOrDrop(newInvItem1);
                    agent.inventory.DontPlayPickupSounds(false);
                    gc.audioHandler.Play(agent, "UseItemTeleporter");
                }
                else
                {
                    gc.audioHandler.Play(agent, "CantDo");
                }
                break;

            case "CharacterSelect":
                agent.mainGUI.arcadeGUIScript.SelectedCharacter(myButton.scrollingButtonType);
                break;

            case "Loadouts":
                // Each player holds at most one loadout, and the current one's cost2 counts as
                // refunded when funds are checked. For example, with 3 nuggets, a current cost2 of
                // 4 and a new cost2 of 6, the 7 available cover 6, so SubtractNuggets is passed 2.
                if (!myButton.scrollingHighlighted)
                {
                    Unlock currentUnlock = null;
                    if (agent.isPlayer == 1 && gc.sessionDataBig.loadouts1.Count != 0)
                    {
                        currentUnlock = gc.unlocks.GetUnlock(gc.sessionDataBig.loadouts1[0], "Item");
                    }
                    else if (agent.isPlayer == 2 && gc.sessionDataBig.loadouts2.Count != 0)
                    {
                        currentUnlock = gc.unlocks.GetUnlock(gc.sessionDataBig.loadouts2[0], "Item");
                    }
                    else if (agent.isPlayer == 3 && gc.sessionDataBig.loadouts3.Count != 0)
                    {
                        currentUnlock = gc.unlocks.GetUnlock(gc.sessionDataBig.loadouts3[0], "Item");
                    }
                    else if (agent.isPlayer == 4 && gc.sessionDataBig.loadouts4.Count != 0)
                    {
                        currentUnlock = gc.unlocks.GetUnlock(gc.sessionDataBig.loadouts4[0], "Item");
                    }

                    int nuggetReturn = 0;
                    int myNuggets = gc.sessionDataBig.nuggets;
                    if (currentUnlock != null)
                    {
                        nuggetReturn = currentUnlock.cost2;
                        myNuggets += nuggetReturn;
                    }

                    // add
                    if (myButton.scrollingButtonUnlock.cost2 <= myNuggets)
                    {
                        gc.unlocks.SubtractNuggets(myButton.scrollingButtonUnlock.cost2 - nuggetReturn);
                        gc.sessionDataBig.loadoutNuggetsSpent = myButton.scrollingButtonUnlock.cost2;

                        // Every button loses the selected look first, so only the new choice stays
                        // highlighted.
                        foreach (ButtonHelper b in buttons)
                        {
                            b.scrollingHighlighted = false;
                            SpriteState highlightedSpriteState = new SpriteState();
                            highlightedSpriteState.highlightedSprite = b.solidObjectButton;
                            b.button.spriteState = highlightedSpriteState;
                        }
                        myButton.scrollingHighlighted = true;
                        SpriteState highlightedSpriteState2 = new SpriteState();
                        highlightedSpriteState2.highlightedSprite = myButton.solidObjectButtonSelected;
                        myButton.button.spriteState = highlightedSpriteState2;
                        if (agent.isPlayer == 1)
                        {
                            gc.sessionDataBig.loadouts1.Clear();
                            gc.sessionDataBig.loadouts1.Add(myButton.scrollingButtonType);
                        }
                        else if (agent.isPlayer == 2)
                        {
                            gc.sessionDataBig.loadouts2.Clear();
                            gc.sessionDataBig.loadouts2.Add(myButton.scrollingButtonType);
                        }
                        else if (agent.isPlayer == 3)
                        {
                            gc.sessionDataBig.loadouts3.Clear();
                            gc.sessionDataBig.loadouts3.Add(myButton.scrollingButtonType);
                        }
                        else if (agent.isPlayer == 4)
                        {
                            gc.sessionDataBig.loadouts4.Clear();
                            gc.sessionDataBig.loadouts4.Add(myButton.scrollingButtonType);
                        }
                        gc.audioHandler.Play(agent, "BuyItem");
                    }
                    else
                    {
                        gc.audioHandler.Play(agent, "CantDo");
                    }
                }
                else
                {
                    // Pressing the selected loadout refunds its full cost2 and removes it from the
                    // player's list.
                    gc.unlocks.AddNuggets(myButton.scrollingButtonUnlock.cost2);
                    gc.sessionDataBig.loadoutNuggetsSpent = 0;
                    
                    myButton.scrollingHighlighted = false;
                    SpriteState highlightedSpriteState = new SpriteState();
                    highlightedSpriteState.highlightedSprite = myButton.solidObjectButton;
                    myButton.button.spriteState = highlightedSpriteState;
                    if (agent.isPlayer == 1)
                    {
                        gc.sessionDataBig.loadouts1.Remove(myButton.scrollingButtonType);
                    }
                    else if (agent.isPlayer == 2)
                    {
                        gc.sessionDataBig.loadouts2.Remove(myButton.scrollingButtonType);
                    }
                    else if (agent.isPlayer == 3)
                    {
                        gc.sessionDataBig.loadouts3.Remove(myButton.scrollingButtonType);
                    }
                    else if (agent.isPlayer == 4)
                    {
                        gc.sessionDataBig.loadouts4.Remove(myButton.scrollingButtonType);
                    }
                    gc.audioHandler.Play(agent, "SellItem");
                }
                break;

            case "TraitUnlocks":
                // Same buy and pool rules as Items, using activeTraitCount and minTraits.
                Unlock trait = myButton.scrollingButtonUnlock;
                if (!trait.unlocked && trait.nowAvailable)
                {
                    if (trait.cost <= gc.sessionDataBig.nuggets)
                    {
                        gc.unlocks.SubtractNuggets(trait.cost);
                        gc.unlocks.DoUnlock(myButton.scrollingButtonType, "Trait");
                        UpdateActiveCount();
                        gc.audioHandler.Play(agent, "BuyUnlock");
                        for (int i = 0; i < numButtons; i++)
                        {
                            SetupTraitUnlocks(buttons[i], listUnlocks[i]);
                        }
                        UpdateOtherVisibleMenus(menuType);
                    }
                    else
                    {
                        gc.audioHandler.Play(agent, "CantDo");
                    }
                }
                else if (!trait.unlocked)
                {
                    gc.audioHandler.Play(agent, "CantDo");
                }
                else if (trait.unlocked)
                {
                    bool toggle = true;
                    if (!trait.notActive && activeTraitCount <= minTraits)
                    {
                        gc.audioHandler.Play(agent, "CantDo");
                        ActiveCountFlash();
                        toggle = false;
                    }
                    if (toggle)
                    {
                        if (trait.notActive)
                        {
                            trait.notActive = false;
                        }
                        else
                        {
                            trait.notActive = true;
                        }
                        gc.audioHandler.Play(gc.playerAgent, "ClickButton");

                        for (int i = 0; i < numButtons; i++)
                        {
                            SetupTraitUnlocks(buttons[i], listUnlocks[i]);
                        }

                        UpdateOtherVisibleMenus(menuType);
                        UpdateActiveCount();
                        gc.unlocks.SaveUnlockData();
                    }
                }
                break;

            case "Rewards":
                // A reward choice stops input, writes the winner to the vote panel and chat, and
                // hands the item over in HideRewardsDelay after the wait.
                if (!twitchCountdownOn)
                {
                    myButton.scrollingHighlighted = true;
                    SpriteState highlightedSpriteState = new SpriteState();
                    highlightedSpriteState.highlightedSprite = myButton.solidObjectButtonSelected;
                    myButton.button.spriteState = highlightedSpriteState;

                    gc.audioHandler.Play(agent, "ChooseReward");
                    canPressButtons = false;

                    gc.twitchFunctions.twitchVoteText.text = gc.nameDB.GetName("Winner", "Interface") + "\n<color=yellow>" + gc.nameDB.GetName(myButton.scrollingButtonItem.invItemName, "Item") + "</color> ";
                    gc.twitchFunctions.PostMessage("/me *** " + gc.nameDB.GetName("TwitchWinnerChat", "Interface") + ":  " + gc.nameDB.GetName(myButton.scrollingButtonItem.invItemName, "Item") + " ***");
                    StartCoroutine(HideRewardsDelay(myButton));
                }
                break;

            case "LevelFeelings":
                // The chosen feeling becomes sessionData.nextLevelFeeling before NextLevelDelay
                // finishes the level.
                if (!twitchCountdownOn)
                {
                    myButton.scrollingHighlighted = true;
                    SpriteState highlightedSpriteState = new SpriteState();
                    highlightedSpriteState.highlightedSprite = myButton.solidObjectButtonSelected;
                    myButton.button.spriteState = highlightedSpriteState;

                    gc.sessionData.nextLevelFeeling = myButton.scrollingButtonLevelFeeling;
                    gc.audioHandler.Play(agent, "ChooseDisaster");
                    canPressButtons = false;

                    gc.twitchFunctions.twitchVoteText.text = gc.nameDB.GetName("Winner", "Interface") + "\n<color=yellow>" + gc.nameDB.GetName("LevelFeeling" + myButton.scrollingButtonLevelFeeling + "_Name", "Interface") + "</color> ";
                    gc.twitchFunctions.PostMessage("/me *** " + gc.nameDB.GetName("TwitchWinnerChat", "Interface") + ":  " + gc.nameDB.GetName("LevelFeeling" + myButton.scrollingButtonLevelFeeling + "_Name", "Interface") + " ***");
                    gc.playerAgent.objectMult.SendChatAnnouncement("ChoseDisaster", myButton.scrollingButtonType, string.Empty);
                    StartCoroutine(NextLevelDelay());
                }
                break;
                
            case "Achievements":

                break;

            case "Loadout":

                break;

            default:

                break;
        }
    }

    /// <summary>
    /// Scrolls the character details text by scrollDelta times 100 units, kept between
    /// MinDetailsScroll and MaxDetailsScroll. A negative delta raises y, e.g. y 300 with delta -1
    /// becomes 400; such a delta is ignored once the details scrollbar is at 0.
    /// </summary>
    public void DoDetailsScroll(float scrollDelta)
    {
        RectTransform r = detailsText.GetComponent<RectTransform>();
        RectTransform r2 = scrollBarDetails.GetComponent<RectTransform>();
        MaxDetailsScroll = r.rect.height - r2.rect.height;

        if (scrollBarDetails.value <= 0 && scrollDelta < 0)
        {
            return;
        }

        r.anchoredPosition += new Vector2(0, -scrollDelta * DetailsScrollSpeed);
        if (r.anchoredPosition.y < MinDetailsScroll)
        {
            r.anchoredPosition = new Vector2(0, MinDetailsScroll);
        }
        else if (r.anchoredPosition.y > MaxDetailsScroll)
        {
            r.anchoredPosition = new Vector2(0, MaxDetailsScroll);
        }
    }

    /// <summary>
    /// Fills the details panel for the highlighted button, checking in order: level feeling,
    /// character, reward item, then unlock. It also records the current button and, for gamepad
    /// players, scrolls the list toward it and updates the pool hint.
    /// </summary>
    public void ShowDetails(ButtonHelper myButton)
    {
        // After a trait has been taken in this opening, trait details are left unchanged.
        if (agent != null && myButton.scrollingButtonUnlock != null)
        {
            if (myButton.scrollingButtonUnlock.unlockType == "Trait" && agent.addedEndLevelTrait)
            {
                return;
            }
        }

        if (myButton.scrollingButtonLevelFeeling != string.Empty && myButton.scrollingButtonLevelFeeling != null)
        {
            detailsTitle.text = gc.nameDB.GetName("LevelFeeling" + myButton.scrollingButtonLevelFeeling + "_Name", "Interface");
            detailsText.text = gc.nameDB.GetName("LevelFeeling" + myButton.scrollingButtonLevelFeeling + "_Desc", "Description");
            detailsImage.gameObject.SetActive(false);
        }
        else if (myButton.scrollingButtonAgentName != string.Empty && myButton.scrollingButtonAgentName != null)
        {
            detailsTitle.text = gc.nameDB.GetName(myButton.scrollingButtonAgentName, "Agent");
            ShowAgentStats(myButton.scrollingButtonAgentName);
            // The details scrollbar returns to the top only when moving to a different character.
            if (myButton.scrollingButtonAgentName != previousButtonName)
            {
                scrollBarDetails.value = 1;
            }
            previousButtonName = myButton.scrollingButtonAgentName;
        }
        else if (myButton.scrollingButtonItem != null)
        {
            detailsTitle.text = myButton.scrollingButtonItem.invItemRealName;
            detailsText.text = myButton.scrollingButtonItem.invItemDescription;
            detailsImage.gameObject.SetActive(true);
            detailsImage.sprite = gr.itemDic[myButton.scrollingButtonItem.invItemName];
        }
        else
        {
            // Names with the NoD_ prefix show Remove with the level feeling named after the prefix
            // is stripped; NoD_X uses the key LevelFeelingX_Name.
            if (myButton.scrollingButtonUnlock.unlockName.Contains("NoD_"))
            {
                string myName = Regex.Replace(myButton.scrollingButtonUnlock.unlockName, "NoD_", string.Empty);
                detailsTitle.text = gc.nameDB.GetName("Remove", "Interface") + " - " + gc.nameDB.GetName("LevelFeeling" + myName + "_Name", "Interface");
            }
            else
            {
                detailsTitle.text = gc.nameDB.GetName(myButton.scrollingButtonUnlock.unlockName, myButton.scrollingButtonUnlock.unlockNameType);
            }
            if (myButton.scrollingButtonUnlock.unlockType == "Challenge")
            {
                if (myButton.scrollingButtonUnlock.unlockName.Contains("NoD_"))
                {
                    detailsText.text = gc.nameDB.GetName("NoDisasterDescription", "Unlock");
                }
                else
                {
                    // Challenge descriptions use the key D_ plus the unlock name.
                    detailsText.text = gc.nameDB.GetName("D_" + myButton.scrollingButtonUnlock.unlockName, myButton.scrollingButtonUnlock.unlockDescriptionType);
                }
            }
            else if (myButton.scrollingButtonUnlock.unlockType == "Floor")
            {
                detailsTitle.text = gc.nameDB.GetName(myButton.scrollingButtonUnlock.unlockName + "Name", myButton.scrollingButtonUnlock.unlockNameType);
            }
            else
            {
                detailsText.text = gc.nameDB.GetName(myButton.scrollingButtonUnlock.unlockName, myButton.scrollingButtonUnlock.unlockDescriptionType);
            }
            
            if (myButton.scrollingButtonUnlock.unlockType == "Item" || myButton.scrollingButtonUnlock.unlockType == "Loadout")
            {
                detailsImage.gameObject.SetActive(true);
                detailsImage.sprite = gr.itemDic[myButton.scrollingButtonUnlock.unlockName];
            }
            else
            {
                detailsImage.gameObject.SetActive(false);
            }

            // Locked challenges and floors add prerequisite info from GetSpecialUnlockInfo; an
            // unlocked floor shows no text.
            if (myButton.scrollingButtonUnlock.unlockType == "Challenge")
            {
                if (!myButton.scrollingButtonUnlock.unlocked)
                {
                    detailsText.text += "\n\n<color=cyan>" + gc.nameDB.GetName("Prerequisites", "Unlock") + "\n</color>";
                    detailsText.text += gc.unlocks.GetSpecialUnlockInfo(myButton.scrollingButtonUnlock.unlockName, myButton.scrollingButtonUnlock);
                }
            }
            else if (myButton.scrollingButtonUnlock.unlockType == "Floor")
            {
                if (!myButton.scrollingButtonUnlock.unlocked)
                {
                    detailsText.text = "<color=cyan>" + gc.nameDB.GetName("Prerequisites", "Unlock") + "\n</color>";
                    detailsText.text += gc.unlocks.GetSpecialUnlockInfo(myButton.scrollingButtonUnlock.unlockName, myButton.scrollingButtonUnlock);
                }
                else
                {
                    detailsText.text = string.Empty;
                }
            }
            else if (myButton.scrollingButtonUnlock.unlockType == "Item" || myButton.scrollingButtonUnlock.unlockType == "Trait" || myButton.scrollingButtonUnlock.unlockType == "Loadout")
            {
                // Hidden items, traits and loadouts show ????? as title and list each unmet
                // prerequisite; a prerequisite that is itself not yet available also shows as
                // ?????. Items and loadouts look it up in listUnlocks, traits in the full trait
                // unlock list.
                if (!myButton.button.interactable || myButton.scrollingHighlighted3)
                {
                    detailsTitle.text = "?????";
                    detailsImage.gameObject.SetActive(false);
                    detailsText.text = "<color=cyan>" + gc.nameDB.GetName("Prerequisites", "Unlock") + "\n</color>";
                    foreach (string prerequisite in myButton.scrollingButtonUnlock.prerequisites)
                    {
                        bool unlocked = false;
                        if (myButton.scrollingButtonUnlock.unlockType == "Item")
                        {
                            if (!gc.unlocks.IsUnlocked(prerequisite, "Item"))
                            {
                                if (myButton.scrollingButtonUnlock.unlockType == "Item")
                                {
                                    foreach (Unlock u in listUnlocks)
                                    {
                                        if (u.unlockName == prerequisite && u.nowAvailable == false)
                                        {
                                            unlocked = true;
                                        }
                                    }
                                }

                                if (unlocked)
                                {
                                    detailsText.text += "?????\n";
                                }
                                else if (myButton.scrollingButtonUnlock.unlockType == "Item")
                                {
                                    detailsText.text += gc.nameDB.GetName(prerequisite, "Item") + "\n";
                                }
                            }
                        }
                        else if (myButton.scrollingButtonUnlock.unlockType == "Loadout")
                        {
                            if (!gc.unlocks.IsUnlocked(prerequisite, "Loadout"))
                            {
                                if (myButton.scrollingButtonUnlock.unlockType == "Loadout")
                                {
                                    foreach (Unlock u in listUnlocks)
                                    {
                                        if (u.unlockName == prerequisite && u.nowAvailable == false)
                                        {
                                            unlocked = true;
                                        }
                                    }
                                }

                                if (unlocked)
                                {
                                    detailsText.text += "?????\n";
                                }
                                else if (myButton.scrollingButtonUnlock.unlockType == "Loadout")
                                {
                                    detailsText.text += gc.nameDB.GetName(prerequisite, "Item") + "\n";
                                }
                            }
                        }
                        else if (myButton.scrollingButtonUnlock.unlockType == "Trait")
                        {
                            if (!gc.unlocks.IsUnlocked(prerequisite, "Trait"))
                            {
                                if (myButton.scrollingButtonUnlock.unlockType == "Trait")
                                {
                                    foreach (Unlock u in gc.sessionDataBig.traitUnlocks)
                                    {
                                        if (u.unlockName == prerequisite && u.nowAvailable == false)
                                        {
                                            unlocked = true;
                                        }
                                    }
                                }

                                if (unlocked)
                                {
                                    detailsText.text += "?????\n";
                                }
                                else if (myButton.scrollingButtonUnlock.unlockType == "Trait")
                                {
                                    detailsText.text += gc.nameDB.GetName(prerequisite, "StatusEffect") + "\n";
                                }
                            }
                        }
                    }
                }
            }
        }

        curSelectedButtonNum = myButton.scrollingButtonNum;
        curSelectedButton = myButton;

        if (agent.controllerType == "Gamepad")
        {
            // Scrolls so the selected button sits near the middle. yOffset cancels, leaving 1 - (n
            // - 5) / (numButtons - 11) with 12 rows on screen; button 10 of 30 gives 1 - 5/19,
            // about 0.74, and near the ends the formula leaves the 0 to 1 range.
            scrollBar.value = 1 - yOffset / ((numButtons - numButtonsOnScreen + 1) * yOffset) * (myButton.scrollingButtonNum - ((numButtonsOnScreen / 2) - 1));
        
            // On the main pool menus the A hint offers adding or removing an owned entry from the
            // pool, or falls back to ScrollingInstr4 for locked entries.
            if (menuType == "TraitUnlocks" || menuType == "Items")
            {
                if (!isPersonal)
                {
                    if (myButton.scrollingButtonUnlock.unlocked)
                    {
                        if (myButton.scrollingButtonUnlock.notActive)
                        {
                            instructionText2.text = gc.nameDB.GetName("AddToPool", "Interface");
                        }
                        else
                        {
                            instructionText2.text = gc.nameDB.GetName("RemoveFromPool", "Interface");
                        }
                    }
                    else
                    {
                        instructionText2.text = gc.nameDB.GetName("ScrollingInstr4", "Interface");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the label for Traits, Rewards and LevelFeelings and, when votes are on for that menu,
    /// appends the vote number and its current count.
    /// </summary>
    public void RefreshButtonText(int buttonNum, ButtonHelper myButtonHelper)
    {
        switch (menuType)
        {
            case "Traits":
                myButtonHelper.myText.text = gc.nameDB.GetName(smallTraitList[buttonNum].unlockName, "StatusEffect");
                if (gc.twitchMode || gc.sessionDataBig.twitchOn)
                {
                    if (gc.sessionDataBig.twitchTraits || gc.twitchMode)
                    {
                        // Traits read the counter block of the agent's player number, five
                        // counters per player; player 3's button 1 reads voteCount[11] and is
                        // labelled #12.
                        int myVote = gc.twitchFunctions.voteCount[buttonNum];
                        if (agent.isPlayer == 2)
                        {
                            myVote = gc.twitchFunctions.voteCount[buttonNum + 5];
                        }
                        if (agent.isPlayer == 3)
                        {
                            myVote = gc.twitchFunctions.voteCount[buttonNum + 10];
                        }
                        if (agent.isPlayer == 4)
                        {
                            myVote = gc.twitchFunctions.voteCount[buttonNum + 15];
                        }
                        myButtonHelper.myText.text += " <color=yellow>#" + ((buttonNum + 1) + ((agent.isPlayer - 1) * 5)) + "</color> <color=cyan>(" + myVote + ")</color>";
                    }
                }
                break;

            case "Rewards":
                myButtonHelper.myText.text = smallRewardList[buttonNum].invItemRealName;
                if (gc.twitchMode || gc.sessionDataBig.twitchOn)
                {
                    if (gc.sessionDataBig.twitchRewards || gc.twitchMode)
                    {
                        myButtonHelper.myText.text += " <color=yellow>#" + ((buttonNum + 1) + ((agent.isPlayer - 1) * 5)) + "</color> <color=cyan>(" + gc.twitchFunctions.voteCount[buttonNum] + ")</color>";
                    }
                }
                break;

            case "LevelFeelings":
                myButtonHelper.myText.text = gc.nameDB.GetName("LevelFeeling" + myButtonHelper.scrollingButtonType + "_Name", "Interface");
                if (gc.twitchMode || gc.sessionDataBig.twitchOn)
                {
                    if (gc.sessionDataBig.twitchLevelFeelings || gc.twitchMode)
                    {
                        myButtonHelper.myText.text += " <color=yellow>#" + ((buttonNum + 1) + ((agent.isPlayer - 1) * 5)) + "</color> <color=cyan>(" + gc.twitchFunctions.voteCount[buttonNum] + ")</color>";
                    }
                }
                break;
            
            default:
                break;
        }
    }

    /// <summary>
    /// Waits 3 seconds when votes are on, otherwise 1, in scaled time, then replaces the main menu
    /// with newMenuType for myAgent.
    /// </summary>
    IEnumerator ShowMenuDelay(string newMenuType, Agent myAgent)
    {
        if (gc.twitchMode || gc.sessionDataBig.twitchOn)
        {
            yield return new WaitForSeconds(3);
        }
        else
        {
            yield return new WaitForSeconds(1);
        }
        gc.mainGUI.HideScrollingMenu();
        gc.mainGUI.ShowScrollingMenu(newMenuType, null, myAgent);
    }

    /// <summary>
    /// Same wait, then closes this agent's personal menu.
    /// </summary>
    IEnumerator PersonalMenuDelay()
    {
        if (gc.twitchMode || gc.sessionDataBig.twitchOn)
        {
            yield return new WaitForSeconds(3);
        }
        else
        {
            yield return new WaitForSeconds(1);
        }
        agent.mainGUI.HideScrollingMenuPersonal();
    }

    /// <summary>
    /// Same wait, then finishes the level: the server waits for everyone through loadLevel, and a
    /// client sends its finish command.
    /// </summary>
    public IEnumerator NextLevelDelay()
    {
        if (gc.twitchMode || gc.sessionDataBig.twitchOn)
        {
            yield return new WaitForSeconds(3);
        }
        else
        {
            yield return new WaitForSeconds(1);
        }

        if (gc.serverPlayer)
        {
            gc.loadLevel.StartCoroutine(gc.loadLevel.WaitForEveryoneToFinishLevel());
        }
        else if (!gc.serverPlayer)
        {
            gc.playerAgent.objectMult.CallCmdFinishLevelRealMult();
        }
    }

    /// <summary>
    /// Waits 1 or 3 seconds of unscaled time, so a changed Time.timeScale does not stretch it. It
    /// then gives the chosen reward, or drops it when the agent lacks space for twitchQuest's
    /// reward, closes the menu and restores the time scale.
    /// </summary>
    IEnumerator HideRewardsDelay(ButtonHelper myButton)
    {
        float secondsTime = Time.unscaledTime;
        int mySeconds = 1;
        if (gc.twitchMode || gc.sessionDataBig.twitchOn)
        {
            mySeconds = 3;
        }
        while (Time.unscaledTime - secondsTime < mySeconds)
        {
            yield return null;
        }

        Agent myAgent = agent;
        Quest myQuest = gc.quests.twitchQuest;
        InvItem myItem = myButton.scrollingButtonItem;
        // drop
        if (!gc.quests.AgentHasSpaceForReward(myAgent, myQuest))
        {
            if (myButton.scrollingButtonItem != null)
            {
                myAgent.inventory.DropNewItem(myItem);
            }
        }
        // give
        else
        {
            if (myButton.scrollingButtonItem != null)
            {
                myAgent.inventory.AddItem(myItem.invItemName, myItem.invItemCount);
                myItem.ShowPickingUpText(myAgent);
            }
        }
        gc.mainGUI.HideScrollingMenu();
        // Time returns to selectedTimeScale, except 0.2 in single player with slowMotionMenus when
        // CanSpeedUpAfterScrollingMenu is false.
        if (gc.mainGUI.CanSpeedUpAfterScrollingMenu())
        {
            gc.mainTimeScale = gc.selectedTimeScale;
        }
        else if (!gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode && gc.sessionDataBig.slowMotionMenus)
        {
            gc.mainTimeScale = 0.2f;
        }
        else
        {
            gc.mainTimeScale = gc.selectedTimeScale;
        }

        gc.twitchFunctions.twitchVote.SetActive(false);
    }

    /// <summary>
    /// Runs once per frame while the matching menu is open: the main menu while openedScrollingMenu
    /// is set, a personal one while its agent's openedScrollingMenuPersonal is set. It reads wheel,
    /// close and paging input for the local or coop agent, tracks time on the menu and advances the
    /// vote countdown.
    /// </summary>
    public IEnumerator ScrollingMenuCoroutine()
    {
        bool openedScrollingMenuPersonal = false;
        if (agent != null && agent.mainGUI.openedScrollingMenuPersonal)
        {
            openedScrollingMenuPersonal = true;
        }
        while (gc.mainGUI.openedScrollingMenu && !isPersonal || (openedScrollingMenuPersonal && isPersonal))
        {
            if (agent != null && canPressButtons)
            {
                if (agent == gc.playerAgent)
                {
                    if (agent.controllerType == "Keyboard")
                    {
                        // Each wheel notch moves the bar by 2 / (numButtons - 12); 36 buttons move
                        // it about 0.083.
                        if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                        {
                            scrollBar.value -= yOffset / ((numButtons - numButtonsOnScreen) * yOffset) * 2;
                        }
                        else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
                        {
                            scrollBar.value += yOffset / ((numButtons - numButtonsOnScreen) * yOffset) * 2;
                        }

                        // Rewards and CharacterSelect cannot be closed this way, nor while the
                        // level is finishing or during the opening frame.
                        if (gc.playerControl.pressButtonDown("SpecialAbilityK", agent) && !gc.finishedLevel && menuType != "Rewards" && menuType != "CharacterSelect" && !justOpened)
                        {
                            if (isPersonal)
                            {
                                gc.playerAgent.mainGUI.HideScrollingMenuPersonal();
                            }
                            else
                            {
                                gc.playerAgent.mainGUI.HideScrollingMenu();
                            }
                        }
                    }

                    if (gc.playerControl.pressButtonDown("UICancel", agent) && !gc.finishedLevel && menuType != "Rewards" && menuType != "CharacterSelect")
                    {
                        if (isPersonal)
                        {
                            gc.playerAgent.mainGUI.HideScrollingMenuPersonal();
                        }
                        else
                        {
                            gc.playerAgent.mainGUI.HideScrollingMenu();
                        }
                    }

                    if (agent.controllerType == "Gamepad")
                    {
                        if (gc.playerControl.pressButtonDown("UIPageDown", agent))
                        {
                            // Page jumps move 10 buttons and clamp to the list, e.g. from button
                            // 25 of 30 to 29.
                            int buttonNum = Mathf.Clamp(curSelectedButtonNum + 10, 0, (int)numButtons - 1);
                            agent.mainGUI.curSelected = buttons[buttonNum].GetComponent<Selectable>();
                            agent.mainGUI.curSelectedChild = buttonNum;
                        }
                        else if (gc.playerControl.pressButtonDown("UIPageUp", agent))
                        {
                            int buttonNum = Mathf.Clamp(curSelectedButtonNum - 10, 0, (int)numButtons - 1);
                            agent.mainGUI.curSelected = buttons[buttonNum].GetComponent<Selectable>();
                            agent.mainGUI.curSelectedChild = buttonNum;
                        }
                    }
                }
                // coop or four player
                else if (gc.coopMode || gc.fourPlayerMode)
                {
                    // In coop or four player the loop finds this menu's own agent in
                    // playerAgentList; the mouse wheel and SpecialAbilityK are not read here.
                    for (int i = 0; i < gc.playerAgentList.Count; i++)
                    {
                        Agent otherAgent = gc.playerAgentList[i];
                        if (agent == otherAgent)
                        {
                            if (gc.playerControl.pressButtonDown("UICancel", agent) && !gc.finishedLevel && menuType != "Rewards" && menuType != "CharacterSelect")
                            {
                                if (isPersonal)
                                {
                                    otherAgent.mainGUI.HideScrollingMenuPersonal();
                                }
                                else
                                {
                                    otherAgent.mainGUI.HideScrollingMenu();
                                }
                            }

                            if (agent.controllerType == "Gamepad")
                            {
                                if (gc.playerControl.pressButtonDown("UIPageDown", agent))
                                {
                                    int buttonNum = Mathf.Clamp(curSelectedButtonNum + 10, 0, (int)numButtons - 1);
                                    agent.mainGUI.curSelected = buttons[buttonNum].GetComponent<Selectable>();
                                    agent.mainGUI.curSelectedChild = buttonNum;
                                }
                                else if (gc.playerControl.pressButtonDown("UIPageUp", agent))
                                {
                                    int buttonNum = Mathf.Clamp(curSelectedButtonNum - 10, 0, (int)numButtons - 1);
                                    agent.mainGUI.curSelected = buttons[buttonNum].GetComponent<Selectable>();
                                    agent.mainGUI.curSelectedChild = buttonNum;
                                }
                            }
                        }
                    }
                }
            }

            // deltaTime divided by timeScale approximates real time, e.g. 0.01 at scale 0.5 adds
            // 0.02; the step is skipped at scale 0 so there is no division by zero.
            if (Time.timeScale > 0)
            {
                timeOnMenu += Time.deltaTime * (1 / Time.timeScale);
            }

            // Only the local player's menu advances the countdown, in scaled time.
            if (twitchCountdownOn && agent == gc.playerAgent)
            {
                twitchCountdown += Time.deltaTime;
            }
            yield return null;
            // The personal-open flag is refreshed after each frame, so the loop ends once the
            // personal menu closes.
            if (agent != null)
            {
                if (agent.mainGUI.openedScrollingMenuPersonal)
                {
                    openedScrollingMenuPersonal = true;
                }
                else
                {
                    openedScrollingMenuPersonal = false;
                }
            }
        }
    }

    /// <summary>
    /// Ends a vote: TallyVote's result for this player picks the button index, and -1 picks a
    /// random one; PushedButton then runs with the countdown flag already cleared.
    /// </summary>
    public void CountdownFinished()
    {
        twitchCountdownOn = false;
        int buttonSelect = 0;
        int winningNum = gc.twitchFunctions.TallyVote(agent.isPlayer);
        if (winningNum == -1)
        {
            buttonSelect = Random.Range(0, buttons.Count);
        }
        else
        {
            buttonSelect = winningNum;
        }
        PushedButton(buttons[buttonSelect]);
    }

    /// <summary>
    /// Loads the slot agent type into the scene object named DummyAgent after clearing its items,
    /// traits and equipment, then writes its stats, special ability, traits and starting items into
    /// detailsText.
    /// </summary>
    public void ShowAgentStats(string mySlotAgentType)
    {
        Agent dummyAgent = GameObject.Find("DummyAgent").GetComponent<Agent>();
        dummyAgent.agentHitboxScript.canHaveFacialHair = false;
        dummyAgent.inventory.DestroyAllItems();
        dummyAgent.inventory.startingHeadPiece = string.Empty;
        dummyAgent.inventory.equippedSpecialAbility = null;
        dummyAgent.inventory.defaultArmorHead = null;
        dummyAgent.inventory.equippedArmor = null;
        dummyAgent.inventory.equippedArmorHead = null;

        dummyAgent.NetworkagentName = mySlotAgentType;
        dummyAgent.statusEffects.TraitList.Clear();
        dummyAgent.SetupAgentStats(string.Empty);

        // Each stat mod is shown plus one over 4, so a mod of 1 reads 2/4.
        detailsText.text = "<color=yellow>- " + gc.nameDB.GetName("Stats", "Interface") + " - </color>" +
            "\n" + gc.nameDB.GetName("Endurance", "Interface") + ": " + (dummyAgent.enduranceStatMod + 1) + "/4" + "\n" +
            gc.nameDB.GetName("Strength", "Interface") + ": " + (dummyAgent.strengthStatMod + 1) + "/4" + "\n" +
            gc.nameDB.GetName("Accuracy", "Interface") + ": " + (dummyAgent.accuracyStatMod + 1) + "/4" +  "\n" +
            gc.nameDB.GetName("Speed", "Interface") + ": " + (dummyAgent.speedStatMod + 1) + "/4" + "\n";

        if (dummyAgent.inventory.equippedSpecialAbility != null)
        {
            detailsText.text += "\n<color=yellow>- " + gc.nameDB.GetName("SpecialAbility", "Interface") + " - </color>" + "\n";
            detailsText.text += "<color=cyan>" + gc.nameDB.GetName(dummyAgent.inventory.equippedSpecialAbility.invItemName, "Item") + "</color>" + "\n" + "<color=white>" + gc.nameDB.GetName(dummyAgent.inventory.equippedSpecialAbility.invItemName, "Description") + "</color>" + "\n";
        }

        detailsText.text += "\n<color=yellow>- " + gc.nameDB.GetName("Traits", "Interface") + " - </color>" + "\n";
        
        foreach (Trait trait in dummyAgent.statusEffects.TraitList)
        {
            detailsText.text += "<color=cyan>" + gc.nameDB.GetName(trait.traitName, "StatusEffect") + "</color>" + "\n" + "<color=white>" + gc.nameDB.GetName(trait.traitName, "Description") + "</color>" + "\n";
        }

        detailsText.text += "\n<color=yellow>- " + gc.nameDB.GetName("StartingItems", "Interface") + " - </color>" + "\n";
        // Items without a name are skipped, and a count is shown only above 1 and not for weapons
        // or armor.
        foreach (InvItem invItem in dummyAgent.inventory.InvItemList)
        {
            if (invItem.invItemName != null)
            {
                detailsText.text += invItem.invItemRealName;
                if (invItem.invItemCount > 1 && invItem.itemType != "WeaponProjectile" && invItem.itemType != "WeaponMelee" && !invItem.isArmor && !invItem.isArmorHead)
                {
                    detailsText.text += " (" + invItem.invItemCount + ")" + "\n";
                }
                else
                {
                    detailsText.text += "\n";
                }
            }
        }
    }
}
