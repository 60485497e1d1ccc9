/*
 * Plain data with no behaviour: BinaryFormatter writes and reads every field by name, so renaming,
 * retyping or removing one changes how GameSettings.dat files already written are read.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's settings as SaveLoad writes them (GameSettings.dat through BinaryFormatter, or the
/// console save service): a copy of the matching SessionDataBig fields.
/// </summary>
[Serializable]
public class SettingsSaveData
{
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
	public bool trackpadMode;
	public bool showPlayerIdentifier;
	public bool timerOn;
	public string multLANPlayerName;
	public string multLANLevelSetting;
	public string multInternetLevelSetting;
	public string multHostPort;
	public string multIPAddress;
	public string multClientPort;
	public string multGameTitle;
	public string multPassword;
	/// <summary>
	/// The player limit is the only number among the multiplayer settings; the ports and the
	/// address are kept as strings.
	/// </summary>
	public int multPlayerLimit;
	public string multFilter;
	public bool slowMotionMenus;
	public bool slowMotionCinematic;
	public bool autoEquipWeapons;
	public bool bloodEnabled;
	public bool alienFXEnabled;
	public string splitScreenMode;
	public string splitScreenModeFourPlayer;
	/// <summary>
	/// The keyboard and each of G1 to G4 keep their own camera speed, vibration and button images,
	/// with one field apiece rather than a list.
	/// </summary>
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
	public bool specialCharacterSizeFitting;
	public bool usePolishCharacters;
	public string regionSetting;
	/// <summary>
	/// Unlike the lists in SaveCharacterData, these three have no initializer, so they are null on
	/// a new instance until something assigns them.
	/// </summary>
	public List<int> joystickAssignments;
	public List<string> proTips;
	public List<string> earlyProTips;
	public bool finishedEarlyProTips;
}
