/*
 * Describes one inventory item as a large set of public fields that are filled in by item name and
 * then read by inventory, GUI and gameplay code. ItemSetup binds the item to the global
 * GameController, its resources and the InvDatabase on the owning agent or object, then calls
 * SetupDetails. SetupDetails localizes the name, gives the item a network ID, sets per-item values
 * in one big switch, and then derives ammo, reward and low-count defaults. OperateItem turns a
 * player action into equip, unequip, use or combine, and the use, target and combine work is
 * handed to an ItemFunctions instance. Drop, exclusivity and stealing checks compare the item's
 * owner fields with the agents in gc.agentList, and the static totalInvItems counter is shared by
 * every item for server-side IDs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Lets Unity's serializer store the public fields below, so an item can live inside serialized
/// components and be edited in the inspector.
/// </summary>
[System.Serializable]
public class InvItem : IComparable<InvItem>  {

    /// <summary>
    /// Orders two items by their hierarchy float alone. For example, a Pistol (20) compared with a
    /// Shotgun (21) returns -1. Two items that share a value, such as the many tools left at 0,
    /// return 0, so this method does not fix their relative order after a sort.
    /// </summary>
    public int CompareTo(InvItem item) {
        // Greater hierarchy sorts later; RocketLauncherInf at 100 therefore lands after every
        // other item the switch defines.
        if (hierarchy > item.hierarchy)  return 1;
        if (hierarchy < item.hierarchy)  return -1;
        else return 0;
    }
    /// <summary>
    /// Each item owns its own ItemFunctions instance. UseItem, TargetObject and CombineItems hand
    /// their real work to it and pass this item in as the first argument.
    /// </summary>
    public ItemFunctions itemFunctions = new ItemFunctions();
    /// <summary>
    /// Key for everything item-specific. SetupDetails switches on it and asks nameDB for the
    /// display name and description with it. A name that matches no case keeps its field defaults
    /// and only gets the values derived at the end of SetupDetails.
    /// </summary>
    public string invItemName;
    /// <summary>
    /// gc and gr are reassigned from GameController.gameController at the start of ItemSetup,
    /// LoadItemSprite, SetupDetails, CanSteal and StealFromInnocent. Any stale or serialized value
    /// is therefore replaced before those methods read it.
    /// </summary>
    public GameController gc;
    public GameResources gr;
    /// <summary>
    /// Inventory that OperateItem asks to equip or unequip this item. ItemSetup fills it from
    /// whichever of agent or objectReal is set.
    /// </summary>
    public InvDatabase database;
    /// <summary>
    /// Static, so every item in the process shares it. On the server, SetupDetails hands out the
    /// current value as itemNetID and then increments it, so IDs follow the order in which items
    /// are set up.
    /// </summary>
    public static int totalInvItems;
    public int invItemID;
    /// <summary>
    /// Zero means no network ID yet. SetupDetails assigns an ID only while the field is zero, so an
    /// item that is set up again keeps its ID.
    /// </summary>
    public int itemNetID;
    /// <summary>
    /// Localized display name fetched from nameDB; ShowPickingUpText starts its message with it.
    /// </summary>
    public string invItemRealName;
    public string invItemDescription;
    public string spriteName;
    /// <summary>
    /// Current stack or ammo count. ShowPickingUpText shows it in brackets when it is above 1, and
    /// also for guns, melee weapons and Money.
    /// </summary>
    public int invItemCount;
    /// <summary>
    /// Starts at -1. OperateItem passes it to invInterface.CombineItem when a non-keyboard
    /// controller combines items.
    /// </summary>
    public int slotNum = -1;
    public int autoSortToolbarSlot= -1;
    /// <summary>
    /// Starting count, 1 unless a case overrides it. After the switch it also becomes maxAmmo and
    /// rewardCount wherever a case left those at 0.
    /// </summary>
    public int initCount= 1;
    /// <summary>
    /// Count used for AI holders. Several guns set it below initCount, for example Pistol at 18
    /// against 30; TranquilizerGun sets it above, 10 against 8.
    /// </summary>
    public int initCountAI = 1;
    /// <summary>
    /// OperateItem reads this flag to choose between equipping and unequipping, but OperateItem
    /// does not set it.
    /// </summary>
    public bool equipped;
    /// <summary>
    /// Owning agent. ItemSetup checks it before objectReal, and OperateItem, UseItem, TargetObject
    /// and StealFromInnocent all read it.
    /// </summary>
    public Agent agent;
    public ObjectReal objectReal;
    public InvDatabase belongsToInventory;
    public ParticleSystem particleSystem;
    /// <summary>
    /// True by default; only the GasMask and RocketLauncherInf cases turn it off.
    /// </summary>
    public bool doSpill= true;
    /// <summary>
    /// Sort key for CompareTo. It is a float so ResearchGun can sit at 30.5, between WaterPistol at
    /// 30 and the thrown weapons from 31 upward.
    /// </summary>
    public float hierarchy;
    /// <summary>
    /// Per-unit value set by each case. RocketLauncher is the one case that picks it from game
    /// state, the active challenges.
    /// </summary>
    public int itemValue;
    /// <summary>
    /// A zero left after the switch is replaced by initCount. Cases set it only when the reward
    /// amount should differ from the starting count, as Cigarettes do with 3 against a starting
    /// count of 1.
    /// </summary>
    public int rewardCount;
    /// <summary>
    /// A zero left after the switch is replaced by initCount. WaterPistol is the only case that
    /// sets it directly, to 5, because its initCount is 0 and the fallback would otherwise leave it
    /// at 0.
    /// </summary>
    public int maxAmmo;
    /// <summary>
    /// Zero means SetupDetails derives it after the switch from itemType, maxAmmo and the armor
    /// flags. Cases that preset 100, such as Possess, Joke and ChloroformHankie, skip that
    /// derivation entirely.
    /// </summary>
    public int lowCountThreshold;
    public bool stackable;
    /// <summary>
    /// Set only by the Syringe case, whose single content string decides both its effect and its
    /// icon.
    /// </summary>
    public bool stackableContents;
    public bool canRepeatInShop;
    public bool nonStackableInShop;
    public bool canHaveStartingOwner = true;
    public bool specialDamage;
    public bool incendiaryDamage;
    public int throwDistance;
    public int throwDamage;
    public bool throwExtraDist;
    public int touchDamage;
    public int otherDamage;
    public int meleeDamage;
    public bool meleeNoHit;
    public bool nonLethal;
    public bool rapidFire;
    public bool shortRangeProjectile;
    public bool longerRapidFire;
    public bool noRefills;
    /// <summary>
    /// Plain string compared by value in OperateItem, ShowPickingUpText and the threshold rules; a
    /// misspelled value matches none of them. It stays null for names such as Bite, the quest items
    /// and unknown names.
    /// </summary>
    public string itemType;
    /// <summary>
    /// Enum copy of the weapon kind. WaterPistol sets it to WeaponProjectile even though its
    /// itemType is Combine, so code that checks one field can disagree with code that checks the
    /// other.
    /// </summary>
    public weaponType weaponCode;
    /// <summary>
    /// SetupDetails adds to this list with Add and never clears it first, so each call on the same
    /// item appends its category strings again.
    /// </summary>
    public List<string> Categories= new List<string>();
    /// <summary>
    /// Status-effect names carried by the item. addStatusEffectFromContents applies each entry, and
    /// Syringe chooses its icon from the first entry. Armor cases add their entry only when it is
    /// missing, so setting up the same item again leaves a single copy.
    /// </summary>
    public List<string> contents= new List<string>();
    public List<int> chunks= new List<int>();
    public List<int> sectors= new List<int>();
    public int specificChunk;
    public int specificSector;
    /// <summary>
    /// Health amount stored by food and health cases, for example 40 for FirstAidKit and 5 for Fud.
    /// </summary>
    public int healthChange;
    /// <summary>
    /// Single effect name that addStatusEffect passes to AddStatusEffect. Drugs and traps such as
    /// BearTrap set it; Cocktail and Syringe use contents instead.
    /// </summary>
    public string statusEffect;
    public bool goesInToolbar;
    public bool cantBeCloned;
    public bool dontAutomaticallySelect;
    public bool thiefCantSteal;
    public bool dontSelectNPC;
    /// <summary>
    /// Defaults to 100; HardHat is the only case in the switch that lowers it, to 40.
    /// </summary>
    public int chanceToWear = 100;
    public bool isWeapon;
    public bool isArmor;
    public bool isArmorHead;
    public bool questItem;
    public bool questItemCanBuy;
    public bool permanentHeadPiece;
    public bool behindHair;
    public bool cantShowHair;
    public bool cantShowHairAtAll;
    public bool destroyAtLevelEnd;
    public bool specialMeleeTexture= false;
    public bool stealable;
    public bool used;
    public bool addedToMoneyCount;
    public bool noSoundOnAgentHit;
    public bool weaponToBeLoaded;
    public bool reactOnTouch;
    public bool noShadow;
    public bool canCatchFire;
    public bool rechargingItem;
    public bool hasCharges;
    /// <summary>
    /// When the holder is an agent named "Custom", this flag makes the character-specific drop and
    /// exclusivity rules apply to that agent as well.
    /// </summary>
    public bool startingItem;
    public bool canBeUsedOnDoor;
    public bool canBeUsedOnWindow;
    public bool canBeUsedOnSafe;
    public bool canBeUsedOnComputer;
    public bool isKey;
    public bool isSafeCombination;
    public bool notInLoadoutMachine;
    public bool noCountText;
    public bool doesNoDamage;
    /// <summary>
    /// A nonzero value suppresses the bracketed count in the pickup text. Taser sets it to 10 and
    /// is the only case here that does.
    /// </summary>
    public int rechargeAmount;
    public int treasureVal;
    public bool identifiedContents;
    public bool cantDrop;
    /// <summary>
    /// Agent name that may not drop this item. The rule also covers "Custom" agents that hold the
    /// item as a starting item.
    /// </summary>
    public string cantDropSpecificCharacter;
    public bool characterExclusive;
    /// <summary>
    /// Agent name this item is exclusive to. The rule also covers "Custom" agents that hold the
    /// item as a starting item.
    /// </summary>
    public string characterExclusiveSpecificCharacter;
    public string hitSoundType;
    public string armorDepletionType;
    /// <summary>
    /// Together with ownerID, identifies the original owner. CanSteal and StealFromInnocent look
    /// for agents whose startingChunk and ownerID both match these values.
    /// </summary>
    public int startingChunk;
    public int ownerID;
    public bool canFix;
    public int tiedToItemCode;
    /// <summary>
    /// Interface that OperateItem uses in its Combine branch: it calls ShowTarget for keyboard
    /// players and CombineItem for others.
    /// </summary>
    public InvInterface invInterface;
    public int speedMod;
    public int strengthMod;
    public int accuracyMod;
    public int enduranceMod;
    public int shadowOffset;
    public int gunKnockback;
    /// <summary>
    /// Cached RandomSelection component taken from gc.scriptObject; the Cocktail and Syringe cases
    /// draw their contents from it.
    /// </summary>
    public RandomSelection rnd;
    public bool justAddedForNewCharacterEveryLevel;
    public bool dontFlash;
    /// <summary>
    /// Filled by LoadItemSprite from gr.itemDic. It keeps its previous value whenever the lookup
    /// fails.
    /// </summary>
    public Sprite itemIcon;
    public GameObject itemModel;
    public string colliderSize;

    /// <summary>
    /// Entry point for preparing an item: it binds the globals, finds the inventory and runs
    /// SetupDetails. notNew is passed straight through; when true it stops Cocktail and Syringe
    /// from rolling new contents, so an existing item keeps the effect it already carries.
    /// </summary>
    public void ItemSetup(bool notNew) {
        gc = GameController.gameController;
        gr = gc.gameResources;
        // The random selector has to be ready before SetupDetails runs, because the Cocktail and
        // Syringe cases call it.
        rnd = gc.scriptObject.GetComponent<RandomSelection> ();
        // An agent owner takes precedence over an object owner. When both are null, database keeps
        // whatever it held before.
        if (agent != null) {
            database = agent.GetComponent<InvDatabase> ();
        }
        else if (objectReal != null) {
            database = objectReal.GetComponent<InvDatabase> ();
        }
        // Runs after the owner's inventory is resolved. SetupDetails itself also refreshes gc, gr
        // and rnd, so it can be called on its own as well.
        SetupDetails (notNew);
    }
    /// <summary>
    /// Loads the icon for a sprite key and records the key in spriteName. Several items share a
    /// key: Note, Newspaper, Map and SafeCombination all load "Note", FlamingSword loads "Sword",
    /// and DartPoison loads "WaterPistol".
    /// </summary>
    public void LoadItemSprite(string myName) {
        gc = GameController.gameController;
        gr = gc.gameResources;
        // Any exception thrown by the lookup, for example for a key that is not present, is
        // swallowed so setup continues with the old icon.
        try {
            itemIcon = gr.itemDic[myName];
        }
        catch {
        }
        // Set even when the lookup failed, so spriteName can name a sprite that was not actually
        // loaded.
        spriteName = myName;
    }
    /// <summary>
    /// Fills in every item-specific field from invItemName and then derives the remaining defaults.
    /// The switch only assigns fields and appends to lists. Fields that a case does not mention
    /// keep their current values, which for a fresh item are the initializers above. notNew
    /// defaults to false, which marks a new item whose random contents should be rolled.
    /// </summary>
    public void SetupDetails(bool notNew = false) {
        gc = GameController.gameController;
        gr = gc.gameResources;
        // Refetched here because callers can invoke SetupDetails directly, without going through
        // ItemSetup.
        rnd = gc.scriptObject.GetComponent<RandomSelection> ();
        // The display name and the description are looked up with the same internal name, under
        // the "Item" and "Description" kinds.
        invItemRealName = gc.nameDB.GetName (invItemName, "Item");
        invItemDescription = gc.nameDB.GetName (invItemName, "Description");
        // The server numbers items from the shared counter. For example, with totalInvItems at 41
        // the item receives 41 and the counter moves on to 42.
        if (gc.serverPlayer == true && itemNetID == 0) {
            itemNetID = totalInvItems++;
        }
        else if (gc.serverPlayer == false && itemNetID == 0) {
            itemNetID = UnityEngine.Random.Range(10000,100000);
        }
        // Every case ends in break, so none falls through. Cases that only load a sprite, such as
        // Bite, Toss or Handcuffs, leave itemType null, and OperateItem then matches none of its
        // branches for them.
        switch (invItemName) { //set up everything about the item here
        // Money starts at 5 per stack and cannot be cloned. ShowPickingUpText shows its count even
        // for a single unit, because it checks the Money name explicitly.
        case "Money":
            LoadItemSprite("Money");
            itemType = "Money";
            Categories.Add("Money");
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 1;
            initCount = 5;
            stackable = true;
            throwDamage = 0;
            cantBeCloned = true;
            shadowOffset = 4;
            break;
        case "Nugget":
            LoadItemSprite("Nugget");
            itemType = "Nugget";
            Categories.Add("Nugget");
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 1;
            initCount = 1;
            stackable = true;
            throwDamage = 0;
            cantBeCloned = true;
            shadowOffset = 4;
            break;
        // Giblet, Wreckage and FactoryObject are typed NonItem, a type that OperateItem has no
        // branch for.
        case "Giblet":
            LoadItemSprite("Giblet1");
            itemType = "NonItem";
            throwDamage = 0;
            break;
        case "Wreckage":
            LoadItemSprite("Wreckage1");
            itemType = "NonItem";
            throwDamage = 0;
            break;
        // Loads an icon and nothing else, so every other field keeps its default.
        case "TwitchMystery":
            LoadItemSprite("TwitchMystery");
            break;
        case "FactoryObject":
            // gc.Choose receives five giblet sprite keys and returns the one to load, so
            // FactoryObject icons can differ between items.
            LoadItemSprite(gc.Choose("Giblet1", "Giblet2", "Giblet3", "Giblet4", "Giblet5"));
            itemType = "NonItem";
            noShadow = true;
            canCatchFire = true;
            throwDamage = 0;
            break;
        //Food-------------
        case "BaconCheeseburger":
            // Food items are typed Food, which OperateItem sends to UseItem, and each stores its
            // own healthChange: 20 here, 10 for Banana and 5 for Fud.
            LoadItemSprite("BaconCheeseburger");
            itemType = "Food";
            Categories.Add("Food");
            hierarchy = 0;
            itemValue = 25;
            stackable = true;
            throwDamage = 0;
            healthChange = 20;
            shadowOffset = 1;
            break;
        case "Banana":
            LoadItemSprite("Banana");
            itemType = "Food";
            Categories.Add("Food");
            hierarchy = 0;
            itemValue = 15;
            stackable = true;
            throwDamage = 0;
            healthChange = 10;
            shadowOffset = 1;
            break;
        // Beer and Whiskey are typed Food but sit in the Alcohol category rather than Food. They
        // stack in the inventory yet carry canRepeatInShop and nonStackableInShop for shop
        // handling.
        case "Beer":
            LoadItemSprite("Beer");
            itemType = "Food";
            Categories.Add("Alcohol");
            hierarchy = 0;
            itemValue = 10;
            stackable = true;
            canRepeatInShop = true;
            nonStackableInShop = true;
            throwDamage = 0;
            healthChange = 10;
            shadowOffset = 2;
            break;
        case "Fud":
            LoadItemSprite("Fud");
            itemType = "Food";
            Categories.Add("Food");
            hierarchy = 0;
            itemValue = 5;
            stackable = true;
            throwDamage = 0;
            healthChange = 5;
            shadowOffset = 1;
            break;
        case "HotFud":
            LoadItemSprite("HotFud");
            itemType = "Food";
            Categories.Add("Food");
            hierarchy = 0;
            itemValue = 15;
            stackable = true;
            throwDamage = 0;
            healthChange = 15;
            shadowOffset = 1;
            break;
            //Health----------
        case "FirstAidKit":
            // Typed Consumable rather than Food, but OperateItem sends both types to UseItem, so
            // the two are handled the same way there.
            LoadItemSprite("FirstAidKit");
            itemType = "Consumable";
            Categories.Add("Supplies");
            Categories.Add("Health");
            hierarchy = 0;
            itemValue = 50;
            stackable = true;
            throwDamage = 0;
            healthChange = 40;
            shadowOffset = 0;
            break;
        case "HamSandwich":
            LoadItemSprite("HamSandwich");
            itemType = "Food";
            Categories.Add("Food");
            hierarchy = 0;
            itemValue = 15;
            stackable = true;
            throwDamage = 0;
            healthChange = 10;
            shadowOffset = 3;
            break;
        case "Whiskey":
            LoadItemSprite("Whiskey");
            itemType = "Food";
            Categories.Add("Alcohol");
            hierarchy = 0;
            itemValue = 20;
            stackable = true;
            nonStackableInShop = true;
            canRepeatInShop = true;
            // Whiskey is the only Food-typed item in the switch that sets specialDamage.
            specialDamage = true;
            throwDamage = 0;
            healthChange = 15;
            shadowOffset = 4;
            break;
        //Drugs-------------
        case "Cigarettes":
            // Drug consumables pair a statusEffect name with initCount 1 and their own
            // rewardCount. For Cigarettes maxAmmo ends at 1 while rewardCount stays at 3.
            LoadItemSprite("Cigarettes");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 15;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            statusEffect = "Nicotine";
            throwDamage = 0;
            shadowOffset = 2;
            break;
        case "Cocaine":
            LoadItemSprite("Cocaine");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            statusEffect = "Fast";
            // goesInToolbar is set per drug; Cigarettes, RagePoison and Shrinker leave it false,
            // and CyanidePill sets it false explicitly.
            goesInToolbar = true;
            break;
        case "Cocktail":
            // Unlike the other drugs, Cocktail has no fixed statusEffect and does not stack; its
            // effect is stored in contents instead.
            LoadItemSprite("Cocktail");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 40;
            initCount = 1;
            stackable = false;
            specialDamage = true;
            throwDamage = 0;
            shadowOffset = 1;
            goesInToolbar = true;
            // Only a new item rolls contents. A notNew Cocktail, such as one being rebuilt, keeps
            // the entries it already has.
            if (notNew == false) {
                try {
                    // Asks the RandomSelection component for an entry from its "CocktailContents"
                    // list within "StatusEffects".
                    contents.Add(rnd.RandomSelect("CocktailContents", "StatusEffects"));
                }
                catch {
                    // Fallback when RandomSelect throws: gc.Choose picks from ten fixed effect
                    // names, so a new Cocktail ends up with one entry whichever path runs.
                    string newString = gc.Choose("RegenerateHealth", "Fast", "Strength", "Invincible", "Invisible", "Giant", "Resurrection", "AlwaysCrit", "Accurate","IncreaseAllStats");
                    contents.Add(newString);
                }
            }
            break;
        case "Cologne":
            LoadItemSprite("Cologne");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            statusEffect = "NiceSmelling";
            goesInToolbar = true;
            break;
        case "CritterUpper":
            LoadItemSprite("CritterUpper");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            statusEffect = "AlwaysCrit";
            goesInToolbar = true;
            break;
        case "CyanidePill":
            LoadItemSprite("CyanidePill");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            // At 150, CyanidePill is the most valuable of the drug consumables except
            // ResurrectionShampoo at 200.
            itemValue = 150;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            throwDamage = 0;
            statusEffect = "Cyanide";
            shadowOffset = 0;
            goesInToolbar = false;
            break;
        case "ElectroPill":
            LoadItemSprite("ElectroPill");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 60;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            statusEffect = "ElectroTouch";
            goesInToolbar = true;
            break;
        case "Flask":
            // Flask is a Consumable in the Technology category, with no status effect and no
            // contents set here.
            LoadItemSprite("Flask");
            itemType = "Consumable";
            Categories.Add("Technology");
            hierarchy = 0;
            itemValue = 5;
            stackable = false;
            specialDamage = true;
            throwDamage = 0;
            shadowOffset = 2;
            break;
        case "Giantizer":
            LoadItemSprite("Giantizer");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 80;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            statusEffect = "Giant";
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "KillerThrower":
            LoadItemSprite("KillerThrower");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            statusEffect = "KillerThrower";
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "RagePoison":
            LoadItemSprite("RagePoison");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            specialDamage = true;
            statusEffect = "Enraged";
            shadowOffset = 0;
            break;
        case "ResurrectionShampoo":
            LoadItemSprite("ResurrectionShampoo");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 200;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            specialDamage = true;
            statusEffect = "Resurrection";
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "Shrinker":
            LoadItemSprite("Shrinker");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            statusEffect = "Shrunk";
            shadowOffset = 0;
            break;
        case "Steroids":
            LoadItemSprite("Steroids");
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 40;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            statusEffect = "Strength";
            shadowOffset = 4;
            goesInToolbar = true;
            break;
        case "Syringe":
            // Syringe loads no sprite at the start, because its icon depends on the contents
            // chosen below.
            itemType = "Consumable";
            Categories.Add("Drugs");
            hierarchy = 0;
            itemValue = 30;
            initCount = 1;
            stackable = false;
            // Not stackable as an item, but stackableContents is set instead, since syringes
            // differ only by their content string.
            stackableContents = true;
            specialDamage = true;
            throwDamage = 0;
            shadowOffset = 1;
            goesInToolbar = true;
            // A new Syringe rolls one effect, through RandomSelect or a fallback list of ten
            // names, before looking up its colour.
            if (notNew == false) {
                string newString;
                try {
                    contents.Add(rnd.RandomSelect("SyringeContents", "StatusEffects"));
                }
                catch {
                    // The fallback list differs from the Cocktail one; for example it includes
                    // harmful effects such as Poisoned, Slow and Acid.
                    newString = gc.Choose("Poisoned", "RegenerateHealth", "Slow", "Fast", "Strength", "Weak", "Acid", "Invincible", "Invisible", "Confused");
                    contents.Add(newString);
                }
                // The icon key is "Syringe" plus the myColor of each reference whose myEffect
                // equals contents[0]. If several references match, the last one's sprite wins; if
                // none match, no icon is loaded for the syringe.
                foreach (SyringeReference sr in gc.syringeReferences) {
                    if (sr.myEffect == contents [0]) {
                        LoadItemSprite("Syringe"+sr.myColor);
                    }
                }
            }
            else {
                // A notNew Syringe reuses its existing first content entry, so contents must
                // already hold at least one string. With an empty list, contents[0] throws
                // ArgumentOutOfRangeException.
                foreach (SyringeReference sr in gc.syringeReferences) {
                    if (sr.myEffect == contents [0]) {
                        LoadItemSprite("Syringe"+sr.myColor);
                    }
                }
            }
            break;
            //armor-------------
        case "BalletShoes":
            // Loads the shared "NoImage" sprite. Both speedMod 1 and the SpeedPlus1 content entry
            // are set.
            LoadItemSprite("NoImage");
            itemType = "Wearable";
            Categories.Add("Weapons");
            isArmor = true;
            hierarchy = 5;
            itemValue = 5;
            stackable = false;
            throwDamage = 0;
            speedMod = 1;
            // The Contains guard stops a re-setup of a notNew item from adding a second SpeedPlus1
            // entry.
            if (contents.Contains("SpeedPlus1") == false) {
                contents.Add("SpeedPlus1");
            }
            break;
        case "BraceletStrength":
            // Body armor cases use initCount 100 as their starting count, which becomes maxAmmo,
            // and after the switch they get lowCountThreshold 25 from the armor rule.
            // armorDepletionType is stored as a string key, here "MeleeAttack".
            LoadItemSprite("BraceletStrength");
            itemType = "Wearable";
            Categories.Add("Weapons");
            isArmor = true;
            hierarchy = 10;
            itemValue = 70;
            stackable = false;
            throwDamage = 0;
            initCount = 100;
            shadowOffset = 1;
            armorDepletionType = "MeleeAttack";
            if (contents.Contains("StrengthSmall") == false) {
                contents.Add("StrengthSmall");
            }
            break;
        case "BulletproofVest":
            // Listed in both Weapons and GunAccessory, and typed with the "Bullet" depletion key;
            // its initCount of 100 makes maxAmmo 100.
            LoadItemSprite("BulletproofVest");
            itemType = "Wearable";
            Categories.Add("Weapons");
            Categories.Add("GunAccessory");
            isArmor = true;
            hierarchy = 15;
            itemValue = 100;
            initCount = 100;
            stackable = false;
            throwDamage = 0;
            armorDepletionType = "Bullet";
            shadowOffset = 1;
            if (contents.Contains("ResistBullets") == false) {
                contents.Add("ResistBullets");
            }
            break;
        case "CodPiece":
            // Stays below the 100-point armor pieces with initCount 50, so maxAmmo is 50 while the
            // threshold is still the armor value of 25.
            LoadItemSprite("CodPiece");
            itemType = "Wearable";
            Categories.Add("Weapons");
            Categories.Add("Sex");
            isArmor = true;
            hierarchy = 10;
            itemValue = 40;
            initCount = 50;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 1;
            armorDepletionType = "Everything";
            if (contents.Contains("ResistDamageSmall") == false) {
                contents.Add("ResistDamageSmall");
            }
            break;
        case "Condom":
            // Armor with the default initCount of 1, so maxAmmo becomes 1 while the armor rule
            // still sets lowCountThreshold to 25.
            LoadItemSprite("NoImage");
            itemType = "Wearable";
            Categories.Add("Sex");
            isArmor = true;
            hierarchy = 3;
            itemValue = 5;
            stackable = false;
            throwDamage = 0;
            armorDepletionType = "Everything";
            break;
        case "CopHat":
            // Cosmetic head pieces set only isArmorHead, permanentHeadPiece and hair flags, so
            // value, hierarchy and initCount stay at 0, 0 and 1. Their lowCountThreshold still
            // becomes 25 through the armor-head rule.
            LoadItemSprite("CopHat");
            itemType = "Wearable";
            isArmorHead = true;
            permanentHeadPiece = true;
            behindHair = false;
            cantShowHair = true;
            break;
        case "Cop2Hat":
            LoadItemSprite("Cop2Hat");
            itemType = "Wearable";
            isArmorHead = true;
            permanentHeadPiece = true;
            behindHair = false;
            cantShowHair = true;
            break;
        case "DoctorHeadLamp":
            LoadItemSprite("DoctorHeadLamp");
            itemType = "Wearable";
            isArmorHead = true;
            permanentHeadPiece = true;
            behindHair = false;
            cantShowHair = false;
            break;
        case "Fedora":
            LoadItemSprite("Fedora");
            itemType = "Wearable";
            isArmorHead = true;
            permanentHeadPiece = true;
            behindHair = false;
            cantShowHair = true;
            break;
        case "FireHelmet":
            LoadItemSprite("FireHelmet");
            itemType = "Wearable";
            isArmorHead = true;
            permanentHeadPiece = true;
            behindHair = false;
            cantShowHair = true;
            break;
        case "FireproofSuit":
            // Uses the "Fire" depletion key and adds ResistFire to contents once.
            LoadItemSprite("FireproofSuit");
            itemType = "Wearable";
            Categories.Add("Weapons");
            isArmor = true;
            hierarchy = 7;
            itemValue = 70;
            initCount = 100;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 1;
            armorDepletionType = "Fire";
            if (contents.Contains("ResistFire") == false) {
                contents.Add("ResistFire");
            }
            break;
        case "GasMask":
            // Uses cantShowHairAtAll rather than cantShowHair, is not a permanentHeadPiece, and
            // turns doSpill off.
            LoadItemSprite("GasMask");
            itemType = "Wearable";
            Categories.Add("Weapons");
            Categories.Add("Supplies");
            isArmorHead = true;
            behindHair = false;
            cantShowHairAtAll = true;
            hierarchy = 7;
            itemValue = 70;
            initCount = 100;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            doSpill = false;
            if (contents.Contains("ResistGas") == false) {
                contents.Add("ResistGas");
            }
            break;
        case "HackerGlasses":
            // HackerGlasses and Sunglasses are the head pieces drawn with behindHair true, and
            // they leave hair showing.
            LoadItemSprite("HackerGlasses");
            itemType = "Wearable";
            isArmorHead = true;
            permanentHeadPiece = true;
            behindHair = true;
            cantShowHair = false;
            break;
        case "HardHat":
            // A protective helmet that, unlike the cosmetic hats, has value, hierarchy and a
            // starting count of 100, and lowers chanceToWear to 40.
            LoadItemSprite("HardHat");
            itemType = "Wearable";
            Categories.Add("Weapons");
            Categories.Add("Supplies");
            isArmorHead = true;
            behindHair = false;
            cantShowHair = true;
            hierarchy = 8;
            itemValue = 70;
            initCount = 100;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 5;
            chanceToWear = 40;
            armorDepletionType = "Everything";
            if (contents.Contains("ResistDamageSmall") == false) {
                contents.Add("ResistDamageSmall");
            }
            break;
        case "HatBlue":
            LoadItemSprite("HatBlue");
            itemType = "Wearable";
            isArmorHead = true;
            permanentHeadPiece = true;
            behindHair = false;
            cantShowHair = true;
            break;
        case "HatRed":
            LoadItemSprite("HatRed");
            itemType = "Wearable";
            isArmorHead = true;
            permanentHeadPiece = true;
            behindHair = false;
            cantShowHair = true;
            break;
        case "Headphones":
            LoadItemSprite("Headphones");
            itemType = "Wearable";
            isArmorHead = true;
            permanentHeadPiece = true;
            behindHair = false;
            cantShowHair = false;
            break;
        case "LaserBlazer":
            // No armorDepletionType is set, so it keeps the current value, null on a fresh item.
            LoadItemSprite("LaserBlazer");
            itemType = "Wearable";
            Categories.Add("Weapons");
            isArmor = true;
            hierarchy = 7;
            itemValue = 70;
            initCount = 100;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 1;
            if (contents.Contains("IgnoreLasers") == false) {
                contents.Add("IgnoreLasers");
            }
            break;
        case "MayorBadge":
            // Armor with value 0, hierarchy 1 and noCountText, and no contents.
            LoadItemSprite("MayorBadge");
            itemType = "Wearable";
            isArmor = true;
            hierarchy = 1;
            itemValue = 0;
            stackable = false;
            throwDamage = 0;
            noCountText = true;
            break;
        case "MayorHat":
            // Quest head piece that can also be bought (questItemCanBuy), valued at 2000, with its
            // count hidden.
            LoadItemSprite("MayorHat");
            itemType = "Wearable";
            isArmorHead = true;
            behindHair = false;
            cantShowHair = true;	
            hierarchy = 9;
            itemValue = 2000;
            initCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 5;
            questItem = true;
            questItemCanBuy = true;
            noCountText = true;
            break;
        case "MoodRing":
            // Armor in the Weird category with a starting count of 1 and its count hidden.
            LoadItemSprite("MoodRing");
            itemType = "Wearable";
            Categories.Add("Weird");
            isArmor = true;
            hierarchy = 1;
            itemValue = 10;
            stackable = false;
            throwDamage = 0;
            noCountText = true;
            shadowOffset = 4;
            initCount = 1;
            break;
        case "SlaveHelmet":
            // Head armor with initCount 100 but value 0, and dontAutomaticallySelect set.
            LoadItemSprite("SlaveHelmet");
            itemType = "Wearable";
            Categories.Add("Weapons");
            Categories.Add("Supplies");
            isArmorHead = true;
            behindHair = false;
            cantShowHair = false;	
            hierarchy = 0;
            itemValue = 0;
            initCount = 100;
            stackable = false;
            throwDamage = 0;
            dontAutomaticallySelect = true;
            shadowOffset = 8;
            break;
        case "SoldierHelmet":
            LoadItemSprite("SoldierHelmet");
            itemType = "Wearable";
            Categories.Add("Weapons");
            Categories.Add("Supplies");
            isArmorHead = true;
            behindHair = false;
            cantShowHair = true;	
            hierarchy = 9;
            itemValue = 100;
            initCount = 100;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 5;
            armorDepletionType = "Everything";
            if (contents.Contains("ResistDamageSmall") == false) {
                contents.Add("ResistDamageSmall");
            }
            break;
        case "Sunglasses":
            LoadItemSprite("Sunglasses");
            itemType = "Wearable";
            isArmorHead = true;
            permanentHeadPiece = true;
            behindHair = true;
            cantShowHair = false;
            break;
        case "ThiefHat":
            LoadItemSprite("ThiefHat");
            itemType = "Wearable";
            isArmorHead = true;
            permanentHeadPiece = true;
            behindHair = false;
            cantShowHair = true;
            break;
        case "Bite":
            // Ability-like names here only load an icon. itemType stays null, so OperateItem
            // reaches none of its branches for them.
            LoadItemSprite("Bite");
            break;
        case "Cannibalize":
            LoadItemSprite("Cannibalize");
            break;
        case "Charge":
            LoadItemSprite("Charge");
            break;
        case "Depossessor":
            // cantDrop and characterExclusive are both set, so CantDrop and
            // CharacterExclusiveSpecificCharacter return true for any agent or name.
            LoadItemSprite("Depossessor");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 0;
            initCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            cantDrop = true;
            characterExclusive = true;
            break;
        case "Enslave":
            LoadItemSprite("Enslave");
            break;
        case "InvisibleLimitedItem":
            // initCount 0 with a preset threshold of 100. After the switch, maxAmmo and
            // rewardCount both fall back to 0, and the threshold is not derived again.
            LoadItemSprite("InvisibleLimitedItem");
            lowCountThreshold = 100;
            initCount = 0;
            stackable = true;
            break;
        case "Joke":
            LoadItemSprite("Joke");
            lowCountThreshold = 100;
            initCount = 0;
            stackable = true;
            break;
        case "Lunge":
            LoadItemSprite("Lunge");
            break;
        case "Possess":
            LoadItemSprite("Possess");
            lowCountThreshold = 100;
            initCount = 0;
            stackable = true;
            break;
        case "Toss":
            LoadItemSprite("Toss");
            break;
        case "TossItem":
            // No LoadItemSprite call here, so the icon is not set by this case. It deals 14 throw
            // damage over distance 8 and hides its count.
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");
            Categories.Add("NonViolent");
            isWeapon = true;
            specialDamage = true;
            initCount = 1;
            throwDamage = 14;
            throwDistance = 8;
            shadowOffset = 0;
            specialDamage = true;
            noCountText = true;
            break;
        case "TutorialAbility":
            LoadItemSprite("TutorialAbility");
            break;
        case "WerewolfTransform":
            LoadItemSprite("WerewolfTransform");
            lowCountThreshold = 100;
            initCount = 0;
            stackable = true;
            break;
        case "WerewolfLunge":
            LoadItemSprite("WerewolfLunge");
            break;
        case "ZombieSpit":
            LoadItemSprite("ZombieSpit");
            break;
        case "Blueprints":
            // Quest items set only questItem and shadowOffset 2. With no itemType, OperateItem
            // does nothing for them.
            LoadItemSprite("Blueprints");
            questItem = true;
            shadowOffset = 2;
            break;
        case "Briefcase":
            LoadItemSprite("Briefcase");
            questItem = true;
            shadowOffset = 2;
            break;
        case "CircuitBoard":
            LoadItemSprite("CircuitBoard");
            questItem = true;
            shadowOffset = 2;
            break;
        case "Evidence":
            LoadItemSprite("Evidence");
            questItem = true;
            shadowOffset = 2;
            break;
        case "HardDrive":
            LoadItemSprite("HardDrive");
            questItem = true;
            shadowOffset = 2;
            break;
        case "IncriminatingPhoto":
            LoadItemSprite("IncriminatingPhoto");
            questItem = true;
            shadowOffset = 2;
            break;
        case "MacguffinMuffin":
            LoadItemSprite("MacguffinMuffin");
            questItem = true;
            shadowOffset = 2;
            break;
        case "SignedBaseball":
            LoadItemSprite("SignedBaseball");
            questItem = true;
            shadowOffset = 2;
            break;
        case "Tooth":
            LoadItemSprite("Tooth");
            questItem = true;
            shadowOffset = 2;
            break;
        case "Will":
            LoadItemSprite("Will");
            questItem = true;
            shadowOffset = 2;
            break;
        case "BigBomb":
            // The only quest item here that stacks, and it turns canHaveStartingOwner off.
            LoadItemSprite("BigBomb");
            questItem = true;
            shadowOffset = 2;
            stackable = true;
            canHaveStartingOwner = false;
            break;
        case "Note":
            // Readable items share the "Note" icon and differ only in itemValue: 5, 10 and 50.
            // OperateItem has no branch for the "Readable" type.
            LoadItemSprite("Note");
            itemType = "Readable";
            hierarchy = 0;
            itemValue = 5;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 2;
            break;
        case "Newspaper":
            LoadItemSprite("Note");
            itemType = "Readable";
            hierarchy = 0;
            itemValue = 10;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 2;
            break;
        case "Map":
            LoadItemSprite("Note");
            itemType = "Readable";
            hierarchy = 0;
            itemValue = 50;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 2;
            break;
        case "Rag":
            // Typed Junk, a type that OperateItem does not act on.
            LoadItemSprite("Rag");
            itemType = "Junk";
            Categories.Add("Supplies");
            hierarchy = 0;
            itemValue = 5;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 2;
            break;
        case "AmmoProcessor":
            // Combine items go through OperateItem's combine branch, which picks a target or opens
            // the combine view instead of using the item.
            LoadItemSprite("AmmoProcessor");
            itemType = "Combine";
            Categories.Add("Technology");
            Categories.Add("GunAccessory");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            notInLoadoutMachine = true;
            break;
        case "AmmoStealer":
            LoadItemSprite("AmmoStealer");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            Categories.Add("GunAccessory");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "ArmorDurabilityDoubler":
            LoadItemSprite("ArmorDurabilityDoubler");
            itemType = "Combine";
            Categories.Add("Technology");
            hierarchy = 0;
            itemValue = 100;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            break;
        case "AugmentationCanister":
            LoadItemSprite("AugmentationCanister");
            itemType = "Tool";
            Categories.Add("Supplies");
            hierarchy = 0;
            itemValue = 150;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            break;
        case "Blindenizer":
            LoadItemSprite("Blindenizer");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 40;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "BodyVanisher":
            LoadItemSprite("BodyVanisher");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 20;
            initCount = 1;
            rewardCount = 5;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "Boombox":
            LoadItemSprite("Boombox");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            specialDamage = true;
            hierarchy = 0;
            itemValue = 30;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "CardboardBox":
            LoadItemSprite("CardboardBox");
            itemType = "Tool";
            Categories.Add("Supplies");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "CigaretteLighter":
            LoadItemSprite("CigaretteLighter");
            itemType = "Tool";
            Categories.Add("Supplies");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 10;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 3;
            goesInToolbar = true;
            notInLoadoutMachine = true;
            break;
        case "Crowbar":
            // Melee weapons use initCount 100, and after the switch the melee rule sets
            // lowCountThreshold to 25. Crowbar also sets canBeUsedOnDoor.
            LoadItemSprite("Crowbar");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;
            Categories.Add("Supplies");
            Categories.Add("Weapons");
            canBeUsedOnDoor = true;
            isWeapon = true;
            hierarchy = 12;
            itemValue = 40;
            initCount = 100;
            stackable = true;
            meleeDamage = 8;
            throwDamage = 0;
            shadowOffset = 2;
            hitSoundType = "Normal";
            break;
        case "CubeOfLampey":
            LoadItemSprite("CubeOfLampey");
            itemType = "Tool";
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 150;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            cantBeCloned = true;
            notInLoadoutMachine = true;
            break;
        case "DoorDetonator":
            // Door tool in the NonUsableTool category rather than Usable, with rewardCount 2
            // against initCount 1.
            LoadItemSprite("DoorDetonator");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("NonUsableTool");
            canBeUsedOnDoor = true;
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            break;
        case "DrinkMixer":
            LoadItemSprite("DrinkMixer");
            itemType = "Combine";
            Categories.Add("Technology");
            hierarchy = 0;
            itemValue = 100;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            break;
        case "FoodProcessor":
            LoadItemSprite("FoodProcessor");
            itemType = "Combine";
            Categories.Add("Technology");
            hierarchy = 0;
            itemValue = 60;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            notInLoadoutMachine = true;
            break;
        case "FourLeafClover":
            LoadItemSprite("FourLeafClover");
            itemType = "Tool";
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 80;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            notInLoadoutMachine = true;
            break;
        case "FiveLeafClover":
            LoadItemSprite("FiveLeafClover");
            itemType = "Tool";
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 140;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            notInLoadoutMachine = true;
            break;
        case "PortableSellOMatic":
            LoadItemSprite("PortableSellOMatic");
            itemType = "Combine";
            Categories.Add("Technology");
            hierarchy = 0;
            itemValue = 100;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            notInLoadoutMachine = true;
            break;
        case "SixLeafClover":
            LoadItemSprite("SixLeafClover");
            itemType = "Tool";
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 200;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            notInLoadoutMachine = true;
            break;
        case "ForceField":
            // hierarchy and throwDamage are not assigned in this case, so they keep their current
            // values, 0 on a fresh item.
            LoadItemSprite("ForceField");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            itemValue = 50;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "FreeItemVoucher":
            LoadItemSprite("FreeItemVoucher");
            itemType = "Tool";
            Categories.Add("NonUsableTool");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            notInLoadoutMachine = true;
            break;
        case "HiringVoucher":
            LoadItemSprite("HiringVoucher");
            itemType = "Tool";
            Categories.Add("NonUsableTool");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            notInLoadoutMachine = true;
            break;
        case "FriendPhone":
            LoadItemSprite("FriendPhone");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "GrapplingHook":
            // A projectile weapon with the default initCount of 1. maxAmmo becomes 1, 1/4 is 0,
            // and the floor raises lowCountThreshold to 3.
            LoadItemSprite("GrapplingHook");
            itemType = "WeaponProjectile";
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Supplies");
            isWeapon = true;
            hierarchy = 1;
            itemValue = 5;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 2;
            break;
        case "HackingTool":
            LoadItemSprite("HackingTool");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            canBeUsedOnComputer = true;
            hierarchy = 0;
            itemValue = 30;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "Haterator":
            LoadItemSprite("Haterator");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 40;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "HearingBlocker":
            LoadItemSprite("HearingBlocker");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 40;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "HologramItem":
            LoadItemSprite("HologramItem");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 30;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "Hypnotizer":
            LoadItemSprite("Hypnotizer");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 30;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "Hypnotizer2":
            LoadItemSprite("Hypnotizer2");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "IdentifyWand":
            LoadItemSprite("IdentifyWand");
            itemType = "Combine";
            Categories.Add("Technology");
            hierarchy = 0;
            itemValue = 20;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            break;
        case "ItemTeleporter":
            LoadItemSprite("ItemTeleporter");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 0;
            initCount = 1;
            stackable = false;
            goesInToolbar = true;
            shadowOffset = 0;
            // Value 0 and cantDrop set, so CantDrop returns true for it whatever agent is asked
            // about.
            cantDrop = true;
            break;
        case "Jackhammer":
            LoadItemSprite("Jackhammer");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Supplies");
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 15;
            itemValue = 5;
            initCount = 100;
            stackable = true;
            meleeDamage = 10;
            throwDamage = 0;
            break;
        case "Key":
            // Keys and key cards are tied to the level: destroyAtLevelEnd, cantBeCloned and value
            // 0. KeyCard repeats this setup with shadowOffset 3.
            LoadItemSprite("Key");
            itemType = "Tool";
            Categories.Add("NonUsableTool");
            isKey = true;
            hierarchy = 0;
            itemValue = 0;
            stackable = true;
            throwDamage = 0;
            cantBeCloned = true;
            shadowOffset = 1;
            destroyAtLevelEnd = true;
            break;
        case "SkeletonKey":
            // Not flagged isKey; it opens doors through canBeUsedOnDoor instead, and it is not
            // destroyed at level end.
            LoadItemSprite("SkeletonKey");
            itemType = "Tool";
            Categories.Add("NonUsableTool");
            canBeUsedOnDoor = true;
            hierarchy = 0;
            itemValue = 150;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 1;
            notInLoadoutMachine = true;
            break;
        case "KeyCard":
            LoadItemSprite("KeyCard");
            itemType = "Tool";
            Categories.Add("NonUsableTool");
            isKey = true;
            hierarchy = 0;
            itemValue = 0;
            stackable = true;
            throwDamage = 0;
            cantBeCloned = true;
            shadowOffset = 3;
            destroyAtLevelEnd = true;
            break;
        case "KillProfiter":
            LoadItemSprite("KillProfiter");
            itemType = "Tool";
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 70;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            notInLoadoutMachine = true;
            break;
        case "KillProfiterAmmo":
            LoadItemSprite("KillProfiterAmmo");
            itemType = "Tool";
            Categories.Add("Passive");
            Categories.Add("GunAccessory");
            hierarchy = 0;
            itemValue = 70;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            notInLoadoutMachine = true;
            break;
        case "KillProfiterHealth":
            LoadItemSprite("KillProfiterHealth");
            itemType = "Tool";
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 70;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            notInLoadoutMachine = true;
            break;
        case "Laptop":
            LoadItemSprite("Laptop");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            canBeUsedOnComputer = true;
            hierarchy = 0;
            initCount = 1;
            itemValue = 250;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 2;
            goesInToolbar = true;
            break;
        case "Lockpick":
            LoadItemSprite("Lockpick");
            itemType = "Tool";
            Categories.Add("Supplies");
            Categories.Add("NonUsableTool");
            canBeUsedOnDoor = true;
            hierarchy = 0;
            itemValue = 20;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 1;
            break;
        case "MagicLamp":
            LoadItemSprite("MagicLamp");
            itemType = "Tool";
            Categories.Add("Weird");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 100;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 1;
            goesInToolbar = true;
            break;
        case "Matches":
            LoadItemSprite("Matches");
            itemType = "Tool";
            Categories.Add("Supplies");
            hierarchy = 0;
            itemValue = 10;
            initCount = 10;
            stackable = true;
            throwDamage = 0;
            break;
        case "MeleeDurabilityDoubler":
            LoadItemSprite("MeleeDurabilityDoubler");
            itemType = "Combine";
            Categories.Add("Technology");
            Categories.Add("MeleeAccessory");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            break;
        case "MindReaderDevice":
            LoadItemSprite("NoImage");
            itemType = "Tool";
            Categories.Add("Technology");
            hierarchy = 0;
            itemValue = 100;
            stackable = false;
            throwDamage = 0;
            goesInToolbar = true;
            break;
        case "MiniFridge":
            LoadItemSprite("MiniFridge");
            itemType = "Tool";
            Categories.Add("Supplies");
            Categories.Add("Food");
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 50;
            stackable = false;
            throwDamage = 0;
            notInLoadoutMachine = true;
            break;
        case "Necronomicon":
            LoadItemSprite("Necronomicon");
            itemType = "Tool";
            Categories.Add("Weird");
            Categories.Add("Usable");
            itemValue = 40;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "PropertyDeed":
            LoadItemSprite("PropertyDeed");
            itemType = "Tool";
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 150;
            stackable = false;
            throwDamage = 0;
            cantBeCloned = true;
            shadowOffset = 0;
            destroyAtLevelEnd = true;
            break;
        case "QuickEscapeTeleporter":
            LoadItemSprite("QuickEscapeTeleporter");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 20;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 2;
            break;
        case "RemoteControl":
            LoadItemSprite("RemoteControl");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 150;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 1;
            break;
        case "Rope":
            LoadItemSprite("NoImage");
            itemType = "Tool";
            Categories.Add("Supplies");
            hierarchy = 0;
            itemValue = 5;
            stackable = false;
            throwDamage = 0;
            break;
        case "SafeBuster":
            LoadItemSprite("SafeBuster");
            itemType = "Tool";
            Categories.Add("Supplies");
            Categories.Add("NonUsableTool");
            canBeUsedOnSafe = true;
            hierarchy = 0;
            itemValue = 30;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            break;
        case "SafeCombination":
            // Loads the "Note" icon but is a Tool with canBeUsedOnSafe and isSafeCombination, and
            // it is destroyed at level end.
            LoadItemSprite("Note");
            itemType = "Tool";
            Categories.Add("NonUsableTool");
            canBeUsedOnSafe = true;
            isSafeCombination = true;
            hierarchy = 0;
            itemValue = 0;
            initCount = 1;
            rewardCount = 2;
            stackable = true;
            throwDamage = 0;
            cantBeCloned = true;
            shadowOffset = 2;
            destroyAtLevelEnd = true;
            break;
        case "SafeCrackingTool":
            LoadItemSprite("SafeCrackingTool");
            itemType = "Tool";
            Categories.Add("Supplies");
            Categories.Add("NonUsableTool");
            canBeUsedOnSafe = true;
            hierarchy = 0;
            itemValue = 200;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 3;
            notInLoadoutMachine = true;
            break;
        case "Saw":
            LoadItemSprite("NoImage");
            itemType = "Tool";
            Categories.Add("Supplies");
            hierarchy = 0;
            itemValue = 40;
            stackable = false;
            throwDamage = 0;
            break;
        case "Shovel":
            LoadItemSprite("Shovel");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Supplies");
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 14;
            itemValue = 40;
            initCount = 100;
            stackable = true;
            meleeDamage = 8;
            throwDamage = 0;
            shadowOffset = 0;
            hitSoundType = "Normal";
            break;
        case "SlaveHelmetRemote":
            // Loads the "RemoteControl" icon, ends up stackable with hasCharges, and is tied to
            // "Slavemaster" for both dropping and exclusivity.
            LoadItemSprite("RemoteControl");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 0;
            stackable = false;
            throwDamage = 0;
            cantBeCloned = true;
            shadowOffset = 1;
            goesInToolbar = true;
            stackable = true;
            hasCharges = true;
            cantDropSpecificCharacter = "Slavemaster";
            characterExclusiveSpecificCharacter = "Slavemaster";
            notInLoadoutMachine = true;
            break;
        case "SlaveHelmetRemover":
            LoadItemSprite("SlaveHelmetRemover");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 50;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "Teleporter":
            LoadItemSprite("Teleporter");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 15;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 2;
            goesInToolbar = true;
            break;
        case "TimeBomb":
            LoadItemSprite("TimeBomb");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            itemValue = 100;
            initCount = 1;
            rewardCount = 1;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            incendiaryDamage = true;
            goesInToolbar = true;
            break;
        case "Translator":
            LoadItemSprite("Translator");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Passive");
            hierarchy = 0;
            itemValue = 50;
            stackable = false;
            throwDamage = 0;
            shadowOffset = 1;
            notInLoadoutMachine = true;
            break;
        case "VisionDetector":
            LoadItemSprite("NoImage");
            itemType = "Tool";
            Categories.Add("Technology");
            hierarchy = 0;
            itemValue = 5;
            stackable = false;
            throwDamage = 0;
            break;
        case "VoodooDoll":
            LoadItemSprite("VoodooDoll");
            itemType = "Tool";
            Categories.Add("Weird");
            hierarchy = 0;
            itemValue = 5;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 1;
            goesInToolbar = true;
            break;
        case "WallBypasser":
            LoadItemSprite("WallBypasser");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 40;
            initCount = 1;
            rewardCount = 4;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            goesInToolbar = true;
            break;
        case "WarpZoner":
            LoadItemSprite("WarpZoner");
            itemType = "Tool";
            Categories.Add("Technology");
            Categories.Add("Usable");
            hierarchy = 0;
            itemValue = 200;
            initCount = 1;
            rewardCount = 1;
            stackable = false;
            throwDamage = 0;
            cantBeCloned = true;
            shadowOffset = 2;
            goesInToolbar = true;
            break;
        case "WindowCutter":
            LoadItemSprite("WindowCutter");
            itemType = "Tool";
            Categories.Add("Supplies");
            Categories.Add("NonUsableTool");
            canBeUsedOnWindow = true;
            hierarchy = 0;
            itemValue = 30;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 0;
            break;
        case "Wrench":
            LoadItemSprite("Wrench");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Supplies");
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 13;
            itemValue = 40;
            initCount = 100;
            stackable = true;
            meleeDamage = 8;
            throwDamage = 0;
            shadowOffset = 1;
            hitSoundType = "Normal";
            break;
        case "ZombieReanimator":
            LoadItemSprite("NoImage");
            itemType = "Tool";
            Categories.Add("Weird");
            hierarchy = 0;
            itemValue = 5;
            stackable = false;
            throwDamage = 0;
            break;
        case "AccuracyMod":
            // shadowOffset -1 is the only negative offset in the switch.
            LoadItemSprite("AccuracyMod");
            itemType = "Combine";
            Categories.Add("Weapons");
            Categories.Add("GunAccessory");
            hierarchy = 0;
            itemValue = 50;
            stackable = true;
            throwDamage = 0;
            shadowOffset = -1;
            break;
        case "Silencer":
            LoadItemSprite("Silencer");
            itemType = "Combine";
            Categories.Add("Weapons");
            Categories.Add("GunAccessory");
            hierarchy = 0;
            itemValue = 50;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 5;
            break;
        case "BFG":
            // Projectile weapons get a threshold of a quarter of maxAmmo, with a floor of 3. For
            // BFG, 3/4 is 0, so the threshold becomes 3.
            LoadItemSprite("BFG");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonStandardWeapons");
            isWeapon = true;
            hierarchy = 24;
            itemValue = 200;
            initCount = 3;
            initCountAI = 3;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;
            thiefCantSteal = true;	
            shadowOffset = 2;
            gunKnockback = 30;
            break;
        case "FireExtinguisher":
            // Threshold example: maxAmmo 80 gives 80/4 = 20.
            LoadItemSprite("FireExtinguisher");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonViolent");
            Categories.Add("NonStandardWeapons2");
            isWeapon = true;
            rapidFire = true;
            shortRangeProjectile = true; 
            longerRapidFire = true;
            hierarchy = 26;
            itemValue = 50;
            initCount = 80;
            initCountAI = 80;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;
            dontSelectNPC = true;
            shadowOffset = 2;
            gunKnockback = 5;
            doesNoDamage = true;
            break;
        case "Flamethrower":
            LoadItemSprite("Flamethrower");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonStandardWeapons");
            isWeapon = true;
            rapidFire = true;
            shortRangeProjectile = true; 
            longerRapidFire = true;
            hierarchy = 25;
            itemValue = 120;
            initCount = 80;
            initCountAI = 60;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            shadowOffset = 2;
            gunKnockback = 5;
            break;
        case "FreezeRay":
            LoadItemSprite("FreezeRay");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonStandardWeapons");
            isWeapon = true;
            hierarchy = 21;
            itemValue = 100;
            initCount = 10;
            initCountAI = 6;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            shadowOffset = 2;
            gunKnockback = 15;	
            thiefCantSteal = true;
            doesNoDamage = true;
            break;
        case "GhostBlaster":
            LoadItemSprite("GhostBlaster");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonStandardWeapons");
            isWeapon = true;
            rapidFire = true;
            hierarchy = 27;
            itemValue = 120;
            initCount = 200;
            initCountAI = 200;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            shadowOffset = 2;
            doesNoDamage = true;
            break;
        case "GuidedMissileLauncher":
            // Loads "NoImage" and sets no shadowOffset; its 5 shots give a threshold of 5/4 = 1,
            // raised to 3.
            LoadItemSprite("NoImage");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonStandardWeapons");
            isWeapon = true;
            hierarchy = 24;
            itemValue = 180;
            initCount = 5;
            initCountAI = 5;
            stackable = true;
            dontAutomaticallySelect = true;	
            thiefCantSteal = true;	
            throwDamage = 0;
            break;
        case "LeafBlower":
            LoadItemSprite("LeafBlower");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonViolent");
            Categories.Add("NonStandardWeapons2");
            isWeapon = true;
            rapidFire = true;
            hierarchy = 29;
            itemValue = 70;
            initCount = 200;
            initCountAI = 200;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            shadowOffset = 3;
            gunKnockback = 10;
            doesNoDamage = true;
            break;
        case "MachineGun":
            // 40 shots give a threshold of 40/4 = 10.
            LoadItemSprite("MachineGun");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            isWeapon = true;
            rapidFire = true;
            hierarchy = 22;
            itemValue = 100;
            initCount = 40;
            initCountAI = 30;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 2;
            gunKnockback = 15;
            break;
        case "OilContainer":
            LoadItemSprite("OilContainer");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NotRealWeapons");
            isWeapon = true;
            rapidFire = true;
            // Hierarchy 50 places it after every thrown weapon, whose values run from 18 to 40.
            hierarchy = 50;
            itemValue = 100;
            initCount = 50;
            stackable = true;	
            dontAutomaticallySelect = true;	
            dontSelectNPC = true;
            throwDamage = 0;
            shadowOffset = 1;
            break;
        case "Pistol":
            // 30 shots give a threshold of 30/4 = 7 by integer division.
            LoadItemSprite("Pistol");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 20;
            itemValue = 70;
            initCount = 30;
            initCountAI = 18;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 2;
            break;
        case "ResearchGun":
            // initCount is not set, so it keeps 1. It cannot be refilled and is tied to
            // "Scientist" for dropping and exclusivity.
            LoadItemSprite("ResearchGun");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonViolent");
            Categories.Add("NonStandardWeapons2");
            Categories.Add("NotRealWeapons");
            isWeapon = true;
            rapidFire = true;
            hierarchy = 30.5f;
            itemValue = 0;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            shadowOffset = 3;	
            gunKnockback = 0;
            noRefills = true;
            cantDropSpecificCharacter = "Scientist";
            characterExclusiveSpecificCharacter = "Scientist";
            notInLoadoutMachine = true;
            noCountText = true;
            doesNoDamage = true;
            break;
        case "RocketLauncher":
            LoadItemSprite("RocketLauncher");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonStandardWeapons");
            isWeapon = true;
            hierarchy = 23;
            // When gc.challenges contains "RocketLaunchers", the value drops from 140 to 20.
            if (gc.challenges.Contains("RocketLaunchers")) {
                itemValue = 20;
            }
            else {
                itemValue = 140;
            }
            initCount = 8;
            initCountAI = 5;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            thiefCantSteal = true;	
            shadowOffset = 3;
            gunKnockback = 60;
            break;
        case "RocketLauncherInf":
            // Shares the RocketLauncher icon. 10000 shots give a threshold of 2500, and hierarchy
            // 100 sorts it after every other item here.
            LoadItemSprite("RocketLauncher");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 100;
            itemValue = 120;
            initCount = 10000;
            initCountAI = 10000;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            thiefCantSteal = true;	
            shadowOffset = 3;
            doSpill = false;
            break;
        case "Shotgun":
            // 12 shots give a threshold of 12/4 = 3, which already equals the floor.
            LoadItemSprite("Shotgun");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 21;
            itemValue = 70;
            initCount = 12;
            initCountAI = 8;
            stackable = true;
            throwDamage = 0;
            shadowOffset = 3;
            gunKnockback = 60;
            break;
        case "ShrinkRay":
            LoadItemSprite("ShrinkRay");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonStandardWeapons");
            isWeapon = true;
            hierarchy = 20;
            itemValue = 100;
            initCount = 8;
            initCountAI = 6;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            thiefCantSteal = true;		
            shadowOffset = 2;
            gunKnockback = 15;
            doesNoDamage = true;
            break;
        case "SniperRifle":
            LoadItemSprite("SniperRifle");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 23;
            itemValue = 80;
            initCount = 10;
            initCountAI = 10;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            thiefCantSteal = true;	
            shadowOffset = 3;
            break;
        case "Taser":
            // Starts with 1 charge and rechargeAmount 10, so the pickup text shows no count. It is
            // tied to "Slavemaster".
            LoadItemSprite("Taser");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonViolent");
            isWeapon = true;
            hierarchy = 20;
            itemValue = 70;
            initCount = 1;
            initCountAI = 1;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            dontSelectNPC = true;	
            shadowOffset = 2;
            rechargeAmount = 10;
            noRefills = true;
            cantDropSpecificCharacter = "Slavemaster";
            characterExclusiveSpecificCharacter = "Slavemaster";
            notInLoadoutMachine = true;
            doesNoDamage = true;
            break;
        case "TranquilizerGun":
            LoadItemSprite("TranquilizerGun");
            itemType = "WeaponProjectile";	
            weaponCode = weaponType.WeaponProjectile;
            Categories.Add("Weapons");
            Categories.Add("NonViolent");
            Categories.Add("NonStandardWeapons2");
            isWeapon = true;
            hierarchy = 20;
            itemValue = 100;
            initCount = 8;
            initCountAI = 10;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            thiefCantSteal = true;	
            shadowOffset = 2;
            doesNoDamage = true;
            break;
        case "WaterPistol":
            // weaponCode says projectile, but isWeapon is false and itemType is Combine, so
            // OperateItem sends it to the combine branch. The threshold rule matches it by name:
            // 5/4 = 1, raised to 3.
            LoadItemSprite("WaterPistol");
            weaponCode = weaponType.WeaponProjectile;
            itemType = "Combine";
            Categories.Add("Weapons");
            Categories.Add("NonStandardWeapons2");
            isWeapon = false;
            hierarchy = 30;
            itemValue = 100;
            initCount = 0;
            maxAmmo = 5;
            initCountAI = 5;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            shadowOffset = 2;
            weaponToBeLoaded = true;
            cantBeCloned = true;
            noRefills = true;
            notInLoadoutMachine = true;
            doesNoDamage = true;
            break;
        case "Axe":
            LoadItemSprite("Axe");
            // Axe and Sword both hit for 11 and use the "Cut" sound type, with hierarchy 6 and 8.
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 6;
            itemValue = 70;
            initCount = 100;
            stackable = true;
            meleeDamage = 11;
            throwDamage = 0;
            shadowOffset = 0;
            hitSoundType = "Cut";
            break;
        case "BaseballBat":
            LoadItemSprite("BaseballBat");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 5;
            itemValue = 50;
            initCount = 100;
            stackable = true;
            meleeDamage = 8;
            throwDamage = 0;
            shadowOffset = 0;
            hitSoundType = "Normal";
            break;
        case "Blowtorch":
            LoadItemSprite("NoImage");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;		
            Categories.Add("Supplies");
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 2;
            itemValue = 5;
            initCount = 100;
            stackable = true;
            meleeDamage = 10;
            throwDamage = 0;
            break;
        case "Chainsaw":
            LoadItemSprite("Chainsaw");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            Categories.Add("Supplies");
            isWeapon = true;
            hierarchy = 10;
            itemValue = 100;
            initCount = 100;
            stackable = true;
            meleeDamage = 15;
            throwDamage = 0;
            shadowOffset = 4;
            hitSoundType = "Cut";
            break;
        case "ChloroformHankie":
            // The preset threshold of 100 and initCount 0 keep it out of the melee rule, so
            // maxAmmo and rewardCount become 0. It stacks, unlike StealingGlove.
            LoadItemSprite("ChloroformHankie");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 0;
            itemValue = 100;
            meleeDamage = 5;
            throwDamage = 0;
            shadowOffset = 0;
            nonLethal = true;
            specialMeleeTexture = true;
            hitSoundType = "Normal";
            meleeNoHit = true;
            lowCountThreshold = 100;
            initCount = 0;
            stackable = true;
            break;
        case "Duster":
            LoadItemSprite("Duster");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 11;
            itemValue = 80;
            initCount = 100;
            stackable = true;
            meleeDamage = 15;
            throwDamage = 0;
            shadowOffset = 0;
            hitSoundType = "Normal";
            break;
        case "Fist":
            // Not stackable, count hidden, and it keeps the default initCount of 1.
            LoadItemSprite("Fist");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 1;
            itemValue = 0;
            stackable = false;
            meleeDamage = 5;
            throwDamage = 0;
            hitSoundType = "Normal";
            noCountText = true;
            break;
        case "Handcuffs":
            // Loads only an icon; itemType stays null.
            LoadItemSprite("Handcuffs");
            break;
        case "Knife":
            LoadItemSprite("Knife");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 7;
            itemValue = 30;
            initCount = 100;
            stackable = true;
            meleeDamage = 8;
            throwDamage = 0;
            shadowOffset = 2;
            hitSoundType = "Cut";
            break;
        case "KnockerMelee":
            // Melee entry with meleeDamage 0, loading "NoImage".
            LoadItemSprite("NoImage");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 4;
            itemValue = 5;
            stackable = true;
            meleeDamage = 0;
            throwDamage = 0;
            break;
        case "PoliceBaton":
            LoadItemSprite("PoliceBaton");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 24;
            itemValue = 30;
            initCount = 100;
            stackable = true;
            meleeDamage = 8;
            throwDamage = 0;
            shadowOffset = 1;
            hitSoundType = "Normal";
            break;
        case "PowerDrill":
            LoadItemSprite("PowerDrill");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            Categories.Add("Supplies");
            isWeapon = true;
            hierarchy = 10;
            itemValue = 100;
            initCount = 100;
            stackable = true;
            meleeDamage = 15;
            throwDamage = 0;
            shadowOffset = 4;
            break;
        case "Sledgehammer":
            LoadItemSprite("Sledgehammer");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 11;
            itemValue = 80;
            initCount = 100;
            stackable = true;
            meleeDamage = 15;
            throwDamage = 0;
            shadowOffset = 0;
            hitSoundType = "Normal";
            break;
        case "StealingGlove":
            // stackable is not assigned here, so it stays false on a fresh item, unlike most melee
            // weapons.
            LoadItemSprite("StealingGlove");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 0;
            itemValue = 100;
            initCount = 100;
            meleeDamage = 5;
            throwDamage = 0;
            shadowOffset = 0;
            nonLethal = true;
            specialMeleeTexture = true;
            hitSoundType = "Normal";
            meleeNoHit = true;
            break;
        case "Sword":
            LoadItemSprite("Sword");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 8;
            itemValue = 60;
            initCount = 100;
            stackable = true;
            meleeDamage = 11;
            throwDamage = 0;
            shadowOffset = 0;
            hitSoundType = "Cut";
            break;
        case "FlamingSword":
            // Loads the "Sword" icon but hits for 15, and shares hierarchy 9 with PlasmaSword.
            LoadItemSprite("Sword");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 9;
            itemValue = 100;
            initCount = 100;
            stackable = true;
            meleeDamage = 15;
            throwDamage = 0;
            shadowOffset = 0;
            hitSoundType = "Cut";
            break;
        case "PlasmaSword":
            LoadItemSprite("PlasmaSword");
            itemType = "WeaponMelee";
            weaponCode = weaponType.WeaponMelee;			
            Categories.Add("Weapons");
            isWeapon = true;
            hierarchy = 9;
            itemValue = 60;
            initCount = 100;
            stackable = true;
            meleeDamage = 13;
            throwDamage = 0;
            shadowOffset = 0;
            hitSoundType = "Cut";
            break;
        case "BananaPeel":
            // Thrown weapons get a threshold of 5 after the switch unless a case presets one.
            // BananaPeel deals 0 throw damage and sets otherDamage to 5.
            LoadItemSprite("BananaPeel");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");
            Categories.Add("NonViolent");
            isWeapon = true;
            hierarchy = 36;
            itemValue = 5;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            throwDistance = 4;
            specialDamage = true;
            otherDamage = 5;
            noSoundOnAgentHit = true;
            dontAutomaticallySelect = true;
            shadowOffset = 1;	
            break;
        case "BearTrap":
            // Trap with touchDamage 15 that applies Slow.
            LoadItemSprite("BearTrap");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");			
            isWeapon = true;	
            hierarchy = 35;
            itemValue = 20;
            initCount = 3;
            rewardCount = 5;
            stackable = true;
            throwDamage = 0;
            throwDistance = 4;
            touchDamage = 15;
            noSoundOnAgentHit = true;
            specialDamage = true;
            statusEffect = "Slow";
            dontAutomaticallySelect = true;	
            thiefCantSteal = true;	
            shadowOffset = 4;	
            break;
        case "BearTrapPark":
            // Park variant: value 30 and initCount 1, with dontFlash and noShadow set, and without
            // thiefCantSteal.
            LoadItemSprite("BearTrapPark");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");			
            isWeapon = true;	
            hierarchy = 35;
            itemValue = 30;
            initCount = 1;
            rewardCount = 5;
            stackable = true;
            throwDamage = 0;
            throwDistance = 4;
            touchDamage = 15;
            noSoundOnAgentHit = true;
            specialDamage = true;
            statusEffect = "Slow";
            dontAutomaticallySelect = true;	
            shadowOffset = 4;	
            dontFlash = true;
            noShadow = true;
            break;
        case "DartPoison":
            // Loads the "WaterPistol" icon and sets no shadowOffset.
            LoadItemSprite("WaterPistol");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");			
            isWeapon = true;	
            hierarchy = 38;
            itemValue = 20;
            initCount = 1;
            stackable = true;
            throwDamage = 0;
            break;
        case "Grenade":
            // The grenades share throwDistance 6, incendiaryDamage, and a starting count of 2.
            LoadItemSprite("Grenade");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");		
            isWeapon = true;	
            hierarchy = 31;
            itemValue = 20;
            initCount = 2;
            rewardCount = 3;
            stackable = true;
            incendiaryDamage = true;
            throwDamage = 0;
            throwDistance = 6;
            dontAutomaticallySelect = true;	
            shadowOffset = 2;	
            break;
        case "GrenadeEMP":
            LoadItemSprite("GrenadeEMP");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");		
            Categories.Add("NonViolent");		
            isWeapon = true;	
            hierarchy = 32;
            itemValue = 20;
            initCount = 2;
            rewardCount = 3;
            stackable = true;
            incendiaryDamage = true;
            throwDamage = 0;
            throwDistance = 6;
            dontAutomaticallySelect = true;	
            shadowOffset = 2;	
            break;
        case "GrenadeKnocker":
            LoadItemSprite("GrenadeKnocker");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");		
            Categories.Add("NonViolent");		
            isWeapon = true;	
            hierarchy = 28;
            itemValue = 20;
            initCount = 2;
            rewardCount = 6;
            stackable = true;
            incendiaryDamage = true;
            throwDamage = 0;
            throwDistance = 6;
            dontAutomaticallySelect = true;	
            shadowOffset = 2;	
            break;
        case "GrenadeDizzy":
            LoadItemSprite("GrenadeDizzy");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");		
            Categories.Add("NonViolent");		
            isWeapon = true;
            hierarchy = 28;
            itemValue = 20;
            initCount = 2;
            rewardCount = 6;
            stackable = true;
            incendiaryDamage = true;
            throwDamage = 0;
            throwDistance = 6;
            dontAutomaticallySelect = true;	
            shadowOffset = 2;	
            break;
        case "LandMine":
            LoadItemSprite("LandMine");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");		
            isWeapon = true;	
            hierarchy = 35;
            itemValue = 30;
            initCount = 2;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            throwDistance = 4;
            incendiaryDamage = true;
            dontAutomaticallySelect = true;	
            thiefCantSteal = true;	
            shadowOffset = 4;	
            reactOnTouch = true;
            specialDamage = true;
            break;
        case "MolotovCocktail":
            LoadItemSprite("NoImage");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");		
            isWeapon = true;	
            hierarchy = 19;
            itemValue = 30;
            initCount = 1;
            rewardCount = 5;
            stackable = true;
            dontAutomaticallySelect = true;	
            thiefCantSteal = true;	
            throwDamage = 0;
            throwDistance = 6;
            break;
        case "ParalyzerTrap":
            LoadItemSprite("ParalyzerTrap");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");		
            Categories.Add("NonViolent");		
            isWeapon = true;	
            hierarchy = 35;
            itemValue = 20;
            initCount = 3;
            rewardCount = 5;
            stackable = true;
            throwDamage = 0;
            throwDistance = 4;
            touchDamage = 0;
            noSoundOnAgentHit = true;
            specialDamage = true;
            statusEffect = "Paralyzed";
            dontAutomaticallySelect = true;	
            shadowOffset = 4;	
            break;
        case "Rock":
            LoadItemSprite("Rock");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");		
            Categories.Add("NonViolent");		
            isWeapon = true;
            hierarchy = 40;
            itemValue = 5;
            initCount = 1;
            rewardCount = 10;
            stackable = true;
            // Rock deals no throw damage when gc.levelType is "Tutorial", and 5 otherwise.
            if (gc.levelType == "Tutorial") {
                throwDamage = 0;
            }
            else {
                throwDamage = 5;
            }
            throwDistance = 8;
            throwExtraDist = true;
            dontAutomaticallySelect = true;
            specialDamage = true;
            shadowOffset = 4;
            break;
        case "Shuriken":
            // The only thrown item here with both nonzero throwDamage (10) and a large stack:
            // initCount 10 and rewardCount 20.
            LoadItemSprite("Shuriken");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");		
            isWeapon = true;	
            hierarchy = 18;
            itemValue = 5;
            initCount = 10;
            rewardCount = 20;
            stackable = true;
            throwDamage = 10;
            throwDistance = 8;
            throwExtraDist = true;
            noSoundOnAgentHit = true;
            dontAutomaticallySelect = true;	
            specialDamage = true;
            shadowOffset = 4;	
            break;
        case "StickyMine":
            LoadItemSprite("NoImage");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");		
            isWeapon = true;	
            hierarchy = 33;
            itemValue = 50;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            incendiaryDamage = true;
            dontAutomaticallySelect = true;	
            throwDamage = 0;
            throwDistance = 4;
            break;
        case "TripMine":
            LoadItemSprite("NoImage");
            itemType = "WeaponThrown";
            weaponCode = weaponType.WeaponThrown;
            Categories.Add("Weapons");		
            isWeapon = true;	
            hierarchy = 34;
            itemValue = 50;
            initCount = 1;
            rewardCount = 3;
            stackable = true;
            throwDamage = 0;
            dontAutomaticallySelect = true;	
            shadowOffset = 5;
            throwDistance = 4;
            break;
	
        // Unknown names fall through to here with no icon loaded; only the derivations below
        // change their fields.
        default:
            break;
        }
        

        // Runs after every case, including default. A case that set maxAmmo, so far only
        // WaterPistol, keeps its value.
        if (maxAmmo == 0) {
            maxAmmo = initCount;
        }
        // For example, Pistol never sets rewardCount, so it ends at its initCount of 30.
        if (rewardCount == 0) {
            rewardCount = initCount;
        }
        // These are separate if statements, so a later match overwrites an earlier one, and the
        // armor check comes last. Types that none of them match, such as Tool or Food, keep a
        // threshold of 0. Because the value is nonzero after the first run, a repeated
        // SetupDetails does not derive it again.
        if (lowCountThreshold == 0) {
            if (itemType == "WeaponProjectile" || invItemName == "WaterPistol") {
                // Integer division, so maxAmmo 30 gives 7 and maxAmmo 10 gives 2, which is then
                // raised to 3.
                lowCountThreshold = maxAmmo / 4;
                if (lowCountThreshold < 3) {
                    lowCountThreshold = 3;
                }
            }
            if (itemType == "WeaponMelee") {
                lowCountThreshold = 25;
            }
            if (itemType == "WeaponThrown") {
                lowCountThreshold = 5;
            }
            // Both body armor and head pieces get 25, whatever their starting count.
            if (isArmor == true || isArmorHead == true) {
                lowCountThreshold = 25;
            }
        }
    }
    /// <summary>
    /// Handles a player activating the item. The flags are checked in a fixed order: weapon, body
    /// armor, head armor, then itemType. A thrown weapon therefore equips like any other weapon,
    /// and WaterPistol, which is not flagged as a weapon, reaches the combine branch.
    /// </summary>
    public void OperateItem() {
        if (agent != null) {
            // If this item is the one currently shown as thrown in the GUI, that display is hidden
            // before anything else happens.
            if (agent.mainGUI.invInterface.thrownItem == this) {
                agent.mainGUI.invInterface.HideThrownItem();
            }
            // While the agent is hoisting, the action stops here. The thrown-item display has
            // already been hidden at this point.
            if (agent.isHoisting == true) {
                return;
            }
        }
        // Equipped state decides the direction: an unequipped item is equipped and replaces the
        // current one, while an equipped one is removed. The same pattern repeats for body and
        // head armor.
        if (isWeapon == true) {
            if (equipped == false) {
                database.EquipWeapon (this);
            }
            else {
                database.UnequipWeapon ();
            }
        }
        else if (isArmor == true) {
            if (equipped == false) {
                database.EquipArmor (this);
            }
            else {
                database.UnequipArmor ();
            }
        }
        else if (isArmorHead == true) {
            if (equipped == false) {
                database.EquipArmorHead (this);
            }
            else {
                database.UnequipArmorHead ();
            }
        }
        else if (itemType == "Consumable" || itemType == "Tool" || itemType == "Food") {
            UseItem ();
        } 
        else if (itemType == "Combine") {
            // Keyboard players pick a target through ShowTarget. Other controllers first get the
            // inventory opened if needed, then combine from this item's slot.
            if (agent.controllerType == "Keyboard") {
                invInterface.ShowTarget (this);
            } else {
                if (agent.mainGUI.openedInventory == false) {
                    agent.mainGUI.ShowInventory ();
                }
                invInterface.CombineItem (this, slotNum);
            }
        }
    }
    /// <summary>
    /// Applies this item's single statusEffect to affectedAgent, crediting damagerAgent.
    /// </summary>
    public void addStatusEffect(Agent affectedAgent, Agent damagerAgent) {
        affectedAgent.statusEffects.AddStatusEffect(statusEffect, damagerAgent);
    }
    /// <summary>
    /// Convenience overload that applies the contents effects with no damaging agent.
    /// </summary>
    public void addStatusEffectFromContents(Agent affectedAgent){
        addStatusEffectFromContents (affectedAgent, null);
    }
    /// <summary>
    /// Applies every entry in contents in list order, so a Cocktail or Syringe with one entry adds
    /// one effect. An empty list adds none.
    /// </summary>
    public void addStatusEffectFromContents(Agent affectedAgent, Agent damagerAgent){
        foreach (string s in contents) {
            // damagerAgent is passed for both agent parameters of AddStatusEffectSpecial.
            affectedAgent.statusEffects.AddStatusEffectSpecial (s,damagerAgent,damagerAgent);
        }
    }
    /// <summary>
    /// Delegates to ItemFunctions with the item's own agent as the user.
    /// </summary>
    public void UseItem() {
        itemFunctions.UseItem (this, agent);
    }
    /// <summary>
    /// Builds the pickup message from the display name plus whatever AddSyringeText returns for
    /// this item, then spawns it as "ItemPickup" status text over the agent.
    /// </summary>
    public void ShowPickingUpText(Agent myAgent) {
        string text = invItemRealName;
        text +=	myAgent.mainGUI.invInterface.AddSyringeText(this,true);
        // The count is added for stacks above 1, for any gun or melee weapon even at 1, and for
        // Money. For example, 30 Pistol rounds produce the name followed by " (30)".
        if (invItemCount > 1 || itemType == "WeaponProjectile" || itemType == "WeaponMelee" || invItemName == "Money") {
            // Recharging items, such as the Taser, never show the bracketed count.
            if (rechargeAmount == 0) {
                text += " (" + invItemCount + ")";
            }
        }
        myAgent.gc.spawnerMain.SpawnStatusText(myAgent, "ItemPickup", text);
    }
    /// <summary>
    /// Delegates to ItemFunctions using the item's own agent field as the user.
    /// </summary>
    public bool TargetObject(PlayfieldObject otherObject, string combineType) {
        return itemFunctions.TargetObject (this, agent, otherObject, combineType);
    }
    /// <summary>
    /// Delegates to ItemFunctions with the agent passed in rather than the agent field. The slotNum
    /// parameter hides the field of the same name.
    /// </summary>
    public bool CombineItems(InvItem otherItem, int slotNum, string combineType, Agent myAgent) {
        return itemFunctions.CombineItems (this, myAgent, otherItem, slotNum, combineType);
    }
    /// <summary>
    /// Returns false when any agent that shares this item's startingChunk and ownerID is "Aligned"
    /// with myAgent, and true otherwise, including when no agent matches. Unlike StealFromInnocent,
    /// zero values are not excluded, so an item with both fields at 0 is compared with every agent
    /// whose own fields are 0.
    /// </summary>
    public bool CanSteal(Agent myAgent) {
        gc = GameController.gameController;
        gr = gc.gameResources;
        for (int i = 0; i < gc.agentList.Count; i++) {
            Agent otherAgent = gc.agentList [i];
            // An agent counts as an owner only when both fields match.
            if (otherAgent.startingChunk == startingChunk && otherAgent.ownerID == ownerID) {
                string agentRel = myAgent.relationships.GetRel (otherAgent);
                if (agentRel == "Aligned") {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Name-based check. It returns true when the item is flagged cantDrop, when agentName equals
    /// cantDropSpecificCharacter, or when a "Custom" agent holds it as a starting item and a
    /// specific character is set. For example, Taser gives true for "Slavemaster" and false for
    /// other names unless the Custom rule applies.
    /// </summary>
    public bool CantDrop(string agentName) {
        if (cantDrop || cantDropSpecificCharacter == agentName || (agentName == "Custom" && startingItem == true && cantDropSpecificCharacter != string.Empty && cantDropSpecificCharacter != null)) {
            return true;
        } 
        return false;
    }
    /// <summary>
    /// Agent-based version of the same rule. The global cantDrop flag still applies to any agent,
    /// but the character-specific part is skipped while the agent is possessing. A null agent is
    /// checked against cantDrop alone.
    /// </summary>
    public bool CantDrop(Agent myAgent) {
        if (cantDrop) {
            return true;
        }
        if (myAgent != null) {
            if (cantDropSpecificCharacter == myAgent.agentName || 
                (myAgent.agentName == "Custom" && startingItem == true && cantDropSpecificCharacter != string.Empty
                && cantDropSpecificCharacter != null)) {
                // A possessing agent is not bound by the character rule, so that agent can drop
                // the item.
                if (myAgent.possessing == false) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Name-based exclusivity. It returns true for any characterExclusive item, for a name that
    /// equals characterExclusiveSpecificCharacter, or for a "Custom" agent holding the item as a
    /// starting item while a specific character is set. For example, ResearchGun gives true for
    /// "Scientist".
    /// </summary>
    public bool CharacterExclusiveSpecificCharacter(string agentName) {
        if (characterExclusive) {
            return true;
        }
        if (characterExclusiveSpecificCharacter == agentName 
            || (agentName == "Custom" && startingItem == true && startingItem && characterExclusiveSpecificCharacter != string.Empty && characterExclusiveSpecificCharacter != null)) {
            return true;
        } 
        return false;
    }
    /// <summary>
    /// Agent-based exclusivity. The characterExclusive flag applies to any agent, and the
    /// character-specific part is ignored while the agent is possessing. A null agent is checked
    /// against the flag alone.
    /// </summary>
    public bool CharacterExclusiveSpecificCharacter(Agent myAgent) {
        if (characterExclusive) {
            return true;
        }
        if (myAgent != null) {
            if (characterExclusiveSpecificCharacter == myAgent.agentName || 
                (myAgent.agentName == "Custom" && startingItem == true && characterExclusiveSpecificCharacter != string.Empty
                && characterExclusiveSpecificCharacter != null)) {
                if (myAgent.possessing == false) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Only relevant when the item's holder has the "TheLaw" trait; otherwise it returns false. It
    /// expects the agent field to be set. With the trait, it returns true if any original owner is
    /// innocent toward agentGettingPoints, false if owners exist but none is innocent, and true if
    /// no owner is found.
    /// </summary>
    public bool StealFromInnocent(Agent agentGettingPoints) {
        if (agent.statusEffects.hasTrait ("TheLaw")) {
            gc = GameController.gameController;
            gr = gc.gameResources;
            bool foundInnocent = false;
            for (int i = 0; i < gc.agentList.Count; i++) {
                Agent otherAgent = gc.agentList [i];
                // Unlike CanSteal, a startingChunk or ownerID of 0 is treated as having no owner,
                // so such items never count an agent as an owner here.
                if (otherAgent.startingChunk == startingChunk && startingChunk != 0 && otherAgent.ownerID == ownerID && ownerID != 0) {
                    foundInnocent = true;
                    // The first innocent owner decides the result, and the remaining agents are
                    // not checked.
                    if (otherAgent.statusEffects.IsInnocent (agentGettingPoints)) {
                        return true;
                    }
                }
            }
            // Owners were found, but none of them was innocent toward the agent.
            if (foundInnocent) {
                return false;
            } 
            // No matching owner exists, including items with a zero startingChunk or ownerID, so
            // the method returns true.
            return true;
        }
        return false;
    }
        
}
