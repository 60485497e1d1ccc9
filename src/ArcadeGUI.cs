/*
 * Runs one player slot's arcade join panel in four-player mode. The panel moves through the string
 * states "PressStart", "Continue", "CharacterSelect" and "InGame", which Update polls every frame.
 * RealStart must run first: it places the panel in its screen quadrant and, once the level has
 * loaded, uses the shared session data to decide whether the slot is playing, choosing a character
 * or left out. AddPlayer and RemovePlayer keep gc.playerAgentList and sessionData.fourPlayerActive
 * in step with the slot. Each join or leave passes the camera to another playable agent through
 * CanGiveCamera. savedTraits carries traits gained in play from EndGame, through Continue, into
 * the rebuilt character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ArcadeGUI : MonoBehaviour
{
    public GameController gc;
    public Transform tr;
    public Agent agent;
    public Canvas canvas;
    /// <summary>
    /// Holds one of "PressStart", "Continue", "CharacterSelect" or "InGame". Update compares it to
    /// these exact strings, so any other value runs no branch.
    /// </summary>
    public string gameState;
    /// <summary>
    /// Seconds left on the Continue screen, counted down in unscaled time. OpenContinue sets it to
    /// 10.999 and OpenCharacterSelect sets it to 0.
    /// </summary>
    private float countdownTime;
    private string countdownTimeSeconds;
    /// <summary>
    /// Seconds left before an idle demo player is removed. StartGame reloads it from
    /// gameTimeOutStandard, which Awake sets to 60.
    /// </summary>
    public float gameTimeOut;
    public float gameTimeOutStandard;
    bool canJoin;

    public GameObject pressStartHolder;
    public GameObject continueHolder;
    public GameObject characterSelectHolder;

    string pressStartMessage;
    string waitMessage;
    string continueMessage;

    public Text pressStartText;
    public Text continueText;
    public Text continueCountText;

    public Text bigPressStartText;

    /// <summary>
    /// Latch that is set before the demo restart is requested, so later frames do not request it
    /// again.
    /// </summary>
    bool restartingDemo;

    /// <summary>
    /// Traits flagged addedInGame that EndGame copies from the agent. SelectedCharacter2 re-adds
    /// them and clears the list, and RemovePlayer clears it as well.
    /// </summary>
    public List<Trait> savedTraits = new List<Trait>();

    /// <summary>
    /// Caches child panels and texts by their exact hierarchy names. If a name is missing, Find
    /// returns null and the following member access throws.
    /// </summary>
    void Awake()
    {
        gc = GameController.gameController;
        tr = transform;
        canvas = GetComponent<Canvas>();


        pressStartHolder = tr.Find("PressStart").gameObject;
        continueHolder = tr.Find("Continue").gameObject;
        characterSelectHolder = tr.Find("CharacterSelect").gameObject;

        pressStartText = pressStartHolder.transform.Find("PressStartText").GetComponent<Text>();
        continueText = continueHolder.transform.Find("ContinueText").GetComponent<Text>();
        continueCountText = continueHolder.transform.Find("ContinueCountText").GetComponent<Text>();

        pressStartMessage = gc.nameDB.GetName("PressStart", "Interface") + " - " + gc.nameDB.GetName("ArcadeFreePlay", "Interface");
        waitMessage = gc.nameDB.GetName("ArcadeWait", "Interface");
        continueMessage = gc.nameDB.GetName("ArcadeContinue", "Interface");

        pressStartText.text = pressStartMessage;
        continueText.text = continueMessage;


        // The shared large press-start text on the main GUI. Only SetTextColor colours it, and
        // only for player 1 in the Attract level.
        bigPressStartText = gc.mainGUI.transform.Find("PressStart").GetComponent<Text>();

        gameTimeOutStandard = 60;
    }

    /// <summary>
    /// Needs the parent MainGUI to already hold its agent. isPlayer 1 to 4 puts the panel top-left,
    /// top-right, bottom-left or bottom-right. Any other value leaves the position unchanged.
    /// </summary>
    public void RealStart()
    {
        agent = transform.GetComponentInParent<MainGUI>().agent;

        if (agent.isPlayer == 1)
        {
            tr.localPosition = new Vector2(-480, -115);
            pressStartText.transform.localPosition = new Vector2(-174, 140);
        }
        if (agent.isPlayer == 2)
        {
            tr.localPosition = new Vector2(480, -115);
            pressStartText.transform.localPosition = new Vector2(156, 140);
        }
        if (agent.isPlayer == 3)
        {
            tr.localPosition = new Vector2(-480, -655);
            pressStartText.transform.localPosition = new Vector2(-174, -310);
        }
        if (agent.isPlayer == 4)
        {
            tr.localPosition = new Vector2(480, -655);
            pressStartText.transform.localPosition = new Vector2(156, -310);
        }

        // Every slot starts from the PressStart state, whatever it was doing before.
        CloseCharacterSelect();
        CloseContinue();
        OpenPressStart();

        // An Attract level has no load to wait for, so the slot is removed at once.
        if (gc.levelType == "Attract")
        {
            RemovePlayer();
        }
        else
        {
            StartCoroutine(WaitForLoadComplete());
        }
    }

    /// <summary>
    /// Polls once per frame until gc.loadComplete. It then chooses the slot's starting state from
    /// sessionData.fourPlayerActive and sessionDataBig.fourPlayerStarted, which holds the number of
    /// the slot that pressed start in Attract, or 0.
    /// </summary>
    IEnumerator WaitForLoadComplete()
    {
        while (!gc.loadComplete)
        {
            yield return null;
        }

        if (agent.isPlayer == 1)
        {
            bool allInactive = true;

            for (int i = 0; i < gc.sessionData.fourPlayerActive.Length; i++)
            {
                if (gc.sessionData.fourPlayerActive[i])
                {
                    allInactive = false;
                }
            }

            // Player 1 goes to character select, in arcade mode only, in two cases. One is that
            // nobody is active and nobody pressed start, for example all four flags false and
            // fourPlayerStarted 0. The other is that player 1 itself pressed start.
            if ((allInactive && gc.sessionDataBig.fourPlayerStarted == 0) || gc.sessionDataBig.fourPlayerStarted == 1)
            {
                RemovePlayer();
                ClosePressStart();

                if (gc.arcadeMode)
                {
                    OpenCharacterSelect();
                }

            }
            else if (gc.sessionData.fourPlayerActive[agent.isPlayer - 1])
            {
                ClosePressStart();

                StartGame();
            }
            else
            {
                RemovePlayer();

                agent.mainGUI.HideToolbarAndOtherInfo();
            }
        }
        else
        {
            // Slots 2 to 4 go to character select only when they were the slot that pressed start.
            // Otherwise they resume if still marked active, or stay removed.
            if (gc.sessionDataBig.fourPlayerStarted == agent.isPlayer)
            {
                RemovePlayer();
                ClosePressStart();

                OpenCharacterSelect();

                agent.mainGUI.HideToolbarAndOtherInfo();
            }
            else
            {
                if (gc.sessionData.fourPlayerActive[agent.isPlayer - 1])
                {
                    ClosePressStart();

                    StartGame();
                }
                else
                {
                    RemovePlayer();

                    agent.mainGUI.HideToolbarAndOtherInfo();
                }
            }
        }
        

        // If the camera's current target can no longer play, it moves to another playable agent.
        Agent newCameraAgent = CanGiveCamera(true);

        if (newCameraAgent != null)
        {
            gc.cameraScript.playerAgent = newCameraAgent;
        }

        // The extra frame lets other slots' coroutines that resume in the same frame read
        // fourPlayerStarted before it is reset to 0.
        yield return null;
        gc.sessionDataBig.fourPlayerStarted = 0;
    }

    /// <summary>
    /// The state is set even when the panel is hidden outside arcade mode. CanJoinGame then returns
    /// false, so joining stays blocked.
    /// </summary>
    public void OpenPressStart()
    {
        Debug.Log("OPEN PRESS START");
        if (gc.arcadeMode)
        {
            pressStartHolder.SetActive(true);
        }
        else
        {
            pressStartHolder.SetActive(false);
        }
        gameState = "PressStart";
    }

    public void ClosePressStart()
    {
        pressStartHolder.SetActive(false);
    }

    public void OpenContinue()
    {
        Debug.Log("OPEN CONTINUE");
        continueHolder.SetActive(true);

        // Starting at 10.999 makes the floored display read 10 for almost a full second. For
        // example, 0.5 s later it is 10.499 and still shows 10.
        countdownTime = 10.999f;
        continueCountText.text = 10 + string.Empty;

        gameState = "Continue";
    }

    public void CloseContinue()
    {

        continueHolder.SetActive(false);
    }

    /// <summary>
    /// Puts the agent back on playerAgentList before a character is chosen, and resets the
    /// countdown.
    /// </summary>
    public void OpenCharacterSelect()
    {
        characterSelectHolder.SetActive(true);

        countdownTime = 0f;

        gameState = "CharacterSelect";

        AddPlayer();

        agent.mainGUI.ShowScrollingMenuPersonal("CharacterSelect", null);
    }

    public void CloseCharacterSelect()
    {
        agent.mainGUI.HideScrollingMenuPersonal();
    }

    /// <summary>
    /// Marks the slot active at index isPlayer - 1 and restarts the demo idle timer.
    /// </summary>
    public void StartGame()
    {
        CloseCharacterSelect();

        gameState = "InGame";

        agent.disappearedArcade = false;
        gc.sessionData.fourPlayerActive[agent.isPlayer - 1] = true;

        agent.mainGUI.ShowToolbarAndOtherInfo();
        gameTimeOut = gameTimeOutStandard;
    }

    /// <summary>
    /// On suicide, the loop runs once per player agent. Each pass starts a Dead notification and
    /// sets stopTime on that agent. Otherwise the slot keeps its in-game traits, leaves the game
    /// and opens Continue, and the camera moves to the first agent still playing.
    /// </summary>
    public void EndGame()
    {
        Debug.Log("END GAME");

        if (agent.suicided)
        {
            for (int i = 0; i < gc.playerAgentList.Count; i++)
            {
                StartCoroutine(gc.mainGUI.questNotification.Dead());
                gc.playerAgentList[i].stopTime = true;
                gc.playerAgentList[i].fakeDead = false;

                agent.disappearedArcade = true;
            }
        }
        else
        {
            for(int i = 0; i < agent.statusEffects.TraitList.Count; i++)
            {
                Trait trait = agent.statusEffects.TraitList[i];
                if(trait.addedInGame)
                {
                    savedTraits.Add(trait);
                }
            }

            agent.disappearedArcade = true;
            gc.sessionData.fourPlayerActive[agent.isPlayer - 1] = false;

            agent.mainGUI.HideToolbarAndOtherInfo();
            OpenContinue();

            for (int i = 0; i < gc.playerAgentList.Count; i++)
            {
                Agent tempAgent = gc.playerAgentList[i];

                if (!tempAgent.dead && !tempAgent.ghost && !tempAgent.disappearedArcade && !tempAgent.finishedLevel)
                {
                    // Only the first agent that is not dead, ghost, disappeared or finished is
                    // chosen.
                    gc.cameraScript.playerAgent = gc.playerAgentList[i];
                    break;
                }
            }

            
            Agent newCameraAgent = CanGiveCamera(true);

            if (newCameraAgent != null)
            {
                gc.cameraScript.playerAgent = newCameraAgent;
                // fastLerpTime is set only when CanGiveCamera finds a new target.
                gc.cameraScript.fastLerpTime = 1f;
            }      
        }
    }

    /// <summary>
    /// Passes false, so the search skips the check on the current camera target.
    /// </summary>
    public Agent CanGiveCamera()
    {
        return CanGiveCamera(false);
    }

    /// <summary>
    /// Returns the first agent in playerAgentList, other than this slot's own agent, that is not
    /// dead, ghost, disappeared or finished. If fromHere is true, it returns null while the current
    /// camera target is still playable. An empty list gives null.
    /// </summary>
    public Agent CanGiveCamera(bool fromHere)
    {
        bool canGiveCamera = true;

        if (gc.cameraScript.playerAgent != null)
        {
            if (fromHere)
            {
                Agent tempAgent = gc.cameraScript.playerAgent;

                if (!tempAgent.dead && !tempAgent.ghost && !tempAgent.disappearedArcade && !tempAgent.finishedLevel)
                {
                    canGiveCamera = false;
                    return null;
                }
            }
        }

        if (canGiveCamera)
        {
            for (int i = 0; i < gc.playerAgentList.Count; i++)
            {

                Agent tempAgent = gc.playerAgentList[i];

                if (tempAgent != agent && !tempAgent.dead && !tempAgent.ghost && !tempAgent.disappearedArcade && !tempAgent.finishedLevel)
                {
                    return gc.playerAgentList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Used by the demo idle timer. It plays the spawn effect at the agent's position, then sends
    /// the slot back to PressStart and removes the player.
    /// </summary>
    public void TimedOut()
    {
        gc.spawnerMain.SpawnParticleEffect("Spawn", agent.tr.position, 0f);
        gc.audioHandler.Play(agent, "Spawn");

        agent.mainGUI.HideEverything();
        agent.mainGUI.HideToolbarAndOtherInfo();
        CloseCharacterSelect();
        CloseContinue();
        OpenPressStart();
        RemovePlayer();
    }

    public void AddPlayer()
    {

        agent.inactivePlayer = false;

        // The Contains check keeps the agent from being listed twice when character select is
        // reopened.
        if (!gc.playerAgentList.Contains(agent))
        {
            gc.playerAgentList.Add(agent);
        }
    }

    /// <summary>
    /// Clears the slot's session data, levelsGained and saved traits. It hides the agent and marks
    /// it inactive, dead on the network and out of playerAgentList.
    /// </summary>
    public void RemovePlayer()
    {
        gc.sessionData.ClearDataIndividual(agent.isPlayer);

        agent.skillPoints.levelsGained = 0;
        gc.sessionData.levelsGained[agent.isPlayer] = 0;

        savedTraits.Clear();

        agent.inactivePlayer = true;
        agent.disappearedArcade = true;
        gc.sessionData.fourPlayerActive[agent.isPlayer - 1] = false;

        agent.SetInvisible(true);
        agent.statusEffects.Disappear(true);
        if (gc.serverPlayer && agent.danger != null)
        {
            // The danger object is destroyed only on the server player.
            agent.danger.DestroyLate();
        }
        agent.Networkdead = true;

        gc.playerAgentList.Remove(agent);

        // This runs after disappearedArcade is set, so a camera still following this agent sees it
        // as unplayable and moves on.
        Agent newCameraAgent = CanGiveCamera(true);

        if (newCameraAgent != null)
        {
            gc.cameraScript.playerAgent = newCameraAgent;
            gc.cameraScript.fastLerpTime = 1f;
        }

        Debug.Log("REMOVE PLAYER");
    }

    /// <summary>
    /// Places the agent near whichever listed player is closest to the camera. The 10000 start
    /// value lets any nearer agent win, and if the list is empty the position is not changed. The
    /// rebuild is then deferred to a coroutine.
    /// </summary>
    public void SelectedCharacter(string characterClass)
    {
        CloseCharacterSelect();

        Agent closestPlayer = null;
        float closestDistance = 10000;
        for (int i = 0; i < gc.playerAgentList.Count; i++)
        {
            Agent tempAgent = gc.playerAgentList[i];
            float distance = Vector2.Distance(gc.cameraScript.tr.position, tempAgent.tr.position);
            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestPlayer = tempAgent;
            }
        }

        if (closestPlayer != null)
        {
            agent.tr.position = gc.tileInfo.FindLocationNearLocation(closestPlayer.tr.position, closestPlayer, 0.32f, 1.28f, true, false);
        }

        StartCoroutine(SelectedCharacter2(characterClass));
    }

    /// <summary>
    /// Waits one frame, then fully resets the agent before changing its class. The reset covers
    /// variables, status effects, traits, equipment, colliders, visibility and relationships.
    /// </summary>
    public IEnumerator SelectedCharacter2(string characterClass)
    {
        yield return null;

        agent.RevertAllVars();

        agent.statusEffects.RemoveAllStatusEffects();
        agent.statusEffects.RemoveAllTraits();
        // The inventory is cleared only outside debug mode, but the equipped slots are reset to
        // fist and null in every case.
        if (!gc.debugMode)
        {
            agent.inventory.ClearInventory(true);
        }
        agent.inventory.equippedWeapon = agent.inventory.fist;
        agent.inventory.equippedSpecialAbility = null;
        agent.inventory.equippedArmor = null;
        agent.inventory.equippedArmorHead = null;
        agent.inventory.defaultArmorHead = null;
        agent.inventory.startingHeadPiece = string.Empty;

        agent.inventory.buffDisplay.RemoveArmor("Armor");
        agent.inventory.buffDisplay.RemoveArmor("ArmorHead");
        agent.inventory.buffDisplay.RemoveSpecialAbility();
        agent.inventory.equippedSpecialAbility = null;

        agent.statusEffects.Reappear();

        agent.gun.enabled = true;
        agent.melee.enabled = true;
        agent.bulletsCanPass = false;
        agent.meleeCanPass = false;
        agent.FindSpeed();

        if (agent.fellInHole)
        {
            agent.SetOverHole(false);
            agent.NetworkfellInHole = false;
            agent.agentHitboxScript.PlayWholeBodyAnim("Dead");
        }
        agent.cantShowHealthBar = 1;

        agent.objectSprite.SetRenderer("Off");
        gc.spawnerMain.SpawnStateIndicator(agent, "NoAnim");

        if (agent.lightReal != null)
        {
            agent.lightReal.tr.localPosition = new Vector3(0, 0, 1);
        }

        agent.EnableColliderIfPossible();
        agent.spr.GetComponent<BoxCollider2D>().enabled = true;
        agent.agentItemColliderTr.GetComponent<BoxCollider2D>().enabled = true;
        agent.agentMouseBox.GetComponent<BoxCollider2D>().enabled = true;

        agent.Networkdisappeared = false;
        agent.agentSprite.gameObject.SetActive(true);
        agent.agentHitboxScript.shadowGO.SetActive(true);
        if (agent.lightReal != null)
        {
            agent.lightReal.gameObject.SetActive(true);
        }

        agent.playerIdentifier.SetActive(true);
        agent.interactionHelper.gameObject.SetActive(true);

        agent.NetworkknockedOut = false;

        gc.tileInfo.DirtyWalls();

        agent.agentHitboxScript.wholeBodyMode = 1;
        agent.StartCoroutine(agent.JustSpawnedFourPlayer());

        agent.relationships.RelList.Clear();
        agent.relationships.RelList2.Clear();

        // Refills RelList2 with exactly 1200 new Relationship entries after clearing it.
        for (int i = 0; i < 1200; i++)
        {
            agent.relationships.RelList2.Add(new Relationship());
        }


        agent.relationships.RelDic.Clear();
        agent.relationships.ResetAllRelationships();
        agent.relationships.SetupRelationshipList();

        agent.relationships.hateList.Clear();
        agent.relationships.loyalList.Clear();
        agent.relationships.alignedList.Clear();
        agent.relationships.alignedLoyalList.Clear();

        // hasSetup is cleared before TransformAgent. It is cleared again after it, right before
        // StartSetup2 runs the hitbox setup for the new class.
        agent.agentHitboxScript.hasSetup = false;

        gc.spawnerMain.TransformAgent(agent, characterClass);

        agent.agentSprite.gameObject.SetActive(true);


        agent.agentHitboxScript.hasSetup = false;
        agent.agentHitboxScript.StartSetup2();
        agent.agentHitboxScript.prevDir = string.Empty;

        gc.spawnerMain.SpawnParticleEffect("Spawn", agent.tr.position, 0f);
        gc.audioHandler.Play(agent, "Spawn");

        agent.StartCoroutine(agent.DisplayPlayerIndicator(2f));

        agent.playerIndicator.tr.position = new Vector3(agent.tr.position.x, agent.tr.position.y + (0.64f), -9);
        agent.objectSprite.agentColorDirty = true;
        
        // Re-adds each saved trait the new class does not already have. It marks the added trait
        // as addedInGame, so a later EndGame will save it again.
        for (int i = 0; i < savedTraits.Count; i++)
        {
            if (!agent.statusEffects.hasTrait(savedTraits[i].traitName))
            {
                agent.statusEffects.AddTrait(savedTraits[i].traitName);
                for (int j = 0; j < agent.statusEffects.TraitList.Count; j++)
                {
                    Trait tempTrait = agent.statusEffects.TraitList[j];
                    if (tempTrait.traitName == savedTraits[i].traitName)
                    {
                        tempTrait.addedInGame = true;
                    }
                }
            }
        }
        savedTraits.Clear();

        // CanGiveCamera(true) returns null in two cases: the current target is still playable, or
        // no other agent is. In both, the camera is pointed at this agent.
        if (CanGiveCamera(true) == null)
        {
            gc.cameraScript.playerAgent = agent;
            gc.cameraScript.fastLerpTime = 1f;
        }

        // StartGame comes last, so the slot is marked active only after the character has been
        // rebuilt.
        StartGame();
    }

    /// <summary>
    /// Always false outside arcade mode. An empty player list counts as "not all finished", so
    /// joining is then allowed. Joining is blocked while loading, when every player has finished
    /// the level, when the quest sheet or menu is open, or when any player suicided. A blocked call
    /// also shows the wait message.
    /// </summary>
    bool CanJoinGame()
    {
        if (!gc.arcadeMode)
        {
            return false;
        }

        bool allFinishedLevel = true;
        bool suicided = false;

        if (gc.playerAgentList.Count == 0)
        {
            allFinishedLevel = false;
        }
        else
        {
            for (int i = 0; i < gc.playerAgentList.Count; i++)
            {
                if (!gc.playerAgentList[i].finishedLevel)
                {
                    allFinishedLevel = false;
                }
                if (gc.playerAgentList[i].suicided)
                {
                    suicided = true;
                }
            }
        }

        if (!gc.loadComplete || allFinishedLevel || gc.mainGUI.openedQuestSheet || suicided || gc.menuGUI.onMenu)
        {
            pressStartText.text = waitMessage;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Hue is fixed per slot: 0.525, 0.305, 0.825 or 0.12, and 0 for any other slot. Saturation
    /// pulses as (sin + 1) / 2, between 0 and 1, over real time at 5 rad/s, about one cycle every
    /// 1.26 s. Brightness stays 1. Because it uses realtimeSinceStartup, the pulse continues while
    /// the game is paused.
    /// </summary>
    public void SetTextColor()
    {
        float multipliedFloat = 0f;

        switch (agent.isPlayer)
        {
            case 1:
                multipliedFloat = 0.525f;
                break;
            case 2:
                multipliedFloat = 0.305f;
                break;
            case 3:
                multipliedFloat = 0.825f;
                break;
            case 4:
                multipliedFloat = 0.12f;
                break;
        }

        float changingFloat = 1;
        float changingFloat2 = 1;
        float changingFloatSin = Mathf.Sin(changingFloat * Time.realtimeSinceStartup * 5);

        // In the Attract level, player 1 uses hue 0.12 and also colours the shared large text.
        if (gc.levelType == "Attract" && agent.isPlayer == 1)
        {
            multipliedFloat = 0.12f;
            bigPressStartText.color = HSBColor.ToColor(new HSBColor(multipliedFloat, 1 * ((changingFloatSin + 1) / 2), changingFloat2));
        }


        pressStartText.color = HSBColor.ToColor(new HSBColor(multipliedFloat, 1 * ((changingFloatSin + 1) / 2), changingFloat2));
        continueText.color = pressStartText.color;
        continueCountText.color = pressStartText.color;
    }

    void Update()
    {
        // Skips all work until RealStart has set the agent, and while the canvas is disabled.
        if (agent == null || canvas.enabled == false)
        {
            return;
        }
        SetTextColor();


        if (gc.fourPlayerMode)
        {
            // In demo mode, player 1's slot restarts the game once when no players remain after a
            // level has fully loaded. It skips this in the Attract level and during transitions or
            // restarts.
            if (gc.demoMode && agent.isPlayer == 1 && gc.loadComplete && !gc.loadLevel.recentlyStartedLevel && !gc.levelTransitioning &&
                !gc.loadLevel.restartingGame && gc.playerAgentList.Count == 0 && gc.levelType != "Attract" && !restartingDemo)
            {
                restartingDemo = true;
                gc.loadLevel.RestartGame(201);
            }

            if (gameState == "PressStart")
            {
                if (CanJoinGame())
                {
                    pressStartText.text = pressStartMessage;
                    canJoin = true;

                    // Listens only to this slot's own controller: index isPlayer - 1 in
                    // rewiredPlayer and menuJStr.
                    if (gc.playerControl.rewiredPlayer[agent.isPlayer - 1].GetButtonDown(gc.playerControl.menuJStr[agent.isPlayer - 1]))
                    {
                        if (gc.levelType == "Attract")
                        {
                            // Records which slot pressed start and clears nextLevelType.
                            // WaitForLoadComplete reads the recorded slot after the new level
                            // loads.
                            gc.sessionDataBig.fourPlayerStarted = agent.isPlayer;
                            gc.sessionDataBig.nextLevelType = string.Empty;

                            gc.menuGUI.PressedStartGame(1);

                        }
                        else
                        {
                            ClosePressStart();
                            OpenCharacterSelect();
                        }

                    }
                }
                else
                {
                    pressStartText.text = waitMessage;
                }
            }
            if (gameState == "Continue")
            {
                if (CanJoinGame())
                {
                    // The countdown only advances while joining is allowed. Dividing deltaTime by
                    // timeScale counts real seconds: at timeScale 0.5 and deltaTime 0.008, it
                    // subtracts 0.016. When timeScale is 0, it does not move.
                    if (countdownTime > 0f)
                    {
                        if (Time.timeScale != 0f)
                        {
                            countdownTime -= Time.deltaTime * (1f / Time.timeScale);
                        }

                        // The % 60 has no effect here because the value never exceeds 10.999.
                        countdownTimeSeconds = Mathf.Floor(countdownTime % 60f).ToString();
                        continueCountText.text = countdownTimeSeconds + string.Empty;

                        if (countdownTime <= 0f)
                        {
                            CloseContinue();
                            OpenPressStart();
                            RemovePlayer();
                        }
                        else
                        {
                            // The menu or interact button accepts the continue and reopens
                            // character select.
                            if (gc.playerControl.rewiredPlayer[agent.isPlayer - 1].GetButtonDown(gc.playerControl.menuJStr[agent.isPlayer - 1]) ||
                                gc.playerControl.rewiredPlayer[agent.isPlayer - 1].GetButtonDown(gc.playerControl.interactStr[agent.isPlayer - 1]))
                            {
                                CloseContinue();
                                OpenCharacterSelect();
                            }
                        }

                    }
                }
                else
                {
                    pressStartText.text = waitMessage;
                }
            }
            if (gameState == "InGame")
            {
                // The idle timeout runs only in demo mode, and only until the player finishes the
                // level. It uses the same unscaled-time countdown as Continue.
                if (!agent.finishedLevel && gc.demoMode)
                {
                    if (Time.timeScale != 0f)
                    {
                        gameTimeOut -= Time.deltaTime * (1f / Time.timeScale);
                    }

                    if (gameTimeOut <= 0f)
                    {
                        TimedOut();
                    }
                }
            }
        }
    }
}
