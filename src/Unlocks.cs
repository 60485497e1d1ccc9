/*
 * Tracks which agents, floors, challenges, traits, abilities, items, big quests and extras the
 * player has earned, and stores them in the shared session list. It saves that list together with
 * session counters such as wins, deaths and nuggets. LoadUnlockData picks the main or backup file,
 * and LoadUnlockData2 reads it into tempUnlocks. LoadInitialUnlocks then re-registers every
 * definition through AddUnlock, merging in the saved state, and sorts the entries into
 * per-category lists. During play, DoUnlockProgress advances counters or item lists and calls
 * DoUnlock once UnlockProgressCompleted agrees. DoUnlock sets the flag, raises notifications and
 * achievements, and saves, and CanDoUnlocks gates both progress and achievements.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Only one set of unlock state exists, held on the session object; this component reads and writes
/// it there rather than keeping its own copy, apart from the staged tempUnlocks.
/// </summary>
public class Unlocks : MonoBehaviour
{
	/// <summary>
	/// Cached in Awake, and read again from GameController.gameController at the start of saving,
	/// loading and LoadInitialUnlocks so those use the current controller; the other methods use
	/// the cached value.
	/// </summary>
	private GameController gc;

	/// <summary>
	/// Set by LoadUnlockData2 when the saved version differs from the running one and appears in
	/// resetCertainAbilities; AddUnlock reads it to relock abilities that aren't unlocked by
	/// default. Nothing in this class clears it again.
	/// </summary>
	private bool doResetCertainAbilities;

	/// <summary>
	/// Version strings whose saves have every unlock state discarded on load; filled by
	/// SetBuildsToBeCleared, which has to run before LoadUnlockData2 or the check finds nothing to
	/// match.
	/// </summary>
	public List<string> buildsToBeCleared = new List<string>();

	/// <summary>
	/// Version strings whose saves keep their other state but have ability unlocks relocked through
	/// doResetCertainAbilities in AddUnlock; filled alongside buildsToBeCleared.
	/// </summary>
	public List<string> resetCertainAbilities = new List<string>();

	/// <summary>
	/// These four thresholds are set in Awake and shown in the requirement text built by
	/// GetSpecialUnlockInfo; slavemasterUnlockAmount is also the completion check in
	/// UnlockProgressCompleted.
	/// </summary>
	public int gangbangerUnlockAmount;

	public int gravestoneUnlockAmount;

	public int bartenderUnlockAmount;

	public int slavemasterUnlockAmount;

	/// <summary>
	/// Unlocks read from the save, held between LoadUnlockData2 and LoadInitialUnlocks so AddUnlock
	/// can merge each matching entry into the live list. When it's empty, every unlock takes its
	/// default state.
	/// </summary>
	public List<Unlock> tempUnlocks = new List<Unlock>();

	/// <summary>
	/// Set as soon as LoadUnlockData2 starts, whether the file is then read, created or fails.
	/// </summary>
	public bool loadedUnlockData;

	/// <summary>
	/// Makes LoadInitialUnlocks run once per component; later calls, including those from the
	/// backup retry and the fallback paths, return without rebuilding.
	/// </summary>
	private bool loadedInitialUnlocks;

	/// <summary>
	/// These assignments run in Awake, so they replace any value set on the component in the
	/// editor. gc is taken from the static gameController here, so that must already be assigned
	/// when this component wakes.
	/// </summary>
	private void Awake()
	{
		gc = GameController.gameController;
		gangbangerUnlockAmount = 10;
		gravestoneUnlockAmount = 20;
		bartenderUnlockAmount = 10;
		slavemasterUnlockAmount = 4;
	}

	/// <summary>
	/// Zeroes every static per-category counter on Unlock, including the character-creation and
	/// free-item counts that LoadInitialUnlocks leaves alone; DeleteUnlockData calls it before
	/// leaving to the menu. The counters are static, so every Unlocks instance shares them.
	/// </summary>
	public void ResetStaticVars()
	{
		Unlock.extraCount = 0;
		Unlock.homeBaseCount = 0;
		Unlock.agentCount = 0;
		Unlock.bigQuestCount = 0;
		Unlock.challengeCount = 0;
		Unlock.floorCount = 0;
		Unlock.traitCount = 0;
		Unlock.traitCountCharacterCreation = 0;
		Unlock.abilityCount = 0;
		Unlock.itemCount = 0;
		Unlock.itemCountCharacterCreation = 0;
		Unlock.itemCountFree = 0;
		Unlock.loadoutCount = 0;
		Unlock.achievementCount = 0;
	}

	/// <summary>
	/// Records an achievement only when CanDoUnlocks allows it and the session reports usingSteam,
	/// and that usingSteam test applies on console builds too. Console builds hand the name to
	/// consoleFunctions; otherwise the stat is set and pushed at once with StoreStats, and nothing
	/// happens until the Steam manager has initialized.
	/// </summary>
	public void SetAchievement(string achievementName)
	{
		if (!CanDoUnlocks() || !gc.sessionDataBig.usingSteam)
		{
			return;
		}
		if (gc.consoleVersion)
		{
			gc.consoleFunctions.SetAchievement(achievementName);
		}
		else if (SteamManager.Initialized)
		{
			Steamworks.SteamUserStats.SetAchievement(achievementName);
			Steamworks.SteamUserStats.StoreStats();
		}
	}

	/// <summary>
	/// Removes one achievement and commits it immediately. Unlike SetAchievement it ignores
	/// CanDoUnlocks, and the console branch skips the usingSteam check.
	/// </summary>
	public void ClearAchievement(string achievementName)
	{
		if (gc.consoleVersion)
		{
			gc.consoleFunctions.RemoveAchievement(achievementName);
		}
		else if (gc.sessionDataBig.usingSteam && SteamManager.Initialized)
		{
			Steamworks.SteamUserStats.ClearAchievement(achievementName);
			Steamworks.SteamUserStats.StoreStats();
		}
	}

	/// <summary>
	/// Same as ClearAchievement but without StoreStats or the usingSteam check on the Steam branch,
	/// so a batch of clears can be committed with one store; ClearAllAchievements is that batch.
	/// </summary>
	public void ClearAchievementLight(string achievementName)
	{
		if (gc.consoleVersion)
		{
			gc.consoleFunctions.RemoveAchievement(achievementName);
		}
		else if (SteamManager.Initialized)
		{
			Steamworks.SteamUserStats.ClearAchievement(achievementName);
		}
	}

	/// <summary>
	/// Clears a fixed set of level, floor, tutorial and agent achievements, then commits them with
	/// a single StoreStats. Names follow the "Type_Name" shape that DoUnlock builds, for example
	/// "Agent_Zombie" or "Floor_Floor3".
	/// </summary>
	public void ClearAllAchievements()
	{
		ClearAchievementLight("CompleteAnyLevel");
		ClearAchievementLight("CompleteLevel1");
		ClearAchievementLight("CompleteLevel2");
		ClearAchievementLight("CompleteLevel3");
		ClearAchievementLight("CompleteLevel4");
		ClearAchievementLight("CompleteLevel5");
		ClearAchievementLight("Floor_Floor2");
		ClearAchievementLight("Floor_Floor3");
		ClearAchievementLight("Floor_Floor4");
		ClearAchievementLight("Floor_Floor5");
		ClearAchievementLight("CompleteTutorial");
		ClearAchievementLight("Agent_GangbangerB");
		ClearAchievementLight("Agent_Zombie");
		ClearAchievementLight("Agent_Comedian");
		ClearAchievementLight("Agent_Businessman");
		ClearAchievementLight("Agent_Shopkeeper");
		ClearAchievementLight("Agent_Assassin");
		ClearAchievementLight("Agent_Athlete");
		ClearAchievementLight("Agent_Bartender");
		ClearAchievementLight("Agent_Cop");
		ClearAchievementLight("Agent_Gorilla");
		ClearAchievementLight("Agent_Scientist");
		ClearAchievementLight("Agent_ShapeShifter");
		ClearAchievementLight("Agent_Vampire");
		ClearAchievementLight("Agent_Werewolf");
		ClearAchievementLight("Agent_Wrestler");
		ClearAchievementLight("Agent_Cannibal");
		ClearAchievementLight("Agent_Slavemaster");
		// Console clears need no separate commit here; only the Steam path stores once after the
		// batch, and only when Steam is in use and initialized.
		if (!gc.consoleVersion)
		{
			if (gc.sessionDataBig.usingSteam && SteamManager.Initialized)
			{
				Steamworks.SteamUserStats.StoreStats();
			}
		}
	}

	/// <summary>
	/// Marks the first matching, still-locked unlock as unlocked, then saves. A match needs both
	/// name and type. An entry that is already unlocked or missing changes nothing, yet
	/// SaveUnlockData still runs whenever CanDoUnlocks passes.
	/// </summary>
	public void DoUnlock(string unlockName, string unlockType)
	{
		if (CanDoUnlocks())
		{
			foreach (Unlock unlock in gc.sessionDataBig.unlocks)
			{
				// Skips entries with another name or type and entries already unlocked, so repeat
				// calls don't repeat notifications, achievements or queue entries.
				if (!(unlock.unlockName == unlockName) || !(unlock.unlockType == unlockType) || unlock.unlocked)
				{
					continue;
				}
				unlock.unlocked = true;
				// Notifications fire only for these four types and only once loadComplete is set;
				// an unlock during loading still counts but shows nothing. addTimeForNotifications
				// is bumped before the coroutine starts.
				if (unlock.unlockType == "Agent" || unlock.unlockType == "Challenge" || unlock.unlockType == "Floor" || unlock.unlockType == "BigQuest")
				{
					if (gc.loadComplete)
					{
						gc.mainGUI.questNotification.addTimeForNotifications++;
						Debug.Log("QUEST NOTIFICATION UNLOCK " + unlockName + " - " + unlockType);
						StartCoroutine(gc.mainGUI.questNotification.Unlock(unlock.unlockType, unlock.unlockName));
					}
				}
				// Every agent unlock also adds one to the NewCharacterEveryLevel challenge. After
				// five agent unlocks, UnlockProgressCompleted passes and that challenge unlocks
				// through a nested DoUnlock, which shows its own notification. The character
				// select data on sessionDataBig is reset afterwards.
				if (unlock.unlockType == "Agent")
				{
					if (gc.loadComplete)
					{
						gc.mainGUI.characterSelectScript.UnlockAgent(unlockName);
					}
					DoUnlockProgress("NewCharacterEveryLevel", "Challenge", 1);
					gc.sessionDataBig.ResetCharSelect();
				}
				// Agent and floor achievements are named "Type_Name", so DoUnlock("Floor2",
				// "Floor") sets "Floor_Floor2"; extras use the bare name. Trait and item unlocks
				// are instead queued on sessionDataBig under their own names.
				if (unlockType == "Agent" || unlockType == "Floor")
				{
					SetAchievement(unlockType + "_" + unlockName);
				}
				else if (unlockType == "Extra")
				{
					SetAchievement(unlockName);
				}
				else if (unlockType == "Trait")
				{
					gc.sessionDataBig.newTraitQueue.Add(unlockName);
				}
				else if (unlockType == "Item")
				{
					gc.sessionDataBig.newRewardQueue.Add(unlockName);
				}
				// Stops at the first match; any later duplicate with the same name and type is
				// left as it is.
				break;
			}
			SaveUnlockData();
		}
	}

	/// <summary>
	/// With progressItem set, this records that item. With the default empty string it adds zero to
	/// the counter, which still re-checks completion and saves.
	/// </summary>
	public void DoUnlockProgress(string unlockName, string unlockType, string progressItem = "")
	{
		DoUnlockProgress(unlockName, unlockType, progressItem, 0);
	}

	/// <summary>
	/// C# picks this overload for an int third argument, so DoUnlockProgress("Cop", "Agent", 1)
	/// adds one to the counter rather than recording an item.
	/// </summary>
	public void DoUnlockProgress(string unlockName, string unlockType, int progressCountAddition)
	{
		DoUnlockProgress(unlockName, unlockType, string.Empty, progressCountAddition);
	}

	/// <summary>
	/// Advances every still-locked entry that matches name and type. An empty progressItem adds
	/// progressCountAddition to progressCount; otherwise progressItem joins progressList once. If
	/// UnlockProgressCompleted then passes, DoUnlock finishes the unlock and saves; otherwise this
	/// method saves. Example: a Cop entry at 2 given +1 reaches 3, meets the Cop threshold and
	/// unlocks.
	/// </summary>
	public void DoUnlockProgress(string unlockName, string unlockType, string progressItem, int progressCountAddition)
	{
		if (CanDoUnlocks())
		{
			foreach (Unlock unlock in gc.sessionDataBig.unlocks)
			{
				if (!(unlock.unlockName == unlockName) || !(unlock.unlockType == unlockType) || unlock.unlocked)
				{
					continue;
				}
				if (progressItem == string.Empty)
				{
					unlock.progressCount += progressCountAddition;
				}
				else if (!unlock.progressList.Contains(progressItem))
				{
					unlock.progressList.Add(progressItem);
				}
				// Unlike DoUnlock, this loop doesn't stop at the first match, so every matching
				// locked entry is advanced and checked.
				if (UnlockProgressCompleted(unlock))
				{
					DoUnlock(unlockName, unlockType);
				}
				else
				{
					SaveUnlockData();
				}
			}
		}
	}

	/// <summary>
	/// Returns true only outside HomeBase, and only when some player's custom character has
	/// exceededPoints set; it is the same test CanDoUnlocks applies first.
	/// </summary>
	public bool CharactersExceed()
	{
		if (gc.levelType != "HomeBase")
		{
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				if (gc.playerAgentList[i].customCharacterData != null && gc.playerAgentList[i].customCharacterData.exceededPoints)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Decides whether unlocks, progress and achievements may be recorded. It refuses when a custom
	/// character has exceeded its points outside HomeBase, in the free version, in demo mode, with
	/// the Sandbox challenge outside HomeBase, or in a daily run whose seed equals lastDailyRun. In
	/// HomeBase, neither custom characters nor Sandbox block.
	/// </summary>
	public bool CanDoUnlocks()
	{
		if (gc.levelType != "HomeBase")
		{
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				if (gc.playerAgentList[i].customCharacterData != null && gc.playerAgentList[i].customCharacterData.exceededPoints)
				{
					return false;
				}
			}
		}
		if (gc.freeVersion)
		{
			return false;
		}
		if (gc.demoMode)
		{
			return false;
		}
		if (gc.challenges.Contains("Sandbox") && gc.levelType != "HomeBase")
		{
			return false;
		}
		// A daily run counts only while its seed differs from lastDailyRun; once lastDailyRun
		// equals the current seed, further unlocks are refused.
		if (gc.sessionDataBig.dailyRun && gc.sessionDataBig.lastDailyRun == gc.sessionDataBig.dailyRunSeed)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Answers from the first entry matching name and type, even if a later duplicate is unlocked;
	/// no match reads as locked.
	/// </summary>
	public bool IsUnlocked(string unlockName, string unlockType)
	{
		foreach (Unlock unlock in gc.sessionDataBig.unlocks)
		{
			if (unlock.unlockName == unlockName && unlock.unlockType == unlockType)
			{
				if (unlock.unlocked)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Like IsUnlocked, but an unlocked entry with notActive set also returns false.
	/// </summary>
	public bool IsUnlockedAndActive(string unlockName, string unlockType)
	{
		foreach (Unlock unlock in gc.sessionDataBig.unlocks)
		{
			if (unlock.unlockName == unlockName && unlock.unlockType == unlockType)
			{
				if (unlock.unlocked && !unlock.notActive)
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// True when an entry with this name and type exists at all, locked or not; IsUnlocked tests
	/// the flag instead.
	/// </summary>
	public bool HasUnlock(string unlockName, string unlockType)
	{
		foreach (Unlock unlock in gc.sessionDataBig.unlocks)
		{
			if (unlock.unlockName == unlockName && unlock.unlockType == unlockType)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Writes the unlock list and the session counters to the current save slot. It is skipped
	/// entirely in debug mode. Any exception is logged and swallowed, so the caller carries on
	/// without a save.
	/// </summary>
	public void SaveUnlockData()
	{
		if (gc.debugMode)
		{
			return;
		}
		try
		{
			// The root is the persistent data path, or a game folder under My Documents when
			// usingMyDocuments is set on a build that is neither Mac nor Linux. The load and
			// delete methods build the same root, so all three must change together.
			string text = Application.persistentDataPath;
			if (!gc.consoleVersion)
			{
				if (gc.usingMyDocuments && !gc.macVersion && !gc.linuxVersion)
				{
					text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
					if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/"))
					{
						Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/");
					}
				}
				if (!Directory.Exists(text + "/CloudData/"))
				{
					DirectoryInfo directoryInfo = Directory.CreateDirectory(text + "/CloudData/");
				}
				// Checked again after creation so that a failed CreateDirectory ends the save with
				// a log rather than a later file error.
				if (!Directory.Exists(text + "/CloudData/"))
				{
					Debug.LogError("Could not create directory");
					return;
				}
			}
			// Re-read from the static so the snapshot below comes from the current controller.
			gc = GameController.gameController;
			UnlockSaveData unlockSaveData = new UnlockSaveData();
			// unlocks and customCharacterSlots are lists, so assigning them stores the session's
			// own list references in the snapshot.
			unlockSaveData.unlocks = gc.sessionDataBig.unlocks;
			unlockSaveData.highScores = gc.sessionDataBig.highScores;
			unlockSaveData.customCharacterSlots = gc.sessionDataBig.customCharacterSlots;
			// A failure reading storedItem is swallowed so the rest of the snapshot is still
			// saved.
			try
			{
				unlockSaveData.storedItem = gc.sessionDataBig.storedItem;
			}
			catch { }
			unlockSaveData.totalDeaths = gc.sessionDataBig.totalDeaths;
			unlockSaveData.totalWins = gc.sessionDataBig.totalWins;
			unlockSaveData.nuggets = gc.sessionDataBig.nuggets;
			unlockSaveData.lastDailyRun = gc.sessionDataBig.lastDailyRun;
			unlockSaveData.finishedTutorial = gc.sessionDataBig.finishedTutorial;
			unlockSaveData.viewedReadThis = gc.sessionDataBig.viewedReadThis;
			// Stamps the save with the running version; LoadUnlockData2 compares it to decide
			// whether to clear, relock or re-save.
			unlockSaveData.currentVersion = gc.version;
			Debug.Log("SAVE UNLOCK DATA");
			// The slot prefix keeps each save slot's files apart, as in prefix +
			// "GameUnlocks.dat".
			string saveSlotText = gc.sessionDataBig.GetSaveSlotText();
			if (gc.consoleVersion)
			{
				gc.consoleFunctions.SaveData(unlockSaveData, saveSlotText + "GameUnlocks");
			}
			else
			{
				// Serializes to Temp.dat first; File.Replace then swaps it into GameUnlocks.dat
				// and moves the previous file to BackupData, which is the file
				// LoadUnlockData(true) reads. File.Replace needs an existing destination, so an
				// empty GameUnlocks.dat is created on the first save.
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				FileStream fileStream = File.Create(text + "/CloudData/Temp.dat");
				if (!File.Exists(text + "/CloudData/" + saveSlotText + "GameUnlocks.dat"))
				{
					File.Create(text + "/CloudData/" + saveSlotText + "GameUnlocks.dat").Close();
				}
				binaryFormatter.Serialize(fileStream, unlockSaveData);
				// The temp stream is closed before the replace so the file isn't held open while
				// it is moved.
				fileStream.Close();
				File.Replace(text + "/CloudData/Temp.dat", text + "/CloudData/" + saveSlotText + "GameUnlocks.dat", text + "/BackupData/" + saveSlotText + "BackupGameUnlocks.dat");
			}
		}
		catch
		{
			Debug.LogError("Couldn't save unlock data!");
			return;
		}
	}

	/// <summary>
	/// Fills buildsToBeCleared and resetCertainAbilities with version strings that LoadUnlockData2
	/// compares against the version stored in a save. It must run before loading for either rule to
	/// apply. Calling it again appends duplicates, which Contains tolerates.
	/// </summary>
	public void SetBuildsToBeCleared()
	{
		buildsToBeCleared.Add("IGF Alpha");
		buildsToBeCleared.Add("Alpha 2");
		buildsToBeCleared.Add("Alpha 3");
		buildsToBeCleared.Add("Alpha 4");
		buildsToBeCleared.Add("Alpha 5");
		buildsToBeCleared.Add("Alpha 6");
		buildsToBeCleared.Add("Alpha 7");
		buildsToBeCleared.Add("Alpha 8");
		buildsToBeCleared.Add("Alpha 9");
		buildsToBeCleared.Add("Alpha 10");
		buildsToBeCleared.Add("Alpha 11");
		buildsToBeCleared.Add("Alpha 12");
		buildsToBeCleared.Add("Alpha 13");
		buildsToBeCleared.Add("Alpha 14");
		buildsToBeCleared.Add("Alpha 14.9");
		buildsToBeCleared.Add("Alpha 14.91");
		buildsToBeCleared.Add("Alpha 15b1");
		buildsToBeCleared.Add("Alpha 15b2");
		buildsToBeCleared.Add("Alpha 15b3");
		buildsToBeCleared.Add("Alpha 15b4");
		buildsToBeCleared.Add("Alpha 15b5");
		buildsToBeCleared.Add("Alpha 15b6");
		buildsToBeCleared.Add("Alpha 15b7");
		buildsToBeCleared.Add("Alpha 15b8");
		buildsToBeCleared.Add("Alpha 15b9");
		buildsToBeCleared.Add("Alpha 15b10");
		buildsToBeCleared.Add("Alpha 15b11");
		buildsToBeCleared.Add("Alpha 15b12");
		buildsToBeCleared.Add("Alpha 15b13");
		buildsToBeCleared.Add("Alpha 15b14");
		buildsToBeCleared.Add("Alpha 15b15");
		buildsToBeCleared.Add("Free 16");
		buildsToBeCleared.Add("Free 19");
		buildsToBeCleared.Add("Free 28");
		buildsToBeCleared.Add("Free 31");
		buildsToBeCleared.Add("Free 36");
		resetCertainAbilities.Add("Alpha 29");
		resetCertainAbilities.Add("Alpha 29b");
		resetCertainAbilities.Add("Alpha 29c");
		resetCertainAbilities.Add("Alpha 29d");
		resetCertainAbilities.Add("Alpha 29e");
		resetCertainAbilities.Add("Alpha 29f");
		resetCertainAbilities.Add("Alpha 29f1");
		resetCertainAbilities.Add("Alpha 29f2");
		resetCertainAbilities.Add("Alpha 29f3");
		resetCertainAbilities.Add("Alpha 29f4");
		resetCertainAbilities.Add("Alpha 29g");
		resetCertainAbilities.Add("Alpha 29g1");
		resetCertainAbilities.Add("Alpha 29g2");
		resetCertainAbilities.Add("Alpha 29g3");
		resetCertainAbilities.Add("Alpha 29g4");
	}

	/// <summary>
	/// Picks the main file, or the backup when secondTry is set, then hands off. On console, the
	/// platform layer is given the slot name, "LoadUnlockData" and secondTry. On desktop, this
	/// method only checks that the file exists and lets LoadUnlockData2 read it.
	/// </summary>
	public void LoadUnlockData(bool secondTry)
	{
		gc = GameController.gameController;
		string saveSlotText = gc.sessionDataBig.GetSaveSlotText();
		// The backup lives in BackupData under a different file name, matching where
		// SaveUnlockData's File.Replace moves the old file.
		string text = "/CloudData/" + saveSlotText + "GameUnlocks.dat";
		if (secondTry)
		{
			text = "/BackupData/" + saveSlotText + "BackupGameUnlocks.dat";
		}
		if (gc.consoleVersion)
		{
			gc.consoleFunctions.LoadData(saveSlotText + "GameUnlocks", "LoadUnlockData", secondTry);
		}
		else
		{
			// Same root rule as SaveUnlockData and DeleteUnlockData.
			string text2 = Application.persistentDataPath;
			if (gc.usingMyDocuments && !gc.macVersion && !gc.linuxVersion)
			{
				text2 = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
			}
			// foundFile chooses between reading a save and creating a fresh one, so a missing
			// backup on the second try also leads to the creation branch.
			if (File.Exists(text2 + text))
			{
				LoadUnlockData2(secondTry, true, null);
			}
			else
			{
				LoadUnlockData2(secondTry, false, null);
			}
		}
	}

	/// <summary>
	/// Applies a loaded save, or creates one when none exists. mySaveObject is read only on console
	/// builds; desktop opens the file itself. A read failure falls back once to the backup, then to
	/// the defaults.
	/// </summary>
	public void LoadUnlockData2(bool secondTry, bool foundFile, object mySaveObject)
	{
		gc = GameController.gameController;
		string saveSlotText = gc.sessionDataBig.GetSaveSlotText();
		string text = "/CloudData/" + saveSlotText + "GameUnlocks.dat";
		if (secondTry)
		{
			text = "/BackupData/" + saveSlotText + "BackupGameUnlocks.dat";
		}
		// Set before anything can fail, so the flag reads true even when the load ends in
		// defaults.
		loadedUnlockData = true;
		if (foundFile)
		{
			try
			{
				UnlockSaveData unlockSaveData = null;
				if (gc.consoleVersion)
				{
					// A console object of the wrong type throws here and takes the same backup
					// path as a corrupt file.
					unlockSaveData = (UnlockSaveData)mySaveObject;
				}
				else
				{
					string text2 = Application.persistentDataPath;
					if (gc.usingMyDocuments && !gc.macVersion && !gc.linuxVersion)
					{
						text2 = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
					}
					BinaryFormatter binaryFormatter = new BinaryFormatter();
					// FileMode.Open throws if the file is gone since the existence check, which
					// also leads to the backup retry.
					FileStream fileStream = File.Open(text2 + text, FileMode.Open);
					unlockSaveData = (UnlockSaveData)binaryFormatter.Deserialize(fileStream);
					fileStream.Close();
				}
				// Saved unlocks are only staged here; LoadInitialUnlocks merges them through
				// AddUnlock.
				tempUnlocks = unlockSaveData.unlocks;
				string text3 = unlockSaveData.currentVersion;
				// A save from another version listed in buildsToBeCleared, or one with no version,
				// loses every saved unlock state, so each entry takes its default. A save stamped
				// with the running version is never cleared, even when that version is listed.
				if (text3 != gc.version && (buildsToBeCleared.Contains(text3) || text3 == null))
				{
					tempUnlocks.Clear();
				}
				// A save from a listed ability-reset version keeps its other state, but AddUnlock
				// relocks the abilities that aren't unlocked by default.
				if (text3 != gc.version && resetCertainAbilities.Contains(text3))
				{
					doResetCertainAbilities = true;
				}
				// A save with no version also skips everything below, so scores, slots, nuggets
				// and tutorial flags keep their current session values.
				if (text3 != null)
				{
					gc.sessionDataBig.highScores = unlockSaveData.highScores;
					gc.sessionDataBig.customCharacterSlots = unlockSaveData.customCharacterSlots;
					// A save without slots gets eight empty slots with matching blank details,
					// which keeps the two lists the same length.
					if (gc.sessionDataBig.customCharacterSlots == null)
					{
						gc.sessionDataBig.customCharacterSlots = new List<string>();
						gc.sessionDataBig.customCharacterSlotsDetails = new List<SaveCharacterData>();
						for (int i = 0; i < 8; i++)
						{
							gc.sessionDataBig.customCharacterSlots.Add(string.Empty);
							gc.sessionDataBig.customCharacterSlotsDetails.Add(new SaveCharacterData());
						}
					}
					try
					{
						gc.sessionDataBig.storedItem = unlockSaveData.storedItem;
					}
					catch { }
					gc.sessionDataBig.totalDeaths = unlockSaveData.totalDeaths;
					gc.sessionDataBig.totalWins = unlockSaveData.totalWins;
					gc.sessionDataBig.nuggets = unlockSaveData.nuggets;
					gc.sessionDataBig.lastDailyRun = unlockSaveData.lastDailyRun;
					gc.sessionDataBig.finishedTutorial = unlockSaveData.finishedTutorial;
					gc.sessionDataBig.viewedReadThis = unlockSaveData.viewedReadThis;
					// Nuggets above 50 are cut to 50 on load, the same cap AddNuggets applies; a
					// stored 73 loads as 50.
					if (gc.sessionDataBig.nuggets > 50)
					{
						gc.sessionDataBig.nuggets = 50;
					}
				}
				// Rebuilds the live list from the definitions and merges tempUnlocks into it; this
				// does nothing if the table was already built on this component.
				LoadInitialUnlocks();
				// Re-saves when the version changed, stamping the current version so the clear and
				// relock rules don't fire again on the next load.
				if (text3 != gc.version)
				{
					SaveUnlockData();
				}
			}
			catch
			{
				// Any failure in the block above, including a corrupt file, retries once with the
				// backup; if the backup also fails, the defaults from LoadInitialUnlocks are used.
				if (!secondTry)
				{
					Debug.LogError("Failed to Load GameUnlocks.dat, Trying Backup");
					LoadUnlockData(true);
				}
				else
				{
					Debug.LogError("Couldn't load unlock data!");
					LoadInitialUnlocks();
				}
			}
		}
		else
		{
			try
			{
				// No save was found, so the defaults are built, written as a fresh file stamped
				// with the current version, and loaded back through LoadUnlockData(false), which
				// now finds the file.
				UnlockSaveData unlockSaveData2 = new UnlockSaveData();
				LoadInitialUnlocks();
				unlockSaveData2.unlocks = gc.sessionDataBig.unlocks;
				unlockSaveData2.highScores = gc.sessionDataBig.highScores;
				unlockSaveData2.customCharacterSlots = gc.sessionDataBig.customCharacterSlots;
				try
				{
					unlockSaveData2.storedItem = gc.sessionDataBig.storedItem;
				}
				catch { }
				unlockSaveData2.totalDeaths = gc.sessionDataBig.totalDeaths;
				unlockSaveData2.totalWins = gc.sessionDataBig.totalWins;
				unlockSaveData2.nuggets = gc.sessionDataBig.nuggets;
				unlockSaveData2.lastDailyRun = gc.sessionDataBig.lastDailyRun;
				unlockSaveData2.finishedTutorial = gc.sessionDataBig.finishedTutorial;
				unlockSaveData2.viewedReadThis = gc.sessionDataBig.viewedReadThis;
				unlockSaveData2.currentVersion = gc.version;
				if (gc.consoleVersion)
				{
					gc.consoleFunctions.SaveData(unlockSaveData2, saveSlotText + "GameUnlocks");
				}
				else
				{
					string text4 = Application.persistentDataPath;
					if (gc.usingMyDocuments && !gc.macVersion && !gc.linuxVersion)
					{
						text4 = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
					}
					BinaryFormatter binaryFormatter2 = new BinaryFormatter();
					// Written directly with File.Create rather than through Temp.dat and
					// File.Replace, so this first write produces no backup.
					FileStream fileStream2 = File.Create(text4 + "/CloudData/" + saveSlotText + "GameUnlocks.dat");
					binaryFormatter2.Serialize(fileStream2, unlockSaveData2);
					fileStream2.Close();
				}
				// On this reload LoadInitialUnlocks has already run and returns at once; the
				// reread file then mainly supplies the session counters.
				LoadUnlockData(false);
			}
			catch
			{
				// Any failure while creating the first save, such as the CloudData folder not
				// existing, ends here with defaults and no file written.
				Debug.LogError("Couldn't load unlock data!");
				LoadInitialUnlocks();
				return;
			}
		}
	}

	/// <summary>
	/// Deletes this slot's unlock and saved-game data, resets the static counters, destroys both
	/// session objects and quits to the main menu. The static SessionDataBig reference is cleared
	/// before the destroy, but the destroy goes through gc's own reference and still reaches the
	/// object.
	/// </summary>
	public void DeleteUnlockData()
	{
		string saveSlotText = gc.sessionDataBig.GetSaveSlotText();
		if (gc.consoleVersion)
		{
			gc.consoleFunctions.DeleteData(saveSlotText + "GameUnlocks");
		}
		else
		{
			string text = Application.persistentDataPath;
			if (gc.usingMyDocuments && !gc.macVersion && !gc.linuxVersion)
			{
				text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
			}
			File.Delete(text + "/CloudData/" + saveSlotText + "GameUnlocks.dat");
			File.Delete(text + "/CloudData/" + saveSlotText + "SavedGame.dat");
		}
		ResetStaticVars();
		// loaded is cleared on the object before it is destroyed, and the static is nulled so
		// lookups through SessionDataBig.sessionDataBig no longer return it.
		gc.sessionDataBig.loaded = false;
		SessionDataBig.sessionDataBig = null;
		UnityEngine.Object.Destroy(gc.sessionDataBig.gameObject);
		UnityEngine.Object.Destroy(gc.sessionData.gameObject);
		gc.loadLevel.QuitToMainMenu(string.Empty);
	}

	/// <summary>
	/// Registers an unlock with zero costs and no prebuilt object.
	/// </summary>
	public Unlock AddUnlock(string myName, string myType, bool isUnlocked)
	{
		return AddUnlock(myName, myType, isUnlocked, 0, 0, 0, null);
	}

	/// <summary>
	/// Registers a prebuilt Unlock by passing its name, type, flag and costs. When the save has a
	/// matching entry, the saved object is returned instead of myUnlock, so callers must set
	/// prerequisites and flags on the return value.
	/// </summary>
	public Unlock AddUnlock(Unlock myUnlock)
	{
		return AddUnlock(myUnlock.unlockName, myUnlock.unlockType, myUnlock.unlocked, myUnlock.cost, myUnlock.cost2, myUnlock.cost3, myUnlock);
	}

	/// <summary>
	/// Merges one definition with the saved state and appends the result to the live list. Each
	/// saved entry with the same name and type has its prerequisite, cancellation and
	/// recommendation lists emptied and its costs overwritten before it is added. Only when no
	/// saved entry matches is createdUnlock, or else a new Unlock, added. Returns the entry added
	/// last.
	/// </summary>
	public Unlock AddUnlock(string myName, string myType, bool isUnlocked, int myCost, int myCost2, int myCost3, Unlock createdUnlock)
	{
		bool flag = true;
		Unlock unlock = null;
		foreach (Unlock tempUnlock in tempUnlocks)
		{
			if (tempUnlock.unlockName == myName && tempUnlock.unlockType == myType)
			{
				// Emptying these lists lets LoadInitialUnlocks add its rules again without
				// duplicates; rule lists from the save are never kept.
				tempUnlock.prerequisites.Clear();
				tempUnlock.cancellations.Clear();
				// A deserialized entry may hold null here, so a list is created for callers to add
				// to.
				if (tempUnlock.recommendations != null)
				{
					tempUnlock.recommendations.Clear();
				}
				else
				{
					tempUnlock.recommendations = new List<string>();
				}
				tempUnlock.cost = myCost;
				tempUnlock.cost2 = myCost2;
				tempUnlock.cost3 = myCost3;
				// An ability relocks during a flagged version reset unless it is unlocked by
				// default. An entry unlocked by default is always unlocked, so a Shotgun saved as
				// locked comes back unlocked. Otherwise the saved flag stands, so a saved
				// MachineGun unlock survives its locked default.
				if (tempUnlock.unlockType == "Ability" && doResetCertainAbilities && !isUnlocked)
				{
					tempUnlock.unlocked = false;
				}
				else if (isUnlocked)
				{
					tempUnlock.unlocked = true;
				}
				unlock = tempUnlock;
				// The loop doesn't stop at a match, so duplicate saved entries would all be
				// appended.
				gc.sessionDataBig.unlocks.Add(unlock);
				flag = false;
			}
		}
		// Reached only when no saved entry matched; the prebuilt object is used as it is, keeping
		// its flags and lists.
		if (createdUnlock != null && flag != false)
		{
			unlock = createdUnlock;
			gc.sessionDataBig.unlocks.Add(unlock);
		}
		else if (flag)
		{
			unlock = new Unlock(myName, myType, isUnlocked, myCost, myCost2, myCost3);
			gc.sessionDataBig.unlocks.Add(unlock);
		}
		return unlock;
	}

	/// <summary>
	/// Returns the first entry matching name and type, or null, which callers must handle.
	/// </summary>
	public Unlock GetUnlock(string unlockName, string unlockType)
	{
		foreach (Unlock unlock in gc.sessionDataBig.unlocks)
		{
			if (unlock.unlockName == unlockName && unlock.unlockType == unlockType)
			{
				return unlock;
			}
		}
		return null;
	}

	/// <summary>
	/// Adds nuggets, caps the total at 50, then saves: 48 plus 5 gives 50, not 53. It saves even
	/// when CanDoUnlocks would refuse other progress.
	/// </summary>
	public void AddNuggets(int numNuggets)
	{
		gc.sessionDataBig.nuggets += numNuggets;
		if (gc.sessionDataBig.nuggets > 50)
		{
			gc.sessionDataBig.nuggets = 50;
		}
		SaveUnlockData();
	}

	/// <summary>
	/// Subtracts and saves with no clamp, so the balance goes below zero if more is taken than is
	/// held.
	/// </summary>
	public void SubtractNuggets(int numNuggets)
	{
		gc.sessionDataBig.nuggets -= numNuggets;
		SaveUnlockData();
	}

	/// <summary>
	/// Builds the complete unlock table from code, on the first call only. Each definition goes
	/// through AddUnlock, which folds in the matching saved state from tempUnlocks; saved entries
	/// with no definition here are not carried over, so the next save drops them. Entries are then
	/// sorted into category lists with counts, and achievements for unlocked agents, floors and
	/// extras are sent again.
	/// </summary>
	public void LoadInitialUnlocks()
	{
		if (loadedInitialUnlocks)
		{
			return;
		}
		loadedInitialUnlocks = true;
		gc = GameController.gameController;
		// The live list is emptied so that only the entries registered below exist afterwards.
		gc.sessionDataBig.unlocks.Clear();
		AddUnlock("CompleteTutorial", "Extra", false);
		AddUnlock("CompleteAnyLevel", "Extra", false);
		AddUnlock("CompleteLevel1", "Extra", false);
		AddUnlock("CompleteLevel2", "Extra", false);
		AddUnlock("CompleteLevel3", "Extra", false);
		AddUnlock("CompleteLevel4", "Extra", false);
		AddUnlock("CompleteLevel5", "Extra", false);
		// Floor1 starts unlocked. Floor2 to Floor5 open through DoUnlockProgress, each needing
		// five distinct progress items in UnlockProgressCompleted.
		AddUnlock("Floor1", "Floor", true);
		AddUnlock("Floor2", "Floor", false);
		AddUnlock("Floor3", "Floor", false);
		AddUnlock("Floor4", "Floor", false);
		AddUnlock("Floor5", "Floor", false);
		AddUnlock("ShootingGallery", "HomeBase", true);
		// Challenges are built as objects first, and cancellations go on the returned entry, which
		// may be the saved one. Each entry holds only its own list, so many conflicts are written
		// on both sides, as with TimeLimit and TimeLimit2.
		Unlock unlock = new Unlock("NoGuns", "Challenge", true);
		Unlock unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("RocketLaunchers");
		unlock2.cancellations.Add("InfiniteAmmo");
		unlock2.cancellations.Add("InfiniteAmmoNormalWeapons");
		unlock = new Unlock("NoMelee", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("InfiniteMeleeDurability");
		unlock = new Unlock("LowHealth", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("FullHealth");
		unlock2.cancellations.Add("RealisticMode");
		unlock = new Unlock("EveryoneHatesYou", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("TimeLimit", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("TimeLimit2");
		unlock2.cancellations.Add("TimeLimitQuestsGiveMoreTime");
		unlock = new Unlock("TimeLimit2", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("TimeLimit");
		unlock2.cancellations.Add("TimeLimitQuestsGiveMoreTime");
		unlock = new Unlock("TimeLimitQuestsGiveMoreTime", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("TimeLimit");
		unlock2.cancellations.Add("TimeLimit2");
		unlock = new Unlock("SpeedUp", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoLevelFeelings", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("LevelFeelingsEveryLevel");
		unlock = new Unlock("LevelFeelingsEveryLevel", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("NoLevelFeelings");
		// Starts locked and gains one progress per agent unlock in DoUnlock.
		unlock = new Unlock("NewCharacterEveryLevel", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("RocketLaunchers", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("NoMelee");
		unlock2.cancellations.Add("NoGuns");
		unlock = new Unlock("ZombieMutator", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("RogueVision", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("ExplodingBodies", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoCops", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("FullHealth", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("LowHealth");
		unlock2.cancellations.Add("RealisticMode");
		unlock = new Unlock("InfiniteMeleeDurability", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("InfiniteAmmo", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("NoGuns");
		unlock2.cancellations.Add("InfiniteAmmoNormalWeapons");
		unlock = new Unlock("InfiniteAmmoNormalWeapons", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock2.cancellations.Add("NoGuns");
		unlock2.cancellations.Add("InfiniteAmmo");
		unlock = new Unlock("RandomMutators", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("RandomLevelThemes", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("MixedUpLevels", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("QuickGame", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("ContinuesMode", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoSlums", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoIndustrial", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoPark", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoDowntown", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoUptown", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("Endless", "Challenge", false);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("Sandbox", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		// GetChallengeName shows the NoD_ challenges as removals of level feelings rather than
		// under their own names.
		unlock = new Unlock("NoD_HarmAtIntervals", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoD_DropBombs", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoD_Ooze", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoD_WarZone", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoD_StatusEffectChange", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoD_Zombies", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoD_FindBombs", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoD_Lockdown", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoD_Riot", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoD_Killer", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		unlock = new Unlock("NoD_Bounty", "Challenge", true);
		unlock2 = AddUnlock(unlock);
		// Doctor, Gangbanger, Hacker, Hobo, Soldier and Thief start unlocked; the other agents are
		// earned through DoUnlock, some of them through the counters or lists checked in
		// UnlockProgressCompleted.
		AddUnlock("Assassin", "Agent", false);
		AddUnlock("Athlete", "Agent", false);
		AddUnlock("Bartender", "Agent", false);
		AddUnlock("Businessman", "Agent", false);
		AddUnlock("Cannibal", "Agent", false);
		AddUnlock("Comedian", "Agent", false);
		AddUnlock("Cop", "Agent", false);
		AddUnlock("Doctor", "Agent", true);
		AddUnlock("Gangbanger", "Agent", true);
		AddUnlock("GangbangerB", "Agent", false);
		AddUnlock("Gorilla", "Agent", false);
		AddUnlock("Hacker", "Agent", true);
		AddUnlock("Hobo", "Agent", true);
		AddUnlock("Scientist", "Agent", false);
		AddUnlock("ShapeShifter", "Agent", false);
		AddUnlock("Shopkeeper", "Agent", false);
		AddUnlock("Slavemaster", "Agent", false);
		AddUnlock("Soldier", "Agent", true);
		AddUnlock("Thief", "Agent", true);
		AddUnlock("Vampire", "Agent", false);
		AddUnlock("Werewolf", "Agent", false);
		AddUnlock("Wrestler", "Agent", false);
		AddUnlock("Zombie", "Agent", false);
		// Every big quest starts locked, and DoUnlock shows a notification when one unlocks.
		AddUnlock("Actor_BQ", "BigQuest", false);
		AddUnlock("Alien_BQ", "BigQuest", false);
		AddUnlock("Artist_BQ", "BigQuest", false);
		AddUnlock("Assassin_BQ", "BigQuest", false);
		AddUnlock("Athlete_BQ", "BigQuest", false);
		AddUnlock("Bartender_BQ", "BigQuest", false);
		AddUnlock("Bouncer_BQ", "BigQuest", false);
		AddUnlock("Businessman_BQ", "BigQuest", false);
		AddUnlock("Cannibal_BQ", "BigQuest", false);
		AddUnlock("Caveman_BQ", "BigQuest", false);
		AddUnlock("Celebrity_BQ", "BigQuest", false);
		AddUnlock("Comedian_BQ", "BigQuest", false);
		AddUnlock("Cop_BQ", "BigQuest", false);
		AddUnlock("Cop2_BQ", "BigQuest", false);
		AddUnlock("Doctor_BQ", "BigQuest", false);
		AddUnlock("DrugDealer_BQ", "BigQuest", false);
		AddUnlock("Farmer_BQ", "BigQuest", false);
		AddUnlock("Firefighter_BQ", "BigQuest", false);
		AddUnlock("Gangbanger_BQ", "BigQuest", false);
		AddUnlock("GangbangerB_BQ", "BigQuest", false);
		AddUnlock("Ghost_BQ", "BigQuest", false);
		AddUnlock("Gorilla_BQ", "BigQuest", false);
		AddUnlock("Guard_BQ", "BigQuest", false);
		AddUnlock("Hacker_BQ", "BigQuest", false);
		AddUnlock("Hobo_BQ", "BigQuest", false);
		AddUnlock("Janitor_BQ", "BigQuest", false);
		AddUnlock("Judge_BQ", "BigQuest", false);
		AddUnlock("Lawyer_BQ", "BigQuest", false);
		AddUnlock("Magician_BQ", "BigQuest", false);
		AddUnlock("Mortician_BQ", "BigQuest", false);
		AddUnlock("Musician_BQ", "BigQuest", false);
		AddUnlock("OfficeDrone_BQ", "BigQuest", false);
		AddUnlock("Pastor_BQ", "BigQuest", false);
		AddUnlock("Pimp_BQ", "BigQuest", false);
		AddUnlock("Politician_BQ", "BigQuest", false);
		AddUnlock("Prostitute_BQ", "BigQuest", false);
		AddUnlock("Reporter_BQ", "BigQuest", false);
		AddUnlock("ResistanceLeader_BQ", "BigQuest", false);
		AddUnlock("Robot_BQ", "BigQuest", false);
		AddUnlock("Scientist_BQ", "BigQuest", false);
		AddUnlock("ShapeShifter_BQ", "BigQuest", false);
		AddUnlock("Shopkeeper_BQ", "BigQuest", false);
		AddUnlock("Slave_BQ", "BigQuest", false);
		AddUnlock("Slavemaster_BQ", "BigQuest", false);
		AddUnlock("Soldier_BQ", "BigQuest", false);
		AddUnlock("Thief_BQ", "BigQuest", false);
		AddUnlock("Vampire_BQ", "BigQuest", false);
		AddUnlock("Werewolf_BQ", "BigQuest", false);
		AddUnlock("Worker_BQ", "BigQuest", false);
		AddUnlock("Wrestler_BQ", "BigQuest", false);
		AddUnlock("Zombie_BQ", "BigQuest", false);
		// Shared values used as the three cost arguments of the ability, trait and item
		// definitions below; changing one changes every definition that uses it. num18 to num27
		// run from -1 down to -10.
		int num = 2;
		int num2 = 5;
		int num3 = 7;
		int num4 = 10;
		int num5 = 15;
		int num6 = 3;
		int num7 = 2;
		int num8 = 5;
		int num9 = 7;
		int num10 = 10;
		int num11 = 2;
		int num12 = 3;
		int num13 = 5;
		int num14 = 7;
		int num15 = 10;
		int num16 = 12;
		int num17 = 16;
		int num18 = -1;
		int num19 = -2;
		int num20 = -3;
		int num21 = -4;
		int num22 = -5;
		int num23 = -6;
		int num24 = -7;
		int num25 = -8;
		int num26 = -9;
		int num27 = -10;
		int num28 = 1;
		int num29 = 2;
		int num30 = 3;
		int num31 = 4;
		int num32 = 5;
		// Abilities carry a cost only in the third slot. Their prerequisites here are agent names,
		// such as Vampire for Bite, and their cancellations name conflicting traits or abilities.
		Unlock unlock3 = new Unlock("Bite", "Ability", false, 0, 0, num15);
		Unlock unlock4 = AddUnlock(unlock3);
		unlock4.prerequisites.Add("Vampire");
		unlock4.cancellations.Add("CannibalizeRestoresHealth");
		unlock3 = new Unlock("Cannibalize", "Ability", false, 0, 0, num17);
		unlock4 = AddUnlock(unlock3);
		unlock4.prerequisites.Add("Cannibal");
		unlock4.cancellations.Add("BloodRestoresHealth");
		unlock4.cancellations.Add("Bloodlust");
		unlock3 = new Unlock("Charge", "Ability", false, 0, 0, num13);
		unlock4 = AddUnlock(unlock3);
		unlock4.prerequisites.Add("Athlete");
		unlock3 = new Unlock("ChloroformHankie", "Ability", true, 0, 0, num16);
		unlock4 = AddUnlock(unlock3);
		unlock3 = new Unlock("Enslave", "Ability", false, 0, 0, num15);
		unlock4 = AddUnlock(unlock3);
		unlock4.recommendations.Add("Taser");
		unlock4.recommendations.Add("SlaveHelmetRemote");
		unlock4.prerequisites.Add("Slavemaster");
		unlock3 = new Unlock("Handcuffs", "Ability", false, 0, 0, num15);
		unlock4 = AddUnlock(unlock3);
		unlock4.prerequisites.Add("Cop");
		unlock3 = new Unlock("InvisibleLimitedItem", "Ability", false, 0, 0, num14);
		unlock4 = AddUnlock(unlock3);
		unlock4.prerequisites.Add("Assassin");
		unlock3 = new Unlock("Joke", "Ability", false, 0, 0, num14);
		unlock4 = AddUnlock(unlock3);
		unlock4.prerequisites.Add("Comedian");
		unlock3 = new Unlock("Laptop", "Ability", true, 0, 0, num14);
		unlock4 = AddUnlock(unlock3);
		unlock3 = new Unlock("Lunge", "Ability", false, 0, 0, num13);
		unlock4 = AddUnlock(unlock3);
		unlock4.prerequisites.Add("Gorilla");
		unlock3 = new Unlock("StealingGlove", "Ability", true, 0, 0, num13);
		unlock4 = AddUnlock(unlock3);
		unlock3 = new Unlock("Toss", "Ability", false, 0, 0, num13);
		unlock4 = AddUnlock(unlock3);
		unlock4.prerequisites.Add("Wrestler");
		unlock4.cancellations.Add("Diminutive");
		unlock4.cancellations.Add("CantUseWeapons2");
		unlock3 = new Unlock("ZombieSpit", "Ability", false, 0, 0, num13);
		unlock4 = AddUnlock(unlock3);
		unlock4.prerequisites.Add("Zombie");
		// Default-unlocked traits in this first group pass 0 as the first cost and locked ones
		// pass a value. Prerequisites chain them, as in IncreasedCritChance, then
		// ChanceToSlowEnemies, then FastWhenHealthLow, then MoreDamageWhenHealthLow.
		Unlock unlock5 = new Unlock("MoreKnockingThroughWalls", "Trait", true, 0, 0, num11);
		Unlock unlock6 = AddUnlock(unlock5);
		// When chineseVersion is set, BloodyMess isn't registered, so any saved BloodyMess state
		// is dropped and its cancellation of CannibalizeRestoresHealth doesn't exist.
		if (!gc.chineseVersion)
		{
			unlock5 = new Unlock("BloodyMess", "Trait", true, 0, 0, num11);
			unlock6 = AddUnlock(unlock5);
			unlock6.cancellations.Add("CannibalizeRestoresHealth");
		}
		unlock5 = new Unlock("DontHitAligned", "Trait", false, num, 0, num11);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("DontHitOwnKind", "Trait", false, num2, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("DontHitAligned");
		unlock5 = new Unlock("KnockbackLess", "Trait", false, num, 0, num11);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("KnockbackMore");
		unlock6.cancellations.Add("KnockbackLess2");
		unlock5 = new Unlock("IncreasedCritChance", "Trait", false, num, 0, num11);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("ChanceToSlowEnemies", "Trait", false, num3, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("IncreasedCritChance");
		unlock5 = new Unlock("FastWhenHealthLow", "Trait", false, num4, 0, num14);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("ChanceToSlowEnemies");
		unlock5 = new Unlock("MoreDamageWhenHealthLow", "Trait", false, num4, 0, num14);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("FastWhenHealthLow");
		unlock5 = new Unlock("Backstabber", "Trait", true, 0, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("FastMelee", "Trait", true, 0, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("ChanceToKnockWeapons", "Trait", false, num3, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("KnockWeapons");
		unlock5 = new Unlock("StrongFists", "Trait", false, num3, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("MeleeLastLonger", "Trait", false, num4, 0, num14);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("LongLunge", "Trait", false, num3, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("MeleeLastLonger");
		unlock5 = new Unlock("MeleeMobility", "Trait", false, num4, 0, num14);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("LongLunge");
		unlock5 = new Unlock("HardToShoot", "Trait", true, 0, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("BigBullets", "Trait", false, num3, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("OperateQuickly", "Trait", true, 0, 0, num11);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("OperateSlowly");
		unlock5 = new Unlock("DontTriggerFloorHazards", "Trait", true, 0, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("IgnoreLasers", "Trait", false, num, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("DontTriggerFloorHazards");
		unlock5 = new Unlock("HardToSeeFromDistance", "Trait", false, num3, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("NoOwnCheckOnBreak", "Trait", false, num3, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("NoStealPenalty", "Trait", false, num4, 0, num14);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("NoOwnCheckOnBreak");
		unlock5 = new Unlock("SleepKiller", "Trait", false, num5, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("GoodTrader", "Trait", true, 0, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("BadTrader");
		unlock5 = new Unlock("LowCostJobs", "Trait", false, num2, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("GoodTrader");
		unlock5 = new Unlock("FollowersExtraHealth", "Trait", true, 0, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("MedicalProfessional", "Trait", false, num3, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("RegenerateHealthWhenLow", "Trait", false, num4, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("MedicalProfessional");
		unlock5 = new Unlock("ScareEnemiesEasier", "Trait", true, 0, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("MoreFollowers", "Trait", false, num, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("NoFollowers");
		unlock6.cancellations.Add("Unlikeable");
		unlock5 = new Unlock("StartWithFollowers", "Trait", false, num3, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("MoreFollowers");
		unlock5 = new Unlock("GenericAgentsAligned", "Trait", false, num4, 0, num14);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("StartWithFollowers");
		unlock6.cancellations.Add("EveryoneHatesZombie");
		unlock6.cancellations.Add("TheLaw");
		unlock5 = new Unlock("IdentifyScience", "Trait", true, 0, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("StatusEffectsLonger", "Trait", false, num2, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock5 = new Unlock("MapFilled", "Trait", true, 0, 0, num11);
		unlock6 = AddUnlock(unlock5);
		// Flags like this are set on the returned entry after AddUnlock, which doesn't reset them
		// on saved entries; deleting such a line won't clear a value already stored in a save.
		unlock6.notOnClient = true;
		unlock5 = new Unlock("MoreSkillPoints", "Trait", false, num4, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("MoreSkillPoints2");
		// From here on, traits are marked onlyInCharacterCreation, which puts them only in the
		// character-creation trait list when they are sorted below.
		unlock5 = new Unlock("CantUseWeapons", "Trait", true, 0, 0, num21);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("CantUseGuns");
		unlock6.cancellations.Add("CantUseWeapons2");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("HatesGorilla", "Trait", true, 0, 0, num19);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("EveryoneHatesZombie");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("HatesCrepes", "Trait", false, 0, 0, num20);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("GangbangerB");
		unlock6.cancellations.Add("EveryoneHatesZombie");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("HatesBlahds", "Trait", true, 0, 0, num20);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("EveryoneHatesZombie");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("IncreaseStatEvery2Levels", "Trait", true, 0, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("KnockbackMore", "Trait", true, 0, 0, num18);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("KnockbackLess");
		unlock6.cancellations.Add("KnockbackLess2");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("MoreSkillPoints2", "Trait", true, 0, 0, num14);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("MoreSkillPoints");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("MoreTraitChoices", "Trait", true, 0, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("Suspicious", "Trait", true, 0, 0, num20);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("Naked");
		unlock6.cancellations.Add("Unlikeable");
		unlock6.cancellations.Add("Likeable");
		unlock6.cancellations.Add("EveryoneHatesZombie");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("TechExpert", "Trait", true, 0, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock6.cancellations.Add("NoTechSkill");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("HonorAmongThieves", "Trait", true, 0, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("BadTrader", "Trait", false, 0, 0, num19);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Athlete");
		unlock6.cancellations.Add("GoodTrader");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("DestructionXP", "Trait", false, 0, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Athlete");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("NoTechSkill", "Trait", false, 0, 0, num18);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Athlete");
		unlock6.cancellations.Add("TechExpert");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("Loud", "Trait", false, 0, 0, num19);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Athlete");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("ServeDrinks", "Trait", false, 0, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Bartender");
		unlock6.recommendations.Add("DrinkMixer");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("CanBorrowMoney", "Trait", false, 0, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Businessman");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("CannibalizeRestoresHealth", "Trait", false, 0, 0, num22);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Cannibal");
		unlock6.cancellations.Add("Bite");
		unlock6.cancellations.Add("BloodRestoresHealth");
		unlock6.cancellations.Add("BloodyMess");
		unlock6.recommendations.Add("Cannibalize");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("NoFollowers", "Trait", false, 0, 0, num20);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Cannibal");
		unlock6.cancellations.Add("MoreFollowers");
		unlock6.cancellations.Add("Unlikeable");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("TheLaw", "Trait", false, 0, 0, num15);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Cop");
		unlock6.cancellations.Add("GenericAgentsAligned");
		unlock6.cancellations.Add("Naked");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("CantSpeakEnglish", "Trait", false, 0, 0, num21);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Gorilla");
		unlock6.cancellations.Add("Translator");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("CantUseGuns", "Trait", false, 0, 0, num20);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Gorilla");
		unlock6.cancellations.Add("CantUseWeapons");
		unlock6.cancellations.Add("CantUseWeapons2");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("HatesScientist", "Trait", false, 0, 0, num19);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Gorilla");
		unlock6.cancellations.Add("EveryoneHatesZombie");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("BananaLover", "Trait", false, 0, 0, num11);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Gorilla");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("Naked", "Trait", false, 0, 0, num22);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("ShapeShifter");
		unlock6.cancellations.Add("Suspicious");
		unlock6.cancellations.Add("Likeable");
		unlock6.cancellations.Add("TheLaw");
		unlock6.cancellations.Add("EveryoneHatesZombie");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("Diminutive", "Trait", false, 0, 0, num21);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("ShapeShifter");
		unlock6.cancellations.Add("Toss");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("ArtOfTheDeal", "Trait", false, 0, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Shopkeeper");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("OperateSlowly", "Trait", false, 0, 0, num18);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Slavemaster");
		unlock6.cancellations.Add("OperateQuickly");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("BloodRestoresHealth", "Trait", false, 0, 0, num21);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Vampire");
		unlock6.cancellations.Add("Cannibalize");
		unlock6.cancellations.Add("CannibalizeRestoresHealth");
		unlock6.recommendations.Add("Bite");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("InvisibleToCameras", "Trait", false, 0, 0, num30);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Vampire");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("Bloodlust", "Trait", false, 0, 0, num17);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Werewolf");
		unlock6.cancellations.Add("Cannibalize");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("CantUseWeapons2", "Trait", false, 0, 0, num22);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Werewolf");
		unlock6.cancellations.Add("Toss");
		unlock6.cancellations.Add("CantUseGuns");
		unlock6.cancellations.Add("CantUseWeapons");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("KnockbackLess2", "Trait", false, 0, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Werewolf");
		unlock6.cancellations.Add("KnockbackMore");
		unlock6.cancellations.Add("KnockbackLess");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("KnockWeapons", "Trait", false, 0, 0, num15);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Werewolf");
		unlock6.cancellations.Add("ChanceToKnockWeapons");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("Zombify", "Trait", false, 0, 0, num14);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Zombie");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("FleshFeast", "Trait", false, 0, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Zombie");
		unlock6.onlyInCharacterCreation = true;
		// Cancels nine traits, and each of those nine lists this one back, so the conflict holds
		// whichever side is checked.
		unlock5 = new Unlock("EveryoneHatesZombie", "Trait", false, 0, 0, num27);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Zombie");
		unlock6.cancellations.Add("GenericAgentsAligned");
		unlock6.cancellations.Add("HatesBlahds");
		unlock6.cancellations.Add("HatesCrepes");
		unlock6.cancellations.Add("HatesGorilla");
		unlock6.cancellations.Add("HatesScientist");
		unlock6.cancellations.Add("Naked");
		unlock6.cancellations.Add("Likeable");
		unlock6.cancellations.Add("Unlikeable");
		unlock6.cancellations.Add("Suspicious");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("Unlikeable", "Trait", false, 0, 0, num23);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Gorilla");
		unlock6.cancellations.Add("Likeable");
		unlock6.cancellations.Add("Suspicious");
		unlock6.cancellations.Add("NoFollowers");
		unlock6.cancellations.Add("MoreFollowers");
		unlock6.cancellations.Add("EveryoneHatesZombie");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("Likeable", "Trait", false, 0, 0, num13);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Bartender");
		unlock6.cancellations.Add("Unlikeable");
		unlock6.cancellations.Add("Naked");
		unlock6.cancellations.Add("Suspicious");
		unlock6.cancellations.Add("EveryoneHatesZombie");
		unlock6.onlyInCharacterCreation = true;
		unlock5 = new Unlock("Addict", "Trait", false, 0, 0, num22);
		unlock6 = AddUnlock(unlock5);
		unlock6.prerequisites.Add("Businessman");
		unlock6.onlyInCharacterCreation = true;
		AddUnlock("DidSomethingCool", "Achievement", false);
		AddUnlock("DidSomethingCool2", "Achievement", false);
		// Items pass all three costs, with a zero first cost for those unlocked by default.
		// Prerequisites chain items, as MachineGun before RocketLauncher before FireExtinguisher,
		// and some need two, as LandMine needs both GrenadeEMP and GrenadeDizzy.
		Unlock unlock7 = new Unlock("Shotgun", "Item", true, 0, num6, num30);
		Unlock unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("MachineGun", "Item", false, num4, num9, num31);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("RocketLauncher", "Item", false, num5, num10, num32);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("MachineGun");
		unlock7 = new Unlock("Flamethrower", "Item", false, num4, num9, num31);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("FireExtinguisher", "Item", false, num2, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("RocketLauncher");
		unlock7 = new Unlock("LeafBlower", "Item", false, num2, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("ShrinkRay", "Item", false, num3, num8, num31);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("LeafBlower");
		unlock7 = new Unlock("WaterPistol", "Item", false, num4, num9, num30);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("ShrinkRay");
		unlock7 = new Unlock("Grenade", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("GrenadeEMP", "Item", false, num, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("GrenadeDizzy", "Item", false, num2, num6, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("LandMine", "Item", false, num3, num8, num29);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("GrenadeEMP");
		unlock8.prerequisites.Add("GrenadeDizzy");
		unlock7 = new Unlock("ParalyzerTrap", "Item", false, num, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("BearTrap", "Item", false, num3, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("ParalyzerTrap");
		unlock7 = new Unlock("DoorDetonator", "Item", true, 0, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("OilContainer", "Item", false, num4, num9, num30);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("TimeBomb", "Item", false, num4, num8, num30);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("DoorDetonator");
		unlock7 = new Unlock("Sword", "Item", true, 0, num6, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Sledgehammer", "Item", false, num3, num8, num29);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("Sword");
		unlock7 = new Unlock("BraceletStrength", "Item", false, num4, num8, num29);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("Sledgehammer");
		unlock7 = new Unlock("MeleeDurabilityDoubler", "Item", false, num2, num6, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("HardHat", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("GasMask", "Item", false, num3, num8, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("BulletproofVest", "Item", false, num4, num8, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("ArmorDurabilityDoubler", "Item", false, num2, num6, num28);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("MeleeDurabilityDoubler");
		unlock7 = new Unlock("Lockpick", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("HackingTool", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Silencer", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("AccuracyMod", "Item", false, num, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("Silencer");
		unlock7 = new Unlock("IdentifyWand", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("CritterUpper", "Item", true, 0, num6, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("ElectroPill", "Item", false, num2, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Giantizer", "Item", false, num3, num8, num30);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("ElectroPill");
		unlock7 = new Unlock("Shrinker", "Item", false, num3, num8, num30);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("Giantizer");
		unlock7 = new Unlock("KillerThrower", "Item", false, num3, num8, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("RagePoison", "Item", false, num3, num8, num30);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("Giantizer");
		unlock7 = new Unlock("CyanidePill", "Item", false, num4, num9, num30);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("KillerThrower");
		unlock8.prerequisites.Add("RagePoison");
		unlock7 = new Unlock("Cologne", "Item", false, num2, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("FourLeafClover", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("CubeOfLampey", "Item", false, num3, num8, num30);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("AmmoStealer", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("AmmoProcessor", "Item", false, num3, num8, num30);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("AmmoStealer");
		unlock7 = new Unlock("KillProfiterAmmo", "Item", false, num4, num9, num31);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("AmmoProcessor");
		unlock8.prerequisites.Add("AmmoStealer");
		unlock7 = new Unlock("MiniFridge", "Item", true, 0, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("FoodProcessor", "Item", false, num3, num8, num31);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("KillProfiterHealth", "Item", false, num4, num9, num32);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("FoodProcessor");
		unlock7 = new Unlock("QuickEscapeTeleporter", "Item", false, num2, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("ResurrectionShampoo", "Item", false, num5, num9, num31);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("QuickEscapeTeleporter");
		unlock8.prerequisites.Add("KillProfiterHealth");
		unlock7 = new Unlock("CardboardBox", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("HologramItem", "Item", false, num, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("WindowCutter", "Item", false, num2, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("HearingBlocker", "Item", false, num2, num6, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Blindenizer", "Item", false, num3, num6, num28);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("HearingBlocker");
		unlock7 = new Unlock("WallBypasser", "Item", false, num3, num8, num29);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("HologramItem");
		unlock7 = new Unlock("SafeBuster", "Item", false, num3, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("WindowCutter");
		unlock7 = new Unlock("SlaveHelmetRemover", "Item", false, num, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("SkeletonKey", "Item", false, num4, num9, num31);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("WallBypasser");
		unlock8.prerequisites.Add("WindowCutter");
		unlock7 = new Unlock("FreeItemVoucher", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("HiringVoucher", "Item", false, num2, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("KillProfiter", "Item", false, num3, num8, num31);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("HiringVoucher");
		unlock7 = new Unlock("Boombox", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Hypnotizer", "Item", false, num, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Hypnotizer2", "Item", false, num2, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("Hypnotizer");
		unlock7 = new Unlock("Haterator", "Item", false, num3, num8, num30);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("Hypnotizer2");
		unlock7 = new Unlock("FriendPhone", "Item", false, num5, num9, num30);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("Boombox");
		unlock7 = new Unlock("Necronomicon", "Item", false, num4, num8, num29);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("FriendPhone");
		// Marked freeItem and onlyInCharacterCreation, which sorts it into the free-item and
		// character-creation lists but not the main item list.
		unlock7 = new Unlock("BaconCheeseburger", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock8.freeItem = true;
		unlock8.onlyInCharacterCreation = true;
		unlock7 = new Unlock("Banana", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock8.freeItem = true;
		unlock8.onlyInCharacterCreation = true;
		unlock7 = new Unlock("Whiskey", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock8.freeItem = true;
		unlock8.onlyInCharacterCreation = true;
		unlock7 = new Unlock("Beer", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock8.freeItem = true;
		unlock8.onlyInCharacterCreation = true;
		unlock7 = new Unlock("Rock", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock8.freeItem = true;
		unlock8.onlyInCharacterCreation = true;
		unlock7 = new Unlock("Fud", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock8.freeItem = true;
		unlock8.onlyInCharacterCreation = true;
		unlock7 = new Unlock("Shuriken", "Item", true, 0, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("FirstAidKit", "Item", true, 0, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("CodPiece", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("SoldierHelmet", "Item", true, 0, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("BaseballBat", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Wrench", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Axe", "Item", true, 0, num6, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Crowbar", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock8.freeItem = true;
		unlock8.onlyInCharacterCreation = true;
		unlock7 = new Unlock("Cigarettes", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("CigaretteLighter", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Cocaine", "Item", true, 0, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Steroids", "Item", true, 0, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Knife", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Pistol", "Item", true, 0, num6, num30);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("PoliceBaton", "Item", true, 0, num7, num28);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("TranquilizerGun", "Item", true, 0, num8, num30);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Taser", "Item", true, 0, num8, num31);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("FreezeRay", "Item", true, 0, num8, num30);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("GhostBlaster", "Item", true, 0, num8, num30);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("SafeCrackingTool", "Item", true, 0, num8, num30);
		unlock8 = AddUnlock(unlock7);
		unlock7 = new Unlock("Translator", "Item", true, 0, num6, num29);
		unlock8 = AddUnlock(unlock7);
		unlock8.cancellations.Add("CantSpeakEnglish");
		unlock7 = new Unlock("FireproofSuit", "Item", true, 0, num6, num29);
		unlock8 = AddUnlock(unlock7);
		// DrinkMixer and SlaveHelmetRemote are creation-only items tied to an agent prerequisite;
		// freeItem isn't set here, so they go only into the character-creation item list.
		unlock7 = new Unlock("DrinkMixer", "Item", false, 0, 0, num11);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("Bartender");
		unlock8.recommendations.Add("ServeDrinks");
		unlock8.onlyInCharacterCreation = true;
		unlock7 = new Unlock("SlaveHelmetRemote", "Item", false, 0, 0, num11);
		unlock8 = AddUnlock(unlock7);
		unlock8.prerequisites.Add("Slavemaster");
		unlock8.recommendations.Add("Enslave");
		unlock8.recommendations.Add("Taser");
		unlock8.onlyInCharacterCreation = true;
		// Lists are emptied and counters zeroed before the sort, so a rebuild doesn't append
		// twice. traitCountCharacterCreation, itemCountCharacterCreation and itemCountFree aren't
		// zeroed in this block; ResetStaticVars covers them.
		GameController.gameController.sessionDataBig.extraUnlocks.Clear();
		GameController.gameController.sessionDataBig.agentUnlocks.Clear();
		GameController.gameController.sessionDataBig.homeBaseUnlocks.Clear();
		GameController.gameController.sessionDataBig.bigQuestUnlocks.Clear();
		GameController.gameController.sessionDataBig.challengeUnlocks.Clear();
		GameController.gameController.sessionDataBig.floorUnlocks.Clear();
		GameController.gameController.sessionDataBig.traitUnlocks.Clear();
		GameController.gameController.sessionDataBig.traitUnlocksCharacterCreation.Clear();
		GameController.gameController.sessionDataBig.abilityUnlocks.Clear();
		GameController.gameController.sessionDataBig.itemUnlocks.Clear();
		GameController.gameController.sessionDataBig.freeItemUnlocks.Clear();
		GameController.gameController.sessionDataBig.itemUnlocksCharacterCreation.Clear();
		GameController.gameController.sessionDataBig.loadoutUnlocks.Clear();
		GameController.gameController.sessionDataBig.achievementUnlocks.Clear();
		Unlock.extraCount = 0;
		Unlock.homeBaseCount = 0;
		Unlock.agentCount = 0;
		Unlock.bigQuestCount = 0;
		Unlock.challengeCount = 0;
		Unlock.floorCount = 0;
		Unlock.traitCount = 0;
		Unlock.abilityCount = 0;
		Unlock.itemCount = 0;
		Unlock.loadoutCount = 0;
		Unlock.achievementCount = 0;
		// Sorts each live entry by type into its list, in registration order, and increments the
		// matching static count; an unknown type is skipped.
		foreach (Unlock unlock9 in gc.sessionDataBig.unlocks)
		{
			switch (unlock9.unlockType)
			{
			case "Extra":
				GameController.gameController.sessionDataBig.extraUnlocks.Add(unlock9);
				Unlock.extraCount++;
				break;
			case "HomeBase":
				GameController.gameController.sessionDataBig.homeBaseUnlocks.Add(unlock9);
				Unlock.homeBaseCount++;
				break;
			case "Agent":
				GameController.gameController.sessionDataBig.agentUnlocks.Add(unlock9);
				Unlock.agentCount++;
				break;
			case "BigQuest":
				GameController.gameController.sessionDataBig.bigQuestUnlocks.Add(unlock9);
				Unlock.bigQuestCount++;
				break;
			case "Challenge":
				GameController.gameController.sessionDataBig.challengeUnlocks.Add(unlock9);
				Unlock.challengeCount++;
				break;
			case "Floor":
				GameController.gameController.sessionDataBig.floorUnlocks.Add(unlock9);
				Unlock.floorCount++;
				break;
			case "Trait":
				// General traits go into both trait lists, so the character-creation list holds
				// every trait; creation-only traits go only there.
				if (unlock9.onlyInCharacterCreation)
				{
					GameController.gameController.sessionDataBig.traitUnlocksCharacterCreation.Add(unlock9);
					Unlock.traitCountCharacterCreation++;
				}
				else
				{
					GameController.gameController.sessionDataBig.traitUnlocks.Add(unlock9);
					GameController.gameController.sessionDataBig.traitUnlocksCharacterCreation.Add(unlock9);
					Unlock.traitCount++;
					Unlock.traitCountCharacterCreation++;
				}
				break;
			case "Ability":
				GameController.gameController.sessionDataBig.abilityUnlocks.Add(unlock9);
				Unlock.abilityCount++;
				break;
			case "Item":
				// Items split three ways. Free creation-only items go into the free and creation
				// lists, and other creation-only items go into the creation list alone. All other
				// items go into all three lists, so the free and creation lists both include every
				// general item.
				if (unlock9.onlyInCharacterCreation && unlock9.freeItem)
				{
					GameController.gameController.sessionDataBig.freeItemUnlocks.Add(unlock9);
					GameController.gameController.sessionDataBig.itemUnlocksCharacterCreation.Add(unlock9);
					Unlock.itemCountFree++;
					Unlock.itemCountCharacterCreation++;
				}
				else if (unlock9.onlyInCharacterCreation)
				{
					GameController.gameController.sessionDataBig.itemUnlocksCharacterCreation.Add(unlock9);
					Unlock.itemCountCharacterCreation++;
				}
				else
				{
					GameController.gameController.sessionDataBig.itemUnlocks.Add(unlock9);
					GameController.gameController.sessionDataBig.itemUnlocksCharacterCreation.Add(unlock9);
					GameController.gameController.sessionDataBig.freeItemUnlocks.Add(unlock9);
					Unlock.itemCount++;
					Unlock.itemCountCharacterCreation++;
					Unlock.itemCountFree++;
				}
				break;
			// None of the entries registered above has type Loadout, so this method leaves that
			// list empty.
			case "Loadout":
				GameController.gameController.sessionDataBig.loadoutUnlocks.Add(unlock9);
				Unlock.loadoutCount++;
				break;
			case "Achievement":
				GameController.gameController.sessionDataBig.achievementUnlocks.Add(unlock9);
				Unlock.achievementCount++;
				break;
			default:
				continue;
			}
		}
		// Achievements are sent again only on console builds or with an initialized Steam session;
		// SetAchievement still applies CanDoUnlocks and its usingSteam gate to each one.
		bool flag = false;
		if (gc.consoleVersion)
		{
			flag = true;
		}
		else if (gc.sessionDataBig.usingSteam && SteamManager.Initialized)
		{
			flag = true;
		}
		if (!flag)
		{
			return;
		}
		// Sets the achievement again for every unlocked agent, floor and extra, named as in
		// DoUnlock, so each saved unlock of those types has its achievement set on load.
		foreach (Unlock unlock10 in gc.sessionDataBig.unlocks)
		{
			if (unlock10.unlocked)
			{
				if (unlock10.unlockType == "Agent" || unlock10.unlockType == "Floor")
				{
					SetAchievement(unlock10.unlockType + "_" + unlock10.unlockName);
				}
				else if (unlock10.unlockType == "Extra")
				{
					SetAchievement(unlock10.unlockName);
				}
			}
		}
	}

	/// <summary>
	/// Judges by name alone, without checking the type. Cop needs progressCount 3,
	/// NewCharacterEveryLevel and Scientist need 5, Shopkeeper needs 1500 and Slavemaster needs
	/// slavemasterUnlockAmount, which is 4 after Awake. ShapeShifter and Floor2 to Floor5 need five
	/// distinct progressList items. Any other name returns false, so those unlocks can only come
	/// from a direct DoUnlock.
	/// </summary>
	public bool UnlockProgressCompleted(Unlock myUnlock)
	{
		switch (myUnlock.unlockName)
		{
		case "NewCharacterEveryLevel":
			if (myUnlock.progressCount >= 5)
			{
				return true;
			}
			break;
		case "Cop":
			if (myUnlock.progressCount >= 3)
			{
				return true;
			}
			break;
		case "Scientist":
			if (myUnlock.progressCount >= 5)
			{
				return true;
			}
			break;
		case "ShapeShifter":
			if (myUnlock.progressList.Count >= 5)
			{
				return true;
			}
			break;
		case "Shopkeeper":
			if (myUnlock.progressCount >= 1500)
			{
				return true;
			}
			break;
		case "Slavemaster":
			// Reads the field, so changing slavemasterUnlockAmount changes both this check and the
			// text in GetSpecialUnlockInfo.
			if (myUnlock.progressCount >= slavemasterUnlockAmount)
			{
				return true;
			}
			break;
		case "Floor2":
		case "Floor3":
		case "Floor4":
			if (myUnlock.progressList.Count >= 5)
			{
				return true;
			}
			break;
		case "Floor5":
			if (myUnlock.progressList.Count >= 5)
			{
				return true;
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Builds the localized requirement text from nameDB pieces and adds a cyan current-progress
	/// block for counter and list goals. A name with no case returns an empty string. myUnlock is
	/// read only by the progress cases, so callers may pass null for the others.
	/// </summary>
	public string GetSpecialUnlockInfo(string unlockName, Unlock myUnlock)
	{
		string text = string.Empty;
		switch (unlockName)
		{
		case "Endless":
			text = gc.nameDB.GetName("CompleteGame", "Unlock");
			break;
		case "EveryoneHatesYou":
			text = gc.nameDB.GetName("MakeEveryoneHateYou", "Unlock");
			break;
		case "NewCharacterEveryLevel":
				{
					text = gc.nameDB.GetName("Unlock", "Unlock") + " " + gc.nameDB.GetName("Characters", "Unlock") + " x5";
					string text2 = text;
					// A NewCharacterEveryLevel entry at 2 ends with the progress label followed by
					// "2 / 5"; this 5 must match the threshold in UnlockProgressCompleted.
					text = text2 + "\n\n<color=cyan>" + gc.nameDB.GetName("CurrentProgress", "Unlock") + "</color>\n" + myUnlock.progressCount + " / 5";
					break;
				}
		case "RocketLaunchers":
			text = gc.nameDB.GetName("CompleteGameWith", "Unlock") + ":\n" + gc.nameDB.GetName("NoMelee", "Unlock");
			break;
		case "TimeLimit2":
			text = gc.nameDB.GetName("CompleteGameWith", "Unlock") + ":\n" + gc.nameDB.GetName("TimeLimit", "Unlock");
			break;
		case "TimeLimitQuestsGiveMoreTime":
			text = gc.nameDB.GetName("CompleteAnyFloorWith", "Unlock") + ":\n" + gc.nameDB.GetName("TimeLimit", "Unlock");
			break;
		case "RandomLevelThemes":
			text = gc.nameDB.GetName("CompleteLevel", "Unlock") + " " + gc.nameDB.GetName("Floor", "Interface") + " 5-2";
			break;
		case "MixedUpLevels":
			text = gc.nameDB.GetName("CompleteLevel", "Unlock") + " " + gc.nameDB.GetName("Floor", "Interface") + " 4-2";
			break;
		case "QuickGame":
			text = gc.nameDB.GetName("CompleteLevel", "Unlock") + " " + gc.nameDB.GetName("Floor", "Interface") + " 5-1";
			break;
		case "NoSlums":
			text = gc.nameDB.GetName("CompleteFloor1", "Unlock");
			break;
		case "NoIndustrial":
			text = gc.nameDB.GetName("CompleteFloor2", "Unlock");
			break;
		case "NoPark":
			text = gc.nameDB.GetName("CompleteFloor3", "Unlock");
			break;
		case "NoDowntown":
			text = gc.nameDB.GetName("CompleteFloor4", "Unlock");
			break;
		case "NoUptown":
			text = gc.nameDB.GetName("CompleteFloor5", "Unlock");
			break;
		case "Assassin":
			text = gc.nameDB.GetName("CompleteAnyFloor", "Unlock") + "\n" + gc.nameDB.GetName("WithoutKillingAnyone", "Unlock") + "\n" + gc.nameDB.GetName("WithoutAlertingAnyone", "Unlock");
			break;
		case "Athlete":
			text = gc.nameDB.GetName("CompleteAnyFloorWith", "Unlock") + "\n" + gc.nameDB.GetName("StatsDestruction", "Interface") + " 75";
			break;
		case "Bartender":
			// Bartender, GangbangerB and Vampire show the amounts set in Awake.
			// UnlockProgressCompleted has no case for them, so they complete only through a direct
			// DoUnlock.
			text = gc.nameDB.GetName("Drink", "Unlock") + "\n" + gc.nameDB.GetName("AlcoholicBeverages", "Unlock") + " x" + bartenderUnlockAmount + "\n" + gc.nameDB.GetName("InSingleGame", "Unlock");
			break;
		case "Businessman":
			text = gc.nameDB.GetName("Find", "Unlock") + ":\n$500\n" + gc.nameDB.GetName("InSingleGame", "Unlock");
			break;
		case "Cannibal":
			text = gc.nameDB.GetName("CompleteAnyFloorWith", "Unlock") + "\n20 " + gc.nameDB.GetName("StatsKilled", "Interface");
			break;
		case "Comedian":
			text = gc.nameDB.GetName("KillWithYourselfIncluded", "Unlock") + " " + gc.nameDB.GetName("BananaPeel", "Item");
			break;
		case "Cop":
				{
					text = gc.nameDB.GetName("Bribe", "Interface") + " " + gc.nameDB.GetName("Cop", "Agent") + " x3";
					string text3 = text;
					// Shows bribes against 3, the same threshold UnlockProgressCompleted uses for
					// Cop.
					text = text3 + "\n\n<color=cyan>" + gc.nameDB.GetName("CurrentProgress", "Unlock") + "</color>\n" + myUnlock.progressCount + " / 3";
					break;
				}
		case "GangbangerB":
			text = gc.nameDB.GetName("Kill", "Interface") + "\n" + gc.nameDB.GetName("Gangbanger", "Agent") + " x" + gangbangerUnlockAmount + "\n" + gc.nameDB.GetName("InSingleGame", "Unlock");
			break;
		case "Gorilla":
			text = gc.nameDB.GetName("FreeFromCage", "Unlock");
			break;
		case "Scientist":
				{
					text = gc.nameDB.GetName("Poison", "Unlock") + "\n" + gc.nameDB.GetName("AirConditioner", "Object") + " x5";
					string text5 = text;
					text = text5 + "\n\n<color=cyan>" + gc.nameDB.GetName("CurrentProgress", "Unlock") + "</color>\n" + myUnlock.progressCount + " / 5";
					break;
				}
		case "ShapeShifter":
				{
					text = gc.nameDB.GetName("CompleteAnyFloorWith", "Unlock") + "\n5 " + gc.nameDB.GetName("NonCustomCharacters", "Unlock");
					string text6 = text;
					// List goals print the count, then each recorded name looked up as an agent,
					// one per line; two recorded names give "2 / 5" followed by those two names.
					text = text6 + "\n\n<color=cyan>" + gc.nameDB.GetName("CurrentProgress", "Unlock") + "</color>\n" + myUnlock.progressList.Count + " / 5";
					for (int num = 0; num < myUnlock.progressList.Count; num++)
					{
						text = text + "\n" + gc.nameDB.GetName(myUnlock.progressList[num], "Agent");
					}
					break;
				}
		case "Shopkeeper":
				{
					text = gc.nameDB.GetName("Spend", "Unlock") + " $1500";
					string text7 = text;
					// Shopkeeper progress is money and is printed with dollar signs, so 1200 spent
					// reads "$1200 / $1500".
					text = text7 + "\n\n<color=cyan>" + gc.nameDB.GetName("CurrentProgress", "Unlock") + "</color>\n$" + myUnlock.progressCount + " / $1500";
					break;
				}
		case "Slavemaster":
				{
					text = gc.nameDB.GetName("Purchase", "Unlock") + "\n" + gc.nameDB.GetName("Slave", "Agent") + " x" + slavemasterUnlockAmount;
					string text10 = text;
					text = text10 + "\n\n<color=cyan>" + gc.nameDB.GetName("CurrentProgress", "Unlock") + "</color>\n" + myUnlock.progressCount + " / " + slavemasterUnlockAmount;
					break;
				}
		case "Vampire":
			text = gc.nameDB.GetName("Destroy", "Unlock") + "\n" + gc.nameDB.GetName("Gravestone", "Object") + " x" + gravestoneUnlockAmount + "\n" + gc.nameDB.GetName("InSingleGame", "Unlock");
			break;
		case "Werewolf":
			text = gc.nameDB.GetName("D_KillGhost", "Unlock");
			break;
		case "Wrestler":
			text = gc.nameDB.GetName("CompleteFloor1", "Unlock") + "\n" + gc.nameDB.GetName("UsingOnlyFists", "Unlock");
			break;
		case "Zombie":
			text = gc.nameDB.GetName("CompleteFloor1With", "Unlock") + "\n" + gc.nameDB.GetName("Vampire", "Agent");
			break;
		case "Floor2":
				{
					// Floor2 to Floor5 each ask for the previous floor to be completed with five
					// non-custom characters, with the same list-based progress display as
					// ShapeShifter.
					text = gc.nameDB.GetName("CompleteFloor1With", "Unlock") + "\n5 " + gc.nameDB.GetName("NonCustomCharacters", "Unlock");
					string text8 = text;
					text = text8 + "\n\n<color=cyan>" + gc.nameDB.GetName("CurrentProgress", "Unlock") + "</color>\n" + myUnlock.progressList.Count + " / 5";
					for (int j = 0; j < myUnlock.progressList.Count; j++)
					{
						text = text + "\n" + gc.nameDB.GetName(myUnlock.progressList[j], "Agent");
					}
					break;
				}
		case "Floor3":
				{
					text = gc.nameDB.GetName("CompleteFloor2With", "Unlock") + "\n5 " + gc.nameDB.GetName("NonCustomCharacters", "Unlock");
					string text11 = text;
					text = text11 + "\n\n<color=cyan>" + gc.nameDB.GetName("CurrentProgress", "Unlock") + "</color>\n" + myUnlock.progressList.Count + " / 5";
					for (int l = 0; l < myUnlock.progressList.Count; l++)
					{
						text = text + "\n" + gc.nameDB.GetName(myUnlock.progressList[l], "Agent");
					}
					break;
				}
		case "Floor4":
				{
					text = gc.nameDB.GetName("CompleteFloor3With", "Unlock") + "\n5 " + gc.nameDB.GetName("NonCustomCharacters", "Unlock");
					string text4 = text;
					text = text4 + "\n\n<color=cyan>" + gc.nameDB.GetName("CurrentProgress", "Unlock") + "</color>\n" + myUnlock.progressList.Count + " / 5";
					for (int k = 0; k < myUnlock.progressList.Count; k++)
					{
						text = text + "\n" + gc.nameDB.GetName(myUnlock.progressList[k], "Agent");
					}
					break;
				}
		case "Floor5":
				{
					text = gc.nameDB.GetName("CompleteFloor4With", "Unlock") + "\n5 " + gc.nameDB.GetName("NonCustomCharacters", "Unlock");
					string text9 = text;
					text = text9 + "\n\n<color=cyan>" + gc.nameDB.GetName("CurrentProgress", "Unlock") + "</color>\n" + myUnlock.progressList.Count + " / 5";
					for (int i = 0; i < myUnlock.progressList.Count; i++)
					{
						text = text + "\n" + gc.nameDB.GetName(myUnlock.progressList[i], "Agent");
					}
					break;
				}
		}
		return text;
	}

	/// <summary>
	/// Marks every live entry as unlocked, building the table first if it is empty. It doesn't
	/// save, re-sort or send achievements. If LoadInitialUnlocks already ran on this component, an
	/// empty list stays empty.
	/// </summary>
	public void UnlockEverything()
	{
		if (gc.sessionDataBig.unlocks.Count == 0)
		{
			LoadInitialUnlocks();
		}
		foreach (Unlock unlock in gc.sessionDataBig.unlocks)
		{
			unlock.unlocked = true;
		}
	}

	/// <summary>
	/// Returns a challenge's display name. A name containing "NoD_" is shown as the removal of a
	/// level feeling, so "NoD_Riot" becomes the Remove label, " - ", and the text for
	/// "LevelFeelingRiot_Name". Every other name is looked up under "Unlock".
	/// </summary>
	public string GetChallengeName(string unlockName)
	{
		gc = GameController.gameController;
		if (unlockName.Contains("NoD_"))
		{
			// Regex.Replace removes every "NoD_" in the name, not just a leading one.
			string input = Regex.Replace(unlockName, "NoD_", string.Empty);
			return gc.nameDB.GetName("Remove", "Interface") + " - " + gc.nameDB.GetName("LevelFeeling" + input + "_Name", "Interface");
		}
		return gc.nameDB.GetName(unlockName, "Unlock");
	}
}
