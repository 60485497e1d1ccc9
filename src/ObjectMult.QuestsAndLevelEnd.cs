/*
 * Carries quest, unlock, level-end and character-selection events between the host and its clients
 * for one player's networked object. Local entry points such as AcceptQuest, FinishLevel and
 * CharacterSelected branch on gc.serverPlayer. On the host they broadcast through a CallRpc
 * wrapper; on a client they send a CallCmd wrapper whose command body runs on the host and then
 * broadcasts. Many RPC bodies return early on the host, which has already applied the change
 * before sending it. The Call wrappers at the end write each argument in a fixed order behind a
 * method id from the static k fields, and the Invoke methods read them back in that same order.
 * Level end is driven by coroutines that poll shared player flags, count down in 15 second steps,
 * and then let the host load the next level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;

// Handles software networking for multiplayer
public partial class ObjectMult : NetworkBehaviour
{
    //Shared functions

    [ClientRpc] //Server
    public void RpcPlayQuestNotification(string notificationType, int myQuestNum, NetworkInstanceId myPlayerID, string extraString) //Called by server
    {
        // The RPC also reaches the host's own client, and the host played the notification before
        // sending it, so the host skips the body.
        if (!gc.serverPlayer)
        {
            Quest theQuest = null;
            Agent myPlayer = null;

            if (myQuestNum != -1)
            {
                // The index is the one the host sent. It picks the right quest only if this
                // client's unchangingQuestList holds the same quests in the same order as the
                // host's list.
                theQuest = gc.quests.unchangingQuestList[myQuestNum];
            }
            if (myPlayerID != NetworkInstanceId.Invalid)
            {
                // FindLocalObject maps the network id to this client's instance of the object. It
                // yields null if that object does not exist here, and myPlayer then stays null.
                GameObject obtainedObject = ClientScene.FindLocalObject(myPlayerID);
                if (obtainedObject != null)
                {
                    myPlayer = obtainedObject.GetComponent<Agent>();
                }
            }

            // Any notification type other than the three cases below falls through and does
            // nothing.
            switch (notificationType)
            {
                case "MissionComplete":
                    // Both rewards are read from the local quest object, so the message carries no
                    // reward data. The local player's quest sheet is then closed.
                    StartCoroutine(gc.mainGUI.questNotification.MissionComplete(theQuest.reward1, theQuest.reward2, myPlayer, theQuest));
                    gc.playerAgent.mainGUI.HideQuestSheet();
                    break;
                case "MissionFailed":
                    // extraString carries the failure text. It is passed through unchanged with
                    // the quest to the failure banner, and the quest sheet is closed as for a
                    // completed mission.
                    StartCoroutine(gc.mainGUI.questNotification.MissionFailed(extraString, theQuest));
                    gc.playerAgent.mainGUI.HideQuestSheet();
                    break;
                case "FloorComplete":
                    // FloorComplete uses neither the quest nor the player, so the host can send -1
                    // and Invalid for this case.
                    StartCoroutine(gc.mainGUI.questNotification.FloorComplete());
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the Mayor quest's podium stages on a client. CreatePodium moves every MayorQuest to
    /// trigger point 2 and marks the podium; DestroyPodium moves it to 3 and removes that marker.
    /// Any other state string is ignored.
    /// </summary>
    [ClientRpc] //Server
    public void RpcUpdateQuest(string newState) //Called by server
    {
        if (!gc.serverPlayer)
        {
            switch (newState)
            {
                case "CreatePodium":
                    {
                        // Every quest of type MayorQuest in the main list is handled in turn, so
                        // each such quest gets its own CreateQuestMarker call against the same
                        // podium.
                        for (int i = 0; i < gc.quests.mainQuestList.Count; i++)
                        {
                            Quest checkQuest = gc.quests.mainQuestList[i];
                            if (checkQuest.questType == "MayorQuest")
                            {
                                checkQuest.triggerPoint = 2;

                                ObjectReal markerObject = null;
                                // Linear search for the first ObjectReal named Podium. When none
                                // exists, the trigger point has still advanced, but no marker is
                                // created.
                                for (int f = 0; f < gc.objectRealList.Count; f++)
                                {
                                    if (gc.objectRealList[f].objectName == "Podium")
                                    {
                                        markerObject = gc.objectRealList[f];
                                        break;
                                    }
                                }
                                if (markerObject != null)
                                {
                                    gc.quests.CreateQuestMarker(markerObject, checkQuest, "QuestTarget");
                                }
                            }
                        }
                        break;
                    }
                case "DestroyPodium":
                    {
                        for (int i = 0; i < gc.quests.mainQuestList.Count; i++)
                        {
                            Quest checkQuest = gc.quests.mainQuestList[i];
                            if (checkQuest.questType == "MayorQuest")
                            {
                                // Trigger point 3 is set before the search, so it advances even
                                // when the podium or its marker is already gone.
                                checkQuest.triggerPoint = 3;

                                ObjectReal markerObject = null;
                                for (int f = 0; f < gc.objectRealList.Count; f++)
                                {
                                    if (gc.objectRealList[f].objectName == "Podium")
                                    {
                                        markerObject = gc.objectRealList[f];
                                        break;
                                    }
                                }
                                // Both checks matter. The podium may be missing, or it may exist
                                // without a marker if CreatePodium never placed one on this
                                // client.
                                if (markerObject != null && markerObject.questObjectMarker != null)
                                {
                                    // The whole marker GameObject is destroyed, not just the
                                    // component referenced by questObjectMarker.
                                    Destroy(markerObject.questObjectMarker.gameObject);
                                }
                            }
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Passes on a quest accepted on the quest sheet (already added locally): a client tells the
    /// host, the host tells the clients.
    /// </summary>
    public void AcceptQuest()
    {
        // In single player nothing is sent. The host tells the clients directly. A client sends a
        // command instead, and the host then adds the quest for this agent on its side and
        // rebroadcasts to all clients.
        if (gc.multiplayerMode)
        {
            if (gc.serverPlayer)
            {
                CallRpcAcceptQuest();
            }
            else
            {
                CallCmdAcceptQuest();
            }
        }
    }

    /// <summary>
    /// A client hands in a completed quest through the host.
    /// </summary>
    public void CompleteQuest()
    {
        // There is no multiplayer or host check here. On the host the wrapper runs
        // CmdCompleteQuest directly; on a client the request goes over the network.
        CallCmdCompleteQuest();
    }

    /// <summary>
    /// Runs on the host for the client that accepted. The quest is not sent by index. It is looked
    /// up by status and by who this agent is talking to. When no matching NotAccepted quest is
    /// found, nothing is added and nothing is sent to the clients.
    /// </summary>
    [Command] //Client
    public void CmdAcceptQuest()
    {
        Quest quest = FindQuestWithAgent("NotAccepted");
        if (quest != null)
        {
            gc.quests.AddQuest(agent, quest);
            // Clients then repeat the same lookup on their side in RpcAcceptQuest and add the
            // quest locally.
            CallRpcAcceptQuest();
        }
    }

    /// <summary>
    /// Host side of a client's hand-in. It completes only a quest in Completed status that this
    /// agent is talking to, or, failing that, the first such quest whose player is this agent.
    /// </summary>
    [Command] //Client
    public void CmdCompleteQuest()
    {
        Quest quest = FindQuestWithAgent("Completed");
        if (quest != null)
        {
            gc.quests.CompleteQuest(agent, quest);
        }
    }

    /// <summary>
    /// Each client repeats the host's lookup and adds the quest to this agent locally. The result
    /// depends on this client's own copy of quest status and interactingAgent, so it matches the
    /// host only while those agree.
    /// </summary>
    [ClientRpc] //Server
    public void RpcAcceptQuest() //Called by server
    {
        if (!gc.serverPlayer)
        {
            Quest quest = FindQuestWithAgent("NotAccepted");
            if (quest != null)
            {
                gc.quests.AddQuest(agent, quest);
            }
        }
    }

    /// <summary>
    /// The quest in the given status that this agent deals with: the one whose giver or ender it
    /// is talking to, else the first offered by a giver.
    /// </summary>
    private Quest FindQuestWithAgent(string questStatus)
    {
        // Walks unchangingQuestList once. A direct match on the giver or ender returns
        // immediately; otherwise the first acceptable candidate is kept as a fallback and returned
        // after the loop.
        Quest found = null;
        for (int i = 0; i < gc.quests.unchangingQuestList.Count; i++)
        {
            Quest quest = gc.quests.unchangingQuestList[i];
            // Quests in another status, or with neither a giver nor an ender, are never
            // candidates, not even as fallbacks.
            if (quest.questStatus != questStatus || (quest.questGiver == null && quest.questEnder == null))
            {
                continue;
            }
            // Example: quests A and B are both NotAccepted, and this agent is talking to B's
            // giver. A is remembered as the fallback first, then B is returned here because its
            // giver's interactingAgent is this agent.
            if ((quest.questGiver != null && quest.questGiver.interactingAgent == agent) || (quest.questEnder != null && quest.questEnder.interactingAgent == agent))
            {
                return quest;
            }
            // For NotAccepted, any given quest can be the fallback. For other statuses, only a
            // quest whose player is this agent qualifies. The method returns null when nothing
            // qualifies.
            if (found == null && (questStatus == "NotAccepted" || quest.player == agent))
            {
                found = quest;
            }
        }
        return found;
    }

    /// <summary>
    /// On a client, before a quest target's own marker goes: a killed or destroyed holder leaves
    /// the quest item behind, which gets the marker.
    /// </summary>
    public void CheckForQuestMarkerTransition(Quest myQuest)
    {
        // A null quest is a no-op.
        if (myQuest == null)
        {
            return;
        }
        // Only the two retrieve quest types move on, and only from trigger point 0. Setting the
        // point to 1 before starting the coroutine means a second call for the same quest does
        // nothing.
        if ((myQuest.questType == "KillAndRetrieve" || myQuest.questType == "DestroyAndRetrieve") && myQuest.triggerPoint == 0)
        {
            myQuest.triggerPoint = 1;
            // The coroutine is started on gc.quests, so its lifetime is tied to the quest manager
            // rather than to this object.
            gc.quests.StartCoroutine(gc.quests.MarkDroppedQuestItem(myQuest));
        }
    }

    /// <summary>
    /// A joining client receives the level's quests one message each, in the host's order, so a
    /// quest's index means the same quest on both.
    /// </summary>
    [TargetRpc] //Server
    public void TargetRetrieveQuests(NetworkConnection targetConnection, int totalNumQuests, string questType, NetworkInstanceId questGiverID, NetworkInstanceId questEnderID, NetworkInstanceId questTarget1ID, NetworkInstanceId questTarget2ID, NetworkInstanceId questTarget3ID, string questTargetName1, string questTargetName2, string questTargetName3, string startingItemName, string rewardItemName, string targetItemName, int questSlotNum, int startingItemCount, int rewardItemCount, int chunkTarget, int chosenChunkID, int triggerPoint, int extraVar)
    {
        // Quests are added only while the local list is shorter than the host's count, so a
        // repeated message after all quests have arrived is dropped. Example: with totalNumQuests
        // 3 and three quests already present, a fourth message adds nothing. The host skips this
        // because its own list is where the quests came from.
        if (!gc.serverPlayer && gc.quests.unchangingQuestList.Count < totalNumQuests)
        {
            gc.quests.AddQuestFromServer(questType, questGiverID, questEnderID, questTarget1ID, questTarget2ID, questTarget3ID, questTargetName1, questTargetName2, questTargetName3, startingItemName, rewardItemName, targetItemName, questSlotNum, startingItemCount, rewardItemCount, chunkTarget, chosenChunkID, triggerPoint, extraVar);
        }
    }

    /// <summary>
    /// Sets the client's gotAllQuests flag once the host has sent its quest messages. The host
    /// keeps whatever value it already had.
    /// </summary>
    [TargetRpc] //Server
    public void TargetGotAllQuests(NetworkConnection targetConnection)
    {
        if (!gc.serverPlayer)
        {
            gotAllQuests = true;
        }
    }

    /// <summary>
    /// Marks an assassination target on each client. Only the "Assassin" marker type is handled;
    /// any other type, an Invalid id or an object not found here does nothing.
    /// </summary>
    [ClientRpc] //Server
    public void RpcCreateBigQuestMarker(NetworkInstanceId myPlayerID, string questMarkerType) //Called by server
    {
        if (!gc.serverPlayer)
        {
            if (questMarkerType == "Assassin")
            {
                if (myPlayerID != NetworkInstanceId.Invalid)
                {
                    GameObject obtainedObject = ClientScene.FindLocalObject(myPlayerID);
                    if (obtainedObject != null)
                    {

                        Agent reportedObject = obtainedObject.GetComponent<Agent>();
                        // The target flag on the agent's extra vars is set on the client's copy as
                        // well, alongside the big quest fields below.
                        reportedObject.objectMultExtraVars.NetworkassassinTargetExtra = true;
                        // The Contains check keeps bigQuestObjectList free of duplicates when the
                        // same target is reported more than once.
                        if (!gc.quests.bigQuestObjectList.Contains(reportedObject))
                        {
                            gc.quests.bigQuestObjectList.Add(reportedObject);
                        }
                        reportedObject.isBigQuestObject = true;

                        reportedObject.bigQuestType = "Assassin";
                        reportedObject.showBigQuestMarker = true;
                        reportedObject.bigQuestMarkerAlwaysSeen = true;
                        // A map marker is spawned after the flags are set, so the marker sees
                        // showBigQuestMarker and bigQuestMarkerAlwaysSeen as true.
                        reportedObject.SpawnNewMapMarker();
                        // This counter rises on every call, even when the agent was already
                        // listed, so a repeated report counts twice.
                        reportedObject.bigQuestObjectCountTotalTemp += 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the client whose local player owns this object applies the unlock. Other clients and
    /// the host ignore it, which makes this a per-player unlock sent through the owner's object.
    /// </summary>
    [ClientRpc] //Server
    public void RpcUnlock(string unlockName, string unlockType)
    {
        if (!gc.serverPlayer && agent == gc.playerAgent)
        {
            Debug.Log("DO UNLOCK: " + agent + " - " + unlockName + " - " + unlockType);
            gc.unlocks.DoUnlock(unlockName, unlockType);
        }
    }

    /// <summary>
    /// Unlike RpcUnlock, every client applies the unlock, whichever agent owns this object.
    /// </summary>
    [ClientRpc] //Server
    public void RpcUnlockAll(string unlockName, string unlockType)
    {
        if (!gc.serverPlayer)
        {
            gc.unlocks.DoUnlock(unlockName, unlockType);
        }
    }

    /// <summary>
    /// Counts kills toward an unlock on each client. Only the GangbangerB agent unlock is tracked
    /// here; any other name or type is ignored.
    /// </summary>
    [ClientRpc] //Server
    public void RpcUnlockProgressAll(string unlockName, string unlockType) //Called by server
    {
        if (!gc.serverPlayer)
        {
            if (unlockName == "GangbangerB" && unlockType == "Agent")
            {
                gc.sessionData.gangbangersKilled += 1;
                // Example: with gangbangerUnlockAmount 5, the fifth message unlocks, and every
                // later message calls DoUnlock again because the test is >=.
                if (gc.sessionData.gangbangersKilled >= gc.unlocks.gangbangerUnlockAmount)
                {
                    gc.unlocks.DoUnlock("GangbangerB", "Agent");
                }
            }
        }
    }

    /// <summary>
    /// The count travels as a packed unsigned value and is cast back to int when read, so a
    /// negative number survives the round trip.
    /// </summary>
    [ClientRpc] //Server
    public void RpcAddNuggets(int nuggetNum) //Called by server
    {
        if (!gc.serverPlayer)
        {
            gc.unlocks.AddNuggets(nuggetNum);
        }
    }

    /// <summary>
    /// Points go to this object's agent on each client. The type string and extra number are passed
    /// through unchanged.
    /// </summary>
    [ClientRpc] //Server
    public void RpcAddSkillPoints(string pointsType, int extraNum) //Called by server
    {
        if (!gc.serverPlayer)
        {
            agent.skillPoints.AddPoints(pointsType, extraNum);
        }
    }

    /// <summary>
    /// Adds an integer amount to the named stat for this object's agent on each client.
    /// </summary>
    [ClientRpc] //Server
    public void RpcAddToStatInt(string statName, int numPoints) //Called by server
    {
        if (!gc.serverPlayer)
        {
            gc.stats.AddToStat(agent, statName, numPoints);
        }
    }

    /// <summary>
    /// Boolean overload of the same stat update, chosen by the type of trueFalse.
    /// </summary>
    [ClientRpc] //Server
    public void RpcAddToStatBool(string statName, bool trueFalse) //Called by server
    {
        if (!gc.serverPlayer)
        {
            gc.stats.AddToStat(agent, statName, trueFalse);
        }
    }

    /// <summary>
    /// Runs on the host for the calling client's agent. CallCmdAddBigQuestPoints invokes it
    /// directly when the caller is already the host.
    /// </summary>
    [Command] //Client
    public void CmdAddBigQuestPoints(string pointsType)
    {
        gc.quests.AddBigQuestPoints(agent, pointsType);
    }



    /// <summary>
    /// Only the host in multiplayer forwards the event. Single player and clients do nothing here,
    /// so the event effect itself happens elsewhere on the host.
    /// </summary>
    public void LevelFeelingEvent(int eventNum) //Called by server
    {
        if (gc.multiplayerMode && gc.serverPlayer)
        {
            CallRpcLevelFeelingEvent(eventNum);
        }
    }

    /// <summary>
    /// Event 0 applies harm at the interval, and event 1 starts the status effect change coroutine.
    /// Other numbers are ignored, and so are events that arrive before this client has finished
    /// loading.
    /// </summary>
    [ClientRpc] //Server
    public void RpcLevelFeelingEvent(int eventNum) //Called by server
    {
        if (!gc.serverPlayer)
        {
            switch (eventNum)
            {
                case 0:
                    if (gc.loadComplete)
                    {
                        gc.levelFeelingsScript.HarmAtInterval();
                    }
                    break;
                case 1:
                    if (gc.loadComplete)
                    {
                        StartCoroutine(gc.levelFeelingsScript.StatusEffectChangeEffect());
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Each client spawns its own falling bomb at the host's position with the Normal type and
    /// starts its drop coroutine on this object.
    /// </summary>
    [ClientRpc] //Server
    public void RpcSpawnBombFalling(Vector3 bombPos)
    {
        if (!gc.serverPlayer)
        {
            BombFalling newBomb = gc.spawnerMain.SpawnBombFalling(bombPos, "Normal");
            StartCoroutine(newBomb.DropBomb());
        }
    }

    /// <summary>
    /// There is no host check, so the host's own client also clears the level feeling to an empty
    /// string.
    /// </summary>
    [ClientRpc] //Server
    public void RpcEndLevelFeeling()
    {
        gc.levelFeeling = string.Empty;
    }

    /// <summary>
    /// Host-only in multiplayer; clients and single player skip, and each client then stops its own
    /// clock in RpcStopClock.
    /// </summary>
    public void StopClock() //Called by server
    {
        if (gc.multiplayerMode && gc.serverPlayer)
        {
            CallRpcStopClock();
        }
    }

    [ClientRpc] //Server
    public void RpcStopClock()
    {
        if (!gc.serverPlayer)
        {
            gc.clock.StopClock();
        }
    }

    /// <summary>
    /// In single player nothing happens. The host marks its agent finished and broadcasts at once.
    /// A client goes through CmdFinishLevel, which also sets fakeDead and calls EmployeesExit on
    /// the host before broadcasting.
    /// </summary>
    public void FinishLevel() //Called by client
    {
        if (gc.multiplayerMode)
        {
            if (gc.serverPlayer)
            {
                agent.finishedLevel = true;
                CallRpcFinishLevel();
            }
            else
            {
                CallCmdFinishLevel();
            }
        }
    }

    /// <summary>
    /// The flag makes the host broadcast the timeout only once per object. The countdown coroutine
    /// still starts on every call, including the restart with fullTime false.
    /// </summary>
    public void WaitForEveryoneToFinishLevelTimeout(bool fullTime)
    {
        if (!startedWaitForEveryoneToFinishLevelTimeout)
        {
            startedWaitForEveryoneToFinishLevelTimeout = true;
            if (gc.serverPlayer)
            {
                // Clients run the same countdown through RpcWaitForEveryoneToFinishLevelTimeout,
                // which calls back into this method with fullTime true.
                CallRpcWaitForEveryoneToFinishLevelTimeout();
            }
        }
        StartCoroutine(WaitForEveryoneToFinishLevelTimeout2(fullTime));
    }

    [ClientRpc] //Server
    public void RpcWaitForEveryoneToFinishLevelTimeout()
    {
        // The host skips because it started its own countdown before sending.
        if (!gc.serverPlayer)
        {
            WaitForEveryoneToFinishLevelTimeout(true);
        }
    }

    /// <summary>
    /// Stops at the first player that suicided, reports through CallRpcAllDead(true) and marks the
    /// local player as suiciding. Returns false when nobody suicided.
    /// </summary>
    public bool CheckIfSuicided()
    {
        bool didSuicide = false;
        for (int i = 0; i < gc.playerAgentList.Count; i++)
        {
            if (gc.playerAgentList[i].suicided)
            {
                CallRpcAllDead(true);
                didSuicide = true;
                gc.playerAgent.suiciding = true;
                break;
            }
        }
        return didSuicide;
    }

    /// <summary>
    /// Timeline with fullTime true: a message at 0 s; at 15 s a second message unless someone
    /// suicided or everyone has already finished outside an ending; at 30 s the host ends the level
    /// for all. fullTime false skips the first message but keeps both waits.
    /// </summary>
    IEnumerator WaitForEveryoneToFinishLevelTimeout2(bool fullTime)
    {
        if (fullTime)
        {
            // An endingState of 0 picks the waiting-for-players text; any other value picks the
            // level-end text.
            if (gc.ending.endingState == 0)
            {
                ShowChatMessagePersonal(gc.nameDB.GetName("MultMsg_WaitForFinishTimeout2", "Interface"));
            }
            else
            {
                ShowChatMessagePersonal(gc.nameDB.GetName("MultMsg_LevelEndTimeout2", "Interface"));
            }
        }
        yield return new WaitForSeconds(15);
        if (!CheckIfSuicided())
        {
            // The second message appears while not everyone has finished, and always during an
            // ending.
            if (finishedLevelAll == false || gc.ending.endingState != 0)
            {
                if (gc.ending.endingState == 0)
                {
                    ShowChatMessagePersonal(gc.nameDB.GetName("MultMsg_WaitForFinishTimeout3", "Interface"));
                }
                else
                {
                    ShowChatMessagePersonal(gc.nameDB.GetName("MultMsg_LevelEndTimeout3", "Interface"));
                }
            }
        }
        yield return new WaitForSeconds(15);
        // Only the host acts on the final timeout; clients only show the messages.
        if (gc.serverPlayer)
        {
            bool canDo = true;
            for (int i = 0; i < gc.playerAgentList.Count; i++)
            {
                if (gc.playerAgentList[i].objectMultExtra.notReadyToEnterLevel)
                {
                }
            }
            if (canDo)
            {
                // Suicide is checked again because it may have happened during the second wait.
                // finishedLevelAll keeps FinishLevelAll from being sent twice.
                if (!CheckIfSuicided())
                {
                    if (!finishedLevelAll)
                    {
                        CallRpcFinishLevelAll();
                    }
                }
            }
            else
            {
                WaitForEveryoneToFinishLevelTimeout(false);
            }
        }
    }

    /// <summary>
    /// Poll that runs every 0.1 s until every player counts as done and at least one has actually
    /// finished. A player counts as done when dead without resurrection, a ghost, or finished, and
    /// only if not teleporting and not falling into a hole.
    /// </summary>
    public IEnumerator WaitForEveryoneToFinishLevel()
    {
        bool everyoneFinished = false;
        bool atLeastOneFinished = false;
        bool canExit = false;
        do
        {
            // Both flags are reset on each pass, so each decision reflects only the current state
            // of the player list.
            everyoneFinished = true;
            atLeastOneFinished = false;
            for (int i = 0; i < gc.playerAgentList.Count; i++)
            {
                Agent theAgent = gc.playerAgentList[i];
                if (theAgent.finishedLevel)
                {
                    atLeastOneFinished = true;
                }
                // Example: with two players, one finished and one dead without resurrect, both
                // count as done and one has finished, so the loop exits. If both are dead and no
                // one has finished, it keeps polling.
                if (((theAgent.dead && !theAgent.resurrect) || theAgent.ghost || theAgent.finishedLevel) && !theAgent.teleporting && !theAgent.fellInHole)
                {

                }
                else
                {
                    everyoneFinished = false;
                }
            }
            // Once the local player has finished, the 30 s timeout starts, so players who have not
            // finished cannot delay the level end beyond it.
            if (gc.playerAgent.finishedLevel == true && !startedWaitForEveryoneToFinishLevelTimeout)
            {
                WaitForEveryoneToFinishLevelTimeout(true);
            }
            // The wait comes before the exit check, so the decision uses the flags computed before
            // the pause.
            yield return new WaitForSeconds(0.1f);
            if (everyoneFinished == true)
            {
                if (atLeastOneFinished)
                {
                    canExit = true;
                }
            }
        }
        while (!canExit);
        // The same suicide check as CheckIfSuicided; a suicide replaces the normal level end.
        bool didSuicide = false;
        for (int i = 0; i < gc.playerAgentList.Count; i++)
        {
            if (gc.playerAgentList[i].suicided)
            {
                CallRpcAllDead(true);
                didSuicide = true;
                gc.playerAgent.suiciding = true;
                break;
            }
        }
        // finishedLevelAll prevents a second broadcast if the timeout has already ended the level.
        if (!didSuicide && finishedLevelAll == false)
        {
            CallRpcFinishLevelAll();
        }
    }

    /// <summary>
    /// Host side of a client finishing. The agent is flagged finished and fake dead, leaves through
    /// the exit point, and every client is told.
    /// </summary>
    [Command] //Client
    public void CmdFinishLevel()
    {
        agent.finishedLevel = true;
        agent.fakeDead = true;
        gc.exitPoint.EmployeesExit(agent);
        CallRpcFinishLevel();
    }
    [ClientRpc] //Server
    public void RpcFinishLevel()
    {
        // Runs on every machine, host included, and hides this player's marker on both minimaps,
        // keyed by player color.
        gc.minimap.SetPlayerMarkerInactive(agent.playerColor);
        gc.minimapBig.SetPlayerMarkerInactive(agent.playerColor);
        if (gc.serverPlayer)
        {
            // The host sets the synced finished flag and posts the chat announcement once. Clients
            // only mirror the local flags.
            agent.objectMultExtra.NetworkfinishedLevel = true;
            agent.objectMult.SendChatAnnouncement("FinishedLevel", string.Empty, string.Empty);
        }
        if (!gc.serverPlayer)
        {
            agent.finishedLevel = true;
            agent.fakeDead = true;
        }
    }

    /// <summary>
    /// If the local player is still in the initial character select or not ready, the level end
    /// waits through LevelEndTimeout instead of finishing now, and
    /// waitingForClientCharacterSelection is set.
    /// </summary>
    [ClientRpc] //Server
    public void RpcFinishLevelAll()
    {
        if (gc.mainGUI.doingInitialCharacterSelect || gc.playerAgent.objectMultExtra.notReadyToEnterLevel)
        {
            LevelEndTimeout(true);
            gc.playerAgent.objectMult.waitingForClientCharacterSelection = true;
        }
        else
        {
            StartCoroutine(FinishLevelAll2());
        }
    }

    /// <summary>
    /// Starts the countdown coroutine; fullTime false is the shortened retry.
    /// </summary>
    public void LevelEndTimeout(bool fullTime)
    {
        StartCoroutine(LevelEndTimeout2(fullTime));
    }

    /// <summary>
    /// Timeline with fullTime true: message, 15 s, message, 15 s, then the host decides. Each stage
    /// also waits while pauseEndLevelCountdowns is not empty, so pauses can stretch it without
    /// limit. fullTime false starts at the second message.
    /// </summary>
    IEnumerator LevelEndTimeout2(bool fullTime)
    {
        if (fullTime)
        {
            // During an ending no message is shown, but the 15 s wait still runs.
            if (gc.ending.endingState == 0)
            {
                ShowChatMessagePersonal(gc.nameDB.GetName("MultMsg_LevelEndTimeout2", "Interface"));
            }
            yield return new WaitForSeconds(15);
        }

        while (gc.playerAgent.objectMult.pauseEndLevelCountdowns.Count > 0)
        {
            yield return null;
        }
        if (gc.ending.endingState == 0)
        {
            ShowChatMessagePersonal(gc.nameDB.GetName("MultMsg_LevelEndTimeout3", "Interface"));
        }

        yield return new WaitForSeconds(15);
        while (gc.playerAgent.objectMult.pauseEndLevelCountdowns.Count > 0)
        {
            yield return null;
        }
        // Only the host decides what happens next; clients just show the countdown.
        if (gc.serverPlayer)
        {
            bool canProceed = true;
            bool fiveMoreSeconds = false;
            // In a full run, any player not ready blocks the level end, the wait is announced, and
            // the countdown restarts shortened. In a shortened run, each not-ready player gets the
            // KickedPlayer announcement through its own object, and the level proceeds after 5 s.
            for (int i = 0; i < gc.playerAgentList.Count; i++)
            {
                if (gc.playerAgentList[i].objectMultExtra.notReadyToEnterLevel)
                {
                    if (fullTime)
                    {
                        canProceed = false;
                        SendChatAnnouncement("WaitingForCharacterSelections", string.Empty, string.Empty);
                    }
                    else
                    {
                        gc.playerAgentList[i].objectMult.CallRpcSendChatAnnouncement("KickedPlayer", string.Empty, string.Empty, 0);
                        fiveMoreSeconds = true;
                    }
                }
            }
            // Example: a full run finds a player not ready and restarts with false. That run shows
            // one message, waits 15 s, announces for the player, waits 5 s and loads the next
            // level, about 50 s in total plus pauses.
            if (fiveMoreSeconds)
            {
                yield return new WaitForSeconds(5);
                while (gc.playerAgent.objectMult.pauseEndLevelCountdowns.Count > 0)
                {
                    yield return null;
                }
                // NextLevel is skipped if loading is incomplete or a restart or level switch is
                // already underway, so it cannot start twice.
                if (gc.loadComplete && !gc.loadLevel.restartingGame && !gc.loadLevel.switchingLevel)
                {
                    gc.loadLevel.NextLevel();
                }
            }
            else
            {
                if (canProceed)
                {
                    // In the normal case there is one extra second before the next level.
                    yield return new WaitForSeconds(1);
                    if (gc.loadComplete && !gc.loadLevel.restartingGame && !gc.loadLevel.switchingLevel)
                    {
                        gc.loadLevel.NextLevel();
                    }
                }
                else
                {
                    LevelEndTimeout(false);
                }
            }
        }
    }

    /// <summary>
    /// Sets the agent's finishedLevelRealMult flag on the host only; nothing is broadcast.
    /// </summary>
    [Command] //Client
    public void CmdFinishLevelRealMult()
    {
        agent.finishedLevelRealMult = true;
    }

    /// <summary>
    /// The host records the choice and broadcasts it; a client asks the host. During the initial
    /// character select, a client uses the Initial commands and the host skips multNextCharacter,
    /// so only the network manager slot changes.
    /// </summary>
    public void CharacterSelected(string characterName)
    {
        if (gc.multiplayerMode)
        {
            if (gc.serverPlayer)
            {
                if (gc.mainGUI.doingInitialCharacterSelect == false)
                {
                    agent.multNextCharacter = characterName;
                }
                // nextCharacter is indexed by playerColor minus one, so player color 1 uses slot
                // 0.
                gc.networkManagerExtra.nextCharacter[agent.playerColor - 1] = characterName;
                if (characterName == "Custom")
                {
                    // The custom traits are copied into an array because the message carries
                    // string[]. The custom look always comes from customData1.
                    string[] tempTraitArray = new string[gc.sessionDataBig.customData1.traits.Count];
                    for (int i = 0; i < gc.sessionDataBig.customData1.traits.Count; i++)
                    {
                        tempTraitArray[i] = gc.sessionDataBig.customData1.traits[i];
                    }
                    // The host sends no status effects; RpcCharacterSelectedCustom accepts a null
                    // array.
                    CallRpcCharacterSelectedCustom(characterName, gc.sessionDataBig.customData1.characterName, gc.sessionDataBig.customData1.bodyType, gc.sessionDataBig.customData1.bodyColorName, gc.sessionDataBig.customData1.hairType, gc.sessionDataBig.customData1.hairColorName, gc.sessionDataBig.customData1.facialHair, gc.sessionDataBig.customData1.skinColorName, gc.sessionDataBig.customData1.legsColorName, gc.sessionDataBig.customData1.eyesType, gc.sessionDataBig.customData1.eyesColorName, gc.sessionDataBig.customData1.startingHeadPiece, gc.sessionDataBig.customData1.exceededPoints, tempTraitArray, null);
                }
                else
                {
                    CallRpcCharacterSelected(characterName);
                }
            }
            else
            {
                if (characterName == "Custom")
                {
                    // The client builds the same trait array as the host branch above, then picks
                    // the normal or initial custom command.
                    string[] tempTraitArray = new string[gc.sessionDataBig.customData1.traits.Count];
                    for (int i = 0; i < gc.sessionDataBig.customData1.traits.Count; i++)
                    {
                        tempTraitArray[i] = gc.sessionDataBig.customData1.traits[i];
                    }
                    if (gc.mainGUI.doingInitialCharacterSelect == false)
                    {
                        CallCmdCharacterSelectedCustom(characterName, gc.sessionDataBig.customData1.characterName, gc.sessionDataBig.customData1.bodyType, gc.sessionDataBig.customData1.bodyColorName, gc.sessionDataBig.customData1.hairType, gc.sessionDataBig.customData1.hairColorName, gc.sessionDataBig.customData1.facialHair, gc.sessionDataBig.customData1.skinColorName, gc.sessionDataBig.customData1.legsColorName, gc.sessionDataBig.customData1.eyesType, gc.sessionDataBig.customData1.eyesColorName, gc.sessionDataBig.customData1.startingHeadPiece, gc.sessionDataBig.customData1.exceededPoints, tempTraitArray, null);
                    }
                    else
                    {
                        CallCmdCharacterSelectedInitialCustom(characterName, gc.sessionDataBig.customData1.characterName, gc.sessionDataBig.customData1.bodyType, gc.sessionDataBig.customData1.bodyColorName, gc.sessionDataBig.customData1.hairType, gc.sessionDataBig.customData1.hairColorName, gc.sessionDataBig.customData1.facialHair, gc.sessionDataBig.customData1.skinColorName, gc.sessionDataBig.customData1.legsColorName, gc.sessionDataBig.customData1.eyesType, gc.sessionDataBig.customData1.eyesColorName, gc.sessionDataBig.customData1.startingHeadPiece, gc.sessionDataBig.customData1.exceededPoints, tempTraitArray);
                    }
                }
                else
                {
                    if (gc.mainGUI.doingInitialCharacterSelect == false)
                    {
                        CallCmdCharacterSelected(characterName);
                    }
                    else
                    {
                        CallCmdCharacterSelectedInitial(characterName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resends a saved character for this client. Traits and status effects are flattened to name
    /// arrays, custom characters go through the custom command and others through
    /// CmdLoadSavedClient, and starting items are added afterwards.
    /// </summary>
    public void LoadSavedClient()
    {
        // Here playerColor indexes customCharacterData directly, without the minus one used for
        // nextCharacter.
        int slotNum = agent.playerColor;
        string[] tempTraitArray = new string[agent.statusEffects.TraitList.Count];
        for (int i = 0; i < agent.statusEffects.TraitList.Count; i++)
        {
            tempTraitArray[i] = agent.statusEffects.TraitList[i].traitName;
        }

        string[] tempStatusEffectArray = new string[agent.statusEffects.StatusEffectList.Count];
        for (int i = 0; i < agent.statusEffects.StatusEffectList.Count; i++)
        {
            tempStatusEffectArray[i] = agent.statusEffects.StatusEffectList[i].statusEffectName;
        }

        if (agent.agentName == "Custom")
        {
            CallCmdCharacterSelectedCustom(agent.agentName, gc.sessionData.customCharacterData[slotNum].characterName, gc.sessionData.customCharacterData[slotNum].bodyType, gc.sessionData.customCharacterData[slotNum].bodyColorName, gc.sessionData.customCharacterData[slotNum].hairType, gc.sessionData.customCharacterData[slotNum].hairColorName, gc.sessionData.customCharacterData[slotNum].facialHair, gc.sessionData.customCharacterData[slotNum].skinColorName, gc.sessionData.customCharacterData[slotNum].legsColorName, gc.sessionData.customCharacterData[slotNum].eyesType, gc.sessionData.customCharacterData[slotNum].eyesColorName, gc.sessionData.customCharacterData[slotNum].startingHeadPiece, gc.sessionData.customCharacterData[slotNum].exceededPoints, tempTraitArray, tempStatusEffectArray);
        }
        else
        {
            CallCmdLoadSavedClient(agent.agentName, tempTraitArray, tempStatusEffectArray);
        }

        AddItemsPlayerStart();
    }

    /// <summary>
    /// The host records the character and rebroadcasts the traits and status effects unchanged. The
    /// log line reads both array lengths, so neither array may be null.
    /// </summary>
    [Command] //Client
    public void CmdLoadSavedClient(string characterName, string[] traitArray, string[] statusEffectArray)
    {
        Debug.Log("CmdLoadSavedClient: " + characterName + " - " + traitArray.Length + " - " + statusEffectArray.Length);
        agent.multNextCharacter = characterName;
        gc.networkManagerExtra.nextCharacter[agent.playerColor - 1] = characterName;
        CallRpcLoadSavedClient(characterName, traitArray, statusEffectArray);
    }

    [ClientRpc] //Server
    public void RpcLoadSavedClient(string characterName, string[] traitArray, string[] statusEffectArray)
    {
        Debug.Log("RpcLoadSavedClient: " + characterName + " - " + traitArray.Length + " - " + statusEffectArray.Length);
        // The display name comes from the name database. A result containing E_ is treated as
        // missing, and the raw character name is used instead.
        agent.agentRealName = gc.nameDB.GetName(characterName, "Agent");
        if (agent.agentRealName.Contains("E_"))
        {
            agent.agentRealName = characterName;
        }
        // Both lists are applied a frame later by their coroutines.
        StartCoroutine(AddTraitsLate(traitArray));
        StartCoroutine(AddStatusEffectsLate(statusEffectArray));
        if (gc.loadCompleteEarly)
        {
            // Only other players' agents are transformed, and only after early loading has
            // finished and while the agent is alive or has finished. justStartedGameClient is
            // raised only around the transform.
            if (!agent.dead || agent.finishedLevel || agent.finishedLevelImmediate)
            {
                if (agent != gc.playerAgent)
                {
                    agent.justStartedGameClient = true;
                    gc.spawnerMain.TransformAgent(agent, characterName);
                    agent.justStartedGameClient = false;
                }
            }
        }
    }

    /// <summary>
    /// Ignored while the game is restarting. Otherwise it records the next character in both places
    /// and broadcasts.
    /// </summary>
    [Command] //Client
    public void CmdCharacterSelected(string characterName)
    {
        if (gc.loadLevel.restartingGame == false)
        {
            agent.multNextCharacter = characterName;
            gc.networkManagerExtra.nextCharacter[agent.playerColor - 1] = characterName;
            CallRpcCharacterSelected(characterName);
        }
    }

    [Command] //Client
    public void CmdCharacterSelectedCustom(string characterName, string realName, string bodyType, string bodyColorName, string myHairType, string hairColorName, string facialHair, string skinColorName, string legsColorName, string eyesType, string eyesColorName, string startingHeadPiece, bool exceededPoints, string[] traitArray, string[] statusEffectArray)
    {
        // Same restart guard as CmdCharacterSelected; the custom fields are relayed to every
        // client unchanged.
        if (gc.loadLevel.restartingGame == false)
        {
            agent.multNextCharacter = characterName;
            gc.networkManagerExtra.nextCharacter[agent.playerColor - 1] = characterName;
            CallRpcCharacterSelectedCustom(characterName, realName, bodyType, bodyColorName, myHairType, hairColorName, facialHair, skinColorName, legsColorName, eyesType, eyesColorName, startingHeadPiece, exceededPoints, traitArray, statusEffectArray);
        }
    }

    /// <summary>
    /// Initial variant: records only the network manager slot, not multNextCharacter, and also
    /// ignores restarts.
    /// </summary>
    [Command] //Client
    public void CmdCharacterSelectedInitial(string characterName)
    {
        if (gc.loadLevel.restartingGame == false)
        {
            gc.networkManagerExtra.nextCharacter[agent.playerColor - 1] = characterName;
            CallRpcCharacterSelected(characterName);
        }
    }

    [Command] //Client
    public void CmdCharacterSelectedInitialCustom(string characterName, string realName, string bodyType, string bodyColorName, string myHairType, string hairColorName, string facialHair, string skinColorName, string legsColorName, string eyesType, string eyesColorName, string startingHeadPiece, bool exceededPoints, string[] traitArray)
    {
        // Initial custom variant. It forwards a null status effect list because the initial
        // command carries none.
        if (gc.loadLevel.restartingGame == false)
        {
            gc.networkManagerExtra.nextCharacter[agent.playerColor - 1] = characterName;
            CallRpcCharacterSelectedCustom(characterName, realName, bodyType, bodyColorName, myHairType, hairColorName, facialHair, skinColorName, legsColorName, eyesType, eyesColorName, startingHeadPiece, exceededPoints, traitArray, null);
        }
    }

    /// <summary>
    /// An empty name falls back to firstCharacter before the lookup.
    /// </summary>
    [ClientRpc] //Server
    public void RpcCharacterSelected(string characterName) //Called by server
    {
        if (characterName == string.Empty)
        {
            characterName = firstCharacter;
        }
        agent.agentRealName = gc.nameDB.GetName(characterName, "Agent");
        if (agent.agentRealName.Contains("E_"))
        {
            agent.agentRealName = characterName;
        }
        if (gc.loadCompleteEarly)
        {
            if (!agent.dead || agent.finishedLevel || agent.finishedLevelImmediate)
            {
                if (agent != gc.playerAgent)
                {
                    agent.justStartedGameClient = true;
                    gc.spawnerMain.TransformAgent(agent, characterName);
                    agent.justStartedGameClient = false;
                }
            }
        }
    }

    /// <summary>
    /// Applies a custom look to this agent on every machine. A fresh SaveCharacterData replaces any
    /// earlier one, so its traits are rebuilt from traitArray by AddTraitsLate.
    /// </summary>
    [ClientRpc] //Server
    public void RpcCharacterSelectedCustom(string characterName, string realName, string bodyType, string bodyColorName, string myHairType, string hairColorName, string facialHair, string skinColorName, string legsColorName, string eyesType, string eyesColorName, string startingHeadPiece, bool exceededPoints, string[] traitArray, string[] statusEffectArray) //Called by server
    {
        // An empty name falls back to firstCharacter, as in RpcCharacterSelected.
        if (characterName == string.Empty)
        {
            characterName = firstCharacter;
        }
        // realName becomes the display name only for Custom; other characters use the name
        // database.
        if (characterName == "Custom")
        {
            agent.agentRealName = realName;
        }
        else
        {
            agent.agentRealName = gc.nameDB.GetName(characterName, "Agent");
        }
        agent.customCharacterData = new SaveCharacterData();
        agent.customCharacterData.characterName = realName;
        agent.customCharacterData.bodyType = bodyType;
        agent.customCharacterData.bodyColorName = bodyColorName;
        agent.customCharacterData.hairType = myHairType;
        agent.customCharacterData.hairColorName = hairColorName;
        agent.customCharacterData.facialHair = facialHair;
        agent.customCharacterData.skinColorName = skinColorName;
        agent.customCharacterData.legsColorName = legsColorName;
        agent.customCharacterData.eyesType = eyesType;
        agent.customCharacterData.eyesColorName = eyesColorName;
        agent.customCharacterData.startingHeadPiece = startingHeadPiece;
        agent.customCharacterData.exceededPoints = exceededPoints;

        if (gc.serverPlayer)
        {
            // Only the host rechecks the character limits, and it does so one frame later.
            StartCoroutine(ExceedCheckLate());
        }


        agent.agentHitboxScript.hairColorName = agent.customCharacterData.hairColorName;
        agent.agentHitboxScript.skinColorName = agent.customCharacterData.skinColorName;

        agent.agentHitboxScript.GetColorFromString(agent.customCharacterData.hairColorName, "Hair");
        agent.agentHitboxScript.GetColorFromString(agent.customCharacterData.skinColorName, "Skin");
        // Facial hair takes hairColor after both colour strings have been resolved by the calls
        // above.
        agent.agentHitboxScript.facialHairColor = agent.agentHitboxScript.hairColor;

        agent.agentHitboxScript.hairType = agent.customCharacterData.hairType;

        agent.agentHitboxScript.facialHairType = agent.customCharacterData.facialHair;

        NetworkskinColor = skinColorName;

        NetworkhairType = myHairType;

        NetworkhairColor = hairColorName;

        NetworkfacialHairType = facialHair;

        objectMultExtra.NetworkbodyColor = bodyColorName;

        objectMultExtra.NetworkbodyType = bodyType;

        objectMultExtra.NetworklegsColor = legsColorName;

        objectMultExtra.NetworkeyesType = eyesType;

        objectMultExtra.NetworkeyesColor = eyesColorName;

        // The head piece goes into the inventory before SetUsesNewHead updates the hitbox.
        agent.inventory.AddStartingHeadPiece(startingHeadPiece);

        agent.agentHitboxScript.SetUsesNewHead();

        StartCoroutine(AddTraitsLate(traitArray));
        // A null array comes from the host and initial paths, which send no status effects.
        if (statusEffectArray != null)
        {
            StartCoroutine(AddStatusEffectsLate(statusEffectArray));
        }

        if (gc.loadCompleteEarly)
        {
            if (!agent.dead || agent.finishedLevel || agent.finishedLevelImmediate)
            {
                // Unlike the non-custom RPCs, justStartedGameClient is not raised around this
                // transform.
                if (agent != gc.playerAgent)
                {
                    gc.spawnerMain.TransformAgent(agent, characterName);
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame, then adds each trait not already present, skipping null or empty names. The
    /// same names are added to customCharacterData.traits.
    /// </summary>
    IEnumerator AddTraitsLate(string[] traitArray)
    {
        yield return null;
        for (int i = 0; i < traitArray.Length; i++)
        {
            if (agent.statusEffects.hasTrait(traitArray[i]) == false && traitArray[i] != null && traitArray[i] != string.Empty)
            {
                agent.statusEffects.AddTrait(traitArray[i]);
            }
            // Any exception from the custom data step is swallowed, so the remaining traits are
            // still added.
            try
            {
                if (agent.customCharacterData.traits.Contains(traitArray[i]) == false && traitArray[i] != null && traitArray[i] != string.Empty)
                {
                    agent.customCharacterData.traits.Add(traitArray[i]);
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Waits one frame, then adds each status effect not already present, skipping null or empty
    /// names.
    /// </summary>
    IEnumerator AddStatusEffectsLate(string[] statusEffectArray)
    {
        yield return null;
        for (int i = 0; i < statusEffectArray.Length; i++)
        {
            if (agent.statusEffects.hasStatusEffect(statusEffectArray[i]) == false && statusEffectArray[i] != null && statusEffectArray[i] != string.Empty)
            {
                agent.statusEffects.AddStatusEffect(statusEffectArray[i]);
            }
        }
    }

    /// <summary>
    /// One frame later the host recomputes whether the characters exceed the limit. It broadcasts
    /// only when the result differs from the session value.
    /// </summary>
    public IEnumerator ExceedCheckLate()
    {
        yield return null;
        bool theResult = gc.unlocks.CharactersExceed();
        if (theResult != gc.sessionData.charactersExceed)
        {
            CallRpcCharactersExceed(theResult);
        }
    }

    /// <summary>
    /// Runs on host and clients alike, stores the flag in session data and refreshes the daily run
    /// text.
    /// </summary>
    [ClientRpc] //Server
    public void RpcCharactersExceed(bool exceeds)
    {
        gc.sessionData.charactersExceed = exceeds;
        gc.SetDailyRunText();
    }

    /// <summary>
    /// The host opens its own character select, asks the clients to do the same, and posts a
    /// WantsToGo announcement with the floor name.
    /// </summary>
    [Command] //Client
    public void CmdForceShowCharacterSelect(string floorName)
    {
        gc.mainGUI.ShowCharacterSelect();
        CallRpcForceShowCharacterSelect();
        SendChatAnnouncement("WantsToGo", floorName, string.Empty);
    }

    [ClientRpc] //Server
    public void RpcForceShowCharacterSelect()
    {
        // The host and the client that owns this object skip, so only the other players' screens
        // open.
        if (!gc.serverPlayer && agent != gc.playerAgent)
        {
            gc.mainGUI.ShowCharacterSelect();
        }
    }

    /// <summary>
    /// Mirror of the show command: closes the screen everywhere and posts NeedsMoreTime.
    /// </summary>
    [Command] //Client
    public void CmdForceHideCharacterSelect()
    {
        gc.mainGUI.HideCharacterSelect();
        CallRpcForceHideCharacterSelect();
        SendChatAnnouncement("NeedsMoreTime", string.Empty, string.Empty);

    }
    [ClientRpc] //Server
    public void RpcForceHideCharacterSelect()
    {
        // Same skip rule as the show RPC: the host and the owning client are left as they are.
        if (!gc.serverPlayer && agent != gc.playerAgent)
        {
            gc.mainGUI.HideCharacterSelect();
        }
    }

    /// <summary>
    /// If the host's character select is open, only the asking client is told to open its own.
    /// </summary>
    [Command] //Client
    public void CmdCheckIfOnHomeBaseCharacterSelect()
    {
        if (gc.mainGUI.openedCharacterSelect)
        {
            CallTargetCheckIfOnHomeBaseCharacterSelect(connectionToClient);
        }
    }

    [TargetRpc] //Server
    public void TargetCheckIfOnHomeBaseCharacterSelect(NetworkConnection targetConnection)
    {
        // A host that reaches this does nothing, since its own screen state is already known.
        if (gc.serverPlayer)
        {
            return;
        }
        gc.mainGUI.ShowCharacterSelect();
    }

    /// <summary>
    /// Each static id names one command or RPC in its messages. The Call wrappers write it, and the
    /// receiving side uses it to find the method.
    /// </summary>
    private static int kTargetRpcTargetCheckIfOnHomeBaseCharacterSelect;
    private static int kRpcRpcWaitForEveryoneToFinishLevelTimeout;
    private static int kRpcRpcUpdateQuest;
    private static int kRpcRpcUnlockProgressAll;
    private static int kRpcRpcUnlockAll;
    private static int kRpcRpcUnlock;
    private static int kRpcRpcStopClock;
    private static int kRpcRpcSpawnBombFalling;
    private static int kRpcRpcPlayQuestNotification;
    private static int kRpcRpcLoadSavedClient;
    private static int kRpcRpcLevelFeelingEvent;
    private static int kRpcRpcForceShowCharacterSelect;
    private static int kRpcRpcForceHideCharacterSelect;
    private static int kRpcRpcFinishLevelAll;
    private static int kRpcRpcFinishLevel;
    private static int kRpcRpcEndLevelFeeling;
    private static int kRpcRpcCreateBigQuestMarker;
    private static int kRpcRpcCharactersExceed;
    private static int kRpcRpcCharacterSelectedCustom;
    private static int kRpcRpcCharacterSelected;
    private static int kRpcRpcAddToStatInt;
    private static int kRpcRpcAddToStatBool;
    private static int kRpcRpcAddSkillPoints;
    private static int kRpcRpcAddNuggets;
    private static int kCmdCmdLoadSavedClient;
    private static int kCmdCmdForceShowCharacterSelect;
    private static int kCmdCmdForceHideCharacterSelect;
    private static int kCmdCmdFinishLevelRealMult;
    private static int kCmdCmdFinishLevel;
    private static int kCmdCmdCheckIfOnHomeBaseCharacterSelect;
    private static int kCmdCmdCharacterSelectedInitialCustom;
    private static int kCmdCmdCharacterSelectedInitial;
    private static int kCmdCmdCharacterSelectedCustom;
    private static int kCmdCmdCharacterSelected;
    private static int kCmdCmdAddBigQuestPoints;

    /// <summary>
    /// Command wrappers share one shape. They log an error when no client is active and call the
    /// body directly when this machine is the server. Otherwise they send a message with the fixed
    /// header, the method id, this object's netId and the arguments.
    /// </summary>
    public void CallCmdAddBigQuestPoints(string pointsType)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdAddBigQuestPoints called on server.");
            return;
        }
        if (isServer)
        {
            CmdAddBigQuestPoints(pointsType);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdAddBigQuestPoints);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // pointsType is the only payload; the host applies it to this object's agent.
        networkWriter.Write(pointsType);
        SendCommandInternal(networkWriter, 0, "CmdAddBigQuestPoints");
    }

    /// <summary>
    /// Sends the chosen name; the host applies it in CmdCharacterSelected.
    /// </summary>
    public void CallCmdCharacterSelected(string characterName)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCharacterSelected called on server.");
            return;
        }
        if (isServer)
        {
            CmdCharacterSelected(characterName);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdCharacterSelected);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(characterName);
        SendCommandInternal(networkWriter, 0, "CmdCharacterSelected");
    }

    /// <summary>
    /// On the host the custom selection runs at once without serializing.
    /// </summary>
    public void CallCmdCharacterSelectedCustom(string characterName, string realName, string bodyType, string bodyColorName, string myHairType, string hairColorName, string facialHair, string skinColorName, string legsColorName, string eyesType, string eyesColorName, string startingHeadPiece, bool exceededPoints, string[] traitArray, string[] statusEffectArray)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCharacterSelectedCustom called on server.");
            return;
        }
        if (isServer)
        {
            CmdCharacterSelectedCustom(characterName, realName, bodyType, bodyColorName, myHairType, hairColorName, facialHair, skinColorName, legsColorName, eyesType, eyesColorName, startingHeadPiece, exceededPoints, traitArray, statusEffectArray);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdCharacterSelectedCustom);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // The fields are written in the same order as the parameters, which is the order the
        // receiving side reads them. Both string arrays go last.
        networkWriter.Write(characterName);
        networkWriter.Write(realName);
        networkWriter.Write(bodyType);
        networkWriter.Write(bodyColorName);
        networkWriter.Write(myHairType);
        networkWriter.Write(hairColorName);
        networkWriter.Write(facialHair);
        networkWriter.Write(skinColorName);
        networkWriter.Write(legsColorName);
        networkWriter.Write(eyesType);
        networkWriter.Write(eyesColorName);
        networkWriter.Write(startingHeadPiece);
        networkWriter.Write(exceededPoints);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, traitArray);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, statusEffectArray);
        SendCommandInternal(networkWriter, 0, "CmdCharacterSelectedCustom");
    }

    /// <summary>
    /// Initial selection command; it carries only the name.
    /// </summary>
    public void CallCmdCharacterSelectedInitial(string characterName)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCharacterSelectedInitial called on server.");
            return;
        }
        if (isServer)
        {
            CmdCharacterSelectedInitial(characterName);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdCharacterSelectedInitial);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(characterName);
        SendCommandInternal(networkWriter, 0, "CmdCharacterSelectedInitial");
    }

    /// <summary>
    /// Same fields as the custom command minus the status effect array.
    /// </summary>
    public void CallCmdCharacterSelectedInitialCustom(string characterName, string realName, string bodyType, string bodyColorName, string myHairType, string hairColorName, string facialHair, string skinColorName, string legsColorName, string eyesType, string eyesColorName, string startingHeadPiece, bool exceededPoints, string[] traitArray)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCharacterSelectedInitialCustom called on server.");
            return;
        }
        if (isServer)
        {
            CmdCharacterSelectedInitialCustom(characterName, realName, bodyType, bodyColorName, myHairType, hairColorName, facialHair, skinColorName, legsColorName, eyesType, eyesColorName, startingHeadPiece, exceededPoints, traitArray);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdCharacterSelectedInitialCustom);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(characterName);
        networkWriter.Write(realName);
        networkWriter.Write(bodyType);
        networkWriter.Write(bodyColorName);
        networkWriter.Write(myHairType);
        networkWriter.Write(hairColorName);
        networkWriter.Write(facialHair);
        networkWriter.Write(skinColorName);
        networkWriter.Write(legsColorName);
        networkWriter.Write(eyesType);
        networkWriter.Write(eyesColorName);
        networkWriter.Write(startingHeadPiece);
        networkWriter.Write(exceededPoints);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, traitArray);
        SendCommandInternal(networkWriter, 0, "CmdCharacterSelectedInitialCustom");
    }

    /// <summary>
    /// Carries only the netId; any reply goes back to this client's connection.
    /// </summary>
    public void CallCmdCheckIfOnHomeBaseCharacterSelect()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCheckIfOnHomeBaseCharacterSelect called on server.");
            return;
        }
        if (isServer)
        {
            CmdCheckIfOnHomeBaseCharacterSelect();
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdCheckIfOnHomeBaseCharacterSelect);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(networkWriter, 0, "CmdCheckIfOnHomeBaseCharacterSelect");
    }

    public void CallCmdFinishLevel()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdFinishLevel called on server.");
            return;
        }
        if (isServer)
        {
            CmdFinishLevel();
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdFinishLevel);
        // No payload beyond the netId: the host finds the agent from this object.
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(networkWriter, 0, "CmdFinishLevel");
    }

    /// <summary>
    /// Host-only flag command; a host caller sets the flag directly.
    /// </summary>
    public void CallCmdFinishLevelRealMult()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdFinishLevelRealMult called on server.");
            return;
        }
        if (isServer)
        {
            CmdFinishLevelRealMult();
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdFinishLevelRealMult);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(networkWriter, 0, "CmdFinishLevelRealMult");
    }

    /// <summary>
    /// Carries no arguments; the host posts the announcement itself.
    /// </summary>
    public void CallCmdForceHideCharacterSelect()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdForceHideCharacterSelect called on server.");
            return;
        }
        if (isServer)
        {
            CmdForceHideCharacterSelect();
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdForceHideCharacterSelect);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(networkWriter, 0, "CmdForceHideCharacterSelect");
    }

    public void CallCmdForceShowCharacterSelect(string floorName)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdForceShowCharacterSelect called on server.");
            return;
        }
        if (isServer)
        {
            CmdForceShowCharacterSelect(floorName);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdForceShowCharacterSelect);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // The floor name is the only argument and ends up in the WantsToGo announcement.
        networkWriter.Write(floorName);
        SendCommandInternal(networkWriter, 0, "CmdForceShowCharacterSelect");
    }

    /// <summary>
    /// The two name arrays follow the character name in the message.
    /// </summary>
    public void CallCmdLoadSavedClient(string characterName, string[] traitArray, string[] statusEffectArray)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdLoadSavedClient called on server.");
            return;
        }
        if (isServer)
        {
            CmdLoadSavedClient(characterName, traitArray, statusEffectArray);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdLoadSavedClient);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(characterName);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, traitArray);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, statusEffectArray);
        SendCommandInternal(networkWriter, 0, "CmdLoadSavedClient");
    }

    /// <summary>
    /// RPC wrappers only work while a server is active and never call the body directly. The
    /// message goes to every client, the host's own included.
    /// </summary>
    public void CallRpcAddNuggets(int nuggetNum)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcAddNuggets called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcAddNuggets);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // Signed ints go through a uint cast: -1 becomes 4294967295 on the wire and is cast back
        // to -1 when read.
        networkWriter.WritePackedUInt32((uint)nuggetNum);
        SendRPCInternal(networkWriter, 0, "RpcAddNuggets");
    }

    public void CallRpcAddSkillPoints(string pointsType, int extraNum)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcAddSkillPoints called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcAddSkillPoints);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(pointsType);
        // extraNum uses the same uint cast, so negative values round-trip.
        networkWriter.WritePackedUInt32((uint)extraNum);
        SendRPCInternal(networkWriter, 0, "RpcAddSkillPoints");
    }

    /// <summary>
    /// The bool is written as is, after the stat name.
    /// </summary>
    public void CallRpcAddToStatBool(string statName, bool trueFalse)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcAddToStatBool called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcAddToStatBool);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(statName);
        networkWriter.Write(trueFalse);
        SendRPCInternal(networkWriter, 0, "RpcAddToStatBool");
    }

    public void CallRpcAddToStatInt(string statName, int numPoints)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcAddToStatInt called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcAddToStatInt);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(statName);
        // numPoints can be negative; the uint cast keeps its bits intact.
        networkWriter.WritePackedUInt32((uint)numPoints);
        SendRPCInternal(networkWriter, 0, "RpcAddToStatInt");
    }

    /// <summary>
    /// Carries only the name; each receiver applies the empty-name fallback itself.
    /// </summary>
    public void CallRpcCharacterSelected(string characterName)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcCharacterSelected called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcCharacterSelected);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(characterName);
        SendRPCInternal(networkWriter, 0, "RpcCharacterSelected");
    }

    /// <summary>
    /// The status effect array may be null when called from the host's selection or the initial
    /// path.
    /// </summary>
    public void CallRpcCharacterSelectedCustom(string characterName, string realName, string bodyType, string bodyColorName, string myHairType, string hairColorName, string facialHair, string skinColorName, string legsColorName, string eyesType, string eyesColorName, string startingHeadPiece, bool exceededPoints, string[] traitArray, string[] statusEffectArray)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcCharacterSelectedCustom called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcCharacterSelectedCustom);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(characterName);
        networkWriter.Write(realName);
        networkWriter.Write(bodyType);
        networkWriter.Write(bodyColorName);
        networkWriter.Write(myHairType);
        networkWriter.Write(hairColorName);
        networkWriter.Write(facialHair);
        networkWriter.Write(skinColorName);
        networkWriter.Write(legsColorName);
        networkWriter.Write(eyesType);
        networkWriter.Write(eyesColorName);
        networkWriter.Write(startingHeadPiece);
        networkWriter.Write(exceededPoints);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, traitArray);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, statusEffectArray);
        SendRPCInternal(networkWriter, 0, "RpcCharacterSelectedCustom");
    }

    /// <summary>
    /// A single bool; the host calls this only when the value changed.
    /// </summary>
    public void CallRpcCharactersExceed(bool exceeds)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcCharactersExceed called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcCharactersExceed);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(exceeds);
        SendRPCInternal(networkWriter, 0, "RpcCharactersExceed");
    }

    public void CallRpcCreateBigQuestMarker(NetworkInstanceId myPlayerID, string questMarkerType)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcCreateBigQuestMarker called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcCreateBigQuestMarker);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // The target is sent as a NetworkInstanceId, so each client resolves its own copy.
        networkWriter.Write(myPlayerID);
        networkWriter.Write(questMarkerType);
        SendRPCInternal(networkWriter, 0, "RpcCreateBigQuestMarker");
    }

    /// <summary>
    /// No arguments: the message alone clears the feeling.
    /// </summary>
    public void CallRpcEndLevelFeeling()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcEndLevelFeeling called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcEndLevelFeeling);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcEndLevelFeeling");
    }

    /// <summary>
    /// Carries no data; receivers use this object's agent.
    /// </summary>
    public void CallRpcFinishLevel()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcFinishLevel called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcFinishLevel);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcFinishLevel");
    }

    /// <summary>
    /// Sent by the level-end poll and the timeout, each guarded by finishedLevelAll.
    /// </summary>
    public void CallRpcFinishLevelAll()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcFinishLevelAll called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcFinishLevelAll);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcFinishLevelAll");
    }

    /// <summary>
    /// No arguments; each client's body decides whether to hide its screen.
    /// </summary>
    public void CallRpcForceHideCharacterSelect()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcForceHideCharacterSelect called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcForceHideCharacterSelect);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcForceHideCharacterSelect");
    }

    /// <summary>
    /// No arguments; the body skips the owner and the host.
    /// </summary>
    public void CallRpcForceShowCharacterSelect()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcForceShowCharacterSelect called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcForceShowCharacterSelect);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcForceShowCharacterSelect");
    }

    public void CallRpcLevelFeelingEvent(int eventNum)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcLevelFeelingEvent called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcLevelFeelingEvent);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // eventNum uses the packed uint cast like the other ints.
        networkWriter.WritePackedUInt32((uint)eventNum);
        SendRPCInternal(networkWriter, 0, "RpcLevelFeelingEvent");
    }

    /// <summary>
    /// Host relay of the saved trait and status effect arrays after the character name.
    /// </summary>
    public void CallRpcLoadSavedClient(string characterName, string[] traitArray, string[] statusEffectArray)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcLoadSavedClient called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcLoadSavedClient);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(characterName);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, traitArray);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, statusEffectArray);
        SendRPCInternal(networkWriter, 0, "RpcLoadSavedClient");
    }

    public void CallRpcPlayQuestNotification(string notificationType, int myQuestNum, NetworkInstanceId myPlayerID, string extraString)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcPlayQuestNotification called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcPlayQuestNotification);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(notificationType);
        // A myQuestNum of -1, meaning no quest, round-trips through the uint cast.
        networkWriter.WritePackedUInt32((uint)myQuestNum);
        networkWriter.Write(myPlayerID);
        networkWriter.Write(extraString);
        SendRPCInternal(networkWriter, 0, "RpcPlayQuestNotification");
    }

    public void CallRpcSpawnBombFalling(Vector3 bombPos)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSpawnBombFalling called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcSpawnBombFalling);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // The Vector3 is written whole, so clients spawn at the host's exact position.
        networkWriter.Write(bombPos);
        SendRPCInternal(networkWriter, 0, "RpcSpawnBombFalling");
    }

    /// <summary>
    /// Carries no data; clients stop their own clock when it arrives.
    /// </summary>
    public void CallRpcStopClock()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcStopClock called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcStopClock);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcStopClock");
    }

    /// <summary>
    /// Same payload as RpcUnlockAll; the body decides which client acts.
    /// </summary>
    public void CallRpcUnlock(string unlockName, string unlockType)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcUnlock called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcUnlock);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(unlockName);
        networkWriter.Write(unlockType);
        SendRPCInternal(networkWriter, 0, "RpcUnlock");
    }

    public void CallRpcUnlockAll(string unlockName, string unlockType)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcUnlockAll called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcUnlockAll);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(unlockName);
        networkWriter.Write(unlockType);
        SendRPCInternal(networkWriter, 0, "RpcUnlockAll");
    }

    /// <summary>
    /// Name and type are sent as is; only GangbangerB is counted on arrival.
    /// </summary>
    public void CallRpcUnlockProgressAll(string unlockName, string unlockType)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcUnlockProgressAll called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcUnlockProgressAll);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(unlockName);
        networkWriter.Write(unlockType);
        SendRPCInternal(networkWriter, 0, "RpcUnlockProgressAll");
    }

    /// <summary>
    /// Sends the state string; unknown states are ignored by the receiver.
    /// </summary>
    public void CallRpcUpdateQuest(string newState)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcUpdateQuest called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcUpdateQuest);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(newState);
        SendRPCInternal(networkWriter, 0, "RpcUpdateQuest");
    }

    /// <summary>
    /// No arguments; clients start their own 30 s countdown.
    /// </summary>
    public void CallRpcWaitForEveryoneToFinishLevelTimeout()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcWaitForEveryoneToFinishLevelTimeout called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcWaitForEveryoneToFinishLevelTimeout);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcWaitForEveryoneToFinishLevelTimeout");
    }

    /// <summary>
    /// Runs when this target message arrives. The connection argument is the client's ready
    /// connection and is not read from the message.
    /// </summary>
    protected static void InvokeRpcTargetCheckIfOnHomeBaseCharacterSelect(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("TargetRPC TargetCheckIfOnHomeBaseCharacterSelect called on server.");
            return;
        }
        ((ObjectMult)obj).TargetCheckIfOnHomeBaseCharacterSelect(ClientScene.readyConnection);
    }

    /// <summary>
    /// Ids for the quest accept, complete and gotAllQuests messages.
    /// </summary>
    private static int kTargetRpcTargetGotAllQuests;
    private static int kRpcRpcAcceptQuest;
    private static int kCmdCmdCompleteQuest;
    private static int kCmdCmdAcceptQuest;

    /// <summary>
    /// Same command shape as above. On the host, CmdAcceptQuest runs directly, looks up the quest
    /// and broadcasts.
    /// </summary>
    public void CallCmdAcceptQuest()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdAcceptQuest called on server.");
            return;
        }
        if (isServer)
        {
            CmdAcceptQuest();
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdAcceptQuest);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(networkWriter, 0, "CmdAcceptQuest");
    }

    /// <summary>
    /// No payload: the host finds the completed quest by this agent.
    /// </summary>
    public void CallCmdCompleteQuest()
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdCompleteQuest called on server.");
            return;
        }
        if (isServer)
        {
            CmdCompleteQuest();
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdCompleteQuest);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendCommandInternal(networkWriter, 0, "CmdCompleteQuest");
    }

    /// <summary>
    /// No payload: each client looks up the quest for this agent itself.
    /// </summary>
    public void CallRpcAcceptQuest()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcAcceptQuest called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcAcceptQuest);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcAcceptQuest");
    }

    /// <summary>
    /// Id for the per-quest messages sent to a joining client.
    /// </summary>
    private static int kTargetRpcTargetRetrieveQuests;

    /// <summary>
    /// Reads the fields in the order TargetRetrieveQuests declares them: count, type, five network
    /// ids, six strings, then seven packed ints cast back to int.
    /// </summary>
    protected static void InvokeRpcTargetRetrieveQuests(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("TargetRPC TargetRetrieveQuests called on server.");
            return;
        }
        ((ObjectMult)obj).TargetRetrieveQuests(ClientScene.readyConnection, (int)reader.ReadPackedUInt32(), reader.ReadString(), reader.ReadNetworkId(), reader.ReadNetworkId(), reader.ReadNetworkId(), reader.ReadNetworkId(), reader.ReadNetworkId(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
    }
}
