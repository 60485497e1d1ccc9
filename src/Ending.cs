/*
 * Runs scripted sequences: the end-of-game cinematic, the opening tutorial cinematics, and a
 * per-frame check for the tutorial's first movement step. The tutorial chains as
 * TutorialCinematic1, BlackScreenDialogue, BlackScreenDialogue2 (which ends by playing the
 * animated logo), then LogoFinished, LogoFinished2, FirstDialogue and FirstDialogue2, after which
 * Update watches the player move and hands off to FirstMove and TutorialFirstMove. The ending
 * chains as StartCinematics, EndingCinematic and the credits, and CreditsFinished then finishes
 * the level. Steps share state through tutorialPart, endingState, agent and agentInitialPosition.
 * Every dialogue line is shown by starting the dialogue box's ShowText coroutine and polling its
 * finished flag once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Ending : MonoBehaviour
{
	/// <summary>
	/// Cached in Awake from the static GameController.gameController, so it is set before Start and
	/// every coroutine here runs.
	/// </summary>
	GameController gc;

	/// <summary>
	/// Name of the current tutorial step; this class writes "LogoFinished", "FirstMove" and
	/// "InteractDoor". Update reacts only to "FirstMove", and StartCurrentPart maps "FirstMove" and
	/// "InteractDoor".
	/// </summary>
	public string tutorialPart;

	/// <summary>
	/// Player agent copied by WaitForPlayerAgent; Update returns early while this is still null.
	/// </summary>
	public Agent agent;
	/// <summary>
	/// Set by EndingCinematic; the camera follows it and WalkToPodium turns walkers toward it.
	/// </summary>
	public Agent winnerAgent;
	/// <summary>
	/// Never assigned here, yet both the tutorial and the ending dereference it and use it as the
	/// dialogue speaker.
	/// </summary>
	public Agent tutorialAgent;
	/// <summary>
	/// Last non-player agent named "Bouncer" found by TutorialCinematic1; it receives a hard hat
	/// and a key and is set to hate the player.
	/// </summary>
	public Agent beatUpAgent;
	public Agent shopkeeperAgent;
	public Agent tutorialAgent2;

	public float timeCheck;
	public int tutorialPeopleKilled;
	/// <summary>
	/// Player position recorded at the end of FirstDialogue2. Vector3.zero means not yet recorded,
	/// and Update ignores movement until it is set.
	/// </summary>
	Vector3 agentInitialPosition;

	public bool noTeleport;
	/// <summary>
	/// Ending progress: 0 before the ending, 1 once EndingCinematic starts after loading, 2 when
	/// the credits show, 3 when CreditsFinished runs.
	/// </summary>
	public int endingState;


	void Awake()
    {
		gc = GameController.gameController;
	}

	void Start()
	{
		StartCoroutine(WaitForPlayerAgent());
	}

	/// <summary>
	/// Polls once per frame because gc.playerAgent may still be null when Start runs; after that,
	/// agent stays fixed.
	/// </summary>
	IEnumerator WaitForPlayerAgent()
    {
		while (gc.playerAgent == null)
		{
			yield return null;
		}
		agent = gc.playerAgent;
	}

	/// <summary>
	/// Repoints gc and mainGUI at one of two dialogue boxes. "Small" selects DialogueBox2 and any
	/// other string selects DialogueBox. All three references change together so ShowDialogueBox
	/// and ShowText act on the same box. If the named child is missing, Transform.Find returns null
	/// and GetComponent throws.
	/// </summary>
	public void SetDialogueBox(string boxType)
	{
		if (boxType == "Small")
		{
			gc.dialogueBox = gc.mainGUI.transform.Find("DialogueBox2").GetComponent<DialogueBox>();
			gc.mainGUI.dialogueBox = gc.dialogueBox.gameObject;
			gc.mainGUI.dialogueBoxScript = gc.dialogueBox.GetComponent<DialogueBox>();
		}
		else
		{
			gc.dialogueBox = gc.mainGUI.transform.Find("DialogueBox").GetComponent<DialogueBox>();
			gc.mainGUI.dialogueBox = gc.dialogueBox.gameObject;
			gc.mainGUI.dialogueBoxScript = gc.dialogueBox.GetComponent<DialogueBox>();
		}
	}

	/// <summary>
	/// The coroutine runs on this MonoBehaviour, so disabling or destroying it stops the cinematic
	/// part-way.
	/// </summary>
	public void StartCinematics(Agent myWinnerAgent)
    {
		StartCoroutine(EndingCinematic(myWinnerAgent));
	}

	public IEnumerator EndingCinematic(Agent myWinnerAgent)
	{
		// Waits for loading to finish so the object, item and agent lists it walks are filled.
		while (!gc.loadComplete)
        {
			yield return null;
        }

		winnerAgent = myWinnerAgent;
		endingState = 1;

		// Only a multiplayer host sends the RPC.
		if (gc.multiplayerMode && gc.serverPlayer)
        {
			// After the RPC, each other player's networkVisibilityPlayer is pointed at the winner.
			winnerAgent.objectMult.CallRpcStartEndingCinematic();
			for (int i = 0; i < gc.playerAgentList.Count; i++)
            {
				if (gc.playerAgentList[i] != winnerAgent)
                {
					gc.playerAgentList[i].networkVisibilityPlayer.agent = winnerAgent;
				}
            }
		}

		// Only the server disables hazards and item effects, so the shutdown is applied once by
		// the host and not by every client. A single-player game is its own server.
		if (gc.serverPlayer)
		{
			for (int i = 0; i < gc.objectRealList.Count; i++)
			{
				ObjectReal thisObject = gc.objectRealList[i];
				// Security cams, laser emitters and fire spewers are switched off only if they are
				// intact and still functional. Intact fire hydrants get state 0. The cast assumes
				// any object named "FireHydrant" is a FireHydrant and throws InvalidCastException
				// otherwise.
				if (thisObject.objectName == "SecurityCam" || thisObject.objectName == "LaserEmitter" || thisObject.objectName == "FireSpewer")
				{
					if (!thisObject.destroyed && thisObject.functional)
					{
						thisObject.MakeNonFunctional(null);
					}
				}
				else if (thisObject.objectName == "FireHydrant" && !thisObject.destroyed)
				{
					FireHydrant thisScript = (FireHydrant)thisObject;
					thisScript.Networkstate = 0;
				}
			}
			// Every item gets its state indicator (if any) turned off, its audio stopped, and its
			// sprite's flashing and danger flags cleared.
			for (int i = 0; i < gc.itemList.Count; i++)
            {
				Item thisItem = gc.itemList[i];
				if (thisItem.stateIndicator != null)
                {
					thisItem.stateIndicator.StateIndicatorOff();
				}
				thisItem.StopItemAudio();
				thisItem.objectSprite.flashingRepeatedly = false;
				thisItem.objectSprite.dangerous = false;
            }
		}

		// Ends every interaction a local player has with an agent or object and clears that
		// player's justPressedInteract flag. Remote players' interactions are left alone.
		for (int i = 0; i < gc.agentList.Count; i++)
        {
			if (gc.agentList[i].interactingAgent != null)
            {
				Agent thisAgent = gc.agentList[i].interactingAgent;
				if (thisAgent.localPlayer)
                {
					gc.agentList[i].StopInteraction();
					thisAgent.mainGUI.invInterface.justPressedInteract = false;
				}
            }
        }
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			if (gc.objectRealList[i].interactingAgent != null)
			{
				Agent thisAgent = gc.objectRealList[i].interactingAgent;
				if (thisAgent.localPlayer)
				{
					gc.objectRealList[i].StopInteraction();
					thisAgent.mainGUI.invInterface.justPressedInteract = false;
				}
			}
		}

		// The camera follows the winner, while the cinematic player stays the local playerAgent.
		gc.cameraScript.playerAgent = winnerAgent;

		gc.cinematics.cinematicPlayer = gc.playerAgent;
		gc.cinematics.canSkip = false;
		gc.cinematics.StartCinematic();
		gc.cinematics.currentCinematic = "Ending";
		gc.cinematics.HideInterface();
		// Removes the special ability and both armor entries from each local player's buff
		// display.
		for (int i = 0; i < gc.playerAgentList.Count; i++)
        {
			if (gc.playerAgentList[i].localPlayer)
            {
				gc.playerAgentList[i].inventory.buffDisplay.RemoveSpecialAbility();
				gc.playerAgentList[i].inventory.buffDisplay.RemoveArmor("Armor");
				gc.playerAgentList[i].inventory.buffDisplay.RemoveArmor("ArmorHead");
			}
        }

		// Uses the first object named "Podium". The level must contain one: otherwise thisPodium
		// stays null and reading its cameraFocus below throws.
		Podium thisPodium = null;
		Vector3 podiumPosition = Vector3.zero;
		for (int i = 0; i < gc.objectRealList.Count; i++)
        {
			if (gc.objectRealList[i].objectName == "Podium")
            {
				thisPodium = (Podium)gc.objectRealList[i];
				podiumPosition = thisPodium.tr.position;
				break;
            }
        }

		if (winnerAgent.localPlayer)
		{
			// Places the winner 0.32 units above the podium's y while keeping its own z.
			winnerAgent.tr.position = new Vector3(podiumPosition.x, podiumPosition.y + 0.32f, winnerAgent.tr.position.z);
		}
		gc.cinematics.cameraFocus = thisPodium.cameraFocus;

		yield return null;

		// Gathering box 2 units wide and 1 to 5 units below the podium. For example, a podium at
		// (10, 20) gives x in 9..11 and y in 15..19.
		float maxX = podiumPosition.x + 1f;
		float minX = podiumPosition.x - 1f;
		float maxY = podiumPosition.y - 1f;
		float minY = podiumPosition.y - 5f;

		if (winnerAgent.localPlayer)
			winnerAgent.movement.RotateToPosition(podiumPosition);
		// Because && binds tighter than ||, an agent qualifies if it is a non-winner, alive, not
		// an object agent, and either has an active brain or is a local player. Brain-driven
		// agents must also be within 20 units of the winner; local players come regardless of
		// distance. Each qualifying agent paths to a random point in the box and, once stopped,
		// faces the winner.
		if (gc.serverPlayer)
		{
			for (int i = 0; i < gc.agentList.Count; i++)
			{
				if (gc.agentList[i] != winnerAgent && !gc.agentList[i].dead && !gc.agentList[i].objectAgent)
				{
					if (gc.agentList[i].brain.active || gc.agentList[i].isPlayer != 0 && gc.agentList[i].localPlayer)
					{
						if (Vector2.Distance(gc.agentList[i].tr.position, winnerAgent.tr.position) < 20f || gc.agentList[i].isPlayer != 0 && gc.agentList[i].localPlayer)
						{
							Vector2 thisDestination = new Vector2(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));
							gc.agentList[i].SetFinalDestPosition(thisDestination);
							gc.agentList[i].SetFinalDestObject(null);
							gc.agentList[i].pathing = 1;
							StartCoroutine(WalkToPodium(gc.agentList[i]));
						}
					}
				}
			}
		}
		else
        {
			// A client does not path: it teleports its own player into the box and turns it to
			// face the winner at once.
			if (gc.playerAgent != winnerAgent)
            {
				Vector2 thisDestination = new Vector2(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));
				gc.playerAgent.tr.position = thisDestination;
				gc.playerAgent.movement.RotateToObject(winnerAgent.gameObject);
			}
		}

		// Two ending lines spoken by tutorialAgent, each awaited by polling finished.
		gc.mainGUI.ShowDialogueBox();
		StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("EndingDialog1", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;

		StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("EndingDialog2", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;

		gc.mainGUI.HideDialogueBox();
		// Half a second after the dialogue closes, the credits start and endingState moves to 2.
		yield return new WaitForSeconds(0.5f);
		gc.mainGUI.ShowCreditsList();
		endingState = 2;
	}

	/// <summary>
	/// Waits 0.1 s before checking walking; if walking is false at that moment, the agent turns
	/// immediately.
	/// </summary>
	IEnumerator WalkToPodium(Agent myWalkingAgent)
    {
		yield return new WaitForSeconds(0.1f);
		while (myWalkingAgent.walking)
        {
			yield return null;
        }
		myWalkingAgent.movement.RotateToObject(winnerAgent.gameObject);
    }

	/// <summary>
	/// In multiplayer only the server acts, sending one RPC; clients do nothing more here. Locally,
	/// the level is finished for each local player: one player alone, two in coop, and three or
	/// four in four-player mode depending on threePlayer. Coop is tested first, so if both flags
	/// are set it wins.
	/// </summary>
	public void CreditsFinished()
	{
		endingState = 3;
		if (gc.multiplayerMode)
        {
			if (gc.serverPlayer)
            {
				gc.playerAgent.objectMult.CallRpcFinishLevelAll();
			}
        }
		else
        {
			if (!gc.coopMode && !gc.fourPlayerMode)
            {
				gc.exitPoint.FinishLevel(gc.playerAgent);
			}
			else if (gc.coopMode)
            {
				gc.exitPoint.FinishLevel(gc.playerAgent);
				gc.exitPoint.FinishLevel(gc.playerAgent2);
			}
			else if (gc.fourPlayerMode)
            {
				gc.exitPoint.FinishLevel(gc.playerAgent);
				gc.exitPoint.FinishLevel(gc.playerAgent2);
				gc.exitPoint.FinishLevel(gc.playerAgent3);
				if (!gc.sessionDataBig.threePlayer)
					gc.exitPoint.FinishLevel(gc.playerAgent4);
			}
        }
	}

	#region FirstCinematic
	/// <summary>
	/// Hides the version text and cursor, equips the bouncer and shopkeeper, styles the player and
	/// both tutorial agents, then after 0.5 s starts the black-screen intro. The bouncer and
	/// shopkeeper loops keep the last match. If none is found, the field stays as it was and
	/// AddItem throws if it is null.
	/// </summary>
	public IEnumerator TutorialCinematic1()
	{
		gc.versionText2.gameObject.SetActive(false);
		gc.SetCursorVisible(false);
		gc.hideCursor = true;

		for (int i = 0; i < gc.agentList.Count; i++)
        {
			if (gc.agentList[i].agentName == "Bouncer" && gc.agentList[i].isPlayer == 0)
			{
				beatUpAgent = gc.agentList[i];
			}
        }
		// The hard hat's count comes from initCount, which SetupDetails fills. The key skips
		// SetupDetails and is filled by hand: chunk and sector 0, and contents "ResistanceBase".
		InvItem newItem = new InvItem();
		newItem.invItemName = "HardHat";
		newItem.SetupDetails();
		newItem.invItemCount = newItem.initCount;
		beatUpAgent.inventory.AddItem(newItem);
		InvItem newItem3 = new InvItem();
		newItem3.invItemName = "Key";
		newItem3.invItemCount = 1;
		newItem3.invInterface = gc.mainGUI.invInterface;
		newItem3.specificChunk = 0;
		newItem3.specificSector = 0;
		newItem3.chunks.Add(0);
		newItem3.sectors.Add(0);
		newItem3.contents.Add("ResistanceBase");
		beatUpAgent.inventory.AddItem(newItem3);

		beatUpAgent.relationships.SetRelHate(gc.playerAgent, 5);

		for (int i = 0; i < gc.agentList.Count; i++)
		{
			if (gc.agentList[i].agentName == "Shopkeeper" && gc.agentList[i].isPlayer == 0)
			{
				shopkeeperAgent = gc.agentList[i];
			}
		}

		InvItem newItem4 = new InvItem();
		newItem4.invItemName = "HackingTool";
		newItem4.SetupDetails();
		newItem4.invItemCount = 1;
		shopkeeperAgent.inventory.AddItem(newItem4);

		// The player's hair style and color are picked at random from the "ShortStyles" and
		// "NormalColorsNoGrey" lists and copied into sessionData slot 1 along with skin color.
		// Facial hair is turned off, then MustRefresh and UpdateAnim apply the changes.
		gc.playerAgent.agentHitboxScript.hairType = gc.rnd.RandomSelect("ShortStyles", "HairTypes");
		gc.sessionData.hairType[1] = gc.playerAgent.agentHitboxScript.hairType;
		gc.playerAgent.agentHitboxScript.hairColorName = gc.rnd.RandomSelect("NormalColorsNoGrey", "HairTypes");
		gc.playerAgent.agentHitboxScript.GetColorFromString(gc.playerAgent.agentHitboxScript.hairColorName, "Hair");
		gc.sessionData.hairColorName[1] = gc.playerAgent.agentHitboxScript.hairColorName;
		gc.sessionData.hairColor[1] = gc.playerAgent.agentHitboxScript.hairColor;

		gc.playerAgent.agentHitboxScript.canHaveFacialHair = false;
		gc.playerAgent.agentHitboxScript.facialHair.gameObject.SetActive(false);
		gc.playerAgent.agentHitboxScript.facialHairWB.gameObject.SetActive(false);
		gc.playerAgent.agentHitboxScript.facialHairType = "None";

		gc.sessionData.skinColorName[1] = gc.playerAgent.agentHitboxScript.skinColorName;
		gc.sessionData.skinColor[1] = gc.playerAgent.agentHitboxScript.skinColor;
		gc.playerAgent.agentHitboxScript.MustRefresh();
		gc.playerAgent.agentHitboxScript.UpdateAnim();

		// Fixed look for tutorialAgent. facialHairColor is copied from hairColor only after
		// GetColorFromString has filled hairColor, so this order must be kept.
		tutorialAgent.agentHitboxScript.canHaveFacialHair = true;
		tutorialAgent.agentHitboxScript.facialHair.gameObject.SetActive(true);
		tutorialAgent.agentHitboxScript.facialHairWB.gameObject.SetActive(true);
		tutorialAgent.agentHitboxScript.hairType = "Sidewinder";
		tutorialAgent.agentHitboxScript.facialHairType = "Beard";
		tutorialAgent.agentHitboxScript.hairColorName = "Orange";
		tutorialAgent.agentHitboxScript.facialHairColorName = "Orange";
		tutorialAgent.agentHitboxScript.skinColorName = "PaleSkin";
		tutorialAgent.agentHitboxScript.GetColorFromString("Orange", "Hair");
		tutorialAgent.agentHitboxScript.facialHairColor = tutorialAgent.agentHitboxScript.hairColor;
		tutorialAgent.agentHitboxScript.GetColorFromString("PaleSkin", "Skin");
		tutorialAgent.agentHitboxScript.MustRefresh();
		tutorialAgent.agentHitboxScript.UpdateAnim();

		tutorialAgent2.agentHitboxScript.canHaveFacialHair = true;
		tutorialAgent2.agentHitboxScript.facialHair.gameObject.SetActive(true);
		tutorialAgent2.agentHitboxScript.facialHairWB.gameObject.SetActive(true);
		tutorialAgent2.agentHitboxScript.hairType = "Curtains";
		tutorialAgent2.agentHitboxScript.facialHairType = "MustacheRedneck";
		tutorialAgent2.agentHitboxScript.hairColorName = "Brown";
		tutorialAgent2.agentHitboxScript.facialHairColorName = "Brown";
		tutorialAgent2.agentHitboxScript.skinColorName = "WhiteSkin";
		tutorialAgent2.agentHitboxScript.GetColorFromString("Brown", "Hair");
		tutorialAgent2.agentHitboxScript.facialHairColor = tutorialAgent2.agentHitboxScript.hairColor;
		tutorialAgent2.agentHitboxScript.GetColorFromString("WhiteSkin", "Skin");
		tutorialAgent2.agentHitboxScript.MustRefresh();
		tutorialAgent2.agentHitboxScript.UpdateAnim();

		yield return new WaitForSeconds(0.5f);
		BlackScreenDialogue();
	}
	#endregion

	/// <summary>
	/// Loops until stopped, every 0.1 s turning tutorialAgent to face the player while it is not
	/// walking, not dead and no cinematic is running.
	/// </summary>
	IEnumerator ResistanceLeaderFacePlayer()
	{
		while (true)
		{
			if (tutorialAgent != null && !tutorialAgent.walking && !tutorialAgent.dead && !gc.cinematic)
			{
				tutorialAgent.movement.RotateToObject(gc.playerAgent);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	#region BlackScreenDialogue
	/// <summary>
	/// Starts a non-skippable cinematic named "BlackScreenDialogue" before its coroutine runs.
	/// </summary>
	public void BlackScreenDialogue()
	{
		gc.cinematics.cinematicPlayer = gc.playerAgent;
		gc.cinematics.canSkip = false;
		gc.cinematics.StartCinematic();
		gc.cinematics.currentCinematic = "BlackScreenDialogue";
		gc.cinematics.cinematicPlayer = gc.playerAgent;
		StartCoroutine(BlackScreenDialogue2());
	}

	public IEnumerator BlackScreenDialogue2()
	{
		gc.cinematics.cameraFocus = gc.playerAgent.tr;

		// Two title cards each show for 1.7 s, each followed by a 0.3 s gap, so music begins about
		// 4 s in.
		Text introText = gc.mainGUI.transform.Find("IntroText").GetComponent<Text>();
		introText.gameObject.SetActive(true);
		introText.text = gc.nameDB.GetName("VeltaToPresents", "Interface");
		gc.audioHandler.PlayMust(gc.playerAgent, "Intro_Hit");
		yield return new WaitForSeconds(1.7f);
		introText.text = string.Empty;
		yield return new WaitForSeconds(0.3f);
		introText.text = gc.nameDB.GetName("AGameBy", "Interface");
		introText.text += "\nAlex Morgan";
		gc.audioHandler.PlayMust(gc.playerAgent, "Intro_Hit");
		yield return new WaitForSeconds(1.7f);
		introText.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.3f);

		gc.audioHandler.MusicPlay();
		gc.audioHandler.PlayMust(gc.playerAgent, "Intro_Hit");

		// The cursor is shown only for keyboard control, but hideCursor is cleared for any
		// controller.
		if (gc.playerAgent.controllerType == "Keyboard")
		{
			gc.SetCursorVisible(true);
		}
		gc.hideCursor = false;
		gc.mainGUI.ShowDialogueBox();
		// overrideSorting with sortingOrder 8 lets this canvas draw above canvases with a lower
		// order.
		gc.dialogueBox.GetComponent<Canvas>().overrideSorting = true;
		gc.dialogueBox.GetComponent<Canvas>().sortingOrder = 8;
		gc.dialogueBox.SetupInstructionText();
		// Eleven intro lines, Intro_1 to Intro_11, are shown with no speaker, each awaited before
		// the next.
		StartCoroutine(gc.dialogueBox.ShowText(null, gc.nameDB.GetName("Intro_1", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(null, gc.nameDB.GetName("Intro_2", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(null, gc.nameDB.GetName("Intro_3", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(null, gc.nameDB.GetName("Intro_4", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(null, gc.nameDB.GetName("Intro_5", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(null, gc.nameDB.GetName("Intro_6", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(null, gc.nameDB.GetName("Intro_7", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(null, gc.nameDB.GetName("Intro_8", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(null, gc.nameDB.GetName("Intro_9", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(null, gc.nameDB.GetName("Intro_10", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(null, gc.nameDB.GetName("Intro_11", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;

		gc.mainGUI.HideDialogueBox();
		gc.SetCursorVisible(false);
		gc.hideCursor = true;
		gc.audioHandler.PlayMust(gc.playerAgent, "Intro_Whoosh");
		yield return new WaitForSeconds(1.1f);
		// In debug mode the tutorial track is not assigned, so MusicPlay plays whatever clip is
		// already set.
		if (!gc.debugMode)
		{
			gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Track_A_Tutorial_Start"];
		}
		gc.audioHandler.MusicPlay();
		gc.audioHandler.PlayMust(gc.playerAgent, "Intro_Hit");
		gc.mainGUI.transform.Find("AnimatedLogo").gameObject.SetActive(true);
		// Playing from normalized time 0 restarts the logo animation from its first frame.
		gc.mainGUI.transform.Find("AnimatedLogo").GetComponent<Animator>().Play("AnimatedLogo",0,0);
	}
	#endregion

	#region FirstBigDialogue
	/// <summary>
	/// Hides the logo and continues the tutorial after a 0.5 s pause.
	/// </summary>
	public void LogoFinished()
	{
		gc.mainGUI.transform.Find("AnimatedLogo").gameObject.SetActive(false);
		StartCoroutine(LogoFinished2());
	}

	IEnumerator LogoFinished2()
	{
		yield return new WaitForSeconds(0.5f);
		tutorialPart = "LogoFinished";
		gc.cinematics.HideInterface();
		gc.playerAgent.statusEffects.Disappear();
		yield return new WaitForSeconds(0.2f);
		gc.versionText2.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.3f);
		FirstDialogue();
	}

	/// <summary>
	/// tutorialPart becomes "FirstMove" right away, but Update acts only once agentInitialPosition
	/// is non-zero, which happens at the end of FirstDialogue2.
	/// </summary>
	public void FirstDialogue()
	{
		gc.cinematics.currentCinematic = "FirstDialogue";
		gc.cinematics.cinematicPlayer = gc.playerAgent;
		gc.cinematics.canSkip = false;
		gc.cinematics.StartCinematic();
		StartCoroutine(FirstDialogue2());
		tutorialPart = "FirstMove";
	}

	/// <summary>
	/// Makes the player reappear with a spawn effect, then walks tutorialAgent (made
	/// non-interactable) to (56.4, 37.5) and the player to (56.4, 36.2), 1.3 units below it.
	/// </summary>
	public IEnumerator FirstDialogue2()
	{
		yield return new WaitForSeconds(1f);

		gc.playerAgent.SpawnParticleEffect("Spawn", gc.playerAgent.tr.position);
		gc.audioHandler.Play(gc.playerAgent, "SpawnOnClients");
		gc.playerAgent.statusEffects.Reappear();

		yield return new WaitForSeconds(1f);

		tutorialAgent.Networkinteractable = false;
		tutorialAgent.SetFinalDestPosition(new Vector2(56.4f, 37.5f));
		tutorialAgent.SetFinalDestObject(null);
		tutorialAgent.pathing = 1;

		gc.playerAgent.pathfindingAI.DoMustChangeDirection();
		gc.playerAgent.SetFinalDestPosition(new Vector2(56.4f, 36.2f));
		gc.playerAgent.SetFinalDestObject(null);
		gc.playerAgent.pathing = 1;

		yield return new WaitForSeconds(0.5f);
		// A separate coroutine turns the player when it stops, while this one waits for
		// tutorialAgent.
		StartCoroutine(FirstDialogue2AgentWalkAfter());

		while (tutorialAgent.walking)
			yield return null;
		tutorialAgent.movement.RotateToObject(gc.playerAgent.gameObject);

		yield return new WaitForSeconds(0.5f);

		gc.cinematics.cameraFocus = tutorialAgent.tr;
		tutorialAgent.movement.RotateToObject(gc.playerAgent.gameObject);
		gc.playerAgent.movement.RotateToObject(tutorialAgent.gameObject);

		if (gc.playerAgent.controllerType == "Keyboard")
		{
			gc.SetCursorVisible(true);
		}
		gc.hideCursor = false;
		gc.mainGUI.ShowDialogueBox();
		StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_FirstDialogue_1", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_FirstDialogue_2", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_FirstDialogue_3", "Dialogue")));
		while (!gc.dialogueBox.finished)
			yield return null;
		// The cinematic ends before the small-box instructions appear, so the player regains
		// movement while they are shown.
		gc.mainGUI.HideDialogueBox();
		gc.cinematics.EndCinematic();
		tutorialAgent.StopInteraction();
		yield return new WaitForSeconds(0.5f);

		SetDialogueBox("Small");
		gc.mainGUI.ShowDialogueBox();
		if (gc.playerAgent.controllerType == "Keyboard")
		{
			// Keyboard text includes the up, down, left and right key labels from cinematics;
			// controller text leaves them out.
			StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_MoveAroundK_1", "Dialogue") + " " + gc.cinematics.upText + ", " + gc.cinematics.downText + ", " + gc.cinematics.leftText + ", " + gc.cinematics.rightText + " ! " + gc.nameDB.GetName("Tut_MoveAround_2", "Dialogue")));
		}
		else
		{
			StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_MoveAroundJ_1", "Dialogue") + "  " + gc.nameDB.GetName("Tut_MoveAround_2", "Dialogue")));
		}

		// Start point for Update's distance check; setting it arms the FirstMove trigger.
		agentInitialPosition = gc.playerAgent.tr.position;
	}

	IEnumerator FirstDialogue2AgentWalkAfter()
    {
		while (gc.playerAgent.walking)
        {
			yield return null;
        }
		gc.playerAgent.movement.RotateToObject(tutorialAgent.gameObject);
    }

	/// <summary>
	/// Update calls this every frame while the player is far enough away. TutorialFirstMove changes
	/// tutorialPart before its first yield, so later frames no longer match and it starts only
	/// once.
	/// </summary>
	public void FirstMove()
	{
		if (tutorialPart == "FirstMove")
		{
			StartCoroutine(TutorialFirstMove());
		}
	}

	public IEnumerator TutorialFirstMove()
	{
		tutorialPart = "InteractDoor";
		yield return null;

		gc.mainGUI.ShowDialogueBox();
		if (gc.playerAgent.controllerType == "Keyboard")
		{
			StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_InteractDoor", "Dialogue") + " " + gc.cinematics.interactText));
		}
		else
		{
			StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_InteractDoor", "Dialogue") + " " + gc.cinematics.interactText));
		}
		tutorialPart = "InteractDoor";
	}

	/// <summary>
	/// "FirstMove" replays the whole TutorialCinematic1 and "InteractDoor" replays
	/// TutorialFirstMove. Any other value does nothing.
	/// </summary>
	public void StartCurrentPart()
    {
		switch (tutorialPart)
		{
			case "FirstMove":
				StartCoroutine(TutorialCinematic1());
				break;
			case "InteractDoor":
				StartCoroutine(TutorialFirstMove());
				break;
		}
	}
	#endregion

	/// <summary>
	/// Only in a "Tutorial" level during "FirstMove". Moving more than 2.56 units from the recorded
	/// start counts: from (56.4, 36.2) to (56.4, 38.8) is 2.6, which triggers. A recorded start of
	/// exactly zero would never trigger.
	/// </summary>
	void Update()
	{
		if (agent == null)
		{
			return;
		}
		if (gc.levelType == "Tutorial")
		{
			switch (tutorialPart)
			{
				case "FirstMove":

					if (Vector2.Distance(agent.tr.position, agentInitialPosition) > 2.56f && agentInitialPosition != Vector3.zero)
					{
						FirstMove();
					}
					break;
			}
		}
	}
}
