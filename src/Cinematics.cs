using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

/// <summary>
/// Runs cinematics: StartCinematic puts the game in cinematic mode (GameController.cinematic; the
/// camera follows cameraFocus, brains and the players' gameplay buttons pause), HideInterface and
/// ShowInterface hide and restore the players' HUD, and EndCinematic returns to play. The tutorial
/// and ending drive their own cinematics through these; the home base talks after the tutorial are
/// run here. It also keeps the control names the tutorial prompts quote (upText, interactText ...)
/// written for the first player's current controller.
/// </summary>
public class Cinematics : MonoBehaviour
{
	private GameController gc;

	public Transform cameraFocus;
	public bool canSkip;
	public int cinematicPart;
	public Agent cinematicPlayer;
	public string currentCinematic = string.Empty;
	public bool interfaceHidden;

	public bool didDoctorAfterTutorial;
	public bool playedResistanceLeaderIntro;
	public bool wentInBathroom;

	// Control names for the tutorial prompts.
	public string upText;
	public string downText;
	public string leftText;
	public string rightText;
	public string interactText;
	public string attackText;
	public string inventoryText;
	public string questSheetText;
	public string characterSheetText;
	public string extraInfoText;
	public string useHealthText;
	public string specialAbilityText;
	public string cycleWeapon1Text;
	public string cycleWeapon2Text;
	public string quickTeleportText;

	// Lines of the home base talks, read from the "Dialogue" table as prefix + "_" + line number.
	public int resistanceLeaderIntroLines = 3;
	public int doctorAfterTutorialLines = 2;
	public int aboutMeSoldierLines = 3;

	private string controlTextsFor;
	private Coroutine talkCoroutine;
	private Agent talkAgent;

	private void Awake()
	{
		gc = GameController.gameController;
	}

	public void StartCinematic()
	{
		gc.cinematic = true;
		cinematicPart = 0;
		if (cinematicPlayer == null)
		{
			cinematicPlayer = gc.playerAgent;
		}
		// The camera starts on the cinematic's player until the cinematic points it elsewhere.
		if (cinematicPlayer != null)
		{
			cameraFocus = cinematicPlayer.tr;
		}
		SetGameplayButtons(1);
		if (gc.mainGUI != null && gc.mainGUI.skipCutscene != null)
		{
			gc.mainGUI.skipCutscene.SetActive(false);
		}
	}

