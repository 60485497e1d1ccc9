/**
* This script provides generated access to a Google Sheets 2u file.
**/
using System;
using System.Collections.Generic;
using UnityEngine;

using Google2u;
namespace Google2u {

    /// <summary>
    /// Holds one table's rows in Rows and finds them by position. Every lookup turns a rowIds value
    /// into an int and uses it as the list index, so row n of Rows must be the row for the nth
    /// rowIds member. Rows is filled through AddRowGeneric in load order and emptied by Clear;
    /// nothing here sorts or checks that order.
    /// </summary>
    public class ObjectNameDB : Google2uComponentBase  , IGoogle2uDB {
        /// <summary>
        /// Members take the default values 0, 1, 2 and so on in declaration order, and those
        /// numbers are the indexes into Rows. Inserting, removing or reordering a member shifts
        /// every later index, so the order in which rows are loaded must change the same way. For
        /// example, Ash is the sixth member, with value 5, and maps to Rows[5].
        /// </summary>
        public enum rowIds{
            AmmoDispenser, 
            AirConditioner, 
            Altar, 
            Anvil, 
            ArcadeGame, 
            Ash, 
            Barbecue, 
            BarbedWire, 
            Bars, 
            BarStool, 
            Bathtub, 
            Bed, 
            Beehive, 
            Billboard, 
            Boulder, 
            BulletinBoard, 
            Bush, 
            Cactus, 
            Campfire, 
            CapsuleMachine, 
            Chair, 
            Chair2, 
            ChessSet, 
            ChestBasic, 
            CloneMachine, 
            Column, 
            Computer, 
            ConveyorBelt, 
            Crate, 
            Crusher, 
            DartTrap, 
            Door, 
            DoorHard, 
            DoorLocked, 
            DoorHardLocked, 
            DoorNoEntry, 
            DoorArmed, 
            Dresser, 
            Easel, 
            ElectronicsPanel, 
            Elevator, 
            ElevatorLevelSkip, 
            ExitPoint, 
            ExplodingBarrel, 
            Fan, 
            FileCabinet, 
            FireHydrant, 
            Fireplace, 
            FireSpewer, 
            FishTank, 
            FlameGrate, 
            FlamingBarrel, 
            Fountain, 
            GasVent, 
            Generator, 
            GrandfatherClock, 
            Gravestone, 
            HotTub, 
            Incinerator, 
            IndoorLamp, 
            Jukebox, 
            Lamp, 
            Laser, 
            LaserEmitter, 
            Mattress, 
            MeatGrinder, 
            Mine, 
            Piano, 
            PinballTable, 
            Pipe, 
            Plant, 
            PoolTable, 
            Puddle, 
            RecordPlayer, 
            Refrigerator, 
            Safe, 
            SatelliteDish, 
            Sculpture, 
            Server, 
            Shelf, 
            Sign, 
            SecurityCam, 
            SlotMachine, 
            Speaker, 
            StartingPoint, 
            Statue, 
            Stove, 
            SwitchBasic, 
            SwitchFloor, 
            Table, 
            TableBig, 
            Television, 
            Toilet, 
            ToolDrawers, 
            Transmogrifier, 
            TrapDoor, 
            TrashCan, 
            Tree, 
            Turntables, 
            Turret, 
            WaterFountain, 
            Well, 
            Window, 
            PawnShopMachine, 
            AugmentationBooth, 
            ChallengeSetter, 
            WasteBasket, 
            WineBarrel, 
            WoodBurningStove, 
            Workbench, 
            BoulderSmall, 
            Generator2, 
            FireballSpitter, 
            SlimeBarrel, 
            SlimePuddle, 
            MineCart, 
            SawBlade, 
            Tube, 
            KillerPlant, 
            Bench, 
            WaterPump, 
            Train, 
            PoliceBox, 
            PowerBox, 
            PlasticSurgeryMachine, 
            AlarmButton, 
            VendorCart, 
            Manhole, 
            ATMMachine, 
            Dumpster, 
            PoliceBox_Chinese, 
            LoadoutMachine, 
            Desk, 
            Apartments, 
            Alley, 
            Arcade, 
            Arena, 
            Armory, 
            Bank, 
            Bar, 
            Bathroom, 
            Bridge, 
            ButcherShop, 
            Casino, 
            Cave, 
            Church, 
            CityHall, 
            ConstructionSite, 
            Courthouse, 
            Crypt, 
            Cult, 
            Docks, 
            DrugDen, 
            Factory, 
            Farm, 
            FireStation, 
            Fortress, 
            GarbagePlant, 
            Graveyard, 
            GovernmentBuilding, 
            Gym, 
            Hideout, 
            Hospital, 
            House, 
            Lab, 
            Library, 
            Mall, 
            Marketplace, 
            MilitaryBase, 
            Motel, 
            MovieTheater, 
            Museum, 
            NightClub, 
            OfficeBuilding, 
            PoliceStation, 
            Pool, 
            PowerPlant, 
            Prison, 
            ResistanceBase, 
            Restaurant, 
            Shack, 
            Shop, 
            SlaveShop, 
            Stadium, 
            Tunnel, 
            TVStation, 
            Warehouse, 
            Zoo, 
            Empty, 
            MilitaryOutpost, 
            Greenhouse, 
            Cabin, 
            HedgeMaze, 
            Hotel, 
            DanceClub, 
            IceRink, 
            CityPark, 
            GunShop, 
            TrainStation, 
            MusicHall, 
            JewelryStore, 
            ChokePoint, 
            HouseUptown, 
            PrivateClub, 
            Bathhouse, 
            Mansion, 
            GatedCommunity, 
            DeportationCenter, 
            ConfiscationCenter, 
            PoliceOutpost, 
            TargetRange, 
            Podium, 
            DrugDen_Chinese, 
            PoliceStation_Chinese, 
            Prison_Chinese, 
            fdfds
        }

