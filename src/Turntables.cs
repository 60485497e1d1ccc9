/*
 * Runs a turntable object that works only while a working Speaker stands in its starting chunk. Up
 * close, an agent gets one SpinRecords try: success makes the chunk's non-hostile NPCs Loyal, and
 * failure falls through to one of two bad-music modes. From afar, the Operating coroutine runs
 * first and FinishedOperating then offers the two bad-music buttons. Bad music runs only on the
 * server, and a client forwards it through objectMult.ObjectAction, which comes back through
 * ObjectAction. BadMusicPlayTime clears the music state after 15 seconds, and destroying the
 * turntable disables the chunk's speakers and stops its dancers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class Turntables : ObjectReal{

    /// <summary>
    /// Set true when either bad-music mode starts on the server, and cleared only by
    /// BadMusicPlayTime if the turntable is still functional and not destroyed.
    /// </summary>
    public bool badMusicPlaying;
    /// <summary>
    /// The danger spawned for the current bad music. PlayBadMusic sets it at once, while
    /// PlayBadMusic2 sets it only through BadMusicPlayTime(true) when no owner was found.
    /// </summary>
    public Danger badMusicDanger;
    /// <summary>
    /// Agents who have already used SpinRecords on this turntable, so each agent gets a single
    /// attempt until RevertAllVars replaces the list.
    /// </summary>
    List<Agent> agentsSpun = new List<Agent>();

    /// <summary>
    /// Called from both Awake and RecycleAwake, so a pooled turntable gets the same flags as a
    /// fresh one; the threshold of 15 is what DamagedObject compares a single hit against.
    /// </summary>
    public void SetVars()
    {
        NetworknoLight = true;
        shiftTowardWalls = true;
        Networkinteractable = true;
        Networkhackable = true;
        pickUppable = true;
        NetworkdamageThreshold = 15;
        customShadow = true;
        fourDirection = true;
        electronic = true;
        noStrikesIfDestroyed = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        // A new list rather than the old one, so a recycled turntable forgets who has already spun
        // records.
        agentsSpun = new List<Agent>();
        badMusicPlaying = false;
        badMusicDanger = null;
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

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        Agent musician = MusicianWatching();

        // Checks interactingAgent rather than the agent parameter. A musician is exempt when it is
        // the one interacting, and anyone else it can see is refused and the interaction ends.
        if(musician != null && musician != interactingAgent)
        {
            musician.SayDialogue("DontTouchTurntables");
            StopInteraction();
        }
        else if(isBroken() == false)
            ShowObjectButtons();
    }

    public override void InteractFar(Agent agent)
    {
        base.InteractFar(agent);

        // When the Operating coroutine completes, FinishedOperating sees interactingFar and shows
        // the far buttons from DetermineButtons.
        if(isBroken() == false)
            StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2, false, "Hacking"));
    }

    public override void MakeNonFunctional(PlayfieldObject damagerObject)
    {
        base.MakeNonFunctional(damagerObject);

        // Clears the networked flag only if it is still set; BadMusicPlayTime checks functional
        // before its cleanup.
        if(functional == true)
            Networkfunctional = false;
    }

    /// <summary>
    /// Linear scan of gc.agentList that returns the first agent named Musician with this
    /// startingChunk, or null. With two musicians in the chunk, list order decides which one is
    /// found.
    /// </summary>
    public Agent FindMusician()
    {
        for(int i = 0; i < gc.agentList.Count; i++)
        {
            Agent agent = gc.agentList[i];

            if(agent.agentName == "Musician" && agent.startingChunk == startingChunk)
                return agent;
        }

        return null;
    }

    /// <summary>
    /// Returns a musician only when both the musician and interactingAgent exist and the musician
    /// has 360-degree line of sight to interactingAgent; every other path returns null.
    /// </summary>
    public Agent MusicianWatching()
    {
        Agent musician = FindMusician();

        if(musician != null && interactingAgent != null)
        {
            if(musician.movement.HasLOSAgent360(interactingAgent))
                return musician;
        }
        else
            return null;

        return null;
    }

    public override void DetermineButtons()
    {
        base.DetermineButtons();

        // Far interaction always gets both bad-music choices. Near interaction is checked for
        // speakers first, then for a previous spin, and the two dialogue branches add no button of
        // their own.
        if(interactingAgent.interactionHelper.interactingFar)
        {
            buttons.Add("PlayBadMusic");
            buttons.Add("PlayBadMusic2");
        }
        else if(SpeakersFunctional() == false)
        {
            interactingAgent.SayDialogue("SpeakersBusted");
        }
        else if(agentsSpun.Contains(interactingAgent))
        {
            interactingAgent.SayDialogue("AlreadySpunRecords");
        }
        else
        {
            buttons.Add("SpinRecords");
            // Passes false for the displayed percentage, while SpinRecords passes true when it
            // actually rolls.
            buttonsExtra.Add(" (" + FindSpinRecordsPercentage(false) + "%)");
        }
    }

    public override void FinishedOperating()
    {
        if(interactingAgent.interactionHelper.interactingFar)
        {
            ShowObjectButtons();
        }
    }

    public int FindSpinRecordsPercentage(bool doingCalculation)
    {
        // The base chance is 90 for a Musician and 50 for anyone else, before DetermineLuck
        // adjusts it under the "TurnTables" key.
        if(interactingAgent.agentName == "Musician")
            return interactingAgent.DetermineLuck(90, "TurnTables", doingCalculation);
        else
            return interactingAgent.DetermineLuck(50, "TurnTables", doingCalculation);
    }

    public override void PressedButton(string buttonText, int buttonPrice)
    {
        base.PressedButton(buttonText, buttonPrice);

        // SpinRecords ends the interaction itself, both bad-music buttons end it after starting
        // the music, and any other button text only ends it.
        switch (buttonText)
        {
            case "SpinRecords":
                SpinRecords();
                break;
            case "PlayBadMusic":
                PlayBadMusic();
                StopInteraction();
                break;
            case "PlayBadMusic2":
                PlayBadMusic2();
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

        // When noMoreObjectActions is set, this call is skipped. It is reset afterward so the next
        // forwarded action runs.
        if (noMoreObjectActions == false)
        {
            switch (myAction)
            {
                case "PlayBadMusic":
                    PlayBadMusic();
                    break;
                case "PlayBadMusic2":
                    PlayBadMusic2();
                    break;
            }
        }

        noMoreObjectActions = false;
    }

    public void SpinRecords()
    {
        if(SpeakersFunctional() == false)
        {
            interactingAgent.SayDialogue("SpeakersBusted");
            StopInteraction();
        }
        else
        {
            // Recorded before the roll, so a failed attempt also uses up the agent's single try.
            agentsSpun.Add(interactingAgent);

            if(gc.percentChance(FindSpinRecordsPercentage(true)))
            {
                bool playedSound = false;

                for (int i = 0; i < gc.agentList.Count; i++)
                {
                    Agent agent = gc.agentList[i];

                    // Only unowned non-player agents in the same starting chunk react. For
                    // example, a Friendly bartender becomes Loyal, while an Annoyed guard is left
                    // unchanged.
                    if (agent.startingChunk == startingChunk && agent.ownerID == 0 && agent.isPlayer == 0)
                    {
                        relStatus relCode = agent.relationships.GetRelCode(interactingAgent);

                        if (relCode != relStatus.Hostile && relCode != relStatus.Annoyed)
                        {
                            int num = gc.Choose(1, 2, 3, 4);
                            agent.SayDialogue("LikeMusic_" + num);
                            agent.relationships.SetRel(interactingAgent, "Loyal");

                            // Only the first agent that likes the music plays the laugh sound, so
                            // the crowd makes one sound.
                            if (playedSound == false)
                            {
                                gc.audioHandler.Play(agent, "AgentLaugh");
                                playedSound = true;
                            }
                        }
                    }
                }

                StopInteraction();
            }
            else
            {
                // A failed roll picks one of the two bad-music modes with even odds.
                if(gc.percentChance(50))
                    PlayBadMusic();
                else
                    PlayBadMusic2();

                StopInteraction();
            }
        }
    }

    public void PlayBadMusic()
    {
        if(SpeakersFunctional() == false)
        {
            interactingAgent.SayDialogue("SpeakersBusted");
        }
        else if (gc.serverPlayer)
        {
            badMusicPlaying = true;

            Agent owner = null;

            // Up close, interactingAgent takes the blame. Acting from afar, or with no interacting
            // agent, shifts the blame to the chunk's musician, and owner may stay null if there is
            // none.
            if(interactingAgent != null)
            {
                if (interactingAgent.interactionHelper.interactingFar == false)
                    owner = interactingAgent;
                else
                    owner = FindMusician();
            }
            else
                owner = FindMusician();

            bool playSound = false;

            for (int i = 0; i < gc.agentList.Count; i++)
            {
                Agent agent = gc.agentList[i];

                // Unlike SpinRecords, this also skips prisoners.
                if (agent.startingChunk == startingChunk && agent.ownerID == 0 && agent.prisoner == 0 && agent.isPlayer == 0)
                {
                    int num = gc.Choose(1, 2, 3, 4);
                    agent.SayDialogue("HateMusic_" + num, true);

                    relStatus relCode = agent.relationships.GetRelCode(owner);

                    // Musicians and agents already Hostile or Annoyed toward the owner are left
                    // alone. Anyone else becomes Annoyed with 2 strikes against the owner.
                    if (agent.agentName != "Musician" && relCode != relStatus.Hostile && relCode != relStatus.Annoyed && owner != null)
                    {
                        agent.relationships.SetRel(owner, "Annoyed");
                        agent.relationships.SetStrikes(owner, 2);
                    }

                    // Only the first affected agent plays the annoyed sound.
                    if (playSound == false)
                    {
                        gc.audioHandler.Play(agent, "AgentAnnoyed");
                        playSound = true;
                    }
                }
            }

            // Passes false, so the timer only handles cleanup and does not spawn a second danger.
            // The danger is placed at the chunk's centre rather than at the turntable.
            StartCoroutine(BadMusicPlayTime(false));
            badMusicDanger = gc.spawnerMain.SpawnDanger(this, "BadMusic1", "ChunkSize");
            badMusicDanger.tr.position = startingChunkReal.transform.position;
            badMusicDanger.curPosition = badMusicDanger.tr.position;
        }
        else
        {
            // On a client, the action is sent by objectNetID and runs again on the server through
            // ObjectAction.
            interactingAgent.objectMult.ObjectAction(objectNetID, "PlayBadMusic");
        }
    }

    public void PlayBadMusic2()
    {
        if(SpeakersFunctional() == false)
        {
            interactingAgent.SayDialogue("SpeakersBusted");
        }
        else if (gc.serverPlayer)
        {
            badMusicPlaying = true;

            Agent owner = null;

            if(interactingAgent != null)
            {
                if (interactingAgent.interactionHelper.interactingFar == false)
                    owner = interactingAgent;
                else
                    owner = FindMusician();
            }
            else
                owner = FindMusician();

            for (int i = 0; i < gc.agentList.Count; i++)
            {
                Agent agent = gc.agentList[i];

                if (agent.startingChunk == startingChunk && agent.ownerID == 0 && agent.prisoner == 0 && agent.isPlayer == 0)
                {
                    int num = gc.Choose(1, 2, 3, 4);
                    agent.SayDialogue("ReallyHateMusic_" + num, true);

                    agent.brainUpdate.slowAIWait = 0;

                    // Skipped when there is no owner, so only the dialogue and AI timing change
                    // for those agents.
                    if (owner != null)
                        agent.relationships.AddRelHate(owner, 5);
                }
            }

            // With an owner, this mode spawns no danger. Without one, BadMusicPlayTime(true)
            // spawns BadMusic2 after 0.2 seconds.
            if (owner != null)
                StartCoroutine(BadMusicPlayTime(false));
            else
                StartCoroutine(BadMusicPlayTime(true));

            gc.tileInfo.DirtyWalls();
            // The noise is made at the turntable's own position, unlike the chunk-centred danger.
            gc.spawnerMain.SpawnNoise(tr.position, 2, this);
        }
        else
        {
            interactingAgent.objectMult.ObjectAction(objectNetID, "PlayBadMusic2");
        }
    }

    IEnumerator BadMusicPlayTime(bool reallyBad)
    {
        // This path sets badMusicDanger before the 15-second wait, so the cleanup below destroys
        // the same danger.
        if (reallyBad)
        {
            yield return new WaitForSeconds(0.2f);
            badMusicDanger = gc.spawnerMain.SpawnDanger(this, "BadMusic2", "ChunkSize");
            badMusicDanger.tr.position = startingChunkReal.transform.position;
            badMusicDanger.curPosition = badMusicDanger.tr.position;
        }

        yield return new WaitForSeconds(15);

        // If the turntable was disabled or destroyed during the wait, none of this cleanup runs
        // and badMusicPlaying keeps its value.
        if (functional == true && destroyed == false)
        {
            if (stateIndicator != null)
                stateIndicator.StateIndicatorOff();

            if(badMusicDanger != null)
                badMusicDanger.DestroyMe(false);

            // Stops the "Boombox" sound for this object on the clients.
            gc.audioHandler.StopOnClients(this, "Boombox");

            badMusicPlaying = false;
        }
    }

    /// <summary>
    /// Returns true as soon as any object named Speaker in this starting chunk is functional and
    /// not destroyed; an empty list or a chunk with only broken speakers gives false.
    /// </summary>
    public bool SpeakersFunctional()
    {
        for(int i = 0; i < gc.objectRealList.Count; i++)
        {
            if(gc.objectRealList[i].objectName == "Speaker")
            {
                Speaker speaker = (Speaker)gc.objectRealList[i];

                if(speaker.startingChunk == startingChunk && speaker.functional && !speaker.destroyed)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);

        // A single hit of at least damageThreshold, set to 15 in SetVars, destroys the turntable
        // outright, while smaller hits are left to the base handling.
        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    public override void DestroyMe(PlayfieldObject damagerObject)
    {
        base.DestroyMe(damagerObject);

        // Runs after the base destruction, so the chunk's sound system is shut down alongside the
        // turntable.
        CheckMusicOff();
    }

    public void CheckMusicOff()
    {
        // Only the server changes the speakers and agent goals.
        if (gc.serverPlayer)
        {
            for (int i = 0; i < gc.objectRealList.Count; i++)
            {
                ObjectReal obj = gc.objectRealList[i];

                if (obj.startingChunk == startingChunk && obj.destroyed == false && obj.destroying == false && obj.objectRealRealName == "Speaker")
                {
                    // Each intact speaker in the chunk is made non-functional, so
                    // SpeakersFunctional returns false afterward for every turntable in this
                    // chunk.
                    obj.MakeNonFunctional(null);
                }
            }

            for (int i = 0; i < gc.agentList.Count; i++)
            {
                Agent agent = gc.agentList[i];

                // Agents whose default goal is Dance in this chunk switch to WanderFar.
                if (agent.defaultGoalCode == goalType.Dance && agent.startingChunk == startingChunk)
                {
                    agent.SetDefaultGoal("WanderFar");
                }
            }
        }
    }

    void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        // The turntable adds no sync data of its own, so the result is whatever the base
        // serializer reports.
        bool wroteSyncVar = false;
        bool baseWriter = base.OnSerialize(writer, forceAll);

        return wroteSyncVar || baseWriter;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
