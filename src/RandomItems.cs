/*
 * Fills the RandomSelection component on the scene object "ScriptObject" with named lists of
 * string entries, each entry paired with a number. fillItems opens each list with CreateRandomList
 * and then adds its entries with CreateRandomElement. The lists link by name into a tree: a parent
 * such as "Health" holds the entries "Health1" to "Health3", which are the names of lists built
 * further down, and those lists hold item or status-effect names. All of this state lives on the
 * component, and the class keeps no fields of its own.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no fields and no lasting state. Each call to fillItems looks up the component again and
/// writes straight into it.
/// </summary>
public class RandomItems {
    /// <summary>
    /// Does nothing, so creating the object costs nothing and needs no scene. The scene lookup
    /// waits until fillItems runs.
    /// </summary>
    public RandomItems(){
    }

    /// <summary>
    /// Needs an active GameObject named "ScriptObject" that carries a RandomSelection. Parent lists
    /// are often opened before the child lists their entries name, for example "MoneyTier" before
    /// "MoneyTier1". So the entry strings are only names here; this method never checks them
    /// against lists that already exist.
    /// </summary>
    public void fillItems(){
        // Holds only the list most recently returned by CreateRandomList. Every
        // CreateRandomElement call that follows goes into that list until the next
        // CreateRandomList replaces it. If you move an element call above its list's creation
        // line, it lands in the previous list.
        RandomList Ran;
        // GameObject.Find searches only active objects and returns null when it finds none. If the
        // object is missing, inactive or has no RandomSelection, the chained GetComponent or the
        // first CreateRandomList call fails before any list is built.
        RandomSelection RandomItems = GameObject.Find("ScriptObject").GetComponent<RandomSelection>();
        // Every item list passes "Items" and "Item" as its second and third arguments. Only the
        // three contents lists near the end pass "StatusEffects" and "StatusEffect" instead.
        Ran = RandomItems.CreateRandomList("MoneyTier","Items","Item");
        // The tier entries take their numbers from the component's tier1Standard, tier2Standard
        // and tier3Standard fields, not from literals. Editing those fields shifts the balance of
        // every parent list built this way, from MoneyTier and ItemAny through Weird.
        RandomItems.CreateRandomElement(Ran,"MoneyTier1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"MoneyTier2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"MoneyTier3",RandomItems.tier3Standard);

        // The three numbers are 14, 2 and 1, for a total of 17. MoneyAmt1 therefore holds 14 of
        // the 17, fourteen times MoneyAmt3. No list in this method is named "MoneyAmt" anything,
        // so these entries are leaf names.
        Ran = RandomItems.CreateRandomList("MoneyTier1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"MoneyAmt1",14);
        RandomItems.CreateRandomElement(Ran,"MoneyAmt2",2);
        RandomItems.CreateRandomElement(Ran,"MoneyAmt3",1);

        // This list has the same shape as MoneyTier1 but is shifted up by one amount: MoneyAmt2, 3
        // and 4 with 14, 4 and 2, for a total of 20. No entry in this method uses the name
        // "MoneyTier11".
        Ran = RandomItems.CreateRandomList("MoneyTier11","Items","Item");
        RandomItems.CreateRandomElement(Ran,"MoneyAmt2",14);
        RandomItems.CreateRandomElement(Ran,"MoneyAmt3",4);
        RandomItems.CreateRandomElement(Ran,"MoneyAmt4",2);

        // The numbers are nearly flat at 3, 3 and 2, for a total of 8. MoneyAmt2 and MoneyAmt3
        // tie, and each has 3 of the 8.
        Ran = RandomItems.CreateRandomList("MoneyTier2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"MoneyAmt2",3);
        RandomItems.CreateRandomElement(Ran,"MoneyAmt3",3);
        RandomItems.CreateRandomElement(Ran,"MoneyAmt4",2);

        // This list has only two entries, 4 and 2. MoneyAmt4 has twice the number of MoneyAmt5,
        // which appears in no other list.
        Ran = RandomItems.CreateRandomList("MoneyTier3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"MoneyAmt4",4);
        RandomItems.CreateRandomElement(Ran,"MoneyAmt5",2);

        // This is the item counterpart of MoneyTier. Its three entries are the names of the
        // ItemTier lists built just below, and their numbers come from the component's tier
        // fields.
        Ran = RandomItems.CreateRandomList("ItemAny","Items","Item");
        RandomItems.CreateRandomElement(Ran,"ItemTier1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"ItemTier2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"ItemTier3",RandomItems.tier3Standard);
        
        // This list mixes entry kinds. Health1 and Supplies1 are names of lists built later, while
        // Rock is a leaf that also appears in Junk. The numbers 9, 3 and 3 total 15, so Health1
        // has three times the number of either other entry.
        Ran = RandomItems.CreateRandomList("ItemTier1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Health1",9);
        RandomItems.CreateRandomElement(Ran,"Supplies1",3);
        RandomItems.CreateRandomElement(Ran,"Rock",3);

        // All five entries carry 3. WeaponMod has no tier digit and names the same list that
        // ItemTier3 also uses. The other four entries point to the tier-2 list of their category.
        Ran = RandomItems.CreateRandomList("ItemTier2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Health2",3);
        RandomItems.CreateRandomElement(Ran,"Weapon2",3);
        RandomItems.CreateRandomElement(Ran,"Armor2",3);
        RandomItems.CreateRandomElement(Ran,"Supplies2",3);
        RandomItems.CreateRandomElement(Ran,"WeaponMod",3);

        // This list mirrors ItemTier2 one tier up, with WeaponMod again unnumbered. Supplies3 in
        // turn reaches Sex3 and Weird3, so this path can lead three list levels deep.
        Ran = RandomItems.CreateRandomList("ItemTier3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Health3",3);
        RandomItems.CreateRandomElement(Ran,"Weapon3",3);
        RandomItems.CreateRandomElement(Ran,"Armor3",3);
        RandomItems.CreateRandomElement(Ran,"Supplies3",3);
        RandomItems.CreateRandomElement(Ran,"WeaponMod",3);
        

        // This is the first of the per-category parents. Each one repeats the same three tier
        // fields for its own Category1 to Category3 children, so the tiers stay in the same
        // proportion within every category.
        Ran = RandomItems.CreateRandomList("Health","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Health1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Health2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Health3",RandomItems.tier3Standard);

        // Health1 holds Food1, Drugs1 and Alcohol1 and has no Medical1 entry. Health2 and Health3
        // each add their Medical list as a fourth entry, all entries at 3.
        Ran = RandomItems.CreateRandomList("Health1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Food1",3);
        RandomItems.CreateRandomElement(Ran,"Drugs1",3);
        RandomItems.CreateRandomElement(Ran,"Alcohol1",3);

        // Four equal entries at 3 each, so each one has a quarter of the list's total.
        Ran = RandomItems.CreateRandomList("Health2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Food2",3);
        RandomItems.CreateRandomElement(Ran,"Medical2",3);
        RandomItems.CreateRandomElement(Ran,"Drugs2",3);
        RandomItems.CreateRandomElement(Ran,"Alcohol2",3);

        // Same four categories as Health2, one tier higher. Food3 holds only BaconCheeseburger,
        // which Food2 also lists.
        Ran = RandomItems.CreateRandomList("Health3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Food3",3);
        RandomItems.CreateRandomElement(Ran,"Medical3",3);
        RandomItems.CreateRandomElement(Ran,"Drugs3",3);
        RandomItems.CreateRandomElement(Ran,"Alcohol3",3);


        // This is the weapon parent. Weapon2 and Weapon3 are also entries in ItemTier2 and
        // ItemTier3, so those lists reach the same children through either path.
        Ran = RandomItems.CreateRandomList("Weapon","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Weapon1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Weapon2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Weapon3",RandomItems.tier3Standard);

        // Each weapon tier splits evenly into Gun, Melee and OneUseWeapon lists of the same tier,
        // all at 3.
        Ran = RandomItems.CreateRandomList("Weapon1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Gun1",3);
        RandomItems.CreateRandomElement(Ran,"Melee1",3);
        RandomItems.CreateRandomElement(Ran,"OneUseWeapon1",3);

        // Same three-way split at tier 2. Each entry names a list built in the Gun, Melee and
        // OneUseWeapon sections below.
        Ran = RandomItems.CreateRandomList("Weapon2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Gun2",3);
        RandomItems.CreateRandomElement(Ran,"Melee2",3);
        RandomItems.CreateRandomElement(Ran,"OneUseWeapon2",3);

        // Same three-way split at tier 3.
        Ran = RandomItems.CreateRandomList("Weapon3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Gun3",3);
        RandomItems.CreateRandomElement(Ran,"Melee3",3);
        RandomItems.CreateRandomElement(Ran,"OneUseWeapon3",3);

        // This is the armor parent. Its children hold plain item names, not further lists.
        Ran = RandomItems.CreateRandomList("Armor","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Armor1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Armor2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Armor3",RandomItems.tier3Standard);

        // A single entry, so its number has nothing to be compared with inside this list. CodPiece
        // is also the only entry of Sex2 and Sex3.
        Ran = RandomItems.CreateRandomList("Armor1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"CodPiece",3);

        // Two entries, each at 3. BraceletStrength and HardHat also appear in DefaultChallenge.
        Ran = RandomItems.CreateRandomList("Armor2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"BraceletStrength",3);
        RandomItems.CreateRandomElement(Ran,"HardHat",3);

        // A single entry. BulletproofVest is also the only entry of ArmorReward, where it carries
        // 9.
        Ran = RandomItems.CreateRandomList("Armor3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"BulletproofVest",3);

        // This is the supplies parent. Supplies1 to Supplies3 are also entries in ItemTier1 to
        // ItemTier3.
        Ran = RandomItems.CreateRandomList("Supplies","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Supplies1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Supplies2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Supplies3",RandomItems.tier3Standard);

        // Six entries, all at 3. Five of them name tier-1 category lists, and Junk names the
        // untiered list built further down.
        Ran = RandomItems.CreateRandomList("Supplies1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Everyday1",3);
        RandomItems.CreateRandomElement(Ran,"Tool1",3);
        RandomItems.CreateRandomElement(Ran,"Science1",3);
        RandomItems.CreateRandomElement(Ran,"Tech1",3);
        RandomItems.CreateRandomElement(Ran,"Weird1",3);
        RandomItems.CreateRandomElement(Ran,"Junk",3);

        // Three entries, all naming tier-2 category lists.
        Ran = RandomItems.CreateRandomList("Supplies2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Tool2",3);
        RandomItems.CreateRandomElement(Ran,"Science2",3);
        RandomItems.CreateRandomElement(Ran,"Tech2",3);

        // Five entries. Sex3 and Weird3 appear only in this supplies tier, which makes it the only
        // Supplies list that reaches those categories.
        Ran = RandomItems.CreateRandomList("Supplies3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Tool3",3);
        RandomItems.CreateRandomElement(Ran,"Science3",3);
        RandomItems.CreateRandomElement(Ran,"Tech3",3);
        RandomItems.CreateRandomElement(Ran,"Sex3",3);
        RandomItems.CreateRandomElement(Ran,"Weird3",3);

        // Has no tier children of its own. ItemTier2 and ItemTier3 both point at this one list, so
        // changes here reach both tiers.
        Ran = RandomItems.CreateRandomList("WeaponMod","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Silencer",3);
        RandomItems.CreateRandomElement(Ran,"AccuracyMod",3);

        // A flat list with two leaf names, each at 3.
        Ran = RandomItems.CreateRandomList("Keys","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Key",3);
        RandomItems.CreateRandomElement(Ran,"KeyCard",3);

        // This untiered list is reached from Supplies1. Rock appears both here and directly in
        // ItemTier1.
        Ran = RandomItems.CreateRandomList("Junk","Items","Item");
        RandomItems.CreateRandomElement(Ran,"BananaPeel",3);
        RandomItems.CreateRandomElement(Ran,"Rock",3);
        
        //Food
        Ran = RandomItems.CreateRandomList("Food","Items","Item");
        // Same pattern as the other category parents, with one entry per Food tier.
        RandomItems.CreateRandomElement(Ran,"Food1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Food2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Food3",RandomItems.tier3Standard);

        // Banana also forms the whole of GorillaSpecialInv.
        Ran = RandomItems.CreateRandomList("Food1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Banana",3);
        RandomItems.CreateRandomElement(Ran,"Fud",3);

        // The sandwich is shared with Medical1, and the cheeseburger with Food3.
        Ran = RandomItems.CreateRandomList("Food2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"BaconCheeseburger",3);
        RandomItems.CreateRandomElement(Ran,"HamSandwich",3);

        // A single entry, the same cheeseburger that Food2 lists.
        Ran = RandomItems.CreateRandomList("Food3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"BaconCheeseburger",3);
        
        //Medical
        Ran = RandomItems.CreateRandomList("Medical","Items","Item");
        // Same pattern as the other category parents. Medical2 and Medical3 are also reached
        // through Health2 and Health3.
        RandomItems.CreateRandomElement(Ran,"Medical1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Medical2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Medical3",RandomItems.tier3Standard);

        // A single entry, shared with Food2.
        Ran = RandomItems.CreateRandomList("Medical1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"HamSandwich",3);

        // A single entry. Medical3 and HealthReward hold the same kit.
        Ran = RandomItems.CreateRandomList("Medical2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"FirstAidKit",3);

        // A single entry, identical to Medical2.
        Ran = RandomItems.CreateRandomList("Medical3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"FirstAidKit",3);
        
        //Drug
        Ran = RandomItems.CreateRandomList("Drugs","Items","Item");
        // Same pattern as the other category parents. DrugDealerSpecialInv uses this parent as its
        // only entry.
        RandomItems.CreateRandomElement(Ran,"Drugs1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Drugs2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Drugs3",RandomItems.tier3Standard);
        
        // Syringe is shared with Drugs2 and all three Science lists. Cigarettes is shared with
        // Everyday1 to Everyday3.
        Ran = RandomItems.CreateRandomList("Drugs1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Syringe",3);
        RandomItems.CreateRandomElement(Ran,"Cigarettes",3);

        // Four entries at 3 each. ElectroPill is also in DefaultChallenge.
        Ran = RandomItems.CreateRandomList("Drugs2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Syringe",3);
        RandomItems.CreateRandomElement(Ran,"Steroids",3);
        RandomItems.CreateRandomElement(Ran,"Cocaine",3);
        RandomItems.CreateRandomElement(Ran,"ElectroPill",3);

        // Five entries at 3 each. CritterUpper, CyanidePill, Giantizer, Shrinker and RagePoison
        // all also appear in DefaultChallenge.
        Ran = RandomItems.CreateRandomList("Drugs3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"CritterUpper",3);
        RandomItems.CreateRandomElement(Ran,"CyanidePill",3);
        RandomItems.CreateRandomElement(Ran,"Giantizer",3);
        RandomItems.CreateRandomElement(Ran,"Shrinker",3);
        RandomItems.CreateRandomElement(Ran,"RagePoison",3);
        
        //Alcohol
        Ran = RandomItems.CreateRandomList("Alcohol","Items","Item");
        // The numbers for these two tier entries come from the component's fields, as in the other
        // parents.
        RandomItems.CreateRandomElement(Ran,"Alcohol1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Alcohol2",RandomItems.tier2Standard);
        
        // A single entry.
        Ran = RandomItems.CreateRandomList("Alcohol1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Beer",3);

        // A single entry, shared with the list that follows.
        Ran = RandomItems.CreateRandomList("Alcohol2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Whiskey",3);

        // A single entry, identical to Alcohol2.
        Ran = RandomItems.CreateRandomList("Alcohol3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Whiskey",3);
        
        //Gun
        Ran = RandomItems.CreateRandomList("Gun","Items","Item");
        // Same pattern as the other category parents. SoldierSpecialInv and UpperCrusterSpecialInv
        // name Gun2 and Gun3 directly instead of using this parent.
        RandomItems.CreateRandomElement(Ran,"Gun1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Gun2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Gun3",RandomItems.tier3Standard);

        // A single entry. ShopkeeperSpecialInv names this list with the number 3.
        Ran = RandomItems.CreateRandomList("Gun1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Pistol",3);

        // Four entries at 3 each. MachineGun and Shotgun are also in DefaultChallenge.
        Ran = RandomItems.CreateRandomList("Gun2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"MachineGun",3);
        RandomItems.CreateRandomElement(Ran,"Shotgun",3);
        RandomItems.CreateRandomElement(Ran,"TranquilizerGun",3);
        RandomItems.CreateRandomElement(Ran,"Taser",3);

        // Four entries at 3 each. All four also appear in DefaultChallenge.
        Ran = RandomItems.CreateRandomList("Gun3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"RocketLauncher",3);
        RandomItems.CreateRandomElement(Ran,"Flamethrower",3);
        RandomItems.CreateRandomElement(Ran,"LeafBlower",3);
        RandomItems.CreateRandomElement(Ran,"FireExtinguisher",3);
        
        //Melee
        Ran = RandomItems.CreateRandomList("Melee","Items","Item");
        // Same pattern as the other category parents.
        RandomItems.CreateRandomElement(Ran,"Melee1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Melee2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Melee3",RandomItems.tier3Standard);

        // BaseballBat is also the only entry of WeaponReward.
        Ran = RandomItems.CreateRandomList("Melee1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Knife",3);
        RandomItems.CreateRandomElement(Ran,"BaseballBat",3);

        // Crowbar is also the first entry of ThiefSpecialInv.
        Ran = RandomItems.CreateRandomList("Melee2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Axe",3);
        RandomItems.CreateRandomElement(Ran,"Crowbar",3);
        RandomItems.CreateRandomElement(Ran,"Sword",3);

        // A single entry.
        Ran = RandomItems.CreateRandomList("Melee3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Sledgehammer",3);
        
        //OneUseWeapon
        Ran = RandomItems.CreateRandomList("OneUseWeapon","Items","Item");
        // Same pattern as the other category parents.
        RandomItems.CreateRandomElement(Ran,"OneUseWeapon1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"OneUseWeapon2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"OneUseWeapon3",RandomItems.tier3Standard);

        // Four grenade names at 3 each.
        Ran = RandomItems.CreateRandomList("OneUseWeapon1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"GrenadeEMP",3);
        RandomItems.CreateRandomElement(Ran,"Grenade",3);
        RandomItems.CreateRandomElement(Ran,"GrenadeKnocker",3);
        RandomItems.CreateRandomElement(Ran,"GrenadeDizzy",3);

        // LandMine is shared with OneUseWeapon3 and DefaultChallenge.
        Ran = RandomItems.CreateRandomList("OneUseWeapon2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"BearTrap",3);
        RandomItems.CreateRandomElement(Ran,"ParalyzerTrap",3);
        RandomItems.CreateRandomElement(Ran,"LandMine",3);

        // A single entry, the same LandMine that OneUseWeapon2 lists.
        Ran = RandomItems.CreateRandomList("OneUseWeapon3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"LandMine",3);
        
        //Everyday
        Ran = RandomItems.CreateRandomList("Everyday","Items","Item");
        // Holds only the Everyday1 entry, so its tier field's number has nothing to be compared
        // with in this list.
        RandomItems.CreateRandomElement(Ran,"Everyday1",RandomItems.tier1Standard);
        
        // Supplies1 and ShopkeeperSpecialInv both point here.
        Ran = RandomItems.CreateRandomList("Everyday1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"CigaretteLighter",3);
        RandomItems.CreateRandomElement(Ran,"Cigarettes",3);
        
        // A single entry.
        Ran = RandomItems.CreateRandomList("Everyday2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Cigarettes",3);
        
        // A single entry, identical to Everyday2.
        Ran = RandomItems.CreateRandomList("Everyday3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Cigarettes",3);
        
        //Tool
        Ran = RandomItems.CreateRandomList("Tool","Items","Item");
        // Same pattern as the other category parents. ShopkeeperSpecialInv names Tool1 to Tool3
        // directly.
        RandomItems.CreateRandomElement(Ran,"Tool1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Tool2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Tool3",RandomItems.tier3Standard);
        
        // Lockpick and SafeBuster also appear in ThiefSpecialInv.
        Ran = RandomItems.CreateRandomList("Tool1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Lockpick",3);
        RandomItems.CreateRandomElement(Ran,"SafeBuster",3);
        RandomItems.CreateRandomElement(Ran,"Wrench",3);

        // Three entries at 3 each. All three also appear in DefaultChallenge.
        Ran = RandomItems.CreateRandomList("Tool2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"MiniFridge",3);
        RandomItems.CreateRandomElement(Ran,"FriendPhone",3);
        RandomItems.CreateRandomElement(Ran,"OilContainer",3);

        // Two entries at 3 each.
        Ran = RandomItems.CreateRandomList("Tool3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"SafeCrackingTool",3);
        RandomItems.CreateRandomElement(Ran,"FoodProcessor",3);
        
        //Science
        Ran = RandomItems.CreateRandomList("Science","Items","Item");
        // Same pattern as the other category parents.
        RandomItems.CreateRandomElement(Ran,"Science1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Science2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Science3",RandomItems.tier3Standard);
        
        // All three Science tiers hold the same single Syringe entry, so they differ only in how
        // the parent lists reach them.
        Ran = RandomItems.CreateRandomList("Science1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Syringe",3);

        // A single entry.
        Ran = RandomItems.CreateRandomList("Science2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Syringe",3);

        // A single entry.
        Ran = RandomItems.CreateRandomList("Science3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Syringe",3);

        //Tech
        Ran = RandomItems.CreateRandomList("Tech","Items","Item");
        // The numbers for these two tier entries come from the component's fields.
        RandomItems.CreateRandomElement(Ran,"Tech1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Tech2",RandomItems.tier2Standard);

        // HackingTool is also the only entry of SuppliesReward.
        Ran = RandomItems.CreateRandomList("Tech1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"HackingTool",3);
        
        // ShopkeeperSpecialInv reaches this list with the number 1.
        Ran = RandomItems.CreateRandomList("Tech2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Translator",3);

        // A single entry, identical to Tech2.
        Ran = RandomItems.CreateRandomList("Tech3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Translator",3);

        //Sex
        Ran = RandomItems.CreateRandomList("Sex","Items","Item");
        // Same pattern as the other category parents.
        RandomItems.CreateRandomElement(Ran,"Sex1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Sex2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Sex3",RandomItems.tier3Standard);
        
        // A single entry.
        Ran = RandomItems.CreateRandomList("Sex1","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Condom",3);
        
        // CodPiece is shared with Armor1 and Sex3.
        Ran = RandomItems.CreateRandomList("Sex2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"CodPiece",3);
        
        // Supplies3 reaches this list through its Sex3 entry.
        Ran = RandomItems.CreateRandomList("Sex3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"CodPiece",3);
        
        //Weird
        Ran = RandomItems.CreateRandomList("Weird","Items","Item");
        // Same pattern as the other category parents.
        RandomItems.CreateRandomElement(Ran,"Weird1",RandomItems.tier1Standard);
        RandomItems.CreateRandomElement(Ran,"Weird2",RandomItems.tier2Standard);
        RandomItems.CreateRandomElement(Ran,"Weird3",RandomItems.tier3Standard);
        
        Ran = RandomItems.CreateRandomList("Weird1","Items","Item");
        // Empty carries 9 against MoodRing's 3, so it holds 9 of the list's 12. Empty is a leaf
        // name like any other here, and no list in this method bears that name.
        RandomItems.CreateRandomElement(Ran,"Empty",9);
        RandomItems.CreateRandomElement(Ran,"MoodRing",3);
        
        // A single entry.
        Ran = RandomItems.CreateRandomList("Weird2","Items","Item");
        RandomItems.CreateRandomElement(Ran,"VoodooDoll",3);
        
        // A single entry, Empty, at 9.
        Ran = RandomItems.CreateRandomList("Weird3","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Empty",9);
        
        //Effects
        Ran = RandomItems.CreateRandomList("FlaskContents","StatusEffects","StatusEffect");
        RandomItems.CreateRandomElement(Ran,"Poisoned",3);
        RandomItems.CreateRandomElement(Ran,"Drunk",3);
        RandomItems.CreateRandomElement(Ran,"Slow",3);
        RandomItems.CreateRandomElement(Ran,"Fast",3);
        RandomItems.CreateRandomElement(Ran,"Strength",3);
        RandomItems.CreateRandomElement(Ran,"Weak",3);
        RandomItems.CreateRandomElement(Ran,"Paralyzed",3);
        RandomItems.CreateRandomElement(Ran,"Accurate",3);

        // Ten effect names at 3 each. It shares Poisoned, Slow, Fast, Strength and Weak with
        // FlaskContents.
        Ran = RandomItems.CreateRandomList("SyringeContents","StatusEffects","StatusEffect");
        RandomItems.CreateRandomElement(Ran,"Poisoned",3);
        RandomItems.CreateRandomElement(Ran,"RegenerateHealth",3);
        RandomItems.CreateRandomElement(Ran,"Slow",3);
        RandomItems.CreateRandomElement(Ran,"Fast",3);
        RandomItems.CreateRandomElement(Ran,"Strength",3);
        RandomItems.CreateRandomElement(Ran,"Weak",3);
        RandomItems.CreateRandomElement(Ran,"Acid",3);
        RandomItems.CreateRandomElement(Ran,"Invincible",3);
        RandomItems.CreateRandomElement(Ran,"Invisible",3);
        RandomItems.CreateRandomElement(Ran,"Confused",3);
        
        // Ten effect names at 3 each. It shares RegenerateHealth, Invincible and Invisible with
        // SyringeContents, and Accurate with FlaskContents.
        Ran = RandomItems.CreateRandomList("CocktailContents","StatusEffects","StatusEffect");
        RandomItems.CreateRandomElement(Ran,"RegenerateHealth",3);
        RandomItems.CreateRandomElement(Ran,"Fast",3);
        RandomItems.CreateRandomElement(Ran,"Strength",3);
        RandomItems.CreateRandomElement(Ran,"Invincible",3);
        RandomItems.CreateRandomElement(Ran,"Invisible",3);
        RandomItems.CreateRandomElement(Ran,"Giant",3);
        RandomItems.CreateRandomElement(Ran,"Resurrection",3);
        RandomItems.CreateRandomElement(Ran,"AlwaysCrit",3);
        RandomItems.CreateRandomElement(Ran,"Accurate",3);
        RandomItems.CreateRandomElement(Ran,"IncreaseAllStats",3);

        // Ten leaf names, each at 1. The numbers are all equal, so only their ratio to each other
        // matters within this list.
        Ran = RandomItems.CreateRandomList("QuestRetrieveItem","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Blueprints",1);
        RandomItems.CreateRandomElement(Ran,"Briefcase",1);
        RandomItems.CreateRandomElement(Ran,"CircuitBoard",1);
        RandomItems.CreateRandomElement(Ran,"Evidence",1);
        RandomItems.CreateRandomElement(Ran,"HardDrive",1);
        RandomItems.CreateRandomElement(Ran,"IncriminatingPhoto",1);
        RandomItems.CreateRandomElement(Ran,"MacguffinMuffin",1);
        RandomItems.CreateRandomElement(Ran,"SignedBaseball",1);
        RandomItems.CreateRandomElement(Ran,"Tooth",1);
        RandomItems.CreateRandomElement(Ran,"Will",1);
        
        // Each entry names one of the single-entry reward lists built right after it, all at 3.
        Ran = RandomItems.CreateRandomList("QuestRewardItem","Items","Item");
        RandomItems.CreateRandomElement(Ran,"HealthReward",3);
        RandomItems.CreateRandomElement(Ran,"WeaponReward",3);
        RandomItems.CreateRandomElement(Ran,"ArmorReward",3);
        RandomItems.CreateRandomElement(Ran,"SuppliesReward",3);
        RandomItems.CreateRandomElement(Ran,"WeaponModReward",3);

        // This and the four lists that follow each hold one leaf at 9. The number is the same for
        // all five and has no sibling to be compared with inside its own list.
        Ran = RandomItems.CreateRandomList("HealthReward","Items","Item");
        RandomItems.CreateRandomElement(Ran,"FirstAidKit",9);

        Ran = RandomItems.CreateRandomList("WeaponReward","Items","Item");
        RandomItems.CreateRandomElement(Ran,"BaseballBat",9);

        Ran = RandomItems.CreateRandomList("ArmorReward","Items","Item");
        RandomItems.CreateRandomElement(Ran,"BulletproofVest",9);

        Ran = RandomItems.CreateRandomList("SuppliesReward","Items","Item");
        RandomItems.CreateRandomElement(Ran,"HackingTool",9);

        Ran = RandomItems.CreateRandomList("WeaponModReward","Items","Item");
        RandomItems.CreateRandomElement(Ran,"AccuracyMod",9);



        // A flat list of 68 leaf names, every one at 3. Many of them also sit in the tiered lists
        // above, for example RocketLauncher in Gun3 and Lockpick in Tool1.
        Ran = RandomItems.CreateRandomList("DefaultChallenge","Items","Item");
        RandomItems.CreateRandomElement(Ran,"RocketLauncher",3);
        RandomItems.CreateRandomElement(Ran,"MachineGun",3);
        RandomItems.CreateRandomElement(Ran,"Flamethrower",3);
        RandomItems.CreateRandomElement(Ran,"Shotgun",3);
        RandomItems.CreateRandomElement(Ran,"Grenade",3);
        RandomItems.CreateRandomElement(Ran,"LandMine",3);
        RandomItems.CreateRandomElement(Ran,"Sledgehammer",3);
        RandomItems.CreateRandomElement(Ran,"Sword",3);
        RandomItems.CreateRandomElement(Ran,"BulletproofVest",3);
        RandomItems.CreateRandomElement(Ran,"HardHat",3);
        RandomItems.CreateRandomElement(Ran,"GasMask",3);
        RandomItems.CreateRandomElement(Ran,"BraceletStrength",3);
        RandomItems.CreateRandomElement(Ran,"HackingTool",3);
        RandomItems.CreateRandomElement(Ran,"Lockpick",3);
        RandomItems.CreateRandomElement(Ran,"AccuracyMod",3);
        RandomItems.CreateRandomElement(Ran,"Silencer",3);
        RandomItems.CreateRandomElement(Ran,"CritterUpper",3);
        RandomItems.CreateRandomElement(Ran,"ElectroPill",3);
        RandomItems.CreateRandomElement(Ran,"Giantizer",3);
        RandomItems.CreateRandomElement(Ran,"KillerThrower",3);
        RandomItems.CreateRandomElement(Ran,"RagePoison",3);
        RandomItems.CreateRandomElement(Ran,"ResurrectionShampoo",3);
        RandomItems.CreateRandomElement(Ran,"AmmoProcessor",3);
        RandomItems.CreateRandomElement(Ran,"AmmoStealer",3);
        RandomItems.CreateRandomElement(Ran,"ArmorDurabilityDoubler",3);
        RandomItems.CreateRandomElement(Ran,"Boombox",3);
        RandomItems.CreateRandomElement(Ran,"CubeOfLampey",3);
        RandomItems.CreateRandomElement(Ran,"FoodProcessor",3);
        RandomItems.CreateRandomElement(Ran,"FourLeafClover",3);
        RandomItems.CreateRandomElement(Ran,"FreeItemVoucher",3);
        RandomItems.CreateRandomElement(Ran,"FreezeRay",3);
        RandomItems.CreateRandomElement(Ran,"Haterator",3);
        RandomItems.CreateRandomElement(Ran,"HearingBlocker",3);
        RandomItems.CreateRandomElement(Ran,"HologramItem",3);
        RandomItems.CreateRandomElement(Ran,"Hypnotizer",3);
        RandomItems.CreateRandomElement(Ran,"Hypnotizer2",3);
        RandomItems.CreateRandomElement(Ran,"KillProfiter",3);
        RandomItems.CreateRandomElement(Ran,"SkeletonKey",3);
        RandomItems.CreateRandomElement(Ran,"MeleeDurabilityDoubler",3);
        RandomItems.CreateRandomElement(Ran,"MiniFridge",3);
        RandomItems.CreateRandomElement(Ran,"QuickEscapeTeleporter",3);
        RandomItems.CreateRandomElement(Ran,"SafeBuster",3);
        RandomItems.CreateRandomElement(Ran,"SlaveHelmetRemover",3);
        RandomItems.CreateRandomElement(Ran,"TimeBomb",3);
        RandomItems.CreateRandomElement(Ran,"WallBypasser",3);
        RandomItems.CreateRandomElement(Ran,"WindowCutter",3);
        RandomItems.CreateRandomElement(Ran,"Cologne",3);
        RandomItems.CreateRandomElement(Ran,"Shrinker",3);
        RandomItems.CreateRandomElement(Ran,"ShrinkRay",3);
        RandomItems.CreateRandomElement(Ran,"DoorDetonator",3);
        RandomItems.CreateRandomElement(Ran,"FriendPhone",3);
        RandomItems.CreateRandomElement(Ran,"BearTrap",3);
        RandomItems.CreateRandomElement(Ran,"CardboardBox",3);
        RandomItems.CreateRandomElement(Ran,"IdentifyWand",3);
        RandomItems.CreateRandomElement(Ran,"GhostBlaster",3);
        RandomItems.CreateRandomElement(Ran,"OilContainer",3);
        RandomItems.CreateRandomElement(Ran,"GrenadeEMP",3);
        RandomItems.CreateRandomElement(Ran,"GrenadeDizzy",3);
        RandomItems.CreateRandomElement(Ran,"HiringVoucher",3);
        RandomItems.CreateRandomElement(Ran,"CyanidePill",3);
        RandomItems.CreateRandomElement(Ran,"KillProfiterAmmo",3);
        RandomItems.CreateRandomElement(Ran,"KillProfiterHealth",3);
        RandomItems.CreateRandomElement(Ran,"Blindenizer",3);
        RandomItems.CreateRandomElement(Ran,"ParalyzerTrap",3);
        RandomItems.CreateRandomElement(Ran,"WaterPistol",3);
        RandomItems.CreateRandomElement(Ran,"LeafBlower",3);
        RandomItems.CreateRandomElement(Ran,"FireExtinguisher",3);
        RandomItems.CreateRandomElement(Ran,"Necronomicon",3);

        //SpecialInventories
        Ran = RandomItems.CreateRandomList("ShopkeeperSpecialInv","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Food",5);
        RandomItems.CreateRandomElement(Ran,"Medical2",5);
        RandomItems.CreateRandomElement(Ran,"Gun1",3);
        RandomItems.CreateRandomElement(Ran,"Gun2",2);
        RandomItems.CreateRandomElement(Ran,"Tool1",1);
        RandomItems.CreateRandomElement(Ran,"Melee1",3);
        RandomItems.CreateRandomElement(Ran,"Melee2",2);
        RandomItems.CreateRandomElement(Ran,"Armor1",3);
        RandomItems.CreateRandomElement(Ran,"Armor2",2);
        RandomItems.CreateRandomElement(Ran,"Everyday1",3);
        RandomItems.CreateRandomElement(Ran,"Tech2",1);
        RandomItems.CreateRandomElement(Ran,"Tool1",1);
        RandomItems.CreateRandomElement(Ran,"Tool2",1);
        RandomItems.CreateRandomElement(Ran,"Tool3",1);

        // A single entry that names the tiered Drugs parent, not a specific drug list.
        Ran = RandomItems.CreateRandomList("DrugDealerSpecialInv","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Drugs",3);

        // A single entry naming the Food parent. Its number is 5, as in ShopkeeperSpecialInv.
        Ran = RandomItems.CreateRandomList("ClerkSpecialInv","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Food",5);

        // Alcohol names the tiered parent built above. Both entries carry 3.
        Ran = RandomItems.CreateRandomList("BartenderSpecialInv","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Alcohol",3);
        RandomItems.CreateRandomElement(Ran,"Cocktail",3);

        // Names the Gun2 and Gun3 tier lists directly and skips Gun1. UpperCrusterSpecialInv
        // repeats the same two entries.
        Ran = RandomItems.CreateRandomList("SoldierSpecialInv","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Gun2",3);
        RandomItems.CreateRandomElement(Ran,"Gun3",3);

        // A single leaf entry, Banana, the same name Food1 lists.
        Ran = RandomItems.CreateRandomList("GorillaSpecialInv","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Banana",3);

        // Six leaf names at 3 each. Every one of them also appears in DefaultChallenge, Melee2 or
        // Tool1.
        Ran = RandomItems.CreateRandomList("ThiefSpecialInv","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Crowbar",3);
        RandomItems.CreateRandomElement(Ran,"Lockpick",3);
        RandomItems.CreateRandomElement(Ran,"SafeBuster",3);
        RandomItems.CreateRandomElement(Ran,"CardboardBox",3);
        RandomItems.CreateRandomElement(Ran,"WallBypasser",3);
        RandomItems.CreateRandomElement(Ran,"WindowCutter",3);

        // The same two entries and numbers as SoldierSpecialInv.
        Ran = RandomItems.CreateRandomList("UpperCrusterSpecialInv","Items","Item");
        RandomItems.CreateRandomElement(Ran,"Gun2",3);
        RandomItems.CreateRandomElement(Ran,"Gun3",3);
    }
}
