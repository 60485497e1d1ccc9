/*
 * Moves two settings records between GameController's sessionDataBig and storage: per-save-slot
 * game settings (SettingsSaveData) and one global technical record (TechSettingsSaveData). On
 * desktop, saves serialize with BinaryFormatter into a Temp.dat file and swap it in with
 * File.Replace, which moves the previous file into BackupData. Loads first check whether the file
 * exists and then call a matching "2" method, which deserializes the record and copies it into
 * session data. If that fails, the "2" method retries once from the backup and then writes
 * defaults. On console, consoleFunctions.LoadData is called with a purpose name, and
 * ConsoleDataLoadCompleted or ConsoleDataLoadFailed routes the result back to the matching "2"
 * method here or in other components. Loading tech settings also compares the stored version with
 * the running one and may wipe settings, invalidate saved games or flag a controls reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Rewired;
using UnityEngine;

/// <summary>
/// Uses the same desktop path rule in every method: Application.persistentDataPath, unless
/// usingMyDocuments is set and the build is neither Mac nor Linux, in which case it uses a game
/// folder under My Documents. A change to that rule has to be repeated in each method that builds a
/// path.
/// </summary>
public class SaveLoad : MonoBehaviour
{
  /// <summary>
  /// Cached GameController singleton. Awake sets it, and most public methods read it again on
  /// entry. The two console callbacks do not, so they use whatever was cached last.
  /// </summary>
  private GameController gc;
  /// <summary>
  /// Counts failed attempts to write a settings file, raised in the catch of CreateSettingsFile and
  /// of CreateTechSettingsFile. Only LoadTechSettings2 reads it: once it reaches 5, a missing tech
  /// file no longer triggers another create. This ends the create, load, not-found, create cycle
  /// when the file can't be written.
  /// </summary>
  public int couldNotCreateFile;
  /// <summary>
  /// Set at the start of LoadSettings2 before anything is parsed. It means a load attempt reached
  /// its handler, not that values came from a file.
  /// </summary>
  public bool loadedSettings;
  /// <summary>
  /// Set at the start of LoadTechSettings2, with the same meaning as loadedSettings.
  /// </summary>
  public bool loadedTechSettings;

  /// <summary>
  /// Stored currentVersion strings that make LoadTechSettings2 rewrite both settings files with
  /// defaults and invalidate both saved games. The list stays empty until SetBuildsToBeCleared
  /// runs.
  /// </summary>
  public List<string> buildsToBeCleared = new List<string>();

  /// <summary>
  /// Stored currentVersion strings that make LoadTechSettings2 set playerControl.resetControls. It
  /// holds every entry of buildsToBeCleared plus later ones, so a build in both lists gets the full
  /// wipe and the controls reset.
  /// </summary>
  public List<string> controlsToBeCleared = new List<string>();

  private void Awake()
  {
    this.gc = GameController.gameController;
  }

  /// <summary>
  /// Fills both version lists. It appends without clearing, so a second call adds duplicates, which
  /// the Contains checks don't notice. It has to run before LoadTechSettings2 reaches its version
  /// check; with empty lists, only a null stored version triggers any reset.
  /// </summary>
  public void SetBuildsToBeCleared()
  {
    // These 38 names mark versions whose settings and saved games are discarded when one of them
    // is found as the stored version.
    this.buildsToBeCleared.Add("IGF Alpha");
    this.buildsToBeCleared.Add("Alpha 2");
    this.buildsToBeCleared.Add("Alpha 3");
    this.buildsToBeCleared.Add("Alpha 4");
    this.buildsToBeCleared.Add("Alpha 5");
    this.buildsToBeCleared.Add("Alpha 6");
    this.buildsToBeCleared.Add("Alpha 7");
    this.buildsToBeCleared.Add("Alpha 8");
    this.buildsToBeCleared.Add("Alpha 9");
    this.buildsToBeCleared.Add("Alpha 10");
    this.buildsToBeCleared.Add("Alpha 11");
    this.buildsToBeCleared.Add("Alpha 12");
    this.buildsToBeCleared.Add("Alpha 13");
    this.buildsToBeCleared.Add("Alpha 14");
    this.buildsToBeCleared.Add("Alpha 14.9");
    this.buildsToBeCleared.Add("Alpha 14.91");
    this.buildsToBeCleared.Add("Alpha 15b1");
    this.buildsToBeCleared.Add("Alpha 15b2");
    this.buildsToBeCleared.Add("Alpha 15b3");
    this.buildsToBeCleared.Add("Alpha 15b4");
    this.buildsToBeCleared.Add("Alpha 15b5");
    this.buildsToBeCleared.Add("Alpha 15b6");
    this.buildsToBeCleared.Add("Alpha 15b7");
    this.buildsToBeCleared.Add("Alpha 15b8");
    this.buildsToBeCleared.Add("Alpha 15b9");
    this.buildsToBeCleared.Add("Alpha 15b10");
    this.buildsToBeCleared.Add("Alpha 15b11");
    this.buildsToBeCleared.Add("Alpha 15b12");
    this.buildsToBeCleared.Add("Alpha 15b13");
    this.buildsToBeCleared.Add("Alpha 15b14");
    this.buildsToBeCleared.Add("Alpha 15b15");
    this.buildsToBeCleared.Add("Alpha 15b16");
    this.buildsToBeCleared.Add("Alpha 15b17");
    this.buildsToBeCleared.Add("Free 16");
    this.buildsToBeCleared.Add("Free 19");
    this.buildsToBeCleared.Add("Free 28");
    this.buildsToBeCleared.Add("Free 31");
    this.buildsToBeCleared.Add("Free 36");
    // The same 38 names, in the same order, come first in the controls list, so every wiped build
    // also gets its controls reset.
    this.controlsToBeCleared.Add("IGF Alpha");
    this.controlsToBeCleared.Add("Alpha 2");
    this.controlsToBeCleared.Add("Alpha 3");
    this.controlsToBeCleared.Add("Alpha 4");
    this.controlsToBeCleared.Add("Alpha 5");
    this.controlsToBeCleared.Add("Alpha 6");
    this.controlsToBeCleared.Add("Alpha 7");
    this.controlsToBeCleared.Add("Alpha 8");
    this.controlsToBeCleared.Add("Alpha 9");
    this.controlsToBeCleared.Add("Alpha 10");
    this.controlsToBeCleared.Add("Alpha 11");
    this.controlsToBeCleared.Add("Alpha 12");
    this.controlsToBeCleared.Add("Alpha 13");
    this.controlsToBeCleared.Add("Alpha 14");
    this.controlsToBeCleared.Add("Alpha 14.9");
    this.controlsToBeCleared.Add("Alpha 14.91");
    this.controlsToBeCleared.Add("Alpha 15b1");
    this.controlsToBeCleared.Add("Alpha 15b2");
    this.controlsToBeCleared.Add("Alpha 15b3");
    this.controlsToBeCleared.Add("Alpha 15b4");
    this.controlsToBeCleared.Add("Alpha 15b5");
    this.controlsToBeCleared.Add("Alpha 15b6");
    this.controlsToBeCleared.Add("Alpha 15b7");
    this.controlsToBeCleared.Add("Alpha 15b8");
    this.controlsToBeCleared.Add("Alpha 15b9");
    this.controlsToBeCleared.Add("Alpha 15b10");
    this.controlsToBeCleared.Add("Alpha 15b11");
    this.controlsToBeCleared.Add("Alpha 15b12");
    this.controlsToBeCleared.Add("Alpha 15b13");
    this.controlsToBeCleared.Add("Alpha 15b14");
    this.controlsToBeCleared.Add("Alpha 15b15");
    this.controlsToBeCleared.Add("Alpha 15b16");
    this.controlsToBeCleared.Add("Alpha 15b17");
    this.controlsToBeCleared.Add("Free 16");
    this.controlsToBeCleared.Add("Free 19");
    this.controlsToBeCleared.Add("Free 28");
    this.controlsToBeCleared.Add("Free 31");
    this.controlsToBeCleared.Add("Free 36");
    // Names from here on appear only in the controls list. A stored version such as "Alpha 20"
    // keeps its settings and saved games and only gets resetControls set.
    this.controlsToBeCleared.Add("Alpha 20");
    this.controlsToBeCleared.Add("Alpha 20b");
    this.controlsToBeCleared.Add("Alpha 20c");
    this.controlsToBeCleared.Add("Alpha 20d");
    this.controlsToBeCleared.Add("Alpha 20e");
    this.controlsToBeCleared.Add("Alpha 20f");
    this.controlsToBeCleared.Add("Alpha 20g");
    this.controlsToBeCleared.Add("Alpha 20h");
    this.controlsToBeCleared.Add("Alpha 20i");
    this.controlsToBeCleared.Add("Alpha 21");
    this.controlsToBeCleared.Add("Alpha 21b");
    this.controlsToBeCleared.Add("Alpha 22f");
    this.controlsToBeCleared.Add("Alpha 23");
    this.controlsToBeCleared.Add("Alpha 23b");
    this.controlsToBeCleared.Add("Alpha 23c");
    this.controlsToBeCleared.Add("Alpha 23d");
    this.controlsToBeCleared.Add("Alpha 23e");
    this.controlsToBeCleared.Add("Alpha 23f");
    this.controlsToBeCleared.Add("Alpha 24");
    this.controlsToBeCleared.Add("Alpha 24b");
    this.controlsToBeCleared.Add("Alpha 24c");
    this.controlsToBeCleared.Add("Alpha 25");
    this.controlsToBeCleared.Add("Alpha 25b");
    this.controlsToBeCleared.Add("Alpha 25c");
    this.controlsToBeCleared.Add("Alpha 26");
    this.controlsToBeCleared.Add("Alpha 27");
    this.controlsToBeCleared.Add("Alpha 28");
    this.controlsToBeCleared.Add("Alpha 28b");
    this.controlsToBeCleared.Add("Alpha 28c");
    this.controlsToBeCleared.Add("Alpha 28d");
    this.controlsToBeCleared.Add("Alpha 29");
    this.controlsToBeCleared.Add("Alpha 29b");
    this.controlsToBeCleared.Add("Alpha 29c");
    this.controlsToBeCleared.Add("Alpha 29d");
    this.controlsToBeCleared.Add("Alpha 29e");
    this.controlsToBeCleared.Add("Alpha 29f");
    this.controlsToBeCleared.Add("Alpha 29f1");
    this.controlsToBeCleared.Add("Alpha 29f2");
  }

  /// <summary>
  /// Writes the current game settings for the active save slot. Nothing is written in debugMode. On
  /// desktop it makes sure the CloudData folder exists, builds a SettingsSaveData snapshot from
  /// sessionDataBig, and then either hands it to the console layer or writes it through a temp file
  /// and File.Replace.
  /// </summary>
  public void SaveSettings()
  {
    this.gc = GameController.gameController;
    if (this.gc.debugMode)
      return;
    // The console path never reads this value; it only feeds the desktop file names below.
    string path = Application.persistentDataPath;
    if (!this.gc.consoleVersion)
    {
      if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
      {
        path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
        if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/"))
          Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/");
      }
      if (!Directory.Exists(path + "/CloudData/"))
        Directory.CreateDirectory(path + "/CloudData/");
      // The folder is checked again after the create attempt; if it is still missing, the method
      // logs and returns without saving anything.
      if (!Directory.Exists(path + "/CloudData/"))
      {
        Debug.LogError((object) "Could not create directory");
        return;
      }
    }
    try
    {
      // Copies the same fields, one for one, that LoadSettings2 copies back. A new setting has to
      // be added here, in LoadSettings2, and in the defaults of CreateSettingsFile and
      // LoadSettingsNoFile, or it will not survive a restart.
      SettingsSaveData settingsSaveData = new SettingsSaveData();
      settingsSaveData.musicVolume = this.gc.sessionDataBig.musicVolume;
      settingsSaveData.SFXVolume = this.gc.sessionDataBig.SFXVolume;
      settingsSaveData.gameLanguage = this.gc.sessionDataBig.gameLanguage;
      settingsSaveData.screenShakeDisabled = this.gc.sessionDataBig.screenShakeDisabled;
      settingsSaveData.freezeFramesDisabled = this.gc.sessionDataBig.freezeFramesDisabled;
      settingsSaveData.damageNumbersDisabled = this.gc.sessionDataBig.damageNumbersDisabled;
      settingsSaveData.objectGlowDisabled = this.gc.sessionDataBig.objectGlowDisabled;
      settingsSaveData.autoSortInventory = this.gc.sessionDataBig.autoSortInventory;
      settingsSaveData.autoAim = this.gc.sessionDataBig.autoAim;
      settingsSaveData.pvp = this.gc.sessionDataBig.pvp;
      settingsSaveData.trackpadMode = this.gc.sessionDataBig.trackpadMode;
      settingsSaveData.showPlayerIdentifier = this.gc.sessionDataBig.showPlayerIdentifier;
      settingsSaveData.timerOn = this.gc.sessionDataBig.timerOn;
      settingsSaveData.multLANPlayerName = this.gc.sessionDataBig.multLANPlayerName;
      settingsSaveData.multLANLevelSetting = this.gc.sessionDataBig.multLANLevelSetting;
      settingsSaveData.multInternetLevelSetting = this.gc.sessionDataBig.multInternetLevelSetting;
      settingsSaveData.multHostPort = this.gc.sessionDataBig.multHostPort;
      settingsSaveData.multIPAddress = this.gc.sessionDataBig.multIPAddress;
      settingsSaveData.multClientPort = this.gc.sessionDataBig.multClientPort;
      settingsSaveData.multGameTitle = this.gc.sessionDataBig.multGameTitle;
      settingsSaveData.multPassword = this.gc.sessionDataBig.multPassword;
      settingsSaveData.multPlayerLimit = this.gc.sessionDataBig.multPlayerLimit;
      settingsSaveData.multFilter = this.gc.sessionDataBig.multFilter;
      settingsSaveData.slowMotionMenus = this.gc.sessionDataBig.slowMotionMenus;
      settingsSaveData.slowMotionCinematic = this.gc.sessionDataBig.slowMotionCinematic;
      settingsSaveData.autoEquipWeapons = this.gc.sessionDataBig.autoEquipWeapons;
      settingsSaveData.bloodEnabled = this.gc.sessionDataBig.bloodEnabled;
      settingsSaveData.alienFXEnabled = this.gc.sessionDataBig.alienFXEnabled;
      settingsSaveData.splitScreenMode = this.gc.sessionDataBig.splitScreenMode;
      settingsSaveData.splitScreenModeFourPlayer = this.gc.sessionDataBig.splitScreenModeFourPlayer;
      settingsSaveData.cameraSpeedKeyboard = this.gc.sessionDataBig.cameraSpeedKeyboard;
      settingsSaveData.cameraSpeedG1 = this.gc.sessionDataBig.cameraSpeedG1;
      settingsSaveData.cameraSpeedG2 = this.gc.sessionDataBig.cameraSpeedG2;
      settingsSaveData.cameraSpeedG3 = this.gc.sessionDataBig.cameraSpeedG3;
      settingsSaveData.cameraSpeedG4 = this.gc.sessionDataBig.cameraSpeedG4;
      settingsSaveData.vibrationG1 = this.gc.sessionDataBig.vibrationG1;
      settingsSaveData.vibrationG2 = this.gc.sessionDataBig.vibrationG2;
      settingsSaveData.vibrationG3 = this.gc.sessionDataBig.vibrationG3;
      settingsSaveData.vibrationG4 = this.gc.sessionDataBig.vibrationG4;
      settingsSaveData.buttonImagesG1 = this.gc.sessionDataBig.buttonImagesG1;
      settingsSaveData.buttonImagesG2 = this.gc.sessionDataBig.buttonImagesG2;
      settingsSaveData.buttonImagesG3 = this.gc.sessionDataBig.buttonImagesG3;
      settingsSaveData.buttonImagesG4 = this.gc.sessionDataBig.buttonImagesG4;
      settingsSaveData.swapMouseButtons = this.gc.sessionDataBig.swapMouseButtons;
      settingsSaveData.minimapSetting = this.gc.sessionDataBig.minimapSetting;
      settingsSaveData.twitchOn = this.gc.sessionDataBig.twitchOn;
      settingsSaveData.twitchName = this.gc.sessionDataBig.twitchName;
      settingsSaveData.twitchChannel = this.gc.sessionDataBig.twitchChannel;
      settingsSaveData.twitchOAuth = this.gc.sessionDataBig.twitchOAuth;
      settingsSaveData.twitchVoteDuration = this.gc.sessionDataBig.twitchVoteDuration;
      settingsSaveData.twitchTraits = this.gc.sessionDataBig.twitchTraits;
      settingsSaveData.twitchLevelFeelings = this.gc.sessionDataBig.twitchLevelFeelings;
      settingsSaveData.twitchRewards = this.gc.sessionDataBig.twitchRewards;
      settingsSaveData.fanTranslationsOn = this.gc.sessionDataBig.fanTranslationsOn;
      settingsSaveData.specialCharacterSizeFitting = this.gc.sessionDataBig.specialCharacterSizeFitting;
      settingsSaveData.usePolishCharacters = this.gc.sessionDataBig.usePolishCharacters;
      settingsSaveData.regionSetting = this.gc.sessionDataBig.regionSetting;
      settingsSaveData.joystickAssignments = this.gc.sessionDataBig.joystickAssignments;
      settingsSaveData.proTips = this.gc.sessionDataBig.proTips;
      settingsSaveData.earlyProTips = this.gc.sessionDataBig.earlyProTips;
      settingsSaveData.finishedEarlyProTips = this.gc.sessionDataBig.finishedEarlyProTips;
      // The slot text is put in front of the file name, so each save slot has its own GameSettings
      // file, with a matching backup name that LoadSettings uses on its second try.
      string slotText = this.gc.sessionDataBig.GetSaveSlotText();
      if (this.gc.consoleVersion)
      {
        // On console the record goes to consoleFunctions.SaveData under the key slot text +
        // "GameSettings", the same key LoadSettings asks for.
        this.gc.consoleFunctions.SaveData((object) settingsSaveData, slotText + "GameSettings");
      }
      else
      {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // The new data goes to Temp.dat first and only replaces the real file once serialization
        // has finished, so a failed write leaves the previous GameSettings file in place.
        FileStream fileStream1 = File.Create(path + "/CloudData/Temp.dat");
        // File.Replace throws if the destination is missing, so an empty placeholder is created
        // the first time. On that first save, the empty placeholder is what ends up as the backup.
        if (!File.Exists(path + "/CloudData/" + slotText + "GameSettings.dat"))
        {
          File.Create(path + "/CloudData/" + slotText + "GameSettings.dat").Close();
        }
        binaryFormatter.Serialize((Stream) fileStream1, (object) settingsSaveData);
        fileStream1.Close();
        // Swaps Temp.dat into place and moves the old settings file to
        // BackupData/<slot>BackupGameSettings.dat. LoadSettings(true) reads that backup path.
        File.Replace(path + "/CloudData/Temp.dat", path + "/CloudData/" + slotText + "GameSettings.dat", path + "/BackupData/" + slotText + "BackupGameSettings.dat");
      }
    }
    catch
    {
      // Any exception while building or writing is logged and swallowed. Session data stays as it
      // was and no retry happens.
      Debug.LogError((object) "Couldn't save settings data!");
    }
  }

  /// <summary>
  /// Same as SaveTechSettings(false). LoadTechSettings2 calls it to stamp the running version after
  /// detecting a version change.
  /// </summary>
  public void SaveTechSettings()
  {
    this.SaveTechSettings(false);
  }

  /// <summary>
  /// Writes the global technical settings. setupFirstTime is sticky: if firstTime is passed or the
  /// session flag is already true, both the record and the session are set to true. This method
  /// never clears it.
  /// </summary>
  public void SaveTechSettings(bool firstTime)
  {
    this.gc = GameController.gameController;
    if (this.gc.debugMode)
      return;
    try
    {
      TechSettingsSaveData techSettingsSaveData = new TechSettingsSaveData();
      if (firstTime || this.gc.sessionDataBig.setupFirstTime)
      {
        techSettingsSaveData.setupFirstTime = true;
        this.gc.sessionDataBig.setupFirstTime = true;
      }
      // resNum is written from the session here, but LoadTechSettings2 does not copy it back into
      // the session.
      techSettingsSaveData.lightingType = this.gc.sessionDataBig.lightingType;
      techSettingsSaveData.vSyncEnabled = this.gc.sessionDataBig.vSyncEnabled;
      techSettingsSaveData.monitorNum = this.gc.sessionDataBig.monitorNum;
      techSettingsSaveData.resNum = this.gc.sessionDataBig.resNum;
      techSettingsSaveData.fullScreen = this.gc.sessionDataBig.fullScreen;
      techSettingsSaveData.player1Controller = this.gc.sessionDataBig.player1Controller;
      techSettingsSaveData.player2Controller = this.gc.sessionDataBig.player2Controller;
      techSettingsSaveData.player1Keyboard = this.gc.sessionDataBig.player1Keyboard;
      techSettingsSaveData.player1Gamepad = this.gc.sessionDataBig.player1Gamepad;
      techSettingsSaveData.player2Gamepad = this.gc.sessionDataBig.player2Gamepad;
      // The running version is saved so the next LoadTechSettings2 can tell whether the game was
      // updated in between.
      techSettingsSaveData.currentVersion = this.gc.version;
      techSettingsSaveData.saveSlot = this.gc.sessionDataBig.saveSlot;
      if (this.gc.consoleVersion)
      {
        // Uses one key for every save slot, unlike game settings. This record also stores
        // saveSlot.
        this.gc.consoleFunctions.SaveData((object) techSettingsSaveData, "" + "TechSettings");
      }
      else
      {
        // Uses the same root folder as SaveSettings, but the tech file sits directly in it rather
        // than in CloudData.
        string str = Application.persistentDataPath;
        if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
          str = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // Uses the same temp-then-replace sequence as SaveSettings, with the empty-placeholder
        // step when TechSettings.dat is missing. The replaced file moves to
        // BackupData/BackupTechSettings.dat, which LoadTechSettings(true) reads.
        FileStream fileStream1 = File.Create(str + "/Temp.dat");
        if (!File.Exists(str + "/TechSettings.dat"))
        {
          File.Create(str + "/TechSettings.dat").Close();
        }
        binaryFormatter.Serialize((Stream) fileStream1, (object) techSettingsSaveData);
        fileStream1.Close();
        File.Replace(str + "/Temp.dat", str + "/TechSettings.dat", str + "/BackupData/BackupTechSettings.dat");
      }
    }
    catch
    {
      // Failures are logged and swallowed; the session keeps its values.
      Debug.LogError((object) "Couldn't save tech settings data!");
    }
  }

  /// <summary>
  /// Starts loading game settings for the current slot. With secondTry false it targets
  /// CloudData/&lt;slot&gt;GameSettings.dat; with true it targets
  /// BackupData/&lt;slot&gt;BackupGameSettings.dat. On desktop the result of the existence check
  /// goes straight to LoadSettings2. On console, LoadSettings2 runs when a console callback comes
  /// in.
  /// </summary>
  public void LoadSettings(bool secondTry)
  {
    this.gc = GameController.gameController;
    string slotText = this.gc.sessionDataBig.GetSaveSlotText();
    string str = "/CloudData/" + slotText + "GameSettings.dat";
    if (secondTry)
      str = "/BackupData/" + slotText + "BackupGameSettings.dat";
    if (this.gc.consoleVersion)
    {
      // The console key is the same on both tries; only the secondTry flag passed along differs.
      // The result comes back through the console callbacks under the purpose name "LoadSettings".
      this.gc.consoleFunctions.LoadData(slotText + "GameSettings", "LoadSettings", secondTry);
    }
    else
    {
      string path = Application.persistentDataPath;
      if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
        path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
      // A missing file is not treated as an error: LoadSettings2 gets foundFile false and creates
      // defaults.
      if (File.Exists(path + str))
        this.LoadSettings2(secondTry, true, (object) null);
      else
        this.LoadSettings2(secondTry, false, (object) null);
    }
  }

  /// <summary>
  /// Finishes a game settings load, either from a file or from a console object. When it fails, it
  /// retries in stages. If the main file is corrupt and the backup missing, the trace is:
  /// LoadSettings2(false, true) throws, then LoadSettings(true), then LoadSettings2(true, false),
  /// then CreateSettingsFile, which writes defaults and calls LoadSettings(false), which reads the
  /// new file. A missing file creates defaults on either try.
  /// </summary>
  public void LoadSettings2(bool secondTry, bool foundFile, object mySaveObject)
  {
    this.gc = GameController.gameController;
    string slotText = this.gc.sessionDataBig.GetSaveSlotText();
    // Rebuilds the same relative path as LoadSettings, because the console callback arrives
    // without it.
    string str = "/CloudData/" + slotText + "GameSettings.dat";
    if (secondTry)
      str = "/BackupData/" + slotText + "BackupGameSettings.dat";
    this.loadedSettings = true;
    if (foundFile)
    {
      try
      {
        SettingsSaveData settingsSaveData = (SettingsSaveData) null;
        if (this.gc.consoleVersion)
        {
          // A null object from the console throws a NullReferenceException at the first field read
          // below. An object of another type throws an InvalidCastException. Both go to the catch
          // and are handled as a failed load.
          settingsSaveData = (SettingsSaveData) mySaveObject;
        }
        else
        {
          string path = Application.persistentDataPath;
          if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
            path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
          BinaryFormatter binaryFormatter = new BinaryFormatter();
          FileStream serializationStream = File.Open(path + str, FileMode.Open);
          // The cast fails if the file holds some other serialized type, and a truncated or
          // corrupt file makes Deserialize throw; either way the catch is reached.
          settingsSaveData = (SettingsSaveData) binaryFormatter.Deserialize((Stream) serializationStream);
          serializationStream.Close();
        }
        this.gc.sessionDataBig.musicVolume = settingsSaveData.musicVolume;
        this.gc.sessionDataBig.SFXVolume = settingsSaveData.SFXVolume;
        this.gc.sessionDataBig.gameLanguage = settingsSaveData.gameLanguage;
        this.gc.sessionDataBig.screenShakeDisabled = settingsSaveData.screenShakeDisabled;
        this.gc.sessionDataBig.freezeFramesDisabled = settingsSaveData.freezeFramesDisabled;
        this.gc.sessionDataBig.damageNumbersDisabled = settingsSaveData.damageNumbersDisabled;
        this.gc.sessionDataBig.objectGlowDisabled = settingsSaveData.objectGlowDisabled;
        this.gc.sessionDataBig.autoSortInventory = settingsSaveData.autoSortInventory;
        this.gc.sessionDataBig.autoAim = settingsSaveData.autoAim;
        // A stored "Full" auto-aim value is mapped to "On". Any other stored value, such as "Off",
        // is kept as it is.
        if (this.gc.sessionDataBig.autoAim == "Full")
          this.gc.sessionDataBig.autoAim = "On";
        this.gc.sessionDataBig.pvp = settingsSaveData.pvp;
        this.gc.sessionDataBig.trackpadMode = settingsSaveData.trackpadMode;
        this.gc.sessionDataBig.showPlayerIdentifier = settingsSaveData.showPlayerIdentifier;
        this.gc.sessionDataBig.timerOn = settingsSaveData.timerOn;
        this.gc.sessionDataBig.multLANPlayerName = settingsSaveData.multLANPlayerName;
        this.gc.sessionDataBig.multLANLevelSetting = settingsSaveData.multLANLevelSetting;
        this.gc.sessionDataBig.multInternetLevelSetting = settingsSaveData.multInternetLevelSetting;
        this.gc.sessionDataBig.multHostPort = settingsSaveData.multHostPort;
        this.gc.sessionDataBig.multIPAddress = settingsSaveData.multIPAddress;
        this.gc.sessionDataBig.multClientPort = settingsSaveData.multClientPort;
        this.gc.sessionDataBig.multGameTitle = settingsSaveData.multGameTitle;
        this.gc.sessionDataBig.multPassword = settingsSaveData.multPassword;
        this.gc.sessionDataBig.multPlayerLimit = settingsSaveData.multPlayerLimit;
        this.gc.sessionDataBig.multFilter = settingsSaveData.multFilter;
        this.gc.sessionDataBig.slowMotionMenus = settingsSaveData.slowMotionMenus;
        this.gc.sessionDataBig.slowMotionCinematic = settingsSaveData.slowMotionCinematic;
        this.gc.sessionDataBig.autoEquipWeapons = settingsSaveData.autoEquipWeapons;
        this.gc.sessionDataBig.bloodEnabled = settingsSaveData.bloodEnabled;
        this.gc.sessionDataBig.alienFXEnabled = settingsSaveData.alienFXEnabled;
        this.gc.sessionDataBig.splitScreenMode = settingsSaveData.splitScreenMode;
        this.gc.sessionDataBig.splitScreenModeFourPlayer = settingsSaveData.splitScreenModeFourPlayer;
        this.gc.sessionDataBig.cameraSpeedKeyboard = settingsSaveData.cameraSpeedKeyboard;
        this.gc.sessionDataBig.cameraSpeedG1 = settingsSaveData.cameraSpeedG1;
        this.gc.sessionDataBig.cameraSpeedG2 = settingsSaveData.cameraSpeedG2;
        this.gc.sessionDataBig.cameraSpeedG3 = settingsSaveData.cameraSpeedG3;
        this.gc.sessionDataBig.cameraSpeedG4 = settingsSaveData.cameraSpeedG4;
        this.gc.sessionDataBig.vibrationG1 = settingsSaveData.vibrationG1;
        this.gc.sessionDataBig.vibrationG2 = settingsSaveData.vibrationG2;
        this.gc.sessionDataBig.vibrationG3 = settingsSaveData.vibrationG3;
        this.gc.sessionDataBig.vibrationG4 = settingsSaveData.vibrationG4;
        this.gc.sessionDataBig.buttonImagesG1 = settingsSaveData.buttonImagesG1;
        this.gc.sessionDataBig.buttonImagesG2 = settingsSaveData.buttonImagesG2;
        this.gc.sessionDataBig.buttonImagesG3 = settingsSaveData.buttonImagesG3;
        this.gc.sessionDataBig.buttonImagesG4 = settingsSaveData.buttonImagesG4;
        this.gc.sessionDataBig.swapMouseButtons = settingsSaveData.swapMouseButtons;
        this.gc.sessionDataBig.minimapSetting = settingsSaveData.minimapSetting;
        this.gc.sessionDataBig.twitchOn = settingsSaveData.twitchOn;
        this.gc.sessionDataBig.twitchName = settingsSaveData.twitchName;
        this.gc.sessionDataBig.twitchChannel = settingsSaveData.twitchChannel;
        this.gc.sessionDataBig.twitchOAuth = settingsSaveData.twitchOAuth;
        this.gc.sessionDataBig.twitchVoteDuration = settingsSaveData.twitchVoteDuration;
        this.gc.sessionDataBig.twitchTraits = settingsSaveData.twitchTraits;
        this.gc.sessionDataBig.twitchLevelFeelings = settingsSaveData.twitchLevelFeelings;
        this.gc.sessionDataBig.twitchRewards = settingsSaveData.twitchRewards;
        this.gc.sessionDataBig.fanTranslationsOn = settingsSaveData.fanTranslationsOn;
        this.gc.sessionDataBig.specialCharacterSizeFitting = settingsSaveData.specialCharacterSizeFitting;
        this.gc.sessionDataBig.usePolishCharacters = settingsSaveData.usePolishCharacters;
        this.gc.sessionDataBig.regionSetting = settingsSaveData.regionSetting;
        this.gc.sessionDataBig.joystickAssignments = settingsSaveData.joystickAssignments;
        this.gc.sessionDataBig.proTips = settingsSaveData.proTips;
        this.gc.sessionDataBig.earlyProTips = settingsSaveData.earlyProTips;
        this.gc.sessionDataBig.finishedEarlyProTips = settingsSaveData.finishedEarlyProTips;
      }
      catch
      {
        // On the first failure it retries from the backup copy. If the backup also fails, it
        // writes defaults through CreateSettingsFile.
        if (!secondTry)
        {
          Debug.LogError((object) "Failed to Load GameSettings.dat, Trying Backup");
          this.LoadSettings(true);
        }
        else
        {
          Debug.LogError((object) "Failed to Load GameSettings.dat, Creating New One");
          this.CreateSettingsFile();
        }
      }
    }
    else
      this.CreateSettingsFile();
  }

  /// <summary>
  /// Starts loading the global tech settings, with the same structure as LoadSettings: the main
  /// file is /TechSettings.dat and the backup is /BackupData/BackupTechSettings.dat, both directly
  /// under the root folder.
  /// </summary>
  public void LoadTechSettings(bool secondTry)
  {
    this.gc = GameController.gameController;
    string str = "/TechSettings.dat";
    if (secondTry)
      str = "/BackupData/BackupTechSettings.dat";
    if (this.gc.consoleVersion)
    {
      // On console, the result arrives through the callbacks under the purpose name
      // "LoadTechSettings", with the same key on both tries.
      this.gc.consoleFunctions.LoadData("TechSettings", "LoadTechSettings", secondTry);
    }
    else
    {
      string path = Application.persistentDataPath;
      if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
        path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
      if (File.Exists(path + str))
        this.LoadTechSettings2(secondTry, true, (object) null);
      else
        this.LoadTechSettings2(secondTry, false, (object) null);
    }
  }

  /// <summary>
  /// Finishes loading tech settings, then runs the version check and first-startup check.
  /// Everything, including nested saves, creates and saved-game invalidation, runs inside one try,
  /// so an exception from any of them is handled as a failed load and goes to the backup.
  /// </summary>
  public void LoadTechSettings2(bool secondTry, bool foundFile, object mySaveObject)
  {
    this.gc = GameController.gameController;
    string path = "/TechSettings.dat";
    if (secondTry)
      path = "/BackupData/BackupTechSettings.dat";
    // Set before parsing, like loadedSettings.
    this.loadedTechSettings = true;
    if (foundFile)
    {
      try
      {
        TechSettingsSaveData techSettingsSaveData = (TechSettingsSaveData) null;
        if (this.gc.consoleVersion)
        {
          techSettingsSaveData = (TechSettingsSaveData) mySaveObject;
        }
        else
        {
          string str = Application.persistentDataPath;
          if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
            str = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
          BinaryFormatter binaryFormatter = new BinaryFormatter();
          FileStream serializationStream = File.Open(str + path, FileMode.Open);
          techSettingsSaveData = (TechSettingsSaveData) binaryFormatter.Deserialize((Stream) serializationStream);
          serializationStream.Close();
        }
        this.gc.sessionDataBig.setupFirstTime = techSettingsSaveData.setupFirstTime;
        this.gc.sessionDataBig.lightingType = techSettingsSaveData.lightingType;
        this.gc.sessionDataBig.vSyncEnabled = techSettingsSaveData.vSyncEnabled;
        this.gc.sessionDataBig.monitorNum = techSettingsSaveData.monitorNum;
        this.gc.sessionDataBig.fullScreen = techSettingsSaveData.fullScreen;
        // Writes the index of the last Screen.resolutions entry that matches the current screen
        // size into the loaded record's resNum, not into the session. For example, with [1280x720,
        // 1920x1080] and a 1920x1080 screen it becomes 1. If nothing matches, the stored value
        // stays.
        int num1 = 0;
        foreach (UnityEngine.Resolution resolution in Screen.resolutions)
        {
          if (resolution.width == Screen.width && resolution.height == Screen.height)
            techSettingsSaveData.resNum = num1;
          ++num1;
        }
        this.gc.sessionDataBig.player1Controller = techSettingsSaveData.player1Controller;
        this.gc.sessionDataBig.player2Controller = techSettingsSaveData.player2Controller;
        this.gc.sessionDataBig.player1Keyboard = techSettingsSaveData.player1Keyboard;
        this.gc.sessionDataBig.player1Gamepad = techSettingsSaveData.player1Gamepad;
        this.gc.sessionDataBig.player2Gamepad = techSettingsSaveData.player2Gamepad;
        try
        {
          this.gc.sessionDataBig.saveSlot = techSettingsSaveData.saveSlot;
        }
        catch
        {
          // If reading the slot throws, the session falls back to slot 1.
          this.gc.sessionDataBig.saveSlot = 1;
        }
        // Slot 0 is treated as unset and becomes slot 1, the same value CreateTechSettingsFile
        // writes.
        if (this.gc.sessionDataBig.saveSlot == 0)
          this.gc.sessionDataBig.saveSlot = 1;
        // Runs when the stored version differs from gc.version or is null. Example: with a stored
        // "Alpha 14", it re-saves with the current version, recreates both files with defaults,
        // invalidates both saved games, and sets resetControls. With a stored "Alpha 24" it only
        // re-saves and resets controls. With a version in neither list, it only re-saves.
        if (techSettingsSaveData.currentVersion != this.gc.version || techSettingsSaveData.currentVersion == null)
        {
          string currentVersion = techSettingsSaveData.currentVersion;
          // Re-saves the values just loaded with the current version stamped in, so this block
          // does not run again on the next launch unless the build changes.
          this.SaveTechSettings();
          if (this.buildsToBeCleared.Contains(currentVersion) || currentVersion == null)
          {
            // CreateTechSettingsFile ends by calling LoadTechSettings(false), which re-enters this
            // method with the new file. That file holds the current version, so the version block
            // is skipped on the nested pass. The nested load also resets saveSlot to 1.
            this.CreateSettingsFile();
            this.CreateTechSettingsFile();
            this.gc.saveGame.Invalidate(false);
            this.gc.saveGame.Invalidate(true);
          }
          if (this.controlsToBeCleared.Contains(currentVersion) || currentVersion == null)
            this.gc.playerControl.resetControls = true;
        }
        // When setupFirstTime is false, the first-startup flow is marked on the demo or main menu
        // under MainGUI. If either object is missing, the resulting exception lands in the catch
        // below and counts as a failed load.
        if (!techSettingsSaveData.setupFirstTime)
        {
          if (this.gc.demoMode)
            GameObject.Find("MainGUI").transform.Find("DemoMenu").GetComponent<MenuGUI>().firstStartup = true;
          else
            GameObject.Find("MainGUI").transform.Find("MainMenu").GetComponent<MenuGUI>().firstStartup = true;
        }
      }
      catch
      {
        // Uses the same two-step fallback as game settings: backup first, then a fresh default
        // file.
        if (!secondTry)
        {
          Debug.LogError((object) "Failed to Load TechSettings.dat, Trying Backup");
          this.LoadTechSettings(true);
        }
        else
        {
          Debug.LogError((object) "Failed to Load TechSettings.dat, Creating New One");
          this.CreateTechSettingsFile();
        }
      }
    }
    else
    {
      // A missing file normally leads to a default file. After five failed creates it stops, so
      // the session keeps whatever defaults LoadSettingsNoFile already applied.
      if (this.couldNotCreateFile >= 5)
        return;
      this.CreateTechSettingsFile();
    }
  }

  /// <summary>
  /// Puts defaults straight into sessionDataBig without touching disk. The create methods use it
  /// when writing fails. It covers both game and tech fields (lighting, vSync, monitor, fullscreen,
  /// slot, resolution), with the same values the two create methods write. It leaves setupFirstTime
  /// and the player controller fields alone.
  /// </summary>
  public void LoadSettingsNoFile()
  {
    this.gc = GameController.gameController;
    this.gc.sessionDataBig.lightingType = "Full";
    this.gc.sessionDataBig.musicVolume = 60;
    this.gc.sessionDataBig.SFXVolume = 70;
    this.gc.sessionDataBig.gameLanguage = string.Empty;
    this.gc.sessionDataBig.screenShakeDisabled = false;
    this.gc.sessionDataBig.freezeFramesDisabled = false;
    this.gc.sessionDataBig.damageNumbersDisabled = false;
    this.gc.sessionDataBig.objectGlowDisabled = false;
    this.gc.sessionDataBig.autoSortInventory = true;
    this.gc.sessionDataBig.autoAim = "On";
    this.gc.sessionDataBig.pvp = true;
    this.gc.sessionDataBig.trackpadMode = false;
    this.gc.sessionDataBig.showPlayerIdentifier = false;
    this.gc.sessionDataBig.timerOn = false;
    this.gc.sessionDataBig.multLANPlayerName = string.Empty;
    this.gc.sessionDataBig.multLANLevelSetting = "NewGame";
    this.gc.sessionDataBig.multInternetLevelSetting = "NewGame";
    this.gc.sessionDataBig.multHostPort = "7777";
    // The default address comes from Network.player.ipAddress, as it does in CreateSettingsFile.
    this.gc.sessionDataBig.multIPAddress = Network.player.ipAddress;
    this.gc.sessionDataBig.multClientPort = "7777";
    this.gc.sessionDataBig.multGameTitle = string.Empty;
    this.gc.sessionDataBig.multPassword = string.Empty;
    this.gc.sessionDataBig.multPlayerLimit = 4;
    this.gc.sessionDataBig.multFilter = "None";
    this.gc.sessionDataBig.slowMotionMenus = true;
    this.gc.sessionDataBig.slowMotionCinematic = true;
    this.gc.sessionDataBig.autoEquipWeapons = true;
    this.gc.sessionDataBig.bloodEnabled = true;
    this.gc.sessionDataBig.alienFXEnabled = true;
    this.gc.sessionDataBig.splitScreenMode = "FullAndSplit";
    this.gc.sessionDataBig.splitScreenModeFourPlayer = "Full";
    this.gc.sessionDataBig.vSyncEnabled = true;
    this.gc.sessionDataBig.monitorNum = 0;
    this.gc.sessionDataBig.cameraSpeedKeyboard = 0.1f;
    this.gc.sessionDataBig.saveSlot = 1;
    this.gc.sessionDataBig.cameraSpeedG1 = 0.025f;
    this.gc.sessionDataBig.cameraSpeedG2 = 0.025f;
    this.gc.sessionDataBig.cameraSpeedG3 = 0.025f;
    this.gc.sessionDataBig.cameraSpeedG4 = 0.025f;
    this.gc.sessionDataBig.vibrationG1 = 100;
    this.gc.sessionDataBig.vibrationG2 = 100;
    this.gc.sessionDataBig.vibrationG3 = 100;
    this.gc.sessionDataBig.vibrationG4 = 100;
    this.gc.sessionDataBig.buttonImagesG1 = "Recommended";
    this.gc.sessionDataBig.buttonImagesG2 = "Recommended";
    this.gc.sessionDataBig.buttonImagesG3 = "Recommended";
    this.gc.sessionDataBig.buttonImagesG4 = "Recommended";
    this.gc.sessionDataBig.swapMouseButtons = false;
    this.gc.sessionDataBig.minimapSetting = "AlwaysOn";
    this.gc.sessionDataBig.fullScreen = true;
    this.gc.sessionDataBig.twitchOn = false;
    this.gc.sessionDataBig.twitchName = string.Empty;
    this.gc.sessionDataBig.twitchChannel = string.Empty;
    this.gc.sessionDataBig.twitchOAuth = string.Empty;
    this.gc.sessionDataBig.twitchVoteDuration = 30;
    this.gc.sessionDataBig.twitchTraits = true;
    this.gc.sessionDataBig.twitchLevelFeelings = true;
    this.gc.sessionDataBig.twitchRewards = true;
    this.gc.sessionDataBig.fanTranslationsOn = false;
    this.gc.sessionDataBig.specialCharacterSizeFitting = false;
    this.gc.sessionDataBig.usePolishCharacters = false;
    this.gc.sessionDataBig.regionSetting = "Far";
    // Uses the same resolution scan as LoadTechSettings2, but the last matching index goes into
    // session resNum. If nothing matches, the previous value stays.
    int num1 = 0;
    foreach (UnityEngine.Resolution resolution in Screen.resolutions)
    {
      if (resolution.width == Screen.width && resolution.height == Screen.height)
        this.gc.sessionDataBig.resNum = num1;
      ++num1;
    }
    // The five default joystick assignments are the same values CreateSettingsFile writes.
    this.gc.sessionDataBig.joystickAssignments = new List<int>();
    this.gc.sessionDataBig.joystickAssignments.Add(0);
    this.gc.sessionDataBig.joystickAssignments.Add(0);
    this.gc.sessionDataBig.joystickAssignments.Add(1);
    this.gc.sessionDataBig.joystickAssignments.Add(2);
    this.gc.sessionDataBig.joystickAssignments.Add(3);
    this.gc.sessionDataBig.proTips = new List<string>();
    this.gc.sessionDataBig.earlyProTips = new List<string>();
    this.gc.sessionDataBig.finishedEarlyProTips = false;
  }

  /// <summary>
  /// Writes default game settings for the current slot, reloads them through LoadSettings(false),
  /// and always sets resetControls at the end, whether or not the write worked. If CloudData is
  /// still missing after the create attempt, it applies in-memory defaults; it then still goes on
  /// to the write attempt, and the catch handles a failed write.
  /// </summary>
  public void CreateSettingsFile()
  {
    Debug.Log((object) "CREATE SETTINGS FILE");
    this.gc = GameController.gameController;
    Debug.Log((object) "CreateSettings -5");
    string path = Application.persistentDataPath;
    if (!this.gc.consoleVersion)
    {
      if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
      {
        path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
        if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/"))
          Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue/");
      }
      if (!Directory.Exists(path + "/CloudData/"))
      {
        Debug.Log((object) "CreateSettings -4");
        DirectoryInfo directoryInfo = Directory.CreateDirectory(path + "/CloudData/");
      }
      Debug.Log((object) "CreateSettings -3");
      if (!Directory.Exists(path + "/CloudData/"))
      {
        Debug.Log((object) "CreateSettings -2");
        Debug.LogError((object) "Could not create directory");
        this.LoadSettingsNoFile();
      }
    }
    Debug.Log((object) "CreateSettings -1");
    try
    {
      // These defaults must stay in step with LoadSettingsNoFile and with the fields copied in
      // SaveSettings and LoadSettings2. The pro-tip fields are not set here, so they keep whatever
      // SettingsSaveData starts with.
      SettingsSaveData settingsSaveData = new SettingsSaveData();
      settingsSaveData.musicVolume = 60;
      settingsSaveData.SFXVolume = 70;
      settingsSaveData.gameLanguage = string.Empty;
      settingsSaveData.screenShakeDisabled = false;
      settingsSaveData.freezeFramesDisabled = false;
      settingsSaveData.damageNumbersDisabled = false;
      settingsSaveData.objectGlowDisabled = false;
      settingsSaveData.autoSortInventory = true;
      settingsSaveData.autoAim = "On";
      settingsSaveData.pvp = true;
      settingsSaveData.trackpadMode = false;
      settingsSaveData.showPlayerIdentifier = false;
      settingsSaveData.timerOn = false;
      settingsSaveData.multLANPlayerName = string.Empty;
      settingsSaveData.multLANLevelSetting = "NewGame";
      settingsSaveData.multInternetLevelSetting = "NewGame";
      settingsSaveData.multHostPort = "7777";
      SettingsSaveData settingsSaveData1 = settingsSaveData;
      NetworkPlayer networkPlayer = Network.player;
      string ipAddress = networkPlayer.ipAddress;
      settingsSaveData1.multIPAddress = ipAddress;
      settingsSaveData.multClientPort = "7777";
      settingsSaveData.multGameTitle = string.Empty;
      settingsSaveData.multPassword = string.Empty;
      settingsSaveData.multPlayerLimit = 4;
      settingsSaveData.multFilter = "None";
      settingsSaveData.slowMotionMenus = true;
      settingsSaveData.slowMotionCinematic = true;
      settingsSaveData.autoEquipWeapons = true;
      settingsSaveData.bloodEnabled = true;
      settingsSaveData.alienFXEnabled = true;
      settingsSaveData.splitScreenMode = "FullAndSplit";
      settingsSaveData.splitScreenModeFourPlayer = "Full";
      settingsSaveData.cameraSpeedKeyboard = 0.1f;
      settingsSaveData.cameraSpeedG1 = 0.025f;
      settingsSaveData.cameraSpeedG2 = 0.025f;
      settingsSaveData.cameraSpeedG3 = 0.025f;
      settingsSaveData.cameraSpeedG4 = 0.025f;
      settingsSaveData.vibrationG1 = 100;
      settingsSaveData.vibrationG2 = 100;
      settingsSaveData.vibrationG3 = 100;
      settingsSaveData.vibrationG4 = 100;
      settingsSaveData.buttonImagesG1 = "Recommended";
      settingsSaveData.buttonImagesG2 = "Recommended";
      settingsSaveData.buttonImagesG3 = "Recommended";
      settingsSaveData.buttonImagesG4 = "Recommended";
      settingsSaveData.swapMouseButtons = false;
      settingsSaveData.minimapSetting = "AlwaysOn";
      settingsSaveData.twitchOn = false;
      settingsSaveData.twitchName = string.Empty;
      settingsSaveData.twitchChannel = string.Empty;
      settingsSaveData.twitchOAuth = string.Empty;
      settingsSaveData.twitchVoteDuration = 30;
      settingsSaveData.twitchTraits = true;
      settingsSaveData.twitchLevelFeelings = true;
      settingsSaveData.twitchRewards = true;
      settingsSaveData.fanTranslationsOn = false;
      settingsSaveData.specialCharacterSizeFitting = false;
      settingsSaveData.usePolishCharacters = false;
      settingsSaveData.regionSetting = "Far";
      settingsSaveData.joystickAssignments = new List<int>();
      settingsSaveData.joystickAssignments.Add(0);
      settingsSaveData.joystickAssignments.Add(0);
      settingsSaveData.joystickAssignments.Add(1);
      settingsSaveData.joystickAssignments.Add(2);
      settingsSaveData.joystickAssignments.Add(3);
      string slotText = this.gc.sessionDataBig.GetSaveSlotText();
      if (this.gc.consoleVersion)
      {
        this.gc.consoleFunctions.SaveData((object) settingsSaveData, slotText + "GameSettings");
      }
      else
      {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // Creates or overwrites the slot's GameSettings file directly, with no temp file. The
        // existing backup in BackupData is left as it was.
        FileStream fileStream = File.Create(path + "/CloudData/" + slotText + "GameSettings.dat");
        binaryFormatter.Serialize((Stream) fileStream, (object) settingsSaveData);
        Debug.Log((object) "CreateSettings 3");
        fileStream.Close();
        Debug.Log((object) "CreateSettings 4");
      }
      // Reloads through the normal path so the session gets the defaults from the new file. On
      // console this goes through LoadData and the callbacks again.
      this.LoadSettings(false);
    }
    catch
    {
      Debug.LogError((object) "Couldn't create new file!");
      // Also falls back to in-memory defaults when writing fails. Only LoadTechSettings2 checks
      // the counter.
      this.LoadSettingsNoFile();
      ++this.couldNotCreateFile;
    }
    this.gc.playerControl.resetControls = true;
  }

  /// <summary>
  /// Writes a default tech record stamped with the running version and slot 1, then reloads it
  /// through LoadTechSettings(false) even if the write failed. Trace on a write that keeps failing:
  /// each pass raises couldNotCreateFile and reloads, which finds no file and calls this method
  /// again, until the count reaches 5 and LoadTechSettings2 returns. Each level then marks first
  /// startup and sets resetControls as the calls return.
  /// </summary>
  public void CreateTechSettingsFile()
  {
    this.gc = GameController.gameController;
    try
    {
      TechSettingsSaveData techSettingsSaveData = new TechSettingsSaveData();
      techSettingsSaveData.lightingType = "Full";
      techSettingsSaveData.vSyncEnabled = true;
      techSettingsSaveData.monitorNum = 0;
      techSettingsSaveData.fullScreen = true;
      int num = 0;
      foreach (UnityEngine.Resolution resolution in Screen.resolutions)
      {
        if (resolution.width == Screen.width && resolution.height == Screen.height)
          techSettingsSaveData.resNum = num;
        ++num;
      }
      techSettingsSaveData.currentVersion = this.gc.version;
      techSettingsSaveData.saveSlot = 1;
      if (this.gc.consoleVersion)
      {
        this.gc.consoleFunctions.SaveData((object) techSettingsSaveData, "" + "TechSettings");
      }
      else
      {
        string path = Application.persistentDataPath;
        if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
          path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        // Overwrites TechSettings.dat directly, with no temp file and no change to the backup.
        FileStream fileStream = File.Create(path + "/TechSettings.dat");
        binaryFormatter.Serialize((Stream) fileStream, (object) techSettingsSaveData);
        fileStream.Close();
      }
    }
    catch
    {
      Debug.LogError((object) "Couldn't create new file!");
      this.LoadSettingsNoFile();
      ++this.couldNotCreateFile;
    }
    this.LoadTechSettings(false);
    // Marks first startup on the demo or main menu even when the write failed.
    if (this.gc.demoMode)
      GameObject.Find("MainGUI").transform.Find("DemoMenu").GetComponent<MenuGUI>().firstStartup = true;
    else
      GameObject.Find("MainGUI").transform.Find("MainMenu").GetComponent<MenuGUI>().firstStartup = true;
    this.gc.playerControl.resetControls = true;
  }

  /// <summary>
  /// A coroutine that waits three seconds and then reloads Rewired's default joystick, keyboard and
  /// mouse maps for players 0 and 1. It only runs if started through StartCoroutine.
  /// </summary>
  private IEnumerator CreateFile2()
  {
    yield return (object) new WaitForSeconds(3f);
    ReInput.players.GetPlayer(0).controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
    ReInput.players.GetPlayer(0).controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
    ReInput.players.GetPlayer(0).controllers.maps.LoadDefaultMaps(ControllerType.Mouse);
    ReInput.players.GetPlayer(1).controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
    ReInput.players.GetPlayer(1).controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
    ReInput.players.GetPlayer(1).controllers.maps.LoadDefaultMaps(ControllerType.Mouse);
  }

  /// <summary>
  /// Called with a loaded console object; hands it to the matching "2" method with foundFile true.
  /// It does not refresh gc, so it relies on the cached controller. A purpose that matches no case
  /// does nothing. "IsValid" and "Load" also branch on the file name, and a name they don't list is
  /// ignored.
  /// </summary>
  public void ConsoleDataLoadCompleted(object o, string loadedFileName, string purposeName, bool secondTry, int extraNum, string extraString)
  {
    if (purposeName == null)
      return;
    switch (purposeName)
    {
      case "LoadTechSettings":
        this.gc.saveLoad.LoadTechSettings2(secondTry, true, o);
        break;
      case "LoadSettings":
        this.gc.saveLoad.LoadSettings2(secondTry, true, o);
        break;
      case "LoadUnlockData":
        this.gc.unlocks.LoadUnlockData2(secondTry, true, o);
        break;
      // The last two IsValid2 arguments are (false, false) for SavedGame, (true, false) for
      // SavedGameHost and (true, true) for SavedGameClient. IsValid2 is not given secondTry.
      case "IsValid":
        if (loadedFileName == "SavedGame")
        {
          this.gc.saveGame.IsValid2(true, o, false, false);
          break;
        }
        if (loadedFileName == "SavedGameHost")
        {
          this.gc.saveGame.IsValid2(true, o, true, false);
          break;
        }
        if (loadedFileName == "SavedGameClient")
        {
          this.gc.saveGame.IsValid2(true, o, true, true);
          break;
        }
        break;
      // Only SavedGame and SavedGameHost are handled here; client saves load through "LoadClient".
      case "Load":
        if (loadedFileName == "SavedGame")
        {
          this.gc.saveGame.Load2(secondTry, true, o, false);
          break;
        }
        if (loadedFileName == "SavedGameHost")
        {
          this.gc.saveGame.Load2(secondTry, true, o, true);
          break;
        }
        break;
      case "LoadClient":
        this.gc.saveGame.LoadClient2(secondTry, true, o);
        break;
      case "DepleteContinue":
        this.gc.saveGame.DepleteContinue2(true, o);
        break;
      case "LoadCharacterLight":
        // extraNum and extraString carry the values the character-creation calls need: a number
        // for LoadCharacterLight2 and OpenLoad2, a string for LoadCharacter2.
        this.gc.mainGUI.characterCreationScript.LoadCharacterLight2(extraNum, secondTry, true, o);
        break;
      case "LoadCharacter":
        this.gc.mainGUI.characterCreationScript.LoadCharacter2(extraString, secondTry, true, o);
        break;
      case "OpenLoad":
        this.gc.mainGUI.characterCreationScript.OpenLoad2(extraNum, o);
        break;
    }
  }

  /// <summary>
  /// Called when a console load fails; it uses the same routing as ConsoleDataLoadCompleted, with
  /// foundFile false and a null object. For "LoadSettings" and "LoadTechSettings" this sends
  /// LoadSettings2 or LoadTechSettings2 to its not-found branch, which writes defaults.
  /// </summary>
  public void ConsoleDataLoadFailed(string loadedFileName, string purposeName, bool secondTry, int extraNum, string extraString)
  {
    if (purposeName == null)
      return;
    switch (purposeName)
    {
      case "LoadTechSettings":
        this.gc.saveLoad.LoadTechSettings2(secondTry, false, (object) null);
        break;
      case "LoadSettings":
        this.gc.saveLoad.LoadSettings2(secondTry, false, (object) null);
        break;
      case "LoadUnlockData":
        this.gc.unlocks.LoadUnlockData2(secondTry, false, (object) null);
        break;
      case "IsValid":
        if (loadedFileName == "SavedGame")
        {
          this.gc.saveGame.IsValid2(false, (object) null, false, false);
          break;
        }
        if (loadedFileName == "SavedGameHost")
        {
          this.gc.saveGame.IsValid2(false, (object) null, true, false);
          break;
        }
        if (loadedFileName == "SavedGameClient")
        {
          this.gc.saveGame.IsValid2(false, (object) null, true, true);
          break;
        }
        break;
      case "Load":
        if (loadedFileName == "SavedGame")
        {
          this.gc.saveGame.Load2(secondTry, false, (object) null, false);
          break;
        }
        if (loadedFileName == "SavedGameHost")
        {
          this.gc.saveGame.Load2(secondTry, false, (object) null, true);
          break;
        }
        break;
      case "LoadClient":
        this.gc.saveGame.LoadClient2(secondTry, false, (object) null);
        break;
      case "DepleteContinue":
        this.gc.saveGame.DepleteContinue2(false, (object) null);
        break;
      case "LoadCharacterLight":
        // The character-creation continuations get 0 or an empty string here instead of extraNum
        // or extraString.
        this.gc.mainGUI.characterCreationScript.LoadCharacterLight2(0, secondTry, false, (object) null);
        break;
      case "LoadCharacter":
        this.gc.mainGUI.characterCreationScript.LoadCharacter2(string.Empty, secondTry, false, (object) null);
        break;
      case "OpenLoad":
        this.gc.mainGUI.characterCreationScript.OpenLoad2(0, (object) null);
        break;
    }
  }
}
