/*
 * Runs the per-frame work of agents, objects, items, effects and the interface from Unity's
 * FixedUpdate, Update and LateUpdate, reading every collection from the shared GameController
 * cached in Awake. FixedUpdate handles agent physics-step work. Update runs agents, object reals,
 * items, other effects and the interface, in that order. LateUpdate runs the interface first, then
 * agents, objects, items, bullets and gases. All three callbacks do nothing while a level
 * transition is in progress. Most per-entity calls sit in try/catch blocks that log the failing
 * entity and move on, so one bad entry does not stop the rest of its list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Central MonoBehaviour whose three Unity callbacks drive the game's entities from shared lists
/// held by GameController.
/// </summary>
public class Updater : MonoBehaviour
{
    /// <summary>
    /// Set once in Awake from the static GameController instance. Every method here reads its lists
    /// and flags through it, so it must be set before the first callback runs.
    /// </summary>
    GameController gc;

    int timeToStartUpdating = 0;
    bool strrt = false;

    /// <summary>
    /// Unity calls Awake before any FixedUpdate, Update or LateUpdate on this component, so gc is
    /// set before those callbacks use it.
    /// </summary>
    void Awake()
    {
        gc = GameController.gameController;
    }

    /// <summary>
    /// Skipped during level transitions, when the shared lists may be in the middle of being
    /// rebuilt.
    /// </summary>
    public void FixedUpdate()
    {
        if (gc.levelTransitioning)
        {
            return;
        }
        FixedUpdateAgents();
    }

    /// <summary>
    /// Agents flagged objectAgent are skipped. The three calls share one try, so an exception in
    /// AgentFixedUpdate also skips combat and pathfinding for that agent in this step, while the
    /// other agents still run.
    /// </summary>
    public void FixedUpdateAgents()
    {
        List<Agent> agentFixedUpdateList = gc.agentFixedUpdateList;
        // The loop re-reads Count on every pass. If a called method appends to the list, the new
        // agent is visited in the same pass.
        for (int i = 0; i < agentFixedUpdateList.Count; i++)
        {
            Agent agent = agentFixedUpdateList[i];
            if (!agent.objectAgent)
            {
                try
                {
                    agent.AgentFixedUpdate();
                    agent.combat.FixedUpdateCombat();
                    agent.pathfindingAI.FixedUpdatePathfindingAI();
                }
                catch
                {
                    Debug.LogError("Error in FixedUpdate Agents: " + agent);
                }
            }
        }
    }

    void Update()
    {
        if (gc.levelTransitioning)
        {
            return;
        }
        UpdateAgents();
        UpdateObjectReals();
        UpdateItems();
        UpdateOther();
        UpdateInterface();
    }

    /// <summary>
    /// Keeps light obstacles active only inside a box around the camera: 15 units either side on x
    /// and 12 on y. lightObstaclePositions must line up with lightObstacles index for index.
    /// </summary>
    public void UpdateLightObstacles()
    {
        float tcPosX = gc.cameraScript.tr.position.x;
        float tcPosY = gc.cameraScript.tr.position.y;
        for (int i = 0; i < gc.lightObstacles.Count; i++)
        {
            GameObject go = gc.lightObstacles[i];
            Vector2 goPos = gc.lightObstaclePositions[i];
            // Example with the camera at (100, 50): an obstacle at (114, 61) is inside and is
            // activated. One at (115, 50) is outside, because the bounds are strict, and is
            // deactivated.
            if (goPos.x > (tcPosX - 15f) && goPos.x < (tcPosX + 15f) && goPos.y > (tcPosY - 12f) && goPos.y < (tcPosY + 12f))
            {
                // SetActive is called only when the state actually changes, so an unchanged
                // obstacle costs nothing beyond the bounds test.
                if (!go.activeSelf)
                {
                    gc.lightObstacles[i].SetActive(true);
                }
            }
            else
            {
                if (go.activeSelf)
                {
                    gc.lightObstacles[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Per-frame agent logic. Object agents are excluded. Each agent passes through camera
    /// visibility, status effects, core update, brain-driven systems, health bar, animation, danger
    /// tracking and multiplayer sync. The outer try catches anything not caught by an inner one and
    /// abandons only the remaining steps for that agent.
    /// </summary>
    public void UpdateAgents()
    {
        List<Agent> agentList = gc.agentList;
        for (int i = 0; i < agentList.Count; i++)
        {
            Agent agent = agentList[i];
            if (!agent.objectAgent)
            {
                try
                {
                    // If the visibility test throws, the agent is treated as on camera. On-screen
                    // work such as animation therefore keeps running instead of stopping.
                    try
                    {
                        agent.AgentOnCamera();
                    }
                    catch
                    {
                        agent.onCamera = true;
                    }
                    // wasOnCamera records the state from the previous frame. Animators and the
                    // light are switched only on the frame the agent enters or leaves view, not
                    // every frame.
                    if (agent.onCamera && !agent.wasOnCamera)
                    {
                        agent.wasOnCamera = true;
                        agent.agentHitboxScript.headAnim.enabled = true;
                        agent.agentHitboxScript.armsAnim.enabled = true;
                        agent.agentHitboxScript.legsAnim.enabled = true;
                        // The light is shown only when all of these hold: the agent has a light,
                        // the RogueVision challenge is off, the agent is not hidden, and it is
                        // either visible or a player (isPlayer nonzero). A disappeared agent's
                        // light stays off.
                        if (agent.lightReal != null && !gc.challenges.Contains("RogueVision") && !agent.objectMultExtra.hidden && ((!agent.invisible) || (agent.isPlayer != 0)))
                        {
                            if (!agent.disappeared)
                            {
                                agent.lightReal.fancyLightGo.SetActive(true);
                            }
                        }
                        // OnCameraFirstTime runs on an entry into view while onCameraOnce is still
                        // false.
                        if (!agent.onCameraOnce)
                        {
                            agent.OnCameraFirstTime();
                        }
                    }
                    else if ((!agent.onCamera) && agent.wasOnCamera)
                    {
                        agent.wasOnCamera = false;
                        agent.agentHitboxScript.headAnim.enabled = false;
                        agent.agentHitboxScript.armsAnim.enabled = false;
                        agent.agentHitboxScript.legsAnim.enabled = false;
                        if (agent.lightReal != null && !gc.challenges.Contains("RogueVision") && !agent.objectMultExtra.hidden && ((!agent.invisible) || (agent.isPlayer != 0)))
                        {
                            if (!agent.disappeared)
                            {
                                agent.lightReal.fancyLightGo.SetActive(false);
                            }
                        }
                    }
                    try
                    {
                        // Status effects run for every agent this loop reaches, whether or not its
                        // brain is active.
                        agent.statusEffects.StatusEffectsUpdate();
                    }
                    catch
                    {
                        Debug.LogError("Error in StatusEffectsUpdate: " + agent);
                    }
                    // AgentUpdate runs for agents with an active brain, for dead agents, and on
                    // any instance that is not the server player. On those instances it runs for
                    // every agent, whatever the brain state.
                    if ((agent.brain.active || agent.dead) || (!gc.serverPlayer))
                    {
                        try
                        {
                            agent.AgentUpdate();
                        }
                        catch
                        {
                            Debug.LogError("Error in AgentUpdate: " + agent);
                        }
                        // Melee hitboxes are updated only after loading has finished and the agent
                        // is ready to enter the level.
                        if (gc.loadComplete && !agent.objectMultExtra.notReadyToEnterLevel)
                        {
                            try
                            {
                                agent.melee.meleeHitbox.MeleeHitboxUpdate();
                            }
                            catch
                            {
                                Debug.LogError("Error in MeleeHitboxUpdate: " + agent);
                            }
                        }
                    }
                    // These systems run only while the brain is active. Relationships, pathfinding
                    // and goal details have no inner try, so an exception there falls to the outer
                    // catch and skips the health bar, animation, danger and multiplayer steps
                    // below for this agent.
                    if (agent.brain.active)
                    {
                        agent.relationships.UpdateRelationships();
                        if (gc.loadComplete && !agent.objectMultExtra.notReadyToEnterLevel)
                        {
                            try
                            {
                                agent.gun.GunUpdate();
                            }
                            catch
                            {
                                Debug.LogError("Error in GunUpdate: " + agent);
                            }
                        }
                        if (!agent.objectAgent)
                        {
                            agent.pathfindingAI.UpdatePathfindingAI();
                        }
                        try
                        {
                            agent.combat.UpdateCombat();
                        }
                        catch
                        {
                            Debug.LogError("Error in UpdateCombat: " + agent);
                        }
                        agent.goalDetails.UpdateGoalDetails();
                    }
                    if (agent.agentHealthBarIsActive)
                    {
                        try
                        {
                            agent.agentHealthBar.UpdateAgentHealthBar();
                        }
                        catch
                        {
                            Debug.LogError("Error in UpdateAgentHealthBar: " + agent);
                        }
                    }
                    // On-camera agents animate every frame. Off-camera agents animate only when
                    // mustRefresh is set on their hitbox.
                    if (agent.onCamera)
                    {
                        if (!agent.objectAgent)
                        {
                            try
                            {
                                agent.agentHitboxScript.UpdateAnim();
                            }
                            catch
                            {
                                Debug.LogError("Error in UpdateAnim: " + agent);
                            }
                        }
                    }
                    else
                    {
                        if (agent.agentHitboxScript.mustRefresh)
                        {
                            if (!agent.objectAgent)
                            {
                                try
                                {
                                    agent.agentHitboxScript.UpdateAnim();
                                }
                                catch
                                {
                                    Debug.LogError("Error in UpdateAnim: " + agent);
                                }
                            }
                        }
                    }
                    if (agent.hasDanger)
                    {
                        // Runs only for agents flagged hasDanger, and keeps their dangerWasEnabled
                        // in step with the brain.
                        DangerChecks(agent);
                    }
                    // Multiplayer sync happens after all local logic, so it sees this frame's
                    // updated state.
                    if (gc.multiplayerMode)
                    {
                        try
                        {
                            agent.objectMult.UpdateObjectMult();
                        }
                        catch
                        {
                            Debug.LogError("Error in UpdateObjectMult: " + agent);
                        }
                        try
                        {
                            agent.objectMultPlayfield.UpdateObjectMultPlayfield();
                        }
                        catch
                        {
                            Debug.LogError("Error in UpdateObjectMultPlayfield: " + agent);
                        }
                    }
                }
                catch
                {
                    Debug.LogError("Error in Update Agents: " + agent);
                }
            }
        }
    }

    /// <summary>
    /// Copies brain.active into dangerWasEnabled. The flag goes from false to true when the brain
    /// is active, and from true to false when it is not; otherwise it is left as is. After the call
    /// the two values are equal.
    /// </summary>
    public void DangerChecks(Agent myAgent)
    {
        if (!myAgent.dangerWasEnabled)
        {
            if (myAgent.brain.active)
            {
                myAgent.dangerWasEnabled = true;
            }
        }
        else
        {
            if ((myAgent.dangerWasEnabled) && (!myAgent.brain.active))
            {
                myAgent.dangerWasEnabled = false;
            }
        }
    }

    /// <summary>
    /// First updates the objects in objectRealListUpdate. Then, in multiplayer only, syncs the
    /// playfield for every entry of objectRealList that is not marked notRealObject. Each object
    /// has its own try, so one failure skips only that object.
    /// </summary>
    public void UpdateObjectReals()
    {
        List<ObjectReal> objectRealListUpdate = gc.objectRealListUpdate;
        for (int i = 0; i < objectRealListUpdate.Count; i++)
        {
            try
            {
                objectRealListUpdate[i].ObjectUpdate();
            }
            catch
            {
                Debug.LogError("Error in Update ObjectReals (1): " + objectRealListUpdate[i]);
            }
        }
        if (gc.multiplayerMode)
        {
            List<ObjectReal> objectRealList = gc.objectRealList;
            for (int i = 0; i < objectRealList.Count; i++)
            {
                ObjectReal objectReal = objectRealList[i];
                try
                {
                    if (!objectReal.notRealObject)
                    {
                        objectReal.objectMultPlayfield.UpdateObjectMultPlayfield();
                    }
                }
                catch
                {
                    Debug.LogError("Error in Update ObjectReals (2): " + objectReal);
                }
            }
        }
    }

    /// <summary>
    /// Items are not updated until loading has finished.
    /// </summary>
    public void UpdateItems()
    {
        if (!gc.loadComplete)
        {
            return;
        }
        List<Item> itemList = gc.itemList;
        for (int i = 0; i < itemList.Count; i++)
        {
            Item item = itemList[i];
            try
            {
                // As with agents, an item whose visibility test throws is treated as on camera.
                // LateUpdateItems later reads that flag to decide whether to update its sprite.
                try
                {
                    item.ItemOnCamera();
                }
                catch
                {
                    item.onCamera = true;
                }
                item.UpdateItem();
                if (gc.multiplayerMode)
                {
                    item.objectMultPlayfield.UpdateObjectMultPlayfield();
                }
            }
            catch
            {
                Debug.LogError("Error in Update Items: " + item);
            }
        }
        // Wreckage has no fallback for the visibility test. If ItemOnCamera throws, UpdateItem is
        // skipped for that wreckage this frame. Wreckage is also not synced in multiplayer here.
        List<Item> wreckageList = gc.wreckageList;
        for (int i = 0; i < wreckageList.Count; i++)
        {
            Item wreckage = wreckageList[i];
            try
            {
                wreckage.ItemOnCamera();
                wreckage.UpdateItem();
            }
            catch
            {
                Debug.LogError("Error in Update Wreckage: " + wreckage);
            }
        }
    }

    /// <summary>
    /// Updates sound helpers, dangers, noises, fires and gases, in that order. Each entry is
    /// wrapped separately, so a failure is logged and the loop continues with the next entry.
    /// </summary>
    public void UpdateOther()
    {
        List<SoundHelper> soundHelperList = gc.soundHelperList;
        for (int i = 0; i < soundHelperList.Count; i++)
        {
            SoundHelper soundHelper = soundHelperList[i];
            try
            {
                soundHelper.UpdateSoundHelper();
            }
            catch
            {
                Debug.LogError("Error in Update Sound Helpers: " + soundHelper);
            }
        }
        List<Danger> dangerList = gc.dangerList;
        for (int i = 0; i < dangerList.Count; i++)
        {
            Danger danger = dangerList[i];
            try
            {
                danger.UpdateDanger();
            }
            catch
            {
                Debug.LogError("Error in Update Dangers: " + danger);
            }
        }
        List<Noise> noiseList = gc.noiseList;
        for (int i = 0; i < noiseList.Count; i++)
        {
            Noise noise = noiseList[i];
            try
            {
                noise.UpdateNoise();
            }
            catch
            {
                Debug.LogError("Error in Update Noises: " + noise);
            }
        }
        List<Fire> firesList = gc.firesList;
        for (int i = 0; i < firesList.Count; i++)
        {
            try
            {
                firesList[i].UpdateFire();
            }
            catch
            {
                Debug.LogError("Error in Update Fires: " + firesList[i]);
            }
        }
        List<Gas> gasesList = gc.gasesList;
        for (int i = 0; i < gasesList.Count; i++)
        {
            try
            {
                gasesList[i].UpdateGas();
            }
            catch
            {
                Debug.LogError("Error in Update Gases: " + gasesList[i]);
            }
        }
    }

    /// <summary>
    /// Updates the GUI of local players, then weapon-select images, then the global stats, FPS
    /// counter, cinematics and timer. None of these calls is wrapped in try/catch. Because Update
    /// calls this method last, an exception here leaves the agent, object and item work of the
    /// frame already done.
    /// </summary>
    public void UpdateInterface()
    {
        List<Agent> playerAgentList = gc.playerAgentList;
        for (int i = 0; i < playerAgentList.Count; i++)
        {
            Agent agent = playerAgentList[i];
            // Only local players own screen GUI, so remote player agents in the list are skipped.
            if (agent.localPlayer)
            {
                agent.worldSpaceGUI.WorldSpaceGUIUpdate();
                agent.mainGUI.MainGUIUpdate();
                agent.interactionHelper.UpdateInteractionHelper();
                agent.healthBar.UpdateHealthBar();
                agent.skillBar.UpdateSkillBar();
            }
        }
        List<WeaponSelectImage> weaponSelectImageList = gc.weaponSelectImageList;
        for (int i = 0; i < weaponSelectImageList.Count; i++)
        {
            weaponSelectImageList[i].UpdateWeaponSelectImage();
        }
        gc.stats.UpdateStats();
        gc.fpsCounter.UpdateFPSCounter();
        gc.cinematics.CinematicsUpdate();
        gc.timer.UpdateTimer();
    }

    /// <summary>
    /// The interface is late-updated before the entities, unlike Update, where it comes last.
    /// </summary>
    void LateUpdate()
    {
        if (gc.levelTransitioning)
        {
            return;
        }
        LateUpdateInterface();
        LateUpdateAgents();
        LateUpdateObjectReals();
        LateUpdateItems();
        LateUpdateOther();
    }

    /// <summary>
    /// Unlike UpdateAgents, tick-end damage and AgentLateUpdate also run for object agents. Only
    /// the melee, gun, combat, sprite and health-bar steps are limited to non-object agents.
    /// </summary>
    public void LateUpdateAgents()
    {
        List<Agent> agentList = gc.agentList;
        for (int i = 0; i < agentList.Count; i++)
        {
            Agent agent = agentList[i];
            try
            {
                // Damage gathered during the frame is applied once here, after all Update work has
                // run.
                if (agent.tickEndDamage > 0)
                {
                    agent.TickEndDamage();
                }
                // Extends the Update condition to frozen agents and to agents whose hitbox needs a
                // refresh, so they still get their late update while their brain is inactive.
                if ((agent.brain.active || agent.dead || agent.frozen) || agent.agentHitboxScript.mustRefresh || (!gc.serverPlayer))
                {
                    agent.AgentLateUpdate();
                }
                if (!agent.objectAgent)
                {
                    // In multiplayer, weapons are late-updated even for agents off camera. In
                    // single player this happens only for agents on camera, and in both cases only
                    // once loading has finished and the agent is ready.
                    if (agent.onCamera || gc.multiplayerMode)
                    {
                        if (gc.loadComplete && !agent.objectMultExtra.notReadyToEnterLevel)
                        {
                            agent.melee.MeleeLateUpdate();
                            agent.gun.GunLateUpdate();
                        }
                    }
                    if (agent.onCamera)
                    {
                        agent.combat.LateUpdateCombat();
                        agent.objectSprite.LateUpdateObjectSprite();
                    }
                    if (agent.agentHealthBarIsActive)
                    {
                        agent.agentHealthBar.LateUpdateAgentHealthBar();
                    }
                }
            }
            catch
            {
                Debug.LogError("Error in LateUpdate Agents: " + agent);
            }
        }
    }

    /// <summary>
    /// Three passes. The first late-updates objects in objectRealListLateUpdate. The second
    /// refreshes visibility, applies pending damage and updates sprites for active objects. The
    /// third updates extra sprites according to their owning object's visibility.
    /// </summary>
    public void LateUpdateObjectReals()
    {
        List<ObjectReal> objectRealListLateUpdate = gc.objectRealListLateUpdate;
        for (int i = 0; i < objectRealListLateUpdate.Count; i++)
        {
            ObjectReal objectReal = objectRealListLateUpdate[i];
            try
            {
                objectReal.ObjectLateUpdate();
            }
            catch
            {
                Debug.LogError("Error in LateUpdate ObjectReals (1): " + objectReal);
            }
        }
        List<ObjectReal> objectRealListActive = gc.objectRealListActive;
        for (int i = 0; i < objectRealListActive.Count; i++)
        {
            ObjectReal objectReal = objectRealListActive[i];
            try
            {
                try
                {
                    // An exception in the visibility test marks the object as on camera, the same
                    // fallback used for agents and items.
                    objectReal.ObjectRealOnCamera();
                }
                catch
                {
                    objectReal.onCamera = true;
                }
                // Damage is applied when some has built up this tick, or when the shotgun-hit flag
                // is set even with zero accumulated damage.
                if (objectReal.tickEndDamage > 0 || objectReal.shotgunHitsThisTick)
                {
                    objectReal.TickEndDamage();
                }
                // && binds tighter than ||, so the test reads (a real object that is on camera) or
                // destroying. Example: an object with notRealObject set that is destroying still
                // gets its sprite updated.
                if (!objectReal.notRealObject && objectReal.onCamera || objectReal.destroying)
                {
                    objectReal.objectSprite.LateUpdateObjectSprite();
                }
            }
            catch
            {
                Debug.LogError("Error in LateUpdate ObjectReals (2): " + " " + objectReal);
            }
        }
        // This pass runs after the active-object pass, so each owner's onCamera has already been
        // refreshed this frame.
        List<ObjectSprite> extraObjectSprites = gc.extraObjectSprites;
        for (int i = 0; i < extraObjectSprites.Count; i++)
        {
            ObjectSprite objectSprite = extraObjectSprites[i];
            try
            {
                if (objectSprite.objectReal.onCamera)
                {
                    objectSprite.LateUpdateObjectSprite();
                }
            }
            catch
            {
                Debug.LogError("Error in LateUpdate ObjectReals (3): " + objectSprite);
            }
        }
    }

    /// <summary>
    /// Items and wreckage both get their late update and movement every frame. Sprites are updated
    /// only for entries on camera.
    /// </summary>
    public void LateUpdateItems()
    {
        List<Item> itemList = gc.itemList;
        for (int i = 0; i < itemList.Count; i++)
        {
            Item item = itemList[i];
            try
            {
                item.ItemLateUpdate();
                item.movement.LateUpdateMovement();
                if (item.onCamera)
                {
                    item.objectSprite.LateUpdateObjectSprite();
                }
            }
            catch
            {
                Debug.LogError("Error in LateUpdate Items: " + item);
            }
        }
        List<Item> wreckageList = gc.wreckageList;
        for (int i = 0; i < wreckageList.Count; i++)
        {
            Item wreckageItem = wreckageList[i];
            try
            {
                wreckageItem.ItemLateUpdate();
                wreckageItem.movement.LateUpdateMovement();
                // A wreckage sprite is updated only on the server player, even when the wreckage
                // is on camera.
                if (wreckageItem.onCamera && gc.serverPlayer)
                {
                    wreckageItem.objectSprite.LateUpdateObjectSprite();
                }
            }
            catch
            {
                Debug.LogError("Error in LateUpdate Wreckages: " + wreckageItem);
            }
        }
    }

    /// <summary>
    /// Late-updates bullets, then gases. Each entry is wrapped separately, so one failure does not
    /// stop its list.
    /// </summary>
    public void LateUpdateOther()
    {
        List<Bullet> bulletList = gc.bulletList;
        for (int i = 0; i < bulletList.Count; i++)
        {
            Bullet bullet = bulletList[i];
            try
            {
                bullet.LateUpdateBullet();
            }
            catch
            {
                Debug.LogError("Error in LateUpdate Bullets: " + bullet);
            }
        }
        List<Gas> gasesList = gc.gasesList;
        for (int i = 0; i < gasesList.Count; i++)
        {
            try
            {
                gasesList[i].LateUpdateGas();
            }
            catch
            {
                Debug.LogError("Error in LateUpdate Gases: " + gasesList[i]);
            }
        }
    }

    /// <summary>
    /// Audio and the mouse cursor are updated first. Then each local player's world-space and main
    /// GUI are updated, and, once loading has finished, the inventory display slots.
    /// </summary>
    public void LateUpdateInterface()
    {
        gc.audioHandler.AudioHandlerLateUpdate();
        gc.mouseCursorSet.LateUpdatMouseCursorSet();
        List<Agent> playerAgentList = gc.playerAgentList;
        for (int i = 0; i < playerAgentList.Count; i++)
        {
            Agent agent = playerAgentList[i];
            if (agent.localPlayer)
            {
                agent.worldSpaceGUI.WorldSpaceGUILateUpdate();
                agent.mainGUI.MainGUILateUpdate();
                if (gc.loadComplete)
                {
                    agent.inventory.buffDisplay.LateUpdateBuffDisplay();
                    agent.inventory.buffDisplay.weaponSlot.LateUpdateEquippedItemSlot();
                    agent.inventory.buffDisplay.moneySlot.LateUpdateMoneySlot();
                    // Only the first two armor slots are updated. The count checks keep the
                    // indexing in range: with one armor only myArmors[0] is touched, and with
                    // three or more only indices 0 and 1 are.
                    int count = agent.inventory.buffDisplay.myArmors.Count;
                    if (count > 0)
                    {
                        agent.inventory.buffDisplay.myArmors[0].LateUpdateEquippedItemSlot();
                    }
                    if (count > 1)
                    {
                        agent.inventory.buffDisplay.myArmors[1].LateUpdateEquippedItemSlot();
                    }
                    // The special-ability slot is updated only when the buff display reports that
                    // the player has one.
                    if (agent.inventory.buffDisplay.hasSpecialAbility)
                    {
                        agent.inventory.buffDisplay.specialAbilitySlot.LateUpdateEquippedItemSlot();
                    }
                }
            }
        }
        // Weapon-select images are each wrapped here, whereas the matching update in
        // UpdateInterface has no try/catch.
        List<WeaponSelectImage> weaponSelectImageList = gc.weaponSelectImageList;
        for (int i = 0; i < weaponSelectImageList.Count; i++)
        {
            try
            {
                weaponSelectImageList[i].LateUpdateWeaponSelectImage();
            }
            catch
            {
                Debug.LogError("Error in LateUpdate WeaponSelectImage: " + weaponSelectImageList[i]);
            }
        }
    }
}
