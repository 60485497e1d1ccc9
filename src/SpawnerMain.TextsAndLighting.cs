/*
 * Spawns pooled world-space GUI elements for playfield objects (floating status texts, speech
 * bubbles, per-player info panels and state indicators) and gives objects their lighting materials
 * and lights. Each pooled element is parented under its GUI nest only the first time it is used,
 * and that is tracked by its hasSetParent flag. Status texts stack above an object through its
 * hasStatusText counter, which a coroutine resets one frame later. In multiplayer the server
 * relays status texts to clients by RPC, while a client sends only a few types. On a client,
 * lighting for ObjectReal objects waits until gc.loadComplete, and the first object or item lit
 * sets up the cached material pairs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using Pathfinding;
using UnityEngine.UI;
using UnityEngine.Networking;

public partial class SpawnerMain : MonoBehaviour
{
    /// <summary>
    /// Returns the spawned text, or null when it is not shown locally. The multiplayer relay at the
    /// end runs even when nothing was spawned here, so a remote copy can appear for an object that
    /// is off this camera.
    /// </summary>
    public StatusText SpawnStatusText(PlayfieldObject myPlayfieldObject, string textType, string myText, NetworkInstanceId cameFromClient)
    {
        // Before loading completes, nothing is spawned and nothing is sent over the network.
        if (!gc.loadComplete)
        {
            return null;
        }

        // spawns mouse over status texts
        Vector3 newPos = new Vector3(0, 0, -10);
        // Stays null when spawnText ends up false, and that null is what the caller receives.
        StatusText myStatusText = null;

        bool spawnText = true;

        // Only the PrivateBuff case sets this. When it is true, the multiplayer relay at the end
        // is skipped.
        bool doNotSendMult = false;

        // Only agents, items and real objects need their own onCamera flag. Other object kinds are
        // filtered only by the position check below.
        if (myPlayfieldObject.isAgent || myPlayfieldObject.isItem || myPlayfieldObject.isObjectReal)
        {
            if (!myPlayfieldObject.onCamera)
            {
                spawnText = false;
            }
        }

        // Only player damage texts are suppressed here. NPCHealthDown and NPCHealthDownCrit still
        // show.
        if (gc.damageNumbersDisabled)
        {
            if (textType == "PlayerHealthDown" || textType == "PlayerHealthDownCrit")
            {
                spawnText = false;
            }
        }

        // This applies to every object kind, whatever onCamera says.
        if (!PositionOnCamera(myPlayfieldObject.curPosition))
        {
            spawnText = false;
        }

        if (spawnText)
        {
            // Texts stack upward by 0.36 units each. If hasStatusText is already 2, the multiplier
            // is 3 and the new text sits 1.08 above the object. The counter is raised only after
            // this line, so the first text uses the multiplier 1.
            newPos = new Vector3(myPlayfieldObject.tr.position.x, myPlayfieldObject.tr.position.y + (0.36f * (myPlayfieldObject.hasStatusText + 1)), -7f);
            myStatusText = statusTextPrefab.Spawn(newPos);
            // The pooled instance is fake-activated before any of its text or animation is set.
            myStatusText.FakeSetActive();

            // A reused instance keeps the parent it got on first use, so the text nest is assigned
            // only once per instance.
            if (!myStatusText.hasSetParent)
            {
                myStatusText.tr.SetParent(gc.worldSpaceGUI.statusEffectTextNest.transform);
                myStatusText.hasSetParent = true;
            }

            // The raw text is set first. The Debuff, OutOfArmor, OutOfAmmo and UseItem cases
            // overwrite it with a "- " prefix.
            myStatusText.myText.text = myText;

            myStatusText.playfieldObject = myPlayfieldObject;
            // Scale is reset after parenting because SetParent keeps world scale and may leave a
            // non-unit local scale.
            myStatusText.tr.localScale = Vector3.one;

            // Every rise animation below plays at 0.75 speed.
            myStatusText.animator.speed = 0.75f;

            // Maps each type name to a switch case, with the capacity set to the 23 entries. A new
            // type needs both an entry here and a case below. Unknown types start no animation and
            // keep whatever color the instance already had.
            Dictionary<string, int> StringToFloat =
            new Dictionary<string, int>(23)
                {
                    { "ItemPickup", 0 }, { "ItemPickupSlow", 1 }, { "ItemPickupSlower", 2 }, { "Canceled", 3 }, { "PlayerHealthDown", 4 },
                    { "PlayerHealthDownCrit", 5 }, { "Countdown", 6 }, { "NPCHealthDown", 7 }, { "NPCHealthDownCrit", 8 }, { "HealthUp", 9 },
                    { "HealthUpSlow", 10 }, { "HealthUpSlower", 11 }, { "Buff", 12 }, { "PrivateBuff", 13 }, { "BuffSend", 14 }, { "Debuff", 15 }, { "BuffSpecial", 16 },
                    { "OutOfArmor", 17 }, { "OutOfAmmo", 18 }, { "UseItem", 19 }, { "LevelUp", 20 }, { "SkillPointsUp", 21 }, { "SkillPointsDown", 22 }
                };

            int index;
            // The null check is required because Dictionary.TryGetValue throws on a null key.
            if (textType != null && StringToFloat.TryGetValue(textType, out index))
            {
                // For example, "NPCHealthDownCrit" maps to 8, which gives yellow text and the
                // StatusTextRiseCrit animation.
                switch (index)
                {
                    case 0: //"ItemPickup"
                        myStatusText.myText.color = Color.white;
                        // Playing with layer -1 and normalized time 0 restarts the state from its
                        // beginning, so a reused pooled instance does not resume an old animation.
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        break;
                    case 1: //"ItemPickupSlow"
                        myStatusText.myText.color = Color.white;
                        myStatusText.animator.Play("StatusTextRiseSlow", -1, 0f);
                        break;
                    case 2: //"ItemPickupSlower"
                        myStatusText.myText.color = Color.white;
                        myStatusText.animator.Play("StatusTextRiseSlower", -1, 0f);
                        break;
                    case 3: //"Canceled"
                        myStatusText.myText.color = Color.red;
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        break;
                    case 4: //"PlayerHealthDown"
                        myStatusText.myText.color = Color.red;
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        break;
                    case 5: //"PlayerHealthDownCrit"
                        myStatusText.myText.color = Color.red;
                        myStatusText.animator.Play("StatusTextRiseCrit", -1, 0f);
                        break;
                    case 6: //"Countdown"
                        myStatusText.myText.color = Color.yellow;
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        break;
                    case 7: //"NPCHealthDown"
                        myStatusText.myText.color = Color.yellow;
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        break;
                    case 8: //"NPCHealthDownCrit"
                        myStatusText.myText.color = Color.yellow;
                        myStatusText.animator.Play("StatusTextRiseCrit", -1, 0f);
                        break;
                    case 9: //"HealthUp"
                        myStatusText.myText.color = Color.green;
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        break;
                    case 10: //"HealthUpSlow"
                        myStatusText.myText.color = Color.green;
                        myStatusText.animator.Play("StatusTextRiseSlow", -1, 0f);
                        break;
                    case 11: //"HealthUpSlower"
                        myStatusText.myText.color = Color.green;
                        myStatusText.animator.Play("StatusTextRiseSlower", -1, 0f);
                        break;
                    case 12: //"Buff"
                        myStatusText.myText.color = Color.cyan;
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        break;
                    case 13: //"PrivateBuff" - not sent to other clients
                        myStatusText.myText.color = Color.cyan;
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        doNotSendMult = true;
                        break;
                    case 14: // "BuffSend"
                        myStatusText.myText.color = Color.cyan;
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        break;
                    case 15: //"Debuff"
                        myStatusText.myText.color = Color.magenta;
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        // Debuff texts are shown with a minus prefix.
                        myStatusText.myText.text = "- " + myText;
                        break;
                    case 16: // 'BuffSpecial'
                        myStatusText.myText.color = Color.cyan;
                        myStatusText.animator.Play("StatusTextRiseSlower", -1, 0f);
                        break;
                    case 17: // 'OutOfArmor'
                        // Cases 17 through 19 share this RGB color and the "- " prefix.
                        myStatusText.myText.color = new Color32(255, 132, 0, 255);
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        myStatusText.myText.text = "- " + myText;
                        break;
                    case 18: // 'OutOfAmmo'
                        myStatusText.myText.color = new Color32(255, 132, 0, 255);
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        myStatusText.myText.text = "- " + myText;
                        break;
                    case 19: // 'UseItem'
                        myStatusText.myText.color = new Color32(255, 132, 0, 255);
                        myStatusText.animator.Play("StatusTextRise", -1, 0f);
                        myStatusText.myText.text = "- " + myText;
                        break;
                    case 20: // "LevelUp"
                        myStatusText.myText.color = new Color32(255, 241, 129, 255);
                        myStatusText.animator.Play("StatusTextRiseCritSlower", -1, 0f);
                        break;
                    case 21: // "SkillPointsUp"
                        myStatusText.myText.color = new Color32(255, 241, 129, 255);
                        // Once the level is finished, skill point texts rise more slowly.
                        if (!gc.finishedLevel)
                        {
                            myStatusText.animator.Play("StatusTextRiseSlow", -1, 0f);
                        }
                        else
                        {
                            myStatusText.animator.Play("StatusTextRiseSlower", -1, 0f);
                        }
                        break;
                    // This is SkillPointsDown in the map above: red text on the slow rise.
                    case 22:
                        myStatusText.myText.color = Color.red;
                        myStatusText.animator.Play("StatusTextRiseSlow", -1, 0f);
                        break;
                }
            }

            // stuff that happens the same every time
            myPlayfieldObject.hasStatusText += 1;
            // Records this text's place in the stack: 1 for the first text on the object, 2 for
            // the second, and so on.
            myStatusText.textOffset = myPlayfieldObject.hasStatusText;

            // The counter drops back to 0 one frame later. Only texts spawned in the same frame
            // stack above each other.
            StartCoroutine(StatusTextSpawned(myPlayfieldObject));
            // The text is also registered in the shared status text list on the game controller.
            gc.statusTextList.Add(myStatusText);
        }

        // SEND STATUS TEXT TO OTHER CLIENTS FROM HERE
        // the server rpcs the text out to clients; clients only send buff and level up texts

        if (gc.multiplayerMode && !doNotSendMult)
        {
            // The server relays every type except PrivateBuff, together with the originating
            // client id.
            if (gc.serverPlayer)
            {
                // For agents, player damage types are renamed before relaying. A
                // "PlayerHealthDownCrit" on the server reaches clients as "NPCHealthDownCrit" and
                // shows in yellow there.
                if (myPlayfieldObject.playfieldObjectType == "Agent")
                {
                    // The cast depends on playfieldObjectType matching the runtime type.
                    Agent agentMain = (Agent)myPlayfieldObject;

                    if (textType == "PlayerHealthDown")
                    {
                        textType = "NPCHealthDown";
                    }
                    if (textType == "PlayerHealthDownCrit")
                    {
                        textType = "NPCHealthDownCrit";
                    }

                    Debug.Log("Server SpawnStatusText " + textType + " - " + myText + " - " + cameFromClient + " - " + agentMain);
                    agentMain.objectMultPlayfield.CallRpcSpawnStatusText(textType, myText, cameFromClient);
                }
                else
                {
                    Debug.Log("Server SpawnStatusText " + textType + " - " + myText + " - " + cameFromClient + " - " + myPlayfieldObject);
                    myPlayfieldObject.objectMultPlayfield.CallRpcSpawnStatusText(textType, myText, cameFromClient);
                }
            }
            else if (textType == "BuffSend" || textType == "BuffSpecial" || textType == "LevelUp")
            {
                // A client sends only these three types, and it passes the object's own network id
                // where the server passes cameFromClient.
                myPlayfieldObject.objectMultPlayfield.SpawnStatusText(textType, myText, myPlayfieldObject.objectNetID);
            }
        }

        return myStatusText;
    }

    /// <summary>
    /// Waits a single frame and then zeroes the stack counter. Several coroutines started in one
    /// frame all end up setting it to 0.
    /// </summary>
    public IEnumerator StatusTextSpawned(PlayfieldObject myPlayfieldObject)
    {
        yield return null;
        myPlayfieldObject.hasStatusText = 0;
    }

    /// <summary>
    /// Convenience overload that spawns a non-important bubble.
    /// </summary>
    public TalkText SpawnTalkText(PlayfieldObject myPlayfieldObject, string myText)
    {
        return SpawnTalkText(myPlayfieldObject, myText, false);
    }

    /// <summary>
    /// Reuses the object's existing bubble when there is one. A non-important call cannot overwrite
    /// an important bubble, so it does nothing and returns null. An empty string makes an existing
    /// bubble expire almost immediately, or creates nothing when there is no bubble, and in both
    /// cases the method returns null.
    /// </summary>
    public TalkText SpawnTalkText(PlayfieldObject myPlayfieldObject, string myText, bool important)
    {
        if (myPlayfieldObject.talkText != null)
        {
            // For example, if the current bubble is important and this call is not, nothing
            // changes and the method falls through to return null.
            if (!myPlayfieldObject.talkText.importantText || important)
            {
                if (myText != string.Empty)
                {
                    myPlayfieldObject.talkText.myText.text = myText;
                    myPlayfieldObject.talkText.justSpawnedNewText = true;
                    // Each new text restarts the display timer at 3.
                    myPlayfieldObject.talkText.textTimer = 3;
                    myPlayfieldObject.talkText.isActive = true;
                    myPlayfieldObject.talkText.importantText = important;
                    return myPlayfieldObject.talkText;
                }
                else
                {
                    // A tiny positive timer lets the bubble's own timer logic close it on its next
                    // check.
                    myPlayfieldObject.talkText.textTimer = 0.0001f;
                }
            }
        }
        else
        {
            if (myText != string.Empty)
            {
                // Spawned at the origin, since this method sets no world position.
                Vector3 newPos = new Vector3(0, 0, 0);

                TalkText myTalkText = talkTextPrefab.Spawn(newPos);

                // A pooled instance is parented and its canvas enabled on first use only; every spawn
                // makes it active with a new timer.
                if (!myTalkText.hasSetParent)
                {
                    myTalkText.tr.SetParent(gc.worldSpaceGUI.talkTextNest.transform);
                    myTalkText.hasSetParent = true;
                    myTalkText.canvas.enabled = true;
                }
                myTalkText.isActive = true;
                myTalkText.fakeActive = true;
                // Cleared on every spawn so that a reused pooled instance does not carry this flag
                // over from its last use.
                myTalkText.setTalkTextTime = false;
                myTalkText.textTimer = 3;

                myTalkText.myText.text = myText;
                myTalkText.justSpawnedNewText = true;

                myTalkText.playfieldObject = myPlayfieldObject;
                myTalkText.importantText = important;

                // The link is made both ways. Later calls find the bubble through this field and
                // update it in place.
                myPlayfieldObject.talkText = myTalkText;
                myPlayfieldObject.hasTalkText = true;

                return myTalkText;
            }
        }

        return null;
    }

    /// <summary>
    /// Gives myAgent an info panel for each qualifying agent in the active brain list. An agent
    /// qualifies if it is alive, is an NPC (or, in multiplayer, any agent other than player 1), has
    /// no panel yet in myAgent's slot, is not an objectAgent, and is visible or a player. In every
    /// mode branch the panel is spawned only when the agent is on camera.
    /// </summary>
    public void SpawnAllObjectInfo(Agent myAgent)
    {
        List<Agent> agentList = gc.activeBrainAgentList;
        for (int i = 0; i < agentList.Count; i++)
        {
            Agent curAgent = agentList[i];

            if (!curAgent.dead)
            {
                if (curAgent.isPlayer == 0 || (gc.multiplayerMode && curAgent.isPlayer != 1))
                {
                    // objectInfo is indexed by isPlayer - 1, so myAgent must be player 1 to 4.
                    if (curAgent.objectInfo[myAgent.isPlayer - 1] == null && !curAgent.objectAgent)
                    {
                        // && binds tighter than ||, so the test reads as "fully visible, or a
                        // player". Player agents get panels even while invisible.
                        if (!curAgent.invisible && !curAgent.rogueVisionInvisible || curAgent.isPlayer != 0)
                        {
                            if(gc.coopMode && !gc.splitScreen)
                            {
                                if (curAgent.onCamera)
                                {
                                    gc.spawnerMain.SpawnObjectInfo(curAgent, myAgent);
                                }
                            }
                            else if (gc.fourPlayerMode && !gc.splitScreen)
                            {
                                if (curAgent.onCamera)
                                {
                                    gc.spawnerMain.SpawnObjectInfo(curAgent, myAgent);
                                }
                            }
                            else
                            {
                                if (curAgent.onCamera)
                                {
                                    gc.spawnerMain.SpawnObjectInfo(curAgent, myAgent);
                                }
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Only flags matching panels as inactive. The list entries and the objects' objectInfo slots
    /// are left in place.
    /// </summary>
    public void RemoveAllObjectInfo(Agent myAgent)
    {
        for (int i = 0; i < gc.objectInfoList.Count; i++)
        {
            if (gc.objectInfoList[i].myAgent == myAgent)
            {
                gc.objectInfoList[i].isActive = false;
            }
        }
    }

    /// <summary>
    /// Takes a pooled panel and moves it under the viewing player's GUI nest and layer, unless it
    /// is already set up for that player. Players 3 and 4 are handled only in four-player mode.
    /// isActive and fakeActive are set only inside these reparenting branches.
    /// </summary>
    public ObjectInfo SpawnObjectInfo(PlayfieldObject myPlayfieldObject, Agent myAgent)
    {
        Vector3 spawnPos = new Vector3(0, 0, 0);
        ObjectInfo myObjectInfo = objectInfoPrefab.Spawn(spawnPos);

        // if player was not already on same GUI, we set it up again
        if (myAgent.isPlayer == 1)
        {
            // For example, a pooled panel last used for player 2 and now spawned for player 1 has
            // currentlyOnPlayer 2. It is therefore reparented under the P1 nest and takes that
            // nest's layer.
            if (myObjectInfo.currentlyOnPlayer != 1 || !myObjectInfo.hasSetParent)
            {
                myObjectInfo.currentlyOnPlayer = 1;
                myObjectInfo.transform.SetParent(gc.objectInfoNestP1.transform);
                myObjectInfo.gameObject.layer = gc.objectInfoNestP1.layer;
                myObjectInfo.hasSetParent = true;
                myObjectInfo.canvas.enabled = true;
                myObjectInfo.isActive = true;
                myObjectInfo.fakeActive = true;
            }
        }
        else if (myAgent.isPlayer == 2)
        {
            if (myObjectInfo.currentlyOnPlayer != 2 || !myObjectInfo.hasSetParent)
            {
                myObjectInfo.currentlyOnPlayer = 2;
                myObjectInfo.transform.SetParent(gc.objectInfoNestP2.transform);
                myObjectInfo.gameObject.layer = gc.objectInfoNestP2.layer;
                myObjectInfo.hasSetParent = true;
                myObjectInfo.canvas.enabled = true;
                myObjectInfo.isActive = true;
                myObjectInfo.fakeActive = true;
            }
        }
        else if (gc.fourPlayerMode)
        {
            if (myAgent.isPlayer == 3)
            {
                if (myObjectInfo.currentlyOnPlayer != 3 || !myObjectInfo.hasSetParent)
                {
                    myObjectInfo.currentlyOnPlayer = 3;
                    myObjectInfo.transform.SetParent(gc.objectInfoNestP3.transform);
                    myObjectInfo.gameObject.layer = gc.objectInfoNestP3.layer;
                    myObjectInfo.hasSetParent = true;
                    myObjectInfo.canvas.enabled = true;
                    myObjectInfo.isActive = true;
                    myObjectInfo.fakeActive = true;
                }
            }
            else if (myAgent.isPlayer == 4)
            {
                if (myObjectInfo.currentlyOnPlayer != 4 || !myObjectInfo.hasSetParent)
                {
                    myObjectInfo.currentlyOnPlayer = 4;
                    myObjectInfo.transform.SetParent(gc.objectInfoNestP4.transform);
                    myObjectInfo.gameObject.layer = gc.objectInfoNestP4.layer;
                    myObjectInfo.hasSetParent = true;
                    myObjectInfo.canvas.enabled = true;
                    myObjectInfo.isActive = true;
                    myObjectInfo.fakeActive = true;
                }
            }
        }

        myObjectInfo.playfieldObject = myPlayfieldObject;
        myObjectInfo.myAgent = myAgent;
        // The panel is stored in the viewer's slot, at isPlayer - 1, which is the same slot
        // SpawnAllObjectInfo checks before spawning.
        myPlayfieldObject.objectInfo[myAgent.isPlayer - 1] = myObjectInfo;
        myPlayfieldObject.showingObjectInfo = true;
        // RemoveAllObjectInfo scans this list to deactivate a player's panels.
        gc.objectInfoList.Add(myObjectInfo);

        // In Normal levels an agent's health bar is refreshed as its panel appears. In split
        // screen this happens only if the agent is on the viewing player's camera.
        if (myPlayfieldObject.playfieldObjectType == "Agent")
        {
            Agent otherAgent = (Agent)myPlayfieldObject;

            if (gc.levelType == "Normal")
            {
                if (gc.splitScreen)
                {
                    if (otherAgent.AgentOnCameraQuick(myAgent))
                    {
                        otherAgent.agentHealthBar.ChangeHealth(true, false);
                    }
                }
                else
                {
                    otherAgent.agentHealthBar.ChangeHealth(true, false);
                }
            }

            myObjectInfo.otherAgent = otherAgent;
            myObjectInfo.objectReal = null;
        }
        else
        {
            // Every non-agent object is cast to ObjectReal, so this path expects only agents or
            // real objects.
            myObjectInfo.objectReal = (ObjectReal)myPlayfieldObject;
            myObjectInfo.otherAgent = null;
        }

        return myObjectInfo;
    }

    /// <summary>
    /// Replaces the object's state indicator. A repeated Search request is ignored while Search or
    /// SearchStatic is playing. With no current indicator, empty and NoAnim requests spawn nothing.
    /// Invisible agents get only NoAnim, empty or Sleep unless they are knocked out, and
    /// rogue-vision-invisible agents get only those three even when knocked out.
    /// </summary>
    public StateIndicator SpawnStateIndicator(PlayfieldObject myPlayfieldObject, string myIndicator)
    {
        bool spawnText = true;

        if (myPlayfieldObject.stateIndicator != null)
        {
            // For example, a second "Search" while searching returns null and does not replay the
            // investigate sound.
            if (myPlayfieldObject.stateIndicator.curAnim == "Search" || myPlayfieldObject.stateIndicator.curAnim == "SearchStatic")
            {
                if (myIndicator == "Search")
                {
                    spawnText = false;
                }
            }
        }
        else if (myIndicator == string.Empty || myIndicator == "NoAnim")
        {
            spawnText = false;
        }

        if (myPlayfieldObject.playfieldObjectType == "Agent")
        {
            Agent slAgent = (Agent)myPlayfieldObject;

            if ((slAgent.invisible && !slAgent.knockedOut && myIndicator != "NoAnim" && myIndicator != string.Empty && myIndicator != "Sleep")
                || (slAgent.rogueVisionInvisible && myIndicator != "NoAnim" && myIndicator != string.Empty && myIndicator != "Sleep"))
            {
                spawnText = false;
            }
        }

        if (spawnText)
        {
            // Uses the same stack height formula as status texts, based on hasStatusText.
            Vector3 newPos = new Vector3(myPlayfieldObject.tr.position.x, myPlayfieldObject.tr.position.y + (0.36f * (myPlayfieldObject.hasStatusText + 1)), -7f);

            StateIndicator spawnedStateIndicator = stateIndicatorPrefab.Spawn(newPos);
            if (!spawnedStateIndicator.hasSetParent)
            {
                spawnedStateIndicator.transform.SetParent(gc.worldSpaceGUI.stateIndicatorNest.transform);
                spawnedStateIndicator.hasSetParent = true;
            }
            spawnedStateIndicator.transform.localScale = new Vector3(1, 1, 1);
            // Setup runs before the animation is played on the new instance.
            spawnedStateIndicator.SetupStateIndicator();

            spawnedStateIndicator.playfieldObject = myPlayfieldObject;

            // The old indicator is turned off before its reference is replaced, so an object keeps
            // at most one live indicator from here.
            if (myPlayfieldObject.stateIndicator != null)
            {
                myPlayfieldObject.stateIndicator.StateIndicatorOff();
            }

            myPlayfieldObject.stateIndicator = spawnedStateIndicator;

            spawnedStateIndicator.PlayAnim(myIndicator);

            // Only these indicator names play a sound. Every other name plays silently.
            switch (myIndicator)
            {
                case "StartBattle":
                    gc.audioHandler.Play(myPlayfieldObject, "AgentAlert");
                    break;
                case "Search":
                    gc.audioHandler.Play(myPlayfieldObject, "AgentInvestigate");
                    break;
                case "Flee:":
                    gc.audioHandler.Play(myPlayfieldObject, "AgentFlee");
                    break;
            }

            return spawnedStateIndicator;
        }

        return null;


    }

    /// <summary>
    /// Resolves the agent responsible for a damage source by checking its Unity tag in order and
    /// casting to the matching type, so each tag must sit on an object of that type. Items return
    /// their owner and agents return themselves. BombFalling, any other tag, or a null source
    /// returns null.
    /// </summary>
    public Agent FindSourceAgent(PlayfieldObject sourceObject)
    {
        if (sourceObject != null)
        {
            if (sourceObject.CompareTag("Melee"))
            {
                Melee sourceMelee = (Melee)sourceObject;
                return sourceMelee.agent;
            }
            else if (sourceObject.CompareTag("Bullet"))
            {
                Bullet sourceBullet = (Bullet)sourceObject;
                return sourceBullet.agent;
            }
            else if (sourceObject.CompareTag("Item"))
            {
                Item sourceItem = (Item)sourceObject;
                return sourceItem.owner;
            }
            else if (sourceObject.CompareTag("Explosion"))
            {
                Explosion sourceExplosion = (Explosion)sourceObject;
                return sourceExplosion.agent;
            }
            else if (sourceObject.CompareTag("Fire"))
            {
                Fire sourceAgent = (Fire)sourceObject;
                return sourceAgent.agent;
            }
            else if (sourceObject.CompareTag("Gas"))
            {
                Gas sourceAgent = (Gas)sourceObject;
                return sourceAgent.agent;
            }
            else if (sourceObject.CompareTag("Agent"))
            {
                Agent sourceAgent = (Agent)sourceObject;
                return sourceAgent;
            }
            else if (sourceObject.CompareTag("BombFalling"))
            {
                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// The server, and any object that is not an ObjectReal, is lit immediately. Clients defer
    /// ObjectReal lighting until loading completes.
    /// </summary>
    public void SetLighting(PlayfieldObject myObject)
    {
        // if client and it's object real, wait until later to setlighting
        if (gc.serverPlayer || !myObject.CompareTag("ObjectReal"))
        {
            SetLighting2(myObject);
        }
        else
        {
            StartCoroutine(WaitToSetLighting(myObject));
        }
    }

    /// <summary>
    /// Checks every frame until loading completes. Unity's overloaded null check then skips objects
    /// that were destroyed while waiting.
    /// </summary>
    IEnumerator WaitToSetLighting(PlayfieldObject myObject)
    {

        while(!gc.loadComplete)
        {
            yield return null;
        }

        if (myObject != null)
        {
            SetLighting2(myObject);
        }
    }

    /// <summary>
    /// Chooses a shared material, a default shader and any light by tag. The lit path applies only
    /// when lightingType is "Full" or "Med", and every other value takes the normal path.
    /// </summary>
    public void SetLighting2(PlayfieldObject myObject)
    {
        if (myObject.CompareTag("ObjectReal"))
        {
            ObjectReal myObject1 = (ObjectReal)myObject;

            try
            {
                // On the first ObjectReal, Renderer.material creates a per-renderer copy that
                // becomes the normal-shader material, and a clone of it gets the lit shader. The
                // flag makes this happen once per spawner.
                if (!setObjectLightingMaterials)
                {
                    normalObjectShaderMaterial = myObject1.spr.GetComponent<Renderer>().material;
                    normalObjectShaderMaterial.shader = gc.normalShader;
                    litObjectShaderMaterial = Instantiate(normalObjectShaderMaterial);
                    litObjectShaderMaterial.shader = gc.litShader;
                    setObjectLightingMaterials = true;
                }

                if (gc.lightingType == "Full" || gc.lightingType == "Med")
                {
                    // Objects marked noLight get the same material and default shader but no
                    // light.
                    if (!myObject1.noLight)
                    {
                        myObject1.spr.GetComponent<Renderer>().sharedMaterial = objectRealsMaterial;
                        myObject1.defaultShader = gc.litShader;
                        // The light is spawned one frame later in SetLightingLater.
                        StartCoroutine(SetLightingLater(myObject1));
                    }
                    else
                    {
                        myObject1.spr.GetComponent<Renderer>().sharedMaterial = objectRealsMaterial;
                        myObject1.defaultShader = gc.litShader;
                    }
                }
                else
                {
                    myObject1.spr.GetComponent<Renderer>().sharedMaterial = objectRealsMaterial;
                    myObject1.defaultShader = gc.normalShader;
                }
            }
            catch { }
        }
        else if (myObject.CompareTag("Item") || myObject.CompareTag("Wreckage"))
        {
            // Wreckage is cast to Item as well, so it must carry the Item component type.
            Item myObject2 = (Item)myObject;

            // Mirrors the ObjectReal caching: one normal and one lit material pair for items,
            // built on the first item seen.
            if (!setItemLightingMaterials)
            {
                normalItemShaderMaterial = myObject2.spr.GetComponent<Renderer>().material;
                normalItemShaderMaterial.shader = gc.normalShader;
                litItemShaderMaterial = Instantiate(normalItemShaderMaterial);
                litItemShaderMaterial.shader = gc.litShader;
                setItemLightingMaterials = true;
            }

            if (gc.lightingType == "Full" || gc.lightingType == "Med")
            {
                // In lit modes the sprite color is reset to the controller's normal color.
                myObject.spr.color = gc.normalColor;

                // Real items get a temporary light and keep the normal default shader. NonItem
                // entries get the lit shader and no light.
                if (myObject2.invItem.itemType != "NonItem")
                {
                    myObject.spr.GetComponent<Renderer>().sharedMaterial = itemsMaterial;
                    LightTemp newTempLight = SpawnLightTemp(myObject.transform.position, myObject, "Item");
                    myObject.defaultShader = gc.normalShader;
                }
                else
                {
                    myObject.spr.GetComponent<Renderer>().sharedMaterial = itemsMaterial;
                    myObject.defaultShader = gc.litShader;
                }
            }
            else
            {
                myObject.spr.GetComponent<Renderer>().sharedMaterial = itemsMaterial;
                myObject.defaultShader = gc.normalShader;
            }
        }
        else if (myObject.CompareTag("Agent"))
        {
            Agent myObject3 = (Agent)myObject;

            // Object agents are skipped entirely, so they get neither a shader nor a light.
            if (!myObject3.objectAgent)
            {
                if (gc.lightingType == "Full" || gc.lightingType == "Med")
                {
                    myObject.defaultShader = gc.litShader;
                    // Agents get a light of type 0 at four times scale, and the light is kept on
                    // the agent.
                    LightReal newLightAgent = SpawnLightReal(myObject.transform.position, myObject, 0);
                    newLightAgent.tr.localScale = new Vector3(4.0f, 4.0f, 1.0f);

                    if (myObject3.isPlayer > 0)
                    {
                        // Player lights sit 0.5 lower in z than NPC lights.
                        newLightAgent.transform.position = new Vector3(newLightAgent.transform.position.x, newLightAgent.transform.position.y, newLightAgent.transform.position.z - 0.5f);
                    }
                    myObject.lightReal = newLightAgent;

                    // Invisible agents still get their light, but it is deactivated from the
                    // start.
                    if (myObject3.invisible || myObject3.rogueVisionInvisible)
                    {
                        newLightAgent.gameObject.SetActive(false);
                    }
                }
                else
                {
                    myObject.defaultShader = gc.normalShader;
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame, then spawns a type 1 light for the object. Indoors the light is scaled to 3
    /// and stored in lightReal. Outdoors it keeps its spawned scale and is not stored on the
    /// object.
    /// </summary>
    IEnumerator SetLightingLater(ObjectReal objectReal)
    {
        yield return null;

        if (objectReal != null)
        {
            if (gc.tileInfo.IsIndoors(objectReal.tr.position))
            {
                LightReal newLight = SpawnLightReal(objectReal.transform.position, objectReal, 1);
                newLight.tr.localScale = new Vector3(3.0f, 3.0f, 1.0f);
                objectReal.lightReal = newLight;
            }
            else
            {
                LightReal newLight = SpawnLightReal(objectReal.transform.position, objectReal, 1);
            }
        }
    }

}
