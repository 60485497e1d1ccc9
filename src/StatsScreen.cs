/*
 * Shows one player's end-of-floor statistics panel, keeps its text current every frame, and once
 * the floor is finished hands out skill-point bonuses and unlocks before moving the game on.
 * Update calls ShowStats on every frame while the canvas is enabled and the panel is not frozen.
 * ShowStats compares each stat with the value it cached on the previous call and rewrites only the
 * lines that changed. Through the gavePoints flag it also runs DoStatsScreenUnlocks once per
 * floor. Player input reaches Continue, which freezes the panel through dontChangeStats and calls
 * NextStep; that opens the trait menu or a level-feelings menu, or starts the next level load. In
 * co-op and four-player modes, FourPlayerExitCoroutine polls until every player has spent their
 * levels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StatsScreen : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake from the static GameController.gameController, so that must already be
    /// assigned when this Awake runs; every later method dereferences it without a null check.
    /// </summary>
    private GameController gc;
    /// <summary>
    /// Cached transform, used as the root for the child lookups in Awake and for repositioning in
    /// ShowStats.
    /// </summary>
    private Transform tr;

    // Dynamic
    public Agent agent;
    public Canvas canvas;
    public bool hasCanvas;
    /// <summary>
    /// Awake binds these to direct children by name. In four-player mode Start rebinds them to
    /// same-named children under the scroll view's Content object, so a name change in either
    /// hierarchy breaks the lookup.
    /// </summary>
    public Text top, killed, knockedOut, indirectlyKilled, innocentsKilled, angered, damageTaken, timeTaken;
    public Text destruction, stoleItems, floorNum, totalDeaths, deathMethod, deathKiller;
    /// <summary>
    /// Besides showing the prompt, its active state doubles as a "not yet confirmed" flag: Continue
    /// hides it, and the multi-player all-done check reads it on every player's panel.
    /// </summary>
    public Text instructionText;
    /// <summary>
    /// When true, Update stops calling ShowStats and the panel text stays as it was. Continue sets
    /// it just before NextStep, and RevertValues clears it.
    /// </summary>
    public bool dontChangeStats;
    /// <summary>
    /// gavePoints makes DoStatsScreenUnlocks run at most once per floor; gaveHighScore makes the
    /// death-branch analytics report run at most once.
    /// </summary>
    public bool gavePoints, gaveHighScore;
    /// <summary>
    /// These force every stat line to be written on the first ShowStats call in each branch.
    /// Without them, a stat still equal to its cached value would never be drawn; for example, 0
    /// kills matches the initial previousKilled of 0.
    /// </summary>
    public bool firstTimeNormal, firstTimeDeath;
    /// <summary>
    /// Seconds that have passed, added in Update. ShowStats resets it to 0 when points are given,
    /// and Continue ignores input until it reaches 0.5.
    /// </summary>
    public float timeToNextStep;
    /// <summary>
    /// When true, ShowStats skips DoStatsScreenUnlocks for this floor.
    /// </summary>
    public bool dontGiveBonuses;
    public Image backgroundImage, panelEdges;
    public Scrollbar myScrollbar;
    public ScrollRect scrollRect;
	/// <summary>
	/// Lower clamp for the content's anchored y position in DoScroll.
	/// </summary>
	float MinScroll = 177f;
    /// <summary>
    /// Recomputed on every DoScroll call from the current rect heights, so content that is resized
    /// is picked up automatically.
    /// </summary>
    float MaxScroll;
    /// <summary>
    /// Assigned only in Start's four-player branch; in other modes it keeps its default of 0.
    /// </summary>
    float ScrollSpeed;
    /// <summary>
    /// ContentRef is the scroll view's Content rect and TransRef is the scrollbar's rect. Both are
    /// assigned only in four-player mode.
    /// </summary>
    RectTransform ContentRef, TransRef;

    // Four player mode
    private GameObject instructionTextFourPlayer;
    /// <summary>
    /// Looked up in ShowStats on the first frame the panel is shown, and only for players who are
    /// not on a keyboard.
    /// </summary>
    private Text instructionText1FourPlayer;
    private Image instructionTextImage1FourPlayer;

    // Dynamic
    public int previousKilled, previousKnockedOut, previousIndirectlyKilled, previousInnocentsKilled, previousAngered, previousDamageTaken;
    public float previousTimeTaken;
    public int previousDestruction, previousStoleItems, previousTotalDeaths;
    /// <summary>
    /// Set by Update after each ShowStats call and cleared on frames where stats are not shown.
    /// ShowStats reads false as "this is the first frame of showing" and uses it to reset the
    /// scrollbar and build the controller prompt.
    /// </summary>
    public bool wasShowingStats;
	
    /// <summary>
    /// Binds every label and image by child name. If a child is missing, Find returns null and the
    /// chained GetComponent throws, so the names must match the prefab. Both first-time flags start
    /// true so the first ShowStats call writes every line.
    /// </summary>
    void Awake()
    {
        // Set up references
        gc = GameController.gameController;
        tr = transform;

		top = tr.Find ("StatTop").GetComponent<Text>();
        canvas = GetComponent<Canvas>();
        killed = tr.Find("StatKilled").GetComponent<Text>();
        knockedOut = tr.Find("StatKnockedOut").GetComponent<Text>();
        innocentsKilled = tr.Find("StatInnocentsKilled").GetComponent<Text>();
        angered = tr.Find("StatAngered").GetComponent<Text>();
        damageTaken = tr.Find("StatDamageTaken").GetComponent<Text>();
        timeTaken = tr.Find("StatTimeTaken").GetComponent<Text>();
        destruction = tr.Find("StatDestruction").GetComponent<Text>();
        stoleItems = tr.Find("StatStoleItems").GetComponent<Text>();
        floorNum = tr.Find("StatFloorNum").GetComponent<Text>();
        totalDeaths = tr.Find("StatTotalDeaths").GetComponent<Text>();
        deathMethod = tr.Find("StatDeathMethod").GetComponent<Text>();
        deathKiller = tr.Find("StatDeathKiller").GetComponent<Text>();
        instructionText = tr.Find("InstructionText").GetComponent<Text>();
        backgroundImage = tr.Find("Image").GetComponent<Image>();
        panelEdges = tr.Find("PanelEdges").GetComponent<Image>();
        myScrollbar = transform.Find("ScrollbarStatsScreen").GetComponent<Scrollbar>();
        scrollRect = transform.Find("ScrollViewStatsScreen").GetComponent<ScrollRect>();

        firstTimeNormal = true;
        firstTimeDeath = true;
    }

    /// <summary>
    /// Runs after every Awake, so gc and the Awake references are already set. In four-player mode
    /// it swaps the labels to the scrollable copies and shrinks the panel. With the font option on,
    /// it applies gc.SetFont to every Text child.
    /// </summary>
    void Start()
    {
        // Changes stat screen contents because it's 4 player mode
        if (gc.fourPlayerMode == true)
        {
            // New references
            Transform newStatHolder = transform.Find("ScrollViewStatsScreen").transform.Find("Content").transform;
            
            ContentRef = newStatHolder.GetComponent<RectTransform>();
            TransRef = myScrollbar.GetComponent<RectTransform>();
            // Each unit of scrollDelta moves the content 100 units along y.
            ScrollSpeed = 100;

			top = newStatHolder.transform.Find("StatTop").GetComponent<Text>();
            killed = newStatHolder.transform.Find("StatKilled").GetComponent<Text>();
            knockedOut = newStatHolder.transform.Find("StatKnockedOut").GetComponent<Text>();
            innocentsKilled = newStatHolder.transform.Find("StatInnocentsKilled").GetComponent<Text>();
            angered = newStatHolder.transform.Find("StatAngered").GetComponent<Text>();
            damageTaken = newStatHolder.transform.Find("StatDamageTaken").GetComponent<Text>();
            timeTaken = newStatHolder.transform.Find("StatTimeTaken").GetComponent<Text>();
            destruction = newStatHolder.transform.Find("StatDestruction").GetComponent<Text>();
            stoleItems = newStatHolder.transform.Find("StatStoleItems").GetComponent<Text>();
            floorNum = newStatHolder.transform.Find("StatFloorNum").GetComponent<Text>();
            totalDeaths = newStatHolder.transform.Find("StatTotalDeaths").GetComponent<Text>();
            deathMethod = newStatHolder.transform.Find("StatDeathMethod").GetComponent<Text>();
            deathKiller = newStatHolder.transform.Find("StatDeathKiller").GetComponent<Text>();

            // Change size
            backgroundImage.GetComponent<RectTransform>().sizeDelta = new Vector2(376, 432);
            panelEdges.GetComponent<RectTransform>().sizeDelta = new Vector2(376, 432);

            backgroundImage.GetComponent<RectTransform>().localPosition = new Vector2(10f, 186f);
            panelEdges.GetComponent<RectTransform>().localPosition = new Vector2(10f, 186f);

            // Only y changes; the current x is kept.
            instructionText.rectTransform.localPosition = new Vector2(instructionText.rectTransform.localPosition.x, -80f);
        }

        if (gc.changeFont == true)
        {
            // Passing true includes inactive children, so labels hidden now still get the font.
            Text[] texts = tr.GetComponentsInChildren<Text>(true);

            foreach (Text text in texts)
            {
                gc.SetFont(text);
            }
        }
    }

    /// <summary>
    /// Returns the per-floor state to what Awake set: first-time flags on, freezing and bonus
    /// guards off, timer and every cached previous value at zero. This lets the same component show
    /// the next floor's stats from scratch.
    /// </summary>
    public void RevertValues()
    {
        firstTimeNormal = true;
        firstTimeDeath = true;

        dontChangeStats = false;
        gavePoints = false;
        gaveHighScore = false;
        timeToNextStep = 0;
        dontGiveBonuses = false;

        previousKilled = 0;
        previousKnockedOut = 0;
        previousIndirectlyKilled = 0;
        previousInnocentsKilled = 0;
        previousAngered = 0;
        previousDamageTaken = 0;
        previousTimeTaken = 0;
        previousDestruction = 0;
        previousStoleItems = 0;
        previousTotalDeaths = 0;

        wasShowingStats = false;

        // Continue hid this line. Reactivating it makes the player confirm again and keeps the
        // multi-player all-done check from passing too early.
        instructionText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Awards skill-point bonuses and unlocks for the finished floor. agentNum indexes the gc.stats
    /// arrays directly. The session quest arrays are indexed with agent.isPlayer - 1, while
    /// usedOnlyFists is indexed with agent.isPlayer as it stands. Its only caller in this class is
    /// ShowStats, which calls it once per floor through the gavePoints guard.
    /// </summary>
    public void DoStatsScreenUnlocks(int agentNum)
    {
        // The QuickGame challenge changes which floors count as the last of an area, both in the
        // quest check and in the floor-progress unlocks.
        bool quickGame = (gc.challenges.Contains("QuickGame"));
        bool doBonusForCompletingQuest = false;

        // Gets levels for completing the big quest - but only if agent is able to permit a quest
        if (gc.quests.CanHaveBigQuest(agent.agentName))
        {
            // Quest is based on total number of items in game or floor
            if (gc.quests.BigQuestBasedOnTotal(agent))
            {
                // Gives bonus levels if completes quest in an area
                if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                {
                    agent.skillPoints.AddPoints("BigQuestBonusFloor");
                }

                // If this is the last floor in the area, gives bonus levels for completing the area's quest
                if ((!quickGame && (gc.sessionDataBig.curLevel == 3 ||
                     gc.sessionDataBig.curLevel == 6 ||
                     gc.sessionDataBig.curLevel == 9 ||
                     gc.sessionDataBig.curLevel == 12 ||
                     gc.sessionDataBig.curLevel == 15))

                    || (quickGame && (gc.sessionDataBig.curLevel == 2 ||
                    gc.sessionDataBig.curLevel == 4 ||
                    gc.sessionDataBig.curLevel == 6 ||
                    gc.sessionDataBig.curLevel == 8 ||
                    gc.sessionDataBig.curLevel == 10)))
                {
                    if (gc.quests.CheckIfBigQuestCompleteTheme(agent, false))
                    {
                        doBonusForCompletingQuest = true;
                    }
                }
            }
            // Quest is based on specific item for agent
            else if (agent.objectMultExtraVars.bigQuestObjectCountTotal != 0)
            {
                // Completed quest
                if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                {
                    // Here the area check runs only after the floor's quest succeeded, and there
                    // is no area-final floor test as in the total-based branch.
                    agent.skillPoints.AddPoints("BigQuestBonusFloor");

                    // If this is the last floor in the area, gives bonus levels for completing the area's quest
                    if (gc.quests.CheckIfBigQuestCompleteTheme(agent, false))
                    {
                        doBonusForCompletingQuest = true;
                    }
                }
                // Failed quest
                else
                {
                    // A failed floor marks the game-level status failed unless it is in one of the
                    // two waiting states. The area-level status becomes failed unless it is
                    // waiting for the next area, so those states survive a failure.
                    if (gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1] != "QuestWaitForNextGame" &&
                        gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1] != "QuestStartFromBeginning")
                    {
                        gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1] = "QuestFailed";
                    }

                    if (gc.sessionData.bigQuestStatusTheme[agent.isPlayer - 1] != "QuestWaitForNextArea")
                    {
                        gc.sessionData.bigQuestStatusTheme[agent.isPlayer - 1] = "QuestFailed";
                    }
                }
            }
            else
            {
                // Reached when the quest is neither total-based nor tied to a nonzero object
                // count; only the area completion is checked.
                if (gc.quests.CheckIfBigQuestCompleteTheme(agent, false))
                {
                    doBonusForCompletingQuest = true;
                }
            }

            // Give bonus skill points
            if (doBonusForCompletingQuest)
            {
                // The bonus key follows the current theme; a theme other than these five gets no
                // bonus even when the quest is complete.
                if (gc.levelTheme == (int)level.Slums)
                {
                    agent.skillPoints.AddPoints("BigQuestBonusSlums");
                }
                else if (gc.levelTheme == (int)level.Industrial)
                {
                    agent.skillPoints.AddPoints("BigQuestBonusIndustrial");
                }
                else if (gc.levelTheme == (int)level.Park)
                {
                    agent.skillPoints.AddPoints("BigQuestBonusPark");
                }
                else if (gc.levelTheme == (int)level.Downtown)
                {
                    agent.skillPoints.AddPoints("BigQuestBonusDowntown");
                }
                else if (gc.levelTheme == (int)level.Uptown)
                {
                    agent.skillPoints.AddPoints("BigQuestBonusUptown");
                }
            }

            // Adds this floor's quest object count to both the game and area totals. Only the game
            // array is checked for null before both are written.
            if (gc.sessionData.bigQuestCountGame != null)
            {
                gc.sessionData.bigQuestCountGame[agent.isPlayer - 1] += agent.objectMultExtraVars.bigQuestObjectCount;
                gc.sessionData.bigQuestCountTheme[agent.isPlayer - 1] += agent.objectMultExtraVars.bigQuestObjectCount;
            }
        }

        // These flags are filled in by the skill-point checks below and read later by the Assassin
        // and Wrestler unlocks.
        bool noAngerLevel = false;
        bool noKillLevel = false;
        bool onlyFists = false;

        // NoGuns and OnlyFists can both be awarded: a floor with no gun and no melee use earns
        // both.
        if (gc.stats.gunsUsed[agentNum] == false)
        {
            agent.skillPoints.AddPoints("NoGuns");
        }
        if (gc.stats.meleeUsed[agentNum] == false && gc.stats.gunsUsed[agentNum] == false)
        {
            agent.skillPoints.AddPoints("OnlyFists");
            onlyFists = true;
        }

        // The two destruction checks do not overlap. For example, 30 earns Destruction, 0 earns
        // NoDestruction, and 75 also earns the Athlete unlock further down.
        if (gc.stats.destruction[agentNum] >= 30)
        {
            agent.skillPoints.AddPoints("Destruction");
        }
        if (gc.stats.destruction[agentNum] == 0)
        {
            agent.skillPoints.AddPoints("NoDestruction");
        }
        if (gc.stats.stoleItems[agentNum] >= 15)
        {
            agent.skillPoints.AddPoints("StoleLots");
        }

        if (gc.stats.angered[agentNum] == 0)
        {
            agent.skillPoints.AddPoints("NoAngerLevel");
            noAngerLevel = true;
        }

        // Both direct and indirect kills must be zero, so a single indirect kill loses NoKillLevel
        // and, with it, the Assassin unlock.
        if (gc.stats.killed[agentNum] == 0 && gc.stats.indirectlyKilled[agentNum] == 0)
        {
            agent.skillPoints.AddPoints("NoKillLevel");
            noKillLevel = true;
        }
        if (gc.stats.killed[agentNum] >= 20)
        {
            agent.skillPoints.AddPoints("Massacre");
        }
        if (gc.stats.knockedOut[agentNum] >= 20)
        {
            agent.skillPoints.AddPoints("ManySleeping");
        }

        if (gc.stats.damageTaken[agentNum] == 0)
        {
            agent.skillPoints.AddPoints("NoDamageTaken");
        }
        // timeTaken is in seconds, as shown by ShowStats dividing it by 60 for minutes. A floor
        // taking 119.9 earns TimeBonus; one taking 120 does not.
        if (gc.stats.timeTaken[agentNum] < 120)
        {
            agent.skillPoints.AddPoints("TimeBonus");
        }

        // Unlocks

        gc.unlocks.DoUnlock("CompleteAnyLevel", "Extra");

        // Floor-based unlocks apply only in a run without theme-removing, random-theme or
        // quick-game challenges. The else-if chain gives at most one result per floor, and the
        // later floors also require the level4Ready or level5Ready flags.
        if (!(gc.challenges.Contains("NoSlums") || gc.challenges.Contains("NoIndustrial") ||
            gc.challenges.Contains("NoPark") || gc.challenges.Contains("NoDowntown") ||
            gc.challenges.Contains("NoUptown") || gc.challenges.Contains("RandomLevelThemes") ||
            gc.challenges.Contains("QuickGame")))
        {
            if (gc.sessionDataBig.curLevelEndless == 3)
            {
                gc.unlocks.DoUnlock("CompleteLevel1", "Extra");
                gc.unlocks.DoUnlock("NoSlums", "Challenge");
            }
            else if (gc.sessionDataBig.curLevelEndless == 6)
            {
                gc.unlocks.DoUnlock("CompleteLevel2", "Extra");
                gc.unlocks.DoUnlock("NoIndustrial", "Challenge");
            }
            else if (gc.sessionDataBig.curLevelEndless == 9)
            {
                gc.unlocks.DoUnlock("CompleteLevel3", "Extra");
                gc.unlocks.DoUnlock("NoPark", "Challenge");
            }
            else if (gc.sessionDataBig.curLevelEndless == 12 && gc.level4Ready)
            {
                gc.unlocks.DoUnlock("CompleteLevel4", "Extra");
                gc.unlocks.DoUnlock("NoDowntown", "Challenge");
            }
            else if (gc.sessionDataBig.curLevelEndless == 11 && gc.level4Ready)
            {
                gc.unlocks.DoUnlock("MixedUpLevels", "Challenge");
            }
            else if (gc.sessionDataBig.curLevelEndless == 13 && gc.level5Ready)
            {
                gc.unlocks.DoUnlock("QuickGame", "Challenge");
            }
            else if (gc.sessionDataBig.curLevelEndless == 14 && gc.level5Ready)
            {
                gc.unlocks.DoUnlock("RandomLevelThemes", "Challenge");
            }
            else if (gc.sessionDataBig.curLevelEndless == 15 && gc.level5Ready)
            {
                gc.unlocks.DoUnlock("CompleteLevel5", "Extra");
                gc.unlocks.DoUnlock("NoUptown", "Challenge");
            }
        }

        // Assassin requires no kills of either kind and a zero hostiled count.
        if (noKillLevel && gc.stats.hostiled[agentNum] == 0)
        {
            gc.unlocks.DoUnlock("Assassin", "Agent");
        }
        if (gc.stats.destruction[agentNum] >= 75)
        {
            gc.unlocks.DoUnlock("Athlete", "Agent");
        }
        if (gc.stats.killed[agentNum] >= 20)
        {
            gc.unlocks.DoUnlock("Cannibal", "Agent");
        }
        // Agents named Custom get no ShapeShifter progress and no floor progress. This challenge
        // list leaves out QuickGame, so each floor test checks !quickGame itself.
        if (agent.agentName != "Custom")
        {
            gc.unlocks.DoUnlockProgress("ShapeShifter", "Agent", agent.agentName);

            if (!(gc.challenges.Contains("NoSlums") || gc.challenges.Contains("NoIndustrial") ||
            gc.challenges.Contains("NoPark") || gc.challenges.Contains("NoDowntown") ||
            gc.challenges.Contains("NoUptown") || gc.challenges.Contains("RandomLevelThemes")))
            {
                if (gc.sessionDataBig.curLevelEndless == 3 && !quickGame)
                {
                    gc.unlocks.DoUnlockProgress("Floor2", "Floor", agent.agentName);
                }
                else if (gc.sessionDataBig.curLevelEndless == 6 && !quickGame)
                {
                    gc.unlocks.DoUnlockProgress("Floor3", "Floor", agent.agentName);
                }
                else if (gc.sessionDataBig.curLevelEndless == 9 && gc.level4Ready && !quickGame)
                {
                    gc.unlocks.DoUnlockProgress("Floor4", "Floor", agent.agentName);
                }
                else if (gc.sessionDataBig.curLevelEndless == 12 && gc.level5Ready && !quickGame)
                {
                    gc.unlocks.DoUnlockProgress("Floor5", "Floor", agent.agentName);
                }
                
            }
        }
        // TimeLimit2 is unlocked on the last floor of a TimeLimit run: floor 12 when level 5 is
        // not ready, floor 15 when it is and the run is not a quick game.
        if ((!gc.level5Ready && (gc.sessionDataBig.curLevelEndless == 12)) ||
            (gc.level5Ready && gc.sessionDataBig.curLevelEndless == 15 && !quickGame))
        {
            if (gc.challenges.Contains("TimeLimit"))
            {
                gc.unlocks.DoUnlock("TimeLimit2", "Challenge");
            }
        }
        if (gc.challenges.Contains("TimeLimit"))
        {
            gc.unlocks.DoUnlock("TimeLimitQuestsGiveMoreTime", "Challenge");
        }

        // Counts fist-only floors among floors 1 to 3 of a non-quick run, and unlocks Wrestler
        // when the count reaches 3. The counter is reset only inside this block, so only after a
        // fist-only floor 3. For example, fists on floors 1, 2 and 3 gives counts 1, 2, 3, then
        // the unlock, then 0.
        if (onlyFists)
        {
            if (gc.sessionDataBig.curLevelEndless >= 1 && gc.sessionDataBig.curLevelEndless <= 3 && !quickGame)
            {
                gc.sessionData.usedOnlyFists[agent.isPlayer] += 1;
                if (gc.sessionData.usedOnlyFists[agent.isPlayer] == 3)
                {
                    gc.unlocks.DoUnlock("Wrestler", "Agent");
                }
            }
            if (gc.sessionDataBig.curLevelEndless == 3 && !quickGame)
            {
                gc.sessionData.usedOnlyFists[agent.isPlayer] = 0;
            }
        }
        if (agent.agentName == "Vampire" && gc.sessionDataBig.curLevelEndless == 3 && !quickGame)
        {
            gc.unlocks.DoUnlock("Zombie", "Agent");
        }

        // Each local player starts as "hated by all"; non-local players start false, so they can
        // never trigger the unlock. Any living non-player agent that has no employer, is not an
        // object agent and is not Hateful clears the flag. If no agent qualifies, the flag stays
        // true.
        foreach (Agent playerAgent in gc.playerAgentList)
        {
            bool hatesAllPlayers = playerAgent.localPlayer;

            if (playerAgent.localPlayer == true)
            {
                for (int i = 0; i < gc.agentList.Count; i++)
                {
                    // Goes through all non-player agents not-dead who are not employees, and see if they all hate the player
                    Agent agent2 = gc.agentList[i];
                    if (agent2.isPlayer == 0 && !agent2.dead && agent2.employer == null && !agent2.objectAgent &&
                        agent2.relationships.GetRel(playerAgent) != "Hateful")
                    {
                        hatesAllPlayers = false;
                        break;
                    }
                }
            }

            if (hatesAllPlayers)
            {
                gc.unlocks.DoUnlock("EveryoneHatesYou", "Challenge");
                // One unlock is enough, so the loop stops at the first player who qualifies.
                break;
            }
        }
    }

    /// <summary>
    /// Fills the panel for this agent. Update calls it on every frame until the stats are frozen.
    /// The death branch shows only session totals, while the normal branch shows "this floor |
    /// total". Both rebuild a line only when its stat changed or on the branch's first call, then
    /// cache the current values for the next frame.
    /// </summary>
    public void ShowStats()
    {
        // isPlayer is used directly as the index into gc.stats and sessionData.endStats.
        int agentNum = agent.isPlayer;

        // Four-player placement: players 1 and 2 go on the upper row and players 3 and 4 on the
        // lower row when the parent is MainGUI, otherwise y is 60. After the floor is finished,
        // odd-numbered players move to x -720 and even-numbered players to 694.
        if (gc.fourPlayerMode == true)
        {
            if (agent.isPlayer == 1 || agent.isPlayer == 2)
            {
                if (transform.parent.name == "MainGUI")
                {
                    transform.localPosition = new Vector2(transform.localPosition.x, 120f);
                }
                else
                {
                    transform.localPosition = new Vector2(transform.localPosition.x, 60f);
                }
            }
            else if (agent.isPlayer == 3 || agent.isPlayer == 4)
            {
                if (transform.parent.name == "MainGUI")
                {
                    transform.localPosition = new Vector2(transform.localPosition.x, -404f);
                }
                else
                {
                    transform.localPosition = new Vector2(transform.localPosition.x, 60f);
                }
            }

            if (gc.finishedLevel == true)
            {
                if (agent.isPlayer == 1 || agent.isPlayer == 3)
                {
                    tr.localPosition = new Vector2(-720f, tr.localPosition.y);
                }
                else
                {
                    tr.localPosition = new Vector2(694f, tr.localPosition.y);
                }
            }

            // Scrollbar value
            if (wasShowingStats == false)
            {
                myScrollbar.value = 1;

                if (agent.controllerTypeSpecific != "Keyboard")
                {
                    instructionTextFourPlayer = transform.Find("InstructionTextFourPlayer").gameObject;
                    instructionText1FourPlayer = transform.Find("InstructionTextFourPlayer").transform.Find("InstructionText1").GetComponent<Text>();
                    instructionTextImage1FourPlayer = transform.Find("InstructionTextFourPlayer").transform.Find("InstructionTextImage1").GetComponent<Image>();

                    instructionTextFourPlayer.SetActive(true);
                    instructionText1FourPlayer.gameObject.SetActive(true);
                    instructionTextImage1FourPlayer.gameObject.SetActive(true);

                    instructionText1FourPlayer.text = gc.nameDB.GetName("CharacterSheetInstr", "Interface");

                    // Under MainGUI the prompt shows the left analog stick sprite; elsewhere it
                    // shows the D-pad.
                    if (transform.parent.name == "MainGUI")
                    {
                        instructionTextImage1FourPlayer.sprite = gc.playerControl.buttonAnalogL;
                    }
                    else
                    {
                        instructionTextImage1FourPlayer.sprite = gc.playerControl.buttonDPad;
                    }
                }
            }
        }
        else
        {
            // Outside four-player mode the scrollbar object is destroyed and the field nulled, so
            // this happens only once.
            if (myScrollbar != null)
            {
                Destroy(myScrollbar.gameObject);
                myScrollbar = null;
            }
        }

        // Set up time
        string minsText;
        // Example: timeTaken 125.7 gives mins 2 ("02") and secs floor(5.7) = 5 ("05"), shown as
        // 02:05. The total adds endStats.timeTaken from earlier floors before doing the same
        // split.
        float mins = Mathf.Floor(gc.stats.timeTaken[agentNum] / 60);
        minsText = mins.ToString("00");

        string secsText;
        float secs = Mathf.Floor(gc.stats.timeTaken[agentNum] % 60);
        secsText = secs.ToString("00");

        string minsTotalText;
        float minsTotal = Mathf.Floor((gc.stats.timeTaken[agentNum] + gc.sessionData.endStats[agentNum].timeTaken) / 60);
        minsTotalText = minsTotal.ToString("00");

        float secsTotal = Mathf.Floor((gc.stats.timeTaken[agentNum] + gc.sessionData.endStats[agentNum].timeTaken) % 60);
        string secsTotalText = secsTotal.ToString("00");

        // Displays totals if dead, as well as floor number
        if (gc.mainGUI.questNotification.deathSequenceBegan == true)
        {
            top.text = "<color=yellow>- " + gc.nameDB.GetName("StatsTop2", "Interface") + " - </color>";

            // Each line is rebuilt only when its stat differs from the value cached on the last
            // call, or on the first death-branch call.
            if (previousKilled != gc.stats.killed[agentNum] || firstTimeDeath == true)
            {
                killed.text = "<color=cyan>" + gc.nameDB.GetName("StatsKilled", "Interface") + ": </color>" +
                    (gc.stats.killed[agentNum] + gc.sessionData.endStats[agentNum].killed);
            }
            if (previousKnockedOut != gc.stats.knockedOut[agentNum] || firstTimeDeath == true)
            {
                knockedOut.text = "<color=cyan>" + gc.nameDB.GetName("StatsKnockedOut", "Interface") + ": </color>" +
                    (gc.stats.knockedOut[agentNum] + gc.sessionData.endStats[agentNum].knockedOut);
            }
            if (previousAngered != gc.stats.angered[agentNum] || firstTimeDeath == true)
            {
                angered.text = "<color=cyan>" + gc.nameDB.GetName("StatsAngered", "Interface") + ": </color>" +
                    (gc.stats.angered[agentNum] + gc.sessionData.endStats[agentNum].angered);
            }
            if (previousInnocentsKilled != gc.stats.innocentsKilled[agentNum] || firstTimeDeath == true)
            {
                innocentsKilled.text = "<color=cyan>" + gc.nameDB.GetName("StatsInnocentsKilled", "Interface") + ": </color>" +
                    (gc.stats.innocentsKilled[agentNum] + gc.sessionData.endStats[agentNum].innocentsKilled);
            }
            if (previousDamageTaken != gc.stats.damageTaken[agentNum] || firstTimeDeath == true)
            {
                damageTaken.text = "<color=cyan>" + gc.nameDB.GetName("StatsDamageTaken", "Interface") + ": </color>" +
                    (gc.stats.damageTaken[agentNum] + gc.sessionData.endStats[agentNum].damageTaken);
            }
            if (previousTimeTaken != gc.stats.timeTaken[agentNum] || firstTimeDeath == true)
            {
                timeTaken.text = "<color=cyan>" + gc.nameDB.GetName("StatsTimeTaken", "Interface") + ": </color>" +
                    minsTotalText + ":" + secsTotalText;
            }
            if (previousDestruction != gc.stats.destruction[agentNum] || firstTimeDeath == true)
            {
                destruction.text = "<color=cyan>" + gc.nameDB.GetName("StatsDestruction", "Interface") + ": </color>" +
                    (gc.stats.destruction[agentNum] + gc.sessionData.endStats[agentNum].destruction);
            }
            if (previousStoleItems != gc.stats.stoleItems[agentNum] || firstTimeDeath == true)
            {
                stoleItems.text = "<color=cyan>" + gc.nameDB.GetName("StatsStoleItems", "Interface") + ": </color>" +
                    (gc.stats.stoleItems[agentNum] + gc.sessionData.endStats[agentNum].stoleItems);
            }
            // The floor line is rewritten on every call, with no change check.
            floorNum.text = "<color=cyan>" + gc.nameDB.GetName("StatsFloor", "Interface") + ": </color>" + gc.floorName;
            if (previousTotalDeaths != gc.sessionDataBig.totalDeaths || firstTimeDeath == true)
            {
                totalDeaths.text = "<color=cyan>" + gc.nameDB.GetName("StatsTotalDeaths", "Interface") + ": </color>" + gc.sessionDataBig.totalDeaths;
            }
            // The death method is first looked up as an interface entry. If the result contains
            // "E_", it is looked up again as an item name, then as an object name.
            deathMethod.text = "<color=cyan>" + gc.nameDB.GetName("StatsDeathMethod", "Interface") + ": </color>" + gc.nameDB.GetName("DeathMethod_" + agent.deathMethod, "Interface");
            if (deathMethod.text.Contains("E_"))
            {
                deathMethod.text = "<color=cyan>" + gc.nameDB.GetName("StatsDeathMethod", "Interface") + ": </color>" + gc.nameDB.GetName(agent.deathMethodItem, "Item");
            }
            if (deathMethod.text.Contains("E_"))
            {
                deathMethod.text = "<color=cyan>" + gc.nameDB.GetName("StatsDeathMethod", "Interface") + ": </color>" + gc.nameDB.GetName(agent.deathMethodObject, "Object");
            }

            // No killer line for these values; otherwise the killer's agent name is shown, or the
            // raw deathKiller string when the lookup result contains "E_".
            if (agent.deathKiller.Contains("Playerr") || agent.deathKiller == "Nature" || agent.deathKiller == "Self" || agent.deathKiller == string.Empty)
            {
                deathKiller.text = string.Empty;
            }
            else
            {
                deathKiller.text = "<color=cyan>" + gc.nameDB.GetName("StatsDeathKiller", "Interface") + ": </color>" + gc.nameDB.GetName(agent.deathKiller, "Agent");
                if (deathKiller.text.Contains("E_"))
                {
                    deathKiller.text = "<color=cyan>" + gc.nameDB.GetName("StatsDeathKiller", "Interface") + ": </color>" + agent.deathKiller;
                }
            }

            instructionText.text = string.Empty;

            // Reports the end of the game once
            if(!gaveHighScore)
            {
                gaveHighScore = true;

                Debug.Log("Player " + agent.isPlayer + " - deathMethod: " + agent.deathMethod + " - deathKiller: " + agent.deathKiller);

                gc.analyticsFunctions.SendData("EndGame");
            }

            firstTimeDeath = false;
        }
        // When just ending level normally -  displays current and total stats
        else
        {
            // Normal end of floor: every line shows this floor's value, then " | ", then the total
            // including endStats.
            top.text = "<color=yellow>" + gc.nameDB.GetName("StatsTop", "Interface") + " | " + gc.nameDB.GetName("StatsTopB", "Interface") + "</color>";

            if (previousKilled != gc.stats.killed[agentNum] || firstTimeNormal == true)
            {
                killed.text = "<color=cyan>" + gc.nameDB.GetName("StatsKilled", "Interface") + ": </color>" +
                    gc.stats.killed[agentNum] + " | " +
                    (gc.stats.killed[agentNum] + gc.sessionData.endStats[agentNum].killed);
            }
            if (previousKnockedOut != gc.stats.knockedOut[agentNum] || firstTimeNormal == true)
            {
                knockedOut.text = "<color=cyan>" + gc.nameDB.GetName("StatsKnockedOut", "Interface") + ": </color>" +
                    gc.stats.knockedOut[agentNum] + " | " +
                    (gc.stats.knockedOut[agentNum] + gc.sessionData.endStats[agentNum].knockedOut);
            }
            if (previousAngered != gc.stats.angered[agentNum] || firstTimeNormal == true)
            {
                angered.text = "<color=cyan>" + gc.nameDB.GetName("StatsAngered", "Interface") + ": </color>" +
                    gc.stats.angered[agentNum] + " | " +
                    (gc.stats.angered[agentNum] + gc.sessionData.endStats[agentNum].angered);
            }
            if (previousInnocentsKilled != gc.stats.innocentsKilled[agentNum] || firstTimeNormal == true)
            {
                innocentsKilled.text = "<color=cyan>" + gc.nameDB.GetName("StatsInnocentsKilled", "Interface") + ": </color>" +
                    gc.stats.innocentsKilled[agentNum] + " | " +
                    (gc.stats.innocentsKilled[agentNum] + gc.sessionData.endStats[agentNum].innocentsKilled);
            }
            if (previousDamageTaken != gc.stats.damageTaken[agentNum] || firstTimeNormal == true)
            {
                damageTaken.text = "<color=cyan>" + gc.nameDB.GetName("StatsDamageTaken", "Interface") + ": </color>" +
                    gc.stats.damageTaken[agentNum] + " | " +
                    (gc.stats.damageTaken[agentNum] + gc.sessionData.endStats[agentNum].damageTaken);
            }
            if (previousTimeTaken != gc.stats.timeTaken[agentNum] || firstTimeNormal == true)
            {
                timeTaken.text = "<color=cyan>" + gc.nameDB.GetName("StatsTimeTaken", "Interface") + ": </color>" +
                    minsText + ":" + secsText + " | " + minsTotalText + ":" + secsTotalText;
            }
            if (previousDestruction != gc.stats.destruction[agentNum] || firstTimeNormal == true)
            {
                destruction.text = "<color=cyan>" + gc.nameDB.GetName("StatsDestruction", "Interface") + ": </color>" +
                    gc.stats.destruction[agentNum] + " | " +
                    (gc.stats.destruction[agentNum] + gc.sessionData.endStats[agentNum].destruction);
            }
            if (previousStoleItems != gc.stats.stoleItems[agentNum] || firstTimeNormal == true)
            {
                stoleItems.text = "<color=cyan>" + gc.nameDB.GetName("StatsStoleItems", "Interface") + ": </color>" +
                    gc.stats.stoleItems[agentNum] + " | " +
                    (gc.stats.stoleItems[agentNum] + gc.sessionData.endStats[agentNum].stoleItems);
            }
            floorNum.text = "<color=cyan>" + gc.nameDB.GetName("StatsFloor", "Interface") + ": </color>" + gc.floorName;
            if (previousTotalDeaths != gc.sessionDataBig.totalDeaths || firstTimeNormal == true)
            {
                totalDeaths.text = "<color=cyan>" + gc.nameDB.GetName("StatsTotalDeaths", "Interface") + ": </color>" + gc.sessionDataBig.totalDeaths;
            }
            // Death-only lines are blanked in this branch.
            deathMethod.text = string.Empty;
            deathKiller.text = string.Empty;

            // The confirm prompt appears only after the floor is finished; keyboard players are
            // shown E and others A.
            if (gc.finishedLevel)
            {
                if (agent.controllerType == "Keyboard")
                {
                    instructionText.text = "<color=yellow>" + gc.nameDB.GetName("StatsInstr1", "Interface") + " E " +
                        gc.nameDB.GetName("StatsInstr2", "Interface") + "</color>";
                }
                else
                {
                    instructionText.text = "<color=yellow>" + gc.nameDB.GetName("StatsInstr1", "Interface") + " A " +
                        gc.nameDB.GetName("StatsInstr2", "Interface") + "</color>";
                }
            }

            // Runs once per floor. Resetting timeToNextStep makes Continue wait another half
            // second, and bonuses are given only to a living agent when they are allowed, outside
            // arcade mode and with endingState 0.
            if (gc.finishedLevel == true && gavePoints == false)
            {
                gavePoints = true;
                timeToNextStep = 0;

                if (agent.health != 0 && dontGiveBonuses == false && gc.arcadeMode == false && gc.ending.endingState == 0)
                {
                    DoStatsScreenUnlocks(agentNum);
                }
            }

            firstTimeNormal = false;
        }

        // Set previous values
        previousKilled = gc.stats.killed[agentNum];
        previousKnockedOut = gc.stats.knockedOut[agentNum];
        previousIndirectlyKilled = gc.stats.indirectlyKilled[agentNum];
        previousInnocentsKilled = gc.stats.innocentsKilled[agentNum];
        previousAngered = gc.stats.angered[agentNum];
        previousDamageTaken = gc.stats.damageTaken[agentNum];
        previousTimeTaken = gc.stats.timeTaken[agentNum];
        previousDestruction = gc.stats.destruction[agentNum];
        previousStoleItems = gc.stats.stoleItems[agentNum];
        previousTotalDeaths = gc.sessionDataBig.totalDeaths;
    }

    // Player inputs when looking at the stats
    public void Continue()
    {
        // Input counts only after half a second since the last reset, while the prompt is still
        // visible and the floor is finished. Hiding the prompt marks this player as done.
        if (timeToNextStep >= 0.5f && instructionText.gameObject.activeSelf && gc.finishedLevel)
        {
            instructionText.gameObject.SetActive(false);

            // Single player: nothing to wait for, so freeze the panel and move on at once.
            if (!gc.coopMode && !gc.fourPlayerMode)
            {
                dontChangeStats = true;
                NextStep();
            }
            else if (gc.coopMode || gc.fourPlayerMode)
            {
                // Check if other player is done
				bool allDone = true;

                // Every player's prompt must be hidden. This player's was just hidden, so the last
                // player to confirm is the one whose call runs NextStep.
                for (int i = 0; i < gc.playerAgentList.Count; i++)
                {
                    if (gc.playerAgentList[i].mainGUI.statsScreenScript.instructionText.gameObject.activeSelf)
                    {
						allDone = false;
                    }
                }

                if (allDone)
                {
                    dontChangeStats = true;

                    NextStep();
                }
            }
        }
    }

    // Used when moving on from stats screen; switches skill screen or advances level
    public void NextStep()
    {
        // Normal mode
        if (!gc.coopMode && !gc.fourPlayerMode)
        {
            // Single player with unspent levels (and no ending in progress) goes to the trait menu
            // instead of the next floor.
            if (gc.playerAgent.skillPoints.levelsGained > 0 && gc.ending.endingState == 0)
            {
                gc.mainGUI.HideStatsScreen();
                gc.mainGUI.ShowScrollingMenu("Traits", null, gc.playerAgent);
            }
            // Goes to next level if no skill points gotten
            else
            {
                // A level-feelings menu can replace the level load, but only for the server player
                // with Twitch features on, no NoLevelFeelings challenge, feelings not canceled, a
                // non-empty feeling and no ending in progress.
                if (gc.levelFeelingsScript.DoesNextLevelHaveFeeling(false))
                {
                    if (gc.sessionDataBig.twitchOn || gc.twitchMode)
                    {
                        if (gc.sessionDataBig.twitchLevelFeelings || gc.twitchMode)
                        {
                            if (!gc.challenges.Contains("NoLevelFeelings") &&
                                !gc.challenges.Contains("NoLevelFeelings") && !gc.levelFeelingsScript.CanceledAllLevelFeelings() &&
                                gc.serverPlayer && gc.levelFeelingsScript.GetLevelFeeling() != string.Empty &&
                                gc.ending.endingState == 0)
                            {
                                gc.mainGUI.HideStatsScreen();
                                gc.mainGUI.ShowScrollingMenu("LevelFeelings", null, gc.playerAgent);

                                return;
                            }
                        }
                    }
                }

                // The server announces in multiplayer and starts the wait-for-everyone coroutine
                // on loadLevel. A client sends the announcement and its own finish command to the
                // server.
                if (gc.serverPlayer)
                {
                    if (gc.multiplayerMode)
                    {
                        // Server broadcasts that it's going to next level
                        agent.objectMult.CallRpcSendChatAnnouncement("ReadyForNextLevel", string.Empty, string.Empty, 0);
                    }

                    gc.loadLevel.StartCoroutine(gc.loadLevel.WaitForEveryoneToFinishLevel());
                }
                // Sends command to server that client is done
                else if (!gc.serverPlayer)
                {
                    agent.objectMult.CallCmdSendChatAnnouncement("ReadyForNextLevel", string.Empty, string.Empty, 0);
                    gc.playerAgent.objectMult.CallCmdFinishLevelRealMult();
                }
            }
        }
        // 2 player mode; if both players are ready, either ends level or goes to skill screen for either player
        else if (gc.coopMode)
        {
            // The exit coroutine is started on gc, not on this component, and waits until both
            // players have spent their levels before loading.
            gc.StartCoroutine(gc.mainGUI.statsScreenScript.FourPlayerExitCoroutine());

            gc.mainGUI.HideStatsScreen();
            gc.playerAgent2.mainGUI.HideStatsScreen();

            // Show skill screen
            if (gc.playerAgent.skillPoints.levelsGained > 0 && gc.ending.endingState == 0)
            {
                gc.playerAgent.mainGUI.HideStatsScreen();
                gc.playerAgent.mainGUI.ShowScrollingMenuPersonal("Traits", null);
            }

            // Each player who gained levels gets their own trait menu, so both menus can be open
            // at once.
            if (gc.playerAgent2.skillPoints.levelsGained > 0 && gc.ending.endingState == 0)
            {
                gc.playerAgent2.mainGUI.HideStatsScreen();
                gc.playerAgent2.mainGUI.ShowScrollingMenuPersonal("Traits", null);
            }
        }
        // 4 player mode; if both players are ready, either ends level or goes to skill screen for either player
        else if (gc.fourPlayerMode)
        {
            gc.StartCoroutine(gc.mainGUI.statsScreenScript.FourPlayerExitCoroutine());

            gc.mainGUI.HideStatsScreen();
            gc.playerAgent2.mainGUI.HideStatsScreen();
            gc.playerAgent3.mainGUI.HideStatsScreen();

            // In three-player sessions there is no fourth panel to hide and no fourth menu to
            // open.
            if (!gc.sessionDataBig.threePlayer)
            {
                gc.playerAgent4.mainGUI.HideStatsScreen();
            }

            // Show skill screen
            if (gc.playerAgent.skillPoints.levelsGained > 0 && gc.ending.endingState == 0)
            {
                gc.playerAgent.mainGUI.HideStatsScreen();
                gc.playerAgent.mainGUI.ShowScrollingMenuPersonal("Traits", null);
            }

            if (gc.playerAgent2.skillPoints.levelsGained > 0 && gc.ending.endingState == 0)
            {
                gc.playerAgent2.mainGUI.HideStatsScreen();
                gc.playerAgent2.mainGUI.ShowScrollingMenuPersonal("Traits", null);
            }

            if (gc.playerAgent3.skillPoints.levelsGained > 0 && gc.ending.endingState == 0)
            {
                gc.playerAgent3.mainGUI.HideStatsScreen();
                gc.playerAgent3.mainGUI.ShowScrollingMenuPersonal("Traits", null);
            }

            if (!gc.sessionDataBig.threePlayer && gc.playerAgent4.skillPoints.levelsGained > 0 && gc.ending.endingState == 0)
            {
                gc.playerAgent4.mainGUI.HideStatsScreen();
                gc.playerAgent4.mainGUI.ShowScrollingMenuPersonal("Traits", null);
            }
        }
    }

    /// <summary>
    /// Polls once per frame until no player has unspent levels and no personal menu is open.
    /// Because it is a do-while, it always yields at least one frame. It then shows the
    /// level-feelings menu after half a second when the same conditions as in NextStep hold, or
    /// otherwise starts the level load.
    /// </summary>
    public IEnumerator FourPlayerExitCoroutine()
    {
        int totalLevelsGained = 0;
        bool onScrollingMenu = false;

        do
        {
            totalLevelsGained = 0;
            onScrollingMenu = false;

            for (int i = 0; i < gc.playerAgentList.Count; i++)
            {
                // The totals are rebuilt from zero on every pass, so a player who spends their
                // last level lets the loop end on the next check.
                totalLevelsGained += gc.playerAgentList[i].skillPoints.levelsGained;

                if (gc.playerAgentList[i].mainGUI.openedScrollingMenuPersonal)
                {
                    onScrollingMenu = true;
                }
            }

            yield return null;
        }
        while (totalLevelsGained > 0 || onScrollingMenu);

        if (gc.levelFeelingsScript.DoesNextLevelHaveFeeling(false))
        {
            if (gc.sessionDataBig.twitchOn || gc.twitchMode)
            {
                if (gc.sessionDataBig.twitchLevelFeelings || gc.twitchMode)
                {
                    if (!gc.challenges.Contains("NoLevelFeelings") && !gc.levelFeelingsScript.CanceledAllLevelFeelings() && gc.serverPlayer &&
                        gc.levelFeelingsScript.GetLevelFeeling() != string.Empty && gc.ending.endingState == 0)
                    {
                        // The half-second pause comes before the stats screen is hidden and the
                        // menu is shown.
                        yield return new WaitForSeconds(0.5f);
                        gc.mainGUI.HideStatsScreen();
                        gc.mainGUI.ShowScrollingMenu("LevelFeelings", null, gc.playerAgent);

                        yield break;
                    }
                }
            }
        }

        gc.loadLevel.StartCoroutine(gc.loadLevel.WaitForEveryoneToFinishLevel());
    }

	/// <summary>
	/// Moves the four-player scroll content by scrollDelta times ScrollSpeed; a positive delta
	/// lowers the anchored y. The position is then clamped between MinScroll and MaxScroll. Any
	/// exception inside is caught and ignored.
	/// </summary>
	public void DoScroll(float scrollDelta)
	{
		try
		{
			// Example: content 800 tall and scrollbar rect 300 tall give MaxScroll 500, so y is
			// clamped to the range 177 to 500.
			MaxScroll = ContentRef.rect.height - TransRef.rect.height;

			// At the bottom (scrollbar value 0 or below), further downward input is ignored.
			if (myScrollbar.value <= 0 && scrollDelta < 0) { } // Reached bottom
			else
			{
				ContentRef.anchoredPosition += new Vector2(0, (-scrollDelta) * ScrollSpeed);
				if (ContentRef.anchoredPosition.y < MinScroll)
				{
					ContentRef.anchoredPosition = new Vector2(ContentRef.anchoredPosition.x, MinScroll);
				}
				else if (ContentRef.anchoredPosition.y > MaxScroll)
				{
					ContentRef.anchoredPosition = new Vector2(ContentRef.anchoredPosition.x, MaxScroll);
				}
			}
		} catch { }
	}

    /// <summary>
    /// Runs every frame. Until loading completes it re-reads the canvas, taking the parent's canvas
    /// when this object has none; that case also sets hasCanvas. A disabled canvas stops
    /// everything, including the timer.
    /// </summary>
    void Update()
    {
        // Get references if not ready
        if (gc.loadComplete == false)
        {
            canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                hasCanvas = true;
                canvas = tr.parent.GetComponent<Canvas>();
            }
        }

        // Don't continue if this GO isn't active
        if (canvas.enabled == false)
        {
            return;
        }

        // The refresh runs only after game events have started and until Continue freezes the
        // panel. wasShowingStats records whether this frame showed stats, for ShowStats'
        // first-frame logic.
        if (dontChangeStats == false && gc.gameEventsStarted == true)
        {
            ShowStats();
            wasShowingStats = true;
        }
        else
        {
            wasShowingStats = false;
        }

        // Advanced after ShowStats, so a reset to 0 inside ShowStats is followed by one frame's
        // delta on that same frame.
        timeToNextStep += Time.deltaTime;
    }
}