	public void EndCinematic()
	{
		gc.cinematic = false;
		SetGameplayButtons(0);
		// Players the cinematic walked somewhere (pathing on, with no goal to end it) walk by their
		// own controls again.
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			gc.playerAgentList[i].pathing = AgentPathing.off;
		}
		if (gc.mainGUI != null && gc.mainGUI.skipCutscene != null)
		{
			gc.mainGUI.skipCutscene.SetActive(false);
		}
		if (interfaceHidden)
		{
			ShowInterface();
		}
		canSkip = false;
		talkCoroutine = null;
		talkAgent = null;
	}

	private void SetGameplayButtons(int status)
	{
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent player = gc.playerAgentList[i];
			if (player.localPlayer && player.isPlayer > 0)
			{
				gc.playerControl.SetCantPressGameplayButtons("Cinematics", status, player.isPlayer - 1);
			}
		}
	}

	/// <summary>
	/// Closes any open panel and hides the toolbars and the HUD of every local player.
	/// </summary>
	public void HideInterface()
	{
		interfaceHidden = true;
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent player = gc.playerAgentList[i];
			if (player.localPlayer && player.mainGUI != null)
			{
				player.mainGUI.HideEverything();
				player.worldSpaceGUI.HideEverything();
				player.mainGUI.toolbar.SetActive(false);
			}
		}
		SetHUDActive(false);
		gc.mainGUI.HideExtraInfoAndMinimap();
	}

	public void ShowInterface()
	{
		interfaceHidden = false;
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent player = gc.playerAgentList[i];
			if (player.localPlayer && player.mainGUI != null)
			{
				player.mainGUI.toolbar.SetActive(true);
			}
		}
		SetHUDActive(true);
	}

	private void SetHUDActive(bool active)
	{
		NonClickableGUI[] huds = { gc.nonClickableGUI, gc.nonClickableGUI2, gc.nonClickableGUI3, gc.nonClickableGUI4 };
		foreach (NonClickableGUI hud in huds)
		{
			// The HUDs of the players in the game (those of the modes not played stay off).
			if (hud != null && hud.agent != null)
			{
				if (active)
				{
					hud.ShowGUI();
				}
				else
				{
					hud.HideGUI();
				}
			}
		}
	}

	/// <summary>
	/// Called by Updater every frame: keeps the control names current and lets a skippable
	/// cinematic be skipped.
	/// </summary>
	public void CinematicsUpdate()
	{
		if (gc.playerAgent != null && gc.playerControl != null && gc.playerControl.rewiredPlayer != null && gc.menuGUI != null && controlTextsFor != gc.playerAgent.controllerType)
		{
			SetupControlTexts();
		}
		if (!gc.cinematic)
		{
			return;
		}
		bool skippable = canSkip && talkCoroutine != null;
		if (gc.mainGUI.skipCutscene != null && gc.mainGUI.skipCutscene.activeSelf != skippable)
		{
			gc.mainGUI.skipCutscene.SetActive(skippable);
		}
		if (skippable && cinematicPlayer != null && gc.playerControl.pressButtonDown("UICancel", cinematicPlayer))
		{
			SkipCinematic();
		}
	}

	private void SkipCinematic()
	{
		StopCoroutine(talkCoroutine);
		Agent speaker = talkAgent;
		gc.mainGUI.HideDialogueBox();
		EndCinematic();
		if (speaker != null)
		{
			speaker.StopInteraction();
		}
	}

	/// <summary>
	/// Writes the control names for the first player's controller: key names from the keyboard
	/// map, button names from the gamepad map.
	/// </summary>
	public void SetupControlTexts()
	{
		Agent player = gc.playerAgent;
		controlTextsFor = player.controllerType;
		ControllerMap map = null;
		string suffix;
		try
		{
			if (player.controllerType == "Keyboard")
			{
				map = gc.playerControl.rewiredPlayer[0].controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, "Keyboard");
			}
			else
			{
				int playerNum = player.isPlayer - 1;
				map = gc.playerControl.rewiredPlayer[playerNum].controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, gc.sessionDataBig.joystickAssignments[playerNum], "Gamepad");
			}
		}
		catch
		{
			Debug.LogError("Failed to load buttons");
		}
		suffix = player.controllerType == "Keyboard" ? "K" : "J";
		upText = ActionName(map, "MoveUp" + suffix);
		downText = ActionName(map, "MoveDown" + suffix);
		leftText = ActionName(map, "MoveLeft" + suffix);
		rightText = ActionName(map, "MoveRight" + suffix);
		interactText = ActionName(map, "Interact" + suffix);
		attackText = ActionName(map, "Attack" + suffix);
		inventoryText = ActionName(map, "Inventory" + suffix);
		questSheetText = ActionName(map, "Quests" + suffix);
		characterSheetText = ActionName(map, "Stats" + suffix);
		useHealthText = ActionName(map, "UseHealth" + suffix);
		specialAbilityText = ActionName(map, "SpecialAbility" + suffix);
		cycleWeapon1Text = ActionName(map, "SelectPrev" + suffix);
		cycleWeapon2Text = ActionName(map, "SelectNext" + suffix);
		extraInfoText = ActionName(map, "ExtraInfo");
		quickTeleportText = ActionName(map, "TeleportToObjective");
	}

	private string ActionName(ControllerMap map, string actionName)
	{
		if (map == null)
		{
			return string.Empty;
		}
		ActionElementMap element = map.GetFirstButtonMapWithAction(actionName);
		if (element == null)
		{
			element = map.GetFirstElementMapWithAction(actionName);
		}
		if (element == null)
		{
			return string.Empty;
		}
		return gc.menuGUI.FixText(element.elementIdentifierName);
	}

	/// <summary>
	/// The resistance leader's welcome when the player first comes through the home base door after
	/// the tutorial.
	/// </summary>
	public void ResistanceLeaderIntro()
	{
		playedResistanceLeaderIntro = true;
		Agent leader = NearestAgent("ResistanceLeader");
		if (leader == null)
		{
			return;
		}
		StartTalk("ResistanceLeaderIntro", leader, "ResistanceLeaderIntro", resistanceLeaderIntroLines);
	}

	/// <summary>
	/// The doctor's talk on the first visit after the tutorial sent the player to see them.
	/// </summary>
	public void DoctorAfterTutorial(Agent doctor)
	{
		didDoctorAfterTutorial = true;
		StartTalk("DoctorAfterTutorial", doctor, "DoctorAfterTutorial", doctorAfterTutorialLines);
	}

	/// <summary>
	/// The soldier's answer to the "About Me" button.
	/// </summary>
	public void AboutMeSoldier()
	{
		Agent soldier = null;
		if (gc.playerAgent.interactionHelper.interactionAgent != null && gc.playerAgent.interactionHelper.interactionAgent.agentName == "Soldier")
		{
			soldier = gc.playerAgent.interactionHelper.interactionAgent;
		}
		else
		{
			soldier = NearestAgent("Soldier");
		}
		if (soldier == null)
		{
			return;
		}
		StartTalk("AboutMeSoldier", soldier, "AboutMeSoldier", aboutMeSoldierLines);
	}

	private Agent NearestAgent(string agentName)
	{
		Agent nearest = null;
		float nearestDistance = float.MaxValue;
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent other = gc.agentList[i];
			if (other.agentName == agentName && !other.dead)
			{
				float distance = Vector2.Distance(other.tr.position, gc.playerAgent.tr.position);
				if (distance < nearestDistance)
				{
					nearestDistance = distance;
					nearest = other;
				}
			}
		}
		return nearest;
	}

	private void StartTalk(string cinematicName, Agent speaker, string linePrefix, int lines)
	{
		if (gc.cinematic || gc.mainGUI.dialogueBoxScript == null)
		{
			return;
		}
		cinematicPlayer = gc.playerAgent;
		canSkip = true;
		StartCinematic();
		currentCinematic = cinematicName;
		HideInterface();
		talkAgent = speaker;
		talkCoroutine = StartCoroutine(Talk(speaker, linePrefix, lines));
	}

	/// <summary>
	/// The camera turns to the speaker, the two face each other and the lines are read one by one
	/// in the large dialogue box.
	/// </summary>
	private IEnumerator Talk(Agent speaker, string linePrefix, int lines)
	{
		cameraFocus = speaker.tr;
		speaker.movement.RotateToObject(cinematicPlayer.gameObject);
		cinematicPlayer.movement.RotateToObject(speaker.gameObject);
		yield return new WaitForSeconds(0.2f);
		gc.mainGUI.ShowDialogueBox();
		DialogueBox dialogueBox = gc.mainGUI.dialogueBoxScript;
		for (int i = 1; i <= lines; i++)
		{
			cinematicPart = i;
			StartCoroutine(dialogueBox.ShowText(speaker, gc.nameDB.GetName(linePrefix + "_" + i, "Dialogue")));
			while (!dialogueBox.finished)
			{
				yield return null;
			}
		}
		gc.mainGUI.HideDialogueBox();
		EndCinematic();
		speaker.StopInteraction();
	}
}
