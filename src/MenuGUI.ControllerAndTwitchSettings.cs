/*
 * Controller, language, Twitch and key-binding options for the menu. Each press handler plays
 * "MenuChangeOption" or "OpenMenu", steps one value held in gc.sessionDataBig, then calls a
 * matching Set...Text method. That method finds the option's "Text2" label under a content panel
 * and writes the localised name from gc.nameDB. Language changes either return to the main menu on
 * the title screen, or show a takes-effect-next-level notice and save settings. Key rebinding
 * blocks the screen and hands the action name to cInput, whose OnKeyChanged event feeds
 * SetControlText only while this component is enabled.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public partial class MenuGUI : MonoBehaviour
{
	//////////////////////////////////////////
	////////////// DDSETTINGS ////////////////
	//////////////////////////////////////////

	#region DDSettings

	//Vibration
	//SetText
	public void SetVibrationG2Text()
	{
		// The label is the "Text2" child of "VibrationG2Button" under controlSetupContent;
		// Transform.Find returns null if either name is missing, and the chained .transform then
		// throws, so scene names and these strings must match.
		Text myText = controlSetupContent.transform.Find("VibrationG2Button").transform.Find("Text2").GetComponent<Text>();
		// Only 100, 50 and 0 have labels; any other stored value leaves the label text as it was.
		if (gc.sessionDataBig.vibrationG2 == 100)
		{
			myText.text = gc.nameDB.GetName("High", "Interface");
		}
		else if (gc.sessionDataBig.vibrationG2 == 50)
		{
			myText.text = gc.nameDB.GetName("Low", "Interface");
		}
		else if (gc.sessionDataBig.vibrationG2 == 0)
		{
			myText.text = gc.nameDB.GetName("Off", "Interface");
		}
	}

	//Increase and Decrease
	public void PressedIncreaseVibrationG2()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		// Cycles upward 0 → 50 → 100 → 0: below 100 it adds 50, and at 100 or above it wraps to 0.
		// The cycle relies on the value staying on the 50 grid, since 75 would step to 125 and
		// then show no label.
		if (gc.sessionDataBig.vibrationG2 < 100)
		{ 
			gc.sessionDataBig.vibrationG2 = gc.sessionDataBig.vibrationG2 + 50;
		}
		else
		{
			gc.sessionDataBig.vibrationG2 = 0;
		}
		SetVibrationG2Text();
	}

	public void PressedDecreaseVibrationG2()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		// Mirror of the increase handler, cycling 100 → 50 → 0 → 100, so either arrow reaches any
		// level in at most two presses.
		if (gc.sessionDataBig.vibrationG2 > 0)
		{ 
			gc.sessionDataBig.vibrationG2 = gc.sessionDataBig.vibrationG2 - 50;
		}
		else
		{
			gc.sessionDataBig.vibrationG2 = 100;
		}
		SetVibrationG2Text();
	}

	/// <summary>
	/// Same label scheme as G2, reading vibrationG3 and the "VibrationG3Button" label.
	/// </summary>
	public void SetVibrationG3Text()
	{
		Text myText = controlSetupContent.transform.Find("VibrationG3Button").transform.Find("Text2").GetComponent<Text>();
		if (gc.sessionDataBig.vibrationG3 == 100)
		{
			myText.text = gc.nameDB.GetName("High", "Interface");
		}
		else if (gc.sessionDataBig.vibrationG3 == 50)
		{
			myText.text = gc.nameDB.GetName("Low", "Interface");
		}
		else if (gc.sessionDataBig.vibrationG3 == 0)
		{
			myText.text = gc.nameDB.GetName("Off", "Interface");
		}
	}

	//Increase and Decrease
	public void PressedIncreaseVibrationG3()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		// Same 0 → 50 → 100 → 0 cycle as G2; the decrease handler below runs it in reverse.
		if (gc.sessionDataBig.vibrationG3 < 100)
		{ 
			gc.sessionDataBig.vibrationG3 = gc.sessionDataBig.vibrationG3 + 50;
		}
		else
		{
			gc.sessionDataBig.vibrationG3 = 0;
		}
		SetVibrationG3Text();
	}

	public void PressedDecreaseVibrationG3()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		if (gc.sessionDataBig.vibrationG3 > 0)
		{ 
			gc.sessionDataBig.vibrationG3 = gc.sessionDataBig.vibrationG3 - 50;
		}
		else
		{
			gc.sessionDataBig.vibrationG3 = 100;
		}
		SetVibrationG3Text();
	}
	/// <summary>
	/// Same label scheme again, for vibrationG4 and the "VibrationG4Button" label.
	/// </summary>
	public void SetVibrationG4Text()
	{
		Text myText = controlSetupContent.transform.Find("VibrationG4Button").transform.Find("Text2").GetComponent<Text>();
		if (gc.sessionDataBig.vibrationG4 == 100)
		{
			myText.text = gc.nameDB.GetName("High", "Interface");
		}
		else if (gc.sessionDataBig.vibrationG4 == 50)
		{
			myText.text = gc.nameDB.GetName("Low", "Interface");
		}
		else if (gc.sessionDataBig.vibrationG4 == 0)
		{
			myText.text = gc.nameDB.GetName("Off", "Interface");
		}
	}

	//Increase and Decrease
	public void PressedIncreaseVibrationG4()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		if (gc.sessionDataBig.vibrationG4 < 100)
		{ 
			gc.sessionDataBig.vibrationG4 = gc.sessionDataBig.vibrationG4 + 50;
		}
		else
		{
			gc.sessionDataBig.vibrationG4 = 0;
		}
		SetVibrationG4Text();
	}

	public void PressedDecreaseVibrationG4()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		if (gc.sessionDataBig.vibrationG4 > 0)
		{ 
			gc.sessionDataBig.vibrationG4 = gc.sessionDataBig.vibrationG4 - 50;
		}
		else
		{
			gc.sessionDataBig.vibrationG4 = 100;
		}
		SetVibrationG4Text();
	}
	/// <summary>
	/// The stored string doubles as the nameDB key, so the label is its localised form; a string
	/// outside the three cases leaves the label unchanged.
	/// </summary>
	public void SetButtonImagesG1Text()
	{
		Text myText = controlSetupContent.transform.Find("ButtonImagesG1Button").transform.Find("Text2").GetComponent<Text>();
		switch (gc.sessionDataBig.buttonImagesG1)
		{
		case "Recommended":
			myText.text = gc.nameDB.GetName("Recommended", "Interface");
			break;
		case "Xbox":
			myText.text = gc.nameDB.GetName("Xbox", "Interface");
			break;
		case "PlayStation":
			myText.text = gc.nameDB.GetName("PlayStation", "Interface");
			break;
		}
	}

	public void PressedIncreaseButtonImagesG1()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		// Steps forward through the three styles in branch order, wrapping from the last back to
		// "Recommended". An unrecognised value matches no branch and is kept, but the label is
		// still refreshed.
		if (gc.sessionDataBig.buttonImagesG1 == "Recommended")
		{
			gc.sessionDataBig.buttonImagesG1 = "Xbox";
		}
		else if (gc.sessionDataBig.buttonImagesG1 == "Xbox")
		{ 
			gc.sessionDataBig.buttonImagesG1 = "PlayStation";
		}
		else if (gc.sessionDataBig.buttonImagesG1 == "PlayStation")
		{ 
			gc.sessionDataBig.buttonImagesG1 = "Recommended";
		}
		SetButtonImagesG1Text();
	}

	public void PressedDecreaseButtonImagesG1()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		// Walks the same three styles in reverse order, so one press each way returns to the
		// starting style.
		if (gc.sessionDataBig.buttonImagesG1 == "Recommended")
		{
			gc.sessionDataBig.buttonImagesG1 = "PlayStation";
		}
		else if (gc.sessionDataBig.buttonImagesG1 == "PlayStation")
		{ 
			gc.sessionDataBig.buttonImagesG1 = "Xbox";
		}
		else if (gc.sessionDataBig.buttonImagesG1 == "Xbox")
		{ 
			gc.sessionDataBig.buttonImagesG1 = "Recommended";
		}
		SetButtonImagesG1Text();
	}

	/// <summary>
	/// Same three-style scheme as G1, reading buttonImagesG2 and its own button label.
	/// </summary>
	public void SetButtonImagesG2Text()
	{
		Text myText = controlSetupContent.transform.Find("ButtonImagesG2Button").transform.Find("Text2").GetComponent<Text>();
		switch (gc.sessionDataBig.buttonImagesG2)
		{
		case "Recommended":
			myText.text = gc.nameDB.GetName("Recommended", "Interface");
			break;
		case "Xbox":
			myText.text = gc.nameDB.GetName("Xbox", "Interface");
			break;
		case "PlayStation":
			myText.text = gc.nameDB.GetName("PlayStation", "Interface");
			break;
		}
	}

	public void PressedIncreaseButtonImagesG2()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		if (gc.sessionDataBig.buttonImagesG2 == "Recommended")
		{
			gc.sessionDataBig.buttonImagesG2 = "Xbox";
		}
		else if (gc.sessionDataBig.buttonImagesG2 == "Xbox")
		{ 
			gc.sessionDataBig.buttonImagesG2 = "PlayStation";
		}
		else if (gc.sessionDataBig.buttonImagesG2 == "PlayStation")
		{ 
			gc.sessionDataBig.buttonImagesG2 = "Recommended";
		}
		SetButtonImagesG2Text();
	}

	public void PressedDecreaseButtonImagesG2()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		if (gc.sessionDataBig.buttonImagesG2 == "Recommended")
		{
			gc.sessionDataBig.buttonImagesG2 = "PlayStation";
		}
		else if (gc.sessionDataBig.buttonImagesG2 == "PlayStation")
		{ 
			gc.sessionDataBig.buttonImagesG2 = "Xbox";
		}
		else if (gc.sessionDataBig.buttonImagesG2 == "Xbox")
		{ 
			gc.sessionDataBig.buttonImagesG2 = "Recommended";
		}
		SetButtonImagesG2Text();
	}
	/// <summary>
	/// Same three-style scheme, for buttonImagesG3.
	/// </summary>
	public void SetButtonImagesG3Text()
	{
		Text myText = controlSetupContent.transform.Find("ButtonImagesG3Button").transform.Find("Text2").GetComponent<Text>();
		switch (gc.sessionDataBig.buttonImagesG3)
		{
		case "Recommended":
			myText.text = gc.nameDB.GetName("Recommended", "Interface");
			break;
		case "Xbox":
			myText.text = gc.nameDB.GetName("Xbox", "Interface");
			break;
		case "PlayStation":
			myText.text = gc.nameDB.GetName("PlayStation", "Interface");
			break;
		}
	}

	public void PressedIncreaseButtonImagesG3()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		if (gc.sessionDataBig.buttonImagesG3 == "Recommended")
		{
			gc.sessionDataBig.buttonImagesG3 = "Xbox";
		}
		else if (gc.sessionDataBig.buttonImagesG3 == "Xbox")
		{ 
			gc.sessionDataBig.buttonImagesG3 = "PlayStation";
		}
		else if (gc.sessionDataBig.buttonImagesG3 == "PlayStation")
		{ 
			gc.sessionDataBig.buttonImagesG3 = "Recommended";
		}
		SetButtonImagesG3Text();
	}

	public void PressedDecreaseButtonImagesG3()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		if (gc.sessionDataBig.buttonImagesG3 == "Recommended")
		{
			gc.sessionDataBig.buttonImagesG3 = "PlayStation";
		}
		else if (gc.sessionDataBig.buttonImagesG3 == "PlayStation")
		{ 
			gc.sessionDataBig.buttonImagesG3 = "Xbox";
		}
		else if (gc.sessionDataBig.buttonImagesG3 == "Xbox")
		{ 
			gc.sessionDataBig.buttonImagesG3 = "Recommended";
		}
		SetButtonImagesG3Text();
	}
	/// <summary>
	/// Same three-style scheme, for buttonImagesG4.
	/// </summary>
	public void SetButtonImagesG4Text()
	{
		Text myText = controlSetupContent.transform.Find("ButtonImagesG4Button").transform.Find("Text2").GetComponent<Text>();
		switch (gc.sessionDataBig.buttonImagesG4)
		{
		case "Recommended":
			myText.text = gc.nameDB.GetName("Recommended", "Interface");
			break;
		case "Xbox":
			myText.text = gc.nameDB.GetName("Xbox", "Interface");
			break;
		case "PlayStation":
			myText.text = gc.nameDB.GetName("PlayStation", "Interface");
			break;
		}
	}

	public void PressedIncreaseButtonImagesG4()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		if (gc.sessionDataBig.buttonImagesG4 == "Recommended")
		{
			gc.sessionDataBig.buttonImagesG4 = "Xbox";
		}
		else if (gc.sessionDataBig.buttonImagesG4 == "Xbox")
		{ 
			gc.sessionDataBig.buttonImagesG4 = "PlayStation";
		}
		else if (gc.sessionDataBig.buttonImagesG4 == "PlayStation")
		{ 
			gc.sessionDataBig.buttonImagesG4 = "Recommended";
		}
		SetButtonImagesG4Text();
	}

	public void PressedDecreaseButtonImagesG4()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		if (gc.sessionDataBig.buttonImagesG4 == "Recommended")
		{
			gc.sessionDataBig.buttonImagesG4 = "PlayStation";
		}
		else if (gc.sessionDataBig.buttonImagesG4 == "PlayStation")
		{ 
			gc.sessionDataBig.buttonImagesG4 = "Xbox";
		}
		else if (gc.sessionDataBig.buttonImagesG4 == "Xbox")
		{ 
			gc.sessionDataBig.buttonImagesG4 = "Recommended";
		}
		SetButtonImagesG4Text();
	}
	#endregion

	#region OMenu

	// ENGLISH
	public void PressedChangeLanguage(string myLanguage)
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");

		// The language is switched before either branch runs, so the main-menu reload and the
		// notice both happen after the change.
		gc.ChangeLanguage(myLanguage);
		// On the title screen the menu is left through QuitToMainMenu with the reason
		// "ChangedLanguage". During play the player gets the next-level notice instead, and only
		// this branch saves settings here.
		if (titleScreen == true)
		{
			gc.loadLevel.QuitToMainMenu("ChangedLanguage");
		}
		else
		{
			notificationType = "TakesEffectNextLevel";
			OpenNotification();
			gc.saveLoad.SaveSettings();
		}
	}

	// FAN TRANSLATIONS
	public void PressedIncreaseFanTranslationsOn()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
		// The toggle is kept apart from the sound, so calling IncreaseFanTranslationsOn directly
		// changes the setting silently.
		IncreaseFanTranslationsOn();
	}
	public void IncreaseFanTranslationsOn()
	{
		if (gc.sessionDataBig.fanTranslationsOn == true)
		{
			gc.sessionDataBig.fanTranslationsOn = false;
		}
		else
		{
			// Translations are fetched only when switching on; switching off just clears the flag.
			gc.sessionDataBig.fanTranslationsOn = true;
			gc.nameDB.GetTranslations();
		}
		// The remaining steps run in a coroutine that first waits one frame.
		StartCoroutine(IncreaseFanTranslationsOn2());
	}
	private IEnumerator IncreaseFanTranslationsOn2()
	{
		yield return null;
		// Marks the change for the next level, then takes the same title-screen or notification
		// path as PressedChangeLanguage.
		gc.sessionDataBig.newLanguageNextLevel = true;
		// SetFanTranslationsOnText starts a second coroutine that yields once more. Its label
		// update, SetupMenuText and the broadcast therefore run a frame after the quit or
		// notification below.
		SetFanTranslationsOnText();
		if (titleScreen == true)
		{
			gc.loadLevel.QuitToMainMenu("ChangedLanguage");
		}
		else
		{
			notificationType = "TakesEffectNextLevel";
			OpenNotification();
			gc.saveLoad.SaveSettings();
		}
	}
	public void SetFanTranslationsOnText()
	{
		StartCoroutine(SetFanTranslationsOnText2());
	}
	/// <summary>
	/// Writes On or Off from fanTranslationsOn, rebuilds menu text, then sends "ChangeLanguage" to
	/// every MonoBehaviour on this GameObject and its children through BroadcastMessage.
	/// </summary>
	public IEnumerator SetFanTranslationsOnText2()
	{
		// myBool is always true, so the check below is just whether fanTranslationsOn is set.
		bool myBool = true;
		yield return null;
		Text myText = settingsLanguagesContent.transform.Find("FanTranslationsOnButton").transform.Find("Text2").GetComponent<Text>();
		if (gc.sessionDataBig.fanTranslationsOn == myBool)
		{
			myText.text = gc.nameDB.GetName("On", "Interface");
		}
		else
		{
			myText.text = gc.nameDB.GetName("Off", "Interface");
		}

		SetupMenuText();

		BroadcastMessage("ChangeLanguage");
	}
	public void PressedFanTranslationsButton()
	{
		// Opens a fixed external page with Application.OpenURL; no setting is changed.
		Application.OpenURL("http://steamcommunity.com/app/512900/discussions/");
	}
#endregion

	#region OTwitchSettingsText
	/// <summary>
	/// Only raises stoppedModifyingTwitchField; this method never resets it.
	/// </summary>
	public void StoppedModifyingTwitchField()
	{
		stoppedModifyingTwitchField = true;
	}
	/// <summary>
	/// Flips twitchOn and refreshes its label; the traits, level-feelings and rewards toggles below
	/// follow the same flip-then-refresh pattern.
	/// </summary>
	public void PressedIncreaseTwitchOn()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
		if (gc.sessionDataBig.twitchOn == true)
		{
			gc.sessionDataBig.twitchOn = false;
		}
		else
		{
			gc.sessionDataBig.twitchOn = true;
		}
		SetTwitchOnText();
	}
	public void SetTwitchOnText()
	{
		// myBool is always true, so the label shows On exactly when twitchOn is set.
		bool myBool = true;
		Text myText = settingsTwitchContent.transform.Find("TwitchOnButton").transform.Find("Text2").GetComponent<Text>();
		if (gc.sessionDataBig.twitchOn == myBool)
		{
			myText.text = gc.nameDB.GetName("On", "Interface");
		}
		else
		{
			myText.text = gc.nameDB.GetName("Off", "Interface");
		}
	}
	public void PressedTwitchOAuthButton()
	{
		// Opens a fixed external page with Application.OpenURL; nothing is read back into the
		// settings here.
		Application.OpenURL("http://twitchapps.com/tmi");
	}

	public void PressedIncreaseTwitchVoteDuration()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		// Steps of 10 with no wrap: below 180 it adds 10, so 170 → 180, and 180 stays 180. A value
		// off the 10 grid, such as 175, would still step to 185.
		if (gc.sessionDataBig.twitchVoteDuration < 180)
		{
			gc.sessionDataBig.twitchVoteDuration = gc.sessionDataBig.twitchVoteDuration + 10;
		}
		SetTwitchVoteDurationText();
	}

	public void PressedDecreaseTwitchVoteDuration()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");

		// The lowest value this reaches is 10: 20 → 10, and 10 stays 10, so pressing decrease
		// never takes the duration to zero.
		if (gc.sessionDataBig.twitchVoteDuration > 10)
		{ 
			gc.sessionDataBig.twitchVoteDuration = gc.sessionDataBig.twitchVoteDuration - 10;
		}
		SetTwitchVoteDurationText();
	}

	public void SetTwitchVoteDurationText()
	{
		Text myText = settingsTwitchContent.transform.Find("TwitchVoteDurationButton").transform.Find("Text2").GetComponent<Text>();
		// Concatenating with string.Empty turns the number into plain digits, for example 60 →
		// "60", with no nameDB lookup.
		myText.text = string.Empty + gc.sessionDataBig.twitchVoteDuration;
	}

	/// <summary>
	/// Same flip-and-refresh as PressedIncreaseTwitchOn, for twitchTraits and the
	/// "TwitchTraitsButton" label.
	/// </summary>
	public void PressedIncreaseTwitchTraits()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
		if (gc.sessionDataBig.twitchTraits == true)
		{
			gc.sessionDataBig.twitchTraits = false;
		}
		else
		{
			gc.sessionDataBig.twitchTraits = true;
		}
		SetTwitchTraitsText();
	}
	public void SetTwitchTraitsText()
	{
		bool myBool = true;
		Text myText = settingsTwitchContent.transform.Find("TwitchTraitsButton").transform.Find("Text2").GetComponent<Text>();
		if (gc.sessionDataBig.twitchTraits == myBool)
		{
			myText.text = gc.nameDB.GetName("On", "Interface");
		}
		else
		{
			myText.text = gc.nameDB.GetName("Off", "Interface");
		}
	}

	/// <summary>
	/// Same flip-and-refresh, for twitchLevelFeelings.
	/// </summary>
	public void PressedIncreaseTwitchLevelFeelings()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
		if (gc.sessionDataBig.twitchLevelFeelings == true)
		{
			gc.sessionDataBig.twitchLevelFeelings = false;
		}
		else
		{
			gc.sessionDataBig.twitchLevelFeelings = true;
		}
		SetTwitchLevelFeelingsText();
	}
	public void SetTwitchLevelFeelingsText()
	{
		bool myBool = true;
		Text myText = settingsTwitchContent.transform.Find("TwitchLevelFeelingsButton").transform.Find("Text2").GetComponent<Text>();
		if (gc.sessionDataBig.twitchLevelFeelings == myBool)
		{
			myText.text = gc.nameDB.GetName("On", "Interface");
		}
		else
		{
			myText.text = gc.nameDB.GetName("Off", "Interface");
		}
	}

	/// <summary>
	/// Same flip-and-refresh, for twitchRewards.
	/// </summary>
	public void PressedIncreaseTwitchRewards()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
		if (gc.sessionDataBig.twitchRewards == true)
		{
			gc.sessionDataBig.twitchRewards = false;
		}
		else
		{
			gc.sessionDataBig.twitchRewards = true;
		}
		SetTwitchRewardsText();
	}
	public void SetTwitchRewardsText()
	{
		bool myBool = true;
		Text myText = settingsTwitchContent.transform.Find("TwitchRewardsButton").transform.Find("Text2").GetComponent<Text>();
		if (gc.sessionDataBig.twitchRewards == myBool)
		{
			myText.text = gc.nameDB.GetName("On", "Interface");
		}
		else
		{
			myText.text = gc.nameDB.GetName("Off", "Interface");
		}
	}
	#endregion

	#region Instructions
	public void MousedOverInstructionText(string type)
	{
		// Unity's bool test on instructionText is false both for null and for a destroyed object.
		// Only then is the character-creation panel tried.
		if (instructionText)
		{
			// The key is the type plus "_Instr", so type "X" looks up "X_Instr". Any result
			// containing "E_" is blanked rather than shown.
			instructionText.text = gc.nameDB.GetName(type + "_Instr", "Interface");
			if (instructionText.text.Contains("E_") == true)
			{
				instructionText.text = string.Empty;
			}
		}
		else if (gc.mainGUI.openedCharacterCreation == true && gc.mainGUI.characterCreationScript.selectedSpace == "Attributes")
		{
			// When no instruction text exists, hovering on the attributes page of character
			// creation fills the title from the type key and the body from type + "_D". A
			// "MenuSelector" hover leaves both as they were.
			if (type != "MenuSelector")
			{
				gc.mainGUI.characterCreationScript.detailsTitleAttributes.text = gc.nameDB.GetName(type, "Interface");
				gc.mainGUI.characterCreationScript.detailsTextAttributes.text = gc.nameDB.GetName(type + "_D", "Interface");
			}
		}
	}
	public void MousedOffInstructionText()
	{
		if (instructionText != null)
		{
			// The text is cleared first, so it stays empty with the keyboard controller or when
			// nothing is selected.
			instructionText.text = string.Empty;
			if (instructionText && curSelected)
			{
				// For any other controller, the instruction for the current selection returns,
				// keyed by its GameObject name plus "_Instr", with the same "E_" blanking.
				if (gc.playerAgent.controllerType != "Keyboard")
				{
					instructionText.text = gc.nameDB.GetName(curSelected.name + "_Instr", "Interface");
				}
				if (instructionText.text.Contains("E_") == true)
				{
					instructionText.text = string.Empty;
				}
			}
		}
	}

	#endregion

	#region Controls

	//////////////////////////////////////////
	////////////// CONTROLS //////////////////
	//////////////////////////////////////////


	public void PressedChangeKey(string keyName)
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		// Attack and UseHealth are locked while player 1 is on "Gamepad": a notice opens and the
		// method returns before changingKey or the blocker changes. This check reads
		// gc.sessionDataBig.player1Controller, while the prompt below reads the player1Controller
		// field.
		if (keyName == "Attack" || keyName == "UseHealth")
		{
			if (gc.sessionDataBig.player1Controller == "Gamepad")
			{
				notificationType = "CantChangeControlsSpecific";
				OpenNotification();
				return;
			}
		}

		// Player 2 bindings use the action name with "2" appended, for example "UseHealth" →
		// "UseHealth2"; player 1 passes the bare name.
		string joystringV = string.Empty;
		if (playerNum == 2)
		{
			joystringV = "2";
		}
			

		// changingKey and the active screenBlocker mark a rebind in progress; this method never
		// turns them off again.
		changingKey = true;
		screenBlocker.SetActive(true);

		// Player 1 on the keyboard gets "ChangeKey". Player 2 with the keyboard, and player 1 on
		// any other controller, get "ChangeButton1", and player 2 otherwise gets "ChangeButton2".
		// Any other playerNum keeps the blocker's previous text.
		if (playerNum == 1 && player1Controller == "Keyboard")
		{ 
			screenBlocker.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("ChangeKey", "Interface");
		}
		else if (playerNum == 2 && player1Controller == "Keyboard")
		{ 
			screenBlocker.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("ChangeButton1", "Interface");
		}
		else if (playerNum == 1)
		{ 
			screenBlocker.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("ChangeButton1", "Interface");
		}
		else if (playerNum == 2)
		{ 
			screenBlocker.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("ChangeButton2", "Interface");
		}
		// cInput takes over the rebind from here; when it raises OnKeyChanged, SetControlText runs
		// through the subscription made in OnEnable.
		cInput.ChangeKey(keyName + joystringV);
	}

	private void OnEnable()
	{
		// Adding the handler on enable and removing it on disable keeps exactly one subscription
		// while the menu is active. Without the removal, each re-enable would add another copy and
		// events would still reach a disabled menu.
		cInput.OnKeyChanged += SetControlText;
	}

	private void OnDisable()
	{
		cInput.OnKeyChanged -= SetControlText;
	}
	/// <summary>
	/// Maps raw key and joystick names to short display labels; a name with no matching case is
	/// returned exactly as given.
	/// </summary>
	public string FixText(string myText)
	{
		switch (myText)
		{
		// Keyboard
		case "Mouse0":
			myText = "Left Mouse";
			break;
		case "Mouse1":
			myText = "Right Mouse";
			break;
		case "Alpha1":
			myText = "1";
			break;
		case "Alpha2":
			myText = "2";
			break;
		case "Alpha3":
			myText = "3";
			break;
		case "Alpha4":
			myText = "4";
			break;
		case "Alpha5":
			myText = "5";
			break;
		case "Alpha6":
			myText = "6";
			break;
		case "Alpha7":
			myText = "7";
			break;
		case "Alpha8":
			myText = "8";
			break;
		case "Alpha9":
			myText = "9";
			break;
		case "Alpha0":
			myText = "0";
			break;
		// These shoulder names sit in the keyboard group, but they map to the same labels as the
		// joystick bumper buttons.
		case "Left Shoulder":
			myText = "LB";
			break;
		case "Right Shoulder":
			myText = "RB";
			break;
		// 360
		case "Joy1 Axis 10+":
			myText = "RT";
			break;
		case "Joy1 Axis 9+":
			myText = "LT";
			break;
		case "Joystick1Button1":
			myText = "B";
			break;
		case "Joystick1Button0":
			myText = "A";
			break;
		case "Joystick1Button2":
			myText = "X";
			break;
		case "Joystick1Button3":
			myText = "Y";
			break;
		case "Joystick1Button6":
			myText = "Back";
			break;
		case "Joystick1Button7":
			myText = "Start";
			break;
		case "Joystick1Button4":
			myText = "LB";
			break;
		case "Joystick1Button5":
			myText = "RB";
			break;
		case "Joystick1Button8":
			myText = "Left Stick";
			break;
		case "Joystick1Button9":
			myText = "Right Stick";
			break;
		case "Joy1 Axis 7+":
			myText = "D-Pad Up";
			break;
		case "Joy1 Axis 7-":
			myText = "D-Pad Down";
			break;
		case "Joy1 Axis 6-":
			myText = "D-Pad Left";
			break;
		case "Joy1 Axis 6+":
			myText = "D-Pad Right";
			break;
		// Joystick 2 entries repeat the joystick 1 entries label for label, so both players see
		// the same names; only the prefix differs.
		case "Joy2 Axis 10+":
			myText = "RT";
			break;
		case "Joy2 Axis 9+":
			myText = "LT";
			break;
		case "Joystick2Button1":
			myText = "B";
			break;
		case "Joystick2Button0":
			myText = "A";
			break;
		case "Joystick2Button2":
			myText = "X";
			break;
		case "Joystick2Button3":
			myText = "Y";
			break;
		case "Joystick2Button6":
			myText = "Back";
			break;
		case "Joystick2Button7":
			myText = "Start";
			break;
		case "Joystick2Button4":
			myText = "LB";
			break;
		case "Joystick2Button5":
			myText = "RB";
			break;
		case "Joystick2Button8":
			myText = "Left Stick";
			break;
		case "Joystick2Button9":
			myText = "Right Stick";
			break;
		case "Joy2 Axis 7+":
			myText = "D-Pad Up";
			break;
		case "Joy2 Axis 7-":
			myText = "D-Pad Down";
			break;
		case "Joy2 Axis 6-":
			myText = "D-Pad Left";
			break;
		case "Joy2 Axis 6+":
			myText = "D-Pad Right";
			break;
		}
		// Returns either the mapped label or the unchanged input.
		return myText;
	}
	#endregion
}
