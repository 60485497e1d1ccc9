/*
 * Picks and shows an agent's speech lines, decides whether two agents share a language, caps
 * followers, shows the local player's on-screen label, routes named object actions to handlers,
 * spawns particle effects and runs the two halves of a teleport. SayDialogue chooses a line from
 * the shared per-agent dialogue tables or the name database and passes it to Say, consulting
 * CanUnderstandEachOther to decide whether to swap in a non-English line. In multiplayer most of
 * these methods also forward the same request through objectMult or objectMultPlayfield after
 * acting locally. Teleport starts the move, TeleportEffects hides the agent and sets teleporting,
 * and TeleportReturnEffects restores the agent and clears teleporting again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Agent : PlayfieldObject
{
    /// <summary>
    /// Chooses a line for the dialogue category in type, speaks it through Say and returns the text
    /// it chose, or an empty string when nothing is spoken. The line comes from one of three
    /// sources: a per-agent list in the session's dialogue tables for the categories handled below,
    /// a name-database entry keyed by agent name or "NA_" plus the category, or a generic
    /// non-English line when no human player can understand the agent. On a multiplayer server the
    /// category, not the chosen text, is also sent to clients.
    /// </summary>
    public string SayDialogue(bool playerSayToAll, string type, bool importantText)
    {
        // dialogueType is only the loop variable; dialogueType2 keeps the entry whose className
        // matches this agent and stays null when no entry matches.
        DialogueType dialogueType = null;
        DialogueType dialogueType2 = null;
        // Linear search over every DialogueType in the session data; the break keeps the first
        // match, so a later entry with the same className is never used.
        for (int i = 0; i < gc.sessionDataBig.dialogueTypes.Count; i++)
        {
            dialogueType = gc.sessionDataBig.dialogueTypes[i];
            if (dialogueType.className == this.agentName)
            {
                dialogueType2 = dialogueType;
                break;
            }
        }
        // Any agent with at least one slave owner has every Interact-style request (Interact,
        // InteractB, InteractC, InteractHB) rewritten to "SlaveInteraction". That name is not one
        // of the list categories below, so such a request always falls through to the
        // name-database lookup, for example the key "Gorilla_SlaveInteraction" for a Gorilla.
        if (this.slaveOwners.Count > 0 && type.Contains("Interact"))
        {
            type = "SlaveInteraction";
        }
        // WerewolfB answers any category containing "Teleport" with "CantInteract" instead. Like
        // "SlaveInteraction", this falls through to the name-database lookup, not to a per-agent
        // list.
        if (type.Contains("Teleport") && this.agentName == "WerewolfB")
        {
            type = "CantInteract";
        }
        int index = 0;
        string text = string.Empty;
        List<string> list = new List<string>();
        // flag marks a category that is served only from a per-agent list, so an empty list means
        // silence, not a database fallback. flag2 says whether the agent should speak this time
        // (the random rolls below can clear it). flag3 is cleared only for silent agents. A line
        // is spoken only when both flag2 and flag3 are still true.
        bool flag = false;
        bool flag2 = true;
        bool flag3 = true;
        string result = string.Empty;
        // Non-player agents named "Custom" or "Playerr" never say anything from this method. Both
        // speaking flags are cleared and none of the category branches below runs, so the result
        // stays empty. The multiplayer forwarding at the end does not look at these flags.
        if ((this.agentName == "Custom" || this.agentName == "Playerr") && this.isPlayer == 0)
        {
            flag2 = false;
            flag3 = false;
        }
        else if (!(type == "StartBattle"))
        {
            if (!(type == "FleeBattle"))
            {
                if (!(type == "FleeDanger"))
                {
                    if (!(type == "Interact"))
                    {
                        if (!(type == "InteractB"))
                        {
                            if (!(type == "InteractC"))
                            {
                                if (!(type == "InteractHB"))
                                {
                                    if (!(type == "NoiseReact"))
                                    {
                                        // Idle lines are always drawn from the list; a category
                                        // string that matches none of the branches (such as
                                        // "SlaveInteraction") leaves flag false and is handled by
                                        // the database fallback later.
                                        if (type == "Idle")
                                        {
                                            list = dialogueType2.dialogueIdle;
                                            flag = true;
                                        }
                                    }
                                    else
                                    {
                                        // NoiseReact speaks only one time in five on average. On
                                        // the other four-fifths flag2 is cleared, which also
                                        // suppresses the non-English line, while flag still blocks
                                        // the database fallback, so the agent stays silent.
                                        if (gc.percentChance(20))
                                        {
                                            list = dialogueType2.dialogueNoiseReact;
                                        }
                                        else
                                        {
                                            flag2 = false;
                                        }
                                        flag = true;
                                    }
                                }
                                else
                                {
                                    // The whole Interact family (Interact, InteractB, InteractC,
                                    // InteractHB) always reads from its own list with no random
                                    // roll. These branches are only reached when the slave-owner
                                    // rewrite above did not already rename the category.
                                    list = dialogueType2.dialogueInteractHB;
                                    flag = true;
                                }
                            }
                            else
                            {
                                list = dialogueType2.dialogueInteractC;
                                flag = true;
                            }
                        }
                        else
                        {
                            list = dialogueType2.dialogueInteractB;
                            flag = true;
                        }
                    }
                    else
                    {
                        list = dialogueType2.dialogueInteract;
                        flag = true;
                    }
                }
                else
                {
                    // FleeDanger uses the same 20 percent roll as NoiseReact but, unlike the
                    // battle categories, has no tutorial exclusion.
                    if (gc.percentChance(20))
                    {
                        list = dialogueType2.dialogueFleeDanger;
                    }
                    else
                    {
                        flag2 = false;
                    }
                    flag = true;
                }
            }
            else
            {
                // FleeBattle lines need both a 20 percent roll and a level type other than
                // "Tutorial". In the tutorial the roll does not matter and flag2 is always
                // cleared, so fleeing is silent there.
                if (gc.percentChance(20) && gc.levelType != "Tutorial")
                {
                    list = dialogueType2.dialogueFleeBattle;
                }
                else
                {
                    flag2 = false;
                }
                flag = true;
            }
        }
        else
        {
            // StartBattle follows the same rule as FleeBattle: a 20 percent chance outside the
            // tutorial and always silent inside it. flag is set either way, so a failed roll never
            // reaches the database fallback.
            if (gc.percentChance(20) && gc.levelType != "Tutorial")
            {
                list = dialogueType2.dialogueStartBattle;
            }
            else
            {
                flag2 = false;
            }
            flag = true;
        }
        // flag4 records whether at least one human player can understand this agent. It starts
        // true and is only re-examined for non-player agents with the CantSpeakEnglish trait, so
        // players and English speakers keep their normal lines.
        bool flag4 = true;
        if (this.isPlayer == 0 && this.statusEffects.hasTrait("CantSpeakEnglish"))
        {
            flag4 = false;
            // Player one is checked with nonEnglishSpeakingCheck set, which makes
            // CanUnderstandEachOther judge only this agent's language. Its exceptions still apply,
            // so a player with a translator or CanSpeakAllLanguages makes the normal lines
            // available.
            if (this.CanUnderstandEachOther(gc.playerAgent, true))
            {
                flag4 = true;
            }
            if (!flag4)
            {
                // Player two is only consulted in co-op or four-player mode, and players three and
                // four only in four-player mode. Any one of them understanding the agent is enough
                // to restore the normal lines.
                if (gc.coopMode || gc.fourPlayerMode)
                {
                    if (this.CanUnderstandEachOther(gc.playerAgent2, true))
                    {
                        flag4 = true;
                    }
                    if (gc.fourPlayerMode)
                    {
                        // Player four is only tested when player three cannot understand. Either
                        // way a single success sets flag4, so the else-if only skips a call that
                        // could not change the outcome.
                        if (this.CanUnderstandEachOther(gc.playerAgent3, true))
                        {
                            flag4 = true;
                        }
                        else if (this.CanUnderstandEachOther(gc.playerAgent4, true))
                        {
                            flag4 = true;
                        }
                    }
                }
            }
        }
        // An agent nobody understands speaks its generic non-English line in place of whatever
        // category was asked for. The line is gated by the same flag2 and flag3 as ordinary
        // speech, so a failed 20 percent roll keeps the agent silent here too.
        if (!flag4 && flag3 && flag2)
        {
            // The key is the agent name plus "_NonEnglish", for example "Gorilla_NonEnglish",
            // looked up in the "Dialogue" section of the name database; the returned text is
            // spoken as is, without a check for missing entries.
            text = gc.nameDB.GetName(this.agentName + "_NonEnglish", "Dialogue");
            result = text;
            this.Say(text, importantText);
        }
        else
        {
            // A line is taken from the per-agent list only when the list has entries and both
            // speaking flags survived. Otherwise control drops to the database fallback, which
            // itself runs only for categories that are not list-based.
            if (list.Count > 0 && flag2 && flag3)
            {
                // An index is picked with UnityEngine.Random.Range's integer overload, whose upper
                // bound is exclusive.
                index = UnityEngine.Random.Range(0, list.Count - 1);
                text = list[index];
                // list is the same List object held by the session's DialogueType, not a copy, so
                // removing the chosen text shrinks the shared table. The same line is not picked
                // again until the list is refilled.
                list.Remove(text);
                if (list.Count == 0)
                {
                    // When the removal leaves the list empty, RefreshDialogue is called with the
                    // same DialogueType and category, so the next request for this category has
                    // lines to draw from.
                    this.RefreshDialogue(dialogueType2, type);
                }
                result = text;
                this.Say(text, importantText);
            }
            else
            {
                // The database fallback applies only to categories that are not list-based (flag
                // false) and only when the agent is not a silent Custom or Playerr agent. List
                // categories with an empty list or a failed roll end here with no speech.
                if (!flag)
                {
                    if (flag3)
                    {
                        // The first lookup is agent-specific, the agent name and category joined
                        // by an underscore, for example "Gorilla_CantInteract". The code treats
                        // the returned string "E_NoDialog" as meaning the entry does not exist.
                        text = gc.nameDB.GetName(this.agentName + "_" + type, "Dialogue");
                        if (text != "E_NoDialog")
                        {
                            result = text;
                            this.Say(text, importantText);
                        }
                        else
                        {
                            // The second lookup uses the shared "NA_" prefix with the same
                            // category, for example "NA_CantInteract", so agents without their own
                            // entry can share one line.
                            text = gc.nameDB.GetName("NA_" + type, "Dialogue");
                            if (text != "E_NoDialog")
                            {
                                result = text;
                                this.Say(text, importantText);
                            }
                            else
                            {
                                // When neither key exists, the literal "E_" plus the category is
                                // both spoken and returned, for example "E_CantInteract", so a
                                // missing entry is visible in game.
                                result = "E_" + type;
                                this.Say("E_" + type, importantText);
                            }
                        }
                    }
                }
            }
        }
        // Only the server forwards, and only for non-player agents or when playerSayToAll is set.
        // The category and importantText are sent, not the chosen text. This runs whether or not a
        // line was spoken above.
        if (gc.multiplayerMode && gc.serverPlayer && (this.isPlayer == 0 || playerSayToAll))
        {
            base.objectMult.CallRpcSayDialogue(type, importantText);
        }
        // Returns the spoken text, the "E_" marker, or an empty string when the agent stayed
        // silent.
        return result;
    }

    
    /// <summary>
    /// Reports whether another agent in the same starting chunk and owner group is already showing
    /// talk text that conflicts with myMessage. Only five message names are recognised
    /// (AnnoyedGetOut, Strike1, Strike2, Strike2Owner and MugMayor); for any other message the
    /// method always returns false.
    /// </summary>
    public bool SomeoneSaying(string myMessage)
    {
        // Only agents in the active-brain list are examined.
        List<Agent> activeBrainAgentList = gc.activeBrainAgentList;
        for (int i = 0; i < activeBrainAgentList.Count; i++)
        {
            Agent agent = activeBrainAgentList[i];
            // A candidate must have talk text up and share this agent's starting chunk; agents
            // elsewhere on the map never count.
            if (agent.hasTalkText && agent.startingChunk == startingChunk)
            {
                if (agent.ownerID == ownerID)
                {
                    // Owner IDs must match, and an owner ID of 0 disqualifies every message except
                    // "MugMayor". Agents without an owner group can only ever be blocked by the
                    // MugMayor check.
                    if (ownerID != 0 || myMessage == "MugMayor")
                    {
                        // For the four warning messages, true means the other agent's visible text
                        // differs from its own stored string for that warning, so it is saying
                        // something else. The MugMayor branch below uses equality instead.
                        if (!(myMessage == "AnnoyedGetOut"))
                        {
                            if (!(myMessage == "Strike1"))
                            {
                                if (!(myMessage == "Strike2"))
                                {
                                    if (!(myMessage == "Strike2Owner"))
                                    {
                                        if (myMessage == "MugMayor")
                                        {
                                            // MugMayor is the only case that tests for equality:
                                            // true when a matching agent is already showing its
                                            // own mugMayor line.
                                            if (agent.talkText.myText.text == agent.mugMayor)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Strike2Owner compares against the agent's strike2Owner
                                        // string, with the same inequality rule as the other
                                        // warnings.
                                        if (agent.talkText.myText.text != agent.strike2Owner)
                                        {
                                            return true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Strike2 compares against the agent's strike2 string.
                                    if (agent.talkText.myText.text != agent.strike2)
                                    {
                                        return true;
                                    }
                                }
                            }
                            else
                            {
                                // Strike1 compares against the agent's strike1 string.
                                if (agent.talkText.myText.text != agent.strike1)
                                {
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            // AnnoyedGetOut compares against the agent's annoyedGetOut string.
                            if (agent.talkText.myText.text != agent.annoyedGetOut)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        // No candidate matched, so nothing conflicting is being said.
        return false;
    }

    
    
    /// <summary>
    /// Shortcut for a normal, non-important message.
    /// </summary>
    public void Say(string myMessage)
    {
        this.Say(myMessage, false);
    }

    
    
    /// <summary>
    /// Spawns a talk bubble for this agent through the main spawner. Dead agents can still show an
    /// empty message, so an empty string can be used to clear the bubble.
    /// </summary>
    public void Say(string myMessage, bool importantText)
    {
        // The condition lets the empty string through even for dead agents; any non-empty text
        // from a dead agent is dropped silently.
        if (!this.dead || myMessage == string.Empty)
        {
            this.gc.spawnerMain.SpawnTalkText(this, myMessage, importantText);
            // Network forwarding happens only for empty messages, only on the server, only for
            // non-player agents and only when importantText is true. Non-empty text spoken through
            // this method is shown locally only.
            if (this.gc.multiplayerMode && myMessage == string.Empty && this.gc.serverPlayer)
            {
                if (this.isPlayer == 0)
                {
                    if (importantText)
                    {
                        this.objectMult.CallRpcSay(string.Empty, importantText);
                    }
                }
            }
        }
    }

    
    
    /// <summary>
    /// Returns false only when a language barrier exists and none of the exceptions below applies.
    /// Home base always allows speech. An agent counts as non-English-speaking if it has the
    /// CantSpeakEnglish trait or is named Gorilla, WerewolfB or Zombie. With
    /// nonEnglishSpeakingCheck set, only this agent's language is judged; without it, either side's
    /// language can cause the barrier.
    /// </summary>
    public bool CanUnderstandEachOther(Agent otherAgent, bool nonEnglishSpeakingCheck)
    {
        // In the "HomeBase" level every pair understands each other, before any trait or item is
        // checked.
        if (this.gc.levelType == "HomeBase")
        {
            return true;
        }
        bool flag = false;
        bool flag2 = false;
        bool flag3 = false;
        // flag2 marks this agent as non-English-speaking and flag3 marks the other agent. Because
        // of the else-if, flag3 is only evaluated when flag2 is false, so at most one of them is
        // ever set.
        if (this.statusEffects.hasTrait("CantSpeakEnglish") || this.agentName == "Gorilla" || this.agentName == "WerewolfB" || this.agentName == "Zombie")
        {
            flag2 = true;
        }
        else if (otherAgent.statusEffects.hasTrait("CantSpeakEnglish") || otherAgent.agentName == "Gorilla" || otherAgent.agentName == "WerewolfB" || otherAgent.agentName == "Zombie")
        {
            flag3 = true;
        }
        // With nonEnglishSpeakingCheck, a non-English-speaking other agent alone never causes a
        // barrier. For example, a Gorilla checked against an ordinary player reaches the
        // exceptions, but an ordinary agent checked against a Gorilla returns true here.
        if (nonEnglishSpeakingCheck && flag2)
        {
            flag = true;
        }
        else
        {
            if (!nonEnglishSpeakingCheck)
            {
                if (flag2 || flag3)
                {
                    flag = true;
                }
            }
        }
        // Each nested test below is an exception that lifts the barrier: any exception that holds
        // ends in the final return true. Reaching return false needs every one of them to fail.
        if (flag)
        {
            // A CanSpeakAllLanguages trait or a "Translator" item on either side lifts the
            // barrier.
            if (!this.statusEffects.hasTrait("CanSpeakAllLanguages"))
            {
                if (!otherAgent.statusEffects.hasTrait("CanSpeakAllLanguages"))
                {
                    if (!this.inventory.HasItem("Translator"))
                    {
                        if (!otherAgent.inventory.HasItem("Translator"))
                        {
                            // Two agents of the same language group understand each other: both
                            // Gorillas, both Zombies, both zombified or both WerewolfB. Mixed
                            // pairs, such as a Gorilla and a Zombie, do not qualify.
                            if (this.agentName != "Gorilla" || otherAgent.agentName != "Gorilla")
                            {
                                if (this.agentName != "Zombie" || otherAgent.agentName != "Zombie")
                                {
                                    if (!this.zombified || !otherAgent.zombified)
                                    {
                                        if (this.agentName != "WerewolfB" || otherAgent.agentName != "WerewolfB")
                                        {
                                            // Two Custom agents share a language only when their
                                            // agentRealName values are equal.
                                            if (this.agentName != "Custom" || otherAgent.agentName != "Custom" || !(this.agentRealName == otherAgent.agentRealName))
                                            {
                                                // An agent that is accosting the other, recorded by
                                                // copBotAccosting holding the other's agentID,
                                                // always understands it, and this works in either
                                                // direction.
                                                if (this.copBotAccosting != otherAgent.agentID && otherAgent.copBotAccosting != this.agentID)
                                                {
                                                    // Two players always understand each other; false is
                                                    // returned only when at least one side is a
                                                    // non-player. For example, a player Gorilla with no
                                                    // translator and an NPC shopkeeper return false,
                                                    // while two player Gorillas or two human players of
                                                    // any kind return true.
                                                    if (this.isPlayer == 0 || otherAgent.isPlayer == 0)
                                                    {
                                                        return false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Reached when there was no barrier or any exception applied.
        return true;
    }

    
    
    /// <summary>
    /// Same check with atLeastOne false, so the NoFollowers trait forbids every follower.
    /// </summary>
    public bool CanHaveMoreFollowers(bool sayCantJoin)
    {
        return this.CanHaveMoreFollowers(sayCantJoin, false);
    }

    
    
    /// <summary>
    /// Decides whether this agent may recruit another follower, given how many are already
    /// following it. When sayCantJoin is true and the answer is no, the agent also speaks its
    /// "TooManyFollowers" line.
    /// </summary>
    public bool CanHaveMoreFollowers(bool sayCantJoin, bool atLeastOne)
    {
        bool result = false;
        // The current count comes from FindNumFollowing applied to this agent.
        int num = this.FindNumFollowing(this);
        // Limits are checked in order and the first matching trait with room wins. MoreFollowers
        // allows up to three followers, ZombieArmy up to five, and otherwise the limit is one. A
        // full trait falls through to the later checks: with MoreFollowers and 3 followers, the
        // ZombieArmy test (if the trait is present and the count is under 5) can still allow one
        // more, otherwise num < 1 fails and the result is false.
        if (this.statusEffects.hasTrait("MoreFollowers") && num < 3)
        {
            result = true;
        }
        else
        {
            // ZombieArmy is only reached when MoreFollowers is absent or already full. Holding
            // both traits with 4 followers therefore still allows a fifth.
            if (this.statusEffects.hasTrait("ZombieArmy") && num < 5)
            {
                result = true;
            }
            else
            {
                // NoFollowers forbids recruitment unless atLeastOne is set. With atLeastOne the
                // check falls to num < 1, so exactly one follower is allowed.
                if (this.statusEffects.hasTrait("NoFollowers") && !atLeastOne)
                {
                    result = false;
                }
                else
                {
                    // The default cap: allowed only while nobody is following, so a second
                    // follower is refused.
                    if (num < 1)
                    {
                        result = true;
                    }
                }
            }
        }
        // The refusal line is spoken only when the caller asked for it and the result is false.
        if (sayCantJoin && !result)
        {
            this.SayDialogue("TooManyFollowers");
        }
        return result;
    }

    
    
    /// <summary>
    /// Coroutine that shows the local player's floating indicator for displayTime seconds, then
    /// hides it again. The label depends on the game mode and on whether the player is a ghost or
    /// knocked out. Non-players, remote players and agents that have finished the level do nothing.
    /// </summary>
    public IEnumerator DisplayPlayerIndicator(float displayTime)
    {
        // Every show and hide step is inside these three checks, so for any other agent the
        // coroutine ends immediately.
        if (!this.finishedLevel)
        {
            if (this.isPlayer > 0)
            {
                if (this.localPlayer)
                {
                    // The indicator is made fully opaque, its animator started and its lerp reset
                    // to the standard value before any text is chosen.
                    this.playerIndicator.GetComponent<CanvasGroup>().alpha = 1f;
                    this.playerIndicator.animator.enabled = true;
                    this.playerIndicator.lerpAmount = this.playerIndicator.standardLerp;
                    // In online multiplayer the text is only replaced when the player is a ghost
                    // or knocked out, with the "PlayerMultRevive" entry. A healthy player keeps
                    // whatever text the indicator already held.
                    if (this.gc.multiplayerMode)
                    {
                        if (!this.ghost)
                        {
                            if (this.knockedOut)
                            {
                                this.playerIndicator.myText.text = this.gc.nameDB.GetName("PlayerMultRevive", "Interface");
                            }
                        }
                        else
                        {
                            this.playerIndicator.myText.text = this.gc.nameDB.GetName("PlayerMultRevive", "Interface");
                        }
                    }
                    else
                    {
                        // Local co-op labels are player-specific. A healthy player one shows
                        // "Player1", and a knocked-out or ghost player one shows "Player2Revive".
                        // Player two mirrors this with "Player2" and "Player1Revive". Any isPlayer
                        // other than 1 takes the second branch.
                        if (this.gc.coopMode)
                        {
                            if (this.isPlayer == 1)
                            {
                                if (!this.ghost)
                                {
                                    if (this.knockedOut)
                                    {
                                        this.playerIndicator.myText.text = this.gc.nameDB.GetName("Player2Revive", "Interface");
                                    }
                                    else
                                    {
                                        this.playerIndicator.myText.text = this.gc.nameDB.GetName("Player1", "Interface");
                                    }
                                }
                                else
                                {
                                    this.playerIndicator.myText.text = this.gc.nameDB.GetName("Player2Revive", "Interface");
                                }
                            }
                            else
                            {
                                if (!this.ghost)
                                {
                                    if (this.knockedOut)
                                    {
                                        this.playerIndicator.myText.text = this.gc.nameDB.GetName("Player1Revive", "Interface");
                                    }
                                    else
                                    {
                                        this.playerIndicator.myText.text = this.gc.nameDB.GetName("Player2", "Interface");
                                    }
                                }
                                else
                                {
                                    this.playerIndicator.myText.text = this.gc.nameDB.GetName("Player1Revive", "Interface");
                                }
                            }
                        }
                        else
                        {
                            // Four-player mode uses "PlayerMultRevive" for knocked-out and ghost
                            // players and "Player1" to "Player4" by isPlayer otherwise. Outside
                            // multiplayer, co-op and four-player mode no text is set, so the
                            // indicator shows its existing text.
                            if (this.gc.fourPlayerMode)
                            {
                                if (!this.ghost)
                                {
                                    if (this.knockedOut)
                                    {
                                        this.playerIndicator.myText.text = this.gc.nameDB.GetName("PlayerMultRevive", "Interface");
                                    }
                                    else
                                    {
                                        if (this.isPlayer == 1)
                                        {
                                            this.playerIndicator.myText.text = this.gc.nameDB.GetName("Player1", "Interface");
                                        }
                                        if (this.isPlayer == 2)
                                        {
                                            this.playerIndicator.myText.text = this.gc.nameDB.GetName("Player2", "Interface");
                                        }
                                        if (this.isPlayer == 3)
                                        {
                                            this.playerIndicator.myText.text = this.gc.nameDB.GetName("Player3", "Interface");
                                        }
                                        if (this.isPlayer == 4)
                                        {
                                            this.playerIndicator.myText.text = this.gc.nameDB.GetName("Player4", "Interface");
                                        }
                                    }
                                }
                                else
                                {
                                    this.playerIndicator.myText.text = this.gc.nameDB.GetName("PlayerMultRevive", "Interface");
                                }
                            }
                        }
                    }
                    // The coroutine waits for the requested time before hiding the indicator.
                    yield return new WaitForSeconds(displayTime);
                    // The indicator is hidden after the wait except in co-op or four-player mode
                    // while the player is teleporting, where it stays visible with its animator
                    // running.
                    if ((!this.gc.coopMode && !this.gc.fourPlayerMode) || !this.teleporting)
                    {
                        this.playerIndicator.GetComponent<CanvasGroup>().alpha = 0f;
                        this.playerIndicator.animator.enabled = false;
                    }
                }
            }
        }
        yield break;
    }

    
    
    /// <summary>
    /// Runs a named action on this agent. The base class handles it first, then the name is matched
    /// against a fixed list and passed to the matching agentInteractions or agentSecurityBeams
    /// method. Most handlers receive this agent and causerAgent; a few also take extraObject,
    /// extraFloat or extraString as noted below. A name with no match does nothing here beyond the
    /// base call.
    /// </summary>
    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        // The base handler always runs, even when the dispatch below is skipped.
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
        // A true noMoreObjectActions, whether set before the call or by the base handler, skips
        // the whole dispatch for this call only.
        if (!this.noMoreObjectActions)
        {
            // Each nested test compares against one action name, and the matching handler sits in
            // the else branch of the test that found it. For example, "FollowMe" fails the first
            // two tests, matches the third and runs FollowMe in that test's else.
            // "OfferOfficeDrone" is the only action tested with a plain if at the innermost level.
            if (!(myAction == "AlignWithMe"))
            {
                if (!(myAction == "AlignWithMeAndFriends"))
                {
                    if (!(myAction == "FollowMe"))
                    {
                        if (!(myAction == "AllFollow"))
                        {
                            if (!(myAction == "BorrowMoney"))
                            {
                                if (!(myAction == "PayBackDebt"))
                                {
                                    if (!(myAction == "GiveMeQuestItem"))
                                    {
                                        if (!(myAction == "GiveMeKeyAndSafeCombination"))
                                        {
                                            if (!(myAction == "GiveMeKey"))
                                            {
                                                if (!(myAction == "GiveMeSafeCombination"))
                                                {
                                                    if (!(myAction == "BuyKeyAndSafeCombination"))
                                                    {
                                                        if (!(myAction == "BuyKey"))
                                                        {
                                                            if (!(myAction == "BuySafeCombination"))
                                                            {
                                                                if (!(myAction == "SuccessfulBribe"))
                                                                {
                                                                    if (!(myAction == "BribeQuestMoney"))
                                                                    {
                                                                        if (!(myAction == "MugMoney"))
                                                                        {
                                                                            if (!(myAction == "MugSlave"))
                                                                            {
                                                                                if (!(myAction == "BribeCops"))
                                                                                {
                                                                                    if (!(myAction == "BecomeUpperCruster"))
                                                                                    {
                                                                                        if (!(myAction == "Threaten"))
                                                                                        {
                                                                                            if (!(myAction == "ThreatenLeaveTown"))
                                                                                            {
                                                                                                if (!(myAction == "AskLeaveTown"))
                                                                                                {
                                                                                                    if (!(myAction == "AssistMe"))
                                                                                                    {
                                                                                                        if (!(myAction == "SignUpToFight"))
                                                                                                        {
                                                                                                            if (!(myAction == "PayOutFight"))
                                                                                                            {
                                                                                                                if (!(myAction == "PayOutFightClient"))
                                                                                                                {
                                                                                                                    if (!(myAction == "HireAsProtection"))
                                                                                                                    {
                                                                                                                        if (!(myAction == "HireUnofficially"))
                                                                                                                        {
                                                                                                                            if (!(myAction == "GetSlave"))
                                                                                                                            {
                                                                                                                                if (!(myAction == "YoureFree"))
                                                                                                                                {
                                                                                                                                    if (!(myAction == "YouCanGo"))
                                                                                                                                    {
                                                                                                                                        if (!(myAction == "OfferDrink"))
                                                                                                                                        {
                                                                                                                                            if (!(myAction == "BribeQuestItem"))
                                                                                                                                            {
                                                                                                                                                if (!(myAction == "MugItem"))
                                                                                                                                                {
                                                                                                                                                    if (!(myAction == "UseHypnotizer"))
                                                                                                                                                    {
                                                                                                                                                        if (!(myAction == "UseHypnotizer2"))
                                                                                                                                                        {
                                                                                                                                                            if (!(myAction == "UseHaterator"))
                                                                                                                                                            {
                                                                                                                                                                if (!(myAction == "UseAmmoStealer"))
                                                                                                                                                                {
                                                                                                                                                                    if (!(myAction == "UseAmmoStealer2"))
                                                                                                                                                                    {
                                                                                                                                                                        if (!(myAction == "ArrestAgent"))
                                                                                                                                                                        {
                                                                                                                                                                            if (!(myAction == "CancelArrest"))
                                                                                                                                                                            {
                                                                                                                                                                                if (!(myAction == "EnslaveAgent"))
                                                                                                                                                                                {
                                                                                                                                                                                    if (!(myAction == "CancelEnslave"))
                                                                                                                                                                                    {
                                                                                                                                                                                        if (!(myAction == "FinishedRemovingSlaveHelmet"))
                                                                                                                                                                                        {
                                                                                                                                                                                            if (!(myAction == "FinishedHackingSlave"))
                                                                                                                                                                                            {
                                                                                                                                                                                                if (!(myAction == "TieSlaveHelmetToRemote"))
                                                                                                                                                                                                {
                                                                                                                                                                                                    if (!(myAction == "PlayBadMusic"))
                                                                                                                                                                                                    {
                                                                                                                                                                                                        if (!(myAction == "LaptopHack"))
                                                                                                                                                                                                        {
                                                                                                                                                                                                            if (!(myAction == "HackingToolHack"))
                                                                                                                                                                                                            {
                                                                                                                                                                                                                if (!(myAction == "RemoveSlaveHelmetHack"))
                                                                                                                                                                                                                {
                                                                                                                                                                                                                    if (!(myAction == "BlowUpHelmet"))
                                                                                                                                                                                                                    {
                                                                                                                                                                                                                        if (!(myAction == "FinishedHackingKillerRobot"))
                                                                                                                                                                                                                        {
                                                                                                                                                                                                                            if (!(myAction == "TamperRobotAim"))
                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                if (!(myAction == "RobotEnrage"))
                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                    if (!(myAction == "AdministerTreatment"))
                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                        if (!(myAction == "MugDrugsAlcohol"))
                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                            if (!(myAction == "MugWeapons"))
                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                if (!(myAction == "MugID"))
                                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                                    if (!(myAction == "SecurityBeamSpawnParticles"))
                                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                                        if (!(myAction == "SecurityBeamRemoveParticles"))
                                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                                            if (!(myAction == "SecurityBeamRemoveThenSpawnParticles"))
                                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                                if (!(myAction == "FundResearch"))
                                                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                                                    if (!(myAction == "PutMoneyTowardHome"))
                                                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                                                        if (!(myAction == "PromoteMeToSupercop"))
                                                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                                                            if (!(myAction == "CureAddiction"))
                                                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                                                if (!(myAction == "ChallengeToFight"))
                                                                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                                                                    if (!(myAction == "GiveMeMayorBadge"))
                                                                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                                                                        if (!(myAction == "BribeMayorBadgeMoney"))
                                                                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                                                                            if (!(myAction == "ThreatenMayorBadge"))
                                                                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                                                                if (!(myAction == "BribeMayorBadge"))
                                                                                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                                                                                    if (!(myAction == "ThreatenMayor"))
                                                                                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                                                                                        if (!(myAction == "RunForOffice"))
                                                                                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                                                                                            if (!(myAction == "LockpickDoor"))
                                                                                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                                                                                if (!(myAction == "HackSomething"))
                                                                                                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                                                                                                    if (myAction == "OfferOfficeDrone")
                                                                                                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                                                                                                        // Last name in the chain; any action name reaching
                                                                                                                                                                                                                                                                                                                        // here that is not "OfferOfficeDrone" is ignored.
                                                                                                                                                                                                                                                                                                                        this.agentInteractions.OfferOfficeDrone(this, causerAgent);
                                                                                                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                                                                                                }
                                                                                                                                                                                                                                                                                                                else
                                                                                                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                                                                                                    // HackSomething receives extraObject as the thing
                                                                                                                                                                                                                                                                                                                    // being hacked.
                                                                                                                                                                                                                                                                                                                    this.agentInteractions.HackSomething(this, causerAgent, extraObject);
                                                                                                                                                                                                                                                                                                                }
                                                                                                                                                                                                                                                                                                            }
                                                                                                                                                                                                                                                                                                            else
                                                                                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                                                                                // LockpickDoor also receives extraObject, which here
                                                                                                                                                                                                                                                                                                                // carries the door.
                                                                                                                                                                                                                                                                                                                this.agentInteractions.LockpickDoor(this, causerAgent, extraObject);
                                                                                                                                                                                                                                                                                                            }
                                                                                                                                                                                                                                                                                                        }
                                                                                                                                                                                                                                                                                                        else
                                                                                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                                                                                            this.agentInteractions.RunForOffice(this, causerAgent);
                                                                                                                                                                                                                                                                                                        }
                                                                                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                                                                                    else
                                                                                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                                                                                        this.agentInteractions.ThreatenMayor(this, causerAgent);
                                                                                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                                                                                }
                                                                                                                                                                                                                                                                                                else
                                                                                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                                                                                    this.agentInteractions.BribeMayorBadge(this, causerAgent);
                                                                                                                                                                                                                                                                                                }
                                                                                                                                                                                                                                                                                            }
                                                                                                                                                                                                                                                                                            else
                                                                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                                                                this.agentInteractions.ThreatenMayorBadge(this, causerAgent);
                                                                                                                                                                                                                                                                                            }
                                                                                                                                                                                                                                                                                        }
                                                                                                                                                                                                                                                                                        else
                                                                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                                                                            this.agentInteractions.BribeMayorBadgeMoney(this, causerAgent);
                                                                                                                                                                                                                                                                                        }
                                                                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                                                                    else
                                                                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                                                                        this.agentInteractions.GiveMeMayorBadge(this, causerAgent);
                                                                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                                                                }
                                                                                                                                                                                                                                                                                else
                                                                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                                                                    this.agentInteractions.ChallengeToFight(this, causerAgent);
                                                                                                                                                                                                                                                                                }
                                                                                                                                                                                                                                                                            }
                                                                                                                                                                                                                                                                            else
                                                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                                                this.agentInteractions.CureAddiction(this, causerAgent);
                                                                                                                                                                                                                                                                            }
                                                                                                                                                                                                                                                                        }
                                                                                                                                                                                                                                                                        else
                                                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                                                            this.agentInteractions.PromoteMeToSupercop(this, causerAgent);
                                                                                                                                                                                                                                                                        }
                                                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                                                    else
                                                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                                                        this.agentInteractions.PutMoneyTowardHome(this, causerAgent);
                                                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                                                }
                                                                                                                                                                                                                                                                else
                                                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                                                    this.agentInteractions.FundResearch(this, causerAgent);
                                                                                                                                                                                                                                                                }
                                                                                                                                                                                                                                                            }
                                                                                                                                                                                                                                                            else
                                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                                // The three security-beam actions bypass
                                                                                                                                                                                                                                                                // agentInteractions and call this agent's
                                                                                                                                                                                                                                                                // agentSecurityBeams; this one forwards extraString.
                                                                                                                                                                                                                                                                this.agentSecurityBeams.RemoveThenSpawnParticles(extraString);
                                                                                                                                                                                                                                                            }
                                                                                                                                                                                                                                                        }
                                                                                                                                                                                                                                                        else
                                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                                            // Removal uses the fixed flag values true and false.
                                                                                                                                                                                                                                                            this.agentSecurityBeams.RemoveParticles(true, false);
                                                                                                                                                                                                                                                        }
                                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                                    else
                                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                                        // Spawning uses the fixed flag value false.
                                                                                                                                                                                                                                                        this.agentSecurityBeams.SpawnParticles(false);
                                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                                }
                                                                                                                                                                                                                                                else
                                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                                    this.agentInteractions.MugID(this, causerAgent);
                                                                                                                                                                                                                                                }
                                                                                                                                                                                                                                            }
                                                                                                                                                                                                                                            else
                                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                                this.agentInteractions.MugWeapons(this, causerAgent);
                                                                                                                                                                                                                                            }
                                                                                                                                                                                                                                        }
                                                                                                                                                                                                                                        else
                                                                                                                                                                                                                                        {
                                                                                                                                                                                                                                            this.agentInteractions.MugDrugsAlcohol(this, causerAgent);
                                                                                                                                                                                                                                        }
                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                    else
                                                                                                                                                                                                                                    {
                                                                                                                                                                                                                                        this.agentInteractions.AdministerTreatment(this, causerAgent);
                                                                                                                                                                                                                                    }
                                                                                                                                                                                                                                }
                                                                                                                                                                                                                                else
                                                                                                                                                                                                                                {
                                                                                                                                                                                                                                    this.agentInteractions.RobotEnrage(this, causerAgent);
                                                                                                                                                                                                                                }
                                                                                                                                                                                                                            }
                                                                                                                                                                                                                            else
                                                                                                                                                                                                                            {
                                                                                                                                                                                                                                this.agentInteractions.TamperRobotAim(this, causerAgent);
                                                                                                                                                                                                                            }
                                                                                                                                                                                                                        }
                                                                                                                                                                                                                        else
                                                                                                                                                                                                                        {
                                                                                                                                                                                                                            this.agentInteractions.FinishedHackingKillerRobot(this, causerAgent);
                                                                                                                                                                                                                        }
                                                                                                                                                                                                                    }
                                                                                                                                                                                                                    else
                                                                                                                                                                                                                    {
                                                                                                                                                                                                                        this.agentInteractions.BlowUpHelmet(this, causerAgent);
                                                                                                                                                                                                                    }
                                                                                                                                                                                                                }
                                                                                                                                                                                                                else
                                                                                                                                                                                                                {
                                                                                                                                                                                                                    this.agentInteractions.RemoveSlaveHelmetHack(this, causerAgent);
                                                                                                                                                                                                                }
                                                                                                                                                                                                            }
                                                                                                                                                                                                            else
                                                                                                                                                                                                            {
                                                                                                                                                                                                                this.agentInteractions.HackingToolHack(this, causerAgent);
                                                                                                                                                                                                            }
                                                                                                                                                                                                        }
                                                                                                                                                                                                        else
                                                                                                                                                                                                        {
                                                                                                                                                                                                            this.agentInteractions.LaptopHack(this, causerAgent);
                                                                                                                                                                                                        }
                                                                                                                                                                                                    }
                                                                                                                                                                                                    else
                                                                                                                                                                                                    {
                                                                                                                                                                                                        this.agentInteractions.PlayBadMusic(this, causerAgent);
                                                                                                                                                                                                    }
                                                                                                                                                                                                }
                                                                                                                                                                                                else
                                                                                                                                                                                                {
                                                                                                                                                                                                    // TieSlaveHelmetToRemote is one of two actions that
                                                                                                                                                                                                    // use extraFloat.
                                                                                                                                                                                                    this.agentInteractions.TieSlaveHelmetToRemote(this, causerAgent, extraFloat);
                                                                                                                                                                                                }
                                                                                                                                                                                            }
                                                                                                                                                                                            else
                                                                                                                                                                                            {
                                                                                                                                                                                                this.agentInteractions.FinishedHackingSlave(this, causerAgent);
                                                                                                                                                                                            }
                                                                                                                                                                                        }
                                                                                                                                                                                        else
                                                                                                                                                                                        {
                                                                                                                                                                                            this.agentInteractions.FinishedRemovingSlaveHelmet(this, causerAgent);
                                                                                                                                                                                        }
                                                                                                                                                                                    }
                                                                                                                                                                                    else
                                                                                                                                                                                    {
                                                                                                                                                                                        // The arrest and enslave actions (ArrestAgent,
                                                                                                                                                                                        // CancelArrest, EnslaveAgent, CancelEnslave) pass
                                                                                                                                                                                        // only this agent and ignore causerAgent.
                                                                                                                                                                                        this.agentInteractions.CancelEnslave(this);
                                                                                                                                                                                    }
                                                                                                                                                                                }
                                                                                                                                                                                else
                                                                                                                                                                                {
                                                                                                                                                                                    this.agentInteractions.EnslaveAgent(this);
                                                                                                                                                                                }
                                                                                                                                                                            }
                                                                                                                                                                            else
                                                                                                                                                                            {
                                                                                                                                                                                this.agentInteractions.CancelArrest(this);
                                                                                                                                                                            }
                                                                                                                                                                        }
                                                                                                                                                                        else
                                                                                                                                                                        {
                                                                                                                                                                            this.agentInteractions.ArrestAgent(this);
                                                                                                                                                                        }
                                                                                                                                                                    }
                                                                                                                                                                    else
                                                                                                                                                                    {
                                                                                                                                                                        // UseAmmoStealer2 passes extraFloat; the first
                                                                                                                                                                        // UseAmmoStealer call does not.
                                                                                                                                                                        this.agentInteractions.UseAmmoStealer2(this, causerAgent, extraFloat);
                                                                                                                                                                    }
                                                                                                                                                                }
                                                                                                                                                                else
                                                                                                                                                                {
                                                                                                                                                                    this.agentInteractions.UseAmmoStealer(this, causerAgent);
                                                                                                                                                                }
                                                                                                                                                            }
                                                                                                                                                            else
                                                                                                                                                            {
                                                                                                                                                                this.agentInteractions.UseHaterator(this, causerAgent);
                                                                                                                                                            }
                                                                                                                                                        }
                                                                                                                                                        else
                                                                                                                                                        {
                                                                                                                                                            this.agentInteractions.UseHypnotizer2(this, causerAgent);
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                    else
                                                                                                                                                    {
                                                                                                                                                        this.agentInteractions.UseHypnotizer(this, causerAgent);
                                                                                                                                                    }
                                                                                                                                                }
                                                                                                                                                else
                                                                                                                                                {
                                                                                                                                                    this.agentInteractions.MugItem(this, causerAgent);
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                            else
                                                                                                                                            {
                                                                                                                                                this.agentInteractions.BribeQuestItem(this, causerAgent);
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                        else
                                                                                                                                        {
                                                                                                                                            // OfferDrink is the only agentInteractions call that
                                                                                                                                            // passes extraString, placed between this agent and
                                                                                                                                            // causerAgent.
                                                                                                                                            this.agentInteractions.OfferDrink(this, extraString, causerAgent);
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                    else
                                                                                                                                    {
                                                                                                                                        this.agentInteractions.YouCanGo(this, causerAgent);
                                                                                                                                    }
                                                                                                                                }
                                                                                                                                else
                                                                                                                                {
                                                                                                                                    this.agentInteractions.YoureFree(this, causerAgent);
                                                                                                                                }
                                                                                                                            }
                                                                                                                            else
                                                                                                                            {
                                                                                                                                this.agentInteractions.GetSlave(this, causerAgent);
                                                                                                                            }
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            this.agentInteractions.HireUnofficially(this, causerAgent);
                                                                                                                        }
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        this.agentInteractions.HireAsProtection(this, causerAgent);
                                                                                                                    }
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    this.agentInteractions.PayOutFightClient(this, causerAgent);
                                                                                                                }
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                this.agentInteractions.PayOutFight(this, causerAgent);
                                                                                                            }
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            this.agentInteractions.SignUpToFight(this, causerAgent);
                                                                                                        }
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        this.agentInteractions.AssistMe(this, causerAgent);
                                                                                                    }
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    this.agentInteractions.AskLeaveTown(this, causerAgent);
                                                                                                }
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                this.agentInteractions.ThreatenLeaveTown(this, causerAgent);
                                                                                            }
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            this.agentInteractions.Threaten(this, causerAgent);
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        this.agentInteractions.BecomeUpperCruster(this, causerAgent);
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    this.agentInteractions.BribeCops(this, causerAgent);
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                this.agentInteractions.MugSlave(this, causerAgent);
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            this.agentInteractions.MugMoney(this, causerAgent);
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        this.agentInteractions.BribeQuestMoney(this, causerAgent);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    this.agentInteractions.SuccessfulBribe(this, causerAgent);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                this.agentInteractions.BuySafeCombination(this, causerAgent);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            this.agentInteractions.BuyKey(this, causerAgent);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        this.agentInteractions.BuyKeyAndSafeCombination(this, causerAgent);
                                                    }
                                                }
                                                else
                                                {
                                                    this.agentInteractions.GiveMeSafeCombination(this, causerAgent);
                                                }
                                            }
                                            else
                                            {
                                                this.agentInteractions.GiveMeKey(this, causerAgent);
                                            }
                                        }
                                        else
                                        {
                                            this.agentInteractions.GiveMeKeyAndSafeCombination(this, causerAgent);
                                        }
                                    }
                                    else
                                    {
                                        this.agentInteractions.GiveMeQuestItem(this, causerAgent);
                                    }
                                }
                                else
                                {
                                    this.agentInteractions.PayBackDebt(this, causerAgent);
                                }
                            }
                            else
                            {
                                this.agentInteractions.BorrowMoney(this, causerAgent);
                            }
                        }
                        else
                        {
                            this.agentInteractions.AllFollow(this, causerAgent);
                        }
                    }
                    else
                    {
                        this.agentInteractions.FollowMe(this, causerAgent);
                    }
                }
                else
                {
                    this.agentInteractions.AlignWithMeAndFriends(this, causerAgent);
                }
            }
            else
            {
                this.agentInteractions.AlignWithMe(this, causerAgent);
            }
        }
        // The flag is reset after every call, so a suppression never carries over into the next
        // action.
        this.noMoreObjectActions = false;
    }

    
    
    /// <summary>
    /// Defaults: angle 0 and the effect parented to this agent.
    /// </summary>
    public GameObject SpawnParticleEffect(string effectType, Vector3 particlePosition)
    {
        return this.SpawnParticleEffect(effectType, particlePosition, 0f, true);
    }

    
    
    /// <summary>
    /// Keeps the parenting default and sets only the angle.
    /// </summary>
    public GameObject SpawnParticleEffect(string effectType, Vector3 particlePosition, float myAngle)
    {
        return this.SpawnParticleEffect(effectType, particlePosition, myAngle, true);
    }

    
    
    /// <summary>
    /// Angle defaults to 0; doParent decides whether the effect follows the agent.
    /// </summary>
    public GameObject SpawnParticleEffect(string effectType, Vector3 particlePosition, bool doParent)
    {
        return this.SpawnParticleEffect(effectType, particlePosition, 0f, doParent);
    }

    
    
    /// <summary>
    /// Spawns an effect locally, attached to this agent's transform when doParent is true, and in
    /// multiplayer also forwards the same arguments through objectMultPlayfield. Only the local
    /// object is returned.
    /// </summary>
    public GameObject SpawnParticleEffect(string effectType, Vector3 particlePosition, float myAngle, bool doParent)
    {
        GameObject result = null;
        // A parented effect is passed this.tr and is created under this agent's transform; the
        // other overload places it without a parent.
        if (doParent)
        {
            result = this.gc.spawnerMain.SpawnParticleEffect(effectType, particlePosition, myAngle, this.tr);
        }
        else
        {
            result = this.gc.spawnerMain.SpawnParticleEffect(effectType, particlePosition, myAngle);
        }
        // Forwarding depends only on multiplayerMode, so both server and clients send it.
        if (this.gc.multiplayerMode)
        {
            this.objectMultPlayfield.SpawnParticleEffect(effectType, particlePosition, myAngle, doParent);
        }
        // May be null if the spawner returned nothing.
        return result;
    }

    
    
    /// <summary>
    /// Plain teleport: nobody else is brought along and the move goes through the coroutine path.
    /// </summary>
    public void Teleport(Vector3 pos)
    {
        this.Teleport(pos, false, false);
    }

    
    
    /// <summary>
    /// Moves this agent to pos. Nothing happens while teleporting is already set; TeleportEffects
    /// sets that flag and TeleportReturnEffects clears it. immediate moves the transform at once,
    /// while the normal path hides the local GUI and starts the Teleport2 coroutine. With
    /// bringOthers, the server also teleports nearby employees of this agent.
    /// </summary>
    public void Teleport(Vector3 pos, bool bringOthers, bool immediate = false)
    {
        // Blocks re-entry while a previous teleport is still running, including the employee
        // teleports this method starts.
        if (!this.teleporting)
        {
            // The immediate path runs entirely within this call, with no coroutine and no network
            // call.
            if (immediate)
            {
                this.gc.audioHandler.Play(this, "Spawn");
                // The sound and Spawn particle are played once at the old position, then, after
                // the move, once more at the new position, because tr.position has changed by
                // then.
                this.gc.spawnerMain.SpawnParticleEffect("Spawn", this.tr.position, 0f);
                this.tr.position = pos;
                // Velocity and any forward charge are cleared so the agent does not keep sliding
                // from its old momentum at the destination.
                this.rb.velocity = Vector2.zero;
                this.movement.StopChargingForward();
                this.gc.audioHandler.Play(this, "Spawn");
                this.gc.spawnerMain.SpawnParticleEffect("Spawn", this.tr.position, 0f);
                // Walls are marked dirty after the position change.
                this.gc.tileInfo.DirtyWalls();
                this.mainGUI.invInterface.HideTarget();
                // Keyboard players get any dragged item put back; other controller types have
                // their thrown-item marker hidden.
                if (this.controllerType == "Keyboard")
                {
                    this.mainGUI.invInterface.PutDraggedItemBack();
                }
                else
                {
                    this.mainGUI.invInterface.HideThrownItem();
                }
            }
            else
            {
                // Only the local player's own GUI is hidden before the coroutine starts.
                if (this.isPlayer > 0)
                {
                    if (this.localPlayer)
                    {
                        this.mainGUI.HideEverything();
                    }
                }
                if (this.gc.multiplayerMode)
                {
                    // In multiplayer, only the server starts the teleport for non-players, and
                    // only the owning machine starts it for a player. That side notifies
                    // objectMult and runs Teleport2 itself; every other copy does nothing here.
                    if ((this.isPlayer <= 0 && this.gc.serverPlayer) || this.localPlayer)
                    {
                        base.objectMult.Teleport(pos, bringOthers);
                        base.StartCoroutine(this.Teleport2(pos));
                    }
                }
                else
                {
                    base.StartCoroutine(this.Teleport2(pos));
                }
            }
            // Bringing others is decided only on the server, whichever path was taken above.
            if (bringOthers && this.gc.serverPlayer)
            {
                for (int i = 0; i < this.gc.agentList.Count; i++)
                {
                    Agent agent = this.gc.agentList[i];
                    // Distance is measured from this agent's tr.position at this point, which in
                    // the immediate path is already the destination; agents strictly closer than 6
                    // units qualify.
                    if (Vector2.Distance(this.tr.position, agent.tr.position) < 6f)
                    {
                        if (!agent.dead)
                        {
                            if (agent != this)
                            {
                                bool flag = false;
                                // Only living agents, other than this one, whose employer is this
                                // agent are moved; an employee whose most recent goal is DoJob
                                // stays where it is.
                                if (agent.employer == this)
                                {
                                    flag = true;
                                    if (agent.mostRecentGoalCode == goalType.DoJob)
                                    {
                                        flag = false;
                                    }
                                }
                                if (flag)
                                {
                                    // Each employee gets a free spot near the destination, between
                                    // 0.32 and 1.28 units away, and is teleported non-immediately
                                    // without bringOthers, so employees never pull along their own
                                    // followers.
                                    agent.Teleport(this.gc.tileInfo.FindLocationNearLocation(pos, null, 0.32f, 1.28f, true, true), false, false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    
    
    /// <summary>
    /// First half of a teleport: makes the agent vanish and go inert. Sound and particles play at
    /// pos, speech is cleared, movement, pathing and GUI actions are stopped, and a server-side NPC
    /// loses its brain goals and combat state. Collision is switched off, and fakeDead,
    /// bulletsCanPass, meleeCanPass and teleporting are set. TeleportReturnEffects undoes most of
    /// this.
    /// </summary>
    public void TeleportEffects(Vector3 pos)
    {
        // Forwarding depends only on multiplayerMode, and happens before the local effects.
        if (this.gc.multiplayerMode)
        {
            this.objectMult.TeleportEffects(pos);
        }
        // An empty message clears any speech bubble; Say lets empty text through even for dead
        // agents.
        this.Say(string.Empty);
        this.gc.audioHandler.Play(this, "Spawn");
        this.gc.spawnerMain.SpawnParticleEffect("Spawn", pos, 0f);
        this.rb.velocity = Vector2.zero;
        this.movement.StopChargingForward();
        if (this.stateIndicator != null)
        {
            this.stateIndicator.StateIndicatorDisappear();
        }
        this.gc.tileInfo.DirtyWalls();
        this.mainGUI.invInterface.justClosedInterface = false;
        this.mainGUI.invInterface.justPressedInteract = false;
        // Pathing is zeroed and the current path stopped, so the agent does not resume walking
        // toward its old target.
        this.pathing = 0;
        this.movement.PathStop();
        if (this.isPlayer > 0)
        {
            if (this.localPlayer)
            {
                this.mainGUI.invInterface.HideTarget();
                if (this.controllerType == "Keyboard")
                {
                    this.mainGUI.invInterface.PutDraggedItemBack();
                }
                else
                {
                    this.mainGUI.invInterface.HideThrownItem();
                }
            }
        }
        else
        {
            // On the server a non-player's brain is switched off. Subgoals of the first goal are
            // removed before the list is cleared, and combat and flee flags are dropped.
            if (this.gc.serverPlayer)
            {
                this.SetBrainActive(false);
                if (this.brain.Goals.Count > 0)
                {
                    this.brain.RemoveAllSubgoals(this.brain.Goals[0]);
                }
                // Goals are cleared even when there were none, which leaves an empty list.
                this.brain.Goals.Clear();
                this.inCombat = false;
                this.inFleeCombat = false;
            }
        }
        this.agentHitboxScript.wholeBodyMode = 0;
        // Disabling the CircleCollider2D removes the agent from physical contact while hidden.
        base.GetComponent<CircleCollider2D>().enabled = false;
        this.statusEffects.Disappear();
        // Sets the Rigidbody2D to non-kinematic.
        base.GetComponent<Rigidbody2D>().isKinematic = false;
        // Any dragged item is put back for every agent here, not only for keyboard players.
        this.mainGUI.invInterface.PutDraggedItemBack();
        // Every other agent's relationship entry for this agent has hasLOS and hasLOS360 cleared,
        // so no one keeps line of sight to the vanished agent. The RelDic lookup expects every
        // agent to hold an entry keyed by this agent's UID.
        for (int i = 0; i < this.gc.agentList.Count; i++)
        {
            Agent agent = this.gc.agentList[i];
            if (agent != this)
            {
                Relationship relationship = agent.relationships.RelDic[this.UID];
                relationship.hasLOS = false;
                relationship.hasLOS360 = false;
            }
        }
        // Both justDied flags are set, then JustDiedChange runs as a coroutine on statusEffects.
        this.justDied = true;
        this.justDied2 = true;
        this.statusEffects.StartCoroutine(this.statusEffects.JustDiedChange());
        // The inner GunContainer2 transform is reset to the origin of its parent before the gun is
        // hidden.
        this.gun.gunContainerTr.transform.Find("GunContainer2").transform.localPosition = Vector3.zero;
        this.gun.HideGun();
        this.statusEffects.ExitBox(false);
        this.statusEffects.RemoveInvisibleLimited();
        this.melee.meleeHitbox.SetDisabled();
        // bulletsCanPass, meleeCanPass and fakeDead are set while the agent is gone;
        // TeleportReturnEffects clears all three.
        this.bulletsCanPass = true;
        this.meleeCanPass = true;
        this.fakeDead = true;
        this.agentSprite.gameObject.SetActive(true);
        // Set last; while true, Teleport ignores new requests until TeleportReturnEffects clears
        // it.
        this.teleporting = true;
    }

    
    
    /// <summary>
    /// Second half of a teleport: brings the agent back at pos with sound and particles. It
    /// restores the state indicator, hit rules, weapons, body scale and visibility, then clears the
    /// teleport, trip, jump and hole flags.
    /// </summary>
    public void TeleportReturnEffects(Vector3 pos)
    {
        // As in TeleportEffects, the call is forwarded whenever multiplayerMode is on, before the
        // local effects.
        if (this.gc.multiplayerMode)
        {
            this.objectMult.TeleportReturnEffects(pos);
        }
        this.gc.audioHandler.Play(this, "Spawn");
        this.gc.spawnerMain.SpawnParticleEffect("Spawn", pos, 0f);
        if (this.stateIndicator != null)
        {
            this.stateIndicator.StateIndicatorReappear();
        }
        this.gc.tileInfo.DirtyWalls();
        // Bullets and melee can hit the agent again.
        this.bulletsCanPass = false;
        this.meleeCanPass = false;
        this.statusEffects.Reappear();
        this.gun.enabled = true;
        this.melee.enabled = true;
        this.bodyVanished = false;
        // wholeBodyMode returns to 1 after TeleportEffects set it to 0.
        this.agentHitboxScript.wholeBodyMode = 1;
        // The WholeBodyContainer scale is reset to one.
        this.wholeBody.transform.Find("WholeBodyContainer").transform.localScale = Vector3.one;
        this.fakeDead = false;
        // Clearing teleporting here is what lets Teleport accept a new request.
        this.teleporting = false;
        // The trip, jump, over-hole, fell-in-hole and over-wall states are all cleared, so the
        // agent does not arrive still tripped, airborne or falling.
        this.Networktripped = false;
        this.jumped = false;
        this.SetOverHole(false);
        this.NetworkfellInHole = false;
        this.overWall = false;
    }
}
