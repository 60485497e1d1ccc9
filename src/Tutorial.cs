/*
 * Runs a scripted tutorial level as a state machine keyed by the string in tutorialPart. Gameplay
 * code calls the public hooks (FirstMove, InteractedDoor, KillAgent, OpenedInterface and the
 * rest), and Update polls the player's position and inventory. Most hooks act only when
 * tutorialPart names the step they complete; they then start a coroutine that moves tutorialPart
 * to the next step and shows that step's prompt through gc.dialogueBox. The longer scenes (intro,
 * combustion, shopkeeper, bouncer, exit) run as unskippable cinematics through gc.cinematics and
 * chain into the next step when their dialogue ends. Side-event coroutines save tutorialPart,
 * wait, and repeat the current prompt through StartCurrentPart only if the step has not changed in
 * the meantime, while one-shot booleans stop items and cinematics from being given twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Cached from GameController.gameController in Start. Nearly every method dereferences it, so
    /// none of them may run before Start has run.
    /// </summary>
    private GameController gc;
    /// <summary>
    /// Name of the step the player must complete next. Hooks, the Update switch and the
    /// StartCurrentPart switch all compare it to string literals, so renaming a step means changing
    /// every one of those literals together.
    /// </summary>
    public string tutorialPart;
    /// <summary>
    /// Player agent, copied from gc.playerAgent by WaitForPlayerAgent. Update returns at once while
    /// it is null, and SpawnTutorialItem and the laser checks position things relative to it.
    /// </summary>
    public Agent agent;
    /// <summary>
    /// Speaker for all tutorial dialogue and the agent sent walking between steps. StartCinematics
    /// chooses it from the ResistanceLeader agents, and CombustionCinematic2 replaces it with
    /// tutorialAgent2 partway through.
    /// </summary>
    public Agent tutorialAgent;
    /// <summary>
    /// The non-player Bouncer, found in TutorialCinematic1. If there are several, the last one in
    /// gc.agentList is used.
    /// </summary>
    public Agent beatUpAgent;
    /// <summary>
    /// The non-player Shopkeeper, found in TutorialCinematic1 in the same way as the Bouncer. It is
    /// given the HackingTool that the PurchaseItem step checks for.
    /// </summary>
    public Agent shopkeeperAgent;
    /// <summary>
    /// Second ResistanceLeader. After the combustion scene, tutorialAgent is set to this agent.
    /// </summary>
    public Agent tutorialAgent2;
    /// <summary>
    /// Player position recorded when the move prompt appears. While it is still the default zero
    /// vector, Update's FirstMove check never fires.
    /// </summary>
    Vector3 agentInitialPosition;
    public float timeCheck;
    /// <summary>
    /// Reset to 0 in Start. It is read only by ExitTutorialCinematic2, which has one extra line for
    /// each count from 1 to 4.
    /// </summary>
    public int tutorialPeopleKilled;
    public bool noTeleport;
    /// <summary>
    /// Set when a door is destroyed during InteractDoor or RetrieveFromChest. It makes
    /// TutorialInteractDoor use the B wording of the retrieve-item prompt.
    /// </summary>
    private bool firstDoorDestroyed;
    /// <summary>
    /// After this is set, OpenedDoor skips the combustion scene and goes straight to
    /// TutorialOpenDoor. KilledShopkeeperCinematic2 also sets it.
    /// </summary>
    private bool didCombustionCinematic;
    /// <summary>
    /// Stops TutorialOpenDoor from spawning the 50 money again when StartCurrentPart repeats the
    /// PurchaseItem prompt.
    /// </summary>
    private bool spawnedMoney;
    /// <summary>
    /// Chooses the B wording of the purchase prompt. It is set as soon as the shopkeeper dies.
    /// </summary>
    private bool killedShopkeeper;
    private bool warnedAboutBreaking;
    /// <summary>
    /// Once-only guard for the quest-sheet prompt in TutorialTargetSomething. StartCurrentPart and
    /// TutorialBlewUpTV clear it so the prompt can be shown again.
    /// </summary>
    private bool showedOpenQuestSheetDialogue;
    /// <summary>
    /// Once-only guard for the object-info prompt in TutorialOpenQuestSheet. It is cleared by
    /// StartCurrentPart's OpenObjectInfo case.
    /// </summary>
    private bool showedOpenObjectInfoDialogue;
    /// <summary>
    /// Makes sure TutorialOpenObjectInfo hands out the first WallBypasser only once. Extra ones
    /// come from TutorialOutOfWallBypassers.
    /// </summary>
    private bool spawnedWallBypasserInitial;
    /// <summary>
    /// Set at the end of the bouncer cinematic. After that, OpenedRedDoor goes straight to the
    /// melee prompt.
    /// </summary>
    private bool didMeetBeatUpAgent;
    private bool gaveBaseballBat;
    private bool gaveTranquilizerGun;
    /// <summary>
    /// Set when LoseHealth fires during CompleteMission or ExitTutorial. It chooses the laughing 1A
    /// opening line of the exit cinematic.
    /// </summary>
    private bool lostHealthGenerator;
    /// <summary>
    /// Guards the single burger spawn. The exit cinematic also reads it to decide whether to set
    /// sessionDataBig.tutorialSeeDoctor and show the extra line.
    /// </summary>
    private bool spawnedBaconCheeseburger;
    /// <summary>
    /// Makes QuickHealth run its coroutine only on the first call, whatever the current step is.
    /// </summary>
    private bool didQuickHealth;
    /// <summary>
    /// Lets TutorialQuickHealth show its prompt on its first run even if steppedNearLaser is false.
    /// It is cleared after one use.
    /// </summary>
    private bool enteringTutorialQuickHealth;
    private bool spawnedRock;
    /// <summary>
    /// Set by Update once the player holds a Rock during ThrowItemAtTarget. ItemNearLaser stops
    /// moving items back after this.
    /// </summary>
    private bool pickedUpRocks;
    /// <summary>
    /// Makes TutorialDroppedRocks start only once, on the first frame after the player stops
    /// holding rocks.
    /// </summary>
    private bool droppedRocks;
    public bool gaveSpecialAbility;
    /// <summary>
    /// One-use permission flag for TutorialLoseHealth and TutorialQuickHealth: they show their
    /// prompt only if it is true, then clear it. LoseHealth, QuickHealth and StartCurrentPart set
    /// it before starting those coroutines.
    /// </summary>
    private bool steppedNearLaser;
    /// <summary>
    /// Makes SteppedNearLaser start its warning dialogue only on the first crossing. The teleport
    /// back still happens on every crossing.
    /// </summary>
    private bool steppedNearLaserAlready;
    /// <summary>
    /// Together with the two flags after it, limits each ResistanceLeader reaction line to a single
    /// showing.
    /// </summary>
    private bool tranquilizedResistanceLeaderAlready;
    private bool rockedResistanceLeaderAlready;
    private bool bananaPeeledResistanceLeaderAlready;
    /// <summary>
    /// Makes TutorialOpenCharacterSheet spawn the Key only once.
    /// </summary>
    private bool gaveKey;
    /// <summary>
    /// Set at the end of ExitTutorialCinematic2. After that, CompleteMission shows the exit prompt
    /// instead of playing the cinematic again.
    /// </summary>
    private bool didExitTutorialCinematic;

    /// <summary>
    /// Sets the step to "Move". Neither the Update switch nor the StartCurrentPart switch has a
    /// case for it, so nothing is polled until FirstDialogue sets "FirstMove". The player agent may
    /// not exist yet, so it is picked up by a coroutine rather than read directly.
    /// </summary>
    private void Start()
    {
        gc = GameController.gameController;
        tutorialPart = "Move";
        tutorialPeopleKilled = 0;
        StartCoroutine(WaitForPlayerAgent());
    }

    /// <summary>
    /// Yields one frame at a time until gc.playerAgent exists, then stores it in agent. It finishes
    /// after that single assignment.
    /// </summary>
    private IEnumerator WaitForPlayerAgent()
    {
        while (gc.playerAgent == null)
            yield return null;
        agent = gc.playerAgent;
    }

    /// <summary>
    /// Points gc.dialogueBox and both mainGUI dialogue fields at one of two DialogueBox children,
    /// found by name. "Small" selects DialogueBox2; any other string (this code passes "Large")
    /// selects DialogueBox. After a switch, the finished and writingText flags the coroutines wait
    /// on belong to the new box, so switch before calling ShowDialogueBox and ShowText.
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
    /// Starts the tutorial. It scans gc.agentList for ResistanceLeader agents and keeps the one
    /// with the larger x as tutorialAgent and the other as tutorialAgent2. Example: leaders at x 50
    /// then x 55. The first becomes tutorialAgent; then 50 &lt; 55, so the first moves to
    /// tutorialAgent2 and the one at 55 becomes tutorialAgent.
    /// </summary>
    public void StartCinematics()
    {
        gc.cinematics.currentCinematic = "Tutorial";
        for (int i = 0; i < gc.agentList.Count; i++)
        {
            Agent tempAgent = gc.agentList[i];
            if (tempAgent.agentName == "ResistanceLeader")
            {
                if (tutorialAgent != null)
                {
                    if (tutorialAgent.tr.position.x < tempAgent.tr.position.x)
                    {
                        tutorialAgent2 = tutorialAgent;
                        tutorialAgent = tempAgent;
                    }
                    else
                        tutorialAgent2 = tempAgent;
                }
                else
                    tutorialAgent = tempAgent;
            }
        }
        // Started only here, and it loops for the life of this component.
        StartCoroutine(ResistanceLeaderFacePlayer());
        StartCoroutine(TutorialCinematic1());
    }

    /// <summary>
    /// Sets up the NPCs and appearances, then starts the black-screen intro after 0.5 seconds. It
    /// dereferences beatUpAgent, shopkeeperAgent, tutorialAgent and tutorialAgent2 with no null
    /// checks, so the level must contain a non-player Bouncer, a non-player Shopkeeper and two
    /// ResistanceLeaders. StartCurrentPart's FirstMove case also runs this whole routine again.
    /// </summary>
    public IEnumerator TutorialCinematic1()
    {
        // Hides the version text and the cursor for the intro. LogoFinished2 and
        // BlackScreenDialogue2 turn them back on later.
        gc.versionText2.gameObject.SetActive(false);
        gc.SetCursorVisible(false);
        gc.hideCursor = true;
        // sets up the tutorial inventories and relationships
        for (int i = 0; i < gc.agentList.Count; i++)
        {
            if (gc.agentList[i].agentName == "Bouncer" && gc.agentList[i].isPlayer == 0)
                beatUpAgent = gc.agentList[i];
        }
        // SetupDetails must come before the count is read, because the HardHat's count is taken
        // from initCount, which SetupDetails fills.
        InvItem extraItem = new InvItem();
        extraItem.invItemName = "HardHat";
        extraItem.SetupDetails();
        extraItem.invItemCount = extraItem.initCount;
        beatUpAgent.inventory.AddItem(extraItem);
        // This Key is filled in by hand, without SetupDetails. Its chunk, sector and
        // "ResistanceBase" contents match the fields SpawnTutorialItem sets for the Key it spawns,
        // so keep the two in step.
        InvItem extraItem2 = new InvItem();
        extraItem2.invItemName = "Key";
        extraItem2.invItemCount = 1;
        extraItem2.invInterface = gc.mainGUI.invInterface;
        extraItem2.specificChunk = 0;
        extraItem2.specificSector = 0;
        extraItem2.chunks.Add(0);
        extraItem2.sectors.Add(0);
        extraItem2.contents.Add("ResistanceBase");
        beatUpAgent.inventory.AddItem(extraItem2);
        // Makes the bouncer hostile to the player at level 5 before any step involving it.
        beatUpAgent.relationships.SetRelHate(gc.playerAgent, 5);
        for (int i = 0; i < gc.agentList.Count; i++)
        {
            if (gc.agentList[i].agentName == "Shopkeeper" && gc.agentList[i].isPlayer == 0)
                shopkeeperAgent = gc.agentList[i];
        }
        InvItem extraItem3 = new InvItem();
        extraItem3.invItemName = "HackingTool";
        extraItem3.SetupDetails();
        // The count is forced to 1 after SetupDetails. This is the HackingTool that Update's
        // PurchaseItem case looks for in the player's inventory.
        extraItem3.invItemCount = 1;
        shopkeeperAgent.inventory.AddItem(extraItem3);
        // sets up the player's physical appearance
        gc.playerAgent.agentHitboxScript.hairType = gc.rnd.RandomSelect("ShortStyles", "HairTypes");
        gc.sessionData.hairType[1] = gc.playerAgent.agentHitboxScript.hairType;
        gc.playerAgent.agentHitboxScript.hairColorName = gc.rnd.RandomSelect("NormalColorsNoGrey", "HairTypes");
        // GetColorFromString fills hairColor, which the next lines copy into sessionData.
        // Reordering these lines would store a stale colour.
        gc.playerAgent.agentHitboxScript.GetColorFromString(gc.playerAgent.agentHitboxScript.hairColorName, "Hair");
        gc.sessionData.hairColorName[1] = gc.playerAgent.agentHitboxScript.hairColorName;
        gc.sessionData.hairColor[1] = gc.playerAgent.agentHitboxScript.hairColor;
        // sets up the physical appearance
        gc.playerAgent.agentHitboxScript.canHaveFacialHair = false;
        gc.playerAgent.agentHitboxScript.facialHair.gameObject.SetActive(false);
        gc.playerAgent.agentHitboxScript.facialHairWB.gameObject.SetActive(false);
        gc.playerAgent.agentHitboxScript.facialHairType = "None";
        gc.sessionData.skinColorName[1] = gc.playerAgent.agentHitboxScript.skinColorName;
        gc.sessionData.skinColor[1] = gc.playerAgent.agentHitboxScript.skinColor;
        gc.playerAgent.agentHitboxScript.MustRefresh();
        gc.playerAgent.agentHitboxScript.UpdateAnim();
        // sets up the resistance leader's physical appearance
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
        // sets up the second resistance leader's physical appearance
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
        // begins dialogue
        yield return new WaitForSeconds(0.5f);
        BlackScreenDialogue();
    }

    /// <summary>
    /// Every 0.1 seconds, turns whichever agent tutorialAgent currently refers to toward the
    /// player, unless that agent is walking or dead or a cinematic is running. Because it reads the
    /// field on each tick, it follows the switch to the second leader with no restart.
    /// </summary>
    private IEnumerator ResistanceLeaderFacePlayer()
    {
        while (true)
        {
            if (tutorialAgent != null)
            {
                if (!tutorialAgent.walking && !tutorialAgent.dead && !gc.cinematic)
                    tutorialAgent.movement.RotateToObject(gc.playerAgent);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Starts an unskippable cinematic focused on the player and names it "BlackScreenDialogue"
    /// after StartCinematic has run. The title cards and dialogue then run in BlackScreenDialogue2.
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

    /// <summary>
    /// Shows two title cards, each for 1.7 seconds with a 0.3-second gap, then eleven intro lines
    /// in order. It then hides the box and cursor and plays the animated logo. The chain continues
    /// in LogoFinished.
    /// </summary>
    public IEnumerator BlackScreenDialogue2()
    {
        gc.cinematics.cameraFocus = gc.playerAgent.tr;
        // Looks up IntroText by child name under mainGUI. It stays active only for the two title
        // cards.
        Text introText = gc.mainGUI.transform.Find("IntroText").GetComponent<Text>();
        introText.gameObject.SetActive(true);
        introText.text = gc.nameDB.GetName("TinyBuildPresents", "Interface");
        gc.audioHandler.PlayMust(gc.playerAgent, "Intro_Hit");
        yield return new WaitForSeconds(1.7f);
        introText.text = string.Empty;
        yield return new WaitForSeconds(0.3f);
        introText.text = gc.nameDB.GetName("AGameBy", "Interface");
        // The second title card is a localized line with a fixed name appended on a new line.
        introText.text += "\nJordan Ellis";
        gc.audioHandler.PlayMust(gc.playerAgent, "Intro_Hit");
        yield return new WaitForSeconds(1.7f);
        introText.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        gc.audioHandler.MusicPlay();
        gc.audioHandler.PlayMust(gc.playerAgent, "Intro_Hit");
        // The cursor is shown again only for keyboard players. hideCursor is cleared for every
        // controller type.
        if (gc.playerAgent.controllerType == "Keyboard")
            gc.SetCursorVisible(true);
        gc.hideCursor = false;
        gc.mainGUI.ShowDialogueBox();
        // Turns on sorting override and sets the box canvas order to 8, so the box draws over
        // canvases with a lower order during the black-screen part.
        gc.dialogueBox.GetComponent<Canvas>().overrideSorting = true;
        gc.dialogueBox.GetComponent<Canvas>().sortingOrder = 8;
        gc.dialogueBox.SetupInstructionText();
        // Each ShowText runs as its own coroutine. The loop after it waits for
        // dialogueBox.finished, so the next line starts only once the box reports the current one
        // finished. The same pattern repeats for every line in the cinematics.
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
        // In debug mode the music clip is not replaced, and MusicPlay plays whatever clip is
        // already assigned.
        if (!gc.debugMode)
            gc.musicPlayer.clip = gc.sessionDataBig.musicTrackDic["Track_A_Tutorial_Start"];
        gc.audioHandler.MusicPlay();
        gc.audioHandler.PlayMust(gc.playerAgent, "Intro_Hit");
        // The logo object is activated and its animation restarted from time 0 on layer 0, so it
        // plays from the start even if it has played before.
        gc.mainGUI.transform.Find("AnimatedLogo").gameObject.SetActive(true);
        gc.mainGUI.transform.Find("AnimatedLogo").GetComponent<Animator>().Play("AnimatedLogo", 0, 0.0f);
    }

    /// <summary>
    /// Hides the logo and continues the intro sequence after a short delay.
    /// </summary>
    public void LogoFinished()
    {
        gc.mainGUI.transform.Find("AnimatedLogo").gameObject.SetActive(false);
        StartCoroutine(LogoFinished2());
    }

    /// <summary>
    /// Waits 0.5, 0.2 and 0.3 seconds between its actions. It hides the interface and makes the
    /// player disappear so that FirstDialogue2 can bring them back with a spawn effect.
    /// "LogoFinished" has no case in either switch, so the step does nothing until FirstDialogue.
    /// </summary>
    private IEnumerator LogoFinished2()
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
    /// Starts the first scripted dialogue and sets the step to "FirstMove" right away. The
    /// coroutine's first yield is a wait, so the step is already set before anything shows. Update
    /// still won't fire FirstMove until FirstDialogue2 records agentInitialPosition at its very
    /// end.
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
    /// Brings the player back, then walks the leader to (56.4, 37.5) and the player to (56.4,
    /// 36.2). The leader speaks three lines once it has stopped. Afterwards it switches to the
    /// small box and shows a movement prompt. Each scripted walk here follows the same pattern: set
    /// a destination position, clear the destination object, set pathing to 1.
    /// </summary>
    public IEnumerator FirstDialogue2()
    {
        yield return new WaitForSeconds(1.0f);
        gc.playerAgent.SpawnParticleEffect("Spawn", gc.playerAgent.tr.position, false);
        gc.audioHandler.Play(gc.playerAgent, "SpawnOnClients");
        gc.playerAgent.statusEffects.Reappear();
        yield return new WaitForSeconds(1.0f);
        tutorialAgent.Networkinteractable = false;
        tutorialAgent.SetFinalDestPosition(new Vector2(56.4f, 37.5f));
        tutorialAgent.SetFinalDestObject(null);
        tutorialAgent.pathing = 1;
        gc.playerAgent.pathfindingAI.DoMustChangeDirection();
        gc.playerAgent.SetFinalDestPosition(new Vector2(56.4f, 36.2f));
        gc.playerAgent.SetFinalDestObject(null);
        gc.playerAgent.pathing = 1;
        yield return new WaitForSeconds(0.5f);
        // This runs alongside the main coroutine. It turns the player to face the leader when the
        // player's walk ends, while the main coroutine waits on the leader's walk.
        StartCoroutine(FirstDialogue2AgentWalkAfter());
        while (tutorialAgent.walking)
            yield return null;
        tutorialAgent.movement.RotateToObject(gc.playerAgent.gameObject);
        yield return new WaitForSeconds(0.5f);
        gc.cinematics.cameraFocus = tutorialAgent.tr;
        tutorialAgent.movement.RotateToObject(gc.playerAgent.gameObject);
        gc.playerAgent.movement.RotateToObject(tutorialAgent.gameObject);
        if (gc.playerAgent.controllerType == "Keyboard")
            gc.SetCursorVisible(true);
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
        gc.mainGUI.HideDialogueBox();
        gc.cinematics.EndCinematic();
        tutorialAgent.StopInteraction();
        yield return new WaitForSeconds(0.5f);
        // From here the small box is used for step prompts. The cinematics switch to "Large" and
        // switch back when they end.
        SetDialogueBox("Small");
        gc.mainGUI.ShowDialogueBox();
        // The keyboard prompt puts the four direction key names between two localized lines, for
        // example "<MoveAroundK_1> up, down, left, right ! <MoveAround_2>". Controller players get
        // a different first line and no key names.
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_MoveAroundK_1", "Dialogue") + " " + gc.cinematics.upText + ", " +
                gc.cinematics.downText + ", " + gc.cinematics.leftText + ", " + gc.cinematics.rightText + " ! " + gc.nameDB.GetName("Tut_MoveAround_2", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_MoveAroundJ_1", "Dialogue") + "  " + gc.nameDB.GetName("Tut_MoveAround_2", "Dialogue")));
        // Recorded last, so Update's distance check measures movement from where the player stands
        // after the scripted walk.
        agentInitialPosition = gc.playerAgent.tr.position;
    }

    /// <summary>
    /// Waits until the player stops walking, then turns the player toward the leader.
    /// </summary>
    private IEnumerator FirstDialogue2AgentWalkAfter()
    {
        while (gc.playerAgent.walking)
            yield return null;
        gc.playerAgent.movement.RotateToObject(tutorialAgent.gameObject);
    }

    /// <summary>
    /// Update calls this every frame while the player is more than 2.56 units from
    /// agentInitialPosition. TutorialFirstMove changes the step at once, so the guard lets only the
    /// first call through.
    /// </summary>
    public void FirstMove()
    {
        if (tutorialPart == "FirstMove")
            StartCoroutine(TutorialFirstMove());
    }

    /// <summary>
    /// Moves the step to InteractDoor before yielding, so Update's FirstMove case stops matching
    /// from the next frame. It then prompts the player to interact with a door, naming the interact
    /// key.
    /// </summary>
    public IEnumerator TutorialFirstMove()
    {
        tutorialPart = "InteractDoor";
        yield return null;
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_InteractDoor", "Dialogue") + " " + gc.cinematics.interactText));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_InteractDoor", "Dialogue") + " " + gc.cinematics.interactText));
        tutorialPart = "InteractDoor";
    }

    /// <summary>
    /// Routes door interactions by step. During InteractDoor the player moves on to the chest.
    /// During OpenRedDoor it counts as opening the red door. In any other step it does nothing.
    /// </summary>
    public void InteractedDoor()
    {
        if (tutorialPart == "InteractDoor")
            StartCoroutine(TutorialInteractDoor());
        else if (tutorialPart == "OpenRedDoor")
            OpenedRedDoor();
    }

    /// <summary>
    /// Destroying a door counts as getting through it. In InteractDoor it records
    /// firstDoorDestroyed and advances. In RetrieveFromChest it only records the flag, for the
    /// wording. In OpenDoor and OpenRedDoor it calls the same handlers as opening the door. In
    /// other steps it is ignored.
    /// </summary>
    public void DestroyedDoor()
    {
        if (tutorialPart == "InteractDoor" || tutorialPart == "OpenDoor" || tutorialPart == "RetrieveFromChest" || tutorialPart == "OpenRedDoor")
        {
            if (tutorialPart == "InteractDoor" || tutorialPart == "RetrieveFromChest")
            {
                firstDoorDestroyed = true;
                if (tutorialPart == "InteractDoor") // if the player clicked on the door, but it'd destroyed in one hit
                    StartCoroutine(TutorialInteractDoor());
            }
            else if (tutorialPart == "OpenDoor")
                OpenedDoor();
            else if (tutorialPart == "OpenRedDoor")
                OpenedRedDoor();
        }
    }

    /// <summary>
    /// Advances the step: InteractDoor becomes RetrieveFromChest, and OpenDoor or RetrieveFromChest
    /// becomes PurchaseItem. After 0.6 seconds it shows a fixed message, and 2 seconds later it
    /// repeats the current prompt. Each of those happens only if tutorialPart still equals the
    /// saved value.
    /// </summary>
    private IEnumerator DestroyedDoor2()
    {
        if (tutorialPart == "InteractDoor")
            tutorialPart = "RetrieveFromChest";
        else if (tutorialPart == "OpenDoor" || tutorialPart == "RetrieveFromChest")
            tutorialPart = "PurchaseItem";
        // The saved copy is how this and the other side-event coroutines notice that the player
        // finished a step during the wait. If the value changed, they do nothing more, so they
        // never rewind a newer prompt.
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(0.6f);
        if (tempTutorialPart == tutorialPart)
        {
            gc.mainGUI.ShowDialogueBox();
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "Knocked down a door!"));
            yield return new WaitForSeconds(2.0f);
            if (tempTutorialPart == tutorialPart)
                StartCurrentPart();
        }
    }

    /// <summary>
    /// Advances to RetrieveFromChest, shows the A or B wording depending on whether the first door
    /// was destroyed, and sends the leader to (55.5, 38.6).
    /// </summary>
    public IEnumerator TutorialInteractDoor()
    {
        tutorialPart = "RetrieveFromChest";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        // These if/else lines have no braces. The first else pairs with the controller check and
        // the second else with !firstDoorDestroyed, so an intact door gets the A text and a
        // destroyed one gets the B text.
        if (!firstDoorDestroyed)
            if (gc.playerAgent.controllerType == "Keyboard")
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_RetrieveItemA_1", "Dialogue") + "  " + gc.nameDB.GetName("Tut_RetrieveItem_2", "Dialogue")));
            else
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_RetrieveItemA_1", "Dialogue") + "  " + gc.nameDB.GetName("Tut_RetrieveItem_2", "Dialogue")));
        else
            if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_RetrieveItemB_1", "Dialogue") + "  " + gc.nameDB.GetName("Tut_RetrieveItem_2", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_RetrieveItemB_1", "Dialogue") + "  " + gc.nameDB.GetName("Tut_RetrieveItem_2", "Dialogue")));
        tutorialPart = "RetrieveFromChest";
        tutorialAgent.SetFinalDestPosition(new Vector2(55.5f, 38.6f));
        tutorialAgent.SetFinalDestObject(null);
        tutorialAgent.pathing = 1;
    }

    /// <summary>
    /// Update calls this every frame while the player holds a Lockpick during RetrieveFromChest.
    /// The step changes at once, so it runs only once.
    /// </summary>
    public void RetrieveFromChest()
    {
        if (tutorialPart == "RetrieveFromChest")
            StartCoroutine(TutorialRetrieveFromChest());
    }

    /// <summary>
    /// Advances to OpenDoor, prompts the player to open the next door, and walks the leader to
    /// (55.5, 40.5).
    /// </summary>
    public IEnumerator TutorialRetrieveFromChest()
    {
        tutorialPart = "OpenDoor";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_OpenDoor", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_OpenDoor", "Dialogue")));
        tutorialPart = "OpenDoor";
        tutorialAgent.SetFinalDestPosition(new Vector2(55.5f, 40.5f));
        tutorialAgent.SetFinalDestObject(null);
        tutorialAgent.pathing = 1;
    }

    /// <summary>
    /// Started by OpenedDoor the first time the door is opened. It begins an unskippable cinematic
    /// named "Combustion", and its coroutine runs until its first wait before HideInterface is
    /// called here.
    /// </summary>
    public void CombustionCinematic()
    {
        gc.cinematics.cinematicPlayer = gc.playerAgent;
        gc.cinematics.canSkip = false;
        gc.cinematics.StartCinematic();
        gc.cinematics.currentCinematic = "Combustion";
        StartCoroutine(CombustionCinematic2());
        gc.cinematics.HideInterface();
    }

    /// <summary>
    /// Switches to the large box. The first leader, marked aboutToCombust, speaks two lines and
    /// then loses 200 health with a screen shake. tutorialAgent is then switched to the second
    /// leader, who is hidden, moved to (48.4, 40.5), and shown again with a spawn effect 2.5
    /// seconds later. Music is paused for that stretch and fades back in before the last line.
    /// </summary>
    public IEnumerator CombustionCinematic2()
    {
        gc.cinematics.cameraFocus = tutorialAgent.tr;
        gc.mainGUI.HideDialogueBox();
        tutorialAgent.movement.RotateToAngleTransform(270.0f);
        gc.playerAgent.movement.RotateToObject(tutorialAgent.gameObject);
        tutorialAgent.aboutToCombust = true;
        yield return new WaitForSeconds(0.2f);
        SetDialogueBox("Large");
        gc.mainGUI.ShowDialogueBox();
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_Combustion_1", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_Combustion_2", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.mainGUI.HideDialogueBox();
        yield return new WaitForSeconds(0.2f);
        // aboutToCombust stays true through both lines and is cleared only after the 200-point
        // hit.
        tutorialAgent.statusEffects.ChangeHealth(-200.0f);
        gc.ScreenShake(0.5f, 40.0f, (Vector2) tutorialAgent.tr.position);
        tutorialAgent.aboutToCombust = false;
        // From this assignment on, every later prompt, scripted walk, and
        // ResistanceLeaderFacePlayer tick uses the second leader.
        tutorialAgent = tutorialAgent2;
        tutorialAgent.Networkinteractable = false;
        tutorialAgent.preventStatusEffects = true;
        gc.musicPlayer.Pause();
        tutorialAgent.statusEffects.Disappear();
        // Only x and y are set; the agent's own z is kept.
        tutorialAgent.tr.position = new Vector3(48.4f, 40.5f, tutorialAgent.tr.position.z);
        tutorialAgent.movement.RotateToObject(gc.playerAgent.gameObject);
        yield return new WaitForSeconds(2.5f);
        tutorialAgent.statusEffects.Reappear();
        tutorialAgent.SpawnParticleEffect("Spawn", tutorialAgent.tr.position, false);
        gc.audioHandler.Play(tutorialAgent, "SpawnOnClients");
        gc.playerAgent.movement.RotateToObject(tutorialAgent);
        yield return new WaitForSeconds(0.5f);
        gc.cinematics.cameraFocus = tutorialAgent.tr;
        tutorialAgent.movement.RotateToObject(gc.playerAgent.gameObject);
        gc.playerAgent.movement.RotateToObject(tutorialAgent.gameObject);
        gc.mainGUI.ShowDialogueBox();
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_Combustion_3", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        // The blood setting chooses between two wordings of the fourth line. Both branches wait
        // for the line to finish in the same way.
        if (gc.sessionDataBig.bloodEnabled)
        {
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_Combustion_4B", "Dialogue")));
            while (!gc.dialogueBox.finished)
                yield return null;
        }
        else
        {
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_Combustion_4A", "Dialogue")));
            while (!gc.dialogueBox.finished)
                yield return null;
        }
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_Combustion_5", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_Combustion_6", "Dialogue")));
        gc.playerAgent.SetFinalDestPosition(new Vector2(50.0f, 40.5f));
        gc.playerAgent.SetFinalDestObject(null);
        gc.playerAgent.pathing = 1;
        StartCoroutine(PlayerWalkDuringCombustion());
        while (!gc.dialogueBox.finished)
            yield return null;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "............"));
        while (!gc.dialogueBox.finished)
            yield return null;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_Combustion_7", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.musicPlayer.UnPause();
        gc.audioHandler.MusicFadeIn();
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_Combustion_8", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.mainGUI.HideDialogueBox();
        // Ends the cinematic and starts TutorialOpenDoor directly. This path does not go through
        // OpenedDoor, so it works even though the step is still OpenDoor.
        gc.cinematics.EndCinematic();
        tutorialAgent.StopInteraction();
        didCombustionCinematic = true;
        StartCoroutine(TutorialOpenDoor());
    }

    /// <summary>
    /// Waits 0.3 seconds before it starts checking walking. Once walking is false it turns the
    /// player to face the current leader.
    /// </summary>
    private IEnumerator PlayerWalkDuringCombustion()
    {
        yield return new WaitForSeconds(0.3f);
        while (gc.playerAgent.walking)
            yield return null;
        gc.playerAgent.movement.RotateToObject(tutorialAgent.gameObject);
    }

    /// <summary>
    /// During OpenDoor, the first opening plays the combustion scene, and the scene then starts
    /// TutorialOpenDoor itself. Any later opening, once didCombustionCinematic is set, goes
    /// straight to TutorialOpenDoor.
    /// </summary>
    public void OpenedDoor()
    {
        if (tutorialPart == "OpenDoor")
        {
            if (didCombustionCinematic)
                StartCoroutine(TutorialOpenDoor());
            else
                CombustionCinematic();
        }
    }

    /// <summary>
    /// Advances to PurchaseItem and shows the A wording, or the B wording if the shopkeeper is
    /// dead. On the first run only, it waits until the text has finished writing, plus 0.2 seconds
    /// on each side, and then spawns 50 money near the player.
    /// </summary>
    public IEnumerator TutorialOpenDoor()
    {
        tutorialPart = "PurchaseItem";
        yield return new WaitForSeconds(0.5f);
        SetDialogueBox("Small");
        gc.mainGUI.ShowDialogueBox();
        if (!killedShopkeeper)
        {
            if (gc.playerAgent.controllerType == "Keyboard")
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_PurchaseItemA_1", "Dialogue") + " " +
                    gc.nameDB.GetName("HackingTool", "Item") + " " + gc.nameDB.GetName("Tut_PurchaseItemA_2", "Dialogue")));
            else
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_PurchaseItemA_1", "Dialogue") + " " +
                    gc.nameDB.GetName("HackingTool", "Item") + " " + gc.nameDB.GetName("Tut_PurchaseItemA_2", "Dialogue")));
        }
        else
        {
            if (gc.playerAgent.controllerType == "Keyboard")
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_PurchaseItemB_1", "Dialogue") + " " +
                    gc.nameDB.GetName("HackingTool", "Item") + " " + gc.nameDB.GetName("Tut_PurchaseItemB_2", "Dialogue")));
            else
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_PurchaseItemB_1", "Dialogue") + " " +
                    gc.nameDB.GetName("HackingTool", "Item") + " " + gc.nameDB.GetName("Tut_PurchaseItemB_2", "Dialogue")));
        }
        // spawnedMoney is set only after the waits and the spawn. Until then, a repeated run would
        // also take this branch.
        if (!spawnedMoney)
        {
            yield return new WaitForSeconds(0.2f);
            while (gc.dialogueBox.writingText)
                yield return null;
            yield return new WaitForSeconds(0.2f);
            SpawnTutorialItem("Money", 50);
            spawnedMoney = true;
        }
        tutorialPart = "PurchaseItem";
    }

    /// <summary>
    /// Started by KillAgent when the shopkeeper dies. killedShopkeeper is set before the 0.6-second
    /// wait and no code here sets it back to false, so after the wait the first branch runs and
    /// plays KilledShopkeeperCinematic.
    /// </summary>
    public IEnumerator TutorialKilledShopkeeper()
    {
        killedShopkeeper = true;
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(0.6f);
        if (killedShopkeeper)
            KilledShopkeeperCinematic();
        else if (tempTutorialPart == tutorialPart)
        {
            gc.mainGUI.ShowDialogueBox();
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "Killed Shopkeeper"));
            if (tempTutorialPart == "PurchaseItem")
            {
                tempTutorialPart = "TargetSomething";
                tutorialPart = "TargetSomething";
            }
            yield return new WaitForSeconds(5.0f);
            if (tempTutorialPart == tutorialPart)
                StartCurrentPart();
        }
    }

    /// <summary>
    /// Starts an unskippable cinematic for the shopkeeper's death. It sets currentCinematic to
    /// "Combustion", the same name the combustion scene uses.
    /// </summary>
    public void KilledShopkeeperCinematic()
    {
        gc.cinematics.cinematicPlayer = gc.playerAgent;
        gc.cinematics.canSkip = false;
        gc.cinematics.StartCinematic();
        gc.cinematics.currentCinematic = "Combustion";
        StartCoroutine(KilledShopkeeperCinematic2());
        gc.cinematics.HideInterface();
    }

    /// <summary>
    /// The current leader faces the player and speaks two lines in the large box. It then ends the
    /// cinematic and sets didCombustionCinematic, so a later OpenedDoor goes straight to
    /// TutorialOpenDoor. If the shopkeeper dies before the door scene, the first leader is never
    /// swapped out. It finishes by switching back to the small box and repeating whatever step is
    /// current.
    /// </summary>
    public IEnumerator KilledShopkeeperCinematic2()
    {
        gc.mainGUI.HideDialogueBox();
        yield return new WaitForSeconds(0.2f);
        tutorialAgent.movement.RotateToObject(gc.playerAgent.gameObject);
        gc.playerAgent.movement.RotateToObject(tutorialAgent.gameObject);
        gc.cinematics.cameraFocus = tutorialAgent.tr;
        SetDialogueBox("Large");
        gc.mainGUI.ShowDialogueBox();
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_KilledShopkeeper_1", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_KilledShopkeeper_2", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.mainGUI.HideDialogueBox();
        gc.cinematics.EndCinematic();
        tutorialAgent.StopInteraction();
        didCombustionCinematic = true;
        SetDialogueBox("Small");
        StartCurrentPart();
    }

    public void BreakOwned()
    {
    }

    /// <summary>
    /// Sets warnedAboutBreaking. After 0.6 seconds it shows a fixed line, and after 2 more seconds
    /// it repeats the current prompt. Each of those needs the step to be unchanged.
    /// </summary>
    public IEnumerator TutorialBreakOwned()
    {
        warnedAboutBreaking = true;
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(0.6f);
        if (tempTutorialPart == tutorialPart)
        {
            gc.mainGUI.ShowDialogueBox();
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "Broke something!"));
            yield return new WaitForSeconds(2.0f);
            if (tempTutorialPart == tutorialPart)
                StartCurrentPart();
        }
    }

    /// <summary>
    /// Update calls this every frame while the player holds a HackingTool during PurchaseItem.
    /// TutorialPurchaseItem moves the step on at once, so it starts only once.
    /// </summary>
    public void PurchaseItem()
    {
        if (tutorialPart == "PurchaseItem")
            StartCoroutine(TutorialPurchaseItem());
    }

    /// <summary>
    /// Advances to TargetSomething. It names the inventory key and the HackingTool item. The
    /// controller version also includes the interact key name twice.
    /// </summary>
    public IEnumerator TutorialPurchaseItem()
    {
        tutorialPart = "TargetSomething";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_TargetSomething_1", "Dialogue") + " " + gc.cinematics.inventoryText +
                ".  " + gc.nameDB.GetName("Tut_TargetSomethingK_2", "Dialogue") + " " + gc.nameDB.GetName("HackingTool", "Item") + " " + gc.nameDB.GetName("Tut_TargetSomethingK_3", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_TargetSomething_1", "Dialogue") + " " + gc.cinematics.inventoryText + 
            	".  " + gc.nameDB.GetName("Tut_TargetSomethingJ_2", "Dialogue") + " " + gc.cinematics.interactText + " " + gc.nameDB.GetName("Tut_TargetSomethingJ_3", "Dialogue") + 
            	" " + gc.nameDB.GetName("HackingTool", "Item") + ".  " + gc.nameDB.GetName("Tut_TargetSomethingJ_4", "Dialogue") + " " + gc.cinematics.interactText));
        tutorialPart = "TargetSomething";
    }

    /// <summary>
    /// Started by OpenedInterface when the inventory opens during a step named "OpenInventory". It
    /// sets TargetSomething and shows a fixed English line.
    /// </summary>
    public IEnumerator TutorialOpenInventory()
    {
        tutorialPart = "TargetSomething";
        yield return new WaitForSeconds(0.15f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "Use the computer to unlock the door"));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "Use the computer to unlock the door"));
        tutorialPart = "TargetSomething";
    }

    /// <summary>
    /// Has no step check, so any call starts the coroutine.
    /// </summary>
    public void BlewUpTV()
    {
        StartCoroutine(TutorialBlewUpTV());
    }

    /// <summary>
    /// After 0.6 seconds it shows the TV line. After 2 more seconds it forces the step to
    /// OpenQuestSheet and repeats it. StartCurrentPart's OpenQuestSheet case clears
    /// showedOpenQuestSheetDialogue and runs TutorialTargetSomething, which waits until the
    /// player's x is 45 or less.
    /// </summary>
    public IEnumerator TutorialBlewUpTV()
    {
        yield return new WaitForSeconds(0.6f);
        gc.mainGUI.ShowDialogueBox();
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_BlewUpTV", "Dialogue")));
        yield return new WaitForSeconds(2.0f);
        tutorialPart = "OpenQuestSheet";
        if (gc.playerAgent.tr.position.x <= 45)
            showedOpenQuestSheetDialogue = false;
        StartCurrentPart();
    }

    /// <summary>
    /// Completes the TargetSomething step. Other steps ignore it.
    /// </summary>
    public void TargetSomething()
    {
        if (tutorialPart == "TargetSomething")
            StartCoroutine(TutorialTargetSomething());
    }

    /// <summary>
    /// Advances to OpenQuestSheet and then waits, possibly for a long time, until the player's x is
    /// 45 or less. The quest-sheet prompt appears only if it has not been shown since the flag was
    /// last cleared. With it, the leader is moved to (32.4, 53) with spawn effects.
    /// </summary>
    public IEnumerator TutorialTargetSomething()
    {
        tutorialPart = "OpenQuestSheet";
        yield return new WaitForSeconds(0.5f);
        while (gc.playerAgent.tr.position.x > 45.0f)
            yield return null;
        if (!showedOpenQuestSheetDialogue)
        {
            showedOpenQuestSheetDialogue = true;
            gc.mainGUI.ShowDialogueBox();
            if (gc.playerAgent.controllerType == "Keyboard")
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_OpenQuestSheet", "Dialogue") + " " + gc.cinematics.questSheetText));
            else
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_OpenQuestSheet", "Dialogue") + " " + gc.cinematics.questSheetText));
            tutorialPart = "OpenQuestSheet";
            // This is an exact float comparison. The move writes 32.4f, so on a repeat the leader
            // already matches and is not moved or given effects a second time.
            if (tutorialAgent.tr.position.x != 32.4f)
            {
                tutorialAgent.SpawnParticleEffect("Spawn", tutorialAgent.tr.position, false);
                tutorialAgent.tr.position = new Vector3(32.4f, 53, tutorialAgent.tr.position.z);
                tutorialAgent.SpawnParticleEffect("Spawn", tutorialAgent.tr.position, false);
                gc.audioHandler.Play(tutorialAgent, "SpawnOnClients");
            }
        }
    }

    /// <summary>
    /// Completes the OpenQuestSheet step. OpenedInterface also starts the same coroutine when the
    /// quest sheet UI opens during that step.
    /// </summary>
    public void OpenedQuestSheet()
    {
        if (tutorialPart == "OpenQuestSheet")
            StartCoroutine(TutorialOpenQuestSheet());
    }

    /// <summary>
    /// Advances to OpenObjectInfo, then waits until the player's x is 38.5 or less before giving
    /// the object-info prompt once. Both coordinate waits are lower bounds on progress: the prompt
    /// appears only after the player has moved far enough along x.
    /// </summary>
    public IEnumerator TutorialOpenQuestSheet()
    {
        tutorialPart = "OpenObjectInfo";
        yield return new WaitForSeconds(0.15f);

        while (gc.playerAgent.tr.position.x > 38.5f)
            yield return null;

        if (!showedOpenObjectInfoDialogue)
        {
            showedOpenObjectInfoDialogue = true;
            gc.mainGUI.ShowDialogueBox();
            if (gc.playerAgent.controllerType == "Keyboard")
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_OpenObjectInfo", "Dialogue") + " " + gc.cinematics.extraInfoText));
            else
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_OpenObjectInfo", "Dialogue") + " " + gc.cinematics.extraInfoText));
            tutorialPart = "OpenObjectInfo";
        }
    }

    /// <summary>
    /// Started by OpenedInterface when object info opens during OpenObjectInfo. It advances to
    /// UseItemInToolbar, names the WallBypasser, and after the text has finished writing spawns one
    /// WallBypasser, only on the first run.
    /// </summary>
    public IEnumerator TutorialOpenObjectInfo()
    {
        tutorialPart = "UseItemInToolbar";

        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_UseItemInToolbar_1", "Dialogue") + " " +
                gc.nameDB.GetName("WallBypasser", "Item") + ".  " + gc.nameDB.GetName("Tut_UseItemInToolbarK_2", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_UseItemInToolbar_1", "Dialogue") + " " +
                gc.nameDB.GetName("WallBypasser", "Item") + ".  " + gc.nameDB.GetName("Tut_UseItemInToolbarJ_2", "Dialogue")));
        yield return new WaitForSeconds(0.2f);
        while (gc.dialogueBox.writingText)
            yield return null;
        yield return new WaitForSeconds(0.2f);
        if (!spawnedWallBypasserInitial)
        {
            spawnedWallBypasserInitial = true;
            SpawnTutorialItem("WallBypasser", 1);
        }
        tutorialPart = "UseItemInToolbar";
    }

    /// <summary>
    /// Update calls this while the player is at x ≤ 41 and y ≥ 50.5 during UseItemInToolbar. The
    /// coroutine changes the step at once.
    /// </summary>
    public void UseItemInToolbar()
    {
        if (tutorialPart == "UseItemInToolbar")
            StartCoroutine(TutorialUseItemInToolbar());
    }

    /// <summary>
    /// Advances to OpenRedDoor, shows the red-door prompt, and walks the leader to (32.1, 55.9).
    /// </summary>
    public IEnumerator TutorialUseItemInToolbar()
    {
        tutorialPart = "OpenRedDoor";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_OpenRedDoor", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_OpenRedDoor", "Dialogue")));
        tutorialPart = "OpenRedDoor";
        tutorialAgent.SetFinalDestPosition(new Vector2(32.1f, 55.9f));
        tutorialAgent.SetFinalDestObject(null);
        tutorialAgent.pathing = 1;
    }

    /// <summary>
    /// Acts only during UseItemInToolbar, when the player has no WallBypasser left.
    /// </summary>
    public void OutOfWallBypassers()
    {
        if (tutorialPart == "UseItemInToolbar")
            StartCoroutine(TutorialOutOfWallBypassers());
    }

    /// <summary>
    /// If the step is unchanged after 0.6 seconds, it shows a line and spawns another WallBypasser
    /// one second later. That spawn happens even if the step changes during that second. Only the
    /// final prompt repeat checks the step again.
    /// </summary>
    public IEnumerator TutorialOutOfWallBypassers()
    {
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(0.6f);
        if (tempTutorialPart == tutorialPart)
        {
            gc.mainGUI.ShowDialogueBox();
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_OutOfWallBypassers", "Dialogue")));
            yield return new WaitForSeconds(1.0f);
            SpawnTutorialItem("WallBypasser", 1);
            yield return new WaitForSeconds(1.0f);
            if (tempTutorialPart == tutorialPart)
                StartCurrentPart();
        }
    }

    /// <summary>
    /// Starts the unskippable bouncer cinematic and sets the step to OpenRedDoor. The coroutine
    /// starts TutorialOpenRedDoor itself when the scene ends.
    /// </summary>
    public void MeetBeatUpAgentCinematic()
    {
        gc.cinematics.cinematicPlayer = gc.playerAgent;
        gc.cinematics.canSkip = false;
        gc.cinematics.StartCinematic();
        gc.cinematics.currentCinematic = "BeatUpAgent";
        StartCoroutine(MeetBeatUpAgentCinematic2());
        gc.cinematics.HideInterface();
        tutorialPart = "OpenRedDoor";
    }

    /// <summary>
    /// Switches to the large box and plays fifteen lines. Camera focus and speaker alternate
    /// between the leader and the bouncer, and the two agents turn to face each other partway
    /// through. It then marks the scene done and moves on to the melee prompt.
    /// </summary>
    public IEnumerator MeetBeatUpAgentCinematic2()
    {
        gc.mainGUI.HideDialogueBox();
        yield return new WaitForSeconds(0.2f);
        gc.cinematics.cameraFocus = tutorialAgent.tr;
        tutorialAgent.movement.RotateToObject(gc.playerAgent.gameObject);
        gc.playerAgent.movement.RotateToObject(tutorialAgent.gameObject);
        beatUpAgent.movement.RotateToObject(gc.playerAgent.gameObject);
        SetDialogueBox("Large");
        gc.mainGUI.ShowDialogueBox();
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_BeatUpAgent_1", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.cinematics.cameraFocus = beatUpAgent.tr;
        StartCoroutine(gc.dialogueBox.ShowText(beatUpAgent, gc.nameDB.GetName("Tut_BeatUpAgent_2", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.cinematics.cameraFocus = tutorialAgent.tr;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_BeatUpAgent_3", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.cinematics.cameraFocus = beatUpAgent.tr;
        tutorialAgent.movement.RotateToObject(beatUpAgent.gameObject);
        beatUpAgent.movement.RotateToObject(tutorialAgent.gameObject);
        StartCoroutine(gc.dialogueBox.ShowText(beatUpAgent, gc.nameDB.GetName("Tut_BeatUpAgent_4", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        StartCoroutine(gc.dialogueBox.ShowText(beatUpAgent, gc.nameDB.GetName("Tut_BeatUpAgent_5", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.cinematics.cameraFocus = tutorialAgent.tr;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_BeatUpAgent_6", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.cinematics.cameraFocus = beatUpAgent.tr;
        StartCoroutine(gc.dialogueBox.ShowText(beatUpAgent, gc.nameDB.GetName("Tut_BeatUpAgent_7", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        StartCoroutine(gc.dialogueBox.ShowText(beatUpAgent, gc.nameDB.GetName("Tut_BeatUpAgent_8", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.cinematics.cameraFocus = tutorialAgent.tr;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_BeatUpAgent_9", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.cinematics.cameraFocus = beatUpAgent.tr;
        StartCoroutine(gc.dialogueBox.ShowText(beatUpAgent, gc.nameDB.GetName("Tut_BeatUpAgent_10", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.cinematics.cameraFocus = tutorialAgent.tr;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_BeatUpAgent_11", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.cinematics.cameraFocus = beatUpAgent.tr;
        StartCoroutine(gc.dialogueBox.ShowText(beatUpAgent, gc.nameDB.GetName("Tut_BeatUpAgent_12", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.cinematics.cameraFocus = tutorialAgent.tr;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_BeatUpAgent_13", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_BeatUpAgent_14", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.cinematics.cameraFocus = beatUpAgent.tr;
        StartCoroutine(gc.dialogueBox.ShowText(beatUpAgent, gc.nameDB.GetName("Tut_BeatUpAgent_15", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        gc.mainGUI.HideDialogueBox();
        gc.cinematics.EndCinematic();
        tutorialAgent.StopInteraction();
        didMeetBeatUpAgent = true;
        StartCoroutine(TutorialOpenRedDoor());
    }

    /// <summary>
    /// During OpenRedDoor, the first opening plays the bouncer cinematic. Once didMeetBeatUpAgent
    /// is set, later openings go straight to the melee prompt.
    /// </summary>
    public void OpenedRedDoor()
    {
        if (tutorialPart == "OpenRedDoor")
        {
            if (didMeetBeatUpAgent)
                StartCoroutine(TutorialOpenRedDoor());
            else
                MeetBeatUpAgentCinematic();
        }
    }
    
    /// <summary>
    /// Advances to MeleeTarget and switches back to the small box. The controller wording also
    /// appends the attack key name.
    /// </summary>
    public IEnumerator TutorialOpenRedDoor()
    {
        tutorialPart = "MeleeTarget";
        yield return new WaitForSeconds(0.5f);
        SetDialogueBox("Small");
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_MeleeTargetK", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_MeleeTargetJ", "Dialogue") + " " + gc.cinematics.attackText));
        tutorialPart = "MeleeTarget";
    }

    /// <summary>
    /// Handles hits on the Bouncer. In MeleeTarget, any melee hit moves on. In
    /// MeleeTargetWithWeapon, the hit counts only if the player's equipped weapon is a BaseballBat.
    /// Hits on other agents are ignored.
    /// </summary>
    public void MeleeTarget(Agent myAgent)
    {
        if (tutorialPart == "MeleeTarget" && myAgent.agentName == "Bouncer")
            StartCoroutine(TutorialMeleeTarget());
        else if (tutorialPart == "MeleeTargetWithWeapon" && agent.inventory.equippedWeapon.invItemName == "BaseballBat" && myAgent.agentName == "Bouncer")
            StartCoroutine(TutorialMeleeTargetWithWeapon());
    }

    /// <summary>
    /// Advances to MeleeTargetWithWeapon, spawns a BaseballBat with count 100 once, and half a
    /// second later has the bouncer say a line.
    /// </summary>
    public IEnumerator TutorialMeleeTarget()
    {
        tutorialPart = "MeleeTargetWithWeapon";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_MeleeTargetWithWeapon", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_MeleeTargetWithWeapon", "Dialogue")));
        if (!gaveBaseballBat)
        {
            gaveBaseballBat = true;
            SpawnTutorialItem("BaseballBat", 100);
        }
        tutorialPart = "MeleeTargetWithWeapon";
        yield return new WaitForSeconds(0.5f);
        beatUpAgent.Say(gc.nameDB.GetName("Tut_BeatUpAgentLine_1", "Dialogue"));
    }

    /// <summary>
    /// Advances to CycleWeapon and spawns a TranquilizerGun with count 10 once. The bouncer speaks
    /// and is set to flee.
    /// </summary>
    public IEnumerator TutorialMeleeTargetWithWeapon()
    {
        tutorialPart = "CycleWeapon";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_CycleWeaponK", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_CycleWeaponJ", "Dialogue") + " " + gc.cinematics.cycleWeapon1Text + ", " +
                gc.cinematics.cycleWeapon2Text));
        if (!gaveTranquilizerGun)
        {
            gaveTranquilizerGun = true;
            SpawnTutorialItem("TranquilizerGun", 10);
        }
        tutorialPart = "CycleWeapon";
        beatUpAgent.Say(gc.nameDB.GetName("Tut_BeatUpAgentLine_2", "Dialogue"));
        beatUpAgent.mustFlee = true;
    }

    /// <summary>
    /// Completes CycleWeapon only if the player actually has a TranquilizerGun in their inventory.
    /// </summary>
    public void CycleWeapon()
    {
        if (tutorialPart == "CycleWeapon" && agent.inventory.HasItem("TranquilizerGun"))
            StartCoroutine(TutorialCycleWeapon());
    }

    /// <summary>
    /// Advances to TranquilizeTarget. The same routine is what StartCurrentPart runs to repeat both
    /// the ShootTarget and TranquilizeTarget steps.
    /// </summary>
    public IEnumerator TutorialCycleWeapon()
    {
        tutorialPart = "TranquilizeTarget";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_TranquilizeTargetK", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_TranquilizeTargetJ", "Dialogue")));
        tutorialPart = "TranquilizeTarget";
    }

    /// <summary>
    /// Acts only during ShootTarget and only for the Bouncer.
    /// </summary>
    public void ShootTarget(Agent myAgent)
    {
        if (tutorialPart == "ShootTarget" && myAgent.agentName == "Bouncer")
            StartCoroutine(TutorialShootTarget());
    }

    /// <summary>
    /// Sets TranquilizeTarget and shows literal text chosen by controller. Every run spawns a
    /// TranquilizerGun with count 10, with no one-shot flag.
    /// </summary>
    public IEnumerator TutorialShootTarget()
    {
        tutorialPart = "TranquilizeTarget";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "test"));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "test2"));
        SpawnTutorialItem("TranquilizerGun", 10);
        tutorialPart = "TranquilizeTarget";
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Has no step check. A call for any Bouncer starts TutorialTranquilizeTarget whatever the
    /// current step is, and TutorialKilledBouncer also routes through here.
    /// </summary>
    public void TranquilizeTarget(Agent myAgent)
    {
        if (myAgent.agentName == "Bouncer")
            StartCoroutine(TutorialTranquilizeTarget());
    }

    /// <summary>
    /// Advances to UseKeyOnDoor. It uses the A wording if the bouncer is knocked out and the B
    /// wording otherwise, for example after it has been killed. The bouncer then says its finishing
    /// dialogue and the leader walks to (41.7, 61.6).
    /// </summary>
    public IEnumerator TutorialTranquilizeTarget()
    {
        tutorialPart = "UseKeyOnDoor";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (beatUpAgent.knockedOut)
        {
            if (gc.playerAgent.controllerType == "Keyboard")
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_UseKeyOnDoorA_1", "Dialogue") + "  " + gc.nameDB.GetName("Tut_UseKeyOnDoor_2", "Dialogue")));
            else
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_UseKeyOnDoorA_1", "Dialogue") + "  " + gc.nameDB.GetName("Tut_UseKeyOnDoor_2", "Dialogue")));
        }
        else
        {
            if (gc.playerAgent.controllerType == "Keyboard")
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_UseKeyOnDoorB_1", "Dialogue") + "  " + gc.nameDB.GetName("Tut_UseKeyOnDoor_2", "Dialogue")));
            else
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_UseKeyOnDoorB_1", "Dialogue") + "  " + gc.nameDB.GetName("Tut_UseKeyOnDoor_2", "Dialogue")));
        }
        tutorialPart = "UseKeyOnDoor";
        beatUpAgent.SayDialogue("BeatUpAgentFinished");
        tutorialAgent.SetFinalDestPosition(new Vector2(41.7f, 61.6f));
        tutorialAgent.SetFinalDestObject(null);
        tutorialAgent.pathing = 1;
    }

    /// <summary>
    /// Waits one frame, then treats killing the bouncer the same as tranquilizing it.
    /// </summary>
    public IEnumerator TutorialKilledBouncer()
    {
        string tempTutorialPart = tutorialPart;
        yield return null;
        TranquilizeTarget(beatUpAgent);
    }

    /// <summary>
    /// Completes UseKeyOnDoor. Other steps ignore it.
    /// </summary>
    public void UseKeyOnDoor()
    {
        if (tutorialPart == "UseKeyOnDoor")
            StartCoroutine(TutorialUseKeyOnDoor());
    }

    /// <summary>
    /// Advances to LoseHealth, shows the lose-health prompt, and walks the leader to (43.4, 62.9).
    /// </summary>
    public IEnumerator TutorialUseKeyOnDoor()
    {
        tutorialPart = "LoseHealth";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_LoseHealth", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_LoseHealth", "Dialogue")));
        tutorialPart = "LoseHealth";
        tutorialAgent.SetFinalDestPosition(new Vector2(43.4f, 62.9f));
        tutorialAgent.SetFinalDestObject(null);
        tutorialAgent.pathing = 1;
    }

    /// <summary>
    /// During LoseHealth it sets steppedNearLaser, which lets TutorialLoseHealth show its prompt,
    /// and advances. During CompleteMission or ExitTutorial it only records lostHealthGenerator for
    /// the exit scene.
    /// </summary>
    public void LoseHealth()
    {
        if (tutorialPart == "LoseHealth")
        {
            steppedNearLaser = true;
            StartCoroutine(TutorialLoseHealth());
        }
        else if (tutorialPart == "CompleteMission" || tutorialPart == "ExitTutorial")
            lostHealthGenerator = true;
    }

    /// <summary>
    /// Advances to QuickHealth. The prompt shows only if steppedNearLaser is true, and showing it
    /// clears the flag. The first time, once the text has finished writing, one BaconCheeseburger
    /// is spawned at (48, 62).
    /// </summary>
    public IEnumerator TutorialLoseHealth()
    {
        tutorialPart = "QuickHealth";
        yield return new WaitForSeconds(0.5f);
        if (steppedNearLaser)
        {
            steppedNearLaser = false;
            gc.mainGUI.ShowDialogueBox();
            gc.audioHandler.Play(tutorialAgent, "AgentLaugh");
            if (gc.playerAgent.controllerType == "Keyboard")
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_UseQuickHealth", "Dialogue") + " " + gc.cinematics.useHealthText));
            else
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_UseQuickHealth", "Dialogue") + " " + gc.cinematics.useHealthText));
            tutorialPart = "QuickHealth";
            if (!spawnedBaconCheeseburger)
            {
                spawnedBaconCheeseburger = true;
                yield return new WaitForSeconds(0.2f);
                while (gc.dialogueBox.writingText)
                    yield return null;
                yield return new WaitForSeconds(0.2f);
                SpawnTutorialItem("BaconCheeseburger", 1);
            }
        }
    }

    /// <summary>
    /// Has no step check. The first call starts TutorialQuickHealth with both permission flags set,
    /// so its prompt shows. Later calls do nothing.
    /// </summary>
    public void QuickHealth()
    {
        if (!didQuickHealth)
        {
            steppedNearLaser = true;
            didQuickHealth = true;
            enteringTutorialQuickHealth = true;
            StartCoroutine(TutorialQuickHealth());
        }
    }

    /// <summary>
    /// Advances to ThrowItemAtTarget. If either flag allows it, it shows the throw prompt, clears
    /// both flags, and spawns 10 rocks at (47, 62) once.
    /// </summary>
    public IEnumerator TutorialQuickHealth()
    {
        tutorialPart = "ThrowItemAtTarget";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (steppedNearLaser || enteringTutorialQuickHealth)
        {
            steppedNearLaser = false;
            enteringTutorialQuickHealth = false;
            if (gc.playerAgent.controllerType == "Keyboard")
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ThrowItemAtTarget", "Dialogue")));
            else
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ThrowItemAtTarget", "Dialogue")));
            if (!spawnedRock)
            {
                spawnedRock = true;
                yield return new WaitForSeconds(0.2f);
                while (gc.dialogueBox.writingText)
                    yield return null;
                yield return new WaitForSeconds(0.2f);
                SpawnTutorialItem("Rock", 10);
            }
            tutorialPart = "ThrowItemAtTarget";
        }
    }

    /// <summary>
    /// Started by ThrowItemAtTarget during LoseHealth. After 1 second it stops if the player's
    /// health is below 70; for example, 80 continues and 69 stops. If the step is unchanged and no
    /// laser is destroyed or being destroyed, it shows a line. From LoseHealth it jumps to
    /// UseSpecialAbility and trips every laser that is not destroyed. Four seconds later it repeats
    /// the prompt if the step is still the same.
    /// </summary>
    public IEnumerator TutorialDidntTakeLaserDamage()
    {
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(1.0f);
        if (gc.playerAgent.health < 70)
            yield break;
        if (tempTutorialPart == tutorialPart)
        {
            bool canContinue = true;
            // Any laser that is destroyed or being destroyed blocks the line. With no objects
            // named "Laser", canContinue stays true.
            for (int i = 0; i < gc.objectRealList.Count; i++)
            {
                if (gc.objectRealList[i].objectName == "Laser")
                {
                    Laser tempLaser = gc.objectRealList[i].GetComponent<Laser>();
                    if (tempLaser.destroyed || tempLaser.destroying)
                        canContinue = false;
                }
            }
            if (canContinue)
            {
                gc.mainGUI.ShowDialogueBox();
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_DidntTakeLaserDamage", "Dialogue")));
                // Skipping ahead sets both the saved copy and tutorialPart, so the repeat check
                // after the 4-second wait still matches and StartCurrentPart repeats the
                // UseSpecialAbility prompt.
                if (tempTutorialPart == "LoseHealth")
                {
                    tempTutorialPart = "UseSpecialAbility";
                    tutorialPart = "UseSpecialAbility";
                    for (int i = 0; i < gc.objectRealList.Count; i++)
                    {
                        if (gc.objectRealList[i].objectName == "Laser")
                        {
                            Laser tempLaser = gc.objectRealList[i].GetComponent<Laser>();
                            if (!tempLaser.destroyed)
                                tempLaser.laserEmitter.TripLaser(gc.playerAgent, false);
                        }
                    }
                }
                yield return new WaitForSeconds(4.0f);
                if (tempTutorialPart == tutorialPart)
                    StartCurrentPart();
            }
        }
    }

    /// <summary>
    /// Has two uses. During LoseHealth, throwing an item starts the didn't-take-damage check.
    /// During ThrowItemAtTarget, it completes the step.
    /// </summary>
    public void ThrowItemAtTarget()
    {
        if (tutorialPart == "LoseHealth")
            StartCoroutine(TutorialDidntTakeLaserDamage());
        else if (tutorialPart == "ThrowItemAtTarget")
            StartCoroutine(TutorialThrowItemAtTarget());
    }

    /// <summary>
    /// Advances to UseSpecialAbility. After the prompt has finished writing it grants
    /// "TutorialAbility" once, and 0.2 seconds later adds the ability to the buff display.
    /// </summary>
    public IEnumerator TutorialThrowItemAtTarget()
    {
        tutorialPart = "UseSpecialAbility";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_UseSpecialAbilityK", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_UseSpecialAbilityJ", "Dialogue") + " " + gc.cinematics.specialAbilityText));
        while (gc.dialogueBox.writingText)
            yield return null;
        if (!gaveSpecialAbility)
        {
            gaveSpecialAbility = true;
            gc.playerAgent.statusEffects.GiveSpecialAbility("TutorialAbility");
            yield return new WaitForSeconds(0.2f);
            gc.playerAgent.inventory.buffDisplay.AddSpecialAbility();
        }
        tutorialPart = "UseSpecialAbility";
    }

    /// <summary>
    /// Started by Update when the player stops holding rocks during ThrowItemAtTarget. After 1
    /// second it runs the same laser check and skip-ahead as TutorialDidntTakeLaserDamage, but with
    /// no health condition.
    /// </summary>
    public IEnumerator TutorialDroppedRocks()
    {
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(1.0f);
        if (tempTutorialPart == tutorialPart)
        {
            bool canContinue = true;
            for (int i = 0; i < gc.objectRealList.Count; i++)
            {
                if (gc.objectRealList[i].objectName == "Laser")
                {
                    Laser tempLaser = gc.objectRealList[i].GetComponent<Laser>();
                    if (tempLaser.destroyed || tempLaser.destroying)
                        canContinue = false;
                }
            }
            if (canContinue)
            {
                gc.mainGUI.ShowDialogueBox();
                StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_DroppedRocks", "Dialogue")));
                if (tempTutorialPart == "ThrowItemAtTarget")
                {
                    tempTutorialPart = "UseSpecialAbility";
                    tutorialPart = "UseSpecialAbility";
                    for (int i = 0; i < gc.objectRealList.Count; i++)
                    {
                        if (gc.objectRealList[i].objectName == "Laser")
                        {
                            Laser tempLaser = gc.objectRealList[i].GetComponent<Laser>();
                            if (!tempLaser.destroyed)
                                tempLaser.laserEmitter.TripLaser(gc.playerAgent, false);
                        }
                    }
                }
                yield return new WaitForSeconds(4.0f);
                if (tempTutorialPart == tutorialPart)
                    StartCurrentPart();
            }
        }
    }

    /// <summary>
    /// Update calls this every frame the player's y is above 63.26. During QuickHealth and
    /// ThrowItemAtTarget it teleports the player back to (47.4, 61.7) with spawn effects each time.
    /// Only the first crossing also starts the warning dialogue. In other steps it does nothing.
    /// </summary>
    public void SteppedNearLaser()
    {
       if (tutorialPart == "QuickHealth" || tutorialPart == "ThrowItemAtTarget")
        {
            gc.spawnerMain.SpawnParticleEffect("Spawn", agent.tr.position, 0.0f);
            agent.Teleport(new Vector3(47.4f, 61.7f, agent.tr.position.z), false, true);
            agent.agentCamera.fastLerpTime = 0.3f;
            gc.spawnerMain.SpawnParticleEffect("Spawn", agent.tr.position, 0.0f);
            gc.audioHandler.Play(agent, "Spawn");
            if (!steppedNearLaserAlready)
                StartCoroutine(TutorialSteppedNearLaser());
        }
    }

    /// <summary>
    /// Uses the same y threshold of 63.26 for items. During QuickHealth and ThrowItemAtTarget,
    /// until the player has picked up a rock, any item past it is moved back to (47.4, 61.7) at the
    /// player's z, and its velocity is zeroed so it does not drift back over.
    /// </summary>
    public void ItemNearLaser(Item myItem)
    {
        if (tutorialPart == "QuickHealth" || tutorialPart == "ThrowItemAtTarget")
        {
            if (!pickedUpRocks)
            {
                gc.spawnerMain.SpawnParticleEffect("Spawn", myItem.tr.position, 0.0f);
                myItem.tr.position = new Vector3(47.4f, 61.7f, agent.tr.position.z);
                gc.spawnerMain.SpawnParticleEffect("Spawn", myItem.tr.position, 0.0f);
                gc.audioHandler.Play(agent, "Spawn");
                myItem.rb.velocity = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Sets steppedNearLaser so that a repeated QuickHealth or ThrowItemAtTarget prompt will show.
    /// After 0.6 seconds it shows the warning, and 2 seconds later it repeats the current prompt,
    /// each only if the step is unchanged.
    /// </summary>
    public IEnumerator TutorialSteppedNearLaser()
    {
        steppedNearLaser = true;
        steppedNearLaserAlready = true;
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(0.6f);
        if (tempTutorialPart == tutorialPart)
        {
            gc.mainGUI.ShowDialogueBox();
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_SteppedNearLaser", "Dialogue")));
            yield return new WaitForSeconds(2.0f);
            if (tempTutorialPart == tutorialPart)
                StartCurrentPart();
        }
    }

    /// <summary>
    /// Only ResistanceLeader agents count, and only the first time. The reaction waits 0.6 seconds
    /// before speaking.
    /// </summary>
    public void TranquilizedResistanceLeader(Agent myAgent)
    {
        if (myAgent.agentName == "ResistanceLeader" && !tranquilizedResistanceLeaderAlready)
            StartCoroutine(TutorialTranquilizedResistanceLeader());
    }

    public IEnumerator TutorialTranquilizedResistanceLeader()
    {
        tranquilizedResistanceLeaderAlready = true;
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(0.6f);
        if (tempTutorialPart == tutorialPart)
        {
            gc.mainGUI.ShowDialogueBox();
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_TranquilizedResistanceLeader", "Dialogue")));
            yield return new WaitForSeconds(2.0f);
            if (tempTutorialPart == tutorialPart)
                StartCurrentPart();
        }
    }

    /// <summary>
    /// The same once-only pattern as the tranquilizer reaction, but with a 0.2-second wait.
    /// </summary>
    public void RockedResistanceLeader(Agent myAgent)
    {
        if (myAgent.agentName == "ResistanceLeader" && !rockedResistanceLeaderAlready)
            StartCoroutine(TutorialRockedResistanceLeader());
    }

    public IEnumerator TutorialRockedResistanceLeader()
    {
        rockedResistanceLeaderAlready = true;
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(0.2f);
        if (tempTutorialPart == tutorialPart)
        {
            gc.mainGUI.ShowDialogueBox();
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_RockedResistanceLeader", "Dialogue")));
            yield return new WaitForSeconds(2.0f);
            if (tempTutorialPart == tutorialPart)
                StartCurrentPart();
        }
    }

    /// <summary>
    /// The same once-only pattern again, also with a 0.2-second wait.
    /// </summary>
    public void BananaPeeledResistanceLeader(Agent myAgent)
    {
        if (myAgent.agentName == "ResistanceLeader" && !bananaPeeledResistanceLeaderAlready)
            StartCoroutine(TutorialBananaPeeledResistanceLeader());
    }

    public IEnumerator TutorialBananaPeeledResistanceLeader()
    {
        bananaPeeledResistanceLeaderAlready = true;
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(0.2f);
        if (tempTutorialPart == tutorialPart)
        {
            gc.mainGUI.ShowDialogueBox();
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_BananaPeeledResistanceLeader", "Dialogue")));
            yield return new WaitForSeconds(2.0f);
            if (tempTutorialPart == tutorialPart)
                StartCurrentPart();
        }
    }

    /// <summary>
    /// Completes UseSpecialAbility. Other steps ignore it.
    /// </summary>
    public void UsedSpecialAbility()
    {
        if (tutorialPart == "UseSpecialAbility")
            StartCoroutine(TutorialUseSpecialAbility());
    }

    /// <summary>
    /// Advances to OpenCharacterSheet with a laugh, then asks the player to open the character
    /// sheet, naming its key.
    /// </summary>
    public IEnumerator TutorialUseSpecialAbility()
    {
        tutorialPart = "OpenCharacterSheet";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        gc.audioHandler.Play(tutorialAgent, "AgentLaugh");
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_OpenCharacterSheet", "Dialogue") + " " + gc.cinematics.characterSheetText));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_OpenCharacterSheet", "Dialogue") + " " + gc.cinematics.characterSheetText));
        tutorialPart = "OpenCharacterSheet";
    }

    /// <summary>
    /// Started by OpenedInterface when the character sheet opens during OpenCharacterSheet. It
    /// advances to Teleport, and the first time spawns the Key at the fixed point (55.3, 32.8).
    /// </summary>
    public IEnumerator TutorialOpenCharacterSheet()
    {
        tutorialPart = "Teleport";
        yield return new WaitForSeconds(0.15f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_Teleport_1", "Dialogue") + " " + gc.cinematics.questSheetText + ".  " + gc.nameDB.GetName("Tut_TeleportK_2", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_Teleport_1", "Dialogue") + " " + gc.cinematics.questSheetText + ".  " + gc.nameDB.GetName("Tut_TeleportJ_2", "Dialogue") + " " + gc.cinematics.interactText + "."));
        if (!gaveKey)
        {
            gaveKey = true;
            SpawnTutorialItem("Key", 1);
        }
        tutorialPart = "Teleport";
    }

    /// <summary>
    /// Completes a step named "CombineItems" and sends the player back to OpenQuestSheet with a
    /// fixed English line.
    /// </summary>
    public void CombineItems()
    {
        if (tutorialPart == "CombineItems")
            StartCoroutine(TutorialCombineItems());
    }

    public IEnumerator TutorialCombineItems()
    {
        tutorialPart = "OpenQuestSheet";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "Open your quest sheet"));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "Open your quest sheet"));
        tutorialPart = "OpenQuestSheet";
    }

    /// <summary>
    /// Update calls this while the player is at x ≥ 52 and y ≤ 35 during Teleport.
    /// </summary>
    public void Teleported()
    {
        if (tutorialPart == "Teleport")
            StartCoroutine(TutorialTeleported());
    }

    /// <summary>
    /// Advances to QuickTeleport and names the quick-teleport key between two localized lines.
    /// </summary>
    public IEnumerator TutorialTeleported()
    {
        tutorialPart = "QuickTeleport";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_QuickTeleportK_1", "Dialogue") + " " + gc.cinematics.quickTeleportText + ". " + gc.nameDB.GetName("Tut_QuickTeleport_2", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_QuickTeleportJ_1", "Dialogue") + " " + gc.cinematics.quickTeleportText + ". " + gc.nameDB.GetName("Tut_QuickTeleport_2", "Dialogue")));
        tutorialPart = "QuickTeleport";
    }

    /// <summary>
    /// Update calls this when the player is at x ≥ 45 and y ≥ 62 during QuickTeleport and holds a
    /// Key.
    /// </summary>
    public void QuickTeleported()
    {
        if (tutorialPart == "QuickTeleport")
            StartCoroutine(TutorialQuickTeleported());
    }

    /// <summary>
    /// Advances to CompleteMission, shows the prompt, and walks the leader to (43.4, 70.4).
    /// </summary>
    public IEnumerator TutorialQuickTeleported()
    {
        tutorialPart = "CompleteMission";
        yield return new WaitForSeconds(0.5f);
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_CompleteMission", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_CompleteMission", "Dialogue")));
        tutorialPart = "CompleteMission";
        tutorialAgent.SetFinalDestPosition(new Vector2(43.4f, 70.4f));
        tutorialAgent.SetFinalDestObject(null);
        tutorialAgent.pathing = 1;
    }

    /// <summary>
    /// Starts the unskippable exit cinematic and sets the step to ExitTutorial before its dialogue
    /// runs.
    /// </summary>
    public void ExitTutorialCinematic()
    {
        gc.cinematics.cinematicPlayer = gc.playerAgent;
        gc.cinematics.canSkip = false;
        gc.cinematics.StartCinematic();
        gc.cinematics.currentCinematic = "ExitTutorial";
        StartCoroutine(ExitTutorialCinematic2());
        gc.cinematics.HideInterface();
        tutorialPart = "ExitTutorial";
    }

    /// <summary>
    /// Plays the opening line (a laughing version if lostHealthGenerator is set), then one line
    /// chosen by tutorialPeopleKilled for counts 1 to 4. If the count is outside that range, no
    /// line starts and the wait that follows sees finished as the previous line left it. A
    /// burger-dependent line comes last before CompleteMission is called.
    /// </summary>
    public IEnumerator ExitTutorialCinematic2()
    {
        gc.mainGUI.HideDialogueBox();
        gc.cinematics.cameraFocus = tutorialAgent.tr;
        yield return new WaitForSeconds(0.2f);
        tutorialAgent.movement.RotateToObject(gc.playerAgent.gameObject);
        gc.playerAgent.movement.RotateToObject(tutorialAgent.gameObject);
        SetDialogueBox("Large");
        gc.mainGUI.ShowDialogueBox();
        if (lostHealthGenerator)
        {
            gc.audioHandler.Play(tutorialAgent, "AgentLaugh");
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ExitTutorial_1A", "Dialogue")));
        }
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ExitTutorial_1B", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ExitTutorial_1C", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        if (tutorialPeopleKilled == 1)
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ExitTutorial_3A", "Dialogue")));
        if (tutorialPeopleKilled == 2)
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ExitTutorial_3B", "Dialogue")));
        if (tutorialPeopleKilled == 3)
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ExitTutorial_3C", "Dialogue")));
        if (tutorialPeopleKilled == 4)
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ExitTutorial_3D", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ExitTutorial_2", "Dialogue")));
        while (!gc.dialogueBox.finished)
            yield return null;
        // Reaching the health step, which spawns the burger, sets tutorialSeeDoctor in the big
        // session data and adds one more line.
        if (spawnedBaconCheeseburger)
        {
            gc.sessionDataBig.tutorialSeeDoctor = true;
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ExitTutorial_4", "Dialogue")));
            while (!gc.dialogueBox.finished)
                yield return null;
        }
        gc.mainGUI.HideDialogueBox();
        gc.cinematics.EndCinematic();
        tutorialAgent.StopInteraction();
        // The flag is set before CompleteMission is called, so that call shows the exit prompt
        // instead of starting this cinematic again.
        didExitTutorialCinematic = true;
        CompleteMission();
    }

    /// <summary>
    /// During CompleteMission or ExitTutorial, the first call plays the exit cinematic and later
    /// calls show the exit prompt. Other steps ignore it.
    /// </summary>
    public void CompleteMission()
    {
        if (tutorialPart == "CompleteMission" || tutorialPart == "ExitTutorial")
        {
            if (didExitTutorialCinematic)
            {
                StartCoroutine(TutorialCompletedMission());
            }
            else
                ExitTutorialCinematic();
        }
    }

    /// <summary>
    /// Sets ExitTutorial, switches back to the small box, and shows the final exit prompt.
    /// StartCurrentPart repeats this same routine for ExitTutorial.
    /// </summary>
    public IEnumerator TutorialCompletedMission()
    {
        tutorialPart = "ExitTutorial";
        yield return new WaitForSeconds(0.5f);
        SetDialogueBox("Small");
        gc.mainGUI.ShowDialogueBox();
        if (gc.playerAgent.controllerType == "Keyboard")
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ExitTutorial_7", "Dialogue")));
        else
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, gc.nameDB.GetName("Tut_ExitTutorial_7", "Dialogue")));
        tutorialPart = "ExitTutorial";
    }

    /// <summary>
    /// The first matching branch wins. The inventory, character-sheet and quest-sheet branches also
    /// need the matching mainGUI opened flag to be true. ObjectInfo needs only the interface name
    /// and the step.
    /// </summary>
    public void OpenedInterface(string interfaceType)
    {
        if (gc.mainGUI.openedInventory && interfaceType == "Inventory" && tutorialPart == "OpenInventory")
            StartCoroutine(TutorialOpenInventory());
        else if (gc.mainGUI.openedCharacterSheet && interfaceType == "CharacterSheet" && tutorialPart == "OpenCharacterSheet")
            StartCoroutine(TutorialOpenCharacterSheet());
        else if (gc.mainGUI.openedQuestSheet && interfaceType == "QuestSheet" && tutorialPart == "OpenQuestSheet")
            StartCoroutine(TutorialOpenQuestSheet());
        else if (interfaceType == "ObjectInfo" && tutorialPart == "OpenObjectInfo")
            StartCoroutine(TutorialOpenObjectInfo());
    }

    /// <summary>
    /// Ignores players (isPlayer above 0) and ResistanceLeaders. A dead Shopkeeper starts the
    /// shopkeeper reaction, and a dead Bouncer is handled as if it had been tranquilized. Any other
    /// agent is ignored.
    /// </summary>
    public void KillAgent(Agent myAgent)
    {
        if (myAgent.isPlayer > 0)
            return;
        if (myAgent.agentName == "ResistanceLeader")
            return;
        if (myAgent.agentName == "Shopkeeper")
            StartCoroutine(TutorialKilledShopkeeper());
        else if (myAgent.agentName == "Bouncer")
            StartCoroutine(TutorialKilledBouncer());
    }

    /// <summary>
    /// Acts only during MeleeTargetWithWeapon. The repeat runs TutorialMeleeTarget, which does not
    /// spawn a second bat because gaveBaseballBat is already set.
    /// </summary>
    public void OutOfMelee()
    {
        if (tutorialPart == "MeleeTargetWithWeapon")
            StartCoroutine(TutorialOutOfMelee());
    }

    /// <summary>
    /// The usual 0.6-second check of the saved step, then a fixed line, then a repeat of the prompt
    /// 2 seconds later if the step has still not changed.
    /// </summary>
    public IEnumerator TutorialOutOfMelee()
    {
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(0.6f);
        if (tempTutorialPart == tutorialPart)
        {
            gc.mainGUI.ShowDialogueBox();
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "Broke melee!"));
            yield return new WaitForSeconds(2.0f);
            if (tempTutorialPart == tutorialPart)
                StartCurrentPart();
        }
    }

    /// <summary>
    /// Acts only during ShootTarget. The repeat it may trigger runs TutorialCycleWeapon, which
    /// moves the step to TranquilizeTarget.
    /// </summary>
    public void OutOfBullets()
    {
        if (tutorialPart == "ShootTarget")
            StartCoroutine(TutorialOutOfBullets());
    }

    public IEnumerator TutorialOutOfBullets()
    {
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(0.6f);
        if (tempTutorialPart == tutorialPart)
        {
            gc.mainGUI.ShowDialogueBox();
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "Out of bullets!"));
            yield return new WaitForSeconds(2.0f);
            if (tempTutorialPart == tutorialPart)
                StartCurrentPart();
        }
    }

    /// <summary>
    /// Acts only during QuickHealth. The repeat runs TutorialLoseHealth with steppedNearLaser set,
    /// so the prompt shows again, but no second burger appears because spawnedBaconCheeseburger is
    /// already set.
    /// </summary>
    public void OutOfMeds()
    {
        if (tutorialPart == "QuickHealth")
            StartCoroutine(TutorialOutOfMeds());
    }

    public IEnumerator TutorialOutOfMeds()
    {
        string tempTutorialPart = tutorialPart;
        yield return new WaitForSeconds(0.6f);
        if (tempTutorialPart == tutorialPart)
        {
            gc.mainGUI.ShowDialogueBox();
            StartCoroutine(gc.dialogueBox.ShowText(tutorialAgent, "Out of meds!"));
            yield return new WaitForSeconds(2.0f);
            if (tempTutorialPart == tutorialPart)
                StartCurrentPart();
        }
    }

    /// <summary>
    /// Repeats the prompt for the current step by running the coroutine that set that step, and
    /// that coroutine sets tutorialPart back to the same value. Example: during PurchaseItem it
    /// runs TutorialOpenDoor, which sets PurchaseItem and shows the purchase text again; money is
    /// not respawned because spawnedMoney is set. Steps without a case, such as Move, LogoFinished,
    /// OpenInventory and CombineItems, do nothing.
    /// </summary>
    public void StartCurrentPart()
    {
        switch (tutorialPart)
        {
            // For FirstMove it runs TutorialCinematic1, which repeats the whole setup and intro
            // rather than just the move prompt.
            case "FirstMove":
                StartCoroutine(TutorialCinematic1());
                break;
            case "InteractDoor":
                StartCoroutine(TutorialFirstMove());
                break;
            case "RetrieveFromChest":
                StartCoroutine(TutorialInteractDoor());
                break;
            case "OpenDoor":
                StartCoroutine(TutorialRetrieveFromChest());
                break;
            case "PurchaseItem":
                StartCoroutine(TutorialOpenDoor());
                break;
            case "TargetSomething":
                StartCoroutine(TutorialPurchaseItem());
                break;
            case "OpenQuestSheet":
                // Clears the once-only guard so the quest-sheet prompt can appear again.
                showedOpenQuestSheetDialogue = false;
                StartCoroutine(TutorialTargetSomething());
                break;
            case "OpenObjectInfo":
                showedOpenObjectInfoDialogue = false;
                StartCoroutine(TutorialOpenQuestSheet());
                break;
            case "UseItemInToolbar":
                StartCoroutine(TutorialOpenObjectInfo());
                break;
            case "OpenRedDoor":
                StartCoroutine(TutorialUseItemInToolbar());
                break;
            case "MeleeTarget":
                StartCoroutine(TutorialOpenRedDoor());
                break;
            case "MeleeTargetWithWeapon":
                StartCoroutine(TutorialMeleeTarget());
                break;
            case "CycleWeapon":
                StartCoroutine(TutorialMeleeTargetWithWeapon());
                break;
            // Both ShootTarget and TranquilizeTarget run TutorialCycleWeapon, which sets
            // TranquilizeTarget. So repeating ShootTarget also moves the step to
            // TranquilizeTarget.
            case "ShootTarget":
                StartCoroutine(TutorialCycleWeapon());
                break;
            case "TranquilizeTarget":
                StartCoroutine(TutorialCycleWeapon());
                break;
            case "UseKeyOnDoor":
                StartCoroutine(TutorialTranquilizeTarget());
                break;
            case "LoseHealth":
                StartCoroutine(TutorialUseKeyOnDoor());
                break;
            case "QuickHealth":
                // TutorialLoseHealth shows nothing unless this flag is true, so it has to be set
                // before the repeat.
                steppedNearLaser = true;
                StartCoroutine(TutorialLoseHealth());
                break;
            case "ThrowItemAtTarget":
                // TutorialQuickHealth needs either this flag or enteringTutorialQuickHealth. The
                // latter is false after the first run, so this flag is what makes the repeat show.
                steppedNearLaser = true;
                StartCoroutine(TutorialQuickHealth());
                break;
            case "UseSpecialAbility":
                StartCoroutine(TutorialThrowItemAtTarget());
                break;
            case "OpenCharacterSheet":
                StartCoroutine(TutorialUseSpecialAbility());
                break;
            case "Teleport":
                StartCoroutine(TutorialOpenCharacterSheet());
                break;
            case "QuickTeleport":
                StartCoroutine(TutorialTeleported());
                break;
            case "CompleteMission":
                StartCoroutine(TutorialQuickTeleported());
                break;
            case "ExitTutorial":
                StartCoroutine(TutorialCompletedMission());
                break;
        }
    }

    /// <summary>
    /// Spawns a tutorial item with effect and sound. By default it goes at a spot found near the
    /// player, using distances 0.32 and 0.96. The Key, Rock and BaconCheeseburger go at fixed
    /// points instead. The Key always gets count 1 and the ResistanceBase key fields, whatever
    /// numItems is passed.
    /// </summary>
    public void SpawnTutorialItem(string itemName, int numItems)
    {
        InvItem tempItem = new InvItem();
        tempItem.invItemName = itemName;
        tempItem.invItemCount = numItems;
        // The nearby spot is found even for the items that then override it with a fixed point.
        // Because it reads agent, the player agent must already be set.
        Vector2 spawnLoc = gc.tileInfo.FindLocationNearLocation(agent.tr.position, agent, 0.32f, 0.96f, true, false);
        if (itemName == "Key")
        {
            tempItem.invItemCount = 1;
            tempItem.invInterface = gc.mainGUI.invInterface;
            tempItem.specificChunk = 0;
            tempItem.specificSector = 0;
            tempItem.chunks.Add(0);
            tempItem.sectors.Add(0);
            tempItem.contents.Add("ResistanceBase");
            spawnLoc = new Vector2(55.3f, 32.8f);
        }
        else if (itemName == "Rock")
        {
            spawnLoc = new Vector2(47.0f, 62.0f);
        }
        else if (itemName == "BaconCheeseburger")
        {
            spawnLoc = new Vector2(48.0f, 62.0f);
        }
        // SetupDetails runs after the name, count and Key fields have been filled in. The spawned
        // item is then made pick-up-able.
        tempItem.SetupDetails();
        Item myItem = gc.spawnerMain.SpawnItem(spawnLoc, tempItem);
        myItem.SetCantPickUp(false);
        gc.spawnerMain.SpawnParticleEffect("Spawn", myItem.tr.position, 0.0f);
        gc.audioHandler.Play(myItem, "Spawn");
    }

    /// <summary>
    /// Does nothing until agent is set and unless gc.levelType is "Tutorial". The switch polls the
    /// steps that have no event hook. The laser boundary is checked for the player and every item
    /// on every frame whatever the step, since the handlers do their own step filtering. The rock
    /// block tracks when the player picks rocks up and then lets go of them.
    /// </summary>
    private void Update()
    {
        if (agent == null)
            return;
        if (gc.levelType == "Tutorial")
        {
            switch (tutorialPart)
            {
                case "FirstMove":
                    // Example: from (56.4, 36.2), reaching (56.4, 38.8) gives a distance of 2.6,
                    // which is more than 2.56, so the step fires. The zero-vector test blocks this
                    // before FirstDialogue2 has recorded the starting position.
                    if (Vector2.Distance(agent.tr.position, agentInitialPosition) > 2.56f && agentInitialPosition != Vector3.zero)
                        FirstMove();
                    break;
                case "RetrieveFromChest":
                    if (agent.inventory.HasItem("Lockpick"))
                        RetrieveFromChest();
                    break;
                case "PurchaseItem":
                    if (agent.inventory.HasItem("HackingTool"))
                        PurchaseItem();
                    break;
                case "UseItemInToolbar":
                    if (agent.tr.position.x <= 41 && agent.tr.position.y >= 50.5f)
                        UseItemInToolbar();
                    break;
                case "Teleport":
                    if (agent.tr.position.x >= 52 && agent.tr.position.y <= 35)
                        Teleported();
                    break;
                case "QuickTeleport":
                    if (agent.tr.position.x >= 45 && agent.tr.position.y >= 62 && agent.inventory.HasItem("Key"))
                        QuickTeleported();
                    break;
            }
            // 63.26 is the y boundary that both laser handlers react to. Below it, nothing is
            // triggered.
            if (agent.tr.position.y > 63.26f)
                SteppedNearLaser();
            // Scans every item in gc.itemList every frame. ItemNearLaser decides from the step and
            // pickedUpRocks whether to move each one back.
            for (int i = 0; i < gc.itemList.Count; i++)
            {
                if (gc.itemList[i].tr.position.y > 63.26f)
                    ItemNearLaser(gc.itemList[i]);
            }
            // While the player holds a Rock, pickedUpRocks is set. On the first frame after that
            // with no Rock, whether dropped or thrown, droppedRocks is set and
            // TutorialDroppedRocks starts, only once.
            if (tutorialPart == "ThrowItemAtTarget")
            {
                if (gc.playerAgent.inventory.HasItem("Rock"))
                    pickedUpRocks = true;
                else if (!droppedRocks && pickedUpRocks)
                {
                    droppedRocks = true;
                    StartCoroutine(TutorialDroppedRocks());
                }
            }

        }
    }
}
