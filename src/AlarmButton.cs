/*
 * Alarm button that summons an enforcer from a nearby police box and, on level theme 4, runs a
 * timed lockdown shared by every alarm button through static timers. On clients, ToggleSwitch is
 * forwarded to the server as a ToggleSwitch object action. The server spawns enforcers, counts
 * spawns and calls DoLockdown, and DoLockdown and EndLockdown broadcast themselves to clients as
 * object actions. EndLockdownCoroutine ticks the timers every 0.1 seconds and ends the lockdown
 * once cops stop investigating or a timer runs out. When the long timer is what expired,
 * LockdownCooldown blocks a new lockdown for five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class AlarmButton : ObjectReal
{
    /// <summary>
    /// SetSwitchOn holds this true for half a second per NPC press. While it is true, further NPC
    /// presses are ignored.
    /// </summary>
    [SyncVar]
    public bool switchOn;
    /// <summary>
    /// Static, so every alarm button shares one lockdown. lockdownTimer is the 15-second window
    /// that a repeated DoLockdown refills; lockdownTimerBig is the 40-second cap, set only when a
    /// new lockdown begins.
    /// </summary>
    public static float lockdownTimer;
    public static float lockdownTimerBig;
    /// <summary>
    /// Seconds left before another lockdown may start. DoLockdown returns at once while this is
    /// above zero.
    /// </summary>
    public static float lockdownTimerCooldown;
    /// <summary>
    /// Counts enforcers spawned by player presses. At 8 the button is made non-functional.
    /// </summary>
    [SyncVar]
    public int numSpawns;
    /// <summary>
    /// Set when no police box shares this button's lockdown zone. It then skips walls, repathing
    /// and the client broadcast, and SpawnEnforcer on theme 4 accepts any police box.
    /// </summary>
    public bool noLockdown;

    public void SetVars()
    {
        shiftTowardWalls = true;
        NetworkdamageThreshold = 30;
        usable = true;
        customShadow = true;
        animates = true;
        pickUppable = false;
        Networkhackable = true;
        noStrikesIfDestroyed = true;
        lockdownTimer = 15f;
        lockdownTimerBig = 40f;
        lockdownTimerCooldown = 0f;
        // Started here so the police-box check runs again for recycled instances; RevertAllVars
        // stops all coroutines before that happens.
        StartCoroutine(RemoveIfNoPoliceBox());
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        NetworkswitchOn = false;
        NetworknumSpawns = 0;
        noLockdown = false;
        StopAllCoroutines();
    }

    protected override void Awake()
    {
        base.Awake();
        SetVars();
    }

    public override void RecycleAwake()
    {
        base.RecycleAwake();
        SetVars();
    }

    /// <summary>
    /// Waits until the level has loaded, so objectRealList and tile data are filled before lockdown
    /// zones are compared.
    /// </summary>
    private IEnumerator RemoveIfNoPoliceBox()
    {
        do
        {
            yield return null;
        } while (!gc.loadComplete);
        bool foundPoliceBox = false;
        for (int j = 0; j < gc.objectRealList.Count; j++)
        {
            ObjectReal objectReal = gc.objectRealList[j];
            if (objectReal.objectName == "PoliceBox" && objectReal.curTileData.lockdownZone == curTileData.lockdownZone)
            {
                foundPoliceBox = true;
                break;
            }
        }
        if (!foundPoliceBox)
        {
            noLockdown = true;
        }
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        if (!isBroken())
        {
            lastHitByAgent = interactingAgent;
            // Upper-crusty agents can always press it. Others can press it only once hackable has
            // been cleared through the AllAccessAlarmButton button.
            if (agent.upperCrusty || !hackable)
            {
                ToggleSwitch(interactingAgent, null);
            }
            else
            {
                Say("CantUseAlarmButton");
            }
            StopInteraction();
        }
    }

    public override void InteractFar(Agent agent)
    {
        base.InteractFar(agent);
        if (!isBroken())
        {
            // Remote use is a two-second hack. FinishedOperating then shows the button menu.
            StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
        }
    }

    public override void DetermineButtons()
    {
        base.DetermineButtons();
        if (interactingAgent.interactionHelper.interactingFar)
        {
            buttons.Add("AllAccessAlarmButton");
        }
    }

    public override void FinishedOperating()
    {
        if (interactingAgent.interactionHelper.interactingFar)
        {
            ShowObjectButtons();
        }
    }

    public override void PressedButton(string buttonText, int buttonPrice)
    {
        base.PressedButton(buttonText, buttonPrice);
        switch (buttonText)
        {
            case "AllAccessAlarmButton":
                // Clearing hackable is what lets ordinary agents press the button in Interact.
                Networkhackable = false;
                StopInteraction();
                break;
            default:
                StopInteraction();
                break;
        }
    }

    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
        // The flag cancels one incoming action. It is cleared here and again after the switch.
        if (noMoreObjectActions)
        {
            noMoreObjectActions = false;
        }
        else
        {
            switch (myAction)
            {
                case "ToggleSwitch":
                    ToggleSwitch(interactingAgent, null);
                    break;
                case "DoLockdown":
                    // The server sends these broadcasts after running the methods itself, so only
                    // clients act on them.
                    if (!gc.serverPlayer)
                    {
                        DoLockdown();
                    }
                    break;
                case "EndLockdown":
                    if (!gc.serverPlayer)
                    {
                        EndLockdown();
                    }
                    break;
            }
        }
        noMoreObjectActions = false;
    }

    public override void MakeNonFunctional(PlayfieldObject damagerObject)
    {
        base.MakeNonFunctional(damagerObject);
        // Guard so the light is destroyed once, even if the button is made non-functional again by
        // later presses.
        if (functional)
        {
            Networkfunctional = false;
            DestroyLightReal();
        }
    }

    /// <summary>
    /// Picks the nearest living, non-ghost player, and only when lastHitByAgent is empty. If no
    /// player qualifies, it stays gc.playerAgent; the start value of 100000 works as an upper bound
    /// on distance.
    /// </summary>
    public void DetermineCloserAgent()
    {
        if (lastHitByAgent == null)
        {
            float num = 100000f;
            lastHitByAgent = gc.playerAgent;
            for (int j = 0; j < gc.playerAgentList.Count; j++)
            {
                float num2 = Vector2.Distance(gc.playerAgentList[j].tr.position, tr.position);
                if (num2 < num && !gc.playerAgentList[j].ghost && !gc.playerAgentList[j].dead)
                {
                    num = num2;
                    lastHitByAgent = gc.playerAgentList[j];
                }
            }
        }
    }

    public void ToggleSwitch(Agent causerAgent, Agent criminal)
    {
        if (gc.serverPlayer)
        {
            // Player presses: a player who already has a protector is refused; otherwise each
            // press spawns an enforcer regardless of switchOn. Example: the press that raises
            // numSpawns from 7 to 8 makes the button non-functional, which stops the NPC path
            // below from spawning.
            if (causerAgent.isPlayer != 0)
            {
                bool foundProtector = false;
                if (causerAgent.hasProtector)
                {
                    foundProtector = true;
                }
                if (foundProtector)
                {
                    Say("AlarmAlreadyActive");
                    StopInteraction();
                }
                else
                {
                    gc.audioHandler.Play(this, "ClickButton");
                    SpawnEnforcer(causerAgent, criminal);
                    NetworknumSpawns = numSpawns + 1;
                    if (numSpawns >= 8)
                    {
                        MakeNonFunctional(causerAgent);
                    }
                }
            }
            else if (!switchOn)
            {
                if (!switchOn)
                {
                    StartCoroutine(SetSwitchOn());
                }
                if (!destroyed || destroying)
                {
                    gc.audioHandler.Play(this, "ClickButton");
                }
                if (functional)
                {
                    StartCoroutine(WaitToBecomeActive());
                    SpawnEnforcer(causerAgent, criminal);
                }
            }
            // Runs for every server-side press, including refused ones. DoLockdown returns early
            // outside theme 4 or during cooldown.
            DoLockdown();
        }
        else
        {
            // Clients only send the request; the server performs the press and syncs the results.
            interactingAgent.objectMult.ObjectAction(objectNetID, "ToggleSwitch");
        }
    }

    private IEnumerator SetSwitchOn()
    {
        NetworkswitchOn = true;
        yield return new WaitForSeconds(0.5f);
        NetworkswitchOn = false;
    }

    /// <summary>
    /// Outside theme 4 any police box is a candidate. On theme 4 only boxes in this button's
    /// lockdown zone count, or any box when noLockdown is set. The nearest candidate wins, and
    /// nothing spawns if there is none or it is non-functional.
    /// </summary>
    public void SpawnEnforcer(Agent causerAgent, Agent criminal)
    {
        ObjectReal objectReal = null;
        float num = 99999f;
        if (gc.levelTheme != 4)
        {
            for (int j = 0; j < gc.objectRealList.Count; j++)
            {
                ObjectReal objectReal2 = gc.objectRealList[j];
                if (objectReal2.objectName == "PoliceBox")
                {
                    float num2 = Vector2.Distance(objectReal2.tr.position, tr.position);
                    if (num2 < num)
                    {
                        num = num2;
                        objectReal = objectReal2;
                    }
                }
            }
        }
        else if (gc.levelTheme == 4)
        {
            TileData tileData = gc.tileInfo.GetTileData(tr.position);
            for (int j = 0; j < gc.objectRealList.Count; j++)
            {
                ObjectReal objectReal2 = gc.objectRealList[j];
                TileData tileData2 = gc.tileInfo.GetTileData(objectReal2.tr.position);
                if (objectReal2.objectName == "PoliceBox" && ((tileData2.lockdownZone == tileData.lockdownZone) || noLockdown))
                {
                    float num2 = Vector2.Distance(objectReal2.tr.position, tr.position);
                    if (num2 < num)
                    {
                        num = num2;
                        objectReal = objectReal2;
                    }
                }
            }
        }
        if (objectReal != null && objectReal.functional)
        {
            PoliceBox police = (PoliceBox)objectReal;
            gc.spawnerMain.SpawnEnforcer(criminal, causerAgent, police, "PoliceBox", Vector3.zero);
        }
    }

    private IEnumerator WaitToBecomeActive()
    {
        while (true)
        {
            yield return null;
        }
    }

    public override void NPCUseObject(Agent interactingNPC, PlayfieldObject extraObject)
    {
        base.NPCUseObject(interactingNPC, extraObject);
        // NPCs pass the criminal they are reporting as extraObject, which the cast requires to be
        // an Agent.
        if (!switchOn)
        {
            ToggleSwitch(interactingNPC, (Agent)extraObject);
        }
    }

    public void DoLockdown()
    {
        // Lockdowns exist only on level theme 4; on any other theme this method does nothing.
        if (gc.levelTheme == 4)
        {
            if (lockdownTimerCooldown > 0f)
            {
                return;
            }
            if (gc.serverPlayer)
            {
                // During an active lockdown, a new alarm only refills the short timer to 15 while
                // the 40-second cap keeps counting. Only a fresh lockdown sets both timers and
                // starts EndLockdownCoroutine.
                if (gc.lockdown)
                {
                    lockdownTimer = 15f;
                }
                else
                {
                    lockdownTimer = 15f;
                    lockdownTimerBig = 40f;
                    if (!noLockdown)
                    {
                        // Clients run DoLockdown when this arrives, which raises their walls.
                        gc.playerAgent.objectMult.ObjectAction(objectNetID, "DoLockdown");
                    }
                    StartCoroutine(EndLockdownCoroutine());
                    if (!noLockdown)
                    {
                        for (int j = 0; j < gc.agentList.Count; j++)
                        {
                            // Flags each agent with pathing 1 to recompute its route, and runs
                            // DoWandererRepath once for each such agent.
                            if (gc.agentList[j].pathing == 1)
                            {
                                gc.agentList[j].pathfindingAI.rePath = true;
                                gc.tileInfo.DoWandererRepath();
                            }
                        }
                    }
                }
            }
            if (!noLockdown)
            {
                // These level feelings get no walls, but doors and timers still apply.
                if (gc.levelFeeling != "WarZone" && gc.levelFeeling != "Ooze" && gc.levelFeeling != "Riot")
                {
                    for (int j = 0; j < gc.lockdownWallList.Count; j++)
                    {
                        LockdownWall lockdownWall = gc.lockdownWallList[j];
                        lockdownWall.SetWallUpAnim();
                    }
                }
            }
            if (gc.serverPlayer)
            {
                // A prison value of 0 matches no doors, so a button outside a prison closes none.
                int prison = gc.tileInfo.GetTileData(tr.position).prison;
                for (int j = 0; j < gc.objectRealList.Count; j++)
                {
                    ObjectReal objectReal = gc.objectRealList[j];
                    if (objectReal.startingChunk == startingChunk && objectReal.objectName == "Door" && prison != 0 && prison == gc.tileInfo.GetTileData(objectReal.tr.position).prison)
                    {
                        bool canLockDoor = true;
                        // A door stays open if any agent in this prison and chunk who is not
                        // upper-crusty is not local here, that is, has a different ownerID or
                        // startingChunk.
                        for (int k = 0; k < gc.agentList.Count; k++)
                        {
                            Agent agent = gc.agentList[k];
                            if (agent.curTileData.prison == prison && agent.curTileData.chunkID == startingChunk && (agent.ownerID != owner || agent.startingChunk != startingChunk))
                            {
                                if (!agent.upperCrusty)
                                {
                                    canLockDoor = false;
                                }
                            }
                        }
                        if (canLockDoor)
                        {
                            Door door = (Door)objectReal;
                            door.CloseDoor(null);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Every 0.1 seconds, both timers drop by 0.1. The first Cop2 found whose investigation is
    /// neither 0 nor 4 keeps the lockdown going, unless a timer has run out and that cop is out of
    /// combat; then it is set to 6. If no cop qualifies on the first tick, mustKeepGoing holds the
    /// lockdown until a timer expires. Example: with no active cops, lockdownTimer reaches 0 after
    /// about 15 seconds unless a press refills it.
    /// </summary>
    private IEnumerator EndLockdownCoroutine()
    {
        bool keepGoing = true;
        bool firstTick = true;
        bool mustKeepGoing = false;
        do
        {
            yield return new WaitForSeconds(0.1f);
            lockdownTimer -= 0.1f;
            lockdownTimerBig -= 0.1f;
            keepGoing = false;
            if (mustKeepGoing)
            {
                keepGoing = true;
            }
            else
            {
                List<Agent> agentList = gc.agentList;
                for (int j = 0; j < agentList.Count; j++)
                {
                    Agent agent = agentList[j];
                    if (agent.agentName == "Cop2" && agent.investigation != 4 && agent.investigation != 0 && !agent.dead)
                    {
                        if ((lockdownTimer <= 0f || lockdownTimerBig <= 0f) && !agent.inCombatRecently)
                        {
                            agent.investigation = 6;
                            continue;
                        }
                        keepGoing = true;
                        break;
                    }
                }
            }
            if (firstTick)
            {
                if (!keepGoing)
                {
                    mustKeepGoing = true;
                    keepGoing = true;
                }
                firstTick = false;
            }
        } while (keepGoing && (lockdownTimer > 0f && lockdownTimerBig > 0f));
        EndLockdown();
    }

    public void EndLockdown()
    {
        // The five-second cooldown starts only when the 40-second cap has run out.
        if (lockdownTimerBig <= 0f)
        {
            StartCoroutine(LockdownCooldown());
        }
        if (gc.levelTheme == 4)
        {
            if (gc.serverPlayer)
            {
                // The server tells clients to run this method as well; ObjectAction lets only
                // non-server players act on it.
                gc.playerAgent.objectMult.ObjectAction(objectNetID, "EndLockdown");
            }
            if (!noLockdown)
            {
                for (int j = 0; j < gc.agentList.Count; j++)
                {
                    if (gc.agentList[j].pathing == 1)
                    {
                        gc.agentList[j].pathfindingAI.rePath = true;
                        gc.tileInfo.DoWandererRepath();
                    }
                }
            }
            for (int j = 0; j < gc.lockdownWallList.Count; j++)
            {
                LockdownWall lockdownWall = gc.lockdownWallList[j];
                // Only walls whose collider is enabled are lowered.
                if (lockdownWall.objectCollider.enabled)
                {
                    lockdownWall.SetWallDownAnim();
                }
            }
            // Goes through all alarm buttons, destroyed ones included, and reopens every door that
            // shares a prison and starting chunk with any of them.
            for (int j = 0; j < gc.objectRealListWithDestroyed.Count; j++)
            {
                ObjectReal objectReal = gc.objectRealListWithDestroyed[j];
                if (objectReal.objectName == "AlarmButton" && objectReal != null)
                {
                    int prison = gc.tileInfo.GetTileData(objectReal.tr.position).prison;
                    for (int k = 0; k < gc.objectRealList.Count; k++)
                    {
                        ObjectReal objectReal2 = gc.objectRealList[k];
                        if (objectReal2.startingChunk == objectReal.startingChunk && objectReal2.objectName == "Door" && prison != 0 && prison == gc.tileInfo.GetTileData(objectReal2.tr.position).prison)
                        {
                            Door door = (Door)objectReal2;
                            door.OpenDoor(null);
                        }
                    }
                }
            }
            StartCoroutine(JustEndedLockdown());
        }
    }

    /// <summary>
    /// Counts down five seconds in 0.1-second steps. While the level is not loaded, it is cleared
    /// at once.
    /// </summary>
    private IEnumerator LockdownCooldown()
    {
        lockdownTimerCooldown = 5f;
        while (lockdownTimerCooldown > 0f)
        {
            lockdownTimerCooldown -= 0.1f;
            if (!gc.loadComplete)
            {
                lockdownTimerCooldown = 0f;
            }
            yield return new WaitForSeconds(0.1f);
        }
        lockdownTimerCooldown = 0f;
    }

    private IEnumerator JustEndedLockdown()
    {
        // Global flag raised for 0.4 seconds after each lockdown ends.
        gc.justEndedLockdown = true;
        yield return new WaitForSeconds(0.4f);
        gc.justEndedLockdown = false;
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        if (damageAmount >= (float)damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    public override void DestroyMe(PlayfieldObject damagerObject)
    {
        // On the server, destruction raises the alarm itself: it spawns an enforcer using
        // lastHitByAgent as both causer and criminal, then starts a lockdown, before base
        // destruction runs.
        if (gc.serverPlayer)
        {
            SpawnEnforcer(lastHitByAgent, lastHitByAgent);
            DoLockdown();
        }
        base.DestroyMe(damagerObject);
    }

    /// <summary>
    /// Only items flagged canBeUsedOnComputer count as usable on this button.
    /// </summary>
    public override bool playerHasUsableItem(InvItem myItem)
    {
        if (myItem.canBeUsedOnComputer)
        {
            return true;
        }
        return false;
    }

    private void UNetVersion()
    {
    }

    /// <summary>
    /// The setter marks the dirty bit that OnSerialize and OnDeserialize test to decide whether
    /// switchOn is part of a delta update.
    /// </summary>
    public bool NetworkswitchOn
    {
        get
        {
            return switchOn;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref switchOn, 1048576u);
        }
    }

    /// <summary>
    /// Same scheme as NetworkswitchOn, but with its own bit for numSpawns.
    /// </summary>
    public int NetworknumSpawns
    {
        get
        {
            return numSpawns;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref numSpawns, 2097152u);
        }
    }

    /// <summary>
    /// A full state writes both fields with no mask. A delta writes the dirty mask once, before the
    /// first changed field, then each changed field in order; if nothing changed it writes the mask
    /// alone, so the reader always finds one.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool result;
        bool result2 = base.OnSerialize(writer, forceAll);
        if (forceAll)
        {
            writer.Write(switchOn);
            writer.WritePackedUInt32((uint)numSpawns);
            return true;
        }
        result = false;
        if ((base.syncVarDirtyBits & 1048576u) != 0u)
        {
            if (!result)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                result = true;
            }
            writer.Write(switchOn);
        }
        if ((base.syncVarDirtyBits & 2097152u) != 0u)
        {
            if (!result)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                result = true;
            }
            writer.WritePackedUInt32((uint)numSpawns);
        }
        if (!result)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return result | result2;
    }

    /// <summary>
    /// Mirrors OnSerialize: the initial state reads both fields in order; otherwise the mask is
    /// read first, then only the fields whose bits are set.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
        if (initialState)
        {
            switchOn = reader.ReadBoolean();
            numSpawns = (int)reader.ReadPackedUInt32();
            return;
        }
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1048576) != 0)
        {
            switchOn = reader.ReadBoolean();
        }
        if ((num & 2097152) != 0)
        {
            numSpawns = (int)reader.ReadPackedUInt32();
        }
    }
}