        /// <summary>
        /// Holds the same names as rowIds in the same order, so rowNames[i] is the text of the
        /// member with value i; for example, rowNames[5] is "Ash". Nothing in this class reads it,
        /// and it has to be edited together with the enum to stay aligned.
        /// </summary>
        public string[] rowNames = new string[]{"AmmoDispenser", "AirConditioner", "Altar", "Anvil", "ArcadeGame", "Ash", "Barbecue", "BarbedWire", "Bars", "BarStool", "Bathtub", "Bed", "Beehive", "Billboard", "Boulder", "BulletinBoard", "Bush", "Cactus", "Campfire", "CapsuleMachine", "Chair", "Chair2", "ChessSet", "ChestBasic", "CloneMachine", "Column", "Computer", "ConveyorBelt", "Crate", "Crusher", "DartTrap", "Door", "DoorHard", "DoorLocked", "DoorHardLocked", "DoorNoEntry", "DoorArmed", "Dresser", "Easel", "ElectronicsPanel", "Elevator", "ElevatorLevelSkip", "ExitPoint", "ExplodingBarrel", "Fan", "FileCabinet", "FireHydrant", "Fireplace", "FireSpewer", "FishTank", "FlameGrate", "FlamingBarrel", "Fountain", "GasVent", "Generator", "GrandfatherClock", "Gravestone", "HotTub", "Incinerator", "IndoorLamp", "Jukebox", "Lamp", "Laser", "LaserEmitter", "Mattress", "MeatGrinder", "Mine", "Piano", "PinballTable", "Pipe", "Plant", "PoolTable", "Puddle", "RecordPlayer", "Refrigerator", "Safe", "SatelliteDish", "Sculpture", "Server", "Shelf", "Sign", "SecurityCam", "SlotMachine", "Speaker", "StartingPoint", "Statue", "Stove", "SwitchBasic", "SwitchFloor", "Table", "TableBig", "Television", "Toilet", "ToolDrawers", "Transmogrifier", "TrapDoor", "TrashCan", "Tree", "Turntables", "Turret", "WaterFountain", "Well", "Window", "PawnShopMachine", "AugmentationBooth", "ChallengeSetter", "WasteBasket", "WineBarrel", "WoodBurningStove", "Workbench", "BoulderSmall", "Generator2", "FireballSpitter", "SlimeBarrel", "SlimePuddle", "MineCart", "SawBlade", "Tube", "KillerPlant", "Bench", "WaterPump", "Train", "PoliceBox", "PowerBox", "PlasticSurgeryMachine", "AlarmButton", "VendorCart", "Manhole", "ATMMachine", "Dumpster", "PoliceBox_Chinese", "LoadoutMachine", "Desk", "Apartments", "Alley", "Arcade", "Arena", "Armory", "Bank", "Bar", "Bathroom", "Bridge", "ButcherShop", "Casino", "Cave", "Church", "CityHall", "ConstructionSite", "Courthouse", "Crypt", "Cult", "Docks", "DrugDen", "Factory", "Farm", "FireStation", "Fortress", "GarbagePlant", "Graveyard", "GovernmentBuilding", "Gym", "Hideout", "Hospital", "House", "Lab", "Library", "Mall", "Marketplace", "MilitaryBase", "Motel", "MovieTheater", "Museum", "NightClub", "OfficeBuilding", "PoliceStation", "Pool", "PowerPlant", "Prison", "ResistanceBase", "Restaurant", "Shack", "Shop", "SlaveShop", "Stadium", "Tunnel", "TVStation", "Warehouse", "Zoo", "Empty", "MilitaryOutpost", "Greenhouse", "Cabin", "HedgeMaze", "Hotel", "DanceClub", "IceRink", "CityPark", "GunShop", "TrainStation", "MusicHall", "JewelryStore", "ChokePoint", "HouseUptown", "PrivateClub", "Bathhouse", "Mansion", "GatedCommunity", "DeportationCenter", "ConfiscationCenter", "PoliceOutpost", "TargetRange", "Podium", "DrugDen_Chinese", "PoliceStation_Chinese", "Prison_Chinese", "fdfds"};

