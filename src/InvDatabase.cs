/*
 * Keeps the slot-based item inventory of one agent, container object or special inventory, with
 * slot counts and random-fill tables chosen by the GameObject's tag ("Agent", "ObjectReal" or
 * "SpecialInvDatabase"). Awake builds a fist and an empty money placeholder that live outside the
 * slots, Start creates the slots, adds debug items and restores saved inventories, and the Fill
 * methods stock agents, chests and special inventories from random tables. Additions mostly run
 * through the long AddItem overload, which either stacks or hands off to AddItemAtEmptySlot, and
 * removals mostly run through DestroyItem. Equip, unequip and choose methods keep equippedWeapon,
 * equippedArmor and equippedArmorHead in step with item flags, networked names and the player's
 * weapon cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Used as a component. The tag of the GameObject it sits on decides which slot count applies
/// (player, NPC, chest or special), which random table names are built in AddRandItem, and which
/// owner field (agent or objectReal) gets filled in.
/// </summary>
[System.Serializable]
public class InvDatabase : MonoBehaviour
{
    /// <summary>
    /// Cached from GameController.gameController in Awake. Nearly all methods read modes,
    /// challenges, shared agent and object lists and the audio handler through it, so no method
    /// here should be called on this component before its Awake has run.
    /// </summary>
    private GameController gc;
    /// <summary>
    /// Slots are indexed by position. For players and the DummyAgent the first playerInvSlots
    /// entries are the main inventory and the next toolbarSlots entries are the toolbar. This class
    /// fills empty slots with fresh InvItem objects whose invItemName is null or empty, and
    /// empty-slot checks test that name.
    /// </summary>
    public List<InvItem> InvItemList = new List<InvItem>(); //This defines a list of invItems that will serve as our inventory.
    /// <summary>
    /// Mirror of the slot layout used instead of InvItemList when InvSlot.autoSort is on and
    /// invInterface is set. Entries placed here are the same InvItem objects as in InvItemList, and
    /// toolbar positions inside it are numbered by subtracting 20 from the index.
    /// </summary>
    public List<InvItem> sortedItemList = new List<InvItem>();
    public List<InvItem> sortedUseItemList = new List<InvItem>();
    public List<InvItem> newUsableItemList = new List<InvItem>();
    /// <summary>
    /// Order used when cycling weapons. It starts with fist from Awake; for player agents
    /// UpdateWeaponList rebuilds it as fist plus one entry per usable weapon name and then sorts
    /// it, and cycleWeapon and UpdateWeaponSelectImages index into it.
    /// </summary>
    public List<InvItem> weaponList = new List<InvItem>();
    /// <summary>
    /// Filled in Start from the children of the WeaponSelection UI object, skipping the
    /// WeaponSelectBox child. UpdateWeaponSelectImages writes into positions 0 through 8 of this
    /// list.
    /// </summary>
    public List<WeaponSelectImage> weaponSelectImageList = new List<WeaponSelectImage>();
    /// <summary>
    /// Set in Awake for Agent-tagged objects and in Start from the parent for special inventories.
    /// It stays null for plain containers, which is why several methods check it before reading
    /// agent state.
    /// </summary>
    public Agent agent;
    /// <summary>
    /// Cached transform and GameObject from Awake. tr supplies drop, throw and spawn positions; go
    /// is passed to the mouse-distance calculation when throwing.
    /// </summary>
    public Transform tr;
    public GameObject go;
    /// <summary>
    /// Set in Awake for ObjectReal-tagged objects and from the parent in Start for special
    /// inventories; FillChest, AddRandItem and FindMoneyAmt read its names and tiers.
    /// </summary>
    public ObjectReal objectReal;
    public GameObject itemPrefab;
    /// <summary>
    /// Copied from the game controller in Awake. RandomSelect returns table entries as strings, so
    /// callers that expect chances, durabilities or bullet counts parse the result with int.Parse.
    /// </summary>
    public RandomSelection rnd;
    /// <summary>
    /// Set by SetBuffDisplayRef for the agents that are players 1 to 4. EquipArmor, EquipArmorHead
    /// and the unequip methods call it for local players without a null check, so it must be
    /// assigned before armor changes on such agents.
    /// </summary>
    public BuffDisplay buffDisplay;
    public GameObject weaponSelectionGO;
    public bool invItemListCreated;
    public bool usableItemListCreated;
    /// <summary>
    /// Toolbar slots begin at this index. autoSortToolbarSlot arithmetic and EquipItemAnim use the
    /// literal 20 for the same boundary, so changing this value changes which indices those places
    /// treat as toolbar slots.
    /// </summary>
    public int playerInvSlots = 20; //This defined how big the player inventory is.
    /// <summary>
    /// No initializer here; RevertAllVars sets it to 5. CreateInventory and ClearInventory size
    /// player lists as playerInvSlots + toolbarSlots, for example 20 + 5 = 25 slots.
    /// </summary>
    public int toolbarSlots;
    /// <summary>
    /// Slot count for non-player agents and for special inventories, used by both CreateInventory
    /// and ClearInventory; FillSpecialInv adds five random items by default, matching this default.
    /// </summary>
    public int npcInvSlots = 5;
    /// <summary>
    /// Slot count for ObjectReal containers. FillChest can add at most three random items, or one
    /// money stack when no item was rolled.
    /// </summary>
    public int chestInvSlots = 3;
    /// <summary>
    /// EquipWeapon substitutes fist for a null argument, and the unequip and destroy paths set fist
    /// back, so methods that read equippedWeapon.invItemName assume it is set once Awake has run.
    /// </summary>
    public InvItem equippedWeapon;
    /// <summary>
    /// Read by ThrowWeapon when the throw comes from a special ability rather than the held weapon.
    /// </summary>
    public InvItem equippedSpecialAbility;
    /// <summary>
    /// Null while no body armor is worn; EquipArmor unequips the current one first, and
    /// DepleteArmor with "Normal" reads it without a null check.
    /// </summary>
    public InvItem equippedArmor;
    /// <summary>
    /// Null while no head armor is worn; DepleteArmor with "Head" and StealItem's helmet branch
    /// read it.
    /// </summary>
    public InvItem equippedArmorHead;
    /// <summary>
    /// Set by AddStartingHeadPiece2 for head pieces marked permanentHeadPiece, which are stored
    /// here rather than added to a slot.
    /// </summary>
    public InvItem defaultArmorHead;
    /// <summary>
    /// FillAgent passes this name to AddStartingHeadPiece at its end when it is not empty.
    /// </summary>
    public string startingHeadPiece;
    /// <summary>
    /// Guards against starting a second head-piece coroutine. It is set before
    /// AddStartingHeadPieceWait starts and cleared by NotAddingHeadPiece once loading completes, or
    /// five seconds later if the level was already loaded.
    /// </summary>
    public bool addingStartingHeadPiece;
    /// <summary>
    /// Same guard for starting armor, cleared by NotAddingArmor under the same timing.
    /// </summary>
    public bool addingStartingArmor;
    /// <summary>
    /// MoneyCheck points this at the Money slot item, or at moneyEmpty when there is none, so
    /// readers can take money.invItemCount without a null check.
    /// </summary>
    public InvItem money;
    /// <summary>
    /// Placeholder Money item with count 0 built in Awake.
    /// </summary>
    public InvItem moneyEmpty;
    /// <summary>
    /// Built fresh in Awake and not stored in any slot. It is the fallback for every equip path and
    /// the first entry of weaponList.
    /// </summary>
    public InvItem fist;
    /// <summary>
    /// Checked together with InvSlot.autoSort before sortedItemList is touched. The dragged-item
    /// parts of the unequip methods read it for local players without a null check.
    /// </summary>
    public InvInterface invInterface;
    /// <summary>
    /// Last equipped weapon other than TossItem. ThrowWeapon re-equips it after a hoisted object is
    /// thrown, and DestroyItem resets it to fist when the item it points at is removed.
    /// </summary>
    public InvItem lastEquippedWeapon;
    /// <summary>
    /// ChooseWeapon only picks a gun for a player when the gun's itemType equals this value.
    /// </summary>
    public string lastEquippedWeaponType;
    /// <summary>
    /// Set for 0.05 seconds by JustPlayedPickupTimer so the SelectItem sound is not replayed when
    /// several items arrive in the same moment.
    /// </summary>
    public bool justPlayedPickup;
    /// <summary>
    /// Set by CreateInventory on its first run so later calls do nothing; RevertAllVars clears it
    /// so the slots can be built again.
    /// </summary>
    public bool createdInventory;
    /// <summary>
    /// Label under the WeaponSelectBox child; cycleWeapon writes the equipped weapon's display name
    /// into it.
    /// </summary>
    public Text weaponSelectText;
    /// <summary>
    /// Set when a PropertyDeed is added and cleared when one is destroyed; it is a flag, not a
    /// count, so removing one of several deeds clears it.
    /// </summary>
    public bool hasPropertyDeed;
    /// <summary>
    /// When true, items flagged nonStackableInShop take their own slot instead of stacking, in both
    /// AddItem and AddItemAtEmptySlot.
    /// </summary>
    public bool isSpecialInventory;
    /// <summary>
    /// One-time guard for FillSpecialInv.
    /// </summary>
    public bool filledSpecialInv;
    /// <summary>
    /// Set by the first cycleWeapon call so its initial Down-then-Up pass runs once.
    /// </summary>
    public bool cycledWeapon;
    /// <summary>
    /// dontPlayPickupSound is read by AddItem and MoveItemToToolbarSlot and reset to false at the
    /// end of AddItem; dontPlayPickupSound2 is read and reset by AddItemAtEmptySlot.
    /// DontPlayPickupSounds(true) therefore silences one addition.
    /// </summary>
    public bool dontPlayPickupSound;
    public bool dontPlayPickupSound2;


    /// <summary>
    /// Puts the fields back to their starting values, replacing lists with new empty ones and
    /// clearing createdInventory so CreateInventory can rebuild the slots. Weapon fields point at
    /// fist only when an agent is attached, otherwise they are cleared.
    /// </summary>
    public void RevertAllVars()
    {
        buffDisplay = null;
        InvItemList = new List<InvItem>(); //This defines a list of invItems that will serve as our inventory.
        sortedItemList = new List<InvItem>();
        sortedUseItemList = new List<InvItem>();
        newUsableItemList = new List<InvItem>();
        weaponList = new List<InvItem>();
        weaponSelectImageList = new List<WeaponSelectImage>();
        weaponSelectionGO = null;
        invItemListCreated = false;
        usableItemListCreated = false;
        // toolbarSlots is given 5 here, which is the value the player slot count 20 + 5 = 25
        // relies on.
        playerInvSlots = 20; //This defined how big the player inventory is.
        toolbarSlots = 5;
        npcInvSlots = 5;
        chestInvSlots = 3;
        equippedSpecialAbility = null;
        equippedArmor = null;
        equippedArmorHead = null;
        defaultArmorHead = null;
        startingHeadPiece = string.Empty;
        addingStartingHeadPiece = false;
        addingStartingArmor = false;
        invInterface = null;
        // fist.itemType is read here, so fist must already exist (Awake builds it) whenever agent
        // is set.
        if (agent != null)
        {
            equippedWeapon = fist;
            lastEquippedWeapon = fist;
            lastEquippedWeaponType = fist.itemType;
        }

        else
        {
            equippedWeapon = null;
            lastEquippedWeapon = null;
            lastEquippedWeaponType = string.Empty;
        }

        justPlayedPickup = false;
        createdInventory = false;
        weaponSelectText = null;
        hasPropertyDeed = false;
        isSpecialInventory = false;
    }


    /// <summary>
    /// Caches references, finds the owning Agent or ObjectReal from the tag, and builds the fist
    /// and empty-money items that this object keeps outside its slots. RecycleAwake calls it again
    /// by hand.
    /// </summary>
    void Awake()
    {
        gc = GameController.gameController;
        tr = transform;
        go = gameObject;

        rnd = gc.rnd;

        // Only one of agent and objectReal is set here; special inventories get theirs from the
        // parent in Start instead.
        if (CompareTag("Agent"))
        {
            agent = GetComponent<Agent>();
        }

        else if (CompareTag("ObjectReal"))
        {
            objectReal = GetComponent<ObjectReal>();
        }

        // Equipment is cleared first and then equippedWeapon is pointed at the new fist, so a
        // rerun through RecycleAwake drops references to the previous fist.
        equippedWeapon = null;
        equippedSpecialAbility = null;
        equippedArmor = null;
        equippedArmorHead = null;
        defaultArmorHead = null;
        startingHeadPiece = string.Empty;
        // A new fist per call, with count 1 so EquipWeapon's count > 0 check accepts it.
        fist = new InvItem();
        fist.invItemName = "Fist";
        fist.SetupDetails(false);
        fist.invItemCount = 1;
        equippedWeapon = fist;
        lastEquippedWeapon = fist;
        lastEquippedWeaponType = fist.itemType;

        if (agent != null)
        {
            // The server writes the networked equipment names so clients start this agent with
            // bare hands and no armor.
            if (gc.serverPlayer)
            {
                agent.objectMult.NetworkequippedWeapon = "Fist";
            }
            
            if (gc.serverPlayer)
            {
                agent.objectMult.NetworkequippedArmor = string.Empty;
            }

            if (gc.serverPlayer)
            {
                agent.objectMult.NetworkequippedArmorHead = string.Empty;
            }
        }


        // weaponList receives the fist here; UpdateWeaponList later clears and re-adds it for
        // players.
        weaponList.Add(fist);

        // moneyEmpty has count 0 so code reading money.invItemCount treats an inventory without a
        // Money slot as holding zero.
        moneyEmpty = new InvItem();
        moneyEmpty.invItemName = "Money";
        moneyEmpty.SetupDetails(false);
        moneyEmpty.invItemCount = 0;
    }
    
    /// <summary>
    /// Reruns Awake by hand, since Unity calls Awake once per component.
    /// </summary>
    public void RecycleAwake()
    {
        Awake();
    }


    /// <summary>
    /// Runs after Awake. It wires the local player's weapon selector UI, creates the slots, adds
    /// debug items outside multiplayer, fills agent-owned special inventories, and restores a saved
    /// inventory for returning players and carried-over NPCs.
    /// </summary>
    void Start()
    {
        if (CompareTag("Agent"))
        {
            if (agent.isPlayer > 0 && agent.localPlayer)
            {
                // The selector is looked up under the agent's own world-space GUI. In co-op and
                // four-player modes it is moved under the matching per-player GUI root and given
                // that root's layer, chosen by isPlayer 1 to 4.
                try
                {
                    weaponSelectionGO = agent.worldSpaceGUI.transform.Find("Scaler").transform.Find("WeaponSelection").gameObject;

                    if (gc.coopMode || gc.fourPlayerMode)
                    {
                        if (agent.isPlayer == 1)
                        {
                            weaponSelectionGO.transform.SetParent(gc.worldSpaceGUIP1Tr.transform.Find("Scaler").transform);
                            weaponSelectionGO.gameObject.layer = gc.worldSpaceGUIP1Tr.gameObject.layer;
                        }

                        else if (agent.isPlayer == 2)
                        {
                            weaponSelectionGO.transform.SetParent(gc.worldSpaceGUIP2Tr.transform.Find("Scaler").transform);
                            weaponSelectionGO.gameObject.layer = gc.worldSpaceGUIP2Tr.gameObject.layer;
                        }

                        else if (gc.fourPlayerMode)
                        {
                            if (agent.isPlayer == 3)
                            {
                                weaponSelectionGO.transform.SetParent(gc.worldSpaceGUIP3Tr.transform.Find("Scaler").transform);
                                weaponSelectionGO.gameObject.layer = gc.worldSpaceGUIP3Tr.gameObject.layer;
                            }

                            else if (agent.isPlayer == 4)
                            {
                                weaponSelectionGO.transform.SetParent(gc.worldSpaceGUIP4Tr.transform.Find("Scaler").transform);
                                weaponSelectionGO.gameObject.layer = gc.worldSpaceGUIP4Tr.gameObject.layer;
                            }
                        }
                    }
                }

                catch
                {
                    if (gc.coopMode || gc.fourPlayerMode)
                    {
                        if (agent.isPlayer == 1)
                        {
                            weaponSelectionGO = gc.worldSpaceGUIP1Tr.transform.Find("Scaler").transform.Find("WeaponSelection").gameObject;
                        }

                        else if (agent.isPlayer == 2)
                        {
                            weaponSelectionGO = gc.worldSpaceGUIP2Tr.transform.Find("Scaler").transform.Find("WeaponSelection").gameObject;
                        }

                        else if (gc.fourPlayerMode)
                        {
                            if (agent.isPlayer == 3)
                            {
                                weaponSelectionGO = gc.worldSpaceGUIP3Tr.transform.Find("Scaler").transform.Find("WeaponSelection").gameObject;
                            }

                            else if (agent.isPlayer == 4)
                            {
                                weaponSelectionGO = gc.worldSpaceGUIP4Tr.transform.Find("Scaler").transform.Find("WeaponSelection").gameObject;
                            }
                        }
                    }
                }

                // Children other than WeaponSelectBox are selector images and receive this agent;
                // the WeaponSelectBox child supplies the Text label written by cycleWeapon.
                foreach (Transform child in weaponSelectionGO.transform)
                {
                    if (child.name != "WeaponSelectBox")
                    {
                        weaponSelectImageList.Add(child.GetComponent<WeaponSelectImage>());
                        child.GetComponent<WeaponSelectImage>().agent = agent;
                    }

                    else
                    {
                        weaponSelectText = child.transform.Find("Text").GetComponent<Text>();
                    }
                }
            }
        }

        // A special inventory belongs to its parent, which may carry an Agent, an ObjectReal or
        // both; isSpecialInventory turns on the nonStackableInShop rule.
        if (CompareTag("SpecialInvDatabase"))
        {
            agent = tr.parent.GetComponent<Agent>();
            objectReal = tr.parent.GetComponent<ObjectReal>();
            isSpecialInventory = true;
        }

        // CreateInventory checks createdInventory itself too, so this test only avoids a redundant
        // call.
        if (!createdInventory)
        {
            CreateInventory();
        }

        // Test items are added only outside multiplayer; AddAgentTestItems itself further requires
        // debugMode or debugControls.
        if (!gc.multiplayerMode)
        {
            AddAgentTestItems();
        }

        // Only special inventories whose parent has an Agent are filled here; those on ObjectReal
        // parents are left to other callers of FillSpecialInv.
        if (CompareTag("SpecialInvDatabase"))
        {
            if (agent != null)
            {
                FillSpecialInv();
            }
        }

        // Restore attempts run in order: multiplayer by playerColor, then a local player by
        // isPlayer, then an NPC carried from the previous level. The first two jump to
        // getoutofhere, so at most one of them runs, and the NPC path is skipped after either.
        if (agent != null && !CompareTag("SpecialInvDatabase"))
        {
            if (agent.name.Contains("Playerr"))
            {
                Debug.Log("RetrieveInventory: " + agent + " - " + agent.playerColor + " - " + agent.isPlayer + " - " + gc.sessionData.gotData + " - " + gc.sessionData.filled[agent.playerColor]);
            }

            if (gc.multiplayerMode)
            {
                if (agent.playerColor != 0)
                {
                    // In multiplayer the saved data is keyed by playerColor. It is used when
                    // session data exists or this client is restoring its own character, and only
                    // if that color's entry is marked filled.
                    if (gc.sessionData.gotData || (gc.clientRestoringCharacter && agent == gc.playerAgent))
                    {
                        if (gc.sessionData.filled[agent.playerColor])
                        {
                            gc.sessionData.RetrieveInventory(agent.playerColor, agent);
                            goto getoutofhere;
                        }
                    }
                }
            }

            // A local player's data is keyed by isPlayer. In four-player mode it is used only if
            // that seat was active; fourPlayerActive is zero-based, so player 1 reads index 0.
            if (agent.isPlayer > 0 && gc.sessionData.gotData && agent.localPlayer)
            {
                if (!gc.fourPlayerMode || gc.sessionData.fourPlayerActive[agent.isPlayer - 1])
                {
                    gc.sessionData.RetrieveInventory(agent.isPlayer, null);
                    goto getoutofhere;
                }
            }

            // npcFromPreviousLevel holds a nonzero key for carried-over NPCs and is passed with
            // the agent so its items go to this agent.
            if (agent.npcFromPreviousLevel > 0)
            {
                gc.sessionData.RetrieveInventory(agent.npcFromPreviousLevel, agent);
            }

        // Every restore path lands here so the buff display reference is set once whichever branch
        // was taken.
        getoutofhere:;
            SetBuffDisplayRef();
        }
    }
    
    public void RecycleStart()
    {
        Start();
    }

    /// <summary>
    /// Points buffDisplay at the BuffDisplay under the non-clickable GUI that belongs to whichever
    /// player this agent is. Non-player agents keep whatever buffDisplay already held, and players
    /// 2 to 4 are only matched in the modes that have them.
    /// </summary>
    public void SetBuffDisplayRef()
    {
        if (agent == gc.playerAgent)
        {
            buffDisplay = gc.nonClickableGUI.GetComponentInChildren<BuffDisplay>();
        }

        else
        {
            // Player 2 is matched in co-op or four-player mode, players 3 and 4 only in
            // four-player mode.
            if (gc.coopMode || gc.fourPlayerMode)
            {
                if (agent == gc.playerAgent2)
                {
                    buffDisplay = gc.nonClickableGUI2.GetComponentInChildren<BuffDisplay>();
                }
            }

            if (gc.fourPlayerMode)
            {
                if (agent == gc.playerAgent3)
                {
                    buffDisplay = gc.nonClickableGUI3.GetComponentInChildren<BuffDisplay>();
                }

                else if (agent == gc.playerAgent4)
                {
                    buffDisplay = gc.nonClickableGUI4.GetComponentInChildren<BuffDisplay>();
                }
            }
        }
    }

    /// <summary>
    /// Gives local players a fixed debug kit when debugMode is on, or just an ItemTeleporter when
    /// only debugControls is on. NPCs and non-agent objects get nothing.
    /// </summary>
    public void AddAgentTestItems()
    {
        if (CompareTag("Agent"))
        {
            if (gc.debugMode)
            {
                if (agent.isPlayer > 0 && agent.localPlayer)
                {
                    // Each entry goes through AddItem(name, count), so stackable items merge and a
                    // full inventory drops later entries.
                    AddItem("Sword", 100);
                    AddItem("Silencer", 1);
                    AddItem("Hypnotizer", 3);
                    AddItem("FreezeRay", 100);
                    AddItem("GhostBlaster", 1000);
                    AddItem("Flamethrower", 1000);
                    AddItem("BananaPeel", 10);
                    AddItem("BearTrap", 10);
                    AddItem("FirstAidKit", 10);
                    AddItem("Rock", 10);
                    AddItem("MachineGun", 100);
                    AddItem("Shotgun", 100);
                    AddItem("RocketLauncher", 100);
                    AddItem("ResurrectionShampoo", 100);
                    AddItem("Money", 1500);
                    AddItem("ShrinkRay", 10);
                    AddItem("Sledgehammer", 1000);
                    AddItem("FriendPhone", 1000);
                    AddItem("ItemTeleporter", 1);
                    AddItem("MayorBadge", 1);
                    AddItem("MoodRing", 1);
                }
            }

            else if (gc.debugControls)
            {
                if (agent.isPlayer > 0 && agent.localPlayer)
                {
                    AddItem("ItemTeleporter", 1);
                }
            }
        }
    }

    //Create the inventory by size. The default size is 20
    public void CreateInventory()
    {
        // Runs once, guarded by createdInventory. Players and the DummyAgent get playerInvSlots +
        // toolbarSlots slots, other agents npcInvSlots; agents of both kinds also get sorted lists
        // of the player size. Containers get chestInvSlots and special inventories npcInvSlots,
        // while other tags get no slots but are still marked created.
        if (!createdInventory)
        {
            createdInventory = true;
            if (CompareTag("Agent"))
            {
                if (agent.isPlayer > 0 || agent.name == "DummyAgent")
                {
                    for (int i = 0; i < (playerInvSlots + toolbarSlots); i++)
                    {
                        InvItemList.Add(new InvItem());
                    }
                }

                else
                {
                    for (int i = 0; i < npcInvSlots; i++)
                    {
                        InvItemList.Add(new InvItem());
                    }
                }

                // The sorted lists are built at player size even for NPCs whose main list is
                // smaller, so sortedItemList indexing in AddItemAtEmptySlot stays in range.
                for (int i = 0; i < (playerInvSlots + toolbarSlots); i++)
                {
                    sortedItemList.Add(new InvItem());
                }

                for (int i = 0; i < (playerInvSlots + toolbarSlots); i++)
                {
                    sortedUseItemList.Add(new InvItem());
                }
            }

            else if (CompareTag("ObjectReal"))
            {
                for (int i = 0; i < chestInvSlots; i++)
                {
                    InvItemList.Add(new InvItem());
                }
            }

            else if (CompareTag("SpecialInvDatabase"))
            {
                for (int i = 0; i < npcInvSlots; i++)
                {
                    InvItemList.Add(new InvItem());
                }
            }
        }
    }

    /// <summary>
    /// Empties slots by replacing them with fresh InvItem objects. For players and the DummyAgent,
    /// items for which CantDrop is true are kept unless reallyEverything is set; for NPCs,
    /// containers and special inventories every slot is emptied. Equipped references are not reset
    /// here.
    /// </summary>
    public void ClearInventory(bool reallyEverything)
    {
        if (CompareTag("Agent"))
        {
            if (agent.isPlayer > 0 || agent.name == "DummyAgent")
            {
                for (int i = 0; i < (playerInvSlots + toolbarSlots); i++)
                {
                    // The loop runs over playerInvSlots + toolbarSlots, matching the size
                    // CreateInventory built for these agents.
                    if (!InvItemList[i].CantDrop(agent) || reallyEverything)
                    {
                        InvItemList[i] = new InvItem();
                        // Rebuilding the weapon list after each removal keeps a player's weapon
                        // cycle free of cleared weapons.
                        UpdateWeaponList();
                    }
                }
            }

            else
            {
                for (int i = 0; i < npcInvSlots; i++)
                {
                    InvItemList[i] = new InvItem();
                }
            }
        }

        else if (CompareTag("ObjectReal"))
        {
            for (int i = 0; i < chestInvSlots; i++)
            {
                InvItemList[i] = new InvItem();
            }
        }

        else if (CompareTag("SpecialInvDatabase"))
        {
            for (int i = 0; i < npcInvSlots; i++)
            {
                InvItemList[i] = new InvItem();
            }
        }
    }

    //Fill the Agent with a random item
    public void FillAgent()
    {
        // Home base agents get nothing. Otherwise an owned, non-prisoner agent may first receive
        // the key or safe combination for its building, then the agent gets a random weapon,
        // chance-based extra items and money. Items after the weapon are added only while fewer
        // than three things have been added.
        if (gc.levelType == "HomeBase")
        {
            return;
        }

        // objectsAdded counts keys, combinations, the badge and random items. Example: key +
        // combination + weapon reaches 3, so no extra item is added (unless the agent is a Ghost
        // or Robot) and no money.
        int objectsAdded = 0;
        if (agent.ownerID > 0 && agent.prisoner == 0)
        {
            bool gotKey = false;
            bool gotCombination = false;
            for (int i = 0; i < gc.objectRealList.Count; i++)
            {
                ObjectReal objectReal = gc.objectRealList[i];
                // Level shape 0 matches objects in the agent's starting chunk with the same owner,
                // or any object in that chunk for a Clerk in a Hotel chunk. Level shape 2 matches
                // any object in the agent's starting sector.
                if ((gc.levelShape == 0 && ((objectReal.owner == agent.ownerID || (agent.agentName == "Clerk" && agent.startingChunkRealDescription == "Hotel")) && objectReal.startingChunk == agent.startingChunk)) || gc.levelShape == 2 && objectReal.startingSector == agent.startingSector)
                {
                    // In shape 0 only doors are handled in this block, and the continue keeps them
                    // out of the shape 2 and safe branches below; non-door objects in shape 0
                    // still reach the safe branch.
                    if (gc.levelShape == 0 && objectReal.objectName == "Door")
                    {
                        // Only prison doors, or any door for a hotel Clerk, can be given a key;
                        // doors with a detonator or with extraVar equal to 10 are skipped.
                        if (objectReal.prisonObject > 0 || (agent.agentName == "Clerk" && agent.startingChunkRealDescription == "Hotel"))
                        {
                            Door chestDoor = (Door)objectReal;

                            if (!chestDoor.hasDetonator && chestDoor.extraVar != 10)
                            {
                                // Once this agent holds a key, later matching doors are just
                                // marked as covered by it instead of getting another Key item.
                                if (gotKey)
                                {
                                    chestDoor.distributedKey = agent;
                                }

                                else
                                {
                                    if (chestDoor.distributedKey == null)
                                    {
                                        if (chestDoor.locked)
                                        {
                                            bool okToDistribute = true;
                                            // A Guard or Bouncer gets the key only if no other
                                            // agent with the same owner and chunk exists that is
                                            // not a guard, bouncer, prisoner or object agent, so
                                            // such an occupant takes precedence.
                                            if (agent.agentName == "Guard" || agent.agentName == "Bouncer")
                                            {
                                                for (int d = 0; d < gc.agentList.Count; d++)
                                                {
                                                    Agent fellowAgent = gc.agentList[d];

                                                    if (fellowAgent != agent && fellowAgent.ownerID == agent.ownerID && fellowAgent.startingChunk == agent.startingChunk && fellowAgent.agentName != "Guard" && fellowAgent.agentName != "Bouncer" && fellowAgent.prisoner == 0 && !fellowAgent.objectAgent)
                                                    {
                                                        if (fellowAgent.prisoner == 0 || fellowAgent.prisoner != chestDoor.prisonObject)
                                                        {
                                                            okToDistribute = false;
                                                        }
                                                    }
                                                }
                                            }

                                            if (okToDistribute)
                                            {
                                                // The Key is tagged with the door's chunk data and
                                                // description; when the agent already has a Key,
                                                // AddItem stacks these lists into the existing
                                                // entry.
                                                InvItem keyItem = AddItem("Key", 1);
                                                keyItem.specificChunk = chestDoor.startingChunk;
                                                keyItem.specificSector = chestDoor.startingSector;
                                                keyItem.chunks.Add(chestDoor.startingChunk);
                                                keyItem.sectors.Add(chestDoor.startingChunk);
                                                keyItem.contents.Add(chestDoor.startingChunkRealDescription);
                                                chestDoor.distributedKey = agent;
                                                objectsAdded++;
                                                gotKey = true;
                                                // Networked flag; DestroyItem clears it when a Key
                                                // leaves the inventory.
                                                agent.objectMult.NetworkhasKey = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        continue;
                    }

                    // In shape 2 only non-prison doors are candidates, and only agents whose
                    // chunkFunctionType is "Key" can receive them.
                    if (gc.levelShape == 2 && objectReal.objectName == "Door" && objectReal.prisonObject == 0)
                    {
                        Door chestDoor2 = (Door)objectReal;

                        if (gotKey)
                        {
                            chestDoor2.distributedKey = agent;
                        }

                        else
                        {
                            if (chestDoor2.distributedKey == null)
                            {
                                if (chestDoor2.locked)
                                {
                                    // okToDistribute starts false here and the guard loop below
                                    // can only set it false, so a Guard or Bouncer gets the key
                                    // only when its own chunkFunctionType is "Key" and no other
                                    // Key-role, non-guard agent of the same owner and sector
                                    // exists.
                                    bool okToDistribute = false;
                                    if (agent.chunkFunctionType == "Key")
                                    {
                                        okToDistribute = true;
                                    }

                                    if (agent.agentName == "Guard" || agent.agentName == "Bouncer")
                                    {
                                        for (int d = 0; d < gc.agentList.Count; d++)
                                        {
                                            Agent fellowAgent = gc.agentList[d];
                                            if (fellowAgent != agent && fellowAgent.ownerID == agent.ownerID && fellowAgent.startingSector == agent.startingSector && fellowAgent.chunkFunctionType == "Key" && fellowAgent.agentName != "Guard" && fellowAgent.agentName != "Bouncer" && !fellowAgent.objectAgent)
                                            {
                                                if (fellowAgent.prisoner == 0 || fellowAgent.prisoner != chestDoor2.prisonObject)
                                                {
                                                    okToDistribute = false;
                                                }
                                            }
                                        }
                                    }

                                    if (okToDistribute)
                                    {
                                        InvItem keyItem2 = AddItem("Key", 1);
                                        keyItem2.specificChunk = chestDoor2.startingChunk;
                                        keyItem2.specificSector = chestDoor2.startingSector;
                                        keyItem2.chunks.Add(chestDoor2.startingChunk);
                                        keyItem2.sectors.Add(chestDoor2.startingChunk);
                                        keyItem2.contents.Add(chestDoor2.startingChunkRealDescription);
                                        chestDoor2.distributedKey = agent;
                                        objectsAdded++;
                                        gotKey = true;
                                        agent.objectMult.NetworkhasKey = true;
                                    }
                                }
                            }
                        }
                    }

                    else if (objectReal.objectName == "Safe")
                    {
                        Safe safe = (Safe)objectReal;
                        if (gotCombination)
                        {
                            safe.distributedKey = agent;
                        }

                        else
                        {
                            if (safe.distributedKey == null)
                            {
                                bool okToDistribute = true;
                                if (agent.agentName == "Guard" || agent.agentName == "Bouncer")
                                {
                                    for (int d = 0; d < gc.agentList.Count; d++)
                                    {
                                        Agent fellowAgent = gc.agentList[d];

                                        if (fellowAgent != agent && fellowAgent.ownerID == agent.ownerID && fellowAgent.startingChunk == agent.startingChunk && fellowAgent.agentName != "Guard" && fellowAgent.agentName != "Bouncer" && fellowAgent.prisoner == 0 && !fellowAgent.objectAgent)
                                        {
                                            if (fellowAgent.prisoner == 0 || fellowAgent.prisoner != safe.prisonObject)
                                            {
                                                okToDistribute = false;
                                            }
                                        }
                                    }
                                }

                                if (okToDistribute)
                                {
                                    InvItem combinationItem = AddItem("SafeCombination", 1);
                                    combinationItem.specificChunk = safe.startingChunk;
                                    combinationItem.specificSector = safe.startingSector;
                                    combinationItem.chunks.Add(safe.startingChunk);
                                    combinationItem.sectors.Add(safe.startingChunk);
                                    combinationItem.contents.Add(safe.startingChunkRealDescription);
                                    safe.distributedKey = agent;
                                    objectsAdded++;
                                    gotCombination = true;
                                    // Networked flag cleared again by DestroyItem when the
                                    // combination is removed.
                                    agent.objectMult.NetworkhasSafeCombination = true;
                                }
                            }
                        }
                    }
                }
            }

            // Agents holding a key or combination get wontFlee set.
            if (gotCombination || gotKey)
            {
                agent.wontFlee = true;
            }
        }

        // The Clerk of a MayorOffice chunk receives the MayorBadge, and it counts toward the
        // three-item cap.
        if (agent.agentName == "Clerk" && agent.startingChunkRealDescription == "MayorOffice")
        {
            InvItem mayorBadgeItem = AddItem("MayorBadge", 1);
            agent.objectMultExtraVars.NetworkhasMayorBadge = true;
            objectsAdded++;
        }

        // Both chances default to 1, and a table result of 0 grants the extra item. With
        // lowerItemChance the third chance is never rolled and stays 1, so such agents never get a
        // third item.
        int secondItemChance = 1;
        int thirdItemChance = 1;
        if (agent.lowerItemChance)
        {
            secondItemChance = int.Parse(rnd.RandomSelect("AgentSecondItemChanceLower", "Others"));
        }

        else
        {
            secondItemChance = int.Parse(rnd.RandomSelect("AgentSecondItemChance", "Others"));
            thirdItemChance = int.Parse(rnd.RandomSelect("AgentThirdItemChance", "Others"));
        }

        // AddRandWeapon may add nothing (tutorial or an "Empty" roll) but is counted either way.
        AddRandWeapon();
        objectsAdded++;

        // Ghosts and Robots get the second item regardless of the roll or the cap; the third item
        // still needs a 0 roll and fewer than three things added.
        if ((secondItemChance == 0 && objectsAdded < 3) || agent.agentName == "Ghost" || agent.agentName == "Robot")
        {
            AddRandItem("1");
            objectsAdded++;

            if (thirdItemChance == 0 && objectsAdded < 3)
            {
                AddRandItem("2");
                objectsAdded++;
            }
        }

        // FindMoneyAmt(false) uses the agent's moneyTier; Robots never receive money here.
        int moneyAmount = FindMoneyAmt(false);
        if (moneyAmount != 0 && objectsAdded < 3 && agent.agentName != "Robot")
        {
            AddItem("Money", moneyAmount);
        }

        // The head piece is added last, after the cap logic, so it does not count toward
        // objectsAdded.
        if (startingHeadPiece != string.Empty)
        {
            AddStartingHeadPiece(startingHeadPiece);
        }
    }

    //Fill the Chest with a random item
    public void FillChest()
    {
        // Fills without the quest reduction.
        FillChest(false);
    }

    /// <summary>
    /// Fills a container. Supply crates add their own supplies and stop; the tutorial gives
    /// ChestBasic a Lockpick. Otherwise up to three random items are rolled in a chain, and money
    /// is added only when no item was rolled. afterQuestAssigned skips the random items and scales
    /// money to two thirds.
    /// </summary>
    public void FillChest(bool afterQuestAssigned)
    {
        ObjectReal chest = GetComponent<ObjectReal>();

        // Both chances are rolled up front, before the supply-crate and tutorial checks; a result
        // of 0 grants the next item in the chain.
        int secondItemChance = int.Parse(rnd.RandomSelect("ObjectSecondItemChance", "Others"));
        int thirdItemChance = int.Parse(rnd.RandomSelect("ObjectThirdItemChance", "Others"));
        bool full = false;
        InvItem item1 = null;
        InvItem item2 = null;
        InvItem item3 = null;

		if (chest.objectName == "Crate" && chest.GetComponent<Crate>().supplyCrate != string.Empty)
        {
            chest.GetComponent<Crate>().AddSupplies();
            return;
        }

        if (gc.levelType == "Tutorial")
        {
            if (chest.objectName == "ChestBasic")
            {
                InvItem item = new InvItem();
                item.invItemName = "Lockpick";
                item.invItemCount = 1;
                item.SetupDetails(false);
                AddItem(item);
            }
        }

        else
        {
            bool customCap = false;
            // Treasure chests in a Bank or Casino chunk skip the random items, so they can only
            // receive money.
            if (chest.startingChunkReal != null && chest.chestType == "Treasure")
            {
                if (chest.startingChunkRealDescription == "Bank" || chest.startingChunkRealDescription == "Casino")
                {
                    customCap = true;
                }
            }

            if (!afterQuestAssigned && !customCap)
            {
                item1 = AddRandItem("1");

                if (chest.owner > 0 && item1 != null)
                {
                    item1.stealable = true;
                }

                // Item 2 needs a 0 second-chance roll and a non-null item 1; item 3 needs a 0
                // third-chance roll and a non-null item 2. An owned container marks its items
                // stealable.
                if (secondItemChance == 0 && item1 != null)
                {
                    item2 = AddRandItem("2");

                    if (chest.owner > 0 && item2 != null)
                    {
                        item2.stealable = true;
                    }

                    if (thirdItemChance == 0 && item2 != null)
                    {
                        item3 = AddRandItem("3");

                        if (chest.owner > 0 && item3 != null)
                        {
                            item3.stealable = true;
                        }

                        full = true;
                    }
                }
            }

            // One random ID per fill groups all treasure items from this container; Random.Range
            // with ints excludes the upper bound, so values run from 2 to 999998. TakeAll resets
            // values above 1 back to 1 when items are taken.
            int thisTreasureID = UnityEngine.Random.Range(2, 999999);
            if (chest.chestType == "Treasure")
            {
                if (item1 != null)
                {
                    item1.treasureVal = thisTreasureID;
                }

                if (item2 != null)
                {
                    item2.treasureVal = thisTreasureID;
                }

                if (item3 != null)
                {
                    item3.treasureVal = thisTreasureID;
                }
            }

            // Items remember the container's chunk and owner, which is later used when deciding
            // whether taking them is stealing.
            if (item1 != null)
            {
                item1.startingChunk = chest.startingChunk;
                item1.ownerID = chest.owner;
            }

            if (item2 != null)
            {
                item2.startingChunk = chest.startingChunk;
                item2.ownerID = chest.owner;
			}

            if (item3 != null)
            {
                item3.startingChunk = chest.startingChunk;
                item3.ownerID = chest.owner;
			}

            bool makeChest = true;

            // Lamps and gravestones that rolled no item get money only 30% of the time.
            if (chest.objectName == "Lamp")
            {
                if (gc.percentChance(70))
                {
                    makeChest = false;
                }
            }

            else if (chest.objectName == "Gravestone")
            {
                if (gc.percentChance(70))
                {
                    makeChest = false;
                }
            }

            // Money is added only when no random item was added; a 0 amount from FindMoneyAmt adds
            // nothing.
            if (item1 == null && item2 == null && item3 == null)
            {
                if (makeChest && !full)
                {
                    int moneyAmount = FindMoneyAmt(afterQuestAssigned);
                    if (moneyAmount != 0)
                    {
                        InvItem moneyItem = AddItem("Money", moneyAmount);
                        moneyItem.startingChunk = chest.startingChunk;
                        moneyItem.ownerID = chest.owner;

                        if (chest.owner > 0)
                        {
                            moneyItem.stealable = true;
                        }

                        if (chest.chestType == "Treasure")
                        {
                            moneyItem.treasureVal = thisTreasureID;
                        }
                    }
                }
            }
        }
    }

    //Fill the special inventory (trash can or store inventory) with random items
    public void FillSpecialInv()
    {
        
        // Runs once, guarded by filledSpecialInv. The tutorial gives a HackingTool; a
        // LoadoutMachine gets the owning player's chosen loadouts plus random picks from their
        // starting items; an ATMMachine gets the stored session item; any other owner gets five
        // random items, or three to five for a Bartender.
        if (!filledSpecialInv)
        {
            filledSpecialInv = true;
            if (gc.levelType == "Tutorial")
            {
                InvItem item = new InvItem();
                item.invItemName = "HackingTool";
                item.invItemCount = 1;
                item.SetupDetails(false);
                AddItem(item);
            }

            else if (objectReal != null)
            {
                if (objectReal.objectName == "LoadoutMachine")
                {
                    List<string> loadoutsForMachine = new List<string>();
                    List<string> characterStartingItems = new List<string>();
                    Agent loadoutMachineAgent = gc.playerAgent;
                    // The GameObject's name selects which player's session lists and agent are
                    // used; with any other name the lists stay empty and player 1's agent is used.
                    if (name == "SpecialInventory1")
                    {
                        loadoutsForMachine = gc.sessionDataBig.loadoutsForMachine1;
                        characterStartingItems = gc.sessionDataBig.characterStartingItems1;
                        loadoutMachineAgent = gc.playerAgent;
                    }

                    else if (name == "SpecialInventory2")
                    {
                        loadoutsForMachine = gc.sessionDataBig.loadoutsForMachine2;
                        characterStartingItems = gc.sessionDataBig.characterStartingItems2;
                        loadoutMachineAgent = gc.playerAgent2;
                    }

                    else if (name == "SpecialInventory3")
                    {
                        loadoutsForMachine = gc.sessionDataBig.loadoutsForMachine3;
                        characterStartingItems = gc.sessionDataBig.characterStartingItems3;
                        loadoutMachineAgent = gc.playerAgent3;
                    }

                    else if (name == "SpecialInventory4")
                    {
                        loadoutsForMachine = gc.sessionDataBig.loadoutsForMachine4;
                        characterStartingItems = gc.sessionDataBig.characterStartingItems4;
                        loadoutMachineAgent = gc.playerAgent4;
                    }

                    if (loadoutMachineAgent != null)
                    {
                        // Five slots in total: each accepted loadout uses one, and random picks
                        // from the starting items fill what remains. Loadouts beyond five are
                        // still added, leaving no room for random picks.
                        int totalSlots = 5;
                        for (int i = 0; i < loadoutsForMachine.Count; i++)
                        {
                            InvItem item = new InvItem();
                            item.invItemName = loadoutsForMachine[i];
                            item.ItemSetup(false);

                            // Items that can't be dropped, permanent head pieces and items marked
                            // notInLoadoutMachine are skipped and use no slot.
                            if (!item.CantDrop(loadoutMachineAgent) && !item.permanentHeadPiece && !item.notInLoadoutMachine)
                            {
                                // Weapons arrive with their full initCount; other items arrive
                                // with a count of 1.
                                if (item.itemType == "WeaponProjectile" || item.itemType == "WeaponMelee" || item.itemType == "WeaponThrown")
                                {
                                    item.invItemCount = item.initCount;
                                }

                                else
                                {
                                    item.invItemCount = 1;
                                }

                                AddItem(item);
                                totalSlots--;
                            }
                        }

                        // Random picks are drawn without replacement: each pick leaves
                        // unpickedItems, and a rejected pick consumes a draw but not a slot.
                        // Example: 3 slots left and 6 starting items gives at most 3 accepted
                        // picks, fewer if the list runs out.
                        List<string> unpickedItems = new List<string>();
                        List<string> selectedItems = new List<string>();
                        for (int i = 0; i < characterStartingItems.Count; i++)
                        {
                            unpickedItems.Add(characterStartingItems[i]);
                        }

                        while (totalSlots > 0 && unpickedItems.Count > 0)
                        {
                            string selectedItem = unpickedItems[UnityEngine.Random.Range(0, unpickedItems.Count)];
                            unpickedItems.Remove(selectedItem);

                            var invItem = new InvItem();
                            invItem.invItemName = selectedItem;
                            invItem.ItemSetup(false);
                            if (!invItem.CantDrop(loadoutMachineAgent) && !invItem.permanentHeadPiece && !invItem.notInLoadoutMachine)
                            {
                                selectedItems.Add(selectedItem);
                                totalSlots--;
                            }
                        }

                        for (int i = 0; i < selectedItems.Count; i++)
                        {
                            InvItem item = new InvItem();
                            item.invItemName = selectedItems[i];
                            item.ItemSetup(false);
                            if (!item.CantDrop(loadoutMachineAgent) && !item.permanentHeadPiece && !item.notInLoadoutMachine)
                            {
                                // Unlike the loadout pass, armor and head armor also receive their
                                // initCount here.
                                if (item.itemType == "WeaponProjectile" || item.itemType == "WeaponMelee" || item.itemType == "WeaponThrown" || item.isArmor || item.isArmorHead)
                                {
                                    item.invItemCount = item.initCount;
                                }

                                else
                                {
                                    item.invItemCount = 1;
                                }

                                AddItem(item);
                            }
                        }
                    }
                }

                else
                {
                    if (objectReal.objectName == "ATMMachine")
                    {
                        // The stored item is rebuilt through the save game's GetItem and added as
                        // a whole.
                        if (gc.sessionDataBig.storedItem != null)
                        {
                            InvItem myItem = gc.saveGame.GetItem(gc.sessionDataBig.storedItem);
                            AddItem(myItem);
                        }
                    }
                }
            }

            else
            {
                int numItems = 5;

                if (agent != null)
                {
                    switch (agent.agentName)
                    {
                        case "Bartender":
                            // Random.Range(3, 6) with ints yields 3, 4 or 5 items.
                            numItems = UnityEngine.Random.Range(3, 6);
                            break;
                    }
                }

                for (int i = 0; i < numItems; i++)
                {
                    // Each addition is silenced; AddItem resets the flags after use, so they are
                    // set again each iteration.
                    DontPlayPickupSounds(true);
                    AddRandItem(string.Empty);
                }
            }
        }
    }

    //Add rand item based on chest type and chest item number
    public InvItem AddRandItem(string itemNum)
    {
        // The table name is the owner's name plus itemNum, e.g. an agent named "Clerk" rolling
        // item "1" reads table "Clerk1"; special inventories use the owner's name plus
        // "SpecialInv". Up to 100 rolls are made until one gives a non-empty item that is not
        // already present, unless the present copy allows repeats.
        string chestType = string.Empty;
        string randItem = string.Empty;
        if (CompareTag("Agent"))
        {
            chestType = agent.agentName + itemNum;
        }

        else if (CompareTag("ObjectReal"))
        {
            chestType = objectReal.objectName + itemNum;
        }

        else if (CompareTag("SpecialInvDatabase"))
        {
            if (agent != null)
            {
                chestType = agent.agentName + "SpecialInv";
            }

            else
            {
                chestType = objectReal.objectName + "SpecialInv";
            }
        }

        int iterations = 0;
        bool okToAdd = false;

        do
        {
            // Any exception from the lookup or the weapon swap is caught and the result treated as
            // "Empty", leaving okToAdd false so the loop rolls again.
            try
            {
                randItem = rnd.RandomSelect(chestType, "Items");
                randItem = SwapWeaponTypes(randItem);

                if (randItem != string.Empty)
                {
                    okToAdd = true;
                }
            }

            catch
            {
                randItem = "Empty";
            }

            // An item already in the inventory vetoes the roll unless that copy has
            // canRepeatInShop set, which keeps shop and special inventories from listing
            // duplicates.
            foreach (InvItem item in InvItemList)
            {
                if (item.invItemName == randItem)
                {
                    if (!item.canRepeatInShop)
                    {
                        okToAdd = false;
                    }
                }
            }
            iterations++;
        }
        while (!okToAdd && iterations < 100);

        // Hitting the 100-roll limit turns the result into "Empty" so nothing is added and null is
        // returned.
        if (iterations == 100)
        {
            randItem = "Empty";
        }

        if (randItem != "Empty" && randItem != string.Empty)
        {
            InvItem item = AddItem(randItem, 1);
            int startingCount = 1;
            // Agents' melee weapons get a durability from the AgentMeleeDurability table, or 100
            // under InfiniteMeleeDurability; everything else starts at its initCount.
            if (item.itemType == "WeaponMelee" && CompareTag("Agent"))
            {
                if (gc.challenges.Contains("InfiniteMeleeDurability"))
                {
                    startingCount = 100;
                }

                else
                {
                    startingCount = int.Parse(rnd.RandomSelect("AgentMeleeDurability", "Others"));
                }
            }

            else
            {
                startingCount = item.initCount;
            }

            item.invItemCount = startingCount;

            return item;
        }

        // Null means nothing was added; FillChest's chain stops on it.
        return null;
    }

    public InvItem AddRandWeapon()
    {
        // Tutorial agents get no weapon.
        if (gc.levelType == "Tutorial")
        {
            return null;
        }

        int chance2 = 1;
        // The scenario difficulty is appended to the table name, e.g. an agent named "Guard" at
        // difficulty 2 reads "GuardWeapon2" from the AgentWeapons tables.
        chance2 = gc.FindScenarioDifficulty(agent);

        InvItem item = null;
        int weaponsAssigned = 1;
        // Cop2 and Firefighter agents get two weapons. The Firefighter's second is a
        // FireExtinguisher; the Cop2's second comes from its tier 1 table.
        if (agent.agentName == "Cop2" || agent.agentName == "Firefighter")
        {
            weaponsAssigned = 2;
        }

        for (int i = 0; i < weaponsAssigned; i++)
        {
            item = null;
            string randItem = "Empty";
            if (i == 0)
            {
                // War-zone agents and bounty hunters use their own tables in place of the
                // difficulty-keyed one for the first weapon.
                if (agent.warZoneAgent)
                {
                    randItem = rnd.RandomSelect(agent.agentName + "WeaponWarZone", "AgentWeapons");
                }

                else if (agent.bountyHunter)
                {
                    randItem = rnd.RandomSelect("BountyHunterWeapon" + chance2, "AgentWeapons");
                }

                else
                {
                    randItem = rnd.RandomSelect(agent.agentName + "Weapon" + chance2, "AgentWeapons");
                }
            }

            else if (agent.agentName == "Firefighter")
            {
                randItem = "FireExtinguisher";
            }

            else
            {
                randItem = rnd.RandomSelect(agent.agentName + "Weapon" + 1, "AgentWeapons");
            }

            randItem = SwapWeaponTypes(randItem);
            // The RocketLaunchers challenge overrides the result after SwapWeaponTypes, so it
            // applies even under the no-gun challenges; Robots are exempt.
            if (gc.challenges.Contains("RocketLaunchers") && agent.agentName != "Robot")
            {
                randItem = "RocketLauncher";
            }

            if (randItem != "Empty" && randItem != string.Empty)
            {
                item = AddItem(randItem, 1);

                int startingCount = 1;
                if (item.itemType == "WeaponMelee" && CompareTag("Agent"))
                {
                    if (gc.challenges.Contains("InfiniteMeleeDurability"))
                    {
                        startingCount = 100;
                    }

                    else
                    {
                        startingCount = int.Parse(rnd.RandomSelect("AgentMeleeDurability", "Others"));
                    }
                }

                else if (item.itemType == "WeaponProjectile" && CompareTag("Agent"))
                {
                    // The table gives a bullet number that is divided by 10 into a multiplier on
                    // initCountAI. Example: a roll of 5 with initCountAI 30 gives (int)(30 * 0.5)
                    // = 15 rounds.
                    float bulletMult = 1f;
                    float bulletNum = int.Parse(rnd.RandomSelect("AgentProjectileBullets", "Others"));
                    bulletMult = bulletNum / 10f;

                    // Infinite-ammo challenges and war-zone agents start with the full initCount
                    // instead; InfiniteAmmoNormalWeapons excludes the NonStandardWeapons
                    // categories.
                    if (gc.challenges.Contains("InfiniteAmmo"))
                    {
                        startingCount = item.initCount;
                    }

                    else if (gc.challenges.Contains("InfiniteAmmoNormalWeapons") && !item.Categories.Contains("NonStandardWeapons") && !item.Categories.Contains("NonStandardWeapons2"))
                    {
                        startingCount = item.initCount;
                    }

                    else if (agent.warZoneAgent)
                    {
                        startingCount = item.initCount;
                    }

                    else
                    {
                        startingCount = (int)(item.initCountAI * bulletMult);
                    }
                }

                else
                {
                    startingCount = item.initCount;
                }

                item.invItemCount = startingCount;
            }
        }

        // For two-weapon agents the returned item is the second one.
        return item;
    }

    //finds money amount from tier
    public int FindMoneyAmt(bool afterQuestAssigned)
    {
        // The owner's money tier picks a table named "MoneyTier" plus the tier number, whose
        // result names a bucket. Buckets map to uniform amounts: MoneyAmt1 gives 1–5, MoneyAmt2
        // 6–10, MoneyAmt3 11–25, MoneyAmt4 26–40 and MoneyAmt5 41–60, since the int upper bound of
        // Random.Range is excluded.
        string tierStr = string.Empty;
        if (CompareTag("Agent"))
        {
            tierStr = agent.moneyTier.ToString();
        }

        else if (CompareTag("ObjectReal"))
        {
            tierStr = objectReal.chestMoneyTier.ToString();
        }

        string moneyItem = string.Empty;
        // A failed lookup falls back to MoneyAmt0, meaning no money; special inventories get an
        // empty tier string here.
        try
        {
            moneyItem = rnd.RandomSelect("MoneyTier" + tierStr, "Items");
        }

        catch
        {
            moneyItem = "MoneyAmt0";
        }

        // Agents with lowerItemChance lose their money half the time.
        if (agent != null)
        {
            if (agent.lowerItemChance)
            {
                if (gc.percentChance(50))
                {
                    moneyItem = "MoneyAmt0";
                }
            }
        }

        int amount = 0;
        switch (moneyItem)
        {
            case "MoneyAmt0":
                amount = 0;
                break;

            case "MoneyAmt1":
                amount = UnityEngine.Random.Range(1, 6);
                break;

            case "MoneyAmt2":
                amount = UnityEngine.Random.Range(6, 11);
                break;

            case "MoneyAmt3":
                amount = UnityEngine.Random.Range(11, 26);
                break;

            case "MoneyAmt4":
                amount = UnityEngine.Random.Range(26, 41);
                break;

            case "MoneyAmt5":
                amount = UnityEngine.Random.Range(41, 61);
                break;
        }

        // Quest-time money is scaled down and truncated, e.g. 30 becomes (int)(30 * 0.66666) = 19.
        if (afterQuestAssigned)
        {
            amount = (int)((float)amount * .66666f);
        }

        return amount;
    }

    public void PickUpItem()
    {

    }

    /// <summary>
    /// Rewrites an item name for the weapon-restricting challenges. With both NoGuns and NoMelee,
    /// guns, melee weapons and their accessories become an empty string, except StealingGlove,
    /// WaterPistol and NotRealWeapons items. NoGuns maps listed guns to melee weapons and removes
    /// gun accessories; NoMelee maps listed melee weapons to guns and removes melee accessories.
    /// Other names pass through unchanged.
    /// </summary>
    public string SwapWeaponTypes(string originalItem)
    {
        if (gc.challenges.Contains("NoGuns") && gc.challenges.Contains("NoMelee"))
        {
            InvItem item = new InvItem();
            item.invItemName = originalItem;
            item.SetupDetails(false);

            // A template item is set up only to read its type and categories.
            if (item.itemType == "WeaponProjectile" || item.itemType == "WeaponMelee" || item.Categories.Contains("GunAccessory") ||
                item.Categories.Contains("MeleeAccessory"))
            {
                if (item.invItemName != "StealingGlove" && !item.Categories.Contains("NotRealWeapons") && item.invItemName != "WaterPistol")
                {
                    return string.Empty;
                }
            }

            return originalItem;
        }

        if (gc.challenges.Contains("NoGuns"))
        {
            var item = new InvItem();
            item.invItemName = originalItem;
            item.SetupDetails(false);

            // Under NoGuns, items exclusive to this agent's character and items given to a custom
            // dummy are kept as they are.
            if (agent != null)
            {
                if (item.CharacterExclusiveSpecificCharacter(agent) || (agent.isDummy && (agent.agentName == "Custom")))
                {
                    return originalItem;
                }
            }

            // Listed guns are swapped for a melee weapon, e.g. "Pistol" becomes "BaseballBat"; the
            // switch returns, so swapped names skip the accessory check.
            if (originalItem != null)
            {
               
                switch (originalItem)
                {
                    case "MachineGun":
                        return "Sword";

                    case "Pistol":
                        return "BaseballBat";

                    case "RocketLauncher":
                        return "Sledgehammer";

                    case "Shotgun":
                        return "Sword";

                    case "TranquilizerGun":
                        return "Knife";

                    case "Taser":
                        return "Knife";

                    case "Flamethrower":
                        return "Sledgehammer";

                    case "FireExtinguisher":
                        return "Sword";

                    case "FreezeRay":
                        return "Sword";

                    case "ShrinkRay":
                        return "Sword";

                    case "GhostBlaster":
                        return "Sword";

                    case "LeafBlower":
                        return "Sledgehammer";

                    case "BFG":
                        return "Knife";

                    case "GuidedMissileLauncher":
                        return "Knife";

                    case "SniperRifle":
                        return "Knife";
                }
            }

            // Unlisted gun accessories are removed by returning an empty string, which callers
            // treat as "add nothing".
            if (item.Categories.Contains("GunAccessory"))
            {
                return string.Empty;
            }
        }

        else if (gc.challenges.Contains("NoMelee"))
        {
            // Listed melee weapons are swapped for a gun, e.g. "Knife" becomes "Pistol".
            if (originalItem != null)
            {
                switch (originalItem)
                {
                    case "Axe":
                        return "Shotgun";

                    case "BaseballBat":
                        return "Pistol";

                    case "Chainsaw":
                        return "MachineGun";

                    case "ChloroformHankie":
                        return "Pistol";

                    case "Crowbar":
                        return "Pistol";

                    case "PlasmaSword":
                        return "Shotgun";

                    case "FlamingSword":
                        return "Shotgun";

                    case "Handcuffs":
                        return "Pistol";

                    case "Knife":
                        return "Pistol";

                    case "PoliceBaton":
                        return "Pistol";

                    case "Shovel":
                        return "Pistol";

                    case "Sledgehammer":
                        return "MachineGun";

                    case "Sword":
                        return "Shotgun";

                    case "Wrench":
                        return "Pistol";
                }
            }

            var item = new InvItem();
            item.invItemName = originalItem;
            item.SetupDetails(false);

            // Unlisted melee accessories are removed the same way.
            if (item.Categories.Contains("MeleeAccessory"))
            {
                return string.Empty;
            }
        }

        return originalItem;
    }

    /// <summary>
    /// Matters only for agents with the TheLaw trait; otherwise it returns false. It scans agents
    /// with the same owner ID and starting chunk (both nonzero): true if any of them is innocent
    /// toward this agent, false if some were found but none innocent, and true when none were
    /// found.
    /// </summary>
    public bool stoleFromInnocent(int ownerID, int startingChunk)
    {
        bool foundBuilding = false;
        if (agent.statusEffects.hasTrait("TheLaw"))
        {
            for (int i = 0; i < gc.agentList.Count; i++)
            {
                if (ownerID == gc.agentList[i].ownerID && ownerID != 0 && startingChunk == gc.agentList[i].startingChunk && startingChunk != 0)
                {
                    foundBuilding = true;
                    if (gc.agentList[i].statusEffects.IsInnocent(agent))
                    {
                        return true;
                    }
                }
            }

            if (foundBuilding)
            {
                return false;
            }

            //If we didn't find the building than the owner obviously doesn't exist anymore
            return true;
        }

        return false;
    }

    /// <summary>
    /// Adds a character starting item. On the server, remote players are skipped; on clients,
    /// non-local agents are skipped unless a dummy agent exists. itemCount 0 means initCount, -1
    /// means rewardCount, and other values are kept. Toolbar items move into the first free toolbar
    /// slot for local players, and each name is recorded in the session's starting item list.
    /// </summary>
    public void AddItemPlayerStart(string itemName, int itemCount = 0)
    {
        if (gc.serverPlayer && agent.isPlayer != 0 && !agent.localPlayer)
        {
            return;
        }

        if (!gc.serverPlayer && !agent.localPlayer && !gc.dummyAgent)
        {
            return;
        }

        if ((agent.isPlayer >= 1 && gc.levelType == "Normal") || agent.name == "DummyAgent")
        {
            // Backup agents and agents that are possessing or transforming don't receive starting
            // items.
            if (!name.Contains("BackupAgent"))
            {
                if (!agent.possessing && !agent.transforming)
                {
                    itemName = SwapWeaponTypes(itemName);
                    // SwapWeaponTypes may remove the item under challenges, in which case nothing
                    // is added.
                    if (itemName != "Empty" && itemName != string.Empty)
                    {
                        InvItem item = AddItem(itemName, itemCount);
                        item.startingItem = true;

                        // Under NewCharacterEveryLevel, undroppable starting items of a local
                        // player are flagged justAddedForNewCharacterEveryLevel.
                        if (gc.challenges.Contains("NewCharacterEveryLevel"))
                        {
                            if (item.CantDrop(agent))
                            {
                                if (agent.localPlayer)
                                {
                                    item.justAddedForNewCharacterEveryLevel = true;
                                }
                            }
                        }

                        if (itemCount == 0)
                        {
                            item.invItemCount = item.initCount;
                        }

                        else if (itemCount == -1)
                        {
                            item.invItemCount = item.rewardCount;
                        }

                        // The search covers only main slots, since a freshly added item lands in
                        // the first empty slot, which for a fresh player inventory is a main slot.
                        if (item.goesInToolbar && agent.isPlayer > 0 && agent.localPlayer)
                        {
                            for (int i = 0; i < playerInvSlots; i++)
                            {
                                if (InvItemList[i] == item)
                                {
                                    MoveItemToToolbar(i);
                                    break;
                                }
                            }
                        }

                        SaveStartingItemSessionData(itemName);
                    }
                }
            }
        }

        // Under NewCharacterEveryLevel the name is recorded for any player even when nothing was
        // added above; after a swap itemName already holds the swapped name.
        if (gc.challenges.Contains("NewCharacterEveryLevel"))
        {
            if (agent.isPlayer != 0)
            {
                SaveStartingItemSessionData(itemName);
            }
        }
    }

    public void AddStartingHeadPiece(string itemName)
    {
        AddStartingHeadPiece(itemName, false);
    }

    /// <summary>
    /// Empty or null names are ignored. The DummyAgent gets the piece immediately; other agents go
    /// through a coroutine that waits for the slots to exist. addingStartingHeadPiece blocks
    /// repeats until NotAddingHeadPiece clears it, unless mustAddHeadPiece is set.
    /// </summary>
    public void AddStartingHeadPiece(string itemName, bool mustAddHeadPiece)
    {
        if (itemName == string.Empty || itemName == null)
        {
            return;
        }

        if (GetComponent<Agent>().name == "DummyAgent")
        {
            AddStartingHeadPiece2(itemName);
        }

        // Reads as (not adding, not possessing, not transforming) or mustAddHeadPiece, so the
        // force flag bypasses all three conditions.
        if (!addingStartingHeadPiece && !agent.possessing && !agent.transforming || mustAddHeadPiece)
        {
            addingStartingHeadPiece = true;
            StartCoroutine(AddStartingHeadPieceWait(itemName));
        }

        if (gc.challenges.Contains("NewCharacterEveryLevel"))
        {
            if (agent.isPlayer != 0)
            {
                SaveStartingItemSessionData(itemName);
            }
        }
    }

    /// <summary>
    /// Waits until CreateInventory has filled InvItemList so AddItem has slots to use, and looks up
    /// the buff display for local players because the equip calls use it.
    /// </summary>
    private IEnumerator AddStartingHeadPieceWait(string itemName)
    {
        while (InvItemList.Count == 0)
        {
            yield return null;
        }

        if (agent.localPlayer && buffDisplay == null)
        {
            SetBuffDisplayRef();
        }

        AddStartingHeadPiece2(itemName);
    }

    /// <summary>
    /// A template is set up to read the piece's properties. Under NewCharacterEveryLevel, players
    /// with saved data only receive permanent head pieces. Players always wear the piece; NPCs wear
    /// it with chanceToWear percent. Permanent pieces become defaultArmorHead; others are added to
    /// a slot only before loading completes, for the DummyAgent or for a just-spawned four-player
    /// agent.
    /// </summary>
    public void AddStartingHeadPiece2(string itemName)
    {
        InvItem item = new InvItem();
        item.invItemName = itemName;
        item.SetupDetails(false);

        if (gc.challenges.Contains("NewCharacterEveryLevel"))
        {
            if (agent.isPlayer != 0 || agent.playerColor != 0)
            {
                if (gc.sessionData.gotData)
                {
                    if (!item.permanentHeadPiece)
                    {
                        return;
                    }
                }
            }
        }

        // chanceToWear is a percentage, e.g. 40 gives an NPC a 40% chance; the isPlayer test makes
        // the piece certain for players.
        if (gc.percentChance(item.chanceToWear) || agent.isPlayer != 0)
        {
            if (item.permanentHeadPiece)
            {
                defaultArmorHead = item;
            }

            else
            {
                if (!gc.loadComplete || GetComponent<Agent>().name == "DummyAgent" || (gc.fourPlayerMode && agent.justSpawnedFourPlayer))
                {
                    item = AddItem(itemName, 1);
                    item.invItemCount = item.initCount;
                }
            }

            // Equipping happens only while the level is still loading, so starting pieces given
            // later sit in the inventory unworn.
            if (!gc.loadComplete)
            {
                EquipArmorHead(item);
            }
        }

        // The name is recorded whether or not the piece was worn, and the hitbox is refreshed so
        // the sprite can change.
        SaveStartingItemSessionData(itemName);

        agent.agentHitboxScript.MustRefresh();
        agent.agentHitboxScript.UpdateAnim();
        StartCoroutine(NotAddingHeadPiece());
    }

    /// <summary>
    /// Clears the head-piece guard once loading finishes, or five seconds later when the level was
    /// already loaded, so calls inside that window are ignored.
    /// </summary>
    private IEnumerator NotAddingHeadPiece()
    {
        if (!gc.loadComplete)
        {
            while (!gc.loadComplete)
            {
                yield return null;
            }
        }

        else
        {
            yield return new WaitForSeconds(5);
        }

        addingStartingHeadPiece = false;
    }

    /// <summary>
    /// Follows the head-piece flow for body armor, but under NewCharacterEveryLevel a player with
    /// saved data gets no starting armor at all.
    /// </summary>
    public void AddStartingArmor(string itemName)
    {
        if (gc.challenges.Contains("NewCharacterEveryLevel"))
        {
            if (agent.isPlayer != 0 || agent.playerColor != 0)
            {
                if (gc.sessionData.gotData)
                {
                    return;
                }
            }
        }

        if (GetComponent<Agent>().name == "DummyAgent")
        {
            AddStartingArmor2(itemName);
        }

        if (!addingStartingArmor && !agent.possessing && !agent.transforming)
        {
            addingStartingArmor = true;
            StartCoroutine(AddStartingArmorWait(itemName));
        }

        if (gc.challenges.Contains("NewCharacterEveryLevel"))
        {
            if (agent.isPlayer != 0)
            {
                SaveStartingItemSessionData(itemName);
            }
        }
    }

    /// <summary>
    /// Waits for the slots to exist and sets the buff display for local players before adding and
    /// equipping.
    /// </summary>
    private IEnumerator AddStartingArmorWait(string itemName)
    {
        while (InvItemList.Count == 0)
        {
            yield return null;
        }

        if (agent.localPlayer && buffDisplay == null)
        {
            SetBuffDisplayRef();
        }

        AddStartingArmor2(itemName);
    }

    /// <summary>
    /// Same chance and timing rules as AddStartingHeadPiece2, without the permanent-piece case;
    /// equipping again happens only while the level is loading.
    /// </summary>
    public void AddStartingArmor2(string itemName)
    {
        InvItem item = new InvItem();
        item.invItemName = itemName;
        item.SetupDetails(false);

        if (gc.percentChance(item.chanceToWear) || agent.isPlayer != 0)
        {
            if (!gc.loadComplete || GetComponent<Agent>().name == "DummyAgent" || (gc.fourPlayerMode && agent.justSpawnedFourPlayer))
            {
                item = AddItem(itemName, 1);
                item.invItemCount = item.initCount;
            }

            if (!gc.loadComplete)
            {
                EquipArmor(item);
            }
        }

        SaveStartingItemSessionData(itemName);
        StartCoroutine(NotAddingArmor());
    }

    /// <summary>
    /// Clears the armor guard on the same schedule as NotAddingHeadPiece.
    /// </summary>
    private IEnumerator NotAddingArmor()
    {
        if (!gc.loadComplete)
        {
            while (!gc.loadComplete)
            {
                yield return null;
            }
        }

        else
        {
            yield return new WaitForSeconds(5);
        }

        addingStartingArmor = false;
    }

    /// <summary>
    /// Appends the name once to the starting-item list of player 1 to 4; NPCs and null lists are
    /// skipped. FillSpecialInv draws LoadoutMachine picks from these lists.
    /// </summary>
    public void SaveStartingItemSessionData(string itemName)
    {
        if (agent.isPlayer == 1)
        {
            if (gc.sessionDataBig.characterStartingItems1 != null)
            {
                if (!gc.sessionDataBig.characterStartingItems1.Contains(itemName))
                {
                    gc.sessionDataBig.characterStartingItems1.Add(itemName);
                }
            }
        }

        else if (agent.isPlayer == 2)
        {
            if (gc.sessionDataBig.characterStartingItems2 != null)
            {
                if (!gc.sessionDataBig.characterStartingItems2.Contains(itemName))
                {
                    gc.sessionDataBig.characterStartingItems2.Add(itemName);
                }
            }
        }

        else if (agent.isPlayer == 3)
        {
            if (gc.sessionDataBig.characterStartingItems3 != null)
            {
                if (!gc.sessionDataBig.characterStartingItems3.Contains(itemName))
                {
                    gc.sessionDataBig.characterStartingItems3.Add(itemName);
                }
            }
        }

        else if (agent.isPlayer == 4)
        {
            if (gc.sessionDataBig.characterStartingItems4 != null)
            {
                if (!gc.sessionDataBig.characterStartingItems4.Contains(itemName))
                {
                    gc.sessionDataBig.characterStartingItems4.Add(itemName);
                }
            }
        }
    }

    //Move the item to the toolbar slot
    public bool MoveItemToToolbar(int slotNum)
    {
        // Moves the item in slotNum into the first empty toolbar slot (indices playerInvSlots to
        // playerInvSlots + toolbarSlots - 1) and returns true, or false when the toolbar is full.
        // The toolbar slot receives the same InvItem object before the source slot is emptied.
        gc.mainGUI.invInterface.DirtySlots();

        for (int i = playerInvSlots; i < (playerInvSlots + toolbarSlots); i++)
        {
            if (InvItemList[i].invItemName == null || InvItemList[i].invItemName == string.Empty)
            {
                InvItemList[i] = InvItemList[slotNum];
                InvItemList[i].agent = agent;
                InvItemList[i].database = this;

                // With auto-sort the sorted list gets the same object at its first empty toolbar
                // index, and autoSortToolbarSlot is that index minus 20, e.g. index 22 becomes
                // toolbar position 2.
                if (InvSlot.autoSort && invInterface != null)
                {
                    int j = 0;
                    for (j = playerInvSlots; j < (playerInvSlots + toolbarSlots); j++)
                    {
                        if (sortedItemList[j].invItemName == null || sortedItemList[j].invItemName == string.Empty)
                        {
                            sortedItemList[j] = InvItemList[slotNum];
                            sortedItemList[j].agent = agent;
                            sortedItemList[j].database = this;
                            sortedItemList[j].autoSortToolbarSlot = j - 20;
                            break;
                        }
                    }
                }

                StartCoroutine(EquipItemAnim(InvItemList[i]));
                // toolbarMove false empties the source slot without pulling another item into the
                // toolbar.
                DestroyItem(slotNum, false);
                MoneyCheck();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Places the item from slotNum into toolbarSlotNum. Quest items, Combine items, NonUsableTool
    /// and Passive items and empty slots are refused. When the target is occupied without
    /// auto-sort, the displaced item goes back into slotNum if that was a toolbar slot, or else
    /// into the first empty main slot.
    /// </summary>
    public void MoveItemToToolbarSlot(int slotNum, int toolbarSlotNum)
    {
        gc.mainGUI.invInterface.DirtySlots();
        InvItem itemInSlotEmpty = null;
        // With auto-sort only sortedItemList changes; the displaced item just loses its toolbar
        // position (-1).
        if (InvSlot.autoSort && invInterface != null)
        {
            if (!sortedItemList[slotNum].questItem && sortedItemList[slotNum].itemType != "Combine" && !sortedItemList[slotNum].Categories.Contains("NonUsableTool") && !sortedItemList[slotNum].Categories.Contains("Passive"))
            {
                if (sortedItemList[slotNum].invItemName != string.Empty && sortedItemList[slotNum].invItemName != null)
                {
                    if (!justPlayedPickup && !dontPlayPickupSound)
                    {
                        gc.audioHandler.Play(agent, "SelectItem");
                        StartCoroutine(JustPlayedPickupTimer());
                    }

                    if (sortedItemList[toolbarSlotNum].invItemName != null && sortedItemList[toolbarSlotNum].invItemName != string.Empty &&
                        sortedItemList[slotNum].invItemName != null && sortedItemList[slotNum].invItemName != string.Empty)
                    {
                        itemInSlotEmpty = sortedItemList[toolbarSlotNum];
                    }

                    sortedItemList[toolbarSlotNum] = sortedItemList[slotNum];

                    if (itemInSlotEmpty != null)
                    {
                        itemInSlotEmpty.autoSortToolbarSlot = -1;
                    }

                    // e.g. toolbarSlotNum 23 stores toolbar position 3.
                    sortedItemList[toolbarSlotNum].autoSortToolbarSlot = toolbarSlotNum - 20;
                }
            }
        }

        else
        {
            if (!InvItemList[slotNum].questItem)
            {
                if (InvItemList[slotNum].itemType != "Combine" && !InvItemList[slotNum].Categories.Contains("NonUsableTool") && !InvItemList[slotNum].Categories.Contains("Passive"))
                {
                    if (InvItemList[slotNum].invItemName != string.Empty && InvItemList[slotNum].invItemName != null)
                    {
                        // The select sound is skipped during the short pickup cooldown or when
                        // dontPlayPickupSound is set.
                        if (!justPlayedPickup && !dontPlayPickupSound)
                        {
                            gc.audioHandler.Play(agent, "SelectItem");
                            StartCoroutine(JustPlayedPickupTimer());
                        }

                        if (InvItemList[toolbarSlotNum].invItemName != null && InvItemList[toolbarSlotNum].invItemName != string.Empty &&
                            InvItemList[slotNum].invItemName != null && InvItemList[slotNum].invItemName != string.Empty)
                        {
                            itemInSlotEmpty = InvItemList[toolbarSlotNum];
                        }

                        InvItemList[toolbarSlotNum] = InvItemList[slotNum];

                        if (InvSlot.autoSort && invInterface != null)
                        {
                            if (itemInSlotEmpty != null)
                            {
                                itemInSlotEmpty.autoSortToolbarSlot = -1;
                            }

                            InvItemList[toolbarSlotNum].autoSortToolbarSlot = toolbarSlotNum - 20;
                        }

                        DestroyItem(slotNum, false);
                    }
                }
            }
        }

        // The displaced item is put back only without auto-sort; with auto-sort it stays in
        // InvItemList where it was.
        if (itemInSlotEmpty != null && !InvSlot.autoSort)
        {
            if (slotNum >= playerInvSlots)
            {
                InvItemList[slotNum] = itemInSlotEmpty;
                InvItemList[slotNum].agent = agent;
                InvItemList[slotNum].database = this;
                MoneyCheck();
            }

            else
            {
                for (int i = 0; i < playerInvSlots; i++)
                {
                    if (InvItemList[i].invItemName == null || InvItemList[i].invItemName == string.Empty)
                    {
                        InvItemList[i] = itemInSlotEmpty;
                        InvItemList[i].agent = agent;
                        InvItemList[i].database = this;
                        MoneyCheck();
                        break;
                    }
                }
            }
        }
    }

    //Move item from the toolbar slot
    public bool MoveItemFromToolbar(int slotNum)
    {
        // Moves a toolbar item to the first empty slot found scanning from index 0, which can be a
        // main or another toolbar slot. Returns whether one was found.
        gc.mainGUI.invInterface.DirtySlots();
        bool foundEmptySlot = false;

        if (InvSlot.autoSort && invInterface != null)
        {
            for (int i = 0; i < (playerInvSlots + toolbarSlots); i++)
            {
                if (sortedItemList[i].invItemName == null || sortedItemList[i].invItemName == string.Empty)
                {
                    sortedItemList[i] = sortedItemList[slotNum];
                    sortedItemList[i].agent = agent;
                    sortedItemList[i].database = this;
                    foundEmptySlot = true;

                    // In the sorted list, indices from 20 up are toolbar positions and get index
                    // minus 20; lower indices get -1.
                    if (i >= 20)
                    {
                        sortedItemList[i].autoSortToolbarSlot = i - 20;
                    }

                    else
                    {
                        sortedItemList[i].autoSortToolbarSlot = -1;
                    }

                    break;
                }
            }
        }

        else
        {
            for (int i = 0; i < (playerInvSlots + toolbarSlots); i++)
            {
                if (InvItemList[i].invItemName == null || InvItemList[i].invItemName == string.Empty)
                {
                    // Without auto-sort, the source slot is emptied after the copy with
                    // toolbarMove false so no other item is pulled in.
                    InvItemList[i] = InvItemList[slotNum];
                    InvItemList[i].agent = agent;
                    InvItemList[i].database = this;
                    InvItemList[i].autoSortToolbarSlot = -1;
                    DestroyItem(slotNum, false);
                    MoneyCheck();
                    foundEmptySlot = true;
                    break;
                }
            }
        }

        return foundEmptySlot;
    }

    /// <summary>
    /// Copies each non-empty item of otherAgent through AddItem with pickup sounds muted; items
    /// that don't fit are dropped by otherAgent instead. AddItem builds new InvItem objects, so
    /// otherAgent's list keeps its own entries.
    /// </summary>
    public void CopyAllFromOtherAgent(Agent otherAgent)
    {
        gc.mainGUI.invInterface.DirtySlots();
        foreach (InvItem item in otherAgent.inventory.InvItemList)
        {
            if (item != null)
            {
                if (item.invItemName != string.Empty && item.invItemName != null)
                {
                    if (!agent.inventory.hasEmptySlotForItem(item))
                    {
                        otherAgent.inventory.DropItem(item);
                    }

                    else
                    {
                        DontPlayPickupSounds(true);
                        // The source is marked unequipped first so the copy is not added as
                        // already equipped.
                        item.equipped = false;
                        AddItem(item);
                        DontPlayPickupSounds(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves every occupied Chest slot of the agent's inventory interface into the agent's
    /// inventory, stopping at the first failed transfer. It then applies steal bookkeeping:
    /// stealable items update stats and skill points, treasure awards FindTreasure once, and an
    /// ownership check runs when items were stolen from a container that doesn't allow stealing.
    /// Returns false if the inventory filled up.
    /// </summary>
    public bool TakeAll()
    {
        bool gotAnyItems = false;
        bool inventoryIsFull = false;
        int numItemsStolen = 0;
        foreach (InvSlot invSlot in agent.mainGUI.invInterface.Slots)
        {
            if (invSlot.slotType == "Chest")
            {
                if (invSlot.item != null)
                {
                    bool transferSuccessful = invSlot.MoveFromChestToInventory();

                    if (!transferSuccessful)
                    {
                        inventoryIsFull = true;
                        break;
                    }

                    // The network is told about each taken item through the current interaction
                    // object, or through the previous one inside a try when the current one is
                    // gone.
                    if (agent.interactionHelper.interactionObject != null)
                    {
                        agent.objectMult.TakeItemFromChest(agent.interactionHelper.interactionObject.transform.parent.GetComponent<ObjectReal>(), invSlot.item.invItemName);
                    }

                    else if (agent.interactionHelper.previousInteractionObject != null)
                    {
                        try
                        {
                            agent.objectMult.TakeItemFromChest(agent.interactionHelper.previousInteractionObject.transform.parent.GetComponent<ObjectReal>(), invSlot.item.invItemName);
                        }

                        catch
                        {

                        }
                    }

                    // Items this agent can't steal lose their stealable flag and treasure value
                    // (set to 1), so taking them counts as neither theft nor treasure.
                    if (!invSlot.item.CanSteal(agent))
                    {
                        invSlot.item.stealable = false;
                        invSlot.item.treasureVal = 1;
                    }

                    else if (invSlot.item.canHaveStartingOwner)
                    {
                        gotAnyItems = true;

                        if (invSlot.item.treasureVal > 1)
                        {
                            invSlot.item.treasureVal = 1;
                        }

                        // Only stealable items count as stolen, and quest items don't add to
                        // numItemsStolen; the flag is cleared so a later move doesn't count them
                        // again.
                        if (invSlot.item.stealable)
                        {
                            invSlot.item.stealable = false;
                            gc.stats.AddToStat(agent, "StoleItems", 1);

                            if (!invSlot.item.questItem)
                            {
                                numItemsStolen++;
                            }
                        }
                    }
                }
            }
        }

        if (agent.interactionHelper.interactionObjectReal != null)
        {
            if (agent.interactionHelper.interactionObjectReal.chestType == "Steal")
            {
                // Taking from innocents gives StealPointsNegative, otherwise StealPoints; counts
                // of 1, 2 or 3 map to that many points and other counts add none.
                if (stoleFromInnocent(agent.interactionHelper.interactionObjectReal.owner, agent.interactionHelper.interactionObjectReal.startingChunk))
                {
                    if (numItemsStolen == 1)
                    {
                        agent.skillPoints.AddPoints("StealPointsNegative", 1);
                    }

                    else if (numItemsStolen == 2)
                    {
                        agent.skillPoints.AddPoints("StealPointsNegative", 2);
                    }

                    else if (numItemsStolen == 3)
                    {
                        agent.skillPoints.AddPoints("StealPointsNegative", 3);
                    }
                }

                else
                {
                    if (numItemsStolen == 1)
                    {
                        agent.skillPoints.AddPoints("StealPoints", 1);
                    }

                    else if (numItemsStolen == 2)
                    {
                        agent.skillPoints.AddPoints("StealPoints", 2);
                    }

                    else if (numItemsStolen == 3)
                    {
                        agent.skillPoints.AddPoints("StealPoints", 3);
                    }
                }
            }

            else if (agent.interactionHelper.interactionObjectReal.chestType == "Treasure")
            {
                // Treasure points are awarded once per container, marked by tookTreasure.
                if (!agent.interactionHelper.interactionObjectReal.tookTreasure)
                {
                    if (numItemsStolen > 0)
                    {
                        agent.skillPoints.AddPoints("FindTreasure", 0);
                        agent.interactionHelper.interactionObjectReal.tookTreasure = true;
                    }
                }
            }
        }

        // The ownership check uses the chest database's ObjectReal and is skipped for agents with
        // NoStealPenalty.
        if (gotAnyItems && numItemsStolen > 0 && !invInterface.chestDatabase.gameObject.GetComponent<ObjectReal>().allowedToSteal && !agent.statusEffects.hasTrait("NoStealPenalty"))
        {
            gc.OwnCheck(agent, invInterface.chestDatabase.gameObject, "Normal", 0);
        }

        if (inventoryIsFull)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Uses the item's own network ID.
    /// </summary>
    public bool AddItemAtEmptySlot(InvItem item, bool showAnim, bool puttingBack)
    {
        return AddItemAtEmptySlot(item, showAnim, puttingBack, 0, item.itemNetID);
    }

    /// <summary>
    /// Inserts an existing InvItem object. Stackable items merge into the first same-named slot
    /// (stackableContents items only when the first contents entry matches); otherwise the object
    /// itself goes into the first empty slot. Returns whether it landed, and handles money stats,
    /// the deed flag, the pickup sound, recharging, auto-choosing and network sync.
    /// </summary>
    public bool AddItemAtEmptySlot(InvItem item, bool showAnim, bool puttingBack, int fromClientOrServer, int itemNetID)
    {
        if (gc.mainGUI != null)
        {
            if (gc.mainGUI.invInterface != null)
            {
                gc.mainGUI.invInterface.DirtySlots();
            }
        }

        bool gotSlot = false;
        bool gotSlot2 = false;

        if (item.stackable || item.stackableContents)
        {
            // In a special inventory, items flagged nonStackableInShop skip stacking and take
            // their own slot.
            if (!isSpecialInventory || !item.nonStackableInShop)
            {
                for (int i = 0; i < InvItemList.Count; i++)
                {
                    if (InvItemList[i].invItemName == item.invItemName)
                    {
                        bool gotSomething = false;
                        int overrideItemCount = 0;
                        // Weapons already above maxAmmo keep their count. Example: a stack at 120
                        // with maxAmmo 100 stays 120 after a merge, while a stack at 80 receiving
                        // 40 is capped to 100.
                        if (InvItemList[i].invItemCount > InvItemList[i].maxAmmo)
                        {
                            overrideItemCount = InvItemList[i].invItemCount;
                        }

                        if (item.stackable)
                        {
                            InvItemList[i].invItemCount += item.invItemCount;
                            for (int j = 0; j < item.chunks.Count; j++)
                            {
                                InvItemList[i].chunks.Add(item.chunks[j]);
                            }

                            for (int j = 0; j < item.sectors.Count; j++)
                            {
                                InvItemList[i].sectors.Add(item.sectors[j]);
                            }

                            // Keys, key cards and combinations also merge their contents, skipping
                            // entries already present.
                            if (item.invItemName == "Key" || item.invItemName == "KeyCard" || item.invItemName == "SafeCombination")
                            {
                                foreach (string contentsStr in item.contents)
                                {
                                    if (!InvItemList[i].contents.Contains(contentsStr))
                                    {
                                        InvItemList[i].contents.Add(contentsStr);
                                    }
                                }
                            }

                            // A toolbar position of 0–4 carried by the incoming item is copied to
                            // the stack.
                            if (item.autoSortToolbarSlot >= 0 && item.autoSortToolbarSlot <= 4)
                            {
                                InvItemList[i].autoSortToolbarSlot = item.autoSortToolbarSlot;
                            }

                            if (agent != null)
                            {
                                InvItemList[i].invInterface = agent.mainGUI.invInterface;
                            }

                            gotSlot2 = true;
                            gotSomething = true;
                        }

                        else if (item.stackableContents && item.contents[0] == InvItemList[i].contents[0])
                        {
                            InvItemList[i].invItemCount += item.invItemCount;
                            for (int j = 0; j < item.chunks.Count; j++)
                            {
                                InvItemList[i].chunks.Add(item.chunks[j]);
                            }

                            for (int j = 0; j < item.sectors.Count; j++)
                            {
                                InvItemList[i].sectors.Add(item.sectors[j]);
                            }

                            if (item.autoSortToolbarSlot >= 0 && item.autoSortToolbarSlot <= 4)
                            {
                                InvItemList[i].autoSortToolbarSlot = item.autoSortToolbarSlot;
                            }

                            if (agent != null)
                            {
                                InvItemList[i].invInterface = agent.mainGUI.invInterface;
                            }

                            gotSomething = true;
                        }

                        if (InvItemList[i].itemType == "WeaponProjectile" || InvItemList[i].itemType == "WeaponMelee")
                        {
                            if (overrideItemCount > 0)
                            {
                                InvItemList[i].invItemCount = overrideItemCount;
                            }

                            else if (InvItemList[i].invItemCount > InvItemList[i].maxAmmo)
                            {
                                InvItemList[i].invItemCount = InvItemList[i].maxAmmo;
                            }

							foreach (string contentsStr in item.contents)
							{
								if (!InvItemList[i].contents.Contains(contentsStr))
								{
									InvItemList[i].contents.Add(contentsStr);
								}
							}
                        }

                        if (gotSomething)
                        {
                            gotSlot = true;
                            gotSlot2 = true;
                            if (showAnim)
                            {
                                StartCoroutine(EquipItemAnim(InvItemList[i]));
                            }

                            break;
                        }
                    }
                }
            }
        }

        // When nothing stacked, the object is placed in the first empty slot and gets this owner;
        // a full inventory leaves gotSlot2 false.
        if (!gotSlot && !gotSlot2)
        {
            for (int i = 0; i < InvItemList.Count; i++)
            {
                if (InvItemList[i].invItemName == null || InvItemList[i].invItemName == string.Empty)
                {
                    InvItemList[i] = item;
                    InvItemList[i].agent = agent;

                    if (agent != null)
                    {
                        InvItemList[i].invInterface = agent.mainGUI.invInterface;
                    }

                    InvItemList[i].database = this;

                    // With auto-sort, the same object also goes into the first empty sorted entry.
                    if (InvSlot.autoSort && invInterface != null)
                    {
                        for (int j = 0; j < InvItemList.Count; j++)
                        {
                            if (sortedItemList[j].invItemName == null || sortedItemList[j].invItemName == string.Empty)
                            {
                                sortedItemList[j] = item;
                                sortedItemList[j].agent = agent;
                                sortedItemList[j].database = this;
                                break;
                            }
                        }
                    }

                    gotSlot2 = true;
                    StartCoroutine(EquipItemAnim(item));

                    UpdateWeaponList();
                    // Auto-choosing runs only after loading, not when an item is being put back,
                    // and not in special inventories.
                    if (gc.loadComplete)
                    {
                        if (!puttingBack)
                        {
                            if (!CompareTag("SpecialInvDatabase"))
                            {
                                StartCoroutine(ChooseAfterPickup(InvItemList[i]));
                            }
                        }
                    }

                    MoneyCheck();
                    break;
                }
            }
        }

        if (gotSlot2)
        {
            // Money added through this path is counted in the player's found-money statistic.
            if (item.invItemName == "Money")
            {
                AddToMoneyCount(item);
            }
        }

        if (item.invItemName == "PropertyDeed")
        {
            hasPropertyDeed = true;
        }

        // playayPickup is set for dummy agents and suppresses the pickup sound for them.
        bool playayPickup = false;
        if (agent != null)
        {
            if (agent.isDummy)
            {
                playayPickup = true;
            }
        }

        if (gotSlot2 && gc.loadComplete && !justPlayedPickup && !playayPickup && !dontPlayPickupSound2)
        {
            if (agent != null)
            {
                gc.audioHandler.Play(agent, "SelectItem");
            }

            else if (objectReal != null)
            {
                gc.audioHandler.Play(objectReal, "SelectItem");
            }

            StartCoroutine(JustPlayedPickupTimer());
        }

        // The one-shot mute is reset whether or not the sound would have played.
        dontPlayPickupSound2 = false;

        // For rechargeable items a count above 1 means still recharging and 1 means ready, so a
        // count above 1 restarts the countdown.
        if (item.rechargeAmount > 0)
        {
            if (item.invItemCount > 1)
            {
                RechargeItem(item, false);
            }
        }

        item.itemNetID = itemNetID;
        // Network sync: the server sends every placed item once loading is done; a client sends
        // only for its local player and only when fromClientOrServer is 0.
        if (gotSlot2)
        {
            if (agent != null)
            {
                if (gc.multiplayerMode)
                {
                    if (gc.serverPlayer)
                    {
                        if (gc.loadComplete)
                        {
                            agent.objectMult.AddItem(item, fromClientOrServer);
                        }
                    }

					else
                    {
                        if (agent.localPlayer)
                        {
                            if (gc.loadComplete)
                            {
                                if (fromClientOrServer == 0)
                                {
                                    agent.objectMult.AddItem(item, fromClientOrServer);
                                }
                            }
                        }
                    }
                }
            }
        }

        return gotSlot2;
    }

    /// <summary>
    /// Holds the pickup-sound cooldown for 0.05 seconds.
    /// </summary>
    private IEnumerator JustPlayedPickupTimer()
    {
        justPlayedPickup = true;
        yield return new WaitForSeconds(.05f);
        justPlayedPickup = false;
    }

    //Determine if the there is an empty slot for an existing item, or if it may create a new slot
    public bool hasEmptySlotForItem(InvItem item)
    {
        // True when a same-named stackable entry exists (for stackableContents, one with matching
        // first contents) or any slot is empty. As a side effect it calls AddToMoneyCount for
        // Money when the check passes.
        bool gotSlot = false;
        bool gotSlot2 = false;
        if (InvItemList != null)
        {
            if (item.stackable)
            {
                for (int i = 0; i < InvItemList.Count; i++)
                {
                    if (InvItemList[i].invItemName == item.invItemName)
                    {
                        gotSlot = true;
                        gotSlot2 = true;
                        break;
                    }
                }
            }

            if (item.stackableContents)
            {
                for (int i = 0; i < InvItemList.Count; i++)
                {
                    if (InvItemList[i].invItemName == item.invItemName)
                    {
                        // Indexes contents[0] on both items, so stackableContents items are
                        // expected to carry at least one contents entry.
                        if (InvItemList[i].contents[0] == item.contents[0])
                        {
                            gotSlot = true;
                            gotSlot2 = true;
                            break;
                        }
                    }
                }
            }

            if (!gotSlot)
            {
                for (int i = 0; i < InvItemList.Count; i++)
                {
                    if (InvItemList[i].invItemName == null || InvItemList[i].invItemName == string.Empty)
                    {
                        gotSlot2 = true;
                        break;
                    }
                }
            }

            if (gotSlot2)
            {
                if (item.invItemName == "Money")
                {
                    AddToMoneyCount(item);
                }
            }
        }

        return gotSlot2;
    }

    //Determine if the inventory is full
    public bool hasEmptySlot()
    {
        // True at the first slot with a null or empty name; an inventory with no slots returns
        // false.
        for (int i = 0; i < InvItemList.Count; i++)
        {
            if (InvItemList[i].invItemName == null || InvItemList[i].invItemName == string.Empty)
            {
                return true;
            }
        }
        return false;
    }

    //Determine if the inventory has at least the given number of empty slots
    public bool hasEmptySlots(int numSlots)
    {
        // Counts empty slots and compares, e.g. 2 empty slots with numSlots 3 gives false;
        // numSlots 0 or less gives true.
        int slotCount = 0;
        for (int i = 0; i < InvItemList.Count; i++)
        {
            if (InvItemList[i].invItemName == null || InvItemList[i].invItemName == string.Empty)
            {
                slotCount++;
            }
        }

        if (slotCount < numSlots)
        {
            return false;
        }

        return true;
    }

    //Determine if the inventory is empty
    public bool isEmpty()
    {
        // True when every slot name is null or empty, including when there are no slots.
        for (int i = 0; i < InvItemList.Count; i++)
        {
            if (InvItemList[i].invItemName != null && InvItemList[i].invItemName != string.Empty)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Drops the item in the given slot.
    /// </summary>
    public Item DropItem(int slotNum)
    {
        return DropItem(slotNum, false);
    }

    public Item DropItem(int slotNum, bool actionsAfterDrop)
    {
        return DropItem(InvItemList[slotNum]);
    }

    public Item DropItem(InvItem item)
    {
        return DropItem(item, false, Vector2.zero);
    }

    public Item DropItem(InvItem item, bool actionsAfterDrop)
    {
        return DropItem(item, actionsAfterDrop, Vector2.zero);
    }

    /// <summary>
    /// Unequips the item if worn and leaves the cardboard box if needed, then spawns a world Item
    /// on the server or asks the server to do so from a client, removes the entry and refreshes
    /// money. A non-zero teleportingItemLocation spawns it there with a spawn sound and effect
    /// instead of at the agent's position.
    /// </summary>
    public Item DropItem(InvItem item, bool actionsAfterDrop, Vector2 teleportingItemLocation)
    {
        Debug.Log("DropItem: " + item.invItemName);
        if (item.equipped)
        {
            if (item.isWeapon)
            {
                UnequipWeapon();
            }
        }

        // Each branch rereads equipped after any earlier unequip.
        if (item.equipped)
        {
            if (item.isArmor)
            {
                UnequipArmor();
            }
        }

        if (item.equipped)
        {
            if (item.isArmorHead)
            {
                UnequipArmorHead();
            }
        }

        if (agent.underBox)
        {
            if (item.invItemName == "CardboardBox")
            {
                agent.statusEffects.ExitBox(false);
            }
        }

        Item droppedItem = null;

        if (gc.serverPlayer)
        {
            Vector2 itemLocation = tr.position;
            if (teleportingItemLocation != Vector2.zero)
            {
                itemLocation = teleportingItemLocation;
            }

            // A random offset of 0 to 0.08 in x and y keeps stacked drops from landing on the
            // exact same point; z comes from the agent.
            Vector3 spawnPos = new Vector3(itemLocation.x + UnityEngine.Random.Range(0.0f, .08f), itemLocation.y + UnityEngine.Random.Range(0.0f, .08f), tr.position.z);
            droppedItem = gc.spawnerMain.SpawnItem(spawnPos, item, actionsAfterDrop);

            droppedItem.owner = GetComponent<Agent>();
            if (!actionsAfterDrop)
            {
                droppedItem.SetCantPickUp(false);
            }

            if (teleportingItemLocation != Vector2.zero)
            {
                StartCoroutine(PlaySpawnSoundLate(droppedItem));
                gc.spawnerMain.SpawnParticleEffect("Spawn", spawnPos, 0);
            }
        }

        else
        {
            // Clients pass amount 0 to the network drop call, the value the whole-item path uses.
            agent.objectMult.DropItem(item, 0, actionsAfterDrop, teleportingItemLocation);
        }

        item.autoSortToolbarSlot = -1;

        // droppingItem true keeps DestroyItem from sending its own network destroy call, and
        // toolbarMove false leaves a vacated toolbar slot empty.
        DestroyItem(item, false, true);
        MoneyCheck();

        // droppedItem is only created on the server, so these blocks are guarded by serverPlayer.
        if (gc.serverPlayer)
        {
            if (droppedItem.owner != null)
            {
                if (droppedItem.owner.isPlayer > 0 && droppedItem.owner.localPlayer)
                {
                    droppedItem.owner.mainGUI.invInterface.justPressedAttackOnInterface = true;
                }
            }
        }

        if (gc.serverPlayer)
        {
            if (teleportingItemLocation == Vector2.zero)
            {
                gc.audioHandler.Play(agent, "DropItem");
            }
        }

        // An agent being accosted by a security bot reports the drop to that bot's security beams,
        // except for teleported drops.
        if (agent.copBotAccosting != -1)
        {
            if (teleportingItemLocation == Vector2.zero)
            {
                for (int i = 0; i < gc.agentList.Count; i++)
                {
                    if (gc.agentList[i].agentID == agent.copBotAccosting)
                    {
                        gc.agentList[i].agentSecurityBeams.DroppedItem(item, agent);
                    }
                }
            }
        }

        // Dropping an item with the same name as the equipped weapon switches to the fist.
        if (equippedWeapon != null)
        {
            if (item.invItemName == equippedWeapon.invItemName)
            {
                EquipWeapon(fist);
            }
        }

        return droppedItem;
    }

    /// <summary>
    /// Waits one frame after spawning before playing the spawn sound on the new item.
    /// </summary>
    private IEnumerator PlaySpawnSoundLate(Item newItem)
    {
        yield return null;

        gc.audioHandler.Play(newItem, "Spawn");
    }

    public Item DropItemAmount(InvItem item, int amount)
    {
        return DropItemAmount(item, amount, false, Vector2.zero);
    }

    public Item DropItemAmount(InvItem item, int amount, bool actionsAfterDrop)
    {
        return DropItemAmount(item, amount, actionsAfterDrop, Vector2.zero);
    }

    /// <summary>
    /// Drops amount units of a stack. On the server the spawned world item's invItem is replaced by
    /// a new count-1 item carrying the source's name, contents and type. The stack is then reduced
    /// by amount, and SubtractFromItemCount removes it when the count falls below 1.
    /// </summary>
    public Item DropItemAmount(InvItem item, int amount, bool actionsAfterDrop, Vector2 teleportingItemLocation)
    {
        Item droppedItem = null;

        if (gc.serverPlayer)
        {
            Vector2 itemLocation = tr.position;
            if (teleportingItemLocation != Vector2.zero)
            {
                itemLocation = teleportingItemLocation;
            }

            Vector3 spawnPos = new Vector3((itemLocation.x + UnityEngine.Random.Range(0.0f, .08f)), itemLocation.y + UnityEngine.Random.Range(0.0f, .08f), tr.position.z);
            droppedItem = gc.spawnerMain.SpawnItem(spawnPos, item, actionsAfterDrop);
            droppedItem.owner = GetComponent<Agent>();
            if (!actionsAfterDrop)
            {
                droppedItem.SetCantPickUp(false);
            }

            InvItem newInvItem = new InvItem();
            newInvItem.invItemName = item.invItemName;
            newInvItem.invItemCount = 1;
            newInvItem.contents = item.contents;
            newInvItem.itemType = item.itemType;
            newInvItem.isWeapon = item.isWeapon;
            newInvItem.autoSortToolbarSlot = -1;
            newInvItem.SetupDetails(true);
            droppedItem.invItem = newInvItem;
        }

        else
        {
            agent.objectMult.DropItem(item, amount, actionsAfterDrop, teleportingItemLocation);
        }

        SubtractFromItemCount(item, amount);
        if (gc.serverPlayer)
        {
            if (droppedItem.owner != null)
            {
                if (droppedItem.owner.isPlayer > 0 && droppedItem.owner.localPlayer)
                {
                    droppedItem.owner.mainGUI.invInterface.justPressedAttackOnInterface = true;
                }
            }
        }

        if (gc.serverPlayer)
        {
            if (teleportingItemLocation == Vector2.zero)
            {
                gc.audioHandler.Play(agent, "DropItem");
            }
        }

        return droppedItem;
    }

    /// <summary>
    /// Spawns an item that was never in a slot, e.g. when AddItemOrDrop finds no room; nothing is
    /// removed from the inventory.
    /// </summary>
    public Item DropNewItem(InvItem item)
    {
        Item droppedItem = null;

        if (gc.serverPlayer)
        {
            Vector3 spawnPos = new Vector3((tr.position.x + UnityEngine.Random.Range(0.0f, .08f)), tr.position.y + UnityEngine.Random.Range(0.0f, .08f), tr.position.z);
            droppedItem = gc.spawnerMain.SpawnItem(spawnPos, item);
            droppedItem.owner = GetComponent<Agent>();
            droppedItem.SetCantPickUp(false);
        }

        else
        {
            agent.objectMult.DropItem(item, 0, false, Vector2.zero);
        }

        item.autoSortToolbarSlot = -1;

        if (gc.serverPlayer)
        {
            if (droppedItem.owner != null)
            {
                if (droppedItem.owner.isPlayer > 0 && droppedItem.owner.localPlayer)
                {
                    droppedItem.owner.mainGUI.invInterface.justPressedAttackOnInterface = true;
                }
            }
        }

        return droppedItem;
    }

    public void DropItemAtStart(Item myItem)
    {
        StartCoroutine(DropItemAtStart2(myItem));
    }

    /// <summary>
    /// Waits for the early load flag, then moves the item to the agent's position.
    /// </summary>
    private IEnumerator DropItemAtStart2(Item myItem)
    {
        while (!gc.loadCompleteEarly)
        {
            yield return null;
        }

        myItem.tr.position = agent.tr.position;
    }

    /// <summary>
    /// Hands myItem to otherAgent. Clients forward the request and still run the local removal
    /// below; only the server adds to the receiver. A Cocktail given to someone who doesn't work
    /// for this agent is applied to them instead of transferred. Stackable non-weapon items move
    /// one unit and other items move whole.
    /// </summary>
    public void GiveItem(InvItem myItem, Agent otherAgent)
    {
        if (!gc.serverPlayer)
        {
            agent.objectMult.GiveItem(myItem, otherAgent);
        }

        InvItem returnedItem = null;

        if (myItem.equipped)
        {
            if (myItem.isWeapon)
            {
                UnequipWeapon();
            }
        }

        if (myItem.equipped)
        {
            if (myItem.isArmor)
            {
                UnequipArmor();
            }
        }

        if (myItem.equipped)
        {
            if (myItem.isArmorHead)
            {
                UnequipArmorHead();
            }
        }

        if (agent.underBox)
        {
            if (myItem.invItemName == "CardboardBox")
            {
                agent.statusEffects.ExitBox(false);
            }
        }

        // Giving a Syringe identifies its contents for the giver.
        if (myItem.invItemName == "Syringe")
        {
            agent.statusEffects.IdentifySyringe(myItem.contents[0]);
        }

        if (myItem.invItemName == "Cocktail" && otherAgent.employer != agent)
        {
            if (gc.serverPlayer)
            {
                myItem.addStatusEffectFromContents(otherAgent, agent);
                gc.audioHandler.Play(otherAgent, "UseDrink");
            }

            agent.statusEffects.IdentifySyringe(myItem.contents[0]);
            SubtractFromItemCount(myItem, 1);
            agent.mainGUI.HideInventory();
        }

        else
        {
            // Weapons and armor always move whole, even when stackable.
            if (!(myItem.itemType == "WeaponProjectile" || myItem.itemType == "WeaponMelee" || myItem.isArmor || myItem.isArmorHead))
            {
                if (myItem.stackable || myItem.stackableContents)
                {
                    if (gc.serverPlayer)
                    {
                        // One unit moves with the same contents and location lists; the receiver's
                        // copy gets no toolbar position.
                        returnedItem = otherAgent.inventory.AddItem(myItem.invItemName, 1, myItem.contents, myItem.chunks, myItem.sectors, -1, true, false, 0, myItem.itemNetID, false, string.Empty, false, 0, false, 0, 0, -1, false);
                    }

                    if (returnedItem != null)
                    {
                        returnedItem.autoSortToolbarSlot = -1;
                    }

                    SubtractFromItemCount(myItem, 1);
                }

                else
                {
                    if (gc.serverPlayer)
                    {
                        returnedItem = otherAgent.inventory.AddItem(myItem);
                    }

                    DestroyItem(myItem);
                }
            }

            else
            {
                if (gc.serverPlayer)
                {
                    returnedItem = otherAgent.inventory.AddItem(myItem);
                }

                DestroyItem(myItem);
            }
        }

        MoneyCheck();

        // When the receiver works or worked for this agent, the server makes it equip the better
        // weapon or armor, or use food and consumables straight away.
        if (otherAgent.employer == agent || otherAgent.previousEmployer == agent)
        {
            if (gc.serverPlayer)
            {
                bool playGenericSwitchSfx = true;
                if (myItem.isWeapon && myItem.invItemName != otherAgent.inventory.equippedWeapon.invItemName)
                {
                    otherAgent.inventory.ChooseWeapon();
                }

                else if (myItem.isArmor && myItem.invItemName != otherAgent.inventory.equippedArmor.invItemName)
                {
                    otherAgent.inventory.ChooseArmor();
                }

                else if (myItem.isArmorHead && myItem.invItemName != otherAgent.inventory.equippedArmorHead.invItemName)
                {
                    otherAgent.inventory.ChooseArmorHead();
                }

                else if (myItem.itemType == "Food" || myItem.itemType == "Consumable")
                {
                    returnedItem.UseItem();
                }

                else
                {
                    // The generic switch sound is skipped when an EquipWeapon or EquipArmor sound
                    // helper has clipTicks 0.
                    for (int i = 0; i < gc.soundHelperList.Count; i++)
                    {
                        if (gc.soundHelperList[i].clipName == "EquipWeapon" || gc.soundHelperList[i].clipName == "EquipArmor")
                        {
                            if (gc.soundHelperList[i].clipTicks == 0)
                            {
                                playGenericSwitchSfx = false;
                            }
                        }
                    }

                    if (playGenericSwitchSfx)
                    {
                        if (!justPlayedPickup)
                        {
                            gc.audioHandler.Play(agent, "SelectItem");
                            StartCoroutine(JustPlayedPickupTimer());
                        }
                    }
                }

                if (playGenericSwitchSfx)
                {
                    gc.audioHandler.Play(agent, "SelectItem");
                }

                return;
            }
        }
    }

    /// <summary>
    /// Defaults toolbarMove to true.
    /// </summary>
    public void SubtractFromItemCount(int slotNum, int amount)
    {
        SubtractFromItemCount(slotNum, amount, true);
    }

    /// <summary>
    /// Reduces a slot's count; below 1 the item is unequipped (weapons also run
    /// SpecificWeaponsOut), the cardboard box exited and the slot destroyed. Example: count 3 minus
    /// 5 gives -2 and removes the item; toolbarMove lets the next toolbar-type item fill a vacated
    /// toolbar slot.
    /// </summary>
    public void SubtractFromItemCount(int slotNum, int amount, bool toolbarMove)
    {
        gc.mainGUI.invInterface.DirtySlots();
        InvItemList[slotNum].invItemCount = InvItemList[slotNum].invItemCount - amount;

        if (InvItemList[slotNum].invItemCount < 1)
        {
            if (InvItemList[slotNum].equipped)
            {
                if (InvItemList[slotNum].isWeapon)
                {
                    UnequipWeapon();
                    SpecificWeaponsOut(InvItemList[slotNum]);
                }
            }

            if (InvItemList[slotNum].equipped)
            {
                if (InvItemList[slotNum].isArmor)
                {
                    UnequipArmor();
                }
            }

            if (InvItemList[slotNum].equipped)
            {
                if (InvItemList[slotNum].isArmorHead)
                {
                    UnequipArmorHead();
                }
            }

            if (agent.underBox)
            {
                if (InvItemList[slotNum].invItemName == "CardboardBox")
                {
                    agent.statusEffects.ExitBox(false);
                }
            }

            DestroyItem(slotNum, toolbarMove);
            MoneyCheck();
        }
    }

    /// <summary>
    /// Defaults toolbarMove to true.
    /// </summary>
    public void SubtractFromItemCount(InvItem invItem, int amount)
    {
        SubtractFromItemCount(invItem, amount, true);
    }

    /// <summary>
    /// Same as the slot version but by reference; a null item is ignored.
    /// </summary>
    public void SubtractFromItemCount(InvItem invItem, int amount, bool toolbarMove)
    {
        if (invItem != null)
        {
            gc.mainGUI.invInterface.DirtySlots();
            invItem.invItemCount = invItem.invItemCount - amount;

            // An equipped WaterPistol is unequipped and reverted by SpecificWeaponsOut on any
            // subtraction, even when count remains.
            if (invItem.equipped)
            {
                if (invItem.invItemName == "WaterPistol")
                {
                    UnequipWeapon();
                    SpecificWeaponsOut(invItem);
                }
            }

            if (invItem.invItemCount < 1)
            {
                if (invItem.equipped)
                {
                    if (invItem.isWeapon)
                    {
                        UnequipWeapon();
                    }
                }

                if (invItem.equipped)
                {
                    if (invItem.isArmor)
                    {
                        UnequipArmor();
                    }
                }

                if (invItem.equipped)
                {
                    if (invItem.isArmorHead)
                    {
                        UnequipArmorHead();
                    }
                }

                if (agent != null)
                {
                    if (agent.underBox)
                    {
                        if (invItem.invItemName == "CardboardBox")
                        {
                            agent.statusEffects.ExitBox(false);
                        }
                    }
                }

                DestroyItem(invItem, toolbarMove);
                MoneyCheck();
            }
        }
    }

    /// <summary>
    /// Per-weapon cleanup when a weapon is used up: a WaterPistol loses its contents and becomes a
    /// non-weapon Combine item, and a FireExtinguisher resets this agent's relation to burning
    /// object agents to Neutral with hate 0.
    /// </summary>
    public void SpecificWeaponsOut(InvItem myItem)
    {
        switch (myItem.invItemName)
        {
            case "WaterPistol":
                myItem.contents.Clear();
                myItem.itemType = "Combine";
                myItem.isWeapon = false;
                break;

            case "FireExtinguisher":
                for (int i = 0; i < gc.agentList.Count; i++)
                {
                    Agent extinguishAgent = gc.agentList[i];
                    if (extinguishAgent.objectAgent)
                    {
                        bool objectAgentOnFire = false;

                        if (extinguishAgent.hasObjectAgentFire)
                        {
                            objectAgentOnFire = true;
                        }

                        else
                        {
                            if (extinguishAgent.assignedObjectReal.objectMultObject.onFire)
                            {
                                objectAgentOnFire = true;
                            }
                        }

                        if (objectAgentOnFire)
                        {
                            agent.relationships.SetRel(extinguishAgent, "Neutral");
                            agent.relationships.SetRelHate(extinguishAgent, 0);
                        }
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Picks what a thief takes. Water pistols, equipped weapons and armor, any weapon or armor
    /// when this inventory belongs to an NPC, exclusive and undroppable items, and thiefCantSteal
    /// items on a player robbed by an NPC are skipped. Player thieves take a quest item first, then
    /// SafeCombination, then Key, then worn head armor; otherwise a random remaining item. Returns
    /// null when nothing qualifies.
    /// </summary>
    public InvItem StealItem(Agent stealingAgent)
    {
        InvItem stealMe = null;
        List<InvItem> randomItem = new List<InvItem>();
        string questItemName = null;
        bool safeCombination = false;
        bool key = false;
        bool giveUpHelmet = false;

        foreach (InvItem item in InvItemList)
        {
            if (item.invItemName == "WaterPistol")
            {
                continue;
            }

            if (item.isWeapon && (agent.isPlayer == 0 || item.equipped))
            {
                continue;
            }

            if ((item.isArmor || item.invItemName == "SlaveHelmet") && (agent.isPlayer == 0 || item.equipped))
            {
                continue;
            }

            if (item.CharacterExclusiveSpecificCharacter(agent) || item.CantDrop(agent))
            {
                continue;
            }

            if (agent.isPlayer != 0 && stealingAgent.isPlayer == 0 && item.thiefCantSteal)
            {
                continue;
            }

            // Quest items, combinations, keys and worn helmets are never added to randomItem, so
            // NPC thieves can't take them.
            if (item.questItem)
            {
                if (stealingAgent.isPlayer != 0)
                {
                    questItemName = item.invItemName;
                }
            }

            else if (item.invItemName == "SafeCombination")
            {
                if (stealingAgent.isPlayer != 0)
                {
                    safeCombination = true;
                }
            }

            else if (item.invItemName == "Key")
            {
                if (stealingAgent.isPlayer != 0)
                {
                    key = true;
                }
            }

            else if (item.isArmorHead && item.equipped && item.invItemName != "SlaveHelmet")
            {
                if (stealingAgent.isPlayer != 0)
                {
                    giveUpHelmet = true;
                }
            }

            else if (item.invItemName != string.Empty && item.invItemName != null)
            {
                randomItem.Add(item);
            }
        }

        if (questItemName != null)
        {
            stealMe = FindItem(questItemName);
        }

        else if (safeCombination)
        {
            stealMe = FindItem("SafeCombination");
        }

        else if (key)
        {
            stealMe = FindItem("Key");
        }

        else if (giveUpHelmet)
        {
            stealMe = equippedArmorHead;
        }

        else if (randomItem.Count > 0)
        {
            // Money is removed from the choice when there is anything else, e.g. [Money, Soda]
            // leaves only Soda; one Money entry alone stays eligible.
            if (randomItem.Count > 1)
            {
                for (int i = 0; i < randomItem.Count; i++)
                {
                    if (randomItem[i].invItemName == "Money")
                    {
                        randomItem.Remove(randomItem[i]);
                        break;
                    }
                }
            }

            string randomItemName = randomItem[UnityEngine.Random.Range(0, randomItem.Count)].invItemName;
            // FindItem returns the first slot with that name, which can differ from the chosen
            // entry when several slots share the name.
            stealMe = FindItem(randomItemName);
        }

        return stealMe;
    }

    /// <summary>
    /// Subtracts durability from worn body ("Normal") or head ("Head") armor. At 0 the piece is
    /// unequipped if it canFix or destroyed otherwise, the break sound and status text play, and
    /// the best remaining armor of that kind is equipped.
    /// </summary>
    public void DepleteArmor(string armorType, int amount)
    {
        InvItem myArmor = null;

        if (armorType == "Normal")
        {
            myArmor = equippedArmor;
        }

        else if (armorType == "Head")
        {
            myArmor = equippedArmorHead;
        }

        gc.mainGUI.invInterface.DirtySlots();
        myArmor.invItemCount -= amount;

        // The count is clamped to 0 so fixable armor keeps a 0 count, which ChooseArmor's count >
        // 0 check then skips.
        if (myArmor.invItemCount <= 0)
        {
            myArmor.invItemCount = 0;

            if (armorType == "Normal")
            {
                if (myArmor.canFix)
                {
                    UnequipArmor();
                }

                else
                {
                    DestroyItem(myArmor);
                }
            }

            else if (armorType == "Head")
            {
                if (myArmor.canFix)
                {
                    UnequipArmorHead();
                }

                else
                {
                    DestroyItem(myArmor);
                }
            }

            gc.audioHandler.Play(agent, "ArmorBreak");
            gc.spawnerMain.SpawnStatusText(agent, "OutOfArmor", myArmor.invItemRealName);
            // On clients a player's status text is also sent through objectMultPlayfield.
            if (!gc.serverPlayer)
            {
                if (agent.isPlayer > 0)
                {
                    agent.objectMultPlayfield.SpawnStatusText("OutOfArmor", myArmor.invItemRealName, agent.objectNetID);
                }
            }

            if (armorType == "Normal")
            {
                ChooseArmor();
            }

            else if (armorType == "Head")
            {
                ChooseArmorHead();
            }
        }
    }

    /// <summary>
    /// Wears the equipped melee weapon by amount once per attack, tracked by
    /// depletedDuringThisAttack. Fists, ChloroformHankie, StealingGlove and Handcuffs never wear.
    /// At 0 the weapon breaks: sound, status text, removal and a new choice.
    /// </summary>
    public void DepleteMelee(int amount)
    {
        //Infinite durability
        if (gc.challenges.Contains("InfiniteMeleeDurability"))
        {
            return;
        }

        InvItem myMelee = null;
        myMelee = equippedWeapon;

        if (myMelee.invItemName != "Fist" && myMelee.invItemName != "ChloroformHankie" &&
            myMelee.invItemName != "StealingGlove" && myMelee.invItemName != "Handcuffs" && !agent.melee.depletedDuringThisAttack)
        {
            if (myMelee.itemType == "WeaponMelee")
            {
                if (myMelee.invItemCount != 0)
                {
                    // MeleeLastLonger scales wear by 0.6 and truncates, e.g. 5 becomes 3 and 1
                    // becomes 0.
                    float amountF = amount;
                    if (agent.statusEffects.hasTrait("MeleeLastLonger"))
                    {
                        amountF *= .6f;
                    }

                    amount = (int)amountF;
                    gc.mainGUI.invInterface.DirtySlots();
                    myMelee.invItemCount -= amount;
                    agent.melee.depletedDuringThisAttack = true;

                    if (myMelee.invItemCount <= 0)
                    {
                        myMelee.invItemCount = 0;
                        gc.audioHandler.Play(agent, "MeleeWeaponBreak");
                        gc.spawnerMain.SpawnStatusText(agent, "OutOfAmmo", myMelee.invItemRealName);
                        if (!gc.serverPlayer)
                        {
                            if (agent.isPlayer > 0)
                            {
                                agent.objectMultPlayfield.SpawnStatusText("OutOfAmmo", myMelee.invItemRealName, agent.objectNetID);
                            }
                        }

                        DestroyItem(myMelee);

                        if (myMelee.canFix)
                        {
                            ChooseWeapon();
                        }

                        else
                        {
                            ChooseWeapon();
                            DestroyItem(myMelee);
                        }

                        // The tutorial is told when a melee weapon breaks.
                        if (gc.levelType == "Tutorial")
                        {
                            gc.tutorial.OutOfMelee();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts one countdown per item, guarded by rechargingItem; restartCount first resets the
    /// count to rechargeAmount.
    /// </summary>
    public void RechargeItem(InvItem myItem, bool restartCount)
    {
        if (!myItem.rechargingItem)
        {
            myItem.rechargingItem = true;
            if (restartCount)
            {
                myItem.invItemCount = myItem.rechargeAmount;
            }

            StartCoroutine(RechargeItem2(myItem));
        }
    }

    /// <summary>
    /// Lowers the count by 1 each second until it reaches 1, which is the ready state, then shows
    /// "Recharged". Ticks are skipped while the agent is dead, in a hole, teleporting, knocked out,
    /// loading or finished. Example: rechargeAmount 4 goes 4, 3, 2, 1 over about three seconds.
    /// </summary>
    private IEnumerator RechargeItem2(InvItem myItem)
    {
        do
        {
            if (myItem.invItemCount > 1)
            {
                yield return new WaitForSeconds(1);

                if (!agent.dead && !agent.fellInHole && !agent.teleporting && !agent.knockedOut && gc.loadComplete && !agent.finishedLevel && !agent.finishedLevelImmediate && !agent.finishedLevelRealMult)
                {
                    if (InvItemList.Contains(myItem) || agent.mainGUI.invInterface.draggedInvItem == myItem)
                    {
                        if (myItem.invItemCount > 1)
                        {
                            gc.mainGUI.invInterface.DirtySlots();
                            myItem.invItemCount--;
                            if (myItem.invItemCount == 1)
                            {
                                agent.statusEffects.CreateBuffText("Recharged", agent.objectNetID);
                                gc.audioHandler.Play(agent, "Recharge");
                            }
                        }
                    }
                }
            }
        }

        while (myItem.invItemCount > 1 && (InvItemList.Contains(myItem) || agent.mainGUI.invInterface.draggedInvItem == myItem));

        myItem.rechargingItem = false;
    }

    /// <summary>
    /// Makes every recharging item ready; the running coroutine then sees count 1 and ends on its
    /// next check.
    /// </summary>
    public void RechargeItemsFully()
    {
        for (int i = 0; i < InvItemList.Count; i++)
        {
            InvItem myItem = InvItemList[i];
            if (myItem.rechargingItem)
            {
                myItem.invItemCount = 1;
                myItem.rechargingItem = false;
            }
        }
    }

    /// <summary>
    /// Waits at least one frame and until the attack animation stops, then picks a new weapon;
    /// items that can't be fixed are also removed.
    /// </summary>
    public IEnumerator ChooseWeaponAfterMeleeAttack()
    {
        do
        {
            yield return null;
        }
        while (agent.melee.attackAnimPlaying);

        InvItem myMelee = equippedWeapon;

        if (myMelee.canFix)
        {
            ChooseWeapon();
        }

        else
        {
            ChooseWeapon();
            DestroyItem(myMelee);
        }
    }

    /// <summary>
    /// Throws a non-weapon item as a physical object. It is unequipped; with gamepadChanges a
    /// count-1 copy is spawned and one unit is taken from the interface's thrownItem, otherwise the
    /// item itself is spawned. The object flies toward the mouse, the target marker or the NPC's
    /// opponent with collisions against the thrower turned off.
    /// </summary>
    public void ThrowItem(InvItem item, bool gamepadChanges)
    {
        if (item.equipped)
        {
            if (item.isWeapon)
            {
                UnequipWeapon();
            }
        }

        if (item.equipped)
        {
            if (item.isArmor)
            {
                UnequipArmor();
            }
        }

        if (item.equipped)
        {
            if (item.isArmorHead)
            {
                UnequipArmorHead();
            }
        }

        // The hitbox direction is overwritten and a refresh requested after the held item changes.
        agent.agentHitboxScript.prevDir = "X";
        agent.agentHitboxScript.MustRefresh();
        Item myItemObj = null;

        if (gamepadChanges)
        {
            InvItem newInvItem = new InvItem();
            newInvItem.invItemName = item.invItemName;
            newInvItem.invItemCount = 1;
            newInvItem.contents = item.contents;
            newInvItem.itemType = item.itemType;
            newInvItem.isWeapon = item.isWeapon;
            newInvItem.autoSortToolbarSlot = -1;
            newInvItem.SetupDetails(true);
            SubtractFromItemCount(agent.mainGUI.invInterface.thrownItem, 1);
            myItemObj = gc.spawnerMain.SpawnItem(tr.position, newInvItem);
        }

        else
        {
            myItemObj = gc.spawnerMain.SpawnItem(tr.position, item);
        }

        MoneyCheck();
        myItemObj.owner = GetComponent<Agent>();
        myItemObj.thrower = myItemObj.owner;
        myItemObj.beingThrown = true;
        myItemObj.throwerReal = myItemObj.owner;
        myItemObj.canHitOwner = false;
        myItemObj.go.layer = LayerMask.NameToLayer("ItemObjectThrown");
        myItemObj.rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        Movement myItemMove = myItemObj.GetComponent<Movement>();
        //Angle the direction the item gets thrown
        if (agent.isPlayer > 0)
        {
            if (agent.controllerType == "Keyboard" && !gc.sessionDataBig.trackpadMode)
            {
                myItemMove.RotateToMouse(agent.agentCamera.actualCamera);
            }

            else
            {
                myItemMove.RotateToObjectOffset(agent.target.gameObject);
            }
        }

        else
        {
            myItemMove.RotateToObject(agent.opponent.go);
        }

        // Keyboard players without trackpad mode throw to the mouse distance; others throw to the
        // target image's distance.
        float moveDistance = 0;
        if (agent.controllerType == "Keyboard" && !gc.sessionDataBig.trackpadMode)
        {
            moveDistance = myItemMove.GetDistanceMouse(go, agent.agentCamera.actualCamera);
        }

        else
        {
            moveDistance = Vector2.Distance(tr.position, agent.targetImage.transform.position);
        }

        // Collisions between the thrown object and both of the thrower's colliders are turned off
        // so it doesn't hit them on release.
        Physics2D.IgnoreCollision(myItemObj.GetComponent<CircleCollider2D>().GetComponent<Collider2D>(), GetComponent<CircleCollider2D>().GetComponent<Collider2D>(), true);
        Physics2D.IgnoreCollision(myItemObj.GetComponent<CircleCollider2D>().GetComponent<Collider2D>(), agent.tr.Find ("AgentItemCollider").GetComponent<BoxCollider2D>().GetComponent<Collider2D>(), true);
        myItemMove.Throw(moveDistance);
        agent.melee.Throw();

        if (agent.isPlayer > 0)
        {
            agent.interactionHelper.justThrewItem = true;
        }

        if (item.itemType == "WeaponThrown")
        {
            myItemObj.ThrowAsWeapon();
        }
    }

    /// <summary>
    /// Throws the equipped weapon or special ability. On the server the flying object is spawned,
    /// named by thrownItemName when a client supplied one, and its direction and distance set; on
    /// every peer ammo is reduced and melee state updated. TossItem throws the hoisted object and
    /// then re-equips lastEquippedWeapon. Returns the spawned object, which is null on clients.
    /// </summary>
    public Item ThrowWeapon(bool gamepadChanges, bool specialAbility, float clientDist, string thrownItemName)
    {
        InvItem myWeapon = null;
        bool yayMeleeUnequip = false;
        if (specialAbility)
        {
            myWeapon = equippedSpecialAbility;
        }

        else
        {
            myWeapon = equippedWeapon;
        }

        InvItem newInvItem;

        if (gamepadChanges)
        {
            newInvItem = new InvItem();
            newInvItem.invItemName = myWeapon.invItemName;
            newInvItem.invItemCount = 1;
            newInvItem.contents = myWeapon.contents;
            newInvItem.itemType = myWeapon.itemType;
            newInvItem.isWeapon = myWeapon.isWeapon;
            newInvItem.autoSortToolbarSlot = -1;
            newInvItem.SetupDetails(true);
        }

        Item myItemObj = null;

        int throwDist = 0;
        if (gc.serverPlayer)
        {
            if (thrownItemName != string.Empty)
            {
                InvItem thrownItem = new InvItem();
                thrownItem.invItemName = thrownItemName;
                thrownItem.invItemCount = 1;
                thrownItem.SetupDetails(true);
                myItemObj = gc.spawnerMain.SpawnItemWeapon(tr.position, thrownItem, agent.hoistingObject, GetComponent<Agent>());
                throwDist = thrownItem.throwDistance;
            }

            else
            {
                // A TossItem without a hoisted object logs an error and returns to the fist.
                if (myWeapon.invItemName == "TossItem" && agent.hoistingObject == null)
                {
                    Debug.LogError("ThrowWeapon Safeguard 1");
                    EquipWeapon(fist, false);
                    return null;
                }

                myItemObj = gc.spawnerMain.SpawnItemWeapon(tr.position, myWeapon, agent.hoistingObject, GetComponent<Agent>());
                throwDist = myWeapon.throwDistance;
            }

            myItemObj.thrower = myItemObj.owner;
            myItemObj.beingThrown = true;
            myItemObj.throwerReal = myItemObj.owner;
            myItemObj.canHitOwner = false;
            myItemObj.go.layer = LayerMask.NameToLayer("ItemObjectThrown");
            myItemObj.rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        }

        bool outOfAmmo = false;
        bool clearHoist = false;
        bool throwItemToItem = false;
        // At 1 or fewer the last unit is thrown, with an out-of-ammo status; SubtractFromItemCount
        // then removes the weapon.
        if (myWeapon.invItemCount <= 1)
        {
            if (myWeapon.invItemName != "TossItem")
            {
                gc.spawnerMain.SpawnStatusText(agent, "OutOfAmmo", myWeapon.invItemRealName);
                if (!gc.serverPlayer)
                {
                    if (agent.isPlayer > 0)
                    {
                        agent.objectMultPlayfield.SpawnStatusText("OutOfAmmo", myWeapon.invItemRealName, agent.objectNetID);
                    }
                }

                outOfAmmo = true;
                SubtractFromItemCount(myWeapon, 1);
                yayMeleeUnequip = true;
            }

            else
            {
                // For TossItem the hoisted object is moved into the thrown item, the agent stops
                // hoisting, and the held sprite and any particle system move with it.
                throwItemToItem = true;
                clearHoist = true;
                if (gc.serverPlayer)
                {
                    myItemObj.itemObject = agent.hoistingObject;
                    myItemObj.hasItemObject = true;
                    myItemObj.mouseable = false;
                }

                agent.hoistingObject = null;
                agent.isHoisting = false;
                agent.agentHitboxScript.heldItem2Renderer.sharedMaterial = gc.spawnerMain.itemsMaterial;
                agent.agentHitboxScript.heldItem2.SetSprite(gc.spawnerMain.itemSprites, agent.melee.meleeSprite.GetSpriteIdByName(myWeapon.spriteName));
                if (myWeapon.particleSystem != null)
                {
                    if (gc.serverPlayer)
                    {
                        // The particle system keeps its local position under the thrown object,
                        // with rotation reset.
                        Vector3 testVector2 = myWeapon.particleSystem.transform.localPosition;

                        myWeapon.particleSystem.transform.SetParent(myItemObj.transform);
                        myWeapon.particleSystem.transform.localPosition = testVector2;
                        myWeapon.particleSystem.transform.localEulerAngles = Vector3.zero;
                    }
                }
            }
        }

        else
        {
            if (myWeapon.invItemName != "TossItem")
            {
                SubtractFromItemCount(myWeapon, 1);
                yayMeleeUnequip = true;
            }
        }

        if (gc.serverPlayer)
        {
            float moveDistance = 0;

            Movement myItemMove = myItemObj.GetComponent<Movement>();
            // For a remote player on the server the client's distance and attack position are
            // used.
            if (agent.isPlayer > 0 && !agent.localPlayer)
            {
                myItemMove.RotateToPositionOffsetTr(agent.melee.attackPosition);
                moveDistance = clientDist;
            }

            else
            {
                //Angle the direction the item gets thrown
                if (agent.isPlayer > 0)
                {
                    if (agent.controllerType == "Keyboard" && !gc.sessionDataBig.trackpadMode)
                    {
                        myItemMove.RotateToMouseTr(agent.agentCamera.actualCamera);
                    }

                    else if (agent.target.AttackTowardTarget())
                    {
                        myItemObj.transform.rotation = Quaternion.Euler(0, 0, agent.target.transform.eulerAngles.z);
                    }

                    else
                    {
                        myItemObj.transform.rotation = Quaternion.Euler(0, 0, agent.gun.FindWeaponAngleGamepad() - 90);
                    }
                }

                else
                {
                    myItemMove.RotateToObjectOffsetTr(agent.opponent.go);
                }

                //Determine the distance to throw
                if (agent.controllerType == "Keyboard" && !gc.sessionDataBig.trackpadMode)
                {
                    moveDistance = myItemMove.GetDistanceMouse(go, agent.agentCamera.actualCamera);
                }

                else if (agent.isPlayer > 0)
                {
                    if (agent.target.AttackTowardTarget())
                    {
                        moveDistance = Vector2.Distance(tr.position, agent.targetImage.transform.position);
                    }

                    else
                    {
                        moveDistance = throwDist;
                    }
                }

                else if (agent.opponent != null)
                {
                    // NPCs throw to their opponent's distance plus 2, or to throwDist without an
                    // opponent.
                    moveDistance = Vector2.Distance(agent.tr.position, agent.opponent.tr.position) + 2;
                }

                else
                {
                    moveDistance = throwDist;
                }
            }

            // Distance is capped at throwDist, then hoisted objects and throwExtraDist items get 3
            // more. Example: mouse distance 12 with throwDist 8 gives 8, then 11 with extra
            // distance.
            if (moveDistance > throwDist)
            {
                moveDistance = throwDist;
            }

            if (throwItemToItem || myWeapon.throwExtraDist)
            {
                moveDistance += 3f;
            }

            Physics2D.IgnoreCollision(myItemObj.GetComponent<CircleCollider2D>().GetComponent<Collider2D>(), GetComponent<CircleCollider2D>().GetComponent<Collider2D>(), true);
            Physics2D.IgnoreCollision(myItemObj.GetComponent<CircleCollider2D>().GetComponent<Collider2D>(), agent.tr.Find("AgentItemCollider").GetComponent<BoxCollider2D>().GetComponent<Collider2D>(), true);
            myItemMove.Throw(moveDistance);
        }

        agent.melee.Throw(yayMeleeUnequip, myWeapon);
        if (throwItemToItem)
        {
            // equipped is cleared first so EquipWeapon's not-equipped check accepts the weapon
            // again.
            lastEquippedWeapon.equipped = false;
            EquipWeapon(lastEquippedWeapon, false);

            if (equippedWeapon.invItemName == "TossItem")
            {
                Debug.LogError("ThrowWeapon Safeguard 2");
                EquipWeapon(fist, false);
            }
        }

        return myItemObj;
    }

    /// <summary>
    /// Defaults toolbarMove to true.
    /// </summary>
    public void DestroyItem(int slotNum)
    {
        DestroyItem(slotNum, true);
    }

    /// <summary>
    /// Empties a slot by index after unequipping the item, resetting lastEquippedWeapon to fist if
    /// it pointed here, leaving the box and clearing the networked key, combination and badge
    /// flags. With toolbarMove, a vacated toolbar slot (e.g. 22 with 20 main and 5 toolbar slots)
    /// is refilled with the first main-slot item that goesInToolbar.
    /// </summary>
    public void DestroyItem(int slotNum, bool toolbarMove)
    {
        gc.mainGUI.invInterface.DirtySlots();
        InvItem item = InvItemList[slotNum];

        if (item.equipped)
        {
            if (item.isWeapon)
            {
                UnequipWeapon();
            }
        }

        if (item.equipped)
        {
            if (item.isArmor)
            {
                UnequipArmor();
            }
        }

        if (item.equipped)
        {
            if (item.isArmorHead)
            {
                UnequipArmorHead();
            }
        }

        if (lastEquippedWeapon == item)
        {
            lastEquippedWeapon = fist;
            lastEquippedWeaponType = fist.itemType;
        }

        if (agent != null)
        {
            if (agent.underBox)
            {
                if (item.invItemName == "CardboardBox")
                {
                    agent.statusEffects.ExitBox(false);
                }
            }

            if (item.invItemName == "Key")
            {
                agent.objectMult.NetworkhasKey = false;
            }

            if (item.invItemName == "SafeCombination")
            {
                agent.objectMult.NetworkhasSafeCombination = false;
            }

            if (item.invItemName == "MayorBadge")
            {
                agent.objectMultExtraVars.NetworkhasMayorBadge = false;
            }
        }

        if (item.invItemName == "PropertyDeed")
        {
            hasPropertyDeed = false;
        }

        InvItemList[slotNum] = new InvItem();
        UpdateWeaponList();

        if (toolbarMove)
        {
            if (slotNum >= playerInvSlots && slotNum < playerInvSlots + toolbarSlots)
            {
                for (int i = 0; i < playerInvSlots; i++)
                {
                    if (InvItemList[i].goesInToolbar)
                    {
                        MoveItemToToolbar(i);
                        break;
                    }
                }
            }
        }

        MoneyCheck();
    }

    /// <summary>
    /// Defaults toolbarMove to true.
    /// </summary>
    public void DestroyItem(InvItem item)
    {
        DestroyItem(item, true);
    }

    /// <summary>
    /// Defaults droppingItem to false.
    /// </summary>
    public void DestroyItem(InvItem item, bool toolbarMove)
    {
        DestroyItem(item, toolbarMove, false);
    }

    /// <summary>
    /// Removes an item by reference from the first slot holding it. Beyond the slot version it also
    /// clears the quest flag and, in multiplayer, tells the network unless droppingItem is set. An
    /// item not found leaves replaceNum at 0, so no toolbar refill happens.
    /// </summary>
    public void DestroyItem(InvItem item, bool toolbarMove, bool droppingItem)
    {
        gc.mainGUI.invInterface.DirtySlots();
        if (item == null)
        {
            return;
        }

        if (item.equipped)
        {
            if (item.isWeapon)
            {
                UnequipWeapon();
            }
        }

        if (item.equipped)
        {
            if (item.isArmor)
            {
                UnequipArmor();
            }
        }

        if (item.equipped)
        {
            if (item.isArmorHead)
            {
                UnequipArmorHead();
            }
        }

        if (lastEquippedWeapon == item)
        {
            lastEquippedWeapon = fist;
            lastEquippedWeaponType = fist.itemType;
        }

        if (agent != null)
        {
            if (agent.underBox)
            {
                if (item.invItemName == "CardboardBox")
                {
                    agent.statusEffects.ExitBox(false);
                }
            }

            if (item.invItemName == "Key" && agent != null)
            {
                agent.objectMult.NetworkhasKey = false;
            }

            if (item.invItemName == "SafeCombination" && agent != null)
            {
                agent.objectMult.NetworkhasSafeCombination = false;
            }

            if (item.invItemName == "MayorBadge")
            {
                agent.objectMultExtraVars.NetworkhasMayorBadge = false;
            }

            if (item.questItem && agent != null)
            {
                agent.objectMult.NetworkhasQuestItem = false;
            }
        }

        if (item.invItemName == "PropertyDeed")
        {
            hasPropertyDeed = false;
        }

        int replaceNum = 0;

        for (int i = 0; i < InvItemList.Count; i++)
        {
            if (InvItemList[i] == item)
            {
                InvItemList[i] = new InvItem();
                UpdateWeaponList();
                replaceNum = i;
                break;
            }
        }

        // For auto-sorting players the refill scans sortedItemList; otherwise InvItemList.
        List<InvItem> actualList = null;
        if (agent != null)
        {
            if (InvSlot.autoSort && agent.isPlayer > 0)
            {
                actualList = sortedItemList;
            }

            else
            {
                actualList = InvItemList;
            }
        }

        else
        {
            actualList = InvItemList;
        }

        if (toolbarMove)
        {
            if (replaceNum >= playerInvSlots && replaceNum < playerInvSlots + toolbarSlots)
            {
                for (int i = 0; i < playerInvSlots; i++)
                {
                    if (actualList[i].goesInToolbar)
                    {
                        MoveItemToToolbar(i);
                        break;
                    }
                }
            }
        }

        MoneyCheck();

        if (gc.multiplayer && !droppingItem)
        {
            if (CompareTag("Agent"))
            {
                agent.objectMult.DestroyInvItem(item);
            }
        }
    }

    /// <summary>
    /// Empties every slot without unequipping or updating flags and equipped references.
    /// </summary>
    public void DestroyAllItems()
    {
        for (int i = 0; i < InvItemList.Count; i++)
        {
            InvItemList[i] = new InvItem();
            UpdateWeaponList();
        }
    }

    /// <summary>
    /// Overwrites a slot and takes ownership of the new item; the previous item is not unequipped.
    /// </summary>
    public void ReplaceItem(InvItem item, int slotNum)
    {
        gc.mainGUI.invInterface.DirtySlots();
        InvItemList[slotNum] = item;
        InvItemList[slotNum].agent = agent;
        InvItemList[slotNum].database = this;
    }

    /// <summary>
    /// Adjusts a count and destroys the item at 0 or below, e.g. -3 applied to 2 gives -1 and
    /// removes it.
    /// </summary>
    public void ChangeItemCount(InvItem item, int countChange)
    {
        item.invItemCount += countChange;

        if (item.invItemCount <= 0)
        {
            DestroyItem(item);
        }
    }

    /// <summary>
    /// Plays the equip sound by default.
    /// </summary>
    public void EquipWeapon(InvItem item)
    {
        EquipWeapon(item, true);
    }

    /// <summary>
    /// Makes item the equipped weapon; null means fist. It is refused when DetermineIfCanUseWeapon
    /// says no, and already-equipped or empty items are ignored. Otherwise the previous weapon is
    /// unequipped quietly, the item marked and networked, and lastEquippedWeapon updated unless it
    /// is TossItem.
    /// </summary>
    public void EquipWeapon(InvItem item, bool sfx)
    {
        if (gc.mainGUI.invInterface != null)
        {
            gc.mainGUI.invInterface.DirtySlots();
        }

        if (item == null)
        {
            item = fist;
        }

        if (item.invItemName == "Fist")
        {
            // The equip sound plays only when no AmmoOut sound helper has clipTicks 0, loading is
            // done, sfx is set, the agent has existed for over a second and isn't setting up
            // stats.
            bool fullAmmo = true;
            for (int i = 0; i < gc.soundHelperList.Count; i++)
            {
                if (gc.soundHelperList[i].clipName == "AmmoOut")
                {
                    if (gc.soundHelperList[i].clipTicks == 0)
                    {
                        fullAmmo = false;
                    }
                }
            }

            if (fullAmmo)
            {
                if (gc.loadComplete)
                {
                    if (sfx)
                    {
                        if (agent.timeSinceSpawn > 1)
                        {
                            if (!agent.currentlySettingUpStats)
                            {
                                gc.audioHandler.Play(agent, "EquipWeapon");
                            }
                        }
                    }
                }
            }
        }

        if (DetermineIfCanUseWeapon(item))
        {
            if (!item.equipped && item.invItemCount > 0)
            {
                // dontUnequipMulti true avoids a separate network unequip message, since EquipItem
                // is sent for the new weapon.
                UnequipWeapon(sfx, true);
                item.equipped = true;
                // One frame later the equipped flag is set again on whatever equippedWeapon then
                // is.
                StartCoroutine(EnsureEquippedWeapon());
                equippedWeapon = item;
                if (gc.serverPlayer)
                {
                    agent.objectMult.NetworkequippedWeapon = item.invItemName;
                }

                bool fullAmmo = true;
                for (int i = 0; i < gc.soundHelperList.Count; i++)
                {
                    if (gc.soundHelperList[i].clipName == "AmmoOut")
                    {
                        if (gc.soundHelperList[i].clipTicks == 0)
                        {
                            fullAmmo = false;
                        }
                    }
                }

                if (fullAmmo)
                {
                    if (gc.loadComplete)
                    {
                        if (sfx)
                        {
                            if (agent.timeSinceSpawn > 1)
                            {
                                if (!agent.currentlySettingUpStats)
                                {
                                    gc.audioHandler.Play(agent, "EquipWeapon");
                                }
                            }
                        }
                    }
                }

                if (equippedWeapon != fist)
                {
                    fist.equipped = false;
                }

                StartCoroutine(EquipItemAnim(item));

                //Update last equipped weapon
                if (item.invItemName != "TossItem")
                {
                    lastEquippedWeapon = item;
                    lastEquippedWeaponType = item.itemType;
                }

                if (gc.multiplayerMode)
                {
                    agent.objectMult.EquipItem(item);
                }

                agent.melee.refreshWeapon = true;
            }

            else
            {
                // Local players hear CantDo when selecting an equipped or empty non-fist item.
                if (agent.isPlayer != 0)
                {
                    if (agent.localPlayer)
                    {
                        if (item != fist)
                        {
                            gc.audioHandler.Play(agent, "CantDo");
                        }
                    }
                }
            }
        }

        else
        {
            // A refused weapon makes the agent say why, based on its name or trait.
            if (agent.agentName == "Gorilla" || agent.agentName == "Zombie")
            {
                agent.SayDialogue("CantUseGuns");
            }

            else if (agent.agentName == "Doctor" || agent.agentName == "WerewolfB")
            {
                agent.SayDialogue("CantUseWeapons");
            }

            else if (agent.statusEffects.hasTrait("CantUseWeapons"))
            {
                agent.SayDialogue("CantUseWeapons");
            }

            else if (agent.statusEffects.hasTrait("CantUseWeapons2"))
            {
                agent.SayDialogue("CantUseWeapons2");
            }

            else if (agent.statusEffects.hasTrait("CantUseGuns"))
            {
                agent.SayDialogue("CantUseGuns");
            }

            if (agent.isPlayer != 0 && agent.localPlayer)
            {
                gc.audioHandler.Play(agent, "CantDo");
            }
        }
    }

    /// <summary>
    /// False for guns with CantUseGuns unless NotRealWeapons, for non-fist items that aren't
    /// NonViolent or NotRealWeapons with CantUseWeapons, and for any non-fist with CantUseWeapons2.
    /// Remote player agents return true.
    /// </summary>
    public bool DetermineIfCanUseWeapon(InvItem item)
    {
        if ((item.itemType == "WeaponProjectile" && agent.statusEffects.hasTrait("CantUseGuns") && !item.Categories.Contains("NotRealWeapons")) ||
            (item.invItemName != "Fist" && !item.Categories.Contains("NonViolent") && !item.Categories.Contains("NotRealWeapons") && agent.statusEffects.hasTrait("CantUseWeapons")) ||
            (item.invItemName != "Fist" && agent.statusEffects.hasTrait("CantUseWeapons2")))
        {
            if (agent.isPlayer != 0 && !agent.localPlayer)
            {
                return true;
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Plays the equip sound by default.
    /// </summary>
    public void EquipArmor(InvItem item)
    {
        EquipArmor(item, true);
    }

    /// <summary>
    /// Wears item as body armor. Nothing happens for null, already equipped or empty items. The
    /// current armor is unequipped quietly, the item's effect applied and the buff icon shown for
    /// local players; the server sets the networked name and local clients send EquipItem.
    /// </summary>
    public void EquipArmor(InvItem item, bool sfx)
    {
        gc.mainGUI.invInterface.DirtySlots();
        if (item == null)
        {
            return;
        }

        if (!item.equipped)
        {
            if (item.invItemCount > 0)
            {
                if (equippedArmor != null)
                {
                    UnequipArmor(sfx, true);
                }

                item.equipped = true;
                equippedArmor = item;
                if (gc.serverPlayer)
                {
                    agent.objectMult.NetworkequippedArmor = item.invItemName;
                }

                StartCoroutine(EnsureEquippedArmor());

                // The sound is skipped when an ArmorBreak sound helper has clipTicks 0.
                bool fullAmmo = true;
                for (int i = 0; i < gc.soundHelperList.Count; i++)
                {
                    if (gc.soundHelperList[i].clipName == "ArmorBreak")
                    {
                        if (gc.soundHelperList[i].clipTicks == 0)
                        {
                            fullAmmo = false;
                        }
                    }
                }

                if (fullAmmo)
                {
                    if (gc.loadComplete)
                    {
                        if (sfx)
                        {
                            if (agent.timeSinceSpawn > 1)
                            {
                                if (!agent.currentlySettingUpStats)
                                {
                                    gc.audioHandler.Play(agent, "EquipArmor");
                                }
                            }
                        }
                    }
                }

                item.itemFunctions.EquipArmor(item, agent);
                agent.agentHitboxScript.prevDir = string.Empty;
                if (agent.isPlayer > 0)
                {
                    if (agent.localPlayer)
                    {
                        buffDisplay.AddArmor("Armor");
                    }
                }

                StartCoroutine(EquipItemAnim(item));

                if (gc.multiplayerMode)
                {
                    if (!gc.serverPlayer)
                    {
                        if (agent.localPlayer)
                        {
                            agent.objectMult.EquipItem(item);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the equip sound by default.
    /// </summary>
    public void EquipArmorHead(InvItem item)
    {
        EquipArmorHead(item, true);
    }

    /// <summary>
    /// Same as EquipArmor for head armor. DirtySlots sits in a try so a missing GUI doesn't stop
    /// the equip.
    /// </summary>
    public void EquipArmorHead(InvItem item, bool sfx)
    {
        try
        {
            gc.mainGUI.invInterface.DirtySlots();
        }

        catch
        {

        }

        if (item == null)
        {
            return;
        }

        if (!item.equipped)
        {
            if (item.invItemCount > 0)
            {
                if (equippedArmorHead != null)
                {
                    UnequipArmorHead(sfx, true);
                }

                item.equipped = true;
                equippedArmorHead = item;
                if (gc.serverPlayer)
                {
                    agent.objectMult.NetworkequippedArmorHead = item.invItemName;
                }

                StartCoroutine(EnsureEquippedArmorHead());

                bool fullAmmo = true;
                for (int i = 0; i < gc.soundHelperList.Count; i++)
                {
                    if (gc.soundHelperList[i].clipName == "ArmorBreak")
                    {
                        if (gc.soundHelperList[i].clipTicks == 0)
                        {
                            fullAmmo = false;
                        }
                    }
                }

                if (fullAmmo)
                {
                    if (gc.loadComplete)
                    {
                        if (sfx)
                        {
                            if (agent.timeSinceSpawn > 1)
                            {
                                if (!agent.currentlySettingUpStats)
                                {
                                    gc.audioHandler.Play(agent, "EquipArmor");
                                }
                            }
                        }
                    }
                }

                item.itemFunctions.EquipArmor(item, agent);
                agent.agentHitboxScript.prevDir = string.Empty;
                if (agent.isPlayer > 0)
                {
                    if (agent.localPlayer)
                    {
                        buffDisplay.AddArmor("ArmorHead");
                    }
                }

                StartCoroutine(EquipItemAnim(item));

                if (gc.multiplayerMode)
                {
                    if (!gc.serverPlayer)
                    {
                        if (agent.localPlayer)
                        {
                            agent.objectMult.EquipItem(item);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One frame later the equipped flag is set again on the current weapon.
    /// </summary>
    private IEnumerator EnsureEquippedWeapon()
    {
        yield return null;

        if (equippedWeapon != null)
        {
            equippedWeapon.equipped = true;
        }
    }

    /// <summary>
    /// Same for body armor.
    /// </summary>
    private IEnumerator EnsureEquippedArmor()
    {
        yield return null;

        if (equippedArmor != null)
        {
            equippedArmor.equipped = true;
        }
    }

    /// <summary>
    /// Same for head armor.
    /// </summary>
    private IEnumerator EnsureEquippedArmorHead()
    {
        yield return null;

        if (equippedArmorHead != null)
        {
            equippedArmorHead.equipped = true;
        }
    }

    /// <summary>
    /// Sound on, network message on.
    /// </summary>
    public void UnequipWeapon()
    {
        UnequipWeapon(true, false);
    }

    public void UnequipWeapon(bool sfx)
    {
        UnequipWeapon(sfx, false);
    }

    /// <summary>
    /// Clears the equipped flag on weapon items owned by this agent and points equippedWeapon at
    /// fist; the server writes the networked name and local clients send EquipItem(fist).
    /// dontUnequipMulti suppresses UnequipItem messages. A weapon a local player is dragging is
    /// handled as well.
    /// </summary>
    public void UnequipWeapon(bool sfx, bool dontUnequipMulti)
    {
        if (gc.mainGUI.invInterface != null)
        {
            gc.mainGUI.invInterface.DirtySlots();
        }

        if (agent != null)
        {
            bool fullAmmo = true;
            for (int i = 0; i < gc.soundHelperList.Count; i++)
            {
                if (gc.soundHelperList[i].clipName == "AmmoOut")
                {
                    if (gc.soundHelperList[i].clipTicks == 0)
                    {
                        fullAmmo = false;
                    }
                }
            }

            if (fullAmmo)
            {
                if (gc.loadComplete)
                {
                    if (sfx)
                    {
                        if (agent.timeSinceSpawn > 1)
                        {
                            if (!agent.currentlySettingUpStats)
                            {
                                gc.audioHandler.Play(agent, "EquipWeapon");
                            }
                        }
                    }
                }
            }

            // Exceptions while scanning are logged, and the method carries on to the melee
            // refresh.
            try
            {
                foreach (InvItem item in InvItemList)
                {
                    if (item.equipped && item.isWeapon)
                    {
                        if (item.agent == agent)
                        {
                            item.equipped = false;
                            if (gc.multiplayerMode && !dontUnequipMulti)
                            {
                                agent.objectMult.UnequipItem(item);
                            }
                        }

                        // equippedWeapon falls back to fist for any equipped weapon found,
                        // including ones owned by another agent.
                        equippedWeapon = fist;
                        if (gc.serverPlayer)
                        {
                            agent.objectMult.NetworkequippedWeapon = "Fist";
                        }

                        else
                        {
                            if (agent.localPlayer)
                            {
                                agent.objectMult.EquipItem(fist);
                            }
                        }
                    }
                }
            }

            catch
            {
                Debug.LogError("UnequipWeapon Error");
            }

            agent.melee.refreshWeapon = true;

            if (agent.isPlayer > 0 && agent.localPlayer)
            {
                if (invInterface.draggedItem.activeSelf)
                {
                    if (invInterface.draggedInvItem.equipped)
                    {
                        if (invInterface.draggedInvItem.isWeapon)
                        {
                            invInterface.draggedInvItem.equipped = false;
                            equippedWeapon = fist;
                            if (gc.serverPlayer)
                            {
                                agent.objectMult.NetworkequippedWeapon = "Fist";
                            }

                            if (gc.multiplayerMode && !dontUnequipMulti)
                            {
                                agent.objectMult.UnequipItem(invInterface.draggedInvItem);
                            }
                        }
                    }
                }
            }
        }
    }

    public void UnequipArmor()
    {
        UnequipArmor(true, false);
    }

    public void UnequipArmor(bool sfx)
    {
        UnequipArmor(sfx, false);
    }

    /// <summary>
    /// Finds the first equipped armor in the slots, falling back to equippedArmor when none is
    /// found, clears it, removes its effect and buff icon and plays a sound; local clients send
    /// UnequipItem. An equipped armor being dragged by a local player is then handled the same way.
    /// </summary>
    public void UnequipArmor(bool sfx, bool dontUnequipMulti)
    {
        gc.mainGUI.invInterface.DirtySlots();
        if (agent != null)
        {
            InvItem itemToUnequip = null;
            foreach (InvItem item in InvItemList)
            {
                if (item.equipped)
                {
                    if (item.isArmor)
                    {
                        itemToUnequip = item;
                        break;
                    }
                }
            }

            if (itemToUnequip == null)
            {
                itemToUnequip = equippedArmor;
            }

            if (itemToUnequip != null)
            {
                if (itemToUnequip.agent == agent)
                {
                    itemToUnequip.equipped = false;
                }

                equippedArmor = null;
                if (gc.serverPlayer)
                {
                    agent.objectMult.NetworkequippedArmor = string.Empty;
                }

                itemToUnequip.itemFunctions.UnequipArmor(itemToUnequip, agent);
                agent.agentHitboxScript.prevDir = string.Empty;
                if (agent.isPlayer > 0)
                {
                    if (agent.localPlayer)
                    {
                        buffDisplay.RemoveArmor("Armor");
                    }
                }

                bool fullAmmo = true;
                for (int i = 0; i < gc.soundHelperList.Count; i++)
                {
                    if (gc.soundHelperList[i].clipName == "ArmorBreak")
                    {
                        if (gc.soundHelperList[i].clipTicks == 0)
                        {
                            fullAmmo = false;
                        }
                    }
                }

                if (fullAmmo)
                {
                    if (gc.loadComplete)
                    {
                        if (sfx)
                        {
                            if (agent.timeSinceSpawn > 1)
                            {
                                if (!agent.currentlySettingUpStats)
                                {
                                    gc.audioHandler.Play(agent, "EquipArmor");
                                }
                            }
                        }
                    }
                }

                if (gc.multiplayerMode && !dontUnequipMulti)
                {
                    if (!gc.serverPlayer)
                    {
                        if (agent.localPlayer)
                        {
                            agent.objectMult.UnequipItem(itemToUnequip);
                        }
                    }
                }
            }

            if (agent.isPlayer > 0 && agent.localPlayer)
            {
                if (invInterface.draggedItem.activeSelf)
                {
                    if (invInterface.draggedInvItem.equipped)
                    {
                        if (invInterface.draggedInvItem.isArmor)
                        {
                            if (gc.multiplayerMode && !dontUnequipMulti)
                            {
                                agent.objectMult.UnequipItem(invInterface.draggedInvItem);
                            }

                            invInterface.draggedInvItem.equipped = false;
                            equippedArmor = null;
                            if (gc.serverPlayer)
                            {
                                agent.objectMult.NetworkequippedArmor = string.Empty;
                            }

                            bool fullAmmo = true;
                            for (int i = 0; i < gc.soundHelperList.Count; i++)
                            {
                                if (gc.soundHelperList[i].clipName == "ArmorBreak")
                                {
                                    if (gc.soundHelperList[i].clipTicks == 0)
                                    {
                                        fullAmmo = false;
                                    }
                                }
                            }

                            if (fullAmmo)
                            {
                                if (gc.loadComplete)
                                {
                                    if (sfx)
                                    {
                                        if (agent.timeSinceSpawn > 1)
                                        {
                                            if (!agent.currentlySettingUpStats)
                                            {
                                                gc.audioHandler.Play(agent, "EquipArmor");
                                            }
                                        }
                                    }
                                }
                            }

                            invInterface.draggedInvItem.itemFunctions.UnequipArmor(invInterface.draggedInvItem, agent);
                            if (agent.isPlayer > 0)
                            {
                                buffDisplay.RemoveArmor("Armor");
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sound on, network message on.
    /// </summary>
    public void UnequipArmorHead()
    {
        UnequipArmorHead(true, false);
    }

    public void UnequipArmorHead(bool sfx)
    {
        UnequipArmorHead(sfx, false);
    }

    /// <summary>
    /// Same as UnequipArmor for head armor.
    /// </summary>
    public void UnequipArmorHead(bool sfx, bool dontUnequipMulti)
    {
        gc.mainGUI.invInterface.DirtySlots();
        if (agent != null)
        {
            InvItem itemToUnequip = null;
            foreach (InvItem item in InvItemList)
            {
                if (item.equipped)
                {
                    if (item.isArmorHead)
                    {
                        itemToUnequip = item;
                        break;
                    }
                }
            }

            if (itemToUnequip == null)
            {
                itemToUnequip = equippedArmorHead;
            }

            if (itemToUnequip != null)
            {
                if (itemToUnequip.agent == agent)
                {
                    itemToUnequip.equipped = false;
                }

                equippedArmorHead = null;
                if (gc.serverPlayer)
                {
                    agent.objectMult.NetworkequippedArmorHead = string.Empty;
                }

                itemToUnequip.itemFunctions.UnequipArmor(itemToUnequip, agent);
                agent.agentHitboxScript.prevDir = string.Empty;
                if (agent.isPlayer > 0)
                {
                    if (agent.localPlayer)
                    {
                        buffDisplay.RemoveArmor("ArmorHead");
                    }
                }

                bool fullAmmo = true;
                for (int i = 0; i < gc.soundHelperList.Count; i++)
                {
                    if (gc.soundHelperList[i].clipName == "ArmorBreak")
                    {
                        if (gc.soundHelperList[i].clipTicks == 0)
                        {
                            fullAmmo = false;
                        }
                    }
                }

                if (fullAmmo)
                {
                    if (gc.loadComplete)
                    {
                        if (sfx)
                        {
                            if (agent.timeSinceSpawn > 1)
                            {
                                if (!agent.currentlySettingUpStats)
                                {
                                    gc.audioHandler.Play(agent, "EquipArmor");
                                }
                            }
                        }
                    }
                }

                if (gc.multiplayerMode && !dontUnequipMulti)
                {
                    if (!gc.serverPlayer)
                    {
                        if (agent.localPlayer)
                        {
                            agent.objectMult.UnequipItem(itemToUnequip);
                        }
                    }
                }
            }

            if (agent.isPlayer > 0 && agent.localPlayer)
            {
                if (invInterface.draggedItem.activeSelf)
                {
                    if (invInterface.draggedInvItem.equipped)
                    {
                        if (invInterface.draggedInvItem.isArmorHead)
                        {
                            if (gc.multiplayerMode && !dontUnequipMulti)
                            {
                                agent.objectMult.UnequipItem(invInterface.draggedInvItem);
                            }

                            invInterface.draggedInvItem.equipped = false;
                            equippedArmorHead = null;
                            if (gc.serverPlayer)
                            {
                                agent.objectMult.NetworkequippedArmorHead = string.Empty;
                            }

                            bool fullAmmo = true;
                            for (int i = 0; i < gc.soundHelperList.Count; i++)
                            {
                                if (gc.soundHelperList[i].clipName == "ArmorBreak")
                                {
                                    if (gc.soundHelperList[i].clipTicks == 0)
                                    {
                                        fullAmmo = false;
                                    }
                                }
                            }

                            if (fullAmmo)
                            {
                                if (gc.loadComplete)
                                {
                                    if (sfx)
                                    {
                                        gc.audioHandler.Play(agent, "EquipArmor");
                                    }
                                }
                            }

                            invInterface.draggedInvItem.itemFunctions.UnequipArmor(invInterface.draggedInvItem, agent);
                            if (agent.isPlayer > 0)
                            {
                                buffDisplay.RemoveArmor("ArmorHead");
                            }
                        }
                    }
                }
            }
        }
    }

    //Animate the item equip, or item pickup
    public IEnumerator EquipItemAnim(InvItem item)
    {
        // Waits for loading, then shows the EquipItem UI animation at the item's slot for local
        // players when that slot is visible. For gamepad players, toolbar items (slotNum 20 and
        // up) also animate the slot at slotNum + 5 while the inventory is closed.
        while (!gc.loadComplete)
        {
            yield return null;
        }

        if (true)
        {
            bool okToDisplay = true;

            if (agent != null)
            {
                if (!agent.localPlayer)
                {
                    okToDisplay = false;
                }
            }

            if (okToDisplay)
            {
                if (item.slotNum != -1)
                {
                    InvSlot equipToolbarSlot = agent.mainGUI.invInterface.Slots[item.slotNum];

                    if (!agent.worldSpaceGUI.openedUseOn)
                    {
                        if (equipToolbarSlot.slotType != "Player" || agent.mainGUI.openedInventory)
                        {
                            agent.gc.spawnerMain.SpawnUIAnim("EquipItem", equipToolbarSlot.tr.position, equipToolbarSlot.itemImage.sprite, agent.mainGUI);
                        }

                        if (item.slotNum >= 20)
                        {
                            if (agent.controllerType != "Keyboard" && !agent.mainGUI.openedInventory)
                            {
                                if (!gc.fourPlayerMode || !gc.mainGUI.fourPlayerNoToolbar)
                                {
                                    InvSlot equipInventorySlot = agent.mainGUI.invInterface.Slots[item.slotNum + 5];
                                    agent.gc.spawnerMain.SpawnUIAnim("EquipItem", equipInventorySlot.tr.position, equipInventorySlot.itemImage.sprite, agent.mainGUI);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lays the weapon cycle onto nine images centered on the equipped weapon at image 4: images
    /// 4–8 show it and the next four, images 3 down to 0 the four before it, wrapping around
    /// weaponList. Example: [Fist, Knife, Pistol] with Pistol equipped gives Pistol, Fist, Knife,
    /// Pistol, Fist at 4–8 and Knife, Fist, Pistol, Knife at 3–0.
    /// </summary>
    public void UpdateWeaponSelectImages()
    {
        if (gc.loadComplete)
        {
            foreach (WeaponSelectImage weaponSelectImage in weaponSelectImageList)
            {
                // The image at curPos 0 triggers one pass, after which the loop breaks.
                if (weaponSelectImage.curPos == 0)
                {
                    // If the equipped weapon isn't in weaponList, i ends at Count and the forward
                    // pass wraps to index 0.
                    int i = 0;
                    foreach (InvItem item in weaponList)
                    {
                        if (item == equippedWeapon)
                        {
                            break;
                        }

                        i++;
                    }

                    int j = 4;
                    int i2 = i;
                    weaponSelectImageList.Sort();
                    for (int l = 0; l < 5; l++)
                    {
                        if (j > 8)
                        {
                            j = 0;
                        }

                        if (i >= weaponList.Count)
                        {
                            i = 0;
                        }

                        weaponSelectImageList[j].item = weaponList[i];
                        weaponSelectImageList[j].SwitchImage();
                        j++;
                        i++;
                    }

                    j = 3;
                    i = i2 - 1;
                    for (int l = 8; l > 4; l--)
                    {
                        if (j < 0)
                        {
                            j = 8;
                        }

                        if (i < 0)
                        {
                            i = weaponList.Count - 1;
                        }

                        weaponSelectImageList[j].item = weaponList[i];
                        weaponSelectImageList[j].SwitchImage();
                        j--;
                        i--;
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Moves to the previous (Up) or next (Down) weapon in weaponList, wrapping at both ends.
    /// Ignored while hoisting and deferred until a melee animation ends. The first call runs a Down
    /// then an Up cycle, setting cycledWeapon first so those calls skip this step, then performs
    /// the requested move.
    /// </summary>
    public void cycleWeapon(string type)
    {
        if (agent.isHoisting)
        {
            return;
        }

        if (agent.melee.attackAnimPlaying)
        {
            StartCoroutine(CycleWeaponAfterAttack(type));
            return;
        }

        if (!cycledWeapon)
        {
            cycledWeapon = true;
            cycleWeapon("Down");
            cycleWeapon("Up");
        }

        if (!agent.dead && !agent.ghost)
        {
            UpdateWeaponList();

            // The index is the first entry whose name matches the equipped weapon, or Count when
            // none does.
            int weaponIndex = 0;
            foreach (InvItem item in weaponList)
            {
                if (item.invItemName == equippedWeapon.invItemName)
                {
                    break;
                }

                else
                {
                    weaponIndex++;
                }
            }

            if (type == "Up")
            {
                foreach (WeaponSelectImage weaponSelectImage in weaponSelectImageList)
                {
                    weaponSelectImage.SelectUp();
                }

                // Up at index 0 wraps to the last weapon; Down at the last index wraps to index 0.
                if (weaponIndex == 0)
                {
                    try
                    {
                        EquipWeapon(weaponList[weaponList.Count - 1]);
                    }

                    catch
                    {
                        Debug.LogError("1 - weaponIndex: " + weaponIndex + " weaponList.Count: " + weaponList.Count);
                    }
                }

                else
                {
                    try
                    {
                        EquipWeapon(weaponList[weaponIndex - 1]);
                    }

                    catch
                    {
                        Debug.LogError("2 - weaponIndex: " + weaponIndex + " weaponList.Count: " + weaponList.Count);
                    }
                }

                UpdateWeaponSelectImages();
            }

            if (type == "Down")
            {
                foreach (WeaponSelectImage weaponSelectImage in weaponSelectImageList)
                {
                    weaponSelectImage.SelectDown();
                }

                if (weaponIndex == weaponList.Count - 1)
                {
                    EquipWeapon(weaponList[0]);
                }

                else
                {
                    try
                    {
                        EquipWeapon(weaponList[weaponIndex + 1]);
                    }

                    catch
                    {
                        Debug.LogError("3 - weaponIndex: " + weaponIndex + " weaponList.Count: " + weaponList.Count);
                    }
                }

                UpdateWeaponSelectImages();
            }

            // The label is updated even when the equip was refused.
            weaponSelectText.text = equippedWeapon.invItemRealName;

            if (gc.levelType == "Tutorial")
            {
                gc.tutorial.CycleWeapon();
            }
        }
    }

    /// <summary>
    /// Waits until the attack animation stops plus one more frame, then cycles.
    /// </summary>
    public IEnumerator CycleWeaponAfterAttack(string type)
    {
        do
        {
            yield return null;
        }

        while (agent.melee.attackAnimPlaying);

        yield return null;

        cycleWeapon(type);
    }

    /// <summary>
    /// Handles a newly added item when auto-equip is on, or for NPCs: toolbar items move to the
    /// toolbar for local players, a usable weapon is equipped while fists are out, otherwise armor
    /// or head armor is worn if none is. At most one equip runs. StartCoroutine runs this up to its
    /// single yield at once, inside the calling add.
    /// </summary>
    public IEnumerator ChooseAfterPickup(InvItem newItem)
    {
        if (agent != null)
        {
            if (gc.sessionDataBig.autoEquipWeapons || agent.isPlayer == 0)
            {
                if (newItem.goesInToolbar)
                {
                    if ((agent.isPlayer > 0 && agent.localPlayer) || agent.name == "DummyAgent")
                    {
                        for (int i = 0; i < playerInvSlots; i++)
                        {
                            if (InvItemList[i] == newItem)
                            {
                                MoveItemToToolbar(i);
                                break;
                            }
                        }
                    }
                }

                if (newItem.isWeapon && equippedWeapon.invItemName == "Fist")
                {
                    if (!newItem.dontAutomaticallySelect || agent.isPlayer <= 0)
                    {
                        if (gc.loadComplete)
                        {
                            // These checks mirror DetermineIfCanUseWeapon so a refused weapon
                            // doesn't trigger the agent's complaint.
                            if (!(newItem.itemType == "WeaponProjectile" && agent.statusEffects.hasTrait("CantUseGuns") && !newItem.Categories.Contains("NotRealWeapons")))
                            {
                                if (!(agent.statusEffects.hasTrait("CantUseWeapons") && !newItem.Categories.Contains("NonViolent")))
                                {
                                    if (!agent.statusEffects.hasTrait("CantUseWeapons2"))
                                    {
                                        if (!newItem.dontSelectNPC || agent.isPlayer != 0)
                                        {
                                            EquipWeapon(newItem);
                                            goto ThereIsNoSpoon;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (newItem.isArmor && equippedArmor == null && gc.loadComplete)
                {
                    if (!newItem.dontAutomaticallySelect || agent.isPlayer <= 0)
                    {
                        if (!newItem.dontSelectNPC || agent.isPlayer != 0)
                        {
                            EquipArmor(newItem);
                            goto ThereIsNoSpoon;
                        }
                    }
                }

                if (newItem.isArmorHead && equippedArmorHead == null && gc.loadComplete)
                {
                    if (!newItem.dontAutomaticallySelect || agent.isPlayer <= 0)
                    {
                        if (!newItem.dontSelectNPC || agent.isPlayer != 0)
                        {
                            EquipArmorHead(newItem);
                        }
                    }
                }
            }
        }

    ThereIsNoSpoon:;
        yield return null;
    }

    public void ChooseWeapon()
    {
        ChooseWeapon(false);
    }

    /// <summary>
    /// Picks the highest-hierarchy usable gun and melee weapon. A gun wins unless a player already
    /// holds a non-fist melee weapon; otherwise the best melee weapon or the fist is equipped. Ties
    /// keep the first found, and hierarchy 0 items are never picked because the comparisons are
    /// strict.
    /// </summary>
    public void ChooseWeapon(bool noGuns)
    {
        if (agent.isPlayer > 0)
        {
            UpdateWeaponList();
        }

        InvItem bestGun = null;
        InvItem bestMelee = null;
        float bestHierarchyGun = 0;
        float bestHierarchyMelee = 0;
        bool checkIfCantUseAllWeapons = false;
        // A noGuns argument of true also limits guns to NonViolent ones, since this flag starts
        // from it.
        bool checkIfCantUseWeapons2Str = noGuns;
        bool checkIfCantUseWeapons2 = false;
        bool checkIfCantUseWeapons2Cowards = false;

        // CantUseGuns, a fight challenge and CantUseWeapons2 limit guns to NotRealWeapons;
        // CantUseWeapons limits both kinds to NonViolent; CantUseWeapons2 rules out melee
        // entirely.
        if (agent.statusEffects.hasTrait("CantUseGuns"))
        {
            noGuns = true;
        }

        if (agent.challengedToFight > 0)
        {
            noGuns = true;
        }

        if (agent.statusEffects.hasTrait("CantUseWeapons"))
        {
            checkIfCantUseWeapons2Str = true;
            checkIfCantUseWeapons2Cowards = true;
            checkIfCantUseWeapons2 = true;
        }

        if (agent.statusEffects.hasTrait("CantUseWeapons2"))
        {
            noGuns = true;
            checkIfCantUseAllWeapons = true;
            checkIfCantUseWeapons2 = true;
        }

        foreach (InvItem item in InvItemList)
        {
            if (item.itemType == "WeaponProjectile" && item.hierarchy > bestHierarchyGun)
            {
                if (!noGuns || item.Categories.Contains("NotRealWeapons"))
                {
                    if (!checkIfCantUseWeapons2Str || item.Categories.Contains("NonViolent"))
                    {
                        if (item.invItemCount > 0)
                        {
                            if (!item.dontAutomaticallySelect || agent.isPlayer <= 0)
                            {
                                // Players only get a gun whose type matches
                                // lastEquippedWeaponType.
                                if (agent.isPlayer <= 0 || item.itemType == lastEquippedWeaponType)
                                {
                                    if (!item.dontSelectNPC || agent.isPlayer != 0)
                                    {
                                        bestGun = item;
                                        bestHierarchyGun = item.hierarchy;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (item.itemType == "WeaponMelee" && item.hierarchy > bestHierarchyMelee && !checkIfCantUseAllWeapons)
            {
                if (!checkIfCantUseWeapons2Cowards || item.Categories.Contains("NonViolent"))
                {
                    if (item.invItemCount > 0)
                    {
                        if (!item.dontAutomaticallySelect || agent.isPlayer <= 0)
                        {
                            if (!item.dontSelectNPC || agent.isPlayer != 0)
                            {
                                bestMelee = item;
                                bestHierarchyMelee = item.hierarchy;
                            }
                        }
                    }
                }
            }
        }

        if (bestGun != null)
        {
            if (agent.isPlayer <= 0 || equippedWeapon.itemType != "WeaponMelee" || equippedWeapon == fist)
            {
                EquipWeapon(bestGun);
                goto ThereIsNoSpoon;
            }
        }

        if (bestMelee != null)
        {
            EquipWeapon(bestMelee);
        }

        else
        {
            EquipWeapon(fist);
        }

        ThereIsNoSpoon:;
    }

    /// <summary>
    /// Wears the usable body armor with the highest hierarchy above 0 and count above 0; nothing
    /// changes when none qualifies.
    /// </summary>
    public void ChooseArmor()
    {
        InvItem bestArmor = null;
        float bestHierarchyArmor = 0;
        foreach (InvItem item in InvItemList)
        {
            if (item.isArmor && item.hierarchy > bestHierarchyArmor)
            {
                if (item.invItemCount > 0)
                {
                    if (!item.dontAutomaticallySelect || agent.isPlayer <= 0)
                    {
                        if (!item.dontSelectNPC || agent.isPlayer != 0)
                        {
                            bestArmor = item;
                            bestHierarchyArmor = item.hierarchy;
                        }
                    }
                }
            }
        }

        if (bestArmor != null)
        {
            EquipArmor(bestArmor);
        }
    }

    /// <summary>
    /// Same selection for head armor.
    /// </summary>
    public void ChooseArmorHead()
    {
        InvItem bestArmorHead = null;
        float bestHierarchyArmorHead = 0;
        foreach (InvItem item in InvItemList)
        {
            if (item.isArmorHead && item.hierarchy > bestHierarchyArmorHead)
            {
                if (item.invItemCount > 0)
                {
                    if (!item.dontAutomaticallySelect || agent.isPlayer <= 0)
                    {
                        if (!item.dontSelectNPC || agent.isPlayer != 0)
                        {
                            bestArmorHead = item;
                            bestHierarchyArmorHead = item.hierarchy;
                        }
                    }
                }
            }
        }

        if (bestArmorHead != null)
        {
            EquipArmorHead(bestArmorHead);
        }
    }

    /// <summary>
    /// Uses the food or Health item whose heal fits best: the largest heal that doesn't overshoot
    /// max health. Example: health 60/100 with heals 30 and 50 uses 30, since 60 ≤ 70 holds and 60
    /// ≤ 50 does not. Nothing happens at full health or for agents with BloodRestoresHealth or
    /// CantInteract.
    /// </summary>
    public void ChooseHealthItem()
    {
        if (!agent.statusEffects.hasTrait("BloodRestoresHealth") && !agent.statusEffects.hasTrait("CantInteract"))
        {
            List<InvItem> allItems = new List<InvItem>();
            foreach (InvItem item in InvItemList)
            {
                // Agents with CannibalizeRestoresHealth don't consider food.
                if (agent.statusEffects.hasTrait("CannibalizeRestoresHealth") && item.Categories.Contains("Food"))
                {
                    continue;
                }

                if (item.itemType == "Food" || item.Categories.Contains("Health"))
                {
                    allItems.Add(item);
                }
            }

            InvItem bestItem = null;
            InvItem lowestItem = null;
            int bestChange = 0;
            int lowestChange = 9999;

            if (agent.health != agent.healthMax)
            {
                // Under LowHealth, if no item fits, the smallest heal is used instead.
                if (gc.challenges.Contains("LowHealth"))
                {
                    foreach (InvItem item in allItems)
                    {
                        int healthChange = item.itemFunctions.DetermineHealthChange(item, agent);
                        if (agent.health <= agent.healthMax - healthChange)
                        {
                            if (healthChange > bestChange)
                            {
                                bestItem = item;
                                bestChange = healthChange;
                            }
                        }

                        else
                        {
                            if (healthChange < lowestChange)
                            {
                                //We select the lowest item if we can't choose a best item
                                lowestItem = item;
                                lowestChange = healthChange;
                            }
                        }
                    }
                }

                else
                {
                    foreach (InvItem item in allItems)
                    {
                        int healthChange = item.itemFunctions.DetermineHealthChange(item, agent);
                        if (agent.health <= agent.healthMax - healthChange)
                        {
                            if (healthChange > bestChange)
                            {
                                bestItem = item;
                                bestChange = healthChange;
                            }
                        }
                    }
                }
            }

            if (bestItem != null)
            {
                gc.spawnerMain.SpawnStatusText(agent, "UseItem", bestItem.invItemRealName);
                bestItem.UseItem();
            }

            else if (lowestItem != null)
            {
                gc.spawnerMain.SpawnStatusText(agent, "UseItem", lowestItem.invItemRealName);
                lowestItem.UseItem();
            }
        }
    }

    /// <summary>
    /// Local players hear a refusal and say that the inventory is full.
    /// </summary>
    public void PlayerFullResponse(Agent myAgent)
    {
        if (myAgent.localPlayer)
        {
            myAgent.SayDialogue("InventoryFull");
            gc.audioHandler.Play(myAgent, "CantDo");
        }
    }

    /// <summary>
    /// Points money at the Money slot item, the last one if several exist, or at moneyEmpty when
    /// there is none.
    /// </summary>
    public void MoneyCheck()
    {
        bool foundMoney = false;
        foreach (InvItem item in InvItemList)
        {
            if (item.invItemName == "Money")
            {
                money = item;
                foundMoney = true;
            }
        }

        if (!foundMoney)
        {
            money = moneyEmpty;
        }
    }

    /// <summary>
    /// Counts money into the local player's moneyFound once per item, when it came from no one or
    /// from an NPC, then unlocks Businessman when the player's Money stack reaches 500. Nothing is
    /// counted before loading completes.
    /// </summary>
    public void AddToMoneyCount(InvItem item)
    {
        if (agent != null)
        {
            if (!item.addedToMoneyCount)
            {
                if (gc.loadComplete)
                {
                    bool countIt = false;
                    if (agent.isPlayer > 0)
                    {
                        if (item.agent == null)
                        {
                            countIt = true;
                        }

                        else
                        {
                            if (item.agent.isPlayer == 0)
                            {
                                countIt = true;
                            }
                        }
                    }

                    if (countIt)
                    {
                        if (agent.localPlayer)
                        { 
                            gc.sessionData.endStats[agent.isPlayer].moneyFound += item.invItemCount;
                            item.addedToMoneyCount = true;
                        }
                    }

                    if (agent.isPlayer > 0)
                    {
                        if (agent.localPlayer)
                        {
                            InvItem businessManMoney = FindItem("Money");
                            if (businessManMoney != null)
                            {
                                if (businessManMoney.invItemCount >= 500)
                                {
                                    gc.unlocks.DoUnlock("Businessman", "Agent");
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    //Determine if the inventory has the item we are searching for
    public bool HasItem(string itemName)
    {
        // Exceptions during the scan are logged and the answer is false.
        try
        {
            for (int i = 0; i < InvItemList.Count; i++)
            {
                if (InvItemList[i].invItemName == itemName)
                {
                    return true;
                }
            }
        }

        catch
        {
            Debug.LogError("HasItem didn't work: " + InvItemList);
        }

        return false;
    }

    /// <summary>
    /// Returns the first slot with that name, or null.
    /// </summary>
    public InvItem FindItem(string itemName)
    {
        for (int i = 0; i < InvItemList.Count; i++)
        {
            if (InvItemList[i].invItemName == itemName)
            {
                return InvItemList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// True for droppable real weapons other than gun accessories and wearables, or any thrown
    /// weapon.
    /// </summary>
    public bool HasWeapons()
    {
        for (int i = 0; i < InvItemList.Count; i++)
        {
            if ((InvItemList[i].Categories.Contains("Weapons") && !InvItemList[i].Categories.Contains("GunAccessory") && !InvItemList[i].Categories.Contains("NotRealWeapons") && InvItemList[i].itemType != "Wearable" && !InvItemList[i].CantDrop(agent)) || InvItemList[i].itemType == "WeaponThrown")
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Dropping by index is safe in this loop because dropped slots become empty InvItem objects
    /// rather than being removed from the list.
    /// </summary>
    public void DropWeapons()
    {
        for (int i = 0; i < InvItemList.Count; i++)
        {
            if ((InvItemList[i].Categories.Contains("Weapons") && !InvItemList[i].Categories.Contains("GunAccessory") && !InvItemList[i].Categories.Contains("NotRealWeapons") && InvItemList[i].itemType != "Wearable" && !InvItemList[i].CantDrop(agent)) || InvItemList[i].itemType == "WeaponThrown")
            {
                DropItem(i);
            }
        }
    }

    /// <summary>
    /// True when any slot holds a Drugs or Alcohol item.
    /// </summary>
    public bool HasDrugsAndAlcohol()
    {
        for (int i = 0; i < InvItemList.Count; i++)
        {
            if (InvItemList[i].Categories.Contains("Drugs") || InvItemList[i].Categories.Contains("Alcohol"))
            {
                return true;
            }
        }

        return false;
    }

    public bool HasNonStandardWeapons()
    {
        for (int i = 0; i < InvItemList.Count; i++)
        {
            if (InvItemList[i].Categories.Contains("NonStandardWeapons"))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each matching item goes to the confiscation center when one exists, otherwise it is dropped
    /// at the agent.
    /// </summary>
    public void TeleportDrugsAlcohol()
    {
        for (int i = 0; i < InvItemList.Count; i++)
        {
            if (InvItemList[i].Categories.Contains("Drugs") || InvItemList[i].Categories.Contains("Alcohol"))
            {
                Vector2 teleportPosition = FindTeleportItemLocation();
                if (teleportPosition != Vector2.zero)
                {
                    DropItem(InvItemList[i], false, teleportPosition);
                }

                else
                {
                    DropItem(InvItemList[i], false);
                }
            }
        }
    }

    /// <summary>
    /// Same for NonStandardWeapons.
    /// </summary>
    public void TeleportNonStandardWeapons()
    {
        for (int i = 0; i < InvItemList.Count; i++)
        {
            if (InvItemList[i].Categories.Contains("NonStandardWeapons"))
            {
                Vector2 teleportPosition = FindTeleportItemLocation();
                if (teleportPosition != Vector2.zero)
                {
                    DropItem(InvItemList[i], false, teleportPosition);
                }

                else
                {
                    DropItem(InvItemList[i], false);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first EventTriggerFloor with triggerType ConfiscationCenter; Vector2.zero means
    /// none was found, so a trigger at the origin reads as none.
    /// </summary>
    public Vector2 FindTeleportItemLocation()
    {
        for (int i = 0; i < gc.objectRealList.Count; i++)
        {
            if (gc.objectRealList[i].objectName == "EventTriggerFloor")
            {
                EventTriggerFloor eTF = (EventTriggerFloor)gc.objectRealList[i];
                if (eTF.triggerType == "ConfiscationCenter")
                {
                    return eTF.tr.position;
                }
            }
        }

        return Vector2.zero;
    }

    /// <summary>
    /// Returns the first slot matching both name and exact count, or null.
    /// </summary>
    public InvItem FindItemWithCount(string itemName, int itemCount)
    {
        for (int i = 0; i < InvItemList.Count; i++)
        {
            if (InvItemList[i].invItemName == itemName && InvItemList[i].invItemCount == itemCount)
            {
                return InvItemList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// For player agents, rebuilds weaponList as fist plus the first item of each weapon name with
    /// count above 0 allowed by the agent's traits, sorts it with InvItem's own ordering and
    /// refreshes the selector images. Other agents keep their list.
    /// </summary>
    public void UpdateWeaponList()
    {
        bool checkIfCantUseGuns = false;
        if (agent != null)
        {
            bool checkIfCantUseWeaponsStr = checkIfCantUseGuns;
            bool checkIfCantUseWeapons2 = false;
            if (agent.statusEffects.hasTrait("CantUseGuns"))
            {
                checkIfCantUseGuns = true;
            }

            if (agent.statusEffects.hasTrait("CantUseWeapons"))
            {
                checkIfCantUseWeaponsStr = true;
            }

            if (agent.statusEffects.hasTrait("CantUseWeapons2"))
            {
                checkIfCantUseWeapons2 = true;
            }

            if (agent.isPlayer > 0)
            {
                //Clear the weapon list
                weaponList.Clear();
                weaponList.Add(fist);

                List<string> alreadyAddedItems = new List<string>();
                foreach (InvItem item in InvItemList)
                {
                    if (item.isWeapon && item.invItemCount > 0)
                    {
                        // Guns pass CantUseGuns only if NotRealWeapons; CantUseWeapons keeps
                        // NonViolent items; CantUseWeapons2 excludes all weapons.
                        if (!checkIfCantUseGuns || item.itemType != "WeaponProjectile" || item.Categories.Contains("NotRealWeapons"))
                        {
                            if (!checkIfCantUseWeaponsStr || item.Categories.Contains("NonViolent"))
                            {
                                if (!checkIfCantUseWeapons2)
                                {
                                    if (!alreadyAddedItems.Contains(item.invItemName))
                                    {
                                        alreadyAddedItems.Add(item.invItemName);
                                        weaponList.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }

                weaponList.Sort();
                UpdateWeaponSelectImages();
            }
        }
    }

    /// <summary>
    /// Builds an item with cleared contents; it is added if it fits, otherwise dropped at the agent
    /// through DropNewItem.
    /// </summary>
    public void AddItemOrDrop(string itemName, int itemCount)
    {
        InvItem newItem = new InvItem();
        newItem.invItemName = itemName;
        newItem.invItemCount = itemCount;
        newItem.contents.Clear();
        newItem.SetupDetails(false);

        if (hasEmptySlotForItem(newItem))
        {
            AddItem(newItem);
        }

        else
        {
            DropNewItem(newItem);
        }
    }

    /// <summary>
    /// Treated as a local addition.
    /// </summary>
    public void AddItemOrDrop(InvItem item)
    {
        AddItemOrDrop(item, 0);
    }

    /// <summary>
    /// The fit test runs before adding; a Money item is counted by that test as well.
    /// </summary>
    public void AddItemOrDrop(InvItem item, int fromClientOrServer)
    {
        if (hasEmptySlotForItem(item))
        {
            AddItem(item, fromClientOrServer);
        }

        else
        {
            DropNewItem(item);
        }
    }

    /// <summary>
    /// Treated as a local addition.
    /// </summary>
    public InvItem AddItem(InvItem item)
    {
        return AddItem(item, 0);
    }

    /// <summary>
    /// Copies the item's fields into the long overload with slot -1 (first empty), notNew and
    /// itemAlreadyExists set.
    /// </summary>
    public InvItem AddItem(InvItem item, int fromClientOrServer)
    {
        InvItem returnedItem = AddItem(item.invItemName, item.invItemCount, item.contents, item.chunks, item.sectors, -1, true, false, fromClientOrServer, item.itemNetID, item.equipped, item.itemType, item.isWeapon, item.tiedToItemCode, item.identifiedContents, item.specificChunk, item.specificSector, item.autoSortToolbarSlot, true);
        return returnedItem;
    }

    /// <summary>
    /// Same copy, but with a chosen slot and the putting-back flag.
    /// </summary>
    public InvItem AddItem(InvItem item, int slotNum, bool puttingBack)
    {
        InvItem returnedItem = AddItem(item.invItemName, item.invItemCount, item.contents, item.chunks, item.sectors, slotNum, true, puttingBack, 0, item.itemNetID, item.equipped, item.itemType, item.isWeapon, item.tiedToItemCode, item.identifiedContents, item.specificChunk, item.specificSector, item.autoSortToolbarSlot, true);
        return returnedItem;
    }

    //Add an item by name, and item count
    public InvItem AddItem(string itemName, int itemCount)
    {
        // The server numbers items with an incrementing shared counter; clients use a random ID
        // from 10000 to 99999.
        int itemNetID = 0;
        if (gc.serverPlayer)
        {
            itemNetID = InvItem.totalInvItems++;
        }

        else if (!gc.serverPlayer)
        {
            itemNetID = UnityEngine.Random.Range(10000, 100000);
        }

        return AddItem(itemName, itemCount, null, null, null, -1, false, false, 0, itemNetID, false, string.Empty, false, 0, false, 0, 0, -1, false);
    }

    /// <summary>
    /// Sets both one-shot mute flags.
    /// </summary>
    public void DontPlayPickupSounds(bool yesNo)
    {
        dontPlayPickupSound = yesNo;
        dontPlayPickupSound2 = yesNo;
    }

    //Add an item by name, item count, slot number and the details of an item that already exists
    public InvItem AddItem(string itemName, int itemCount, List<string> contents, List<int> chunks, List<int> sectors, int slotNumber, bool notNew, bool puttingBack, int fromClientOrServer, int itemNetID, bool equipped, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector, int autoSortToolbarSlot, bool itemAlreadyExists)
    {
        // Central add path. Nuggets go to unlocks instead. A new InvItem is built, owned and set
        // up, then stacked onto the first same-named entry; if that fails or the item doesn't
        // stack, it goes into slotNumber or through AddItemAtEmptySlot. When it stacked, the
        // returned object is not the one stored in the list.
        if (gc.mainGUI != null)
        {
            if (gc.mainGUI.invInterface != null)
            {
                gc.mainGUI.invInterface.DirtySlots();
            }
        }

        // Nuggets never enter the inventory; the server relays them in multiplayer, and null is
        // returned.
        if (itemName == "Nugget")
        {
            gc.unlocks.AddNuggets(itemCount);
            if (gc.multiplayerMode)
            {
                if (gc.serverPlayer)
                {
                    gc.playerAgent.objectMult.CallRpcAddNuggets(itemCount);
                }
            }

            return null;
        }

        InvItem newItem = new InvItem();
        newItem.invItemName = itemName;
        newItem.invItemCount = itemCount;
        if (contents != null)
        {
            newItem.contents = contents;
        }

        if (CompareTag("Agent"))
        {
            newItem.agent = agent;
        }

        else if (CompareTag("ObjectReal"))
        {
            newItem.objectReal = objectReal;
        }

        if (agent != null)
        {
            newItem.invInterface = agent.mainGUI.invInterface;
        }

        else if (objectReal != null)
        {
            newItem.invInterface = objectReal.mainGUI.invInterface;
        }

        // notNew is passed on to ItemSetup.
        newItem.ItemSetup(notNew);

        bool gotSlot = false;

        if (newItem.stackable || newItem.stackableContents)
        {
            if (!isSpecialInventory || !newItem.nonStackableInShop)
            {
                for (int i = 0; i < InvItemList.Count; i++)
                {
                    if (InvItemList[i].invItemName == itemName)
                    {
                        bool gotSomething = false;

                        // Weapons above maxAmmo keep their count after merging; others are capped
                        // at maxAmmo, as in AddItemAtEmptySlot.
                        int overrideItemCount = 0;
                        if (InvItemList[i].invItemCount > InvItemList[i].maxAmmo)
                        {
                            overrideItemCount = InvItemList[i].invItemCount;
                        }

                        if (newItem.stackable)
                        {
                            InvItemList[i].invItemCount += newItem.invItemCount;
                            if (chunks != null)
                            {
                                for (int j = 0; j < chunks.Count; j++)
                                {
                                    InvItemList[i].chunks.Add(chunks[j]);
                                }
                            }

                            if (sectors != null)
                            {
                                for (int j = 0; j < sectors.Count; j++)
                                {
                                    InvItemList[i].sectors.Add(sectors[j]);
                                }
                            }

                            if (newItem.invItemName == "Key" || newItem.invItemName == "KeyCard" || newItem.invItemName == "SafeCombination")
                            {
                                foreach (string contentsStr in newItem.contents)
                                {
                                    if (!InvItemList[i].contents.Contains(contentsStr))
                                    {
                                        InvItemList[i].contents.Add(contentsStr);
                                    }
                                }
                            }

                            gotSomething = true;
                        }

                        else if (newItem.stackableContents && newItem.contents[0] == InvItemList[i].contents[0])
                        {
                            InvItemList[i].invItemCount += newItem.invItemCount;
                            if (chunks != null)
                            {
                                for (int j = 0; j < chunks.Count; j++)
                                {
                                    InvItemList[i].chunks.Add(chunks[j]);
                                }
                            }

                            if (sectors != null)
                            {
                                for (int j = 0; j < sectors.Count; j++)
                                {
                                    InvItemList[i].sectors.Add(sectors[j]);
                                }
                            }

                            gotSomething = true;
                        }

                        if (InvItemList[i].itemType == "WeaponProjectile" || InvItemList[i].itemType == "WeaponMelee")
                        {
                            if (overrideItemCount > 0)
                            {
                                InvItemList[i].invItemCount = overrideItemCount;
                            }

                            else
                            {
                                if (InvItemList[i].invItemCount > InvItemList[i].maxAmmo)
                                {
                                    InvItemList[i].invItemCount = InvItemList[i].maxAmmo;
                                }

                                foreach (string contentsStr in newItem.contents)
                                {
                                    if (!InvItemList[i].contents.Contains(contentsStr))
                                    {
                                        InvItemList[i].contents.Add(contentsStr);
                                    }
                                }
                            }
                        }

                        if (gotSomething)
                        {
                            gotSlot = true;

                            if (agent != null)
                            {
                                if (agent.isPlayer > 0)
                                {
                                    if (InvSlot.autoSort)
                                    {
                                        if (!agent.worldSpaceGUI.openedUseOn)
                                        {
                                            StartCoroutine(EquipItemAnim(InvItemList[i]));
                                        }
                                    }
                                }
                            }

                            // With an explicit slotNumber, the merged stack is moved there and its
                            // old slot emptied.
                            if (slotNumber != i)
                            {
                                if (slotNumber != -1)
                                {
                                    InvItemList[slotNumber] = InvItemList[i];
                                    DestroyItem(i, false);
                                }
                            }

                            break;
                        }
                    }
                }
            }
        }

        newItem.itemNetID = itemNetID;

        // Items that already existed carry over their equip state, type, code, identification and
        // location data.
        if (itemAlreadyExists)
        {
            newItem.equipped = equipped;
            newItem.itemType = itemType;
            newItem.isWeapon = isWeapon;
            newItem.tiedToItemCode = tiedToItemCode;
            newItem.identifiedContents = identifiedContents;
            newItem.specificChunk = specificChunk;
            newItem.specificSector = specificSector;

            if (chunks != null)
            {
                for (int i = 0; i < chunks.Count; i++)
                {
                    newItem.chunks.Add(chunks[i]);
                }
            }

            if (sectors != null)
            {
                for (int i = 0; i < sectors.Count; i++)
                {
                    newItem.sectors.Add(sectors[i]);
                }
            }

            if (newItem.invItemName == "Key" || newItem.invItemName == "KeyCard" || newItem.invItemName == "SafeCombination")
            {
                foreach (string contentsStr in newItem.contents)
                {
                    if (!newItem.contents.Contains(contentsStr))
                    {
                        newItem.contents.Add(contentsStr);
                    }
                }
            }
        }

        bool addedAtEmptySlot = false;
        // slotNumber -1 uses AddItemAtEmptySlot, which handles network sync itself; a given slot
        // is written directly.
        if ((!newItem.stackable && !newItem.stackableContents) || !gotSlot)
        {
            if (slotNumber == -1)
            {
                AddItemAtEmptySlot(newItem, true, puttingBack, fromClientOrServer, itemNetID);
                addedAtEmptySlot = true;
            }

            else
            {
                InvItemList[slotNumber] = newItem;
            }
        }

        UpdateWeaponList();
        MoneyCheck();

        // agent is cleared briefly so AddToMoneyCount treats the money as ownerless and counts it.
        if (itemName == "Money" && agent != null)
        {
            newItem.agent = null;
            AddToMoneyCount(newItem);
            newItem.agent = agent;
        }

        if (itemName == "PropertyDeed")
        {
            hasPropertyDeed = true;
        }

        // Auto-choosing runs only after loading, not when putting back, and not in special
        // inventories.
        if (gc.loadComplete && !puttingBack && !CompareTag("SpecialInvDatabase"))
        {
            StartCoroutine(ChooseAfterPickup(newItem));
        }

        // The pickup sound respects the cooldown, skips dummy agents and honors the one-shot mute
        // reset just below.
        if (agent != null && gc.loadComplete && !justPlayedPickup && !agent.isDummy && !dontPlayPickupSound)
        {
            if (agent != null)
            {
                gc.audioHandler.Play(agent, "SelectItem");
            }

            else if (objectReal != null)
            {
                gc.audioHandler.Play(objectReal, "SelectItem");
            }

            StartCoroutine(JustPlayedPickupTimer());
        }

        dontPlayPickupSound = false;

        // A count above 1 on a rechargeable item restarts its countdown.
        if (newItem.rechargeAmount > 0)
        {
            if (newItem.invItemCount > 1)
            {
                RechargeItem(newItem, false);
            }
        }

        // Network sync here covers stacked items and explicit slots, since AddItemAtEmptySlot
        // already synced the other case.
        if (agent != null && !addedAtEmptySlot)
        {
            if (gc.multiplayerMode)
            {
                if (gc.serverPlayer)
                {
                    if (gc.loadComplete)
                    {
                        agent.objectMult.AddItem(newItem, fromClientOrServer);
                    }
                }

                else
                {
                    if (agent.localPlayer)
                    {
                        if (gc.loadComplete)
                        {
                            if (fromClientOrServer == 0)
                            {
                                agent.objectMult.AddItem(newItem, fromClientOrServer);
                            }
                        }
                    }
                }
            }
        }

        return newItem;
    }
}
