/*
 * Handles the option buttons for match setup and display settings. Each Pressed* handler plays the
 * "MenuChangeOption" sound through gc.audioHandler and changes a value kept on this menu or on gc,
 * usually copying it into gc.sessionDataBig. It then calls the matching Set*Text method. Each
 * Set*Text method finds the "Text2" child under a named button and writes the current value there,
 * mostly as a label looked up with gc.nameDB.GetName in the "Interface" category. Some Set*Text
 * methods also apply the setting to the running game, such as camera positions, object glow flags
 * and the minimap, so they do more than redraw a label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class MenuGUI : MonoBehaviour
{
	/// <summary>
	/// Compares the two stored filters before they shift, then stores the old and new filter and
	/// refreshes the filter text. For example, if prevMultFilter is "Name" and multFilter is
	/// "Level", pressing "Level" clears justFilteredReverse because "Name" differs from "Level".
	/// Afterwards both fields hold "Level".
	/// </summary>
	public void PressedFilterHeading(string filterType)
	{
		if (this.prevMultFilter != this.multFilter)
		{
			this.justFilteredReverse = false;
		}
		this.prevMultFilter = this.multFilter;
		this.multFilter = filterType;
		this.SetFilterText();
	}

	/// <summary>
	/// Flips the live gc.musicOn flag and mirrors it into sessionDataBig. Turning music off stops
	/// gc.musicPlayer, and turning it on starts playback through audioHandler.MusicPlay. This label
	/// is written as fixed English text rather than through nameDB.
	/// </summary>
	public void PressedMusicSetting()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.musicOn)
		{
			this.gc.musicOn = false;
			this.gc.sessionDataBig.musicOn = false;
			this.gc.musicPlayer.Stop();
			base.transform.Find("MusicSetting").GetComponentInChildren<UnityEngine.UI.Text>().text = "Music: Off";
		}
		else
		{
			this.gc.musicOn = true;
			this.gc.sessionDataBig.musicOn = true;
			this.gc.audioHandler.MusicPlay();
			base.transform.Find("MusicSetting").GetComponentInChildren<UnityEngine.UI.Text>().text = "Music: On";
		}
	}

	public void SetPlayerLimitText()
	{
		UnityEngine.UI.Text component = this.multiplayerHostContent.transform.Find("PlayerLimitButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		// Concatenating with string.Empty turns the integer into its decimal text, so a limit of 3
		// shows as "3".
		component.text = string.Empty + this.playerLimitSetting;
	}

	/// <summary>
	/// Keeps playerLimitSetting in the range 2 to 4, counting the lower bound enforced by the
	/// decrease handler. At 4 the value stays the same, but the sound still plays and the label is
	/// rewritten.
	/// </summary>
	public void PressedIncreasePlayerLimit()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.playerLimitSetting < 4)
		{
			this.playerLimitSetting++;
		}
		this.SetPlayerLimitText();
	}

	/// <summary>
	/// Stops at 2. For example, pressing this at 3 gives 2, and pressing it again leaves 2.
	/// </summary>
	public void PressedDecreasePlayerLimit()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.playerLimitSetting > 2)
		{
			this.playerLimitSetting--;
		}
		this.SetPlayerLimitText();
	}

	/// <summary>
	/// Maps the five start keys to a floor label: "NewGame" becomes "1-1" and "FloorN" becomes
	/// "N-1", so "Floor3" shows "3-1". Any other key, such as "HomeBase" or "ResumeSavedGame", is
	/// shown as its localized name from nameDB.
	/// </summary>
	public void SetLevelTextGeneral(UnityEngine.UI.Text myText, string mySetting)
	{
		if (mySetting == "NewGame")
		{
			myText.text = "1-1";
		}
		else if (mySetting == "Floor2")
		{
			myText.text = "2-1";
		}
		else if (mySetting == "Floor3")
		{
			myText.text = "3-1";
		}
		else if (mySetting == "Floor4")
		{
			myText.text = "4-1";
		}
		else if (mySetting == "Floor5")
		{
			myText.text = "5-1";
		}
		else
		{
			myText.text = this.gc.nameDB.GetName(mySetting, "Interface");
		}
	}

	/// <summary>
	/// Writes the host panel's level label from levelSettingHost. That field is kept separately
	/// from the LAN one.
	/// </summary>
	public void SetLevelTextHost()
	{
		UnityEngine.UI.Text component = this.multiplayerHostContent.transform.Find("LevelHostButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		this.SetLevelTextGeneral(component, this.levelSettingHost);
	}

	/// <summary>
	/// Steps forward through NewGame, Floor2 to Floor5, HomeBase, then ResumeSavedGame if a saved
	/// game can be resumed, and back to NewGame. The first floor whose unlock is false sends the
	/// choice straight to HomeBase. For example, with Floor2 unlocked and Floor3 locked, the cycle
	/// is NewGame, Floor2, HomeBase, NewGame. When gc.freeVersion is set, the value never changes,
	/// but the sound and label refresh still run. A value outside these keys is left as it is.
	/// </summary>
	public void PressedIncreaseLevelHost()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (!this.gc.freeVersion)
		{
			if (this.levelSettingHost == "NewGame")
			{
				// Only the next floor's unlock is checked, so each step forward depends on that
				// single unlock.
				if (this.gc.unlocks.GetUnlock("Floor2", "Floor").unlocked)
				{
					this.levelSettingHost = "Floor2";
				}
				else
				{
					this.levelSettingHost = "HomeBase";
				}
			}
			else if (this.levelSettingHost == "Floor2")
			{
				if (this.gc.unlocks.GetUnlock("Floor3", "Floor").unlocked)
				{
					this.levelSettingHost = "Floor3";
				}
				else
				{
					this.levelSettingHost = "HomeBase";
				}
			}
			else if (this.levelSettingHost == "Floor3")
			{
				if (this.gc.unlocks.GetUnlock("Floor4", "Floor").unlocked)
				{
					this.levelSettingHost = "Floor4";
				}
				else
				{
					this.levelSettingHost = "HomeBase";
				}
			}
			else if (this.levelSettingHost == "Floor4")
			{
				if (this.gc.unlocks.GetUnlock("Floor5", "Floor").unlocked)
				{
					this.levelSettingHost = "Floor5";
				}
				else
				{
					this.levelSettingHost = "HomeBase";
				}
			}
			else if (this.levelSettingHost == "Floor5")
			{
				this.levelSettingHost = "HomeBase";
			}
			else if (this.levelSettingHost == "HomeBase")
			{
				// ResumeSavedGame is only reachable when canResumeSavedMultGame is true. Otherwise
				// HomeBase wraps directly to NewGame.
				if (!this.canResumeSavedMultGame)
				{
					this.levelSettingHost = "NewGame";
				}
				else
				{
					this.levelSettingHost = "ResumeSavedGame";
				}
			}
			else if (this.levelSettingHost == "ResumeSavedGame")
			{
				this.levelSettingHost = "NewGame";
			}
		}
		this.SetLevelTextHost();
	}

	/// <summary>
	/// Walks the same cycle as the increase handler in reverse. From HomeBase it jumps to the
	/// highest unlocked floor, checking from Floor5 downward. Lower floors are then stepped one at
	/// a time with no unlock check. For example, with Floor4 as the highest unlock, the order is
	/// HomeBase, Floor4, Floor3, Floor2, NewGame, then ResumeSavedGame if allowed, then HomeBase.
	/// In the free version the value is frozen.
	/// </summary>
	public void PressedDecreaseLevelHost()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (!this.gc.freeVersion)
		{
			if (this.levelSettingHost == "NewGame")
			{
				// Going back from NewGame lands on ResumeSavedGame only when a saved multiplayer
				// game can be resumed. Otherwise it lands on HomeBase.
				if (!this.canResumeSavedMultGame)
				{
					this.levelSettingHost = "HomeBase";
				}
				else
				{
					this.levelSettingHost = "ResumeSavedGame";
				}
			}
			else if (this.levelSettingHost == "HomeBase")
			{
				if (this.gc.unlocks.GetUnlock("Floor5", "Floor").unlocked)
				{
					this.levelSettingHost = "Floor5";
				}
				else if (this.gc.unlocks.GetUnlock("Floor4", "Floor").unlocked)
				{
					this.levelSettingHost = "Floor4";
				}
				else if (this.gc.unlocks.GetUnlock("Floor3", "Floor").unlocked)
				{
					this.levelSettingHost = "Floor3";
				}
				else if (this.gc.unlocks.GetUnlock("Floor2", "Floor").unlocked)
				{
					this.levelSettingHost = "Floor2";
				}
				else
				{
					this.levelSettingHost = "NewGame";
				}
			}
			else if (this.levelSettingHost == "Floor2")
			{
				this.levelSettingHost = "NewGame";
			}
			else if (this.levelSettingHost == "Floor3")
			{
				this.levelSettingHost = "Floor2";
			}
			else if (this.levelSettingHost == "Floor4")
			{
				this.levelSettingHost = "Floor3";
			}
			else if (this.levelSettingHost == "Floor5")
			{
				this.levelSettingHost = "Floor4";
			}
			else if (this.levelSettingHost == "ResumeSavedGame")
			{
				this.levelSettingHost = "HomeBase";
			}
		}
		this.SetLevelTextHost();
	}

	/// <summary>
	/// Writes the LAN panel's level label from levelSettingLAN, using the shared mapping in
	/// SetLevelTextGeneral.
	/// </summary>
	public void SetLevelTextLAN()
	{
		UnityEngine.UI.Text component = this.multiplayerLANContent.transform.Find("LevelLANButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		this.SetLevelTextGeneral(component, this.levelSettingLAN);
	}

	/// <summary>
	/// Uses the same forward cycle and unlock rules as PressedIncreaseLevelHost, but applies them
	/// to levelSettingLAN, so the host and LAN choices change independently.
	/// </summary>
	public void PressedIncreaseLevelLAN()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (!this.gc.freeVersion)
		{
			if (this.levelSettingLAN == "NewGame")
			{
				if (this.gc.unlocks.GetUnlock("Floor2", "Floor").unlocked)
				{
					this.levelSettingLAN = "Floor2";
				}
				else
				{
					this.levelSettingLAN = "HomeBase";
				}
			}
			else if (this.levelSettingLAN == "Floor2")
			{
				if (this.gc.unlocks.GetUnlock("Floor3", "Floor").unlocked)
				{
					this.levelSettingLAN = "Floor3";
				}
				else
				{
					this.levelSettingLAN = "HomeBase";
				}
			}
			else if (this.levelSettingLAN == "Floor3")
			{
				if (this.gc.unlocks.GetUnlock("Floor4", "Floor").unlocked)
				{
					this.levelSettingLAN = "Floor4";
				}
				else
				{
					this.levelSettingLAN = "HomeBase";
				}
			}
			else if (this.levelSettingLAN == "Floor4")
			{
				if (this.gc.unlocks.GetUnlock("Floor5", "Floor").unlocked)
				{
					this.levelSettingLAN = "Floor5";
				}
				else
				{
					this.levelSettingLAN = "HomeBase";
				}
			}
			else if (this.levelSettingLAN == "Floor5")
			{
				this.levelSettingLAN = "HomeBase";
			}
			else if (this.levelSettingLAN == "HomeBase")
			{
				if (!this.canResumeSavedMultGame)
				{
					this.levelSettingLAN = "NewGame";
				}
				else
				{
					this.levelSettingLAN = "ResumeSavedGame";
				}
			}
			else if (this.levelSettingLAN == "ResumeSavedGame")
			{
				this.levelSettingLAN = "NewGame";
			}
		}
		this.SetLevelTextLAN();
	}

	/// <summary>
	/// Mirrors PressedDecreaseLevelHost for the LAN setting: HomeBase goes to the highest unlocked
	/// floor, and NewGame goes to ResumeSavedGame or HomeBase.
	/// </summary>
	public void PressedDecreaseLevelLAN()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (!this.gc.freeVersion)
		{
			if (this.levelSettingLAN == "NewGame")
			{
				if (!this.canResumeSavedMultGame)
				{
					this.levelSettingLAN = "HomeBase";
				}
				else
				{
					this.levelSettingLAN = "ResumeSavedGame";
				}
			}
			else if (this.levelSettingLAN == "HomeBase")
			{
				if (this.gc.unlocks.GetUnlock("Floor5", "Floor").unlocked)
				{
					this.levelSettingLAN = "Floor5";
				}
				else if (this.gc.unlocks.GetUnlock("Floor4", "Floor").unlocked)
				{
					this.levelSettingLAN = "Floor4";
				}
				else if (this.gc.unlocks.GetUnlock("Floor3", "Floor").unlocked)
				{
					this.levelSettingLAN = "Floor3";
				}
				else if (this.gc.unlocks.GetUnlock("Floor2", "Floor").unlocked)
				{
					this.levelSettingLAN = "Floor2";
				}
				else
				{
					this.levelSettingLAN = "NewGame";
				}
			}
			else if (this.levelSettingLAN == "Floor2")
			{
				this.levelSettingLAN = "NewGame";
			}
			else if (this.levelSettingLAN == "Floor3")
			{
				this.levelSettingLAN = "Floor2";
			}
			else if (this.levelSettingLAN == "Floor4")
			{
				this.levelSettingLAN = "Floor3";
			}
			else if (this.levelSettingLAN == "Floor5")
			{
				this.levelSettingLAN = "Floor4";
			}
			else if (this.levelSettingLAN == "ResumeSavedGame")
			{
				this.levelSettingLAN = "HomeBase";
			}
		}
		this.SetLevelTextLAN();
	}

	/// <summary>
	/// Writes into the first-run graphics panel while firstGraphicsSelect is active, and into the
	/// settings graphics panel otherwise. resNum must be a valid index into resolutions, so an
	/// empty array would throw when indexed.
	/// </summary>
	public void SetResolutionText()
	{
		UnityEngine.UI.Text text = this.settingsGraphicsContent.transform.Find("ResolutionButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		if (this.firstGraphicsSelect.activeSelf)
		{
			text = this.firstGraphicsSelect.transform.Find("ResolutionButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		}
		// Produces labels such as "1920x1080" from the width and height of the selected entry.
		text.text = this.resolutions[this.resNum].width + "x" + this.resolutions[this.resNum].height;
	}

	/// <summary>
	/// Only moves the index and redraws the label; it does not change the screen resolution. The
	/// index wraps past the end: with 5 entries, resNum 4 becomes 5 and then wraps to 0.
	/// </summary>
	public void PressedIncreaseResolution()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		this.resNum++;
		if (this.resNum >= this.resolutions.Length)
		{
			this.resNum = 0;
		}
		this.SetResolutionText();
	}

	/// <summary>
	/// Wraps below zero to the last entry. With 5 entries, 0 becomes 4.
	/// </summary>
	public void PressedDecreaseResolution()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		this.resNum--;
		if (this.resNum < 0)
		{
			this.resNum = this.resolutions.Length - 1;
		}
		this.SetResolutionText();
	}

	/// <summary>
	/// Chooses the target panel the same way as SetResolutionText, and shows the localized On or
	/// Off label for sessionDataBig.fullScreen.
	/// </summary>
	public void SetFullScreenText()
	{
		UnityEngine.UI.Text text = this.settingsGraphicsContent.transform.Find("FullScreenButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		if (this.firstGraphicsSelect.activeSelf)
		{
			text = this.firstGraphicsSelect.transform.Find("FullScreenButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		}
		if (this.gc.sessionDataBig.fullScreen)
		{
			text.text = this.gc.nameDB.GetName("On", "Interface");
		}
		else
		{
			text.text = this.gc.nameDB.GetName("Off", "Interface");
		}
	}

	/// <summary>
	/// Flips only the stored fullScreen flag and its label; the display mode itself is not changed
	/// here.
	/// </summary>
	public void PressedIncreaseFullScreen()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.sessionDataBig.fullScreen)
		{
			this.gc.sessionDataBig.fullScreen = false;
		}
		else
		{
			this.gc.sessionDataBig.fullScreen = true;
		}
		this.SetFullScreenText();
	}

	/// <summary>
	/// Shows musicVol as plain digits, without a localized label.
	/// </summary>
	public void SetMusicVolText()
	{
		UnityEngine.UI.Text component = this.settingsAudioContent.transform.Find("MusicVolumeButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		component.text = string.Empty + this.musicVol;
	}

	/// <summary>
	/// Raises the volume in steps of 5 while it is below 100, so 95 becomes 100 and then stays
	/// there. The value is stored on both gc and sessionDataBig before audioHandler.SetMusicVol
	/// applies it to playback.
	/// </summary>
	public void PressedIncreaseMusicVolume()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.musicVol < 100)
		{
			this.musicVol += 5;
		}
		this.gc.sessionDataBig.musicVolume = this.musicVol;
		this.gc.musicVolume = this.musicVol;
		this.gc.audioHandler.SetMusicVol();
		this.SetMusicVolText();
	}

	/// <summary>
	/// Lowers the volume in steps of 5 while it is above 0, so 5 becomes 0 and then stays there. It
	/// then stores and applies the value the same way as the increase handler.
	/// </summary>
	public void PressedDecreaseMusicVolume()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.musicVol > 0)
		{
			this.musicVol -= 5;
		}
		this.gc.sessionDataBig.musicVolume = this.musicVol;
		this.gc.musicVolume = this.musicVol;
		this.gc.audioHandler.SetMusicVol();
		this.SetMusicVolText();
	}

	/// <summary>
	/// Shows SFXVol as plain digits.
	/// </summary>
	public void SetSFXVolText()
	{
		UnityEngine.UI.Text component = this.settingsAudioContent.transform.Find("SFXVolumeButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		component.text = string.Empty + this.SFXVol;
	}

	/// <summary>
	/// Uses the same 5-step range up to 100 as the music volume. It only stores the value on gc and
	/// sessionDataBig and calls no audio method.
	/// </summary>
	public void PressedIncreaseSFXVolume()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.SFXVol < 100)
		{
			this.SFXVol += 5;
		}
		this.gc.sessionDataBig.SFXVolume = this.SFXVol;
		this.gc.SFXVolume = this.SFXVol;
		this.SetSFXVolText();
	}

	/// <summary>
	/// Stops at 0, as the music volume does, and writes the new value to both the live and saved
	/// fields.
	/// </summary>
	public void PressedDecreaseSFXVolume()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.SFXVol > 0)
		{
			this.SFXVol -= 5;
		}
		this.gc.sessionDataBig.SFXVolume = this.SFXVol;
		this.gc.SFXVolume = this.SFXVol;
		this.SetSFXVolText();
	}

	/// <summary>
	/// The flag is inverted, so screenShakeDisabled true shows "Off" and false shows "On".
	/// </summary>
	public void SetScreenShakeText()
	{
		UnityEngine.UI.Text component = this.settingsGameplayContent.transform.Find("ScreenShakeButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		bool flag2 = this.gc.screenShakeDisabled;
		if (flag2)
		{
			component.text = this.gc.nameDB.GetName("Off", "Interface");
		}
		else if (!flag2)
		{
			component.text = this.gc.nameDB.GetName("On", "Interface");
		}
	}

	/// <summary>
	/// The setting has two states, so this handler and PressedDecreaseScreenShake both just flip
	/// it. The saved copy is updated from the live gc flag.
	/// </summary>
	public void PressedIncreaseScreenShake()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.screenShakeDisabled)
		{
			this.gc.screenShakeDisabled = false;
		}
		else
		{
			this.gc.screenShakeDisabled = true;
		}
		this.gc.sessionDataBig.screenShakeDisabled = this.gc.screenShakeDisabled;
		this.SetScreenShakeText();
	}

	/// <summary>
	/// Same flip and save as the increase handler, so either arrow gives the same result.
	/// </summary>
	public void PressedDecreaseScreenShake()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.screenShakeDisabled)
		{
			this.gc.screenShakeDisabled = false;
		}
		else
		{
			this.gc.screenShakeDisabled = true;
		}
		this.gc.sessionDataBig.screenShakeDisabled = this.gc.screenShakeDisabled;
		this.SetScreenShakeText();
	}

	/// <summary>
	/// Unlike the disabled-style flags, bloodEnabled true shows "On".
	/// </summary>
	public void SetBloodTypeText()
	{
		UnityEngine.UI.Text component = this.settingsGameplayContent.transform.Find("BloodButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		bool flag2 = this.gc.bloodEnabled;
		if (flag2)
		{
			component.text = this.gc.nameDB.GetName("On", "Interface");
		}
		else if (!flag2)
		{
			component.text = this.gc.nameDB.GetName("Off", "Interface");
		}
	}

	/// <summary>
	/// Flips gc.bloodEnabled and copies the result into sessionDataBig. The decrease handler does
	/// the same thing.
	/// </summary>
	public void PressedIncreaseBloodType()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.bloodEnabled)
		{
			this.gc.bloodEnabled = false;
		}
		else
		{
			this.gc.bloodEnabled = true;
		}
		this.gc.sessionDataBig.bloodEnabled = this.gc.bloodEnabled;
		this.SetBloodTypeText();
	}

	public void PressedDecreaseBloodType()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.bloodEnabled)
		{
			this.gc.bloodEnabled = false;
		}
		else
		{
			this.gc.bloodEnabled = true;
		}
		this.gc.sessionDataBig.bloodEnabled = this.gc.bloodEnabled;
		this.SetBloodTypeText();
	}

	/// <summary>
	/// This setting lives only in sessionDataBig and has no separate live field on gc.
	/// </summary>
	public void SetAlienFXText()
	{
		UnityEngine.UI.Text component = this.settingsGameplayContent.transform.Find("AlienFXButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		bool flag2 = this.gc.sessionDataBig.alienFXEnabled;
		if (flag2)
		{
			component.text = this.gc.nameDB.GetName("On", "Interface");
		}
		else if (!flag2)
		{
			component.text = this.gc.nameDB.GetName("Off", "Interface");
		}
	}

	/// <summary>
	/// InitializeAlienFX is called only when the effect is switched on. Switching it off just
	/// clears the flag.
	/// </summary>
	public void PressedIncreaseAlienFX()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.sessionDataBig.alienFXEnabled)
		{
			this.gc.sessionDataBig.alienFXEnabled = false;
		}
		else
		{
			this.gc.sessionDataBig.alienFXEnabled = true;
			this.gc.alienFX.InitializeAlienFX();
		}
		this.SetAlienFXText();
	}

	/// <summary>
	/// Identical to the increase handler: it flips the flag and initializes only on the way to
	/// enabled.
	/// </summary>
	public void PressedDecreaseAlienFX()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.sessionDataBig.alienFXEnabled)
		{
			this.gc.sessionDataBig.alienFXEnabled = false;
		}
		else
		{
			this.gc.sessionDataBig.alienFXEnabled = true;
			this.gc.alienFX.InitializeAlienFX();
		}
		this.SetAlienFXText();
	}

	/// <summary>
	/// Shows the localized name for each of the three two-player camera modes. An unknown value
	/// leaves the label untouched.
	/// </summary>
	public void Set2PlayerCameraText()
	{
		UnityEngine.UI.Text component = this.settingsGameplayContent.transform.Find("CoopCameraButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		string splitScreenMode = this.gc.sessionDataBig.splitScreenMode;
		if (splitScreenMode == "FullAndSplit")
		{
			component.text = this.gc.nameDB.GetName("FullAndSplit", "Interface");
		}
		else if (splitScreenMode == "Full")
		{
			component.text = this.gc.nameDB.GetName("Full", "Interface");
		}
		else if (splitScreenMode == "Split")
		{
			component.text = this.gc.nameDB.GetName("Split", "Interface");
			// In Split mode during co-op, places the two camera containers at each player's x and
			// y, with z fixed at -10.
			if (this.gc.coopMode)
			{
				this.gc.cameraContainerS1.transform.position = new Vector3(this.gc.playerAgent.tr.position.x, this.gc.playerAgent.tr.position.y, -10f);
				this.gc.cameraContainerS2.transform.position = new Vector3(this.gc.playerAgent2.tr.position.x, this.gc.playerAgent2.tr.position.y, -10f);
			}
		}
	}

	/// <summary>
	/// Cycles FullAndSplit, Full, Split, then back to FullAndSplit. The decrease handler walks the
	/// same cycle in reverse.
	/// </summary>
	public void PressedIncrease2PlayerCamera()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.sessionDataBig.splitScreenMode == "FullAndSplit")
		{
			this.gc.sessionDataBig.splitScreenMode = "Full";
		}
		else if (this.gc.sessionDataBig.splitScreenMode == "Full")
		{
			this.gc.sessionDataBig.splitScreenMode = "Split";
		}
		else if (this.gc.sessionDataBig.splitScreenMode == "Split")
		{
			this.gc.sessionDataBig.splitScreenMode = "FullAndSplit";
		}
		this.Set2PlayerCameraText();
	}

	/// <summary>
	/// Reverse order: FullAndSplit goes to Split, Split goes to Full, and Full goes to
	/// FullAndSplit.
	/// </summary>
	public void PressedDecrease2PlayerCamera()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.sessionDataBig.splitScreenMode == "FullAndSplit")
		{
			this.gc.sessionDataBig.splitScreenMode = "Split";
		}
		else if (this.gc.sessionDataBig.splitScreenMode == "Split")
		{
			this.gc.sessionDataBig.splitScreenMode = "Full";
		}
		else if (this.gc.sessionDataBig.splitScreenMode == "Full")
		{
			this.gc.sessionDataBig.splitScreenMode = "FullAndSplit";
		}
		this.Set2PlayerCameraText();
	}

	/// <summary>
	/// The four-player camera has only Full and Split. Split also repositions the camera containers
	/// when gc.fourPlayerMode is on.
	/// </summary>
	public void Set4PlayerCameraText()
	{
		UnityEngine.UI.Text component = this.settingsGameplayContent.transform.Find("FourPlayerCameraButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		string splitScreenModeFourPlayer = this.gc.sessionDataBig.splitScreenModeFourPlayer;
		if (splitScreenModeFourPlayer == "Full")
		{
			component.text = this.gc.nameDB.GetName("Full", "Interface");
		}
		else if (splitScreenModeFourPlayer == "Split")
		{
			component.text = this.gc.nameDB.GetName("Split", "Interface");
			if (this.gc.fourPlayerMode)
			{
				this.gc.cameraContainerS1.transform.position = new Vector3(this.gc.playerAgent.tr.position.x, this.gc.playerAgent.tr.position.y, -10f);
				this.gc.cameraContainerS2.transform.position = new Vector3(this.gc.playerAgent2.tr.position.x, this.gc.playerAgent2.tr.position.y, -10f);
				this.gc.cameraContainerS3.transform.position = new Vector3(this.gc.playerAgent3.tr.position.x, this.gc.playerAgent3.tr.position.y, -10f);
				// The fourth camera container is placed only when threePlayer is false. With three
				// players, playerAgent4 is not read.
				if (!this.gc.sessionDataBig.threePlayer)
				{
					this.gc.cameraContainerS4.transform.position = new Vector3(this.gc.playerAgent4.tr.position.x, this.gc.playerAgent4.tr.position.y, -10f);
				}
			}
		}
	}

	/// <summary>
	/// With only two modes, the increase and decrease handlers give the same result; each press
	/// swaps Full and Split.
	/// </summary>
	public void PressedIncrease4PlayerCamera()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.sessionDataBig.splitScreenModeFourPlayer == "Full")
		{
			this.gc.sessionDataBig.splitScreenModeFourPlayer = "Split";
		}
		else if (this.gc.sessionDataBig.splitScreenModeFourPlayer == "Split")
		{
			this.gc.sessionDataBig.splitScreenModeFourPlayer = "Full";
		}
		this.Set4PlayerCameraText();
	}

	public void PressedDecrease4PlayerCamera()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.sessionDataBig.splitScreenModeFourPlayer == "Split")
		{
			this.gc.sessionDataBig.splitScreenModeFourPlayer = "Full";
		}
		else if (this.gc.sessionDataBig.splitScreenModeFourPlayer == "Full")
		{
			this.gc.sessionDataBig.splitScreenModeFourPlayer = "Split";
		}
		this.Set4PlayerCameraText();
	}

	/// <summary>
	/// Inverted like screen shake: freezeFramesDisabled true shows "Off".
	/// </summary>
	public void SetFreezeFrameText()
	{
		UnityEngine.UI.Text component = this.settingsGameplayContent.transform.Find("FreezeFrameButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		bool flag2 = this.gc.freezeFramesDisabled;
		if (flag2)
		{
			component.text = this.gc.nameDB.GetName("Off", "Interface");
		}
		else if (!flag2)
		{
			component.text = this.gc.nameDB.GetName("On", "Interface");
		}
	}

	/// <summary>
	/// Flips the live flag and copies it into sessionDataBig. PressedDecreaseFreezeFrames does the
	/// same.
	/// </summary>
	public void PressedIncreaseFreezeFrame()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.freezeFramesDisabled)
		{
			this.gc.freezeFramesDisabled = false;
		}
		else
		{
			this.gc.freezeFramesDisabled = true;
		}
		this.gc.sessionDataBig.freezeFramesDisabled = this.gc.freezeFramesDisabled;
		this.SetFreezeFrameText();
	}

	public void PressedDecreaseFreezeFrames()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.freezeFramesDisabled)
		{
			this.gc.freezeFramesDisabled = false;
		}
		else
		{
			this.gc.freezeFramesDisabled = true;
		}
		this.gc.sessionDataBig.freezeFramesDisabled = this.gc.freezeFramesDisabled;
		this.SetFreezeFrameText();
	}

	/// <summary>
	/// Inverted flag: damageNumbersDisabled true shows "Off".
	/// </summary>
	public void SetDamageNumbersText()
	{
		UnityEngine.UI.Text component = this.settingsGameplayContent.transform.Find("DamageNumbersButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		bool flag2 = this.gc.damageNumbersDisabled;
		if (flag2)
		{
			component.text = this.gc.nameDB.GetName("Off", "Interface");
		}
		else if (!flag2)
		{
			component.text = this.gc.nameDB.GetName("On", "Interface");
		}
	}

	/// <summary>
	/// Two-state flip, with the result mirrored into sessionDataBig. The decrease handler is
	/// identical.
	/// </summary>
	public void PressedIncreaseDamageNumbers()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.damageNumbersDisabled)
		{
			this.gc.damageNumbersDisabled = false;
		}
		else
		{
			this.gc.damageNumbersDisabled = true;
		}
		this.gc.sessionDataBig.damageNumbersDisabled = this.gc.damageNumbersDisabled;
		this.SetDamageNumbersText();
	}

	public void PressedDecreaseDamageNumbers()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.damageNumbersDisabled)
		{
			this.gc.damageNumbersDisabled = false;
		}
		else
		{
			this.gc.damageNumbersDisabled = true;
		}
		this.gc.sessionDataBig.damageNumbersDisabled = this.gc.damageNumbersDisabled;
		this.SetDamageNumbersText();
	}

	/// <summary>
	/// Besides writing the label, this applies the glow setting to the world. Disabling it clears
	/// the use-with-item highlight flags on objects and items and turns off matching shaders.
	/// Enabling it only sets useWithItemB again on items that can be picked up, and leaves objects
	/// and shaders as they are.
	/// </summary>
	public void SetObjectGlowText()
	{
		UnityEngine.UI.Text component = this.settingsGameplayContent.transform.Find("ObjectGlowButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		bool flag2 = this.gc.objectGlowDisabled;
		if (flag2)
		{
			component.text = this.gc.nameDB.GetName("Off", "Interface");
			// Flags the first player to check use-with-item targets again. Only gc.playerAgent is
			// flagged, not the other players.
			this.gc.playerAgent.checkUseWithItemsAgain = true;
			if (this.gc.loadComplete)
			{
				// Objects are touched only once loading has finished, and only when they have an
				// objectSprite and are not destroyed. Slots 0 to 3 are cleared on each such
				// object.
				for (int i = 0; i < this.gc.objectRealList.Count; i++)
				{
					if (this.gc.objectRealList[i].objectSprite != null)
					{
						if (!this.gc.objectRealList[i].destroyed)
						{
							this.gc.objectRealList[i].objectSprite.useWithItem[0] = false;
							this.gc.objectRealList[i].objectSprite.useWithItemB[0] = false;
							this.gc.objectRealList[i].objectSprite.useWithItem[1] = false;
							this.gc.objectRealList[i].objectSprite.useWithItemB[1] = false;
							this.gc.objectRealList[i].objectSprite.useWithItem[2] = false;
							this.gc.objectRealList[i].objectSprite.useWithItemB[2] = false;
							this.gc.objectRealList[i].objectSprite.useWithItem[3] = false;
							this.gc.objectRealList[i].objectSprite.useWithItemB[3] = false;
							// Each of the four shader slots is checked on its own, and only slots
							// showing a use-with-item shader are set to "Off". RefreshRenderer can
							// therefore run up to four times for one object.
							if (this.gc.objectRealList[i].objectSprite.curShader[0] == "UseWithItem" || this.gc.objectRealList[i].objectSprite.curShader[0] == "UseWithItemB")
							{
								this.gc.objectRealList[i].objectSprite.curShader[0] = "Off";
								this.gc.objectRealList[i].objectSprite.RefreshRenderer();
							}
							if (this.gc.objectRealList[i].objectSprite.curShader[1] == "UseWithItem" || this.gc.objectRealList[i].objectSprite.curShader[1] == "UseWithItemB")
							{
								this.gc.objectRealList[i].objectSprite.curShader[1] = "Off";
								this.gc.objectRealList[i].objectSprite.RefreshRenderer();
							}
							if (this.gc.objectRealList[i].objectSprite.curShader[2] == "UseWithItem" || this.gc.objectRealList[i].objectSprite.curShader[2] == "UseWithItemB")
							{
								this.gc.objectRealList[i].objectSprite.curShader[2] = "Off";
								this.gc.objectRealList[i].objectSprite.RefreshRenderer();
							}
							if (this.gc.objectRealList[i].objectSprite.curShader[3] == "UseWithItem" || this.gc.objectRealList[i].objectSprite.curShader[3] == "UseWithItemB")
							{
								this.gc.objectRealList[i].objectSprite.curShader[3] = "Off";
								this.gc.objectRealList[i].objectSprite.RefreshRenderer();
							}
						}
					}
				}
			}
			// This item pass runs even before loading completes. It clears only useWithItemB,
			// resets only shader slot 0, and refreshes each item's renderer.
			for (int j = 0; j < this.gc.itemList.Count; j++)
			{
				this.gc.itemList[j].objectSprite.useWithItemB[0] = false;
				this.gc.itemList[j].objectSprite.useWithItemB[1] = false;
				this.gc.itemList[j].objectSprite.useWithItemB[2] = false;
				this.gc.itemList[j].objectSprite.useWithItemB[3] = false;
				this.gc.itemList[j].objectSprite.curShader[0] = "Off";
				this.gc.itemList[j].objectSprite.RefreshRenderer();
			}
		}
		else if (!flag2)
		{
			component.text = this.gc.nameDB.GetName("On", "Interface");
			for (int k = 0; k < this.gc.itemList.Count; k++)
			{
				// Items marked cantPickUp are skipped, so they get no highlight flags back.
				if (!this.gc.itemList[k].cantPickUp)
				{
					this.gc.itemList[k].objectSprite.useWithItemB[0] = true;
					this.gc.itemList[k].objectSprite.useWithItemB[1] = true;
					this.gc.itemList[k].objectSprite.useWithItemB[2] = true;
					this.gc.itemList[k].objectSprite.useWithItemB[3] = true;
				}
			}
		}
	}

	/// <summary>
	/// Flips objectGlowDisabled and saves it, then SetObjectGlowText applies the change to the
	/// current objects and items.
	/// </summary>
	public void PressedIncreaseObjectGlow()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.objectGlowDisabled)
		{
			this.gc.objectGlowDisabled = false;
		}
		else
		{
			this.gc.objectGlowDisabled = true;
		}
		this.gc.sessionDataBig.objectGlowDisabled = this.gc.objectGlowDisabled;
		this.SetObjectGlowText();
	}

	/// <summary>
	/// Same flip, save and apply as the increase handler.
	/// </summary>
	public void PressedDecreaseObjectGlow()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.objectGlowDisabled)
		{
			this.gc.objectGlowDisabled = false;
		}
		else
		{
			this.gc.objectGlowDisabled = true;
		}
		this.gc.sessionDataBig.objectGlowDisabled = this.gc.objectGlowDisabled;
		this.SetObjectGlowText();
	}

	/// <summary>
	/// "AlwaysOn" shows the minimap only after loading and only when neither co-op nor four-player
	/// mode is active. "Off" hides it after loading in any player mode. Any other value changes
	/// neither the label nor the minimap.
	/// </summary>
	public void SetMinimapText()
	{
		UnityEngine.UI.Text component = this.settingsGameplayContent.transform.Find("MinimapButton").transform.Find("Text2").GetComponent<UnityEngine.UI.Text>();
		string minimapSetting = this.gc.sessionDataBig.minimapSetting;
		if (minimapSetting == "AlwaysOn")
		{
			component.text = this.gc.nameDB.GetName("On", "Interface");
			if (this.gc.loadComplete && !this.gc.coopMode && !this.gc.fourPlayerMode)
			{
				// Sets the opened flag, activates the minimap object and starts the show animation
				// on mainGUI, so all three stay in step.
				this.gc.mainGUI.openedMinimap = true;
				this.gc.minimap.go.SetActive(true);
				this.gc.mainGUI.StartCoroutine(this.gc.mainGUI.ShowInterfaceAnim("Minimap"));
			}
		}
		else if (minimapSetting == "Off")
		{
			component.text = this.gc.nameDB.GetName("Off", "Interface");
			if (this.gc.loadComplete)
			{
				this.gc.mainGUI.openedMinimap = false;
				this.gc.minimap.go.SetActive(false);
				this.gc.mainGUI.StartCoroutine(this.gc.mainGUI.HideInterfaceAnim("Minimap"));
			}
		}
	}

	/// <summary>
	/// Any value other than "AlwaysOn" becomes "AlwaysOn", so an unknown saved value is corrected
	/// on the first press.
	/// </summary>
	public void PressedIncreaseMinimap()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.sessionDataBig.minimapSetting == "AlwaysOn")
		{
			this.gc.sessionDataBig.minimapSetting = "Off";
		}
		else
		{
			this.gc.sessionDataBig.minimapSetting = "AlwaysOn";
		}
		this.SetMinimapText();
	}

	/// <summary>
	/// Same two-state swap as the increase handler, followed by applying the result through
	/// SetMinimapText.
	/// </summary>
	public void PressedDecreaseMinimap()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
		if (this.gc.sessionDataBig.minimapSetting == "AlwaysOn")
		{
			this.gc.sessionDataBig.minimapSetting = "Off";
		}
		else
		{
			this.gc.sessionDataBig.minimapSetting = "AlwaysOn";
		}
		this.SetMinimapText();
	}
}