        /// <summary>
        /// Public list filled in load order. The enum values index its positions, so adding or
        /// removing entries from outside changes which row each id returns.
        /// </summary>
        public List<ObjectNameDBRow> Rows = new List<ObjectNameDBRow>();

        /// <summary>
        /// Appends one row built from the first ten entries of input, passed by position to the
        /// ObjectNameDBRow constructor. A list with fewer than ten entries makes the List indexer
        /// throw ArgumentOutOfRangeException before anything is added, and entries after the tenth
        /// are ignored. Each call adds at the end, so the order of calls sets each row's index.
        /// </summary>
        public override void AddRowGeneric(List<string> input) {
            Rows.Add(new ObjectNameDBRow( 
                input[0],
                input[1],
                input[2],
                input[3],
                input[4],
                input[5],
                input[6],
                input[7],
                input[8],
                input[9]
            ));
        }
        /// <summary>
        /// Empties Rows so a fresh load starts again at index 0. Without this call before a reload,
        /// new rows land after the old ones and every id still points at the old set.
        /// </summary>
        public override void Clear() {
            Rows.Clear();
        }

        /// <summary>
        /// Looks a row up by its id text. Enum.Parse turns the name into a rowIds value, and its
        /// int value indexes Rows: "Ash" parses to 5 and returns Rows[5]. Parsing is
        /// case-sensitive, so "ash" fails.
        /// </summary>
        public IGoogle2uRow GetGenRow(string in_RowString){
            IGoogle2uRow returnRow = null;
            try{
                // Enum.Parse also accepts a numeric string such as "5" and gives that value even
                // when no member has it. An unknown name throws ArgumentException. A null string
                // throws ArgumentNullException, and an index past the end of Rows throws
                // ArgumentOutOfRangeException; both are subclasses, so all three cases end in the
                // catch below.
                returnRow = (IGoogle2uRow)Rows[(int)Enum.Parse(typeof(ObjectNameDB.rowIds),in_RowString)];
            }catch(ArgumentException aex){
                // Every ArgumentException lands here, including a valid name whose row has not
                // been loaded, and that case logs the same message. The method then returns null,
                // so callers must check the result.
                Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            return returnRow;
        }
        /// <summary>
        /// Looks a row up by enum value with no parsing. The value cast to int is the list index,
        /// so GetGenRow(rowIds.Altar) returns Rows[2].
        /// </summary>
        public IGoogle2uRow GetGenRow(ObjectNameDB.rowIds in_RowID){
            IGoogle2uRow returnRow = null;
            try{
                // A cast can produce an int outside the declared members. A negative value, or one
                // at or past Rows.Count, makes the List indexer throw ArgumentOutOfRangeException.
                // That exception is not a KeyNotFoundException, so it leaves this method and
                // reaches the caller instead of being logged.
                returnRow = (IGoogle2uRow)Rows[(int)in_RowID];
            }catch(KeyNotFoundException knfe){
                // Logs the id's member name, taken from the enum's ToString, with the exception
                // message, then falls through to return null.
                Debug.LogError(in_RowID + " not found: " + knfe.Message);
            }
            return returnRow;
        }
        /// <summary>
        /// Same lookup as the rowIds overload of GetGenRow, but typed as ObjectNameDBRow so callers
        /// reach the row's own members without a cast. The index rule and the failure behaviour are
        /// the same.
        /// </summary>
        public ObjectNameDBRow GetRow( ObjectNameDB.rowIds in_RowID) {
            ObjectNameDBRow returnRow = null;
            try{
                returnRow = (ObjectNameDBRow)Rows[(int)in_RowID];
            }catch(KeyNotFoundException knfe){
                Debug.LogError(in_RowID + " not found: " + knfe.Message);
            }
            return returnRow;
        }
        /// <summary>
        /// Typed counterpart of GetGenRow(string). It parses the name and indexes Rows; on any
        /// ArgumentException it logs and returns null.
        /// </summary>
        public ObjectNameDBRow GetRow(string in_RowString) {
            ObjectNameDBRow returnRow = null;
            try{
                returnRow = (ObjectNameDBRow)Rows[(int)Enum.Parse(typeof(ObjectNameDB.rowIds),in_RowString)];
            }catch(ArgumentException aex){
                Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            return returnRow;
        }
        
    } // end of class
	
    /// <summary>
    /// System.Serializable lets Unity's serializer save this plain class's public fields when it is
    /// held inside a serialized object, such as an entry of a serialized list.
    /// </summary>
    [System.Serializable]
    public  class StatusEffectNameDBRow : IGoogle2uRow {
        // spreadsheet column 'English'.
    	public string _English;
        // spreadsheet column 'Translation'.
    	public string _Translation;
        // spreadsheet column 'Spanish'.
    	public string _Spanish;
        // spreadsheet column 'Chinese'.
    	public string _Chinese;
        // spreadsheet column 'German'.
    	public string _German;
        // spreadsheet column 'Brazilian'.
    	public string _Brazilian;
        // spreadsheet column 'French'.
    	public string _French;
        // spreadsheet column 'Russian'.
    	public string _Russian;
        // spreadsheet column 'Korean'.
    	public string _Korean;
        /// <summary>
        /// Takes the id plus nine language strings in column order. The id is accepted but not
        /// stored, so a row does not know its own id and is found only by its position in
        /// StatusEffectNameDB.Rows.
        /// </summary>
        public StatusEffectNameDBRow(
            string __STRING_ID, 
            string __English, 
            string __Translation, 
            string __Spanish, 
            string __Chinese, 
            string __German, 
            string __Brazilian, 
            string __French, 
            string __Russian, 
            string __Korean 
        )
        {
            // Each value is trimmed of leading and trailing whitespace, so " Acid " becomes
            // "Acid". A null argument makes Trim throw NullReferenceException, and the row is
            // never built.
            _English = __English.Trim();
            _Translation = __Translation.Trim();
            _Spanish = __Spanish.Trim();
            _Chinese = __Chinese.Trim();
            _German = __German.Trim();
            _Brazilian = __Brazilian.Trim();
            _French = __French.Trim();
            _Russian = __Russian.Trim();
            _Korean = __Korean.Trim();
        }
        
        /// <summary>
        /// Fixed at 9, the number of stored language fields. The id is not counted, so valid
        /// indexes for this[] and GetStringDataByIndex are 0 through 8.
        /// </summary>
        public  int Length
        {
        	get
        	{
        		return 9;
        	}
        }
        /// <summary>
        /// Read-only indexer that forwards to GetStringDataByIndex, so row[0] gives English and
        /// row[8] gives Korean.
        /// </summary>
        public  string this[int i]
        {
        	get
        	{
            	return GetStringDataByIndex(i);
            }
        }
        /// <summary>
        /// Maps positions 0 to 8 to fields in the same order as the constructor parameters after
        /// the id. Any other index, including negatives or 9, matches no case and returns
        /// string.Empty rather than throwing. An empty result therefore does not tell a blank cell
        /// apart from a bad index.
        /// </summary>
        public string GetStringDataByIndex(int index)
        {
        	string val = string.Empty;
        	switch(index)
        	{
                // ToString on a string returns the string itself. It would throw
                // NullReferenceException only on a field set to null after construction, since
                // Trim never returns null.
                case 0: val = _English.ToString();  break;
                case 1: val = _Translation.ToString();  break;
                case 2: val = _Spanish.ToString();  break;
                case 3: val = _Chinese.ToString();  break;
                case 4: val = _German.ToString();  break;
                case 5: val = _Brazilian.ToString();  break;
                case 6: val = _French.ToString();  break;
                case 7: val = _Russian.ToString();  break;
                case 8: val = _Korean.ToString();  break;
        	}
        	return val;
        }
        /// <summary>
        /// Looks a field up by its name with the leading underscore, for example "_French". The
        /// match is exact and case-sensitive, so "French" or "_french" returns string.Empty, the
        /// same result as a blank cell.
        /// </summary>
        public string GetStringData(string colID)
        {
        	string val = string.Empty;
        	switch(colID)
        	{
                case "_English": val = _English.ToString();  break;
                case "_Translation": val = _Translation.ToString();  break;
                case "_Spanish": val = _Spanish.ToString();  break;
                case "_Chinese": val = _Chinese.ToString();  break;
                case "_German": val = _German.ToString();  break;
                case "_Brazilian": val = _Brazilian.ToString();  break;
                case "_French": val = _French.ToString();  break;
                case "_Russian": val = _Russian.ToString();  break;
                case "_Korean": val = _Korean.ToString();  break;
        	}
        	return val;
        }
        /// <summary>
        /// Builds a debug string of every field, each written as "{_Name : value}" followed by a
        /// space, in the same order as the indexes. The result ends with a trailing space after the
        /// Korean entry and is empty of nothing, since every field is always written.
        /// </summary>
        public override string ToString()
        {
            string concatAll = string.Empty;
                // Each field is labelled with its underscore name, matching the keys GetStringData
                // accepts, so a name seen in this output can be passed straight back to that
                // method.
                concatAll += "{_English : " + _English.ToString() + "}" + " ";
                concatAll += "{_Translation : " + _Translation.ToString() + "}" + " ";
                concatAll += "{_Spanish : " + _Spanish.ToString() + "}" + " ";
                concatAll += "{_Chinese : " + _Chinese.ToString() + "}" + " ";
                concatAll += "{_German : " + _German.ToString() + "}" + " ";
                concatAll += "{_Brazilian : " + _Brazilian.ToString() + "}" + " ";
                concatAll += "{_French : " + _French.ToString() + "}" + " ";
                concatAll += "{_Russian : " + _Russian.ToString() + "}" + " ";
                concatAll += "{_Korean : " + _Korean.ToString() + "}" + " ";
            return concatAll;
        }
    } // end of class


    /// <summary>
    /// Same structure as ObjectNameDB, for status effect names. Lookups cast a rowIds value to int
    /// and index Rows, so the nth loaded row must belong to the nth member.
    /// </summary>
    public class StatusEffectNameDB : Google2uComponentBase  , IGoogle2uDB {
        /// <summary>
        /// Member values run from 0 in declaration order: AboveTheLaw is 0, Accurate 1, Acid 2,
        /// AlwaysCrit 3. Reordering or inserting members renumbers all that follow, and the order
        /// in which rows are loaded must match.
        /// </summary>
        public enum rowIds{
            AboveTheLaw, 
            Accurate, 
            Acid, 
            AlwaysCrit, 
            Attractive, 
            BadHearing, 
            BadVision, 
            Backstabber, 
            BananaLover, 
            BigBullets, 
            BigMelee, 
            BloodyMess, 
            BulletForceField, 
            CanSpeakAllLanguages, 
            CantSpeakEnglish, 
            CantUseGuns, 
            CantUseWeapons, 
            CantUseWeapons2, 
            DontTriggerFloorHazards, 
            Drunk, 
            ElectroTouch, 
            Enraged, 
            Enraged_B, 
            Fast, 
            FastLunge, 
            FastMelee, 
            GoodThrower, 
            GoodTrader, 
            BadTrader, 
            GunKnockback, 
            HearingBlocked, 
            IdentifyScience, 
            IncreasedCritChance, 
            IncreaseAllStats, 
            DecreaseAllStats, 
            IgnoreLasers, 
            IncreaseStrength, 
            IncreaseEndurance, 
            IncreaseAccuracy, 
            IncreaseSpeed, 
            DecreaseStrength, 
            DecreaseEndurance, 
            DecreaseAccuracy, 
            DecreaseSpeed, 
            Giant, 
            HatesGorilla, 
            HatesScientist, 
            HatesRivalGang, 
            Invincible, 
            Invisible, 
            InvisibleLimited, 
            InvisibleToCameras, 
            InvisibleToHumans, 
            KillerThrower, 
            KnockbackLess, 
            KnockbackMore, 
            LessDamageAligned, 
            Likeable, 
            Unlikeable, 
            LowCostJobs, 
            HighCostJobs, 
            NoCostJobs, 
            MedicalProfessional, 
            MoreFollowers, 
            NoFollowers, 
            NiceSmelling, 
            Nicotine, 
            NoEffect, 
            NumbToPain, 
            OnFire, 
            Paralyzed, 
            Pickpocket, 
            Poisoned, 
            RegenerateHealth, 
            RegenerateHealthWhenLow, 
            ResistDamageSmall, 
            ResistDamageMed, 
            ResistDamageLarge, 
            ResistBullets, 
            ResistBulletsSmall, 
            ResistFire, 
            ResistGas, 
            Resurrection, 
            ScienceExpert, 
            Shrunk, 
            Frozen, 
            SleepKiller, 
            Slow, 
            StatusEffectsLonger, 
            StatusEffectsShorter, 
            Strength, 
            StrengthPlus1, 
            Weak, 
            StrongLunge, 
            SuperchargeHealth, 
            TechExpert, 
            NoTechSkill, 
            TheLaw, 
            TouchDamage, 
            Tranquilized, 
            Loud, 
            Confused, 
            MoreKnockingThroughWalls, 
            StrongFists, 
            StartWithFollowers, 
            NoOwnCheckOnBreak, 
            GenericAgentsAligned, 
            LongLunge, 
            HardToShoot, 
            DontHitAligned, 
            BloodRestoresHealth, 
            ServeDrinks, 
            ArtOfTheDeal, 
            Recharged, 
            Dizzy, 
            DizzyB, 
            FullHealth, 
            Diminutive, 
            Naked, 
            ExtraLife, 
            Backstab, 
            Ghost, 
            Suspicious, 
            Cyanide, 
            MeleeMobility, 
            MeleeLastLonger, 
            MapFilled, 
            OperateQuickly, 
            MoreSkillPoints, 
            MoreSkillPoints2, 
            MoreTraitChoices, 
            FastWhenHealthLow, 
            MoreDamageWhenHealthLow, 
            ScareEnemiesEasier, 
            FollowersExtraHealth, 
            ChanceToSlowEnemies, 
            NoStealPenalty, 
            HardToSeeFromDistance, 
            ChanceToKnockWeapons, 
            Scary, 
            Addict, 
            DroppedWeapon, 
            Withdrawal, 
            FeelingGood, 
            WerewolfEffect, 
            Bloodlust, 
            IncreaseStatEvery2Levels, 
            InDebt, 
            InDebt2, 
            InDebt3, 
            CanBorrowMoney, 
            CantInteract, 
            Hypnotized, 
            Haterated, 
            TutorialAbility, 
            Zombify, 
            ZombieArmy, 
            EveryoneHatesZombie, 
            GoodHealth, 
            Flatulence, 
            Wealth, 
            Wanted, 
            BigMuscles, 
            RoidRage, 
            SteroidWithdrawal, 
            UnlockedDoors, 
            FindMoreGuns, 
            StrengthSmall, 
            ClearAllTraits, 
            KnockedOut, 
            KnockbackLess2, 
            KnockWeapons, 
            DestructionXP, 
            Electrocuted, 
            Wet, 
            CannibalizeRestoresHealth, 
            OperateSlowly, 
            RandomPeopleSecretHate, 
            ZombieSpirit, 
            DontHitOwnKind, 
            FleshFeast, 
            HatesBlahds, 
            HatesCrepes, 
            UpperCrusty, 
            FleshFeast_Chinese, 
            Zombify_Chinese, 
            Bloodlust_Chinese, 
            Addict_Chinese, 
            Withdrawal_Chinese, 
            Nicotine_Chinese, 
            AboveTheLaw_Chinese, 
            CannibalizeRestoresHealth_Chinese, 
            HonorAmongThieves, 
            Ooze, 
            Euphoric, 
            WerewolfAwareness, 
            GoodTrader2, 
            FeelingLucky, 
            FeelingUnlucky, 
            fdfds
        }

        /// <summary>
        /// Parallel to rowIds: rowNames[i] is the text of the member with value i, so rowNames[2]
        /// is "Acid". Nothing in this class reads it, so keeping it in step with the enum is up to
        /// whoever edits either one.
        /// </summary>
        public string[] rowNames = new string[]{"AboveTheLaw", "Accurate", "Acid", "AlwaysCrit", "Attractive", "BadHearing", "BadVision", "Backstabber", "BananaLover", "BigBullets", "BigMelee", "BloodyMess", "BulletForceField", "CanSpeakAllLanguages", "CantSpeakEnglish", "CantUseGuns", "CantUseWeapons", "CantUseWeapons2", "DontTriggerFloorHazards", "Drunk", "ElectroTouch", "Enraged", "Enraged_B", "Fast", "FastLunge", "FastMelee", "GoodThrower", "GoodTrader", "BadTrader", "GunKnockback", "HearingBlocked", "IdentifyScience", "IncreasedCritChance", "IncreaseAllStats", "DecreaseAllStats", "IgnoreLasers", "IncreaseStrength", "IncreaseEndurance", "IncreaseAccuracy", "IncreaseSpeed", "DecreaseStrength", "DecreaseEndurance", "DecreaseAccuracy", "DecreaseSpeed", "Giant", "HatesGorilla", "HatesScientist", "HatesRivalGang", "Invincible", "Invisible", "InvisibleLimited", "InvisibleToCameras", "InvisibleToHumans", "KillerThrower", "KnockbackLess", "KnockbackMore", "LessDamageAligned", "Likeable", "Unlikeable", "LowCostJobs", "HighCostJobs", "NoCostJobs", "MedicalProfessional", "MoreFollowers", "NoFollowers", "NiceSmelling", "Nicotine", "NoEffect", "NumbToPain", "OnFire", "Paralyzed", "Pickpocket", "Poisoned", "RegenerateHealth", "RegenerateHealthWhenLow", "ResistDamageSmall", "ResistDamageMed", "ResistDamageLarge", "ResistBullets", "ResistBulletsSmall", "ResistFire", "ResistGas", "Resurrection", "ScienceExpert", "Shrunk", "Frozen", "SleepKiller", "Slow", "StatusEffectsLonger", "StatusEffectsShorter", "Strength", "StrengthPlus1", "Weak", "StrongLunge", "SuperchargeHealth", "TechExpert", "NoTechSkill", "TheLaw", "TouchDamage", "Tranquilized", "Loud", "Confused", "MoreKnockingThroughWalls", "StrongFists", "StartWithFollowers", "NoOwnCheckOnBreak", "GenericAgentsAligned", "LongLunge", "HardToShoot", "DontHitAligned", "BloodRestoresHealth", "ServeDrinks", "ArtOfTheDeal", "Recharged", "Dizzy", "DizzyB", "FullHealth", "Diminutive", "Naked", "ExtraLife", "Backstab", "Ghost", "Suspicious", "Cyanide", "MeleeMobility", "MeleeLastLonger", "MapFilled", "OperateQuickly", "MoreSkillPoints", "MoreSkillPoints2", "MoreTraitChoices", "FastWhenHealthLow", "MoreDamageWhenHealthLow", "ScareEnemiesEasier", "FollowersExtraHealth", "ChanceToSlowEnemies", "NoStealPenalty", "HardToSeeFromDistance", "ChanceToKnockWeapons", "Scary", "Addict", "DroppedWeapon", "Withdrawal", "FeelingGood", "WerewolfEffect", "Bloodlust", "IncreaseStatEvery2Levels", "InDebt", "InDebt2", "InDebt3", "CanBorrowMoney", "CantInteract", "Hypnotized", "Haterated", "TutorialAbility", "Zombify", "ZombieArmy", "EveryoneHatesZombie", "GoodHealth", "Flatulence", "Wealth", "Wanted", "BigMuscles", "RoidRage", "SteroidWithdrawal", "UnlockedDoors", "FindMoreGuns", "StrengthSmall", "ClearAllTraits", "KnockedOut", "KnockbackLess2", "KnockWeapons", "DestructionXP", "Electrocuted", "Wet", "CannibalizeRestoresHealth", "OperateSlowly", "RandomPeopleSecretHate", "ZombieSpirit", "DontHitOwnKind", "FleshFeast", "HatesBlahds", "HatesCrepes", "UpperCrusty", "FleshFeast_Chinese", "Zombify_Chinese", "Bloodlust_Chinese", "Addict_Chinese", "Withdrawal_Chinese", "Nicotine_Chinese", "AboveTheLaw_Chinese", "CannibalizeRestoresHealth_Chinese", "HonorAmongThieves", "Ooze", "Euphoric", "WerewolfAwareness", "GoodTrader2", "FeelingLucky", "FeelingUnlucky", "fdfds"};

        /// <summary>
        /// Rows in load order; index i is the row for rowIds value i, and it starts empty until
        /// AddRowGeneric is called.
        /// </summary>
        public List<StatusEffectNameDBRow> Rows = new List<StatusEffectNameDBRow>();

        /// <summary>
        /// input[0] is the row's id column and goes to the constructor's id parameter, which the
        /// row discards. input[1] through input[9] become English through Korean. At least ten
        /// entries are needed; otherwise the List indexer throws ArgumentOutOfRangeException and
        /// nothing is added.
        /// </summary>
        public override void AddRowGeneric(List<string> input) {
            Rows.Add(new StatusEffectNameDBRow( 
                input[0],
                input[1],
                input[2],
                input[3],
                input[4],
                input[5],
                input[6],
                input[7],
                input[8],
                input[9]
            ));
        }
        /// <summary>
        /// Resets Rows to empty so the next load starts at index 0 again and the enum values line
        /// up with the new rows.
        /// </summary>
        public override void Clear() {
            Rows.Clear();
        }

        /// <summary>
        /// Parses the name with Enum.Parse and indexes Rows with the result, so "Acid" gives 2 and
        /// returns Rows[2]. Unknown or null names, and names whose index is past the loaded rows,
        /// all raise ArgumentException or a subclass and end in the catch, which logs and leaves
        /// null as the result.
        /// </summary>
        public IGoogle2uRow GetGenRow(string in_RowString){
            IGoogle2uRow returnRow = null;
            try{
                returnRow = (IGoogle2uRow)Rows[(int)Enum.Parse(typeof(StatusEffectNameDB.rowIds),in_RowString)];
            }catch(ArgumentException aex){
                Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            return returnRow;
        }
        /// <summary>
        /// Indexes Rows directly with the enum value. An index outside 0 to Rows.Count - 1 raises
        /// ArgumentOutOfRangeException, which the KeyNotFoundException catch does not take, so it
        /// reaches the caller.
        /// </summary>
        public IGoogle2uRow GetGenRow(StatusEffectNameDB.rowIds in_RowID){
            IGoogle2uRow returnRow = null;
            try{
                returnRow = (IGoogle2uRow)Rows[(int)in_RowID];
            }catch(KeyNotFoundException knfe){
                Debug.LogError(in_RowID + " not found: " + knfe.Message);
            }
            return returnRow;
        }
        /// <summary>
        /// Typed form of the rowIds lookup, returning StatusEffectNameDBRow so callers can read
        /// _English and the other fields directly. For example, GetRow(rowIds.Accurate) returns
        /// Rows[1].
        /// </summary>
        public StatusEffectNameDBRow GetRow( StatusEffectNameDB.rowIds in_RowID) {
            StatusEffectNameDBRow returnRow = null;
            try{
                returnRow = (StatusEffectNameDBRow)Rows[(int)in_RowID];
            }catch(KeyNotFoundException knfe){
                Debug.LogError(in_RowID + " not found: " + knfe.Message);
            }
            return returnRow;
        }
        /// <summary>
        /// Typed form of the string lookup, with the same parsing and the same catch. It returns
        /// null on failure, so check the result before reading its fields.
        /// </summary>
        public StatusEffectNameDBRow GetRow(string in_RowString) {
            StatusEffectNameDBRow returnRow = null;
            try{
                returnRow = (StatusEffectNameDBRow)Rows[(int)Enum.Parse(typeof(StatusEffectNameDB.rowIds),in_RowString)];
            }catch(ArgumentException aex){
                Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            return returnRow;
        }
        
    } // end of class
	
} // namespace
