/*
 * Keeps one agent's state matched between host and clients in a UNet multiplayer session, driven
 * by UpdateObjectMult and built on sync-var fields paired with "previous" copies. The side that
 * owns an agent spots changes by comparing live values with those copies. It pushes flags by slot
 * number through RpcSetBool or CmdSetBool and appearance strings through the Network* setters,
 * with CmdSetString added when a client is the sender. The server also writes its authoritative
 * values (owner, ghost, frozen, job, burnt, shrunk, prisoner, melee opponent) into sync vars, and
 * each peer applies changed sync vars back onto the agent, its sprites and its hitbox. Clients
 * also rebuild a remote agent's equipment, its opponent, employer and following links, and its
 * custom look, and copy the host's quest statuses. Each Network* property pairs one field with its
 * own bit in the dirty mask, and the static Invoke handlers unpack command arguments and run them
 * only on an active server.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Runtime.InteropServices;

public partial class ObjectMult : NetworkBehaviour
{
    /// <summary>
    /// Returns at once outside multiplayer mode. Every check below is edge-triggered: the live
    /// value is compared with a stored previous value or with the sync-var field, and the stored
    /// copy is updated in the same branch, so each change is sent or applied once per change rather
    /// than once per call.
    /// </summary>
    public void UpdateObjectMult()
    {
        if (gc.multiplayerMode)
        {
            if (agent != null)
            {
                // Dummy agents take no part in syncing at all, including the client-side equipment
                // and appearance work further down, because this return skips the whole method.
                if (agent.isDummy)
                {
                    return;
                }
                // Picks the side that owns this agent's outgoing state. The server owns non-player
                // agents (isPlayer == 0) and its own local player, while a client owns only its
                // own local player. For example, on a client an agent with isPlayer 0 and
                // localPlayer false fails both halves, so it only receives state in the blocks
                // below.
                if ((gc.serverPlayer == true && (agent.isPlayer == 0 || agent.localPlayer == true)) || (gc.serverPlayer == false && agent.localPlayer == true))
                {
                    // The previous copy is set before sending, so a flag that changes once is sent
                    // once. The first argument is the slot number both ends use for this flag: 0
                    // here, then 1 to 4 for charge, tripped, fell-in-hole and knocked-out.
                    if (chargingSpecialLunge != previousChargingSpecialLunge)
                    {
                        previousChargingSpecialLunge = chargingSpecialLunge;
                        // The server broadcasts the change to clients through an Rpc, while a
                        // client asks the server through a Command. The same split repeats for
                        // every flag in this block.
                        if (gc.serverPlayer == true)
                        {
                            RpcSetBool(0, chargingSpecialLunge);
                        }
                        else
                        {
                            CmdSetBool(0, chargingSpecialLunge);
                        }
                    }
                    if (chargingSpecialCharge != previousChargingSpecialCharge)
                    {
                        previousChargingSpecialCharge = chargingSpecialCharge;
                        if (gc.serverPlayer == true)
                        {
                            RpcSetBool(1, chargingSpecialCharge);
                        }
                        else
                        {
                            CmdSetBool(1, chargingSpecialCharge);
                        }
                    }
                    // The trip, hole and knockout flags are read straight from the agent rather
                    // than from fields of this component, but they follow the same compare, store
                    // and send pattern.
                    if (agent.tripped != previousTripped)
                    {
                        previousTripped = agent.tripped;
                        if (gc.serverPlayer == true)
                        {
                            RpcSetBool(2, agent.tripped);
                        }
                        else
                        {
                            CmdSetBool(2, agent.tripped);
                        }
                    }
                    if (agent.fellInHole != previousFellInHole)
                    {
                        previousFellInHole = agent.fellInHole;
                        if (gc.serverPlayer == true)
                        {
                            RpcSetBool(3, agent.fellInHole);
                        }
                        else
                        {
                            CmdSetBool(3, agent.fellInHole);
                        }
                    }
                    if (agent.knockedOut != previousKnockedOut)
                    {
                        previousKnockedOut = agent.knockedOut;
                        if (gc.serverPlayer == true)
                        {
                            RpcSetBool(4, agent.knockedOut);
                        }
                        else
                        {
                            CmdSetBool(4, agent.knockedOut);
                        }
                        // Resetting wholeBodyMode to 0 and rebuilding the whole-body sprites keeps
                        // the local view in step with the knockout change. The client-side branch
                        // further down does the same for remote agents when previousKnockedOut
                        // differs from the agent's state.
                        agent.agentHitboxScript.wholeBodyMode = 0;
                        agent.agentHitboxScript.SetWBSprites();
                    }
                    // Appearance strings are compared against the sync-var fields themselves, not
                    // against previous copies. The Network* setter updates the field and marks it
                    // dirty, which is enough for the server to replicate it. Sync vars only flow
                    // from server to clients, so a client also sends the new value with
                    // CmdSetString. Slot 0 is skin, 1 hair color, 2 hair type and 3 facial hair.
                    if (agent.agentHitboxScript.skinColorName != skinColor)
                    {
                        NetworkskinColor = agent.agentHitboxScript.skinColorName;
                        if (gc.serverPlayer == false)
                        {
                            // skinColor already holds the new name here, because the setter above
                            // assigned it.
                            CmdSetString(0, skinColor);
                        }
                    }
                    if (agent.agentHitboxScript.hairColorName != hairColor)
                    {
                        NetworkhairColor = agent.agentHitboxScript.hairColorName;
                        if (gc.serverPlayer == false)
                        {
                            CmdSetString(1, hairColor);
                        }
                    }
                    if (agent.agentHitboxScript.hairType != hairType)
                    {
                        NetworkhairType = agent.agentHitboxScript.hairType;
                        if (gc.serverPlayer == false)
                        {
                            CmdSetString(2, hairType);
                        }
                    }
                    if (agent.agentHitboxScript.facialHairType != facialHairType)
                    {
                        NetworkfacialHairType = agent.agentHitboxScript.facialHairType;
                        if (gc.serverPlayer == false)
                        {
                            CmdSetString(3, facialHairType);
                        }
                    }
                    // Only agents named "Custom" carry the extra body, leg, eye, head-piece and
                    // name data. These values sit on objectMultExtra and are sent with
                    // CmdSetString slots 4 to 10 in the order below.
                    if (agent.agentName == "Custom")
                    {
                        if (agent.customCharacterData.bodyColorName != objectMultExtra.bodyColor)
                        {
                            objectMultExtra.NetworkbodyColor = agent.customCharacterData.bodyColorName;
                            if (gc.serverPlayer == false)
                            {
                                CmdSetString(4, objectMultExtra.bodyColor);
                            }
                        }
                        if (agent.customCharacterData.bodyType != objectMultExtra.bodyType)
                        {
                            objectMultExtra.NetworkbodyType = agent.customCharacterData.bodyType;
                            if (gc.serverPlayer == false)
                            {
                                CmdSetString(5, objectMultExtra.bodyType);
                            }
                        }
                        if (agent.customCharacterData.legsColorName != objectMultExtra.legsColor)
                        {
                            objectMultExtra.NetworklegsColor = agent.customCharacterData.legsColorName;
                            if (gc.serverPlayer == false)
                            {
                                CmdSetString(6, objectMultExtra.legsColor);
                            }
                        }
                        if (agent.customCharacterData.eyesType != objectMultExtra.eyesType)
                        {
                            objectMultExtra.NetworkeyesType = agent.customCharacterData.eyesType;
                            if (gc.serverPlayer == false)
                            {
                                CmdSetString(7, objectMultExtra.eyesType);
                            }
                        }
                        if (agent.customCharacterData.eyesColorName != objectMultExtra.eyesColor)
                        {
                            objectMultExtra.NetworkeyesColor = agent.customCharacterData.eyesColorName;
                            if (gc.serverPlayer == false)
                            {
                                CmdSetString(8, objectMultExtra.eyesColor);
                            }
                        }
                        // This comparison and assignment go through agent.objectMultExtra, not
                        // through this component's objectMultExtra field like its neighbors.
                        if (agent.customCharacterData.startingHeadPiece != agent.objectMultExtra.startingHeadPiece)
                        {
                            agent.objectMultExtra.NetworkstartingHeadPiece = agent.customCharacterData.startingHeadPiece;
                            if (gc.serverPlayer == false)
                            {
                                CmdSetString(9, agent.objectMultExtra.startingHeadPiece);
                            }
                        }
                        if (agent.customCharacterData.characterName != objectMultExtra.realName)
                        {
                            objectMultExtra.NetworkrealName = agent.customCharacterData.characterName;
                            if (gc.serverPlayer == false)
                            {
                                CmdSetString(10, objectMultExtra.realName);
                            }
                        }
                    }
                }
                // On the server, the authoritative agent values are assigned to the sync vars on
                // every call, whatever the ownership check above decided. That makes the server's
                // copy the source for all clients.
                if (gc.serverPlayer == true)
                {
                    NetworkownerID = agent.ownerID;
                    Networkfrozen = agent.frozen;
                    Networkghost = agent.ghost;
                    Networkjob = agent.job;
                    Networkburnt = agent.objectSprite.burnt;
                    Networkshrunk = agent.shrunk;
                    // Melee handoff for non-player agents. When the opponent is a remote player,
                    // the agent holds a melee weapon and it is not searching, the opponent's
                    // playerColor is published in meleeOpponentNum so that client can run the
                    // fight. Control is given while the current goal is Battle and taken back once
                    // it is not. A meleeOpponentNum of 0 means no remote melee target.
                    if(agent.isPlayer == 0)
                    {
                        if (agent.opponent != null && agent.opponent.localPlayer == false && agent.opponent.isPlayer != 0 && agent.inventory.equippedWeapon.itemType == "WeaponMelee" && agent.combat.onSearch == false)
                        {
                            agent.combat.NetworkmeleeOpponentNum = agent.opponent.playerColor;
                            if (objectMultPlayfield.clientHasControl == false && agent.mostRecentGoalCode == goalType.Battle)
                            {
                                StartCoroutine(objectMultPlayfield.GiveClientControl(agent.opponent));
                            }
                            else if (objectMultPlayfield.clientHasControl == true && agent.mostRecentGoalCode != goalType.Battle)
                            {
                                objectMultPlayfield.StopGiveClientControl();
                            }
                        }
                        else if (agent.combat.meleeOpponentNum != 0)
                        {
                            agent.combat.NetworkmeleeOpponentNum = 0;
                            if (objectMultPlayfield.clientHasControl == true)
                            {
                                objectMultPlayfield.StopGiveClientControl();
                            }
                        }
                        // A dead agent withdraws client control even if the melee branch above
                        // kept it.
                        if (agent.dead == true && objectMultPlayfield.clientHasControl == true)
                        {
                            objectMultPlayfield.StopGiveClientControl();
                        }
                    }
                }
                else
                {
                    // Client side of the melee handoff. When the published number equals this
                    // client's playerColor, the agent targets the local player, runs ClientMelee
                    // and enables its collider. When the number has moved on but the agent still
                    // targets the local player, the target is cleared and the collider is disabled
                    // again.
                    if (gc.playerAgent != null && gc.loadComplete == true)
                    {
                        if (agent.combat.meleeOpponentNum == gc.playerAgent.playerColor)
                        {
                            agent.SetOpponent(gc.playerAgent);
                            agent.combat.ClientMelee();
                            agent.agentCollider.enabled = true;
                        }
                        else if (agent.opponent == gc.playerAgent)
                        {
                            agent.SetOpponent(null);
                            agent.agentCollider.enabled = false;
                        }
                    }
                }
                // Applies the replicated ghost flag and moves the agent's GameObject between
                // layers 17 and 20 to match.
                if (ghost != previousGhost)
                {
                    previousGhost = ghost;
                    agent.ghost = ghost;
                    if (ghost == true)
                    {
                        agent.go.layer = 17;
                    }
                    else
                    {
                        agent.go.layer = 20;
                    }
                }
                // Restores layer 17 on each call while ghost is set, so any other code that
                // changes the layer is undone on the next call.
                if(ghost == true && agent.go.layer != 17)
                {
                    agent.go.layer = 17;
                }
                // The server publishes health truncated to an int, so 12.7 becomes 12. The
                // floating bar is not updated during the first second after load (timeSinceLoad >
                // 1). The player health bar is changed for the local player and, on the server,
                // for non-player agents.
                if (agent.health != previousHealth)
                {
                    if (gc.serverPlayer == true)
                    {
                        agent.NetworkcurrentHealth = (int)agent.health;
                    }
                    previousHealth = agent.health;
                    if (agent.agentHealthBar != null && gc.timeSinceLoad > 1)
                    {
                        agent.agentHealthBar.ChangeHealth();
                    }
                    if (agent.localPlayer == true || (gc.serverPlayer == true && agent.isPlayer == 0))
                    {
                        ChangePlayerHealthBar();
                    }
                }
                // Client only: follows the hidden flag carried on objectMultExtra. Hiding makes
                // the agent invisible and, for non-player agents, also switches off its light,
                // while unhiding goes through BecomeNotHidden.
                if(gc.serverPlayer == false && objectMultExtra.hidden != previousHidden)
                {
                    previousHidden = objectMultExtra.hidden;
                    if(objectMultExtra.hidden == true)
                    {
                        agent.SetInvisible(true);
                        if(agent.lightReal != null && agent.isPlayer == 0)
                        {
                            agent.lightReal.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        agent.statusEffects.BecomeNotHidden();
                    }
                }
                // Mirrors the replicated frozen flag onto the agent and its sprite. Unfreezing
                // also sets the renderer to "Off", and agentColorDirty flags the sprite color for
                // recomputing in both cases.
                if(frozen != previousFrozen)
                {
                    previousFrozen = frozen;
                    agent.frozen = frozen;
                    if(frozen == true)
                    {
                        agent.objectSprite.frozen = true;
                    }
                    else
                    {
                        agent.objectSprite.frozen = false;
                        agent.objectSprite.SetRenderer("Off");
                    }
                    agent.objectSprite.agentColorDirty = true;
                }
                // Burnt only changes the sprite's tint flag, so marking the color dirty is enough
                // and no renderer change is needed.
                if(burnt != previousBurnt)
                {
                    previousBurnt = burnt;
                    agent.objectSprite.burnt = burnt;
                    agent.objectSprite.agentColorDirty = true;
                }
                if(shrunk != previousShrunk)
                {
                    previousShrunk = shrunk;
                    if(shrunk == true)
                    {
                        agent.shrunk = true;
                    }
                    else
                    {
                        agent.shrunk = false;
                    }
                }
                // The server writes prisoner only when it differs from the sync var. Clients apply
                // job, prisoner and the goal byte, and jobCode is recomputed from the new job
                // string so the two stay consistent.
                if(gc.serverPlayer == true)
                {
                    if(prisoner != agent.prisoner)
                    {
                        Networkprisoner = agent.prisoner;
                    }
                }
                else if (gc.serverPlayer == false)
                {
                    if (job != previousJob)
                    {
                        previousJob = job;
                        agent.job = job;
                        agent.jobCode = agent.GetJobCode(agent.job);
                    }
                    if (prisoner != previousPrisoner)
                    {
                        previousPrisoner = prisoner;
                        agent.prisoner = prisoner;
                    }
                    // The goal byte is compared against the agent's own previous copy rather than
                    // a field of this component, and RetrieveMostRecentGoalByte runs only when it
                    // has changed.
                    if(agent.mostRecentGoalByte != agent.previousMostRecentGoalByte)
                    {
                        agent.previousMostRecentGoalByte = agent.mostRecentGoalByte;
                        agent.brainUpdate.RetrieveMostRecentGoalByte();
                    }
                }
            }
            // Client-only reconciliation, which starts once loadCompleteEarly is set, a point that
            // can come before loadComplete.
            if (gc.serverPlayer == false && agent != null && gc.loadCompleteEarly == true)
            {
                // Remote agents are rebuilt from the replicated sync vars. The local player skips
                // to the quest branch below instead.
                if (agent.localPlayer == false)
                {
                    // The weapon is re-equipped only when the replicated name is non-empty and
                    // differs from the held item. An empty or null name leaves the current weapon
                    // in place, unlike the armor slots below.
                    if (agent.inventory.equippedWeapon.invItemName != equippedWeapon && equippedWeapon != string.Empty && equippedWeapon != null)
                    {
                        EquipItem2(equippedWeapon, null, string.Empty, NetworkInstanceId.Invalid, true);
                    }
                    // The body armor slot has three outcomes. With nothing worn and a name
                    // replicated, that item is equipped. With armor worn and an empty or null
                    // name, the armor is unequipped. With armor worn and a different name, the
                    // named item is equipped.
                    if (agent.inventory.equippedArmor == null)
                    {
                        if (equippedArmor != string.Empty && equippedArmor != null)
                        {
                            EquipItem2(equippedArmor, null, string.Empty, NetworkInstanceId.Invalid, true);
                        }
                    }
                    else
                    {
                        if (equippedArmor == string.Empty || equippedArmor == null)
                        {
                            agent.inventory.UnequipArmor();
                        }
                        else if (agent.inventory.equippedArmor.invItemName != equippedArmor && equippedArmor != string.Empty && equippedArmor != null)
                        {
                            EquipItem2(equippedArmor, null, string.Empty, NetworkInstanceId.Invalid, true);
                        }
                    }
                    // The head armor slot uses the same three-way rule as body armor, with
                    // UnequipArmorHead for the empty case.
                    if (agent.inventory.equippedArmorHead == null)
                    {
                        if (equippedArmorHead != string.Empty && equippedArmorHead != null)
                        {
                            EquipItem2(equippedArmorHead, null, string.Empty, NetworkInstanceId.Invalid, true);
                        }
                    }
                    else
                    {
                        if (equippedArmorHead == string.Empty || equippedArmorHead == null)
                        {
                            agent.inventory.UnequipArmorHead();
                        }
                        else if (agent.inventory.equippedArmorHead.invItemName != equippedArmorHead && equippedArmorHead != string.Empty && equippedArmorHead != null)
                        {
                            EquipItem2(equippedArmorHead, null, string.Empty, NetworkInstanceId.Invalid, true);
                        }
                    }
                    // Resolves the replicated opponent id to a local Agent. An Invalid id clears
                    // the opponent, and so does an id whose object cannot be found on this client.
                    // The previous id is stored before the lookup, so a lookup that fails is not
                    // tried again until the id changes.
                    if (opponentID != previousOpponentID)
                    {
                        previousOpponentID = opponentID;

                        if (opponentID == NetworkInstanceId.Invalid)
                        {
                            agent.SetOpponent(null);
                        }
                        else
                        {
                            GameObject opponentObject = ClientScene.FindLocalObject(opponentID);
                            if (opponentObject != null)
                            {
                                agent.SetOpponent(opponentObject.GetComponent<Agent>());
                            }
                            else
                            {
                                agent.SetOpponent(null);
                            }
                        }
                    }
                    // The employer link is resolved with the same id, lookup and clear-on-miss
                    // rule as the opponent.
                    if (employerID != previousEmployerID)
                    {
                        previousEmployerID = employerID;

                        if (employerID == NetworkInstanceId.Invalid)
                        {
                            agent.SetEmployer(null);
                        }
                        else
                        {
                            GameObject employerObject = ClientScene.FindLocalObject(employerID);
                            if (employerObject != null)
                            {
                                agent.SetEmployer(employerObject.GetComponent<Agent>());
                            }
                            else
                            {
                                agent.SetEmployer(null);
                            }
                        }
                    }
                    // The following link is resolved with the same id, lookup and clear-on-miss
                    // rule as the opponent.
                    if (followingID != previousFollowingID)
                    {
                        previousFollowingID = followingID;

                        if (followingID == NetworkInstanceId.Invalid)
                        {
                            agent.SetFollowing(null);
                        }
                        else
                        {
                            GameObject followingObject = ClientScene.FindLocalObject(followingID);
                            if (followingObject != null)
                            {
                                agent.SetFollowing(followingObject.GetComponent<Agent>());
                            }
                            else
                            {
                                agent.SetFollowing(null);
                            }
                        }
                    }
                    if (ownerID != previousOwnerID)
                    {
                        previousOwnerID = ownerID;
                        agent.ownerID = ownerID;
                    }
                    // Rebuilds the whole-body sprites of a remote agent when its knockout state
                    // changes, matching what the owning side does when it sends that flag.
                    if (previousKnockedOut != agent.knockedOut)
                    {
                        previousKnockedOut = agent.knockedOut;
                        agent.agentHitboxScript.wholeBodyMode = 0;
                        agent.agentHitboxScript.SetWBSprites();
                    }
                    // Being arrested also changes the whole-body pose, so the same sprite reset is
                    // run.
                    if (previousArrested != agent.arrested)
                    {
                        previousArrested = agent.arrested;
                        agent.agentHitboxScript.wholeBodyMode = 0;
                        agent.agentHitboxScript.SetWBSprites();
                    }
                    // Appearance is pulled from the sync vars only for agents whose GameObject
                    // name lacks "Backup" and that are not dummies.
                    if (agent.name.Contains("Backup") == false && agent.isDummy == false)
                    {
                        // Each appearance change stores the name, copies it into
                        // customCharacterData for custom agents and resolves it to a color for the
                        // "Skin" part. It then marks the color dirty and calls MustRefresh and
                        // UpdateAnim so the sprites redraw.
                        if (agent.agentHitboxScript.skinColorName != skinColor)
                        {
                            agent.agentHitboxScript.skinColorName = skinColor;
                            if (agent.agentName == "Custom")
                            {
                                agent.customCharacterData.skinColorName = skinColor;
                            }
                            agent.agentHitboxScript.GetColorFromString(skinColor, "Skin");
                            agent.objectSprite.agentColorDirty = true;
                            agent.agentHitboxScript.MustRefresh();
                            agent.agentHitboxScript.UpdateAnim();
                        }
                        // Hair color also drives facial hair. Both color names are set from the
                        // same string, and facialHairColor is copied from hairColor after
                        // GetColorFromString resolves it.
                        if (agent.agentHitboxScript.hairColorName != hairColor)
                        {
                            agent.agentHitboxScript.hairColorName = hairColor;
                            agent.agentHitboxScript.facialHairColorName = hairColor;
                            if (agent.agentName == "Custom")
                            {
                                agent.customCharacterData.hairColorName = hairColor;
                            }
                            agent.agentHitboxScript.GetColorFromString(hairColor, "Hair");
                            agent.agentHitboxScript.facialHairColor = agent.agentHitboxScript.hairColor;
                            agent.objectSprite.agentColorDirty = true;
                            agent.agentHitboxScript.MustRefresh();
                            agent.agentHitboxScript.UpdateAnim();
                        }
                        // A hair type change alters sprites rather than tint, so the renderer is
                        // marked dirty and SetUsesNewHead runs before the refresh.
                        if (agent.agentHitboxScript.hairType != hairType)
                        {
                            agent.agentHitboxScript.hairType = hairType;
                            if (agent.agentName == "Custom")
                            {
                                agent.customCharacterData.hairType = hairType;
                            }
                            agent.objectSprite.spriteRendererDirty = true;
                            agent.agentHitboxScript.SetUsesNewHead();
                            agent.agentHitboxScript.MustRefresh();
                            agent.agentHitboxScript.UpdateAnim();
                        }
                        if (agent.agentHitboxScript.facialHairType != facialHairType)
                        {
                            agent.agentHitboxScript.facialHairType = facialHairType;
                            if (agent.agentName == "Custom")
                            {
                                agent.customCharacterData.facialHair = facialHairType;
                            }
                            agent.objectSprite.spriteRendererDirty = true;
                            agent.agentHitboxScript.MustRefresh();
                            agent.agentHitboxScript.UpdateAnim();
                            // A facial hair type of "None" hides the facial hair object, and any
                            // other value shows it.
                            if (facialHairType == "None")
                            {
                                agent.agentHitboxScript.facialHair.gameObject.SetActive(false);
                            }
                            else
                            {
                                agent.agentHitboxScript.facialHair.gameObject.SetActive(true);
                            }
                        }
                        // For custom agents, the values flow the opposite way from the owner
                        // branch above: from the objectMultExtra sync vars into
                        // customCharacterData. Color changes mark the color dirty, and shape
                        // changes rebuild the body strings and mark the renderer dirty.
                        if (agent.agentName == "Custom")
                        {
                            if (agent.customCharacterData.bodyColorName != objectMultExtra.bodyColor)
                            {
                                agent.customCharacterData.bodyColorName = objectMultExtra.bodyColor;
                                agent.agentHitboxScript.GetColorFromString(objectMultExtra.bodyColor, "Body");
                                agent.objectSprite.agentColorDirty = true;
                                agent.agentHitboxScript.MustRefresh();
                                agent.agentHitboxScript.UpdateAnim();
                            }
                            // Body type and eye type change which sprites are used, so
                            // SetupBodyStrings runs before the refresh.
                            if (agent.customCharacterData.bodyType != objectMultExtra.bodyType)
                            {
                                agent.customCharacterData.bodyType = objectMultExtra.bodyType;
                                agent.agentHitboxScript.SetupBodyStrings();
                                agent.objectSprite.spriteRendererDirty = true;
                                agent.agentHitboxScript.MustRefresh();
                                agent.agentHitboxScript.UpdateAnim();
                            }
                            if (agent.customCharacterData.legsColorName != objectMultExtra.legsColor)
                            {
                                agent.customCharacterData.legsColorName = objectMultExtra.legsColor;
                                agent.agentHitboxScript.GetColorFromString(objectMultExtra.legsColor, "Legs");
                                agent.objectSprite.agentColorDirty = true;
                                agent.agentHitboxScript.MustRefresh();
                                agent.agentHitboxScript.UpdateAnim();
                            }
                            if (agent.customCharacterData.eyesType != objectMultExtra.eyesType)
                            {
                                agent.customCharacterData.eyesType = objectMultExtra.eyesType;
                                agent.agentHitboxScript.SetupBodyStrings();
                                agent.objectSprite.spriteRendererDirty = true;
                                agent.agentHitboxScript.MustRefresh();
                                agent.agentHitboxScript.UpdateAnim();
                            }
                            if (agent.customCharacterData.eyesColorName != objectMultExtra.eyesColor)
                            {
                                agent.customCharacterData.eyesColorName = objectMultExtra.eyesColor;
                                agent.agentHitboxScript.GetColorFromString(objectMultExtra.eyesColor, "Eyes");
                                agent.objectSprite.agentColorDirty = true;
                                agent.agentHitboxScript.MustRefresh();
                                agent.agentHitboxScript.UpdateAnim();
                            }
                            // A changed starting head piece is also added to the agent's inventory
                            // so it actually shows on the agent.
                            if (agent.customCharacterData.startingHeadPiece != agent.objectMultExtra.startingHeadPiece)
                            {
                                agent.customCharacterData.startingHeadPiece = agent.objectMultExtra.startingHeadPiece;
                                agent.inventory.AddStartingHeadPiece(agent.objectMultExtra.startingHeadPiece);
                                agent.objectSprite.spriteRendererDirty = true;
                                agent.agentHitboxScript.MustRefresh();
                                agent.agentHitboxScript.UpdateAnim();
                            }
                            // A changed name also sets agentRealName. For non-player agents, the
                            // first player agent whose custom character name matches supplies the
                            // data through SetCustomAgentData, and break stops at that first
                            // match. For player agents, the special ability and traits are copied
                            // into customCharacterData, and Contains keeps traits from being added
                            // twice.
                            if (agent.customCharacterData.characterName != objectMultExtra.realName)
                            {
                                agent.customCharacterData.characterName = objectMultExtra.realName;
                                agent.agentRealName = objectMultExtra.realName;

                                if(agent.isPlayer == 0 && agent.isDummy == false)
                                {
                                    for (int i = 0; i < gc.playerAgentList.Count; i++)
                                    {
                                        if (gc.playerAgentList[i].customCharacterData.characterName == agent.customCharacterData.characterName)
                                        {
                                            SetCustomAgentData(gc.playerAgentList[i]);
                                            break;
                                        }
                                    }
                                }
                                else if(agent.isPlayer != 0 && agent.isDummy == false)
                                {
                                    if (agent.inventory.equippedSpecialAbility != null)
                                    {
                                        agent.customCharacterData.specialAbility = agent.inventory.equippedSpecialAbility.invItemName;
                                    }
                                    foreach (Trait trait in agent.statusEffects.TraitList)
                                    {
                                        if (!agent.customCharacterData.traits.Contains(trait.traitName))
                                        {
                                            agent.customCharacterData.traits.Add(trait.traitName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (agent.localPlayer == true && gotAllQuests == true && gc.hostPlayer != null)
                {
                    // The local client copies the host player's four quest statuses into the first
                    // four entries of unchangingQuestList, so that list must hold at least four
                    // quests. Null or empty statuses are skipped, so a blank value never
                    // overwrites a known one. The status code is re-derived from the string with
                    // GetQuestStatusCode.
                    if (gc.hostPlayer.objectMult.questStatus1 != previousQuestStatus1 && gc.hostPlayer.objectMult.questStatus1 != string.Empty && gc.hostPlayer.objectMult.questStatus1 != null)
                    {
                        previousQuestStatus1 = gc.hostPlayer.objectMult.questStatus1;
                        gc.quests.unchangingQuestList[0].questStatus = gc.hostPlayer.objectMult.questStatus1;
                        gc.quests.unchangingQuestList[0].questStatusCode = gc.quests.GetQuestStatusCode(gc.hostPlayer.objectMult.questStatus1);
                    }
                    if (gc.hostPlayer.objectMult.questStatus2 != previousQuestStatus2 && gc.hostPlayer.objectMult.questStatus2 != string.Empty && gc.hostPlayer.objectMult.questStatus2 != null)
                    {
                        previousQuestStatus2 = gc.hostPlayer.objectMult.questStatus2;
                        gc.quests.unchangingQuestList[1].questStatus = gc.hostPlayer.objectMult.questStatus2;
                        gc.quests.unchangingQuestList[1].questStatusCode = gc.quests.GetQuestStatusCode(gc.hostPlayer.objectMult.questStatus2);
                    }
                    if (gc.hostPlayer.objectMult.questStatus3 != previousQuestStatus3 && gc.hostPlayer.objectMult.questStatus3 != string.Empty && gc.hostPlayer.objectMult.questStatus3 != null)
                    {
                        previousQuestStatus3 = gc.hostPlayer.objectMult.questStatus3;
                        gc.quests.unchangingQuestList[2].questStatus = gc.hostPlayer.objectMult.questStatus3;
                        gc.quests.unchangingQuestList[2].questStatusCode = gc.quests.GetQuestStatusCode(gc.hostPlayer.objectMult.questStatus3);
                    }
                    if (gc.hostPlayer.objectMult.questStatus4 != previousQuestStatus4 && gc.hostPlayer.objectMult.questStatus4 != string.Empty && gc.hostPlayer.objectMult.questStatus4 != null)
                    {
                        previousQuestStatus4 = gc.hostPlayer.objectMult.questStatus4;
                        gc.quests.unchangingQuestList[3].questStatus = gc.hostPlayer.objectMult.questStatus4;
                        gc.quests.unchangingQuestList[3].questStatusCode = gc.quests.GetQuestStatusCode(gc.hostPlayer.objectMult.questStatus4);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Each Network* property reads its field directly and writes through SetSyncVar with its own
    /// bit in the dirty mask. The bits run as powers of two from 1u here to 1073741824u for rioter.
    /// A new sync var needs an unused bit, and only 2147483648u remains in a 32-bit mask.
    /// </summary>
    public bool NetworkhostPlayer
    {
        get
        {
            return hostPlayer;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref hostPlayer, 1u);
        }
    }
    /// <summary>
    /// Clients compare this name with the remote agent's held weapon in UpdateObjectMult and
    /// re-equip when they differ. An empty value leaves the weapon unchanged.
    /// </summary>
    public string NetworkequippedWeapon
    {
        get
        {
            return equippedWeapon;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref equippedWeapon, 2u);
        }
    }
    /// <summary>
    /// An empty or null value makes clients unequip a remote agent's body armor, while a different
    /// name makes them equip that item.
    /// </summary>
    public string NetworkequippedArmor
    {
        get
        {
            return equippedArmor;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref equippedArmor, 4u);
        }
    }
    /// <summary>
    /// Head armor follows the same empty-means-unequip rule as body armor, on bit 8u.
    /// </summary>
    public string NetworkequippedArmorHead
    {
        get
        {
            return equippedArmorHead;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref equippedArmorHead, 8u);
        }
    }
    /// <summary>
    /// Holds a network instance id rather than an Agent, because object references cannot cross the
    /// network. Clients turn it back into an Agent with ClientScene.FindLocalObject, and
    /// NetworkInstanceId.Invalid means no employer.
    /// </summary>
    public NetworkInstanceId NetworkemployerID
    {
        get
        {
            return employerID;
        }
        [param: In]
        set
        {
            SetSyncVar<NetworkInstanceId>(value, ref employerID, 16u);
        }
    }
    /// <summary>
    /// Like the employer id, this is resolved per client, and Invalid clears the agent's following
    /// target.
    /// </summary>
    public NetworkInstanceId NetworkfollowingID
    {
        get
        {
            return followingID;
        }
        [param: In]
        set
        {
            SetSyncVar<NetworkInstanceId>(value, ref followingID, 32u);
        }
    }
    /// <summary>
    /// A remote agent's opponent on clients comes from this id, while melee targeting uses
    /// meleeOpponentNum instead.
    /// </summary>
    public NetworkInstanceId NetworkopponentID
    {
        get
        {
            return opponentID;
        }
        [param: In]
        set
        {
            SetSyncVar<NetworkInstanceId>(value, ref opponentID, 64u);
        }
    }
    /// <summary>
    /// The server copies agent.ownerID here on every call, and clients write it back to the agent
    /// when it changes.
    /// </summary>
    public int NetworkownerID
    {
        get
        {
            return ownerID;
        }
        [param: In]
        set
        {
            SetSyncVar<int>(value, ref ownerID, 128u);
        }
    }
    /// <summary>
    /// A change in ghost also moves the agent between layers 17 and 20 on every peer.
    /// </summary>
    public bool Networkghost
    {
        get
        {
            return ghost;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref ghost, 256u);
        }
    }
    /// <summary>
    /// Clients toggle the sprite's frozen state from this flag and turn the renderer "Off" when it
    /// clears.
    /// </summary>
    public bool Networkfrozen
    {
        get
        {
            return frozen;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref frozen, 512u);
        }
    }
    /// <summary>
    /// Burnt is mirrored from agent.objectSprite.burnt on the server and applied back to the sprite
    /// on clients.
    /// </summary>
    public bool Networkburnt
    {
        get
        {
            return burnt;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref burnt, 1024u);
        }
    }
    /// <summary>
    /// The server mirrors agent.shrunk into this flag, and each peer copies it back to the agent
    /// when it changes.
    /// </summary>
    public bool Networkshrunk
    {
        get
        {
            return shrunk;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref shrunk, 2048u);
        }
    }
    /// <summary>
    /// The job string is replicated as text, and clients recompute jobCode from it.
    /// </summary>
    public string Networkjob
    {
        get
        {
            return job;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref job, 4096u);
        }
    }
    /// <summary>
    /// The server writes this only when agent.prisoner differs from it, and clients copy it back
    /// when it changes.
    /// </summary>
    public int Networkprisoner
    {
        get
        {
            return prisoner;
        }
        [param: In]
        set
        {
            SetSyncVar<int>(value, ref prisoner, 8192u);
        }
    }
    /// <summary>
    /// Written by the owning side from the hitbox skin color name. Receiving clients resolve it
    /// with GetColorFromString for the "Skin" part.
    /// </summary>
    public string NetworkskinColor
    {
        get
        {
            return skinColor;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref skinColor, 16384u);
        }
    }
    /// <summary>
    /// One hair color string sets both the hair and facial hair colors on receiving clients.
    /// </summary>
    public string NetworkhairColor
    {
        get
        {
            return hairColor;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref hairColor, 32768u);
        }
    }
    /// <summary>
    /// On receiving clients, a change here triggers SetUsesNewHead and a sprite renderer refresh.
    /// </summary>
    public string NetworkhairType
    {
        get
        {
            return hairType;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref hairType, 65536u);
        }
    }
    /// <summary>
    /// The value "None" hides the facial hair object on receiving clients.
    /// </summary>
    public string NetworkfacialHairType
    {
        get
        {
            return facialHairType;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref facialHairType, 131072u);
        }
    }
    /// <summary>
    /// Quest statuses are read from the host player's component by every client's local player.
    /// Each one fills a fixed entry, from 0 for status 1 to 3 for status 4, of unchangingQuestList.
    /// </summary>
    public string NetworkquestStatus1
    {
        get
        {
            return questStatus1;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref questStatus1, 262144u);
        }
    }
    /// <summary>
    /// Fills quest entry 1 on clients, and null or empty values are ignored.
    /// </summary>
    public string NetworkquestStatus2
    {
        get
        {
            return questStatus2;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref questStatus2, 524288u);
        }
    }
    /// <summary>
    /// Fills quest entry 2 on clients, and null or empty values are ignored.
    /// </summary>
    public string NetworkquestStatus3
    {
        get
        {
            return questStatus3;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref questStatus3, 1048576u);
        }
    }
    /// <summary>
    /// Fills quest entry 3 on clients, and null or empty values are ignored.
    /// </summary>
    public string NetworkquestStatus4
    {
        get
        {
            return questStatus4;
        }
        [param: In]
        set
        {
            SetSyncVar<string>(value, ref questStatus4, 2097152u);
        }
    }
    /// <summary>
    /// The remaining flags occupy the higher bits, 4194304u through 1073741824u, one per field in
    /// declaration order.
    /// </summary>
    public bool NetworkhasKey
    {
        get
        {
            return hasKey;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref hasKey, 4194304u);
        }
    }
    public bool NetworkhasSafeCombination
    {
        get
        {
            return hasSafeCombination;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref hasSafeCombination, 8388608u);
        }
    }
    public bool NetworkhasQuestItem
    {
        get
        {
            return hasQuestItem;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref hasQuestItem, 16777216u);
        }
    }
    public bool NetworkhasAttacked
    {
        get
        {
            return hasAttacked;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref hasAttacked, 33554432u);
        }
    }
    public bool NetworkrescuingForQuest
    {
        get
        {
            return rescuingForQuest;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref rescuingForQuest, 67108864u);
        }
    }
    /// <summary>
    /// modProtectsProperty is the only int among these later sync vars, and it uses bit 134217728u.
    /// </summary>
    public int NetworkmodProtectsProperty
    {
        get
        {
            return modProtectsProperty;
        }
        [param: In]
        set
        {
            SetSyncVar<int>(value, ref modProtectsProperty, 134217728u);
        }
    }
    public bool NetworkmustBeGuilty
    {
        get
        {
            return mustBeGuilty;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref mustBeGuilty, 268435456u);
        }
    }
    public bool NetworkmustBeInnocent
    {
        get
        {
            return mustBeInnocent;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref mustBeInnocent, 536870912u);
        }
    }
    public bool Networkrioter
    {
        get
        {
            return rioter;
        }
        [param: In]
        set
        {
            SetSyncVar<bool>(value, ref rioter, 1073741824u);
        }
    }

    /// <summary>
    /// Static entry point that unpacks a CmdProvideWalkingToServer call. If the server is not
    /// active, it logs an error and drops the call without reading. Otherwise it reads one boolean
    /// and runs the command on the target, and the cast means the target must be an ObjectMult.
    /// </summary>
    protected static void InvokeCmdCmdProvideWalkingToServer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdProvideWalkingToServer called on client.");
            return;
        }
        ((ObjectMult)obj).CmdProvideWalkingToServer(reader.ReadBoolean());
    }
    /// <summary>
    /// The rotation arrives as a packed unsigned int and is cast to byte, so only the low 8 bits
    /// survive. For example, 300 would arrive as 44.
    /// </summary>
    protected static void InvokeCmdCmdProvideRotationToServer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdProvideRotationToServer called on client.");
            return;
        }
        ((ObjectMult)obj).CmdProvideRotationToServer((byte)reader.ReadPackedUInt32());
    }
    /// <summary>
    /// The influence angle is read the same way as rotation, truncated to a byte in the range 0 to
    /// 255 before the command runs.
    /// </summary>
    protected static void InvokeCmdCmdProvideInfluenceAngleToServer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdProvideInfluenceAngleToServer called on client.");
            return;
        }
        ((ObjectMult)obj).CmdProvideInfluenceAngleToServer((byte)reader.ReadPackedUInt32());
    }
    private void UNetVersion()
    {
    }
}
