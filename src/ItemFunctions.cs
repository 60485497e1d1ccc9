/*
 * Applies what happens when an agent uses, aims, combines, equips or unequips an inventory item.
 * UseItem first rejects ghosts and agents with the CantInteract trait. It then records the item's
 * first use and looks up the item name in a lazily built static table. The resulting case number
 * selects the item's effect in one large switch. Most effects remove one unit, play a sound and
 * flash the inventory slot through UseItemAnim; effects that change the shared world are sent to
 * the server by clients through CallCmdClientUseItem and applied directly only when
 * gc.serverPlayer is set. TargetObject and CombineItems return true for a valid pairing but change
 * state only when combineType is "Combine", so the same call can test a pairing first and then
 * carry it out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Rewired;

/// <summary>
/// Keeps no per-item state: gc is its only instance field and is filled lazily, while the name
/// table is static and shared by every instance.
/// </summary>
public class ItemFunctions
{
    /// <summary>
    /// Cached reference to the shared game controller; it stays null until MyStart runs, which is
    /// why methods call MyStart before they read gc.
    /// </summary>
    private GameController gc;

    /// <summary>
    /// Maps each handled item name to its case number in UseItem's switch. It is built on the first
    /// UseItem call whose item has a non-null name and is reused afterwards. A name that is missing
    /// from the table gets no item-specific effect.
    /// </summary>
    private static Dictionary<string, int> itemUseIndices;

    /// <summary>
    /// Does no setup, so gc is still null until MyStart is called.
    /// </summary>
    public ItemFunctions()
    {
    }

    /// <summary>
    /// Can be called any number of times: it assigns gc only while gc is still null, so later calls
    /// cost one comparison. If GameController.gameController is itself null at that moment, gc
    /// stays null and the next call tries again.
    /// </summary>
    public void MyStart()
    {
        if (gc == null)
        {
            gc = GameController.gameController;
        }
    }

    /// <summary>
    /// Carries out one use of item by agent. Ghosts and agents with CantInteract are refused with a
    /// sound, and the second group also gets a line of dialogue. Any other agent goes through
    /// first-use bookkeeping, then name dispatch, then the security-beam notice at the end.
    /// Branches that return early, such as the full-health refusals, skip that final notice.
    /// </summary>
    public void UseItem(InvItem item, Agent agent)
    {
        MyStart();
        // Checked before the trait test, so a ghost that also has CantInteract gets only the
        // CantDo sound and no dialogue.
        if (agent.ghost)
        {
            gc.audioHandler.Play(agent, "CantDo");
        }
        else if (agent.statusEffects.hasTrait("CantInteract"))
        {
            agent.SayDialogue("CantInteract");
            gc.audioHandler.Play(agent, "CantDo");
        }
        else
        {
            // Only the local player's usable or consumable items count toward itemsUsed, and each
            // item counts once because used stays true afterwards. The isPlayer > 0 test keeps
            // non-player agents out of the endStats index.
            if (agent.localPlayer)
            {
                if (item.Categories.Contains("Usable") || item.itemType == "Consumable")
                {
                    if (!item.used)
                    {
                        item.used = true;
                        if (agent.isPlayer > 0)
                        {
                            gc.sessionData.endStats[agent.isPlayer].itemsUsed++;
                        }
                    }
                }
            }

            // A null name skips the whole dispatch but still reaches the copBotAccosting notice at
            // the end of the method.
            string invItemName = item.invItemName;
            if (invItemName != null)
            {
                Dictionary<string, int> indices;
                // Fills the local variable and the static field in one expression, so the table is
                // created once and then reused. The capacity of 57 equals the number of entries,
                // indices 0 through 56, so the dictionary never has to grow.
                if ((indices = ItemFunctions.itemUseIndices) == null)
                {
                    indices = (ItemFunctions.itemUseIndices = new Dictionary<string, int>(57)
                    {
                        {
                            "AmmoStealer",
                            0
                        },
                        {
                            "BaconCheeseburger",
                            1
                        },
                        {
                            "Banana",
                            2
                        },
                        {
                            "Beer",
                            3
                        },
                        {
                            "Blindenizer",
                            4
                        },
                        {
                            "BodyVanisher",
                            5
                        },
                        {
                            "Boombox",
                            6
                        },
                        {
                            "CardboardBox",
                            7
                        },
                        {
                            "CigaretteLighter",
                            8
                        },
                        {
                            "Cigarettes",
                            9
                        },
                        {
                            "Cocaine",
                            10
                        },
                        {
                            "Cocktail",
                            11
                        },
                        {
                            "Cologne",
                            12
                        },
                        {
                            "CritterUpper",
                            13
                        },
                        {
                            "CyanidePill",
                            14
                        },
                        {
                            "Depossessor",
                            15
                        },
                        {
                            "ElectroPill",
                            16
                        },
                        {
                            "FirstAidKit",
                            17
                        },
                        {
                            "Flask",
                            18
                        },
                        {
                            "FriendPhone",
                            19
                        },
                        {
                            "Fud",
                            20
                        },
                        {
                            "HotFud",
                            21
                        },
                        {
                            "OilContainer",
                            22
                        },
                        {
                            "Giantizer",
                            23
                        },
                        {
                            "HackingTool",
                            24
                        },
                        {
                            "HamSandwich",
                            25
                        },
                        {
                            "Haterator",
                            26
                        },
                        {
                            "HearingBlocker",
                            27
                        },
                        {
                            "HologramItem",
                            28
                        },
                        {
                            "Hypnotizer",
                            29
                        },
                        {
                            "Hypnotizer2",
                            30
                        },
                        {
                            "ItemTeleporter",
                            31
                        },
                        {
                            "KillerThrower",
                            32
                        },
                        {
                            "Laptop",
                            33
                        },
                        {
                            "MagicLamp",
                            34
                        },
                        {
                            "Map",
                            35
                        },
                        {
                            "MindReaderDevice",
                            36
                        },
                        {
                            "MiniFridge",
                            37
                        },
                        {
                            "Necronomicon",
                            38
                        },
                        {
                            "Newspaper",
                            39
                        },
                        {
                            "Note",
                            40
                        },
                        {
                            "QuickEscapeTeleporter",
                            41
                        },
                        {
                            "RagePoison",
                            42
                        },
                        {
                            "RemoteControl",
                            43
                        },
                        {
                            "ResurrectionShampoo",
                            44
                        },
                        {
                            "SafeCombination",
                            45
                        },
                        {
                            "Shrinker",
                            46
                        },
                        {
                            "SlaveHelmetRemote",
                            47
                        },
                        {
                            "SlaveHelmetRemover",
                            48
                        },
                        {
                            "Steroids",
                            49
                        },
                        {
                            "Syringe",
                            50
                        },
                        {
                            "Teleporter",
                            51
                        },
                        {
                            "TimeBomb",
                            52
                        },
                        {
                            "VisionDetector",
                            53
                        },
                        {
                            "WallBypasser",
                            54
                        },
                        {
                            "WarpZoner",
                            55
                        },
                        {
                            "Whiskey",
                            56
                        }
                    });
                }
                int num;
                // TryGetValue lets an unknown name pass through without effect instead of
                // throwing.
                if (indices.TryGetValue(invItemName, out num))
                {
                    // Each case number matches the table entry above. Renumbering an entry means
                    // moving its case too, or another item's effect will run.
                    switch (num)
                    {
                        // Only toggles the aiming cursor. TargetObject holds the AmmoStealer
                        // branch that acts once a target is chosen.
                        case 0:
                            {
                                item.invInterface.ShowOrHideTarget(item);
                                break;
                            }
                        // Healing-food pattern. The BloodRestoresHealth and
                        // CannibalizeRestoresHealth traits refuse with dialogue and then fall
                        // through to break. A full-health agent returns at once. Any other agent
                        // is healed by DetermineHealthChange, loses one unit and sees the slot
                        // animation, and in the tutorial the health step is advanced.
                        case 1:
                            {
                                if (agent.statusEffects.hasTrait("BloodRestoresHealth"))
                                {
                                    agent.SayDialogue("OnlyBloodGivesHealth");
                                }
                                else if (agent.statusEffects.hasTrait("CannibalizeRestoresHealth"))
                                {
                                    agent.SayDialogue("OnlyCannibalizeGivesHealth");
                                }
                                else if (agent.health == agent.healthMax)
                                {
                                    agent.SayDialogue("HealthFullCantUseItem");
                                    // Returning here instead of breaking also skips the
                                    // copBotAccosting notice at the end of UseItem, and nothing is
                                    // consumed.
                                    return;
                                }
                                else
                                {
                                    // The heal is computed from the item before
                                    // SubtractFromItemCount runs, so the amount comes from the
                                    // unit being eaten.
                                    agent.statusEffects.ChangeHealth((float)DetermineHealthChange(item, agent));
                                    item.database.SubtractFromItemCount(item, 1);
                                    gc.audioHandler.Play(agent, "UseFood");
                                    UseItemAnim(item, agent);
                                    if (gc.levelType == "Tutorial")
                                    {
                                        gc.tutorial.QuickHealth();
                                    }
                                }
                                break;
                            }
                        // Same as the cheeseburger, except that DetermineHealthChange doubles the
                        // amount for BananaLover, and a peel is handed back.
                        case 2:
                            {
                                if (agent.statusEffects.hasTrait("BloodRestoresHealth"))
                                {
                                    agent.SayDialogue("OnlyBloodGivesHealth");
                                }
                                else if (agent.statusEffects.hasTrait("CannibalizeRestoresHealth"))
                                {
                                    agent.SayDialogue("OnlyCannibalizeGivesHealth");
                                }
                                else if (agent.health == agent.healthMax)
                                {
                                    agent.SayDialogue("HealthFullCantUseItem");
                                    return;
                                }
                                else
                                {
                                    agent.statusEffects.ChangeHealth((float)DetermineHealthChange(item, agent));
                                    item.database.SubtractFromItemCount(item, 1);
                                    // The peel goes through AddItemOrDrop, one unit per banana
                                    // eaten.
                                    item.database.AddItemOrDrop("BananaPeel", 1);
                                    gc.audioHandler.Play(agent, "UseFood");
                                    UseItemAnim(item, agent);
                                    if (gc.levelType == "Tutorial")
                                    {
                                        gc.tutorial.QuickHealth();
                                    }
                                }
                                break;
                            }
                        // Drink pattern. Unlike food there is no CannibalizeRestoresHealth
                        // refusal, so only the blood trait or full health stops the drink. The
                        // cheeseburger case documents the same heal and consume steps.
                        case 3:
                            {
                                if (agent.statusEffects.hasTrait("BloodRestoresHealth"))
                                {
                                    agent.SayDialogue("OnlyBloodGivesHealth");
                                }
                                else if (agent.health == agent.healthMax)
                                {
                                    agent.SayDialogue("HealthFullCantUseItem");
                                    return;
                                }
                                else
                                {
                                    agent.statusEffects.ChangeHealth((float)DetermineHealthChange(item, agent));
                                    item.database.SubtractFromItemCount(item, 1);
                                    gc.audioHandler.Play(agent, "UseDrink");
                                    UseItemAnim(item, agent);
                                    int[] list;
                                    (list = gc.sessionData.drankAlcoholicBeverages)[agent.isPlayer] = list[agent.isPlayer] + 1;
                                    if (agent.localPlayer && gc.sessionData.drankAlcoholicBeverages[agent.isPlayer] >= gc.unlocks.bartenderUnlockAmount)
                                    {
                                        gc.unlocks.DoUnlock("Bartender", "Agent");
                                    }
                                }
                                break;
                            }
                        // A client sends the use to the server. The server gives every non-player
                        // agent in agentList the BadVision effect and plays the sound. Removing
                        // the unit and showing the screen fade and effect are tied to localPlayer
                        // rather than serverPlayer, so they happen on the machine that owns the
                        // user.
                        case 4:
                            {
                                if (!gc.serverPlayer)
                                {
                                    agent.objectMult.CallCmdClientUseItem(item.itemNetID, item.invItemName);
                                }
                                else
                                {
                                    // The isPlayer == 0 test spares every player agent, the user
                                    // included.
                                    for (int n = 0; n < gc.agentList.Count; n++)
                                    {
                                        Agent agent2 = gc.agentList[n];
                                        if (agent2.isPlayer == 0)
                                        {
                                            agent2.statusEffects.AddStatusEffect("BadVision");
                                        }
                                    }
                                    gc.audioHandler.Play(agent, "UseBlindenizer");
                                }
                                if (agent.localPlayer)
                                {
                                    item.database.SubtractFromItemCount(item, 1);
                                    gc.mainGUI.fader.GetComponent<Fader>().FadeSplit();
                                    gc.playerAgent.objectMult.SpawnScreenEffect("Blindenizer");
                                    UseItemAnim(item, agent);
                                }
                                break;
                            }
                        // Finds the nearest real corpse within 0.64 units of the user. The start
                        // value of 100 only marks that nothing has been found yet; the 0.64 cap
                        // does the limiting. For example, bodies at 0.5 and 0.3 pick the one at
                        // 0.3, while a body at 0.7 is ignored. With no match, nothing happens and
                        // nothing is consumed.
                        case 5:
                            {
                                float num2 = 100.0f;
                                Agent   agent3 = null;
                                for (int i = 0; i < gc.agentList.Count; i++)
                                {
                                    Agent agent4 = gc.agentList[i];
                                    // Skips bodies that have already disappeared, fell into a
                                    // hole, or are only faking death, such as players sent away by
                                    // the WarpZoner case.
                                    if (agent4.dead && !agent4.disappeared && !agent4.fellInHole && !agent4.fakeDead)
                                    {
                                        float num3 = Vector2.Distance(agent.tr.position, agent4.tr.position);
                                        if (num3 < 0.64f && num3 < num2)
                                        {
                                            num2 = num3;
                                            agent3 = agent4;
                                        }
                                    }
                                }
                                if (agent3 != null)
                                {
                                    if (!gc.serverPlayer)
                                    {
                                        agent.objectMult.CallCmdClientUseItem(item.itemNetID, item.invItemName);
                                    }
                                    else
                                    {
                                        // On the server the corpse is made to disappear, flagged
                                        // bodyVanished and given a spawn effect. In multiplayer
                                        // the disappearance is also sent through objectMult.
                                        agent3.statusEffects.Disappear();
                                        agent3.bodyVanished = true;
                                        gc.spawnerMain.SpawnStateIndicator(agent3, "NoAnim");
                                        agent3.SpawnParticleEffect("Spawn", agent3.tr.position);
                                        if (gc.multiplayerMode)
                                        {
                                            agent3.objectMult.Disappear();
                                        }
                                        gc.audioHandler.Play(agent, "SpawnOnClients");
                                    }
                                    if (agent.localPlayer)
                                    {
                                        item.database.SubtractFromItemCount(item, 1);
                                        UseItemAnim(item, agent);
                                    }
                                }
                                break;
                            }
                        // Using it drops one unit into the world through DropItemAmount instead of
                        // consuming it.
                        case 6:
                            {
                                Item item2 = agent.inventory.DropItemAmount(item, 1, true);
                                break;
                            }
                        // Acts as a toggle. An agent that is neither under a box nor invisible
                        // enters one; any other agent goes through ExitBox, including an invisible
                        // agent that is not in a box. The box is not consumed in either case.
                        case 7:
                            if (!agent.underBox && !agent.invisible)
                            {
                                gc.audioHandler.Play(agent, "BeginCombine");
                                agent.statusEffects.EnterBox();
                            }
                            else
                            {
                                gc.audioHandler.Play(agent, "BeginCombine");
                                agent.statusEffects.ExitBox(false);
                            }
                            break;
                        // A client forwards the use. On the server, FireSpreadOil is tried on the
                        // eight tiles around the user. Any success makes a noise, runs
                        // OwnCheckPosition and plays the lighter sound; if none succeeds, the user
                        // says it can't be used. The lighter itself is never consumed here.
                        case 8:
                            {
                                if (!gc.serverPlayer)
                                {
                                    agent.objectMult.CallCmdClientUseItem(item.itemNetID, item.invItemName);
                                }
                                else
                                {
                                    // Offset to the neighbouring tiles. For a user at (10, 5) the
                                    // tiles probed are at x 9.04 or 10.96 and y 4.04 or 5.96, in
                                    // every combination, plus the four straight neighbours.
                                    float num4 = 0.96f;
                                    bool flag = false;
                                    // Each probe runs whatever the earlier ones returned, so every
                                    // neighbouring tile gets its chance even after one has already
                                    // caught.
                                    if (gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(agent.tr.position.x, agent.tr.position.y + num4, 0f)), agent))
                                    {
                                        flag = true;
                                    }
                                    if (gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(agent.tr.position.x, agent.tr.position.y - num4, 0f)), agent))
                                    {
                                        flag = true;
                                    }
                                    if (gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(agent.tr.position.x + num4, agent.tr.position.y, 0f)), agent))
                                    {
                                        flag = true;
                                    }
                                    if (gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(agent.tr.position.x - num4, agent.tr.position.y, 0f)), agent))
                                    {
                                        flag = true;
                                    }
                                    if (gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(agent.tr.position.x + num4, agent.tr.position.y + num4, 0f)), agent))
                                    {
                                        flag = true;
                                    }
                                    if (gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(agent.tr.position.x + num4, agent.tr.position.y - num4, 0f)), agent))
                                    {
                                        flag = true;
                                    }
                                    if (gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(agent.tr.position.x - num4, agent.tr.position.y + num4, 0f)), agent))
                                    {
                                        flag = true;
                                    }
                                    if (gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(agent.tr.position.x - num4, agent.tr.position.y - num4, 0f)), agent))
                                    {
                                        flag = true;
                                    }
                                    if (flag)
                                    {
                                        gc.spawnerMain.SpawnNoise(agent.tr.position, 0f, null, null, agent);
                                        gc.OwnCheckPosition(agent, agent.tr.position, 0);
                                        gc.audioHandler.Play(agent, "UseCigaretteLighter");
                                    }
                                    else
                                    {
                                        agent.SayDialogue("CantUseCigaretteLighter");
                                    }
                                }
                                break;
                            }
                        // Needs a CigaretteLighter or Blowtorch in the same item database. That
                        // tool is only checked and never used up; only the cigarette is consumed.
                        // Without one, the user just says a line.
                        case 9:
                            if (item.database.HasItem("CigaretteLighter") || item.database.HasItem("Blowtorch"))
                            {
                                item.database.SubtractFromItemCount(item, 1);
                                agent.statusEffects.AddStatusEffectSpecial(item.statusEffect, agent, agent);
                                gc.audioHandler.Play(agent, "UseCigarettes");
                                agent.SayDialogue("CigaretteSmoked");
                                UseItemAnim(item, agent);
                            }
                            else
                            {
                                agent.SayDialogue("CigaretteNeedLighter");
                            }
                            break;
                        // Drug pattern: remove one unit, add the status effect named on the item,
                        // play the sound and run the slot animation.
                        case 10:
                            item.database.SubtractFromItemCount(item, 1);
                            agent.statusEffects.AddStatusEffect(item.statusEffect);
                            gc.audioHandler.Play(agent, "UseCocaine");
                            UseItemAnim(item, agent);
                            break;
                        // Applies only the first entry of contents, through the
                        // AddStatusEffectDelayed coroutine, so the effect starts after a delay. An
                        // empty cocktail does nothing and is not consumed.
                        case 11:
                            if (item.contents.Count > 0)
                            {
                                agent.statusEffects.StartCoroutine(agent.statusEffects.AddStatusEffectDelayed(item.contents[0], agent));
                                item.database.SubtractFromItemCount(item, 1);
                                gc.audioHandler.Play(agent, "UseDrink");
                                agent.SayDialogue("DrankDrink");
                                UseItemAnim(item, agent);
                            }
                            break;
                        case 12:
                            item.database.SubtractFromItemCount(item, 1);
                            agent.statusEffects.AddStatusEffect(item.statusEffect);
                            gc.audioHandler.Play(agent, "UseCologne");
                            UseItemAnim(item, agent);
                            break;
                        case 13:
                            item.database.SubtractFromItemCount(item, 1);
                            agent.statusEffects.AddStatusEffect(item.statusEffect);
                            gc.audioHandler.Play(agent, "UseFood");
                            UseItemAnim(item, agent);
                            break;
                        // Uses AddStatusEffectSpecial with the user as both agents involved,
                        // instead of the plain AddStatusEffect used by most drugs.
                        case 14:
                            item.database.SubtractFromItemCount(item, 1);
                            agent.statusEffects.AddStatusEffectSpecial(item.statusEffect, agent, agent);
                            gc.audioHandler.Play(agent, "UseFood");
                            UseItemAnim(item, agent);
                            break;
                        // An agent that is not possessing anything goes through
                        // PressedSpecialAbility. A possessing agent that is not recentlyPossessed
                        // starts to leave its host: the server runs DepossessStart itself and then
                        // sends "Depossess", while a client only sends "DepossessStart". The item
                        // is not consumed in this branch.
                        case 15:
                            if (!agent.possessing)
                            {
                                agent.statusEffects.PressedSpecialAbility();
                            }
                            else if (!agent.statusEffects.recentlyPossessed)
                            {
                                if (gc.serverPlayer)
                                {
                                    agent.statusEffects.DepossessStart(item, false);
                                    agent.objectMult.SpecialAbility("Depossess", null);
                                }
                                else
                                {
                                    agent.objectMult.SpecialAbility("DepossessStart", null);
                                }
                            }
                            break;
                        case 16:
                            item.database.SubtractFromItemCount(item, 1);
                            agent.statusEffects.AddStatusEffect(item.statusEffect);
                            gc.audioHandler.Play(agent, "UseFood");
                            UseItemAnim(item, agent);
                            break;
                        // Health pattern. The blood trait gets its own line,
                        // OnlyBloodGivesHealth2. CannibalizeRestoresHealth does not block a first
                        // aid kit.
                        case 17:
                            if (agent.statusEffects.hasTrait("BloodRestoresHealth"))
                            {
                                agent.SayDialogue("OnlyBloodGivesHealth2");
                            }
                            else if (agent.health == agent.healthMax)
                            {
                                agent.SayDialogue("HealthFullCantUseItem");
                                return;
                            }
                            else
                            {
                                agent.statusEffects.ChangeHealth((float)DetermineHealthChange(item, agent));
                                item.database.SubtractFromItemCount(item, 1);
                                gc.audioHandler.Play(agent, "Heal");
                                UseItemAnim(item, agent);
                            }
                            break;
                        // Applies the contents and then empties them, but leaves the flask's count
                        // alone. The flask stays in the inventory, and later uses do nothing until
                        // its contents list is filled again.
                        case 18:
                            if (item.contents.Count > 0)
                            {
                                item.addStatusEffectFromContents(agent);
                                item.contents.Clear();
                                gc.audioHandler.Play(agent, "UseDrink");
                                UseItemAnim(item, agent);
                            }
                            break;
                        // Spawns two agents of the user's own agentName, each at a spot 0.32 to
                        // 0.96 units from the user, with the user passed as the related agent.
                        // Nothing is consumed when CanHaveMoreFollowers refuses.
                        case 19:
                            if (agent.CanHaveMoreFollowers(true))
                            {
                                item.database.SubtractFromItemCount(item, 1);
                                for (int j = 0; j < 2; j++)
                                {
                                    Agent agent5 = gc.spawnerMain.SpawnAgent(gc.tileInfo.FindLocationNearLocation(agent.tr.position, agent, 0.32f, 0.96f, true, false), agent, agent.agentName, "FriendPhone", agent);
                                }
                                UseItemAnim(item, agent);
                            }
                            break;
                        case 20:
                            if (agent.statusEffects.hasTrait("BloodRestoresHealth"))
                            {
                                agent.SayDialogue("OnlyBloodGivesHealth");
                            }
                            else if (agent.statusEffects.hasTrait("CannibalizeRestoresHealth"))
                            {
                                agent.SayDialogue("OnlyCannibalizeGivesHealth");
                            }
                            else if (agent.health == agent.healthMax)
                            {
                                agent.SayDialogue("HealthFullCantUseItem");
                                return;
                            }
                            else
                            {
                                agent.statusEffects.ChangeHealth((float)DetermineHealthChange(item, agent));
                                item.database.SubtractFromItemCount(item, 1);
                                gc.audioHandler.Play(agent, "UseFood");
                                UseItemAnim(item, agent);
                            }
                            break;
                        case 21:
                            if (agent.statusEffects.hasTrait("BloodRestoresHealth"))
                            {
                                agent.SayDialogue("OnlyBloodGivesHealth");
                            }
                            else if (agent.statusEffects.hasTrait("CannibalizeRestoresHealth"))
                            {
                                agent.SayDialogue("OnlyCannibalizeGivesHealth");
                            }
                            else if (agent.health == agent.healthMax)
                            {
                                agent.SayDialogue("HealthFullCantUseItem");
                                return;
                            }
                            else
                            {
                                agent.statusEffects.ChangeHealth((float)DetermineHealthChange(item, agent));
                                item.database.SubtractFromItemCount(item, 1);
                                gc.audioHandler.Play(agent, "UseFood");
                                UseItemAnim(item, agent);
                            }
                            break;
                        // The container's count is its oil supply. A client forwards the use; the
                        // server spills oil at the user's feet and acts only if SpillLiquid
                        // reports success. On success it makes a noise, runs OwnCheckPosition and
                        // clears hasSpreadOil on every fire in firesList.
                        case 22:
                            if (!gc.serverPlayer)
                            {
                                agent.objectMult.CallCmdClientUseItem(item.itemNetID, item.invItemName);
                            }
                            else if (gc.tileInfo.SpillLiquid(agent.tr.position, "Oil", false))
                            {
                                if (gc.serverPlayer)
                                {
                                    gc.spawnerMain.SpawnNoise(agent.tr.position, 0f, null, null, agent);
                                    gc.OwnCheckPosition(agent, agent.tr.position, 0);
                                    for (int k = 0; k < gc.firesList.Count; k++)
                                    {
                                        gc.firesList[k].hasSpreadOil = false;
                                    }
                                }
                                if (agent.localPlayer)
                                {
                                    // Under the InfiniteAmmo challenge the oil is not used up, but
                                    // the slots are still refreshed and the sound still plays.
                                    if (!gc.challenges.Contains("InfiniteAmmo"))
                                    {
                                        agent.gun.SubtractBullets(1, item);
                                    }
                                    gc.mainGUI.invInterface.DirtySlots();
                                    gc.audioHandler.Play(agent, "PourOil");
                                    // Once the supply reaches zero, a client player sees an
                                    // OutOfAmmo status text and the user is switched to fists.
                                    if (item.invItemCount <= 0)
                                    {
                                        if (!gc.serverPlayer && agent.isPlayer > 0)
                                        {
                                            agent.objectMultPlayfield.SpawnStatusText("OutOfAmmo", item.invItemRealName, agent.objectNetID);
                                        }
                                        agent.inventory.EquipWeapon(agent.inventory.fist);
                                    }
                                }
                                // In multiplayer the server also sends the spill position to the
                                // clients.
                                if (gc.multiplayerMode && gc.serverPlayer)
                                {
                                    agent.objectMult.CallRpcAgentSpillOil(agent.tr.position);
                                }
                            }
                            break;
                        case 23:
                            item.database.SubtractFromItemCount(item, 1);
                            agent.statusEffects.AddStatusEffect(item.statusEffect);
                            gc.audioHandler.Play(agent, "UseFood");
                            UseItemAnim(item, agent);
                            break;
                        // Agents with NoTechSkill are refused with dialogue and a sound. Otherwise
                        // the cursor is toggled, and TargetObject's HackingTool branch does the
                        // hacking.
                        case 24:
                            if (agent.statusEffects.hasTrait("NoTechSkill"))
                            {
                                agent.SayDialogue("CantUseTech");
                                gc.audioHandler.Play(agent, "CantDo");
                            }
                            else
                            {
                                item.invInterface.ShowOrHideTarget(item);
                            }
                            break;
                        case 25:
                            if (agent.statusEffects.hasTrait("BloodRestoresHealth"))
                            {
                                agent.SayDialogue("OnlyBloodGivesHealth");
                            }
                            else if (agent.statusEffects.hasTrait("CannibalizeRestoresHealth"))
                            {
                                agent.SayDialogue("OnlyCannibalizeGivesHealth");
                            }
                            else if (agent.health == agent.healthMax)
                            {
                                agent.SayDialogue("HealthFullCantUseItem");
                                return;
                            }
                            else
                            {
                                agent.statusEffects.ChangeHealth((float)DetermineHealthChange(item, agent));
                                item.database.SubtractFromItemCount(item, 1);
                                gc.audioHandler.Play(agent, "UseFood");
                                UseItemAnim(item, agent);
                            }
                            break;
                        case 26:
                            item.invInterface.ShowOrHideTarget(item);
                            break;
                        // Works like the Blindenizer: the server gives every non-player agent
                        // HearingBlocked, and the local user pays one unit. There is no screen
                        // effect.
                        case 27:
                            if (!gc.serverPlayer)
                            {
                                agent.objectMult.CallCmdClientUseItem(item.itemNetID, item.invItemName);
                            }
                            else
                            {
                                for (int l = 0; l < gc.agentList.Count; l++)
                                {
                                    Agent agent6 = gc.agentList[l];
                                    if (agent6.isPlayer == 0)
                                    {
                                        agent6.statusEffects.AddStatusEffect("HearingBlocked");
                                    }
                                }
                                gc.audioHandler.Play(agent, "UseEarwarpWhistle");
                            }
                            if (agent.localPlayer)
                            {
                                item.database.SubtractFromItemCount(item, 1);
                                UseItemAnim(item, agent);
                            }
                            break;
                        // Spawns a Hologram agent at the user's own position, then consumes one
                        // unit.
                        case 28:
                            {
                                Agent agent7 = gc.spawnerMain.SpawnAgent(agent.tr.position, agent, "Hologram", "Hologram", agent);
                                item.database.SubtractFromItemCount(item, 1);
                                UseItemAnim(item, agent);
                                break;
                            }
                        case 29:
                            item.invInterface.ShowOrHideTarget(item);
                            break;
                        case 30:
                            item.invInterface.ShowOrHideTarget(item);
                            break;
                        // Opens the FreeItems menu. Co-op and four-player games use the personal
                        // menu variant, and the single-player game passes the user to the shared
                        // menu. Nothing is consumed here.
                        case 31:
                            if (gc.fourPlayerMode || gc.coopMode)
                            {
                                agent.mainGUI.ShowScrollingMenuPersonal("FreeItems", null);
                            }
                            else
                            {
                                agent.mainGUI.ShowScrollingMenu("FreeItems", null, agent);
                            }
                            break;
                        case 32:
                            item.database.SubtractFromItemCount(item, 1);
                            agent.statusEffects.AddStatusEffect(item.statusEffect);
                            gc.audioHandler.Play(agent, "UseFood");
                            UseItemAnim(item, agent);
                            break;
                        // Uses ShowTarget instead of ShowOrHideTarget, so using it again keeps the
                        // cursor up. The hack itself is in TargetObject.
                        case 33:
                            item.invInterface.ShowTarget(item);
                            break;
                        case 34:
                            break;
                        case 35:
                            break;
                        case 36:
                            break;
                        case 37:
                            break;
                        // Needs room for more followers and a Gravestone within 6 units. Among all
                        // ObjectReal entries named Gravestone it keeps the nearest. For example,
                        // stones at 4 and 8 units pick the one at 4, and four Zombie agents appear
                        // 1.28 to 2.56 units from it. With no stone at all, the distance stays at
                        // 9999, the 6-unit test fails and the user is refused.
                        case 38:
                            if (agent.CanHaveMoreFollowers(true))
                            {
                                ObjectReal objectReal = null;
                                float num5 = 9999f;
                                for (int m = 0; m < gc.objectRealList.Count; m++)
                                {
                                    ObjectReal objectReal2 = gc.objectRealList[m];
                                    if (gc.objectRealList[m].objectName == "Gravestone")
                                    {
                                        float num6 = Vector2.Distance(objectReal2.curPosition, agent.curPosition);
                                        if (num6 < num5)
                                        {
                                            objectReal = objectReal2;
                                            num5 = num6;
                                        }
                                    }
                                }
                                if (num5 < 6f)
                                {
                                    item.database.SubtractFromItemCount(item, 1);
                                    for (int num7 = 0; num7 < 4; num7++)
                                    {
                                        Agent agent8 = gc.spawnerMain.SpawnAgent(gc.tileInfo.FindLocationNearLocation(objectReal.curPosition, agent, 1.28f, 2.56f, true, false), agent, "Zombie", "Necronomicon", agent);
                                    }
                                    UseItemAnim(item, agent);
                                }
                                else
                                {
                                    agent.SayDialogue("CantUseNecronomicon");
                                    gc.audioHandler.Play(agent, "CantDo");
                                }
                            }
                            break;
                        // Opens a full-screen image through ShowBigImage and consumes nothing.
                        case 39:
                            agent.mainGUI.ShowBigImage("Newspaper Text", "BaconCheeseburger", null, null);
                            break;
                        case 40:
                            agent.mainGUI.ShowBigImage("Newspaper Text", "BaconCheeseburger", null, null);
                            break;
                        // Searches for a far destination in three passes of up to ten random tries
                        // each. The first pass stops at any spot 20 units or more away; after ten
                        // tries it keeps the last spot even if that spot is closer. The later
                        // passes run only if the kept spot is exactly Vector3.zero. If zero
                        // survives all three passes, the user teleports in place.
                        case 41:
                            {
                                Vector3 a = Vector3.zero;
                                int num8 = 0;
                                do
                                {
                                    a = gc.tileInfo.FindRandLocation(agent);
                                    num8++;
                                }
                                while ((Vector2.Distance(a, agent.tr.position) < 20f) && (num8 < 10));
                                // Second pass with a 10-unit minimum. For example, if every try
                                // lands 15 units away, this pass takes the first such spot.
                                if (a == Vector3.zero)
                                {
                                    num8 = 0;
                                    do
                                    {
                                        a = gc.tileInfo.FindRandLocation(agent);
                                        num8++;
                                    }
                                    while ((Vector2.Distance(a, agent.tr.position) < 10f) && (num8 < 10));
                                    // Third pass: ten tries with no distance test, keeping the
                                    // tenth result.
                                    if (a == Vector3.zero)
                                    {
                                        num8 = 0;
                                        do
                                        {
                                            a = gc.tileInfo.FindRandLocation(agent);
                                            num8++;
                                        }
                                        while (num8 < 10);
                                    }
                                }
                                if (a == Vector3.zero)
                                {
                                    a = agent.tr.position;
                                }
                                agent.Teleport(a, false, true);
                                // Sets the camera's fastLerpTime to 1 right after the jump.
                                agent.agentCamera.fastLerpTime = 1f;
                                item.database.SubtractFromItemCount(item, 1);
                                gc.audioHandler.Play(agent, "Spawn");
                                // Unlike the plain Teleporter, this branch shows a status text
                                // with the item's display name instead of a particle effect.
                                gc.spawnerMain.SpawnStatusText(agent, "UseItem", item.invItemRealName);
                                UseItemAnim(item, agent);
                                break;
                            }
                        // Drug pattern without a sound.
                        case 42:
                            item.database.SubtractFromItemCount(item, 1);
                            agent.statusEffects.AddStatusEffect(item.statusEffect);
                            UseItemAnim(item, agent);
                            break;
                        case 43:
                            item.invInterface.ShowOrHideTarget(item);
                            break;
                        case 44:
                            item.database.SubtractFromItemCount(item, 1);
                            agent.statusEffects.AddStatusEffect(item.statusEffect);
                            gc.audioHandler.Play(agent, "UseDrink");
                            UseItemAnim(item, agent);
                            break;
                        case 45:
                            break;
                        case 46:
                            item.database.SubtractFromItemCount(item, 1);
                            agent.statusEffects.AddStatusEffect(item.statusEffect);
                            gc.audioHandler.Play(agent, "UseFood");
                            UseItemAnim(item, agent);
                            break;
                        // Detonates whatever this remote is tied to. A local user with a count of
                        // zero is refused with NeedsRecharge. On a client the use is forwarded to
                        // the server. The local count drops at once unless the user is a
                        // Slavemaster or has the Enslave ability, but a possessing user always
                        // pays. The client then returns without running the server logic below.
                        case 47:
                            {
                                if (item.invItemCount == 0 && agent.localPlayer)
                                {
                                    agent.SayDialogue("NeedsRecharge");
                                    gc.audioHandler.Play(agent, "CantDo");
                                    return;
                                }
                                bool flag2 = false;
                                if (!gc.serverPlayer)
                                {
                                    agent.objectMult.CallCmdClientUseItem(item.itemNetID, item.invItemName);
                                    if (!(agent.agentName == "Slavemaster") && !agent.statusEffects.hasSpecialAbility("Enslave") || agent.possessing)
                                    {
                                        item.database.SubtractFromItemCount(item, 1);
                                        return;
                                    }
                                    return;
                                }
                                else
                                {
                                    // The server applies the same rule to its own local user
                                    // before searching for what to detonate.
                                    if (agent.localPlayer)
                                    {
                                        if (!(agent.agentName == "Slavemaster") && !agent.statusEffects.hasSpecialAbility("Enslave") || agent.possessing)
                                        {
                                            item.database.SubtractFromItemCount(item, 1);
                                        }
                                    }
                                    // First looks for a world Item whose inventory item has the
                                    // same nonzero tiedToItemCode as this remote. The first match
                                    // explodes at its position and is destroyed, and nothing
                                    // further is searched.
                                    foreach (KeyValuePair<int, Item> keyValuePair in gc.itemDic)
                                    {
                                        if (keyValuePair.Value.invItem.tiedToItemCode == item.tiedToItemCode && item.tiedToItemCode != 0)
                                        {
                                            gc.spawnerMain.SpawnExplosion(agent, keyValuePair.Value.tr.position, "Normal", true, -1, false, true);
                                            keyValuePair.Value.DestroyMe();
                                            flag2 = true;
                                            break;
                                        }
                                    }
                                    // With no world match, every agent that carries a SlaveHelmet
                                    // and lists the user among its slaveOwners is affected.
                                    if (!flag2)
                                    {
                                        for (int j = 0; j < gc.agentList.Count; j++)
                                        {
                                            InvItem invItem = gc.agentList[j].inventory.FindItem("SlaveHelmet");
                                            if (invItem != null && gc.agentList[j].slaveOwners.Contains(agent))
                                            {
                                                bool flag3 = false;
                                                // Wearer branch: the helmet is equipped and owners
                                                // exist. A target with the Resurrection effect has
                                                // its head armor removed and turns Hateful toward
                                                // the user with hate 5. The helmet is destroyed and
                                                // the target takes 200 damage, sent by RPC when the
                                                // target is a remote player in a multiplayer game.
                                                // This branch spawns no explosion.
                                                if (gc.agentList[j].inventory.equippedArmorHead != null && gc.agentList[j].slaveOwners.Count > 0 && gc.agentList[j].inventory.equippedArmorHead.invItemName == "SlaveHelmet")
                                                {
                                                    if (gc.agentList[j].statusEffects.hasStatusEffect("Resurrection"))
                                                    {
                                                        gc.agentList[j].inventory.UnequipArmorHead();
                                                        gc.agentList[j].relationships.SetRel(agent, "Hateful");
                                                        gc.agentList[j].relationships.SetRelHate(agent, 5);
                                                    }
                                                    gc.agentList[j].inventory.DestroyItem(invItem);
                                                    if (gc.serverPlayer && gc.agentList[j].isPlayer != 0 && !gc.agentList[j].localPlayer && gc.multiplayerMode)
                                                    {
                                                        gc.agentList[j].objectMult.CallRpcChangeHealthFromServer(-200);
                                                    }
                                                    else
                                                    {
                                                        gc.agentList[j].statusEffects.ChangeHealth(-200f);
                                                    }
                                                    flag3 = true;
                                                    flag2 = true;
                                                }
                                                // A carried but unworn helmet, or one on an agent
                                                // with no owners, takes the same steps and also
                                                // spawns an explosion at the agent's position.
                                                if (!flag3)
                                                {
                                                    if (gc.agentList[j].statusEffects.hasStatusEffect("Resurrection"))
                                                    {
                                                        gc.agentList[j].inventory.UnequipArmorHead();
                                                        gc.agentList[j].relationships.SetRel(agent, "Hateful");
                                                        gc.agentList[j].relationships.SetRelHate(agent, 5);
                                                    }
                                                    gc.agentList[j].inventory.DestroyItem(invItem);
                                                    if (gc.serverPlayer && gc.agentList[j].isPlayer != 0 && !gc.agentList[j].localPlayer && gc.multiplayerMode)
                                                    {
                                                        gc.agentList[j].objectMult.CallRpcChangeHealthFromServer(-200);
                                                    }
                                                    else
                                                    {
                                                        gc.agentList[j].statusEffects.ChangeHealth(-200f);
                                                    }
                                                    gc.spawnerMain.SpawnExplosion(agent, gc.agentList[j].tr.position, "Normal", true, -1, false, true);
                                                    flag2 = true;
                                                }
                                                // Every matched agent loses all its owners, and the
                                                // change is sent through the player agent's
                                                // objectMult.
                                                gc.agentList[j].slaveOwners.Clear();
                                                gc.playerAgent.objectMult.ChangeSlaveOwners(gc.agentList[j]);
                                            }
                                        }
                                    }
                                    // Slavemasters and Enslave users who are not possessing pay
                                    // only after something has actually gone off. A remote user
                                    // pays through an RPC. A local user with one charge is set to
                                    // zero instead of subtracted, so the remote stays in the
                                    // inventory and the NeedsRecharge check above refuses it until
                                    // it is recharged.
                                    if (flag2)
                                    {
                                        if (agent.agentName == "Slavemaster" || agent.statusEffects.hasSpecialAbility("Enslave"))
                                        {
                                            if (!agent.possessing)
                                            {
                                                if (!agent.localPlayer)
                                                {
                                                    agent.objectMult.CallRpcSubtractFromItemCount("SlaveHelmetRemote", 1);
                                                }
                                                else if (item.invItemCount == 1)
                                                {
                                                    item.invItemCount = 0;
                                                }
                                                else
                                                {
                                                    item.database.SubtractFromItemCount(item, 1);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Nothing matched, so only the CantDo sound plays and no
                                        // charge is taken.
                                        gc.audioHandler.Play(agent, "CantDo");
                                    }
                                    break;
                                }
                            }
                        // Frees the user from a SlaveHelmet the user is wearing. If owners exist,
                        // each owner turns Hateful toward the user with hate 5 and the user turns
                        // Hateful toward each owner. FreeSlave then runs, the first SlaveHelmet in
                        // the inventory is destroyed, and the owners are cleared and synced. A
                        // helmet with no owners gets CantRemoveSlaveHelmet2, and a user not
                        // wearing one gets CantRemoveSlaveHelmet. The remover is not consumed
                        // here.
                        case 48:
                            {
                                bool   flag4 = false;
                                bool   flag5 = false;
                                if (agent.inventory.equippedArmorHead != null && agent.inventory.equippedArmorHead.invItemName == "SlaveHelmet")
                                {
                                    flag5 = true;
                                    if (agent.slaveOwners.Count > 0)
                                    {
                                        flag4 = true;
                                        foreach (Agent agent9 in agent.slaveOwners)
                                        {
                                            agent9.relationships.SetRel(agent, "Hateful");
                                            agent9.relationships.SetRelHate(agent, 5);
                                            agent.relationships.SetRel(agent9, "Hateful");
                                        }
                                        agent.agentInteractions.FreeSlave(agent);
                                        foreach (InvItem invItem2 in agent.inventory.InvItemList)
                                        {
                                            if (invItem2.invItemName == "SlaveHelmet")
                                            {
                                                agent.inventory.DestroyItem(invItem2);
                                                // Breaking straight after DestroyItem removes only
                                                // the first SlaveHelmet found.
                                                break;
                                            }
                                        }
                                        agent.slaveOwners.Clear();
                                        gc.playerAgent.objectMult.ChangeSlaveOwners(agent);
                                    }
                                    else
                                    {
                                        agent.SayDialogue("CantRemoveSlaveHelmet2");
                                    }
                                }
                                if (!flag4 && !flag5)
                                {
                                    agent.SayDialogue("CantRemoveSlaveHelmet");
                                }
                                break;
                            }
                        case 49:
                            item.database.SubtractFromItemCount(item, 1);
                            agent.statusEffects.AddStatusEffect(item.statusEffect);
                            gc.audioHandler.Play(agent, "UseFood");
                            UseItemAnim(item, agent);
                            break;
                        // Needs something in contents. The effect is applied from contents, and
                        // the syringe's first entry is then marked identified for the user through
                        // IdentifySyringe.
                        case 50:
                            if (item.contents.Count > 0)
                            {
                                item.database.SubtractFromItemCount(item, 1);
                                item.addStatusEffectFromContents(agent);
                                agent.statusEffects.IdentifySyringe(item.contents[0]);
                                gc.audioHandler.Play(agent, "UseSyringe");
                                UseItemAnim(item, agent);
                            }
                            break;
                        // Single-pass version of the QuickEscapeTeleporter search, with no
                        // fallback for Vector3.zero, and a spawn particle at the arrival point.
                        case 51:
                            {
                                Vector3 vector2 = Vector3.zero;
                                int num9 = 0;
                                // Like the quick escape teleporter, this loop looks for a spot at
                                // least 20 units away for up to 10 tries, then keeps the last spot.
                                do
                                {
                                    vector2 = gc.tileInfo.FindRandLocation(agent);
                                    num9++;
                                }
                                while ((Vector2.Distance(vector2, agent.tr.position) < 20f) && (num9 < 10));

                                agent.Teleport(vector2, false, true);
                                agent.agentCamera.fastLerpTime = 1f;
                                item.database.SubtractFromItemCount(item, 1);
                                agent.SpawnParticleEffect("Spawn", agent.tr.position, false);
                                gc.audioHandler.Play(agent, "Spawn");
                                UseItemAnim(item, agent);
                                break;
                            }
                        // Like the Boombox, this drops one unit into the world instead of using it
                        // up.
                        case 52:
                            {
                                Item item3 = agent.inventory.DropItemAmount(item, 1, true);
                                break;
                            }
                        case 53:
                            break;
                        // Moves the helper transform 1.28 units along its local x axis and reads
                        // its world position as the destination. If anything overlaps that point
                        // or its tile has a nonzero wallMaterial, the method returns with nothing
                        // consumed and no feedback.
                        case 54:
                            {
                                agent.agentHelperTr.localPosition = new Vector3(1.28f, 0f, 0f);
                                Vector3  position = agent.agentHelperTr.position;
                                TileData tileData2 = gc.tileInfo.GetTileData(agent.agentHelperTr.position);
                                if (gc.tileInfo.IsOverlapping(position, "Anything") || tileData2.wallMaterial != 0)
                                {
                                    return;
                                }
                                agent.SpawnParticleEffect("Spawn", agent.tr.position);
                                // Keeps the agent's own z so that only its x and y change, then
                                // zeroes the rigidbody velocity so no motion carries over after
                                // the jump.
                                agent.Teleport(new Vector3(position.x, position.y, agent.tr.position.z), false, true);
                                agent.rb.velocity = Vector2.zero;
                                item.database.SubtractFromItemCount(item, 1);
                                agent.SpawnParticleEffect("Spawn", agent.tr.position, false);
                                gc.audioHandler.Play(agent, "Spawn");
                                UseItemAnim(item, agent);
                                if (gc.levelType == "Tutorial")
                                {
                                    gc.tutorial.OutOfWallBypassers();
                                    break;
                                }
                                break;
                            }
                        // Ends the level for every active player. Gameplay buttons are locked, and
                        // each player vanishes with a spawn effect and is flagged fakeDead: one
                        // player normally, two in co-op, four in four-player mode. One unit is
                        // consumed and NextLevelDelayed is started on loadLevel.
                        case 55:
                            {
                                Agent playerAgent = gc.playerAgent;
                                Agent playerAgent2 = gc.playerAgent2;
                                Agent playerAgent3 = gc.playerAgent3;
                                Agent playerAgent4 = gc.playerAgent4;
                                gc.playerControl.SetCantPressGameplayButtons("All", 1, 0);
                                gc.spawnerMain.SpawnParticleEffect("Spawn", playerAgent.tr.position, 0f);
                                gc.audioHandler.Play(agent, "Spawn");
                                playerAgent.statusEffects.Disappear();
                                playerAgent.fakeDead = true;
                                if (gc.coopMode || gc.fourPlayerMode)
                                {
                                    gc.spawnerMain.SpawnParticleEffect("Spawn", playerAgent2.tr.position, 0f);
                                    gc.audioHandler.Play(agent, "Spawn");
                                    playerAgent2.statusEffects.Disappear();
                                    playerAgent2.fakeDead = true;
                                    if (gc.fourPlayerMode)
                                    {
                                        gc.spawnerMain.SpawnParticleEffect("Spawn", playerAgent3.tr.position, 0f);
                                        gc.audioHandler.Play(agent, "Spawn");
                                        playerAgent3.statusEffects.Disappear();
                                        playerAgent3.fakeDead = true;
                                        gc.spawnerMain.SpawnParticleEffect("Spawn", playerAgent4.tr.position, 0f);
                                        gc.audioHandler.Play(agent, "Spawn");
                                        playerAgent4.statusEffects.Disappear();
                                        playerAgent4.fakeDead = true;
                                    }
                                }
                                item.database.SubtractFromItemCount(item, 1);
                                UseItemAnim(item, agent);
                                gc.loadLevel.StartCoroutine(gc.loadLevel.NextLevelDelayed());
                                break;
                            }
                        // Same as Beer: the heal, the consumption and the drink counter that leads
                        // to the Bartender unlock.
                        case 56:
                            if (agent.statusEffects.hasTrait("BloodRestoresHealth"))
                            {
                                agent.SayDialogue("OnlyBloodGivesHealth");
                            }
                            else if (agent.health == agent.healthMax)
                            {
                                agent.SayDialogue("HealthFullCantUseItem");
                                return;
                            }
                            else
                            {
                                agent.statusEffects.ChangeHealth((float)DetermineHealthChange(item, agent));
                                item.database.SubtractFromItemCount(item, 1);
                                gc.audioHandler.Play(agent, "UseDrink");
                                UseItemAnim(item, agent);
                                int[] list2;
                                (list2 = gc.sessionData.drankAlcoholicBeverages)[agent.isPlayer] = list2[agent.isPlayer] + 1;
                                if (agent.localPlayer && gc.sessionData.drankAlcoholicBeverages[agent.isPlayer] >= gc.unlocks.bartenderUnlockAmount)
                                {
                                    gc.unlocks.DoUnlock("Bartender", "Agent");
                                }
                            }
                            break;
                    }
                }
            }
            // A copBotAccosting value other than -1 holds the agentID of the agent whose security
            // beams are stopping the user. Each agent with that ID is told the item was used
            // through DroppedItem. Any case that ends with break or has no table entry reaches
            // this notice.
            if (agent.copBotAccosting != -1)
            {
                for (int k = 0; k < gc.agentList.Count; k++)
                {
                    if (gc.agentList[k].agentID == agent.copBotAccosting)
                    {
                        gc.agentList[k].agentSecurityBeams.DroppedItem(item, agent);
                    }
                }
                return;
            }
        }
    }

    /// <summary>
    /// Scales the item's healthChange and truncates the result to an int. A BananaLover doubles a
    /// Banana's amount, a Food item gains 20% while a MiniFridge is carried, and the LowHealth
    /// challenge halves Health, Food and Alcohol items. For example, 15 with a fridge becomes 18,
    /// then 9 under LowHealth; 7 with a fridge gives 8.4, which truncates to 8.
    /// </summary>
    public int DetermineHealthChange(InvItem item, Agent agent)
    {
        MyStart();
        float num = (float)item.healthChange;
        string invItemName = item.invItemName;
        if (invItemName != null && invItemName == "Banana" && agent.statusEffects.hasTrait("BananaLover"))
        {
            num *= 2f;
        }
        if (item.Categories.Contains("Food") && agent.inventory.HasItem("MiniFridge"))
        {
            num *= 1.2f;
        }
        // The halving comes after the other multipliers, so a BananaLover banana of 10 in Food
        // with a fridge gives 20, then 24, then 12.
        if (gc.challenges.Contains("LowHealth"))
        {
            if (item.Categories.Contains("Health") || item.Categories.Contains("Food") || item.Categories.Contains("Alcohol"))
            {
                num /= 2f;
            }
        }
        // The cast truncates toward zero, so fractions from the 1.2 and 0.5 factors are lost,
        // never rounded up.
        int num2 = (int)num;
        return num2;
    }

    /// <summary>
    /// Plays the "UseItem" UI flash over the item's slot, and only for a local player. A slotNum of
    /// -1 means the item sits in no slot, so nothing is shown. Keyboard users always get the flash
    /// on the slot.
    /// </summary>
    public void UseItemAnim(InvItem item, Agent agent)
    {
        if (agent.localPlayer)
        {
            MyStart();
            if (item.slotNum != -1)
            {
                InvSlot invSlot = agent.mainGUI.invInterface.Slots[item.slotNum];
                if (agent.controllerType == "Keyboard")
                {
                    gc.spawnerMain.SpawnUIAnim("UseItem", invSlot.tr.position, invSlot.itemImage.sprite, agent.mainGUI);
                }
                else
                {
                    // With a controller, the slot itself flashes only while the inventory is open.
                    if (agent.mainGUI.openedInventory)
                    {
                        gc.spawnerMain.SpawnUIAnim("UseItem", invSlot.tr.position, invSlot.itemImage.sprite, agent.mainGUI);
                    }
                    // With the inventory closed, slots numbered 20 and up flash on the slot five
                    // positions further on; slot 21, for example, flashes Slots[26]. Lower slots
                    // show nothing while the inventory is closed.
                    if (item.slotNum >= 20 && (agent.controllerType == "Keyboard" || !agent.mainGUI.openedInventory))
                    {
                        InvSlot invSlot2 = agent.mainGUI.invInterface.Slots[item.slotNum + 5];
                        gc.spawnerMain.SpawnUIAnim("UseItem", invSlot2.tr.position, invSlot2.itemImage.sprite, agent.mainGUI);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns on every status effect in the item's contents and adds each positive stat modifier to
    /// the agent's current modifier. Zero and negative modifiers are ignored. UnequipArmor
    /// subtracts the same positive values, so equipping and then unequipping restores the stat; for
    /// example, speedStatMod 1 with speedMod 2 goes to 3 and back to 1.
    /// </summary>
    public void EquipArmor(InvItem item, Agent agent)
    {
        MyStart();
        string invItemName = item.invItemName;
        if (invItemName != null && invItemName == "BalletShoes")
        {
        }
        foreach (string name in item.contents)
        {
            agent.statusEffects.AddStatusEffect(name, false);
        }
        if (item.speedMod > 0)
        {
            agent.SetSpeed(agent.speedStatMod + item.speedMod);
        }
        if (item.enduranceMod > 0)
        {
            agent.SetEndurance(agent.enduranceStatMod + item.enduranceMod);
        }
        if (item.accuracyMod > 0)
        {
            agent.SetAccuracy(agent.accuracyStatMod + item.accuracyMod);
        }
        if (item.strengthMod > 0)
        {
            agent.SetStrength(agent.strengthStatMod + item.strengthMod);
        }
    }

    /// <summary>
    /// Taking off a SlaveHelmet that has owners, unless the agent wasPossessing, destroys the
    /// helmet and its tied remote. The explosion is blamed on the first owner unless
    /// destroySlaveHelmetNoCauser is set. A living wearer takes 200 damage along with the
    /// explosion, while a dead one gets an explosion whose fourth argument is false. Owners are
    /// then cleared and synced.
    /// </summary>
    public void UnequipArmor(InvItem item, Agent agent)
    {
        MyStart();
        string invItemName = item.invItemName;
        if (invItemName != null && invItemName == "SlaveHelmet")
        {
            if (agent.slaveOwners.Count > 0 && !agent.wasPossessing)
            {
                agent.DestroySlaveHelmetRemote(item.tiedToItemCode);
                agent.inventory.DestroyItem(item);
                Agent causer = null;
                if (!agent.destroySlaveHelmetNoCauser)
                {
                    causer = agent.slaveOwners[0];
                }
                if (!agent.dead)
                {
                    agent.statusEffects.ChangeHealth(-200f);
                    gc.spawnerMain.SpawnExplosion(causer, agent.tr.position, "Normal", true, -1, false, true);
                }
                else
                {
                    gc.spawnerMain.SpawnExplosion(causer, agent.tr.position, "Normal", false, -1, false, true);
                }
                // A local player's inventory screen is hidden after the helmet is lost.
                if (agent.isPlayer > 0 && agent.localPlayer)
                {
                    agent.mainGUI.HideInventory();
                }
                agent.slaveOwners.Clear();
                gc.playerAgent.objectMult.ChangeSlaveOwners(agent);
            }
        }
        if (agent != null)
        {
            // A content effect is kept when the other armor slot also lists it. If body armor and
            // headgear both grant the same effect, removing one of them leaves it active;
            // otherwise the effect is removed.
            foreach (string name in item.contents)
            {
                bool flag = true;
                if (item.isArmor && agent.inventory.equippedArmorHead != null && agent.inventory.equippedArmorHead.contents.Contains(name))
                {
                    flag = false;
                }
                if (item.isArmorHead && agent.inventory.equippedArmor != null && agent.inventory.equippedArmor.contents.Contains(name))
                {
                    flag = false;
                }
                if (flag)
                {
                    agent.statusEffects.RemoveStatusEffect(name, false);
                }
            }
            // Reverses the additions made by EquipArmor, using the same positive-only tests.
            if (item.speedMod > 0)
            {
                agent.SetSpeed(agent.speedStatMod - item.speedMod);
            }
            if (item.enduranceMod > 0)
            {
                agent.SetEndurance(agent.enduranceStatMod - item.enduranceMod);
            }
            if (item.accuracyMod > 0)
            {
                agent.SetAccuracy(agent.accuracyStatMod - item.accuracyMod);
            }
            if (item.strengthMod > 0)
            {
                agent.SetStrength(agent.strengthStatMod - item.strengthMod);
            }
        }
    }

    /// <summary>
    /// Reports whether item can act on otherObject, returning true for a valid pair. State changes
    /// only when combineType is "Combine", so a call with another combineType can test the pair
    /// without side effects. Item names are tested in turn; the first matching branch that
    /// qualifies returns true, and anything else falls through to false.
    /// </summary>
    public bool TargetObject(InvItem item, Agent agent, PlayfieldObject otherObject, string combineType)
    {
        MyStart();
        // Marks agent targets open to hacking: a living agent that has slave owners, or a hackable
        // killer robot or cop bot.
        bool flag = false;
        if (otherObject.playfieldObjectType == "Agent")
        {
            if (otherObject.playfieldObjectAgent.slaveOwners.Count > 0 || ((otherObject.playfieldObjectAgent.killerRobot || otherObject.playfieldObjectAgent.copBot) && otherObject.hackable))
            {
                if (!otherObject.playfieldObjectAgent.dead)
                {
                    flag = true;
                }
            }
        }
        // The Laptop needs a hackable, functional real object or a marked agent, with nobody
        // interacting with it and no fire on it. A marked agent goes through LaptopHack on its
        // agentInteractions, and an object is cast to ObjectReal and hacked directly.
        if (item.invItemName == "Laptop")
        {
            if ((otherObject.hackable && otherObject.functional && otherObject.isObjectReal) || flag)
            {
                if (otherObject.interactingAgent == null && otherObject.fire == null && !otherObject.someoneInteracting && otherObject.interactingAgent == null)
                {
                    if (combineType == "Combine")
                    {
                        if (flag)
                        {
                            item.invInterface.HideTarget();
                            otherObject.InteractFar(agent);
                            otherObject.playfieldObjectAgent.agentInteractions.LaptopHack(otherObject.playfieldObjectAgent, agent);
                            // A hacked cop bot is set to follow the user and starts the
                            // StopFollowing coroutine with "Hack". It also shows a Search
                            // indicator unless its top goal is Battle or Flee, and says
                            // GettingHacked.
                            if (otherObject.playfieldObjectAgent.copBot)
                            {
                                Agent agent2 = otherObject.playfieldObjectAgent;
                                agent2.job = "Follow";
                                agent2.jobCode = jobType.Follow;
                                agent2.SetFollowing(agent);
                                agent2.relationships.StartCoroutine(agent2.relationships.StopFollowing("Hack"));
                                if (agent2.brain.Goals[0].goalCode != goalType.Battle && agent2.brain.Goals[0].goalCode != goalType.Flee)
                                {
                                    gc.spawnerMain.SpawnStateIndicator(agent2, "Search");
                                }
                                agent2.SayDialogue("GettingHacked");
                            }
                        }
                        else
                        {
                            item.invInterface.HideTarget();
                            otherObject.InteractFar(agent);
                            ObjectReal objectReal = (ObjectReal)otherObject;
                            objectReal.LaptopHack(agent);
                        }
                    }
                    return true;
                }
            }
        }
        // Same rules as the Laptop except that burning objects are allowed and functional is
        // required even for agent targets. On success the tool is stored in interactingUsingItem.
        if (item.invItemName == "HackingTool")
        {
            if ((otherObject.hackable && otherObject.functional && otherObject.isObjectReal) || flag)
            {
                if (otherObject.functional)
                {
                    if (otherObject.interactingAgent == null && !otherObject.someoneInteracting)
                    {
                        if (combineType == "Combine")
                        {
                            if (flag)
                            {
                                item.invInterface.HideTarget();
                                otherObject.InteractFar(agent);
                                otherObject.playfieldObjectAgent.agentInteractions.HackingToolHack(otherObject.playfieldObjectAgent, agent);
                                agent.interactingUsingItem = item;
                                if (otherObject.playfieldObjectAgent.copBot)
                                {
                                    Agent agent2 = otherObject.playfieldObjectAgent;
                                    agent2.job = "Follow";
                                    agent2.jobCode = jobType.Follow;
                                    agent2.SetFollowing(agent);
                                    agent2.relationships.StartCoroutine(agent2.relationships.StopFollowing("Hack"));
                                    if (agent2.brain.Goals[0].goalCode != goalType.Battle && agent2.brain.Goals[0].goalCode != goalType.Flee)
                                    {
                                        gc.spawnerMain.SpawnStateIndicator(agent2, "Search");
                                    }
                                    agent2.SayDialogue("GettingHacked");
                                }
                            }
                            else
                            {
                                item.invInterface.HideTarget();
                                otherObject.InteractFar(agent);
                                ObjectReal objectReal = (ObjectReal)otherObject;
                                objectReal.HackingToolHack(agent);
                                agent.interactingUsingItem = item;
                            }
                        }
                        return true;
                    }
                }
            }
        }
        // Works only on hackable, functional real objects. It shows the object's name above the
        // user and operates the object's switch link for the user. The remote is not consumed.
        if (item.invItemName == "RemoteControl")
        {
            if (otherObject.hackable && otherObject.functional && otherObject.isObjectReal)
            {
                if (combineType == "Combine")
                {
                    Debug.Log("Hacked!");
                    item.invInterface.HideTarget();
                    agent.worldSpaceGUI.ShowObjectNameDisplay();
                    // Both the name display and the switch cast the target to ObjectReal, so the
                    // test above only lets real objects through.
                    agent.worldSpaceGUI.objectNameDisplayText.text = (otherObject).GetComponent<ObjectReal>().objectRealRealName;
                    (otherObject).GetComponent<ObjectReal>().SwitchLinkOperate(null, null, agent);
                }
                return true;
            }
        }
        // Consumes one unit to sway a living non-player agent that is not the user, not invisible,
        // not protected by preventsMindControl and not already Friendly or Aligned toward the
        // user.
        if (item.invItemName == "Hypnotizer")
        {
            if (otherObject.playfieldObjectType == "Agent")
            {
                if (!otherObject.someoneInteracting)
                {
                    Agent agent2 = (Agent)otherObject;
                    if (agent != agent2 && !agent2.dead)
                    {
                        // Reads the target's relationship entry for the user by UID before
                        // checking its type.
                        Relationship relationship = agent2.relationships.RelDic[agent.UID];
                        if (agent2.isPlayer == 0 && relationship.relType != "Friendly" && relationship.relType != "Aligned" && !agent2.preventsMindControl && !agent2.invisible)
                        {
                            if (combineType == "Combine")
                            {
                                item.invInterface.HideTarget();
                                item.database.SubtractFromItemCount(item, 1);
                                agent2.agentInteractions.UseHypnotizer(agent2, agent);
                            }
                            return true;
                        }
                    }
                }
            }
        }
        // Same as the Hypnotizer except that Friendly targets are also accepted; only Aligned ones
        // are refused.
        if (item.invItemName == "Hypnotizer2")
        {
            if (otherObject.playfieldObjectType == "Agent")
            {
                if (!otherObject.someoneInteracting)
                {
                    Agent agent2 = (Agent)otherObject;
                    if (agent != agent2 && !agent2.dead)
                    {
                        Relationship relationship = agent2.relationships.RelDic[agent.UID];
                        if (agent2.isPlayer == 0 && relationship.relType != "Aligned" && !agent2.preventsMindControl && !agent2.invisible)
                        {
                            if (combineType == "Combine")
                            {
                                item.invInterface.HideTarget();
                                item.database.SubtractFromItemCount(item, 1);
                                agent2.agentInteractions.UseHypnotizer2(agent2, agent);
                            }
                            return true;
                        }
                    }
                }
            }
        }
        // Accepts any living, visible non-player agent not protected by preventsMindControl,
        // whatever its relationship to the user, and consumes one unit.
        if (item.invItemName == "Haterator")
        {
            if (otherObject.playfieldObjectType == "Agent")
            {
                if (!otherObject.someoneInteracting)
                {
                    Agent agent2 = (Agent)otherObject;
                    if (agent2.isPlayer == 0 && !agent2.preventsMindControl && !agent2.invisible && !agent2.dead)
                    {
                        if (combineType == "Combine")
                        {
                            item.invInterface.HideTarget();
                            item.database.SubtractFromItemCount(item, 1);
                            agent2.agentInteractions.UseHaterator(agent2, agent);
                        }
                        return true;
                    }
                }
            }
        }
        // Needs a living, visible non-player agent, other than the user, whose equipped weapon
        // fires projectiles.
        if (item.invItemName == "AmmoStealer")
        {
            if (otherObject.playfieldObjectType == "Agent")
            {
                if (!otherObject.someoneInteracting)
                {
                    Agent agent2 = (Agent)otherObject;
                    if (agent2.inventory.equippedWeapon.itemType == "WeaponProjectile" && !agent2.invisible && !agent2.dead && agent2 != agent && agent2.isPlayer == 0)
                    {
                        if (combineType == "Combine")
                        {
                            agent2.agentInteractions.UseAmmoStealer(agent2, agent);
                            InvItem invItem = agent2.inventory.equippedWeapon;
                            // The target's ammo fraction decides the refill. The target's clip is
                            // then emptied.
                            float num = (float)invItem.invItemCount / (float)invItem.maxAmmo;
                            agent2.inventory.SubtractFromItemCount(invItem, invItem.invItemCount);
                            foreach (InvItem invItem2 in agent.agentInvDatabase.InvItemList)
                            {
                                if (invItem2.itemType == "WeaponProjectile" && !invItem2.noRefills && !invItem2.Categories.Contains("NotRealWeapons"))
                                {
                                    // Each of the user's refillable, real projectile weapons gains
                                    // a quarter of that fraction of its own maxAmmo, capped at
                                    // maxAmmo. For example, a target at 30/60 gives 0.5, and a
                                    // user weapon with maxAmmo 40 gains 40 × 0.125 = 5.
                                    int num2 = (int)((float)invItem2.maxAmmo * (num / 4f));
                                    gc.mainGUI.invInterface.DirtySlots();
                                    invItem2.invItemCount += num2;
                                    if (invItem2.invItemCount > invItem2.maxAmmo)
                                    {
                                        invItem2.invItemCount = invItem2.maxAmmo;
                                    }
                                }
                            }
                            gc.audioHandler.Play(otherObject, "Hack");
                            agent2.SpawnParticleEffect("Spawn", otherObject.tr.position);
                            item.invInterface.HideTarget();
                            item.database.SubtractFromItemCount(item, 1);
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Reports whether item and otherItem can be combined, and performs the combination only when
    /// combineType is "Combine". Rules are tried in order; the first pairing that matches returns
    /// true. The two identify-wand rules can still return false, and anything unmatched also
    /// returns false. Several rules take the modifier by name through FindItem for controller users
    /// but use the passed item for keyboard users.
    /// </summary>
    public bool CombineItems(InvItem item, Agent agent, InvItem otherItem, int slotNum, string combineType)
    {
        MyStart();
        // Stacking: two stackable items with the same name combine, but syringes stack only when
        // their first contents match. Combining just puts the dragged item back, and controller
        // users also hear BeginCombine.
        if (item.invItemName == otherItem.invItemName && item.stackable)
        {
            if (item.invItemName == "Syringe" && item.contents[0] != otherItem.contents[0])
            {
                return false;
            }
            if (combineType == "Combine")
            {
                if (agent.controllerType != "Keyboard")
                {
                    gc.audioHandler.Play(agent, "BeginCombine");
                }
                otherItem.agent.mainGUI.invInterface.PutDraggedItemBack();
            }
            return true;
        }
        else if (item.invItemName == "Silencer" && otherItem.itemType == "WeaponProjectile" && !otherItem.contents.Contains("Silencer") && item.invItemName != "TranquilizerGun" && otherItem.invItemName != "TranquilizerGun" && item.invItemName != "WaterPistol" && otherItem.invItemName != "WaterPistol" && otherItem.invItemName != "OilContainer" && otherItem.invItemName != "Flamethrower" && otherItem.invItemName != "GhostGibber" && otherItem.invItemName != "LeafBlower" && otherItem.invItemName != "FireExtinguisher" && otherItem.invItemName != "ResearchGun")
        {
            if (combineType == "Combine")
            {
                otherItem.contents.Add("Silencer");
                if (agent.controllerType != "Keyboard")
                {
                    agent.agentInvDatabase.SubtractFromItemCount(agent.agentInvDatabase.FindItem("Silencer"), 1);
                }
                else
                {
                    agent.agentInvDatabase.SubtractFromItemCount(item, 1);
                }
                agent.mainGUI.invInterface.HideDraggedItem();
                agent.mainGUI.invInterface.HideTarget();
                gc.audioHandler.Play(agent, "CombineItem");
            }
            return true;
        }
        else if (item.invItemName == "WaterPistol" && (otherItem.invItemName == "Syringe" || (otherItem.itemType == "Consumable" && otherItem.Categories.Contains("Drugs"))))
        {
            if (combineType == "Combine")
            {
                item.contents.Clear();
                InvItem invItem = item;
                if (agent.controllerType != "Keyboard")
                {
                    invItem = agent.inventory.FindItem("WaterPistol");
                }
                if (otherItem.invItemName == "Syringe" || otherItem.invItemName == "Cocktail")
                {
                    invItem.contents.Add(otherItem.contents[0]);
                    invItem.identifiedContents = false;
                }
                else if (otherItem.itemType == "Consumable" && otherItem.Categories.Contains("Drugs"))
                {
                    invItem.contents.Add(otherItem.statusEffect);
                    invItem.identifiedContents = true;
                }
                invItem.itemType = "WeaponProjectile";
                invItem.isWeapon = true;
                invItem.invItemCount = 5;
                // Armor, headgear and non-thrown weapons use their count for durability or ammo,
                // so the whole item is destroyed; other items lose one unit.
                if (otherItem.isArmor || otherItem.isArmorHead || (otherItem.isWeapon && otherItem.itemType != "WeaponThrown"))
                {
                    agent.agentInvDatabase.DestroyItem(otherItem);
                }
                else
                {
                    agent.agentInvDatabase.SubtractFromItemCount(otherItem, 1);
                }
                agent.mainGUI.invInterface.HideDraggedItem();
                agent.mainGUI.invInterface.HideTarget();
                gc.audioHandler.Play(agent, "CombineItem");
            }
            return true;
        }
        else if (item.invItemName == "IdentifyWand" && otherItem.invItemName == "Syringe" && !agent.statusEffects.hasTrait("IdentifyScience"))
        {
            bool   flag = true;
            InvItem   invItem2;
            InvItem invItem3;
            if (item.invItemName == "IdentifyWand")
            {
                invItem2 = item;
                invItem3 = otherItem;
            }
            else
            {
                invItem2 = otherItem;
                invItem3 = item;
            }
            if (gc.syringesIdentified.Contains(invItem3.contents[0]))
            {
                flag = false;
            }
            if (flag)
            {
                if (combineType == "Combine")
                {
                    agent.statusEffects.IdentifySyringe(invItem3.contents[0]);
                    if (agent.controllerType != "Keyboard")
                    {
                        agent.agentInvDatabase.SubtractFromItemCount(agent.agentInvDatabase.FindItem("IdentifyWand"), 1);
                    }
                    else
                    {
                        agent.inventory.SubtractFromItemCount(invItem2, 1);
                    }
                    agent.mainGUI.invInterface.HideDraggedItem();
                    agent.mainGUI.invInterface.HideTarget();
                    gc.audioHandler.Play(agent, "CombineItem");
                }
                return true;
            }
        }
        else if (item.invItemName == "IdentifyWand" && otherItem.invItemName == "Cocktail")
        {
            InvItem invItem4;
            InvItem invItem5;
            if (item.invItemName == "IdentifyWand")
            {
                invItem4 = item;
                invItem5 = otherItem;
            }
            else
            {
                invItem4 = otherItem;
                invItem5 = item;
            }
            if (invItem5.identifiedContents == false)
            {
                if (combineType == "Combine")
                {
                    invItem5.identifiedContents = true;
                    if (agent.controllerType != "Keyboard")
                    {
                        agent.agentInvDatabase.SubtractFromItemCount(agent.agentInvDatabase.FindItem("IdentifyWand"), 1);
                    }
                    else
                    {
                        agent.inventory.SubtractFromItemCount(invItem4, 1);
                    }
                    agent.mainGUI.invInterface.HideDraggedItem();
                    agent.mainGUI.invInterface.HideTarget();
                    gc.audioHandler.Play(agent, "CombineItem");
                }
                return true;
            }
        }
        else if (item.invItemName == "AccuracyMod" && otherItem.itemType == "WeaponProjectile" && !otherItem.contents.Contains("AccuracyMod") && item.invItemName != "WaterPistol" && otherItem.invItemName != "WaterPistol" && otherItem.invItemName != "OilContainer")
        {
            if (combineType == "Combine")
            {
                if (item.isWeapon)
                {
                    item.contents.Add("AccuracyMod");
                    agent.inventory.ReplaceItem(agent.mainGUI.invInterface.draggedInvItem, slotNum);
                    agent.mainGUI.invInterface.HideDraggedItem();
                }
                else if (otherItem.isWeapon)
                {
                    otherItem.contents.Add("AccuracyMod");
                    if (agent.controllerType != "Keyboard")
                    {
                        agent.agentInvDatabase.SubtractFromItemCount(agent.agentInvDatabase.FindItem("AccuracyMod"), 1);
                    }
                    else
                    {
                        agent.inventory.SubtractFromItemCount(item, 1);
                    }
                    agent.mainGUI.invInterface.HideDraggedItem();
                    agent.mainGUI.invInterface.HideTarget();
                    gc.audioHandler.Play(agent, "CombineItem");
                }
                if (gc.levelType == "Tutorial")
                {
                    gc.tutorial.CombineItems();
                }
            }
            return true;
        }
        else if (item.invItemName == "DrinkMixer" && (otherItem.invItemName == "Syringe" || (otherItem.itemType == "Consumable" && otherItem.Categories.Contains("Drugs"))))
        {
            if (combineType == "Combine")
            {
                if (otherItem.invItemName == "Cocktail")
                {
                    gc.audioHandler.Play(agent, "CantDo");
                }
                else
                {
                    if (agent.agentInvDatabase.equippedWeapon == otherItem)
                    {
                        agent.agentInvDatabase.UnequipWeapon();
                    }
                    else if (agent.agentInvDatabase.equippedArmor == otherItem)
                    {
                        agent.agentInvDatabase.UnequipArmor();
                    }
                    else if (agent.agentInvDatabase.equippedArmorHead == otherItem)
                    {
                        agent.agentInvDatabase.UnequipArmorHead();
                    }
                    if (otherItem.isArmor || otherItem.isArmorHead || (otherItem.isWeapon && otherItem.itemType != "WeaponThrown"))
                    {
                        agent.agentInvDatabase.DestroyItem(otherItem);
                    }
                    else
                    {
                        agent.agentInvDatabase.SubtractFromItemCount(otherItem, 1);
                    }
                    InvItem invItem = new InvItem();
                    invItem.invItemName = "Cocktail";
                    invItem.invItemCount = 1;
                    // After SetupDetails, contents are cleared again before the ingredient is
                    // added, so the new cocktail holds exactly one effect.
                    invItem.contents.Clear();
                    invItem.SetupDetails(false);
                    if (otherItem.invItemName == "Syringe")
                    {
                        invItem.contents.Clear();
                        invItem.contents.Add(otherItem.contents[0]);
                        // A syringe's contents count as known when the syringe type is in
                        // syringesIdentified, when the user has IdentifyScience, or when that
                        // syringe was itself identified.
                        if (gc.syringesIdentified.Contains(otherItem.contents[0]) || agent.statusEffects.hasTrait("IdentifyScience") || otherItem.identifiedContents == true)
                        {
                            invItem.identifiedContents = true;
                        }
                    }
                    else if (otherItem.itemType == "Consumable" && otherItem.Categories.Contains("Drugs"))
                    {
                        invItem.contents.Clear();
                        invItem.contents.Add(otherItem.statusEffect);
                        invItem.identifiedContents = true;
                    }
                    agent.inventory.AddItemOrDrop(invItem);
                    gc.audioHandler.Play(agent, "CombineItem");
                }
            }
            return true;
        }
        else if (item.invItemName == "FoodProcessor" && !otherItem.Categories.Contains("Food") && !otherItem.questItem && otherItem.invItemName != "Money" && otherItem.invItemName != "BananaPeel" && item != otherItem && !otherItem.CantDrop(agent) && otherItem.itemValue != 0)
        {
            if (combineType == "Combine")
            {
                InvItem invItem3;
                if (item.invItemName == "FoodProcessor")
                {
                    invItem3 = otherItem;
                }
                else
                {
                    invItem3 = item;
                }
                if (agent.agentInvDatabase.equippedWeapon == invItem3)
                {
                    agent.agentInvDatabase.UnequipWeapon();
                }
                else if (agent.agentInvDatabase.equippedArmor == invItem3)
                {
                    agent.agentInvDatabase.UnequipArmor();
                }
                else if (agent.agentInvDatabase.equippedArmorHead == invItem3)
                {
                    agent.agentInvDatabase.UnequipArmorHead();
                }
                if (invItem3.isArmor || invItem3.isArmorHead || (invItem3.isWeapon && invItem3.itemType != "WeaponThrown"))
                {
                    agent.agentInvDatabase.DestroyItem(invItem3);
                }
                else
                {
                    agent.agentInvDatabase.SubtractFromItemCount(invItem3, 1);
                }
                InvItem invItem = new InvItem();
                invItem.invItemName = "Fud";
                invItem.invItemCount = 1;
                invItem.contents.Clear();
                invItem.SetupDetails(false);
                if (otherItem.invItemName == "FoodProcessor")
                {
                    agent.inventory.AddItemOrDrop(invItem);
                    agent.mainGUI.invInterface.HideDraggedItem();
                }
                else
                {
                    agent.inventory.AddItemOrDrop(invItem);
                }
                gc.audioHandler.Play(agent, "CombineItem");
            }
            return true;
        }
        else if (item.invItemName == "AmmoProcessor" && item.itemType != "WeaponProjectile" && !otherItem.questItem && otherItem.invItemName != "Money" && item != otherItem && !otherItem.CantDrop(agent) && otherItem.itemValue != 0)
        {
            if (combineType == "Combine")
            {
                bool flag = false;
                foreach (InvItem invItem in agent.agentInvDatabase.InvItemList)
                {
                    if (invItem.itemType == "WeaponProjectile" && !invItem.noRefills && !invItem.Categories.Contains("NotRealWeapons"))
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag)
                {
                    InvItem invItem6;
                    if (item.invItemName == "AmmoProcessor")
                    {
                        invItem6 = otherItem;
                    }
                    else
                    {
                        invItem6 = item;
                    }
                    if (agent.agentInvDatabase.equippedWeapon == invItem6)
                    {
                        agent.agentInvDatabase.UnequipWeapon();
                    }
                    else if (agent.agentInvDatabase.equippedArmor == invItem6)
                    {
                        agent.agentInvDatabase.UnequipArmor();
                    }
                    else if (agent.agentInvDatabase.equippedArmorHead == invItem6)
                    {
                        agent.agentInvDatabase.UnequipArmorHead();
                    }
                    if (invItem6.isArmor || invItem6.isArmorHead || (invItem6.isWeapon && invItem6.itemType != "WeaponThrown"))
                    {
                        agent.agentInvDatabase.DestroyItem(invItem6);
                    }
                    else
                    {
                        agent.agentInvDatabase.SubtractFromItemCount(invItem6, 1);
                    }
                    // The item's value over 150, clamped to 0..1, sets the share of maxAmmo added.
                    // For example, value 60 gives 0.4, so maxAmmo 30 gains 12; value 300 fills
                    // completely. Value 2 gives 0.4 of a round, which truncates to 0 and is raised
                    // to the minimum of 1.
                    float num = Mathf.Clamp01((float)invItem6.itemValue / 150f);
                    int num2 = 0;
                    foreach (InvItem invItem in agent.agentInvDatabase.InvItemList)
                    {
                        if (invItem.itemType == "WeaponProjectile" && !invItem.noRefills && !invItem.Categories.Contains("NotRealWeapons"))
                        {
                            int num3 = Mathf.Clamp((int)((float)invItem.maxAmmo * num), 1, 1000);
                            gc.mainGUI.invInterface.DirtySlots();
                            invItem.invItemCount += num3;
                            if (invItem.invItemCount > invItem.maxAmmo)
                            {
                                invItem.invItemCount = invItem.maxAmmo;
                            }
                            // num2 counts every entry, matched or not, so it stays the index of
                            // the current weapon in InvItemList for EquipItemAnim.
                            agent.agentInvDatabase.StartCoroutine(agent.agentInvDatabase.EquipItemAnim(agent.agentInvDatabase.InvItemList[num2]));
                        }
                        num2++;
                    }
                    if (otherItem.invItemName == "AmmoProcessor")
                    {
                        agent.mainGUI.invInterface.HideDraggedItem();
                    }
                    gc.audioHandler.Play(agent, "CombineItem");
                }
                else
                {
                    agent.SayDialogue("CantUseAmmoProcessor");
                    gc.audioHandler.Play(agent, "CantDo");
                    agent.mainGUI.invInterface.HideDraggedItem();
                    agent.mainGUI.invInterface.HideTarget();
                }
            }
            return true;
        }
        else if (item.invItemName == "PortableSellOMatic" && !otherItem.questItem && otherItem.invItemName != "Money" && otherItem.itemValue != 0 && item != otherItem && !otherItem.CantDrop(agent))
        {
            if (combineType == "Combine")
            {
                if (agent.agentInvDatabase.equippedWeapon == otherItem)
                {
                    agent.agentInvDatabase.UnequipWeapon();
                }
                else if (agent.agentInvDatabase.equippedArmor == otherItem)
                {
                    agent.agentInvDatabase.UnequipArmor();
                }
                else if (agent.agentInvDatabase.equippedArmorHead == otherItem)
                {
                    agent.agentInvDatabase.UnequipArmorHead();
                }
                // Selling the item named in the user's bigQuestTarget1 adds big-quest points,
                // directly on the server or through a command sent from a client.
                if (otherItem.invItemName == agent.objectMultExtraVars.bigQuestTarget1)
                {
                    if (gc.serverPlayer)
                    {
                        gc.quests.AddBigQuestPoints(agent, otherItem, "SellItem");
                    }
                    else
                    {
                        gc.playerAgent.objectMult.CallCmdAddBigQuestPoints("SellItem");
                    }
                }
                if (otherItem.isArmor || otherItem.isArmorHead || (otherItem.isWeapon && otherItem.itemType != "WeaponThrown"))
                {
                    agent.agentInvDatabase.DestroyItem(otherItem);
                }
                else
                {
                    agent.agentInvDatabase.SubtractFromItemCount(otherItem, 1);
                }
                InvItem invItem3 = new InvItem();
                invItem3.invItemName = "Money";
                invItem3.invItemCount = agent.determineMoneyCostSelling(otherItem, otherItem.itemValue, "PortableSellOMatic");
                invItem3.ItemSetup(true);
                agent.inventory.AddItemOrDrop(invItem3);
                gc.audioHandler.Play(agent, "SellItem");
            }
            return true;
        }
        else if (item.invItemName == "ArmorDurabilityDoubler" && (otherItem.isArmor || otherItem.isArmorHead))
        {
            if (combineType == "Combine")
            {
                otherItem.invItemCount = 200;
                if (agent.controllerType != "Keyboard")
                {
                    agent.agentInvDatabase.SubtractFromItemCount(agent.agentInvDatabase.FindItem("ArmorDurabilityDoubler"), 1);
                }
                else
                {
                    agent.agentInvDatabase.SubtractFromItemCount(item, 1);
                }
                if (item.invItemName == "ArmorDurabilityDoubler")
                {
                    agent.mainGUI.invInterface.HideDraggedItem();
                    agent.mainGUI.invInterface.HideTarget();
                }
                else
                {
                    agent.mainGUI.invInterface.PutDraggedItemBack();
                }
                gc.audioHandler.Play(agent, "CombineItem");
            }
            return true;
        }
        else if (item.invItemName == "MeleeDurabilityDoubler" && otherItem.itemType == "WeaponMelee")
        {
            if (combineType == "Combine")
            {
                otherItem.invItemCount = 200;
                if (agent.controllerType != "Keyboard")
                {
                    agent.agentInvDatabase.SubtractFromItemCount(agent.agentInvDatabase.FindItem("MeleeDurabilityDoubler"), 1);
                }
                else
                {
                    agent.agentInvDatabase.SubtractFromItemCount(item, 1);
                }
                agent.mainGUI.invInterface.HideDraggedItem();
                agent.mainGUI.invInterface.HideTarget();
                gc.audioHandler.Play(agent, "CombineItem");
            }
            return true;
        }

        // Reached when no rule matched, or when an identify-wand rule found its target already
        // identified.
        return false;
    }
}
