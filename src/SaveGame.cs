/*
 * Saves and restores the state of a run for the current save slot, and checks, spends continues on
 * or invalidates that save. Save copies session data from the GameController into a SaveGameData
 * object, converting each InvItem, StatusEffect and Color32 into its Light form. It then writes
 * the result with BinaryFormatter under CloudData, or hands it to consoleFunctions.SaveData on
 * console builds. Reading is split into two steps: IsValid, DepleteContinue, Load and LoadClient
 * either test for the file on disk or pass the slot key and a step name to
 * consoleFunctions.LoadData. The matching method ending in 2 then takes a found flag and, on
 * consoles, the loaded object as mySaveObject. Results come back through menuGUI fields, the
 * GameController's session objects and this component's public flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Every path below is built from the slot prefix returned by sessionDataBig.GetSaveSlotText plus
/// one of three base names: SavedGame for single player, SavedGameHost for a multiplayer host and
/// SavedGameClient for a multiplayer client. Each method rebuilds the folder path on its own, so a
/// change to the folder rule has to be repeated in every method.
/// </summary>
public class SaveGame : MonoBehaviour
{
	// Private variables.
	private GameController gc;

	// Internal variables.
	public bool isValidMultiplayerCheck;

	/// <summary>
	/// Set by DepleteContinue2 once a stored save has had a continue taken off, whether it was
	/// rewritten or invalidated; it is left alone when no save file was found.
	/// </summary>
	public bool depletedContinue;

	/// <summary>
	/// The continue count left after DepleteContinue2's decrement; it is 0 when that decrement
	/// invalidated the save.
	/// </summary>
	public int continuesAfterDepletion;

	/// <summary>
	/// Set only after Load2 or LoadClient2 has copied a save into the session without an exception;
	/// a failed or missing load leaves its earlier value.
	/// </summary>
	public bool loadedGame;

	/// <summary>
	/// Caches the GameController singleton. Invalidate, CreateSavedGameClient, Save,
	/// DepleteContinue and the shown part of DepleteContinue2 rely on this cached value, while
	/// IsValid, Load, Load2, LoadClient and LoadClient2 fetch it again themselves.
	/// </summary>
	void Awake()
	{
		// Set local variables.
		gc = GameController.gameController;
	}

	/// <summary>
	/// Rebuilds a full InvItem from its InvItemLight form by copying each field across. Load2 and
	/// LoadClient2 call it for every inventory entry and equipped slot. List and object fields such
	/// as Categories, contents, chunks and sectors are assigned directly, not rebuilt one element
	/// at a time.
	/// </summary>
	public InvItem GetItem(InvItemLight myItem)
	{
		InvItem tempItem = new InvItem();

		tempItem.itemNetID = myItem.itemNetID;
		tempItem.invItemID = myItem.invItemID;

		tempItem.invItemName = myItem.invItemName;
		tempItem.invItemRealName = myItem.invItemRealName;
		tempItem.invItemDescription = myItem.invItemDescription;
		tempItem.spriteName = myItem.spriteName;
		tempItem.invItemCount = myItem.invItemCount;
		tempItem.equipped = myItem.equipped;
		tempItem.hierarchy = myItem.hierarchy;
		tempItem.itemValue = myItem.itemValue;
		tempItem.slotNum = myItem.slotNum;
		tempItem.autoSortToolbarSlot = myItem.autoSortToolbarSlot;
		tempItem.initCount = myItem.initCount;
		tempItem.initCountAI = myItem.initCountAI;
		tempItem.rewardCount = myItem.rewardCount;
		tempItem.maxAmmo = myItem.maxAmmo;
		tempItem.lowCountThreshold = myItem.lowCountThreshold;
		tempItem.stackable = myItem.stackable;
		tempItem.stackableContents = myItem.stackableContents;
		tempItem.canRepeatInShop = myItem.canRepeatInShop;
		tempItem.nonStackableInShop = myItem.nonStackableInShop;
		tempItem.specialDamage = myItem.specialDamage;
		tempItem.incendiaryDamage = myItem.incendiaryDamage;
		tempItem.throwDistance = myItem.throwDistance;
		tempItem.throwDamage = myItem.throwDamage;
		tempItem.touchDamage = myItem.touchDamage;
		tempItem.otherDamage = myItem.otherDamage;
		tempItem.meleeDamage = myItem.meleeDamage;
		tempItem.meleeNoHit = myItem.meleeNoHit;
		tempItem.nonLethal = myItem.nonLethal;
		tempItem.rapidFire = myItem.rapidFire;

		// Any exception raised while copying this one field is swallowed, so the new item keeps
		// that field's default value and the rest of the copy goes on. The same pattern wraps the
		// other single-field copies below.
		try
		{
			tempItem.shortRangeProjectile = myItem.shortRangeProjectile;
		}
		catch
		{
		}

		try
		{
			tempItem.longerRapidFire = myItem.longerRapidFire;
		}
		catch
		{
		}

		tempItem.noRefills = myItem.noRefills;
		tempItem.itemType = myItem.itemType;
		tempItem.weaponCode = myItem.weaponCode;
		tempItem.specificChunk = myItem.specificChunk;
		tempItem.specificSector = myItem.specificSector;
		tempItem.healthChange = myItem.healthChange;
		tempItem.statusEffect = myItem.statusEffect;
		tempItem.goesInToolbar = myItem.goesInToolbar;
		tempItem.cantBeCloned = myItem.cantBeCloned;

		try
		{
			tempItem.dontAutomaticallySelect = myItem.dontAutomaticallySelect;
		}
		catch
		{
		}

		tempItem.thiefCantSteal = myItem.thiefCantSteal;
		tempItem.dontSelectNPC = myItem.dontSelectNPC;
		tempItem.isWeapon = myItem.isWeapon;
		tempItem.isArmor = myItem.isArmor;
		tempItem.isArmorHead = myItem.isArmorHead;
		tempItem.questItem = myItem.questItem;

		try
		{
			tempItem.questItemCanBuy = myItem.questItemCanBuy;
		}
		catch
		{
		}

		tempItem.permanentHeadPiece = myItem.permanentHeadPiece;
		tempItem.behindHair = myItem.behindHair;
		tempItem.cantShowHair = myItem.cantShowHair;
		tempItem.cantShowHairAtAll = myItem.cantShowHairAtAll;
		tempItem.destroyAtLevelEnd = myItem.destroyAtLevelEnd;
		tempItem.specialMeleeTexture = myItem.specialMeleeTexture;
		tempItem.doSpill = myItem.doSpill;
		tempItem.canHaveStartingOwner = myItem.canHaveStartingOwner;
		tempItem.stealable = myItem.stealable;
		tempItem.treasureVal = myItem.treasureVal;
		tempItem.used = myItem.used;
		tempItem.addedToMoneyCount = myItem.addedToMoneyCount;
		tempItem.noSoundOnAgentHit = myItem.noSoundOnAgentHit;
		tempItem.weaponToBeLoaded = myItem.weaponToBeLoaded;
		tempItem.reactOnTouch = myItem.reactOnTouch;
		tempItem.noShadow = myItem.noShadow;
		tempItem.canCatchFire = myItem.canCatchFire;
		tempItem.rechargingItem = myItem.rechargingItem;
		tempItem.hasCharges = myItem.hasCharges;
		tempItem.startingItem = myItem.startingItem;
		tempItem.canBeUsedOnDoor = myItem.canBeUsedOnDoor;
		tempItem.canBeUsedOnWindow = myItem.canBeUsedOnWindow;
		tempItem.canBeUsedOnSafe = myItem.canBeUsedOnSafe;
		tempItem.canBeUsedOnComputer = myItem.canBeUsedOnComputer;
		tempItem.isKey = myItem.isKey;
		tempItem.isSafeCombination = myItem.isSafeCombination;
		tempItem.notInLoadoutMachine = myItem.notInLoadoutMachine;
		tempItem.noCountText = myItem.noCountText;

		try
		{
			tempItem.doesNoDamage = myItem.doesNoDamage;
		}
		catch
		{
		}

		tempItem.rechargeAmount = myItem.rechargeAmount;
		tempItem.addedToMoneyCount = myItem.addedToMoneyCount;
		tempItem.identifiedContents = myItem.identifiedContents;
		tempItem.cantDrop = myItem.cantDrop;
		tempItem.cantDropSpecificCharacter = myItem.cantDropSpecificCharacter;
		tempItem.characterExclusive = myItem.characterExclusive;
		tempItem.characterExclusiveSpecificCharacter = myItem.characterExclusiveSpecificCharacter;
		tempItem.hitSoundType = myItem.hitSoundType;
		tempItem.armorDepletionType = myItem.armorDepletionType;
		tempItem.startingChunk = myItem.startingChunk;
		tempItem.ownerID = myItem.ownerID;
		tempItem.canFix = myItem.canFix;
		tempItem.tiedToItemCode = myItem.tiedToItemCode;
		tempItem.Categories = myItem.Categories;
		tempItem.contents = myItem.contents;
		tempItem.chunks = myItem.chunks;
		tempItem.sectors = myItem.sectors;
		tempItem.speedMod = myItem.speedMod;
		tempItem.strengthMod = myItem.strengthMod;
		tempItem.accuracyMod = myItem.accuracyMod;
		tempItem.enduranceMod = myItem.enduranceMod;
		tempItem.shadowOffset = myItem.shadowOffset;
		tempItem.chanceToWear = myItem.chanceToWear;
		tempItem.gunKnockback = myItem.gunKnockback;
		tempItem.justAddedForNewCharacterEveryLevel = myItem.justAddedForNewCharacterEveryLevel;
		tempItem.dontFlash = myItem.dontFlash;
		tempItem.colliderSize = myItem.colliderSize;

		// Runs last because it reads tempItem.spriteName, which must already be copied; the light
		// form carries only the sprite's name, never the sprite itself.
		tempItem.LoadItemSprite(tempItem.spriteName); //need to load this at the end.

		return tempItem;
	}

	/// <summary>
	/// Reverse of GetItem: flattens an InvItem into an InvItemLight for writing, copying the same
	/// set of fields. No sprite is carried; GetItem reloads it from spriteName on the way back.
	/// Save calls this for every inventory entry and equipped slot.
	/// </summary>
	public InvItemLight GetItemLight(InvItem myItem)
	{
		InvItemLight tempItem = new InvItemLight();

		tempItem.itemNetID = myItem.itemNetID;
		tempItem.invItemID = myItem.invItemID;

		tempItem.invItemName = myItem.invItemName;
		tempItem.invItemRealName = myItem.invItemRealName;
		tempItem.invItemDescription = myItem.invItemDescription;
		tempItem.spriteName = myItem.spriteName;
		tempItem.invItemCount = myItem.invItemCount;
		tempItem.equipped = myItem.equipped;
		tempItem.hierarchy = myItem.hierarchy;
		tempItem.itemValue = myItem.itemValue;
		tempItem.slotNum = myItem.slotNum;
		tempItem.autoSortToolbarSlot = myItem.autoSortToolbarSlot;
		tempItem.initCount = myItem.initCount;
		tempItem.initCountAI = myItem.initCountAI;
		tempItem.rewardCount = myItem.rewardCount;
		tempItem.maxAmmo = myItem.maxAmmo;
		tempItem.lowCountThreshold = myItem.lowCountThreshold;
		tempItem.stackable = myItem.stackable;
		tempItem.stackableContents = myItem.stackableContents;

		// Wrapped so that an exception while reading this field leaves the light copy's default in
		// place instead of aborting the whole conversion and, with it, the save.
		try
		{
			tempItem.canRepeatInShop = myItem.canRepeatInShop;
		}
		catch
		{
		}

		try
		{
			tempItem.nonStackableInShop = myItem.nonStackableInShop;
		}
		catch
		{
		}

		tempItem.specialDamage = myItem.specialDamage;
		tempItem.incendiaryDamage = myItem.incendiaryDamage;
		tempItem.throwDistance = myItem.throwDistance;
		tempItem.throwDamage = myItem.throwDamage;
		tempItem.touchDamage = myItem.touchDamage;
		tempItem.otherDamage = myItem.otherDamage;
		tempItem.meleeDamage = myItem.meleeDamage;
		tempItem.meleeNoHit = myItem.meleeNoHit;
		tempItem.nonLethal = myItem.nonLethal;
		tempItem.rapidFire = myItem.rapidFire;

		try
		{
			tempItem.shortRangeProjectile = myItem.shortRangeProjectile;
		}
		catch
		{
		}

		try
		{
			tempItem.longerRapidFire = myItem.longerRapidFire;
		}
		catch
		{
		}

		tempItem.noRefills = myItem.noRefills;
		tempItem.itemType = myItem.itemType;
		tempItem.weaponCode = myItem.weaponCode;
		tempItem.specificChunk = myItem.specificChunk;
		tempItem.specificSector = myItem.specificSector;
		tempItem.healthChange = myItem.healthChange;
		tempItem.statusEffect = myItem.statusEffect;
		tempItem.goesInToolbar = myItem.goesInToolbar;
		tempItem.cantBeCloned = myItem.cantBeCloned;
		// This field is copied without a guard here, while GetItem wraps the matching copy; an
		// exception here ends GetItemLight and is caught by Save's outer handler.
		tempItem.dontAutomaticallySelect = myItem.dontAutomaticallySelect;
		try
		{
			tempItem.thiefCantSteal = myItem.thiefCantSteal;
		}
		catch
		{
		}

		tempItem.dontSelectNPC = myItem.dontSelectNPC;
		tempItem.isWeapon = myItem.isWeapon;
		tempItem.isArmor = myItem.isArmor;
		tempItem.isArmorHead = myItem.isArmorHead;
		tempItem.questItem = myItem.questItem;

		try
		{
			tempItem.questItemCanBuy = myItem.questItemCanBuy;
		}
		catch
		{
		}

		tempItem.permanentHeadPiece = myItem.permanentHeadPiece;
		tempItem.behindHair = myItem.behindHair;
		tempItem.cantShowHair = myItem.cantShowHair;
		tempItem.cantShowHairAtAll = myItem.cantShowHairAtAll;
		tempItem.destroyAtLevelEnd = myItem.destroyAtLevelEnd;
		tempItem.specialMeleeTexture = myItem.specialMeleeTexture;
		tempItem.doSpill = myItem.doSpill;
		tempItem.canHaveStartingOwner = myItem.canHaveStartingOwner;
		tempItem.stealable = myItem.stealable;
		tempItem.treasureVal = myItem.treasureVal;
		tempItem.used = myItem.used;
		tempItem.addedToMoneyCount = myItem.addedToMoneyCount;
		tempItem.noSoundOnAgentHit = myItem.noSoundOnAgentHit;
		tempItem.weaponToBeLoaded = myItem.weaponToBeLoaded;
		tempItem.reactOnTouch = myItem.reactOnTouch;
		tempItem.noShadow = myItem.noShadow;
		tempItem.canCatchFire = myItem.canCatchFire;
		tempItem.rechargingItem = myItem.rechargingItem;
		tempItem.hasCharges = myItem.hasCharges;
		tempItem.startingItem = myItem.startingItem;
		tempItem.canBeUsedOnDoor = myItem.canBeUsedOnDoor;
		tempItem.canBeUsedOnWindow = myItem.canBeUsedOnWindow;
		tempItem.canBeUsedOnSafe = myItem.canBeUsedOnSafe;
		tempItem.canBeUsedOnComputer = myItem.canBeUsedOnComputer;
		tempItem.isKey = myItem.isKey;
		tempItem.isSafeCombination = myItem.isSafeCombination;

		try
		{
			tempItem.notInLoadoutMachine = myItem.notInLoadoutMachine;
		}
		catch
		{
		}

		try
		{
			tempItem.noCountText = myItem.noCountText;
		}
		catch
		{
		}

		try
		{
			tempItem.doesNoDamage = myItem.doesNoDamage;
		}
		catch
		{
		}

		tempItem.rechargeAmount = myItem.rechargeAmount;
		tempItem.addedToMoneyCount = myItem.addedToMoneyCount;
		tempItem.identifiedContents = myItem.identifiedContents;
		tempItem.cantDrop = myItem.cantDrop;
		tempItem.cantDropSpecificCharacter = myItem.cantDropSpecificCharacter;
		tempItem.characterExclusive = myItem.characterExclusive;
		tempItem.characterExclusiveSpecificCharacter = myItem.characterExclusiveSpecificCharacter;
		tempItem.hitSoundType = myItem.hitSoundType;
		tempItem.armorDepletionType = myItem.armorDepletionType;
		tempItem.startingChunk = myItem.startingChunk;
		tempItem.ownerID = myItem.ownerID;
		tempItem.canFix = myItem.canFix;
		tempItem.tiedToItemCode = myItem.tiedToItemCode;
		tempItem.Categories = myItem.Categories;
		tempItem.contents = myItem.contents;
		tempItem.chunks = myItem.chunks;
		tempItem.sectors = myItem.sectors;
		tempItem.speedMod = myItem.speedMod;
		tempItem.strengthMod = myItem.strengthMod;
		tempItem.accuracyMod = myItem.accuracyMod;
		tempItem.enduranceMod = myItem.enduranceMod;
		tempItem.shadowOffset = myItem.shadowOffset;
		tempItem.chanceToWear = myItem.chanceToWear;
		tempItem.gunKnockback = myItem.gunKnockback;
		tempItem.justAddedForNewCharacterEveryLevel = myItem.justAddedForNewCharacterEveryLevel;
		tempItem.dontFlash = myItem.dontFlash;
		tempItem.colliderSize = myItem.colliderSize;

		return tempItem;
	}

	/// <summary>
	/// Copies the four byte channels into the light colour. A colour of r 255, g 128, b 0, a 255
	/// comes back from GetColor32 with the same four values.
	/// </summary>
	public Color32Light GetColor32Light(Color32 myColor)
	{
		Color32Light tempColor = new Color32Light();
		tempColor.r = myColor.r;
		tempColor.g = myColor.g;
		tempColor.b = myColor.b;
		tempColor.a = myColor.a;

		return tempColor;
	}

	/// <summary>
	/// Inverse of GetColor32Light; it starts from a zeroed Color32 and sets all four channels, so
	/// no channel keeps a leftover value.
	/// </summary>
	public Color32 GetColor32(Color32Light myColor)
	{
		Color32 tempColor = new Color32();
		tempColor.r = myColor.r;
		tempColor.g = myColor.g;
		tempColor.b = myColor.b;
		tempColor.a = myColor.a;

		return tempColor;
	}

	/// <summary>
	/// Flattens a StatusEffect into its light form, keeping its name, the three timing values, the
	/// display flag, the infinite-time flag and the three flags that decide removal between levels,
	/// on death and on knockout.
	/// </summary>
	public StatusEffectLight GetStatusEffectLight(StatusEffect myStatusEffect)
	{
		StatusEffectLight tempStatusEffect = new StatusEffectLight();
		tempStatusEffect.statusEffectName = myStatusEffect.statusEffectName;
		tempStatusEffect.curTime = myStatusEffect.curTime;
		tempStatusEffect.prevTime = myStatusEffect.prevTime;
		tempStatusEffect.onDisplay = myStatusEffect.onDisplay;
		tempStatusEffect.startTime = myStatusEffect.startTime;
		tempStatusEffect.infiniteTime = myStatusEffect.infiniteTime;

		tempStatusEffect.keepBetweenLevels = myStatusEffect.keepBetweenLevels;
		tempStatusEffect.dontRemoveOnDeath = myStatusEffect.dontRemoveOnDeath;
		tempStatusEffect.removeOnKnockout = myStatusEffect.removeOnKnockout;

		return tempStatusEffect;
	}

	/// <summary>
	/// Builds a fresh StatusEffect from the saved light form with the same nine fields that
	/// GetStatusEffectLight writes; any other field of the new effect keeps the value its
	/// constructor gives it.
	/// </summary>
	public StatusEffect GetStatusEffect(StatusEffectLight myStatusEffect)
	{
		StatusEffect tempStatusEffect = new StatusEffect();
		tempStatusEffect.statusEffectName = myStatusEffect.statusEffectName;
		tempStatusEffect.curTime = myStatusEffect.curTime;
		tempStatusEffect.prevTime = myStatusEffect.prevTime;
		tempStatusEffect.onDisplay = myStatusEffect.onDisplay;
		tempStatusEffect.startTime = myStatusEffect.startTime;
		tempStatusEffect.infiniteTime = myStatusEffect.infiniteTime;
		tempStatusEffect.keepBetweenLevels = myStatusEffect.keepBetweenLevels;
		tempStatusEffect.dontRemoveOnDeath = myStatusEffect.dontRemoveOnDeath;
		tempStatusEffect.removeOnKnockout = myStatusEffect.removeOnKnockout;

		return tempStatusEffect;
	}

	/// <summary>
	/// Marks the slot's single-player or host save as unusable by overwriting it with an otherwise
	/// empty SaveGameData whose invalidate flag is true. IsValid2 then reports such a file as 1,
	/// not 2. The method does nothing unless this instance is the server player, so a client
	/// calling it, directly or through DepleteContinue2, writes nothing.
	/// </summary>
	public void Invalidate(bool isMultiplayer)
	{
		if(gc.serverPlayer)
		{
			try
			{
				// The host name is used for any multiplayer call; there is no client branch,
				// because only the server player gets past the check above.
				string savedGameName = "SavedGame";

				if(isMultiplayer == true)
				{
					savedGameName = "SavedGameHost";
				}

				// The slot prefix goes in front of the base name, so each save slot keeps its own
				// set of files in the same folder.
				string curPath = gc.sessionDataBig.GetSaveSlotText();

				// persistentDataPath is the default root. The My Documents folder is used instead
				// only on desktop builds with usingMyDocuments set that are neither Mac nor Linux
				// builds.
				string destination = Application.persistentDataPath;

				if(gc.consoleVersion == false)
				{
					if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
					{
						destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";

						// The game folder under My Documents is created first, because the
						// CloudData folder is created inside it next.
						if(!System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/"))
						{
							System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/");
						}
					}

					// CreateDirectory creates any missing parents, so this covers the
					// persistentDataPath case as well. The returned DirectoryInfo is not used.
					if(!System.IO.Directory.Exists(destination + "/CloudData/"))
					{
						System.IO.DirectoryInfo df = System.IO.Directory.CreateDirectory(destination + "/CloudData/");
					}

					// Checked a second time so that a creation that left no folder ends the method
					// with a log line, before any file is opened.
					if(!System.IO.Directory.Exists(destination + "/CloudData/"))
					{
						Debug.LogError("Could not create directory");
						return;
					}
				}

				// A new SaveGameData holds only default values; apart from invalidate, none of the
				// player's data is written, so an invalidated file cannot be loaded back into a
				// run.
				SaveGameData data = new SaveGameData();

				data.invalidate = true;

				if(gc.consoleVersion == false)
				{
					BinaryFormatter bf = new BinaryFormatter();
					// File.Create truncates an existing file, so the old save contents are
					// replaced outright. No temp file or backup is made here, unlike in Save.
					FileStream file = File.Create(destination + "/CloudData/" + curPath + savedGameName + ".dat");
					bf.Serialize(file, data);
					file.Close();
				}
				else
				{
					// Console builds skip all folder handling and store the object under the key
					// made of slot prefix plus base name, without an extension.
					gc.consoleFunctions.SaveData(data, curPath + savedGameName);
				}
			}
			catch
			{
				// Any exception during the write, including a failed folder creation, is logged
				// here and not passed on to the caller.
				Debug.LogError("Couldn't save game data!");
			}
		}
	}

	/// <summary>
	/// Writes an invalidated SavedGameClient file for the current slot, the client counterpart of
	/// Invalidate. It has no server-player check and always uses the client name. It follows the
	/// same folder rules, the same second check on the folder and the same overwrite with
	/// File.Create.
	/// </summary>
	public void CreateSavedGameClient()
	{
		try
		{
			string destination = Application.persistentDataPath;

			if(gc.consoleVersion == false)
			{
				if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
				{
					destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";

					if(!System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/"))
					{
						System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/");
					}
				}

				if(!System.IO.Directory.Exists(destination + "/CloudData/"))
				{
					System.IO.DirectoryInfo df = System.IO.Directory.CreateDirectory(destination + "/CloudData/");
				}

				if(!System.IO.Directory.Exists(destination + "/CloudData/"))
				{
					Debug.LogError("Could not create directory");
					return;
				}
			}

			SaveGameData data = new SaveGameData();

			data.invalidate = true;

			string curPath = gc.sessionDataBig.GetSaveSlotText();
			if(gc.consoleVersion == false)
			{
				BinaryFormatter bf = new BinaryFormatter();
				FileStream file = File.Create(destination + "/CloudData/" + curPath + "SavedGameClient.dat");
				bf.Serialize(file, data);
				file.Close();
			}
			else
			{
				gc.consoleFunctions.SaveData(data, curPath + "SavedGameClient");
			}
		}
		catch
		{
			Debug.LogError("Couldn't save game data!");
		}
	}

	/// <summary>
	/// First step of the save check: picks the file name from the two flags, then hands over to
	/// IsValid2. Single player uses SavedGame whatever isClient says; in multiplayer, isClient
	/// picks SavedGameClient and otherwise SavedGameHost. On desktop only the file's existence is
	/// tested here and the contents are read in IsValid2.
	/// </summary>
	public void IsValid(bool isMultiplayer, bool isClient)
	{
		gc = GameController.gameController;

		string savedGameName = "SavedGame";

		if(isMultiplayer == true)
		{
			if(isClient == true)
			{
				savedGameName = "SavedGameClient";
			}
			else
			{
				savedGameName = "SavedGameHost";
			}
		}

		string curPath = gc.sessionDataBig.GetSaveSlotText();
		if(gc.consoleVersion == true)
		{
			// On consoles the result is not handled here; IsValid2 is left to receive the loaded
			// object as mySaveObject.
			gc.consoleFunctions.LoadData(curPath + savedGameName, "IsValid", false);
		}
		else
		{
			string destination = Application.persistentDataPath;

			if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
			{
				destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
			}

			if(System.IO.File.Exists(destination + "/CloudData/" + curPath + savedGameName + ".dat"))
			{
				IsValid2(true, null, isMultiplayer, isClient);
			}
			else
			{
				IsValid2(false, null, isMultiplayer, isClient);
			}
		}
	}

	/// <summary>
	/// Second step of the save check: writes 2 to the matching menuGUI field when a file exists and
	/// is not invalidated, and 1 in every other case. The three fields are onlineHostSaveValid,
	/// onlineClientSaveValid and offlineSaveValid. Example: a host file written by Invalidate is
	/// read, its invalidate flag is true, so the code falls through and onlineHostSaveValid becomes
	/// 1.
	/// </summary>
	public void IsValid2(bool foundFile, object mySaveObject, bool isMultiplayer, bool isClient)
	{
		try
		{
			if(foundFile == true)
			{
				// The name is worked out again with the same table as IsValid, because this method
				// can be reached without going through it.
				string savedGameName = "SavedGame";

				if(isMultiplayer == true)
				{
					if(isClient == true)
					{
						savedGameName = "SavedGameClient";
					}
					else
					{
						savedGameName = "SavedGameHost";
					}
				}

				SaveGameData data = null;

				string curPath = gc.sessionDataBig.GetSaveSlotText();
				if(gc.consoleVersion == true)
				{
					// On consoles the object handed in is cast directly; if it is null, data is
					// null and the first field read below throws, which the catch turns into a
					// result of 1.
					data = (SaveGameData)mySaveObject;
				}
				else
				{
					string destination = Application.persistentDataPath;

					if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
					{
						destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
					}

					BinaryFormatter bf = new BinaryFormatter();
					// FileMode.Open requires the file to exist; if it was removed after IsValid's
					// check, the exception goes to the catch and the result is 1.
					FileStream file = File.Open(destination + "/CloudData/" + curPath + savedGameName + ".dat", FileMode.Open);
					data = (SaveGameData)bf.Deserialize(file);
					file.Close();
				}

				// isValidMultiplayerCheck is only updated for multiplayer checks that read a file,
				// and it mirrors that file's multiplayerMode. A missing file, an error or a
				// single-player check leaves its previous value.
				if(isMultiplayer)
				{
					if(data.multiplayerMode == true)
					{
						isValidMultiplayerCheck = true;
					}
					else
					{
						isValidMultiplayerCheck = false;
					}
				}

				// Only a file that was not invalidated counts as valid. The early return stops the
				// code below from overwriting the 2 with a 1.
				if(data.invalidate == false)
				{
					if(isMultiplayer == true)
					{
						if(isClient == false)
						{
							gc.menuGUI.onlineHostSaveValid = 2;
						}
						else
						{
							gc.menuGUI.onlineClientSaveValid = 2;
						}
					}
					else
					{
						gc.menuGUI.offlineSaveValid = 2;
					}
					return;
				}
			}

			// Reached when no file was found or the file was invalidated; both cases report 1.
			if(isMultiplayer == true)
			{
				if(isClient == false)
				{
					gc.menuGUI.onlineHostSaveValid = 1;
				}
				else
				{
					gc.menuGUI.onlineClientSaveValid = 1;
				}
			}
			else
			{
				gc.menuGUI.offlineSaveValid = 1;
			}
		}
		catch
		{
			// Any failure while reading or casting is logged, then reported as 1, so the menu
			// never sees a save that could not be read as valid.
			Debug.LogError("Error in IsValid2");

			if(isMultiplayer == true)
			{
				if(isClient == false)
				{
					gc.menuGUI.onlineHostSaveValid = 1;
				}
				else
				{
					gc.menuGUI.onlineClientSaveValid = 1;
				}
			}
			else
			{
				gc.menuGUI.offlineSaveValid = 1;
			}
		}
	}

	/// <summary>
	/// Takes one continue off the stored save, in two steps like IsValid. The name comes from
	/// gc.multiplayerMode: SavedGameHost in multiplayer, otherwise SavedGame, so a client file is
	/// never touched here.
	/// </summary>
	public void DepleteContinue()
	{
		string savedGameName = "SavedGame";

		if(gc.multiplayerMode == true)
		{
			savedGameName = "SavedGameHost";
		}

		string curPath = gc.sessionDataBig.GetSaveSlotText();
		if(gc.consoleVersion == true)
		{
			// On consoles DepleteContinue2 is left to receive the loaded object.
			gc.consoleFunctions.LoadData(curPath + savedGameName, "DepleteContinue", false);
		}
		else
		{
			string destination = Application.persistentDataPath;

			if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
			{
				destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
			}

			if(System.IO.File.Exists(destination + "/CloudData/" + curPath + savedGameName + ".dat"))
			{
				DepleteContinue2(true, null);
			}
			else
			{
				DepleteContinue2(false, null);
			}
		}
	}

	/// <summary>
	/// Reads the save, takes one off its continues count, and either writes it back or invalidates
	/// it when the count reaches 0. Example: a stored count of 3 becomes 2 and the file is
	/// rewritten; a count of 1 becomes 0 and Invalidate is called instead. Unlike the other second
	/// steps it has no catch, so a read or write exception reaches the caller.
	/// </summary>
	public void DepleteContinue2(bool foundFile, object mySaveObject)
	{
		if(foundFile == true)
		{
			string savedGameName = "SavedGame";

			if(gc.multiplayerMode == true)
			{
				savedGameName = "SavedGameHost";
			}

			SaveGameData data = null;
			string curPath = gc.sessionDataBig.GetSaveSlotText();
			if(gc.consoleVersion == true)
			{
				// Console object cast; if it is null, the decrement below throws to the caller.
				data = (SaveGameData)mySaveObject;
			}
			else
			{
				string destination = Application.persistentDataPath;

				if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
				{
					destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
				}

				BinaryFormatter bf = new BinaryFormatter();
				FileStream file = File.Open(destination + "/CloudData/" + curPath + savedGameName + ".dat", FileMode.Open);
				data = (SaveGameData)bf.Deserialize(file);
				file.Close();
			}

			// The check is for exactly 0 after the decrement, so a stored value that was already 0
			// or below goes on to be rewritten rather than invalidated.
			data.continues--;

			if(data.continues == 0)
			{
				// Invalidate writes only on the server player, so for any other caller the file is
				// left with its old count and nothing is saved.
				Invalidate(gc.multiplayerMode);
			}
			else
			{
				if(gc.consoleVersion == true)
				{
					gc.consoleFunctions.SaveData(data, curPath + savedGameName);
				}
				else
				{
					string destination = Application.persistentDataPath;

					if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
					{
						destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
					}

					BinaryFormatter bf = new BinaryFormatter();

					// Overwrites the file in place with File.Create, with no temp file or backup,
					// unlike Save.
					FileStream file = File.Create(destination + "/CloudData/" + curPath + savedGameName + ".dat");
					bf.Serialize(file, data);
					file.Close();
				}
			}

			// Set after either branch, so a caller can read the remaining count even when the save
			// was invalidated (0 in that case).
			depletedContinue = true;
			continuesAfterDepletion = data.continues;
		}
		else
		{
			// With no stored save there is nothing to decrement, so an invalidated file is written
			// instead. Note that the two flags above stay unchanged on this path.
			Invalidate(gc.multiplayerMode);
		}
	}

	/// <summary>
	/// Writes the whole session to the slot's save file. Nothing is written in debug mode, the free
	/// version or demo mode. The save is built field by field from gc.sessionData and
	/// gc.sessionDataBig, with most per-player values stored as whole arrays. Any exception in the
	/// outer try is logged and the save is dropped.
	/// </summary>
	public void Save()
	{
		if(gc.debugMode || gc.freeVersion == true || gc.demoMode == true)
		{
			return;
		}

		if(gc.serverPlayer || !gc.serverPlayer)
		{
			try
			{
				string destination = Application.persistentDataPath;

				if(gc.consoleVersion == false)
				{
					if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
					{
						destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";

						if(!System.IO.Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/"))
						{
							System.IO.Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/");
						}
					}

					if(!System.IO.Directory.Exists(destination + "/CloudData/"))
					{
						System.IO.DirectoryInfo df = System.IO.Directory.CreateDirectory(destination + "/CloudData/");
					}

					if(!System.IO.Directory.Exists(destination + "/CloudData/"))
					{
						Debug.LogError("Could not create directory");
						return;
					}
				}

				SaveGameData data = new SaveGameData();

				// The random seed letter and number are saved so that Load2 can put them back into
				// the session.
				data.randomSeedLetter = gc.sessionData.randomSeedLetter;
				data.randomSeedNum = gc.sessionData.randomSeedNum;
				try
				{
					// A server reads the game code from its own session data, while a client takes
					// it from its player agent's objectMultExtraVars. LoadClient2 later compares
					// this value so that a client save is only restored into the game it came
					// from.
					if(gc.serverPlayer)
					{
						data.gameCode = gc.sessionData.gameCode;
					}
					else
					{
						data.gameCode = gc.playerAgent.objectMultExtraVars.gameCode;
					}
				}
				catch
				{
				}

				data.filled = gc.sessionData.filled;
				data.agentName = gc.sessionData.agentName;
				data.agentOriginalName = gc.sessionData.agentOriginalName;
				data.gender = gc.sessionData.gender;
				data.firstName = gc.sessionData.firstName;
				data.lastName = gc.sessionData.lastName;
				data.health = gc.sessionData.health;
				data.healthMax = gc.sessionData.healthMax;
				data.ghost = gc.sessionData.ghost;
				data.zombified = gc.sessionData.zombified;
				data.loud = gc.sessionData.loud;
				data.shapeShifter = gc.sessionData.shapeShifter;
				data.inhuman = gc.sessionData.inhuman;
				data.enforcer = gc.sessionData.enforcer;
				data.shirtless = gc.sessionData.shirtless;
				data.pantsless = gc.sessionData.pantsless;
				data.scary = gc.sessionData.scary;
				// Wrapped so that an exception reading these two values leaves them unset in the
				// save instead of aborting it.
				try
				{
					data.feelingLucky = gc.sessionData.feelingLucky;
					data.feelingUnlucky = gc.sessionData.feelingUnlucky;
				}
				catch
				{
				}
				data.confused = gc.sessionData.confused;
				data.upperCrusty = gc.sessionData.upperCrusty;
				data.hardToSeeFromDistance = gc.sessionData.hardToSeeFromDistance;
				data.timeSinceLastTookDrugs = gc.sessionData.timeSinceLastTookDrugs;

				data.enduranceStatDefault = gc.sessionData.enduranceStatDefault;
				data.enduranceStatMod = gc.sessionData.enduranceStatMod;
				data.speedMax = gc.sessionData.speedMax;
				data.speedStatDefault = gc.sessionData.speedStatDefault;
				data.speedStatMod = gc.sessionData.speedStatMod;
				data.strength = gc.sessionData.strength;
				data.strengthMax = gc.sessionData.strengthMax;
				data.strengthStatDefault = gc.sessionData.strengthStatDefault;
				data.strengthStatMod = gc.sessionData.strengthStatMod;
				data.accuracyStatDefault = gc.sessionData.accuracyStatDefault;
				data.accuracyStatMod = gc.sessionData.accuracyStatMod;
				data.critChance = gc.sessionData.critChance;
				data.employerNum = gc.sessionData.employerNum;
				data.debtAmount = gc.sessionData.debtAmount;
				try
				{
					data.investment = gc.sessionData.investment;
				}
				catch
				{
				}
				try
				{
					data.levelsGained = gc.sessionData.levelsGained;
				}
				catch
				{
				}
				data.deathMethod = gc.sessionData.deathMethod;
				data.deathMethodItem = gc.sessionData.deathMethodItem;
				data.deathMethodObject = gc.sessionData.deathMethodObject;
				data.deathKiller = gc.sessionData.deathKiller;
				data.modMeleeSkill = gc.sessionData.modMeleeSkill;
				data.modGunSkill = gc.sessionData.modGunSkill;
				data.modToughness = gc.sessionData.modToughness;
				data.modVigilant = gc.sessionData.modVigilant;
				
				try
				{
					// Only the local player agent's colour index is stored. LoadClient2 uses it as
					// the index into the saved per-player arrays; Load2 sets it as
					// gc.loadedPlayerColor.
					data.playerColor = gc.playerAgent.playerColor;
				}
				catch
				{
				}

				// The saved array always has 30 entries, but only indices below the session
				// array's length get a list; any later entries stay null, and Load2 treats a null
				// entry as an empty list.
				data.statusEffectList = new List<StatusEffectLight>[30];
				for(int i = 0; i < gc.sessionData.statusEffectList.Length; i++)
				{
					data.statusEffectList[i] = new List<StatusEffectLight>();
					// A null session list still gets an empty list in the save, so the entry at
					// that index is never null for indices the loop reaches.
					if(gc.sessionData.statusEffectList[i] != null)
					{
						for(int j = 0; j < gc.sessionData.statusEffectList[i].Count; j++)
						{
							StatusEffectLight tempStatusEffect = GetStatusEffectLight(gc.sessionData.statusEffectList[i][j]);
							data.statusEffectList[i].Add(tempStatusEffect);
						}
					}
				}

				data.invItemList = new List<InvItemLight>[30];
				for(int i = 0; i < gc.sessionData.invItemList.Length; i++)
				{
					data.invItemList[i] = new List<InvItemLight>();
					if(gc.sessionData.invItemList[i] != null)
					{
						for(int j = 0; j < gc.sessionData.invItemList[i].Count; j++)
						{
							InvItemLight tempItem = GetItemLight(gc.sessionData.invItemList[i][j]);
							// Clients swap quest items, keys, keycards and safe combinations for a
							// blank InvItemLight rather than dropping them, so the count and order
							// of entries stay the same. Example: a client inventory of A, Key, B
							// is saved as A, blank, B.
							if(gc.serverPlayer == false)
							{
								if(tempItem.questItem || tempItem.invItemName == "Key" || tempItem.invItemName == "KeyCard" || tempItem.invItemName == "SafeCombination")
								{
									tempItem = new InvItemLight();
								}
							}
							data.invItemList[i].Add(tempItem);
						}
					}
				}

				// The trait lists are assigned as a whole, not converted, so whatever holds them
				// is written as it is.
				data.traitList = gc.sessionData.traitList;

				// Each equipment array has 30 slots. A null session entry stays null in the save,
				// and Load2 and LoadClient2 check for null before rebuilding.
				data.equippedWeapon = new InvItemLight[30];
				data.equippedSpecialAbility = new InvItemLight[30];
				data.equippedArmor = new InvItemLight[30];
				data.equippedArmorHead = new InvItemLight[30];
				data.defaultArmorHead = new InvItemLight[30];
				// The loop runs to 30 and indexes all five session equipment arrays directly, so
				// each of them needs at least 30 entries or the exception ends the save.
				for(int i = 0; i < data.equippedWeapon.Length; i++)
				{
					if(gc.sessionData.equippedWeapon[i] != null)
					{
						data.equippedWeapon[i] = GetItemLight(gc.sessionData.equippedWeapon[i]);
					}

					if(gc.sessionData.equippedSpecialAbility[i] != null)
					{
						data.equippedSpecialAbility[i] = GetItemLight(gc.sessionData.equippedSpecialAbility[i]);
					}

					if(gc.sessionData.equippedArmor[i] != null)
					{
						data.equippedArmor[i] = GetItemLight(gc.sessionData.equippedArmor[i]);
					}

					if(gc.sessionData.equippedArmorHead[i] != null)
					{
						data.equippedArmorHead[i] = GetItemLight(gc.sessionData.equippedArmorHead[i]);
					}

					if(gc.sessionData.defaultArmorHead[i] != null)
					{
						data.defaultArmorHead[i] = GetItemLight(gc.sessionData.defaultArmorHead[i]);
					}
				}

				data.skillPoints = gc.sessionData.skillPoints;
				data.skillLevel = gc.sessionData.skillLevel;
				data.drankAlcoholicBeverages = gc.sessionData.drankAlcoholicBeverages;
				data.usedOnlyFists = gc.sessionData.usedOnlyFists;
				data.bigQuest = gc.sessionData.bigQuest;
				data.bigQuestStatusGame = gc.sessionData.bigQuestStatusGame;
				data.bigQuestStatusTheme = gc.sessionData.bigQuestStatusTheme;
				data.bigQuestCountGame = gc.sessionData.bigQuestCountGame;
				data.bigQuestCountTheme = gc.sessionData.bigQuestCountTheme;
				data.gangbangersKilled = gc.sessionData.gangbangersKilled;
				data.gravestonesDestroyed = gc.sessionData.gravestonesDestroyed;
				// Stock price values are wrapped so that a failure here does not cost the rest of
				// the save.
				try
				{
					data.stockPrice = gc.sessionData.stockPrice;
					data.currentStockPrice = gc.sessionData.currentStockPrice;
				}
				catch
				{
				}
				data.skinColor = new Color32Light[30];
				data.hairColor = new Color32Light[30];
				data.facialHairColor = new Color32Light[30];
				data.bodyColor = new Color32Light[30];
				data.legsColor = new Color32Light[30];
				data.eyesColor = new Color32Light[30];

				// Every one of the 30 colour slots is converted without a null check. Color32 is a
				// struct, so each slot has a value, and each of the six session colour arrays
				// needs at least 30 entries.
				for(int i = 0; i < data.skinColor.Length; i++)
				{
					data.skinColor[i] = GetColor32Light(gc.sessionData.skinColor[i]);
					data.hairColor[i] = GetColor32Light(gc.sessionData.hairColor[i]);
					data.facialHairColor[i] = GetColor32Light(gc.sessionData.facialHairColor[i]);
					data.bodyColor[i] = GetColor32Light(gc.sessionData.bodyColor[i]);
					data.legsColor[i] = GetColor32Light(gc.sessionData.legsColor[i]);
					data.eyesColor[i] = GetColor32Light(gc.sessionData.eyesColor[i]);
				}

				data.skinColorName = gc.sessionData.skinColorName;
				data.hairColorName = gc.sessionData.hairColorName;
				data.facialHairColorName = gc.sessionData.facialHairColorName;

				data.hairType = gc.sessionData.hairType;
				data.facialHairType = gc.sessionData.facialHairType;
				data.headPieceType = gc.sessionData.headPieceType;

				data.canHaveFacialHair = gc.sessionData.canHaveFacialHair;

				data.cantShowHairUnderHeadPiece = gc.sessionData.cantShowHairUnderHeadPiece;

				data.customCharacterData = gc.sessionData.customCharacterData;

				data.endStats = gc.sessionData.endStats;

				data.syringesIdentified = gc.sessionData.syringesIdentified;
				data.syringeReferences = gc.sessionData.syringeReferences;
				data.syringeColorsAvailable = gc.sessionData.syringeColorsAvailable;

				data.questItemsGiven = gc.sessionData.questItemsGiven;

				// The loadout and starting item lists come from sessionDataBig, not sessionData,
				// and are assigned as a whole.
				data.loadoutsForMachine1 = gc.sessionDataBig.loadoutsForMachine1;
				data.loadoutsForMachine2 = gc.sessionDataBig.loadoutsForMachine2;
				data.loadoutsForMachine3 = gc.sessionDataBig.loadoutsForMachine3;
				data.loadoutsForMachine4 = gc.sessionDataBig.loadoutsForMachine4;

				data.characterStartingItems1 = gc.sessionDataBig.characterStartingItems1;
				data.characterStartingItems2 = gc.sessionDataBig.characterStartingItems2;
				data.characterStartingItems3 = gc.sessionDataBig.characterStartingItems3;
				data.characterStartingItems4 = gc.sessionDataBig.characterStartingItems4;

				data.usedChunks = gc.sessionData.usedChunks;

				data.challenges = gc.sessionDataBig.challenges;
				data.originalChallenges = gc.sessionDataBig.originalChallenges;

				data.coopMode = gc.sessionDataBig.coopMode;
				data.fourPlayerMode = gc.sessionDataBig.fourPlayerMode;
				data.threePlayer = gc.sessionDataBig.threePlayer;
				data.multiplayerMode = gc.sessionDataBig.multiplayerMode;
				data.curLevel = gc.sessionDataBig.curLevel;
				data.curLevelEndless = gc.sessionDataBig.curLevelEndless;

				data.didCanalHoles = gc.sessionData.didCanalHoles;

				// The level theme is taken from the GameController itself, while Load2 writes it
				// back into sessionData.levelTheme.
				data.levelTheme = gc.levelTheme;

				// The continues count saved here is the one DepleteContinue2 later lowers and
				// tests against 0.
				data.continues = gc.sessionData.continues;

				string savedGameName = "SavedGame";

				// The file name depends on gc.multiplayerMode and serverPlayer, unlike IsValid and
				// Load, which get the mode as a parameter.
				if(gc.multiplayerMode)
				{
					if(gc.serverPlayer)
					{
						savedGameName = "SavedGameHost";
					}
					else
					{
						savedGameName = "SavedGameClient";
					}
				}

				string curPath = gc.sessionDataBig.GetSaveSlotText();

				// Console builds skip the temp-file step and write straight to the slot key.
				if(gc.consoleVersion == true)
				{
					gc.consoleFunctions.SaveData(data, curPath + savedGameName);
				}
				else
				{
					BinaryFormatter bf = new BinaryFormatter();
					// The data goes to a separate Temp.dat first, so the real save file is only
					// replaced once serializing has finished; an exception during Serialize leaves
					// the old save untouched.
					FileStream file = File.Create(destination + "/CloudData/Temp.dat");

					// File.Replace needs the target file to exist already, so on a slot's first
					// save an empty file is created and closed here. That empty file is what the
					// first replace moves into the backup.
					if(!File.Exists(destination + "/CloudData/" + curPath + savedGameName + ".dat"))
					{
						File.Create(destination + "/CloudData/" + curPath + savedGameName + ".dat").Close();
					}

					bf.Serialize(file, data);
					file.Close();

					// Moves Temp.dat over the real save and moves the file's previous contents to
					// Backup<name>.dat under BackupData. That backup is the file Load and
					// LoadClient read when secondTry is true.
					File.Replace(destination + "/CloudData/Temp.dat", destination + "/CloudData/" + curPath + savedGameName + ".dat", destination + "/BackupData/" + curPath + "Backup" + savedGameName + ".dat");
				}
			}
			catch
			{
				Debug.LogError("Couldn't save game data!");
			}
		}
	}

	/// <summary>
	/// First step of loading a single-player or host save. With secondTry set, it looks for the
	/// backup file under BackupData instead of the CloudData file. Client saves go through
	/// LoadClient instead.
	/// </summary>
	public void Load(bool secondTry, bool isMultiplayer)
	{
		gc = GameController.gameController;

		string savedGameName = "SavedGame";

		if(isMultiplayer)
		{
			savedGameName = "SavedGameHost";
		}

		string curPath = gc.sessionDataBig.GetSaveSlotText();
		// Built here only for the desktop existence check; Load2 builds the same path again for
		// the actual read.
		string destString = "/CloudData/" + curPath + savedGameName + ".dat";
		if(secondTry == true)
		{
			destString = "/BackupData/" + curPath + "Backup" + savedGameName + ".dat";
		}

		if(gc.consoleVersion == true)
		{
			// On consoles the key is always the main slot key and secondTry is passed along; Load2
			// then gets the loaded object.
			gc.consoleFunctions.LoadData(curPath + savedGameName, "Load", secondTry);
		}
		else
		{
			string destination = Application.persistentDataPath;

			if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
			{
				destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
			}

			if(System.IO.File.Exists(destination + destString))
			{
				Load2(secondTry, true, null, isMultiplayer);
			}
			else
			{
				Load2(secondTry, false, null, isMultiplayer);
			}
		}
	}

	/// <summary>
	/// Second step of loading: reads the SaveGameData and writes every saved field back into
	/// gc.sessionData and gc.sessionDataBig for all players at once. When foundFile is false
	/// nothing happens at all, and loadedGame is not changed. An exception partway leaves the
	/// fields already assigned in place. On a first try it starts one more load from the backup; a
	/// failed backup load is only logged.
	/// </summary>
	public void Load2(bool secondTry, bool foundFile, object mySaveObject, bool isMultiplayer)
	{
		gc = GameController.gameController;

		string savedGameName = "SavedGame";

		if(isMultiplayer)
		{
			savedGameName = "SavedGameHost";
		}

		// Rebuilds the same path as Load, because this method is reached directly from the console
		// side as well.
		string curPath = gc.sessionDataBig.GetSaveSlotText();
		string destString = "/CloudData/" + curPath + savedGameName + ".dat";

		if(secondTry == true)
		{
			destString = "/BackupData/" + curPath + "Backup" + savedGameName + ".dat";
		}

		if(foundFile == true)
		{
			try
			{
				SaveGameData data = null;
				if(gc.consoleVersion == true)
				{
					// Console object cast; if it is null, the first field read throws and the
					// catch below moves on to the backup.
					data = (SaveGameData)mySaveObject;
				}
				else
				{
					string destination = Application.persistentDataPath;

					if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
					{
						destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
					}

					BinaryFormatter bf = new BinaryFormatter();
					// Opens whichever of the main or backup file destString points at, so the
					// retry through Load(true) reads the file that the last save's replace made.
					FileStream file = File.Open(destination + destString, FileMode.Open);
					data = (SaveGameData)bf.Deserialize(file);
					file.Close();
				}
				
				gc.sessionData.randomSeedLetter = data.randomSeedLetter;
				gc.sessionData.randomSeedNum = data.randomSeedNum;
				// Wrapped so that an exception on this value does not stop the rest of the load.
				try
				{
					gc.sessionData.gameCode = data.gameCode;
				}
				catch
				{
				}
				gc.sessionData.filled = data.filled;
				gc.sessionData.agentName = data.agentName;
				gc.sessionData.agentOriginalName = data.agentOriginalName;
				gc.sessionData.gender = data.gender;
				gc.sessionData.firstName = data.firstName;
				gc.sessionData.lastName = data.lastName;
				gc.sessionData.health = data.health;
				gc.sessionData.healthMax = data.healthMax;
				gc.sessionData.health = data.health;
				gc.sessionData.ghost = data.ghost;
				gc.sessionData.zombified = data.zombified;
				gc.sessionData.loud = data.loud;
				gc.sessionData.shapeShifter = data.shapeShifter;
				gc.sessionData.inhuman = data.inhuman;
				gc.sessionData.enforcer = data.enforcer;
				gc.sessionData.shirtless = data.shirtless;
				gc.sessionData.pantsless = data.pantsless;
				gc.sessionData.scary = data.scary;
				try
				{
					gc.sessionData.feelingLucky = data.feelingLucky;
					gc.sessionData.feelingUnlucky = data.feelingUnlucky;
				}
				catch
				{
				}
				gc.sessionData.confused = data.confused;
				try
				{
					gc.sessionData.upperCrusty = data.upperCrusty;
				}
				catch
				{
				}
				gc.sessionData.hardToSeeFromDistance = data.hardToSeeFromDistance;
				gc.sessionData.timeSinceLastTookDrugs = data.timeSinceLastTookDrugs;

				gc.sessionData.enduranceStatDefault = data.enduranceStatDefault;
				gc.sessionData.enduranceStatMod = data.enduranceStatMod;
				gc.sessionData.speedMax = data.speedMax;
				gc.sessionData.speedStatDefault = data.speedStatDefault;
				gc.sessionData.speedStatMod = data.speedStatMod;
				gc.sessionData.strength = data.strength;
				gc.sessionData.strengthMax = data.strengthMax;
				gc.sessionData.strengthStatDefault = data.strengthStatDefault;
				gc.sessionData.strengthStatMod = data.strengthStatMod;
				gc.sessionData.accuracyStatDefault = data.accuracyStatDefault;
				gc.sessionData.accuracyStatMod = data.accuracyStatMod;
				gc.sessionData.critChance = data.critChance;
				gc.sessionData.employerNum = data.employerNum;
				gc.sessionData.debtAmount = data.debtAmount;
				try
				{
					gc.sessionData.investment = data.investment;
				}
				catch
				{
				}
				try
				{
					gc.sessionData.levelsGained = data.levelsGained;
				}
				catch
				{
				}
				gc.sessionData.deathMethod = data.deathMethod;
				gc.sessionData.deathMethodItem = data.deathMethodItem;
				gc.sessionData.deathMethodObject = data.deathMethodObject;
				gc.sessionData.deathKiller = data.deathKiller;
				gc.sessionData.modMeleeSkill = data.modMeleeSkill;
				gc.sessionData.modGunSkill = data.modGunSkill;
				gc.sessionData.modToughness = data.modToughness;
				gc.sessionData.modVigilant = data.modVigilant;
				try
				{
					// The saved colour goes to gc.loadedPlayerColor and not to the player agent,
					// so whatever reads that field decides how it is used.
					gc.loadedPlayerColor = data.playerColor;
				}
				catch
				{
				}

				// Each session list is replaced by a new list even when the saved entry is null,
				// so no status effects from before the load stay behind. The loop runs over the
				// saved length, 30 for files written by Save.
				for(int i = 0; i < data.statusEffectList.Length; i++)
				{
					gc.sessionData.statusEffectList[i] = new List<StatusEffect>();
					if(data.statusEffectList[i] != null)
					{
						for(int j = 0; j < data.statusEffectList[i].Count; j++)
						{
							StatusEffect tempStatusEffect = GetStatusEffect(data.statusEffectList[i][j]);
							gc.sessionData.statusEffectList[i].Add(tempStatusEffect);
						}
					}
				}
				
				// Same pattern for inventories: a fresh list per index, filled through GetItem,
				// which also loads each item's sprite. Blank entries a client saved come back as
				// default items.
				for(int i = 0; i < data.invItemList.Length; i++)
				{
					gc.sessionData.invItemList[i] = new List<InvItem>();
					if(data.invItemList[i] != null)
					{
						for(int j = 0; j < data.invItemList[i].Count; j++)
						{
							InvItem tempItem = GetItem(data.invItemList[i][j]);
							gc.sessionData.invItemList[i].Add(tempItem);
						}
					}
				}

				gc.sessionData.traitList = data.traitList;

				// The five equipment arrays are replaced with fresh 30-slot arrays, so a slot that
				// was null in the save becomes null in the session instead of keeping an older
				// item.
				gc.sessionData.equippedWeapon = new InvItem[30];
				gc.sessionData.equippedSpecialAbility = new InvItem[30];
				gc.sessionData.equippedArmor = new InvItem[30];
				gc.sessionData.equippedArmorHead = new InvItem[30];
				gc.sessionData.defaultArmorHead = new InvItem[30];
				for(int i = 0; i < gc.sessionData.equippedWeapon.Length; i++)
				{
					if(data.equippedWeapon[i] != null)
					{
						gc.sessionData.equippedWeapon[i] = GetItem(data.equippedWeapon[i]);
					}

					if(data.equippedSpecialAbility[i] != null)
					{
						gc.sessionData.equippedSpecialAbility[i] = GetItem(data.equippedSpecialAbility[i]);
					}

					if(data.equippedArmor[i] != null)
					{
						gc.sessionData.equippedArmor[i] = GetItem(data.equippedArmor[i]);
					}

					if(data.equippedArmorHead[i] != null)
					{
						gc.sessionData.equippedArmorHead[i] = GetItem(data.equippedArmorHead[i]);
					}

					if(data.defaultArmorHead[i] != null)
					{
						gc.sessionData.defaultArmorHead[i] = GetItem(data.defaultArmorHead[i]);
					}
				}

				gc.sessionData.skillPoints = data.skillPoints;
				gc.sessionData.skillLevel = data.skillLevel;
				gc.sessionData.drankAlcoholicBeverages = data.drankAlcoholicBeverages;
				gc.sessionData.usedOnlyFists = data.usedOnlyFists;
				gc.sessionData.bigQuest = data.bigQuest;
				gc.sessionData.bigQuestStatusGame = data.bigQuestStatusGame;
				gc.sessionData.bigQuestStatusTheme = data.bigQuestStatusTheme;
				gc.sessionData.bigQuestCountGame = data.bigQuestCountGame;
				gc.sessionData.bigQuestCountTheme = data.bigQuestCountTheme;
				gc.sessionData.gangbangersKilled = data.gangbangersKilled;
				gc.sessionData.gravestonesDestroyed = data.gravestonesDestroyed;
				try
				{
					gc.sessionData.stockPrice = data.stockPrice;
					gc.sessionData.currentStockPrice = data.currentStockPrice;
				}
				catch
				{
				}
				// The six colour arrays are rebuilt with 30 default entries. A slot whose light
				// colour is null keeps a Color32 of 0,0,0,0.
				gc.sessionData.skinColor = new Color32[30];
				gc.sessionData.hairColor = new Color32[30];
				gc.sessionData.facialHairColor = new Color32[30];
				gc.sessionData.bodyColor = new Color32[30];
				gc.sessionData.legsColor = new Color32[30];
				gc.sessionData.eyesColor = new Color32[30];

				for(int i = 0; i < gc.sessionData.skinColor.Length; i++)
				{
					if(data.skinColor[i] != null)
					{
						gc.sessionData.skinColor[i] = GetColor32(data.skinColor[i]);
					}
					if(data.hairColor[i] != null)
					{
						gc.sessionData.hairColor[i] = GetColor32(data.hairColor[i]);
					}
					if(data.facialHairColor[i] != null)
					{
						gc.sessionData.facialHairColor[i] = GetColor32(data.facialHairColor[i]);
					}
					if(data.bodyColor[i] != null)
					{
						gc.sessionData.bodyColor[i] = GetColor32(data.bodyColor[i]);
					}
					if(data.legsColor[i] != null)
					{
						gc.sessionData.legsColor[i] = GetColor32(data.legsColor[i]);
					}
					if(data.eyesColor[i] != null)
					{
						gc.sessionData.eyesColor[i] = GetColor32(data.eyesColor[i]);
					}
				}

				gc.sessionData.skinColorName = data.skinColorName;
				gc.sessionData.hairColorName = data.hairColorName;
				gc.sessionData.facialHairColorName = data.facialHairColorName;

				gc.sessionData.hairType = data.hairType;
				gc.sessionData.facialHairType = data.facialHairType;
				gc.sessionData.headPieceType = data.headPieceType;

				gc.sessionData.canHaveFacialHair = data.canHaveFacialHair;

				gc.sessionData.cantShowHairUnderHeadPiece = data.cantShowHairUnderHeadPiece;

				gc.sessionData.customCharacterData = data.customCharacterData;

				gc.sessionData.endStats = data.endStats;

				gc.sessionData.syringesIdentified = data.syringesIdentified;
				gc.sessionData.syringeReferences = data.syringeReferences;
				gc.sessionData.syringeColorsAvailable = data.syringeColorsAvailable;

				gc.sessionData.questItemsGiven = data.questItemsGiven;

				// Loadouts and starting items are wrapped as a group; an exception on any one of
				// them skips the rest of the group but not the remainder of the load.
				try
				{
					gc.sessionDataBig.loadoutsForMachine1 = data.loadoutsForMachine1;
					gc.sessionDataBig.loadoutsForMachine2 = data.loadoutsForMachine2;
					gc.sessionDataBig.loadoutsForMachine3 = data.loadoutsForMachine3;
					gc.sessionDataBig.loadoutsForMachine4 = data.loadoutsForMachine4;

					gc.sessionDataBig.characterStartingItems1 = data.characterStartingItems1;
					gc.sessionDataBig.characterStartingItems2 = data.characterStartingItems2;
					gc.sessionDataBig.characterStartingItems3 = data.characterStartingItems3;
					gc.sessionDataBig.characterStartingItems4 = data.characterStartingItems4;
				}
				catch
				{
				}

				gc.sessionData.usedChunks = data.usedChunks;

				gc.sessionDataBig.challenges = data.challenges;
				gc.sessionDataBig.originalChallenges = data.originalChallenges;

				// For a multiplayer load the restored challenges are also pushed onto the
				// GameController itself, and its daily run text is refreshed to match.
				if(isMultiplayer == true)
				{
					gc.challenges = gc.sessionDataBig.challenges;
					gc.originalChallenges = gc.sessionDataBig.originalChallenges;
					gc.SetDailyRunText();
				}

				gc.sessionDataBig.coopMode = data.coopMode;
				gc.sessionDataBig.fourPlayerMode = data.fourPlayerMode;
				gc.sessionDataBig.threePlayer = data.threePlayer;
				gc.sessionDataBig.multiplayerMode = data.multiplayerMode;
				gc.sessionDataBig.curLevel = data.curLevel;
				Debug.Log("CURLEVEL_20: " + gc.sessionDataBig.curLevel);
				gc.sessionDataBig.curLevelEndless = data.curLevelEndless;

				gc.sessionData.didCanalHoles = data.didCanalHoles;

				// The stored theme is restored into sessionData.levelTheme, while Save read it
				// from gc.levelTheme.
				gc.sessionData.levelTheme = data.levelTheme;

				gc.sessionData.continues = data.continues;

				// Set last, so it only becomes true when every assignment above has gone through
				// without an exception.
				loadedGame = true;
			}
			catch
			{
				// Recursion is bounded: the retry passes secondTry as true, and a second failure
				// only logs.
				if(secondTry == false)
				{
					Debug.LogError("Failed to Load SavedGame.dat, Trying Backup");
					Load(true, isMultiplayer);
				}
				else
				{
					Debug.LogError("Failed to Load Saved Game!");
				}
			}
		}
	}

	/// <summary>
	/// First step of loading a client save, with the same shape as Load but a fixed SavedGameClient
	/// name. secondTry points the desktop check at the backup under BackupData.
	/// </summary>
	public void LoadClient(bool secondTry)
	{
		gc = GameController.gameController;

		string curPath = gc.sessionDataBig.GetSaveSlotText();
		string destString = "/CloudData/" + curPath + "SavedGameClient.dat";

		if(secondTry == true)
		{
			destString = "/BackupData/" + curPath + "BackupSavedGameClient.dat";
		}

		if(gc.consoleVersion == true)
		{
			// On consoles the client key is used whatever secondTry is, and LoadClient2 is left to
			// receive the object.
			gc.consoleFunctions.LoadData(curPath + "SavedGameClient", "LoadClient", secondTry);
		}
		else
		{
			string destination = Application.persistentDataPath;

			if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
			{
				destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
			}

			if(System.IO.File.Exists(destination + destString))
			{
				LoadClient2(secondTry, true, null);
			}
			else
			{
				LoadClient2(secondTry, false, null);
			}
		}
	}

	/// <summary>
	/// Second step of loading a client save: restores only the local player's slot from the saved
	/// file, after checking that the save belongs to the current game. Per-player values are copied
	/// from the saved player's index into the current player's index. Failure handling matches
	/// Load2: an exception on the first try moves on to the backup, and one on the backup only
	/// logs.
	/// </summary>
	public void LoadClient2(bool secondTry, bool foundFile, object mySaveObject)
	{
		gc = GameController.gameController;

		string curPath = gc.sessionDataBig.GetSaveSlotText();
		string destString = "/CloudData/" + curPath + "SavedGameClient.dat";

		if(secondTry == true)
		{
			destString = "/BackupData/" + curPath + "BackupSavedGameClient.dat";
		}

		if(foundFile == true)
		{
			try
			{
				SaveGameData data = null;
				if(gc.consoleVersion == true)
				{
					data = (SaveGameData)mySaveObject;
				}
				else
				{
					string destination = Application.persistentDataPath;

					if(gc.usingMyDocuments == true && gc.macVersion == false && gc.linuxVersion == false)
					{
						destination = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
					}

					BinaryFormatter bf = new BinaryFormatter();
					FileStream file = File.Open(destination + destString, FileMode.Open);
					data = (SaveGameData)bf.Deserialize(file);
					file.Close();
				}

				// Set before the game code check, so it is true even when the save turns out to
				// belong to another game.
				gc.loadedClientData = true;
				// A save from a different game is refused: clientRestoringCharacter is cleared,
				// clientRestoringCharacterFail is set and nothing from the file is restored.
				// loadedGame also stays as it was.
				if(data.gameCode != gc.playerAgent.objectMultExtraVars.gameCode)
				{
					gc.clientRestoringCharacter = false;
					gc.clientRestoringCharacterFail = true;
					return;
				}
				gc.loadedPlayerColor = data.playerColor;
				// tempID is the colour index this client has now; tempID2 is the index it had when
				// the file was saved. Example: saved as player 2 and now joined as player 1, so
				// every per-player value below is read from index 2 of the file and written to
				// index 1 of the session.
				int tempID = gc.playerAgent.playerColor;
				int tempID2 = gc.loadedPlayerColor;

				gc.sessionData.filled[tempID] = data.filled[tempID2];
				gc.sessionData.agentName[tempID] = data.agentName[tempID2];
				gc.sessionData.agentOriginalName[tempID] = data.agentOriginalName[tempID2];
				gc.sessionData.gender[tempID] = data.gender[tempID2];
				gc.sessionData.firstName[tempID] = data.firstName[tempID2];
				gc.sessionData.lastName[tempID] = data.lastName[tempID2];
				gc.sessionData.health[tempID] = data.health[tempID2];
				gc.sessionData.healthMax[tempID] = data.healthMax[tempID2];
				gc.sessionData.health[tempID] = data.health[tempID2];
				gc.sessionData.ghost[tempID] = data.ghost[tempID2];
				gc.sessionData.zombified[tempID] = data.zombified[tempID2];
				gc.sessionData.loud[tempID] = data.loud[tempID2];
				gc.sessionData.shapeShifter[tempID] = data.shapeShifter[tempID2];
				gc.sessionData.inhuman[tempID] = data.inhuman[tempID2];
				gc.sessionData.enforcer[tempID] = data.enforcer[tempID2];
				gc.sessionData.shirtless[tempID] = data.shirtless[tempID2];
				gc.sessionData.pantsless[tempID] = data.pantsless[tempID2];
				gc.sessionData.scary[tempID] = data.scary[tempID2];
				try
				{
					gc.sessionData.feelingLucky[tempID] = data.feelingLucky[tempID2];
					gc.sessionData.feelingUnlucky[tempID] = data.feelingUnlucky[tempID2];
				}
				catch
				{
				}
				gc.sessionData.confused[tempID] = data.confused[tempID2];
				try
				{
					gc.sessionData.upperCrusty[tempID] = data.upperCrusty[tempID2];
				}
				catch
				{
				}
				gc.sessionData.hardToSeeFromDistance[tempID] = data.hardToSeeFromDistance[tempID2];
				gc.sessionData.timeSinceLastTookDrugs[tempID] = data.timeSinceLastTookDrugs[tempID2];

				gc.sessionData.enduranceStatDefault[tempID] = data.enduranceStatDefault[tempID2];
				gc.sessionData.enduranceStatMod[tempID] = data.enduranceStatMod[tempID2];
				gc.sessionData.speedMax[tempID] = data.speedMax[tempID2];
				gc.sessionData.speedStatDefault[tempID] = data.speedStatDefault[tempID2];
				gc.sessionData.speedStatMod[tempID] = data.speedStatMod[tempID2];
				gc.sessionData.strength[tempID] = data.strength[tempID2];
				gc.sessionData.strengthMax[tempID] = data.strengthMax[tempID2];
				gc.sessionData.strengthStatDefault[tempID] = data.strengthStatDefault[tempID2];
				gc.sessionData.strengthStatMod[tempID] = data.strengthStatMod[tempID2];
				gc.sessionData.accuracyStatDefault[tempID] = data.accuracyStatDefault[tempID2];
				gc.sessionData.accuracyStatMod[tempID] = data.accuracyStatMod[tempID2];
				gc.sessionData.critChance[tempID] = data.critChance[tempID2];
				gc.sessionData.employerNum[tempID] = data.employerNum[tempID2];
				gc.sessionData.debtAmount[tempID] = data.debtAmount[tempID2];
				try
				{
					gc.sessionData.investment[tempID] = data.investment[tempID2];
				}
				catch
				{
				}
				try
				{
					gc.sessionData.levelsGained[tempID] = data.levelsGained[tempID2];
				}
				catch
				{
				}
				gc.sessionData.deathMethod[tempID] = data.deathMethod[tempID2];
				gc.sessionData.deathMethodItem[tempID] = data.deathMethodItem[tempID2];
				gc.sessionData.deathMethodObject[tempID] = data.deathMethodObject[tempID2];
				gc.sessionData.deathKiller[tempID] = data.deathKiller[tempID2];
				gc.sessionData.modMeleeSkill[tempID] = data.modMeleeSkill[tempID2];
				gc.sessionData.modGunSkill[tempID] = data.modGunSkill[tempID2];
				gc.sessionData.modToughness[tempID] = data.modToughness[tempID2];
				gc.sessionData.modVigilant[tempID] = data.modVigilant[tempID2];

				// Only this player's status list is replaced; the other players' lists in the
				// session stay as they are.
				gc.sessionData.statusEffectList[tempID] = new List<StatusEffect>();

				if(data.statusEffectList[tempID2] != null)
				{
					for(int j = 0; j < data.statusEffectList[tempID2].Count; j++)
					{
						StatusEffect tempStatusEffect = GetStatusEffect(data.statusEffectList[tempID2][j]);
						gc.sessionData.statusEffectList[tempID].Add(tempStatusEffect);
					}
				}

				gc.sessionData.invItemList[tempID] = new List<InvItem>();

				if(data.invItemList[tempID2] != null)
				{
					for(int j = 0; j < data.invItemList[tempID2].Count; j++)
					{
						InvItem tempItem = GetItem(data.invItemList[tempID2][j]);
						gc.sessionData.invItemList[tempID].Add(tempItem);
					}
				}

				// Traits are copied entry by entry into a new list for this player only, where
				// Load2 assigns the whole trait array at once.
				gc.sessionData.traitList[tempID] = new List<Trait>();

				if(data.traitList[tempID2] != null)
				{
					for(int j = 0; j < data.traitList[tempID2].Count; j++)
					{
						Trait tempTrait = data.traitList[tempID2][j];
						gc.sessionData.traitList[tempID].Add(tempTrait);
					}
				}

				// The five equipment slots start as empty InvItem objects, not null, and are only
				// replaced when the save has an item at the saved index; a missing saved item
				// leaves an empty item.
				gc.sessionData.equippedWeapon[tempID] = new InvItem();
				gc.sessionData.equippedSpecialAbility[tempID] = new InvItem();
				gc.sessionData.equippedArmor[tempID] = new InvItem();
				gc.sessionData.equippedArmorHead[tempID] = new InvItem();
				gc.sessionData.defaultArmorHead[tempID] = new InvItem();
				if(data.equippedWeapon[tempID2] != null)
				{
					gc.sessionData.equippedWeapon[tempID] = GetItem(data.equippedWeapon[tempID2]);
				}

				if(data.equippedSpecialAbility[tempID2] != null)
				{
					gc.sessionData.equippedSpecialAbility[tempID] = GetItem(data.equippedSpecialAbility[tempID2]);
				}

				if(data.equippedArmor[tempID2] != null)
				{
					gc.sessionData.equippedArmor[tempID] = GetItem(data.equippedArmor[tempID2]);
				}

				if(data.equippedArmorHead[tempID2] != null)
				{
					gc.sessionData.equippedArmorHead[tempID] = GetItem(data.equippedArmorHead[tempID2]);
				}

				if(data.defaultArmorHead[tempID2] != null)
				{
					gc.sessionData.defaultArmorHead[tempID] = GetItem(data.defaultArmorHead[tempID2]);
				}

				// These values are assigned as whole objects, not per player, so they replace
				// every player's values in the session with the saved file's.
				gc.sessionData.skillPoints = data.skillPoints;
				gc.sessionData.skillLevel = data.skillLevel;
				gc.sessionData.drankAlcoholicBeverages = data.drankAlcoholicBeverages;
				gc.sessionData.usedOnlyFists = data.usedOnlyFists;
				gc.sessionData.gangbangersKilled = data.gangbangersKilled;
				gc.sessionData.gravestonesDestroyed = data.gravestonesDestroyed;
				try
				{
					gc.sessionData.stockPrice = data.stockPrice;
					gc.sessionData.currentStockPrice = data.currentStockPrice;
				}
				catch
				{
				}
				gc.sessionData.bigQuest = data.bigQuest;
				gc.sessionData.bigQuestStatusGame = data.bigQuestStatusGame;
				gc.sessionData.bigQuestStatusTheme = data.bigQuestStatusTheme;
				gc.sessionData.bigQuestCountGame = data.bigQuestCountGame;
				gc.sessionData.bigQuestCountTheme = data.bigQuestCountTheme;
				// The colour slots are reset to 0,0,0,0 first, so a colour missing from the save
				// does not keep this player's previous colour.
				gc.sessionData.skinColor[tempID] = new Color32();
				gc.sessionData.hairColor[tempID] = new Color32();
				gc.sessionData.facialHairColor[tempID] = new Color32();
				gc.sessionData.bodyColor[tempID] = new Color32();
				gc.sessionData.legsColor[tempID] = new Color32();
				gc.sessionData.eyesColor[tempID] = new Color32();

				if(data.skinColor[tempID2] != null)
				{
					gc.sessionData.skinColor[tempID] = GetColor32(data.skinColor[tempID2]);
				}

				if(data.hairColor[tempID2] != null)
				{
					gc.sessionData.hairColor[tempID] = GetColor32(data.hairColor[tempID2]);
				}

				if(data.facialHairColor[tempID] != null)
				{
					gc.sessionData.facialHairColor[tempID] = GetColor32(data.facialHairColor[tempID2]);
				}

				if(data.bodyColor[tempID2] != null)
				{
					gc.sessionData.bodyColor[tempID] = GetColor32(data.bodyColor[tempID2]);
				}

				if(data.legsColor[tempID2] != null)
				{
					gc.sessionData.legsColor[tempID] = GetColor32(data.legsColor[tempID2]);
				}

				if(data.eyesColor[tempID2] != null)
				{
					gc.sessionData.eyesColor[tempID] = GetColor32(data.eyesColor[tempID2]);
				}

				gc.sessionData.skinColorName[tempID] = data.skinColorName[tempID2];
				gc.sessionData.hairColorName[tempID] = data.hairColorName[tempID2];
				gc.sessionData.facialHairColorName[tempID] = data.facialHairColorName[tempID2];

				gc.sessionData.hairType[tempID] = data.hairType[tempID2];
				gc.sessionData.facialHairType[tempID] = data.facialHairType[tempID2];
				gc.sessionData.headPieceType[tempID] = data.headPieceType[tempID2];

				gc.sessionData.canHaveFacialHair[tempID] = data.canHaveFacialHair[tempID2];

				gc.sessionData.cantShowHairUnderHeadPiece[tempID] = data.cantShowHairUnderHeadPiece[tempID2];

				gc.sessionData.customCharacterData[tempID] = data.customCharacterData[tempID2];

				gc.sessionData.endStats[tempID] = data.endStats[tempID2];

				// Syringe data and given quest items are also replaced as a whole, for all
				// players.
				gc.sessionData.syringesIdentified = data.syringesIdentified;
				gc.sessionData.syringeReferences = data.syringeReferences;
				gc.sessionData.syringeColorsAvailable = data.syringeColorsAvailable;
				gc.sessionData.questItemsGiven = data.questItemsGiven;
				try
				{
					// The saved level is passed to the player agent as quitOnLevel; unlike Load2,
					// curLevel is not written into sessionDataBig here.
					gc.playerAgent.quitOnLevel = data.curLevel;
				}
				catch
				{
				}


				try
				{
					gc.sessionDataBig.loadoutsForMachine1 = data.loadoutsForMachine1;
					gc.sessionDataBig.loadoutsForMachine2 = data.loadoutsForMachine2;
					gc.sessionDataBig.loadoutsForMachine3 = data.loadoutsForMachine3;
					gc.sessionDataBig.loadoutsForMachine4 = data.loadoutsForMachine4;

					gc.sessionDataBig.characterStartingItems1 = data.characterStartingItems1;
					gc.sessionDataBig.characterStartingItems2 = data.characterStartingItems2;
					gc.sessionDataBig.characterStartingItems3 = data.characterStartingItems3;
					gc.sessionDataBig.characterStartingItems4 = data.characterStartingItems4;
				}
				catch
				{
				}
				// Only reached when the game code matched and every assignment above went through.
				loadedGame = true;
			}
			catch
			{
				// The retry goes through LoadClient with secondTry true, which reads the backup
				// client file; a second failure only logs.
				if(secondTry == false)
				{
					Debug.LogError("Failed to Load SavedGameClient.dat, Trying Backup");
					LoadClient(true);
				}
				else
				{
					Debug.LogError("Failed to Load Saved Game!");
				}
			}
		}
	}
}
