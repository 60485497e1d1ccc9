/*
 * A breakable window set into a wall, paired with a WindowHelper that marks a spot on one side of
 * it. Once loading is done, SetWindowAsWall writes the window into the tile data. A hit below the
 * damage threshold breaks the glass: it sets the synced broken flags, swaps the sprite, makes
 * noise and scatters shards. A hit at or above the threshold, or a finished window cutter, goes
 * through SpecialWindowDestroy. That removes the wall tile, unregisters and destroys the helper,
 * and destroys the window. Clients forward rapping and cutting to the server through ObjectAction
 * with the window's net ID. Four SyncVars carry the break state and helper position, using
 * hand-written dirty-bit serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class Window : ObjectReal
{
    public WindowHelper windowHelper;

    /// <summary>
    /// Set on the first hit below the threshold. After that, later hits no longer spawn shards or
    /// change the sprite.
    /// </summary>
    [SyncVar]
    public bool broken;

    /// <summary>
    /// Side the helper sits on ("N", "S", "E" or "W"). DamagedObject uses it to pick the broken
    /// sprite and where the noise goes.
    /// </summary>
    public string windowHelperDir;
    public string windowType;

    //VARIABLES
    [SyncVar]
    public bool hitWindowOnce;

    public wallMaterialType wallMaterial;

    [SyncVar]
    public Vector3 windowHelperPosition;

    [SyncVar]
    public bool windowMeleeCanPass;
    public bool reallyDestroyedWindow;

    //SETUP
    public Window()
    {
    }

    public void SetVars()
    {
        bulletsCanPass = true;
        noInterest = true;
        NetworkdamageAccumulates = false;
        NetworkdamageThreshold = 30;
        windowType = "Normal";
        noiseHitVol = 2;
        strikeOnHit = true;
        noShadow = true;
        collidersDontDisappear = true;
        damageImmediateOnClient = true;
        importantToClient = true;
        alwaysVisibleRogueVision = true;
        // SetVars runs from both Awake and RecycleAwake, so the window is added to windowList each
        // time. DestroyMe takes it out again.
        gc.windowList.Add(this);
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        Networkbroken = false;
        windowHelperDir = string.Empty;
        windowType = string.Empty;
        NetworkhitWindowOnce = false;
        wallMaterial = wallMaterialType.None;
        NetworkwindowHelperPosition = Vector3.zero;
        NetworkwindowMeleeCanPass = false;
        reallyDestroyedWindow = false;
        // Restores the helper's name, which lets a client's Start find it again with
        // tr.Find("WindowHelper") after recycling.
        if (windowHelper)
        {
            windowHelper.name = "WindowHelper";
        }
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
        // Puts the helper back into objectRealList, because SpecialWindowDestroy removed it when
        // the window was last destroyed.
        gc.objectRealList.Add(windowHelper);
    }

    protected override void Start()
    {
        base.Start();
        // Only clients link the helper here. They find the child by name, point it back at this
        // window and copy the synced position and chunk.
        if (!gc.serverPlayer)
        {
            if (tr.Find("WindowHelper") != null)
            {
                windowHelper = tr.Find("WindowHelper").GetComponent<WindowHelper>();
                windowHelper.window = this;
                windowHelper.tr.position = windowHelperPosition;
                windowHelper.NetworkstartingChunk = startingChunk;
                windowHelper.startingChunkReal = startingChunkReal;
            }
            if (direction == "N" || direction == "S")
            {
                // North- and south-facing windows lift their first child by 0.12; the tiny
                // negative z keeps it just in front. Other directions reset the child to the
                // origin.
                tr.GetChild(0).transform.localPosition = new Vector3(0, 0.12f, -0.000001f);
            }
            else
            {
                tr.GetChild(0).transform.localPosition = Vector3.zero;
            }
            if (windowMeleeCanPass)
            {
                meleeCanPass = true;
            }
        }
        StartCoroutine(SetWindowAsWall());
        // Only wooden windows can burn.
        if (wallMaterial != wallMaterialType.Wood)
        {
            NetworkfireProof = true;
        }
        // East- and west-facing windows get a tall, narrow collider and hitbox to match their
        // vertical orientation.
        if (direction == "E" || direction == "W")
        {
            objectCollider.size = new Vector2(0.32f, 0.84f);
            objectSprite.objectHitbox.size = new Vector2(0.4f, 1.04f);
        }
    }

    //INTERACTIONS
    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        ShowObjectButtons();
    }

    public override void DetermineButtons()
    {
        base.DetermineButtons();
        // Rapping is offered only when the agent's trigger list doesn't include the helper's
        // sprite and the agent is not on an indoor tile.
        if (!interactingAgent.interactionHelper.TriggerList.Contains(windowHelper.tr.Find("ObjectSprite").gameObject) && !gc.tileInfo.IsIndoors(interactingAgent.tr.position))
        {
            buttons.Add("RapOnWindow");
            buttonsExtra.Add(string.Empty);
        }
        if (interactingAgent.inventory.HasItem("WindowCutter"))
        {
            buttons.Add("UseWindowCutter");
            // buttonsExtra stays index-aligned with buttons. Here it shows the cutter count, so an
            // agent with 3 cutters sees " (3)".
            buttonsExtra.Add(" (" + interactingAgent.inventory.FindItem("WindowCutter").invItemCount + ")");
        }
    }

    public override void PressedButton(string buttonText)
    {
        base.PressedButton(buttonText);
        if (buttonText == "UseItem")
        {
            ShowUseOn("UseItem");
        }
        else if (buttonText == "RapOnWindow")
        {
            RapOnWindow();
            StopInteraction();
        }
        else if (buttonText == "UseWindowCutter")
        {
            StartCoroutine(Operating(interactingAgent, interactingAgent.inventory.FindItem("WindowCutter"), 2f, true, "Cutting"));
        }
        else
        {
            StopInteraction();
        }
    }

    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
        // Entry point for actions a client sent by net ID. "SpawnShards" only scatters shards if
        // the receiving side has not already marked the window broken.
        if (!noMoreObjectActions && myAction != null)
        {
            if (!(myAction == "RapOnWindow"))
            {
                if (!(myAction == "FinishWindowCutter"))
                {
                    if (myAction == "SpawnShards")
                    {
                        if (!broken)
                        {
                            SpawnShards(causerAgent);
                        }
                    }
                }
                else
                {
                    FinishWindowCutter(causerAgent);
                }
            }
            else
            {
                RapOnWindow();
            }
        }
        noMoreObjectActions = false;
    }

    public void RapOnWindow()
    {
        // The server makes a noise of radius 2 at the helper and plays the sound. A client only
        // forwards the request, and the server then runs this same method from ObjectAction.
        if (gc.serverPlayer)
        {
            Noise noise = gc.spawnerMain.SpawnNoise(windowHelper.tr.position, 2f, windowHelper, "WindowHelper");
            noise.type2 = "RapOnWindow";
            gc.audioHandler.Play(interactingAgent, "RapOnWindow");
            return;
        }
        interactingAgent.objectMult.ObjectAction(objectNetID, "RapOnWindow");
    }

    public void FinishWindowCutter(Agent causerAgent)
    {
        // The server credits the cutter's user: it sets lastHitByAgent, makes a quiet 0.5 noise,
        // runs the ownership check and adds skill points. A client destroys its copy first and
        // then asks the server to do the same.
        if (gc.serverPlayer)
        {
            lastHitByAgent = causerAgent;
            SpecialWindowDestroy(causerAgent);
            gc.spawnerMain.SpawnNoise(tr.position, 0.5f, null, null, causerAgent);
            gc.OwnCheck(causerAgent, go, "Normal", 0);
            causerAgent.skillPoints.AddPoints("RemoveWindowPoints");
            return;
        }
        SpecialWindowDestroy(causerAgent);
        causerAgent.objectMult.ObjectAction(objectNetID, "FinishWindowCutter");
    }

    public override bool UseItemOnObject(InvItem item, int slotNum, string combineType, string useOnType)
    {
        if (item.invItemName == "WindowCutter")
        {
            // Accepting a cutter returns true for any combineType, but cutting only starts on
            // "Combine". It takes 2 seconds, the same as the UseWindowCutter button.
            if (combineType == "Combine")
            {
                StartCoroutine(Operating(interactingAgent, item, 2f, true, "Cutting"));
            }
            return true;
        }
        return false;
    }

    public override bool playerHasUsableItem(InvItem myItem)
    {
        if (myItem.canBeUsedOnWindow)
        {
            return true;
        }
        return false;
    }

    public override void FinishedOperating()
    {
        string invItemName = operatingItem.invItemName;
        // Only a window cutter ends in destruction. One cutter is used up before the window is
        // removed.
        if (invItemName != null && invItemName == "WindowCutter")
        {
            operatingAgent.inventory.SubtractFromItemCount(operatingItem, 1);
            FinishWindowCutter(operatingAgent);
            StopInteraction();
        }
    }

    public IEnumerator SetWindowAsWall()
    {
        TileData tData;
        // Waits for the early load stage so that tile data exists at the window's position.
        while (!gc.loadCompleteEarly)
        {
            yield return null;
        }
        tData = gc.tileInfo.GetTileData(tr.position);
        tData.wallSide = wallSideType.Window;
        // A window that is already destroyed when this runs has its wall tile removed instead of
        // being set up as a window.
        if (!destroyed)
        {
            gc.tileInfo.SetupWindowAtPosition(tr.position.x, tr.position.y, false);
        }
        else
        {
            gc.tileInfo.DestroyWallTileAtPosition(tr.position.x, tr.position.y, false, null);
        }
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        // Tells the attacking agent's melee hitbox that it struck a window.
        if (damagerObject != null && damagerObject.tag == "Agent")
        {
            Agent agent = (Agent)damagerObject;
            agent.melee.meleeHitbox.justHitWindow = true;
        }
        // A hit at or above the threshold (30 from SetVars) removes the window outright. Shards
        // are spawned first only if the glass was still whole, so an already-broken window doesn't
        // scatter them twice.
        if (damageAmount >= damageThreshold)
        {
            if (!broken)
            {
                SpawnShards(damagerObject);
            }
            SpecialWindowDestroy(damagerObject);
            return;
        }
        // A lower hit breaks only unbroken glass; further low hits on broken glass do nothing more
        // here. Breaking lets melee pass, stops followers from being made to attack, and removes
        // the object's agent.
        if (!broken)
        {
            Networkbroken = true;
            meleeCanPass = true;
            NetworkwindowMeleeCanPass = true;
            NetworkhitWindowOnce = true;
            NetworkcantMakeFollowersAttack = true;
            RemoveObjectAgent();
            StartCoroutine(JustDamaged());
            if (prisonObject == 0 && gc.serverPlayer && windowHelper != null)
            {
                // This first noise comes from the helper, is skipped for prison objects and needs
                // a helper to exist. The second noise below comes from the far side.
                gc.spawnerMain.SpawnNoise(windowHelper.tr.position, 2f, windowHelper, "WindowHelper");
            }
            Vector2 position = Vector2.zero;
            // Puts the second noise 0.64 away, opposite the helper's side, and picks the matching
            // sprite. For example, with "N" and a window at (10, 5), the noise goes to (10, 4.36)
            // with the "WindowBroken" sprite. With no matching direction, the noise falls at the
            // world origin.
            string text = windowHelperDir;
            if (text != null)
            {
                if (!(text == "N"))
                {
                    if (!(text == "S"))
                    {
                        if (!(text == "E"))
                        {
                            if (text == "W")
                            {
                                SetObjectSprite("WindowBrokenNS");
                                position = new Vector2(tr.position.x + 0.64f, tr.position.y);
                            }
                        }
                        else
                        {
                            SetObjectSprite("WindowBrokenNS");
                            position = new Vector2(tr.position.x - 0.64f, tr.position.y);
                        }
                    }
                    else
                    {
                        SetObjectSprite("WindowBroken");
                        position = new Vector2(tr.position.x, tr.position.y + 0.64f);
                    }
                }
                else
                {
                    SetObjectSprite("WindowBroken");
                    position = new Vector2(tr.position.x, tr.position.y - 0.64f);
                }
            }
            if (gc.serverPlayer)
            {
                gc.spawnerMain.SpawnNoise(position, 1f, null, null);
            }
            gc.audioHandler.Play(this, "WindowDamage");
            SpawnShards(damagerObject);
            // Sends "SpawnShards" by net ID so that the other side also scatters shards.
            // ObjectAction only does so while broken is still false there.
            gc.playerAgent.objectMult.ObjectAction(objectNetID, "SpawnShards");
            // destroying stays true for one frame, until lowerHitVol clears it and drops the hit
            // noise volume to 1.
            destroying = true;
            StartCoroutine(lowerHitVol());
        }
    }

    public void SpecialWindowDestroy(PlayfieldObject damagerObject)
    {
        // Records the last hitter in Door's static freerAgent before the wall tile is removed.
        Door.freerAgent = lastHitByAgent;
        gc.audioHandler.Play(this, "WindowDamage");
        if (gc.multiplayerMode && gc.serverPlayer)
        {
            // In multiplayer, the server tells other players to remove the wall at this position.
            gc.playerAgent.objectMult.DestroyWall(tr.position, tr.position, false);
        }
        gc.tileInfo.DestroyWallTileAtPosition(tr.position.x, tr.position.y, true, lastHitByAgent);
        gc.tileInfo.SetupWindowAtPosition(tr.position.x, tr.position.y, true);
        TileData tileData = gc.tileInfo.GetTileData(tr.position);
        tileData.wallSide = wallSideType.None;
        reallyDestroyedWindow = true;
        // The helper is taken out of the object dictionary and every object list before it is
        // destroyed, so no list keeps a reference to it. The window itself is then destroyed.
        gc.playfieldObjectDic.Remove(windowHelper.UID);
        gc.objectRealList.Remove(windowHelper);
        gc.objectRealListActive.Remove(windowHelper);
        gc.objectRealListAnimator.Remove(windowHelper);
        gc.objectRealListUpdate.Remove(windowHelper);
        windowHelper.DestroyMe();
        DestroyMe(damagerObject);
        // East- and west-facing windows mark their own tile and the tiles directly above and below
        // as destroyed windows. The server also sends the tile coordinates to clients in
        // multiplayer.
        if (direction == "E" || direction == "W")
        {
            gc.tileInfo.tileArray[tileData.posX, tileData.posY].destroyedWindow = true;
            gc.tileInfo.tileArray[tileData.posX, tileData.posY + 1].destroyedWindow = true;
            gc.tileInfo.tileArray[tileData.posX, tileData.posY - 1].destroyedWindow = true;
            if (gc.serverPlayer && gc.multiplayerMode)
            {
                gc.playerAgent.objectMult.CallRpcDestroyWindow(tileData.posX, tileData.posY);
            }
        }
    }

    public override void DestroyMe()
    {
        base.DestroyMe();
        gc.windowList.Remove(this);
        if (!gc.serverPlayer)
        {
            // Clients clear the window from their tile setup here. On the server,
            // SpecialWindowDestroy has already done this.
            gc.tileInfo.SetupWindowAtPosition(tr.position.x, tr.position.y, true);
        }
        if (direction == "E" || direction == "W")
        {
            TileData tileData = gc.tileInfo.GetTileData(tr.position);
            gc.tileInfo.tileArray[tileData.posX, tileData.posY].destroyedWindow = true;
            gc.tileInfo.tileArray[tileData.posX, tileData.posY + 1].destroyedWindow = true;
            gc.tileInfo.tileArray[tileData.posX, tileData.posY - 1].destroyedWindow = true;
            if (gc.serverPlayer && gc.multiplayerMode)
            {
                gc.playerAgent.objectMult.CallRpcDestroyWindow(tileData.posX, tileData.posY);
            }
        }
    }

    public IEnumerator lowerHitVol()
    {
        yield return null;
        noiseHitVol = 1;
        destroying = false;
        yield break;
    }

    public void SpawnShards(PlayfieldObject damagerObject)
    {
        // Lets melee pass at once, even when a threshold hit destroys the window right afterwards.
        meleeCanPass = true;
        InvItem invItem = new InvItem();
        invItem.invItemName = "Wreckage";
        invItem.SetupDetails(false);
        // A single wreckage item is reused. Its sprite is reloaded before each spawn, giving nine
        // pieces at the window's position: sprites 1 to 5, then 2 to 5 again.
        invItem.LoadItemSprite(objectName + "Wreckage1");
        gc.spawnerMain.SpawnWreckage(tr.position, invItem, this, damagerObject, false);
        invItem.LoadItemSprite(objectName + "Wreckage2");
        gc.spawnerMain.SpawnWreckage(tr.position, invItem, this, damagerObject, false);
        invItem.LoadItemSprite(objectName + "Wreckage3");
        gc.spawnerMain.SpawnWreckage(tr.position, invItem, this, damagerObject, false);
        invItem.LoadItemSprite(objectName + "Wreckage4");
        gc.spawnerMain.SpawnWreckage(tr.position, invItem, this, damagerObject, false);
        invItem.LoadItemSprite(objectName + "Wreckage5");
        gc.spawnerMain.SpawnWreckage(tr.position, invItem, this, damagerObject, false);
        invItem.LoadItemSprite(objectName + "Wreckage2");
        gc.spawnerMain.SpawnWreckage(tr.position, invItem, this, damagerObject, false);
        invItem.LoadItemSprite(objectName + "Wreckage3");
        gc.spawnerMain.SpawnWreckage(tr.position, invItem, this, damagerObject, false);
        invItem.LoadItemSprite(objectName + "Wreckage4");
        gc.spawnerMain.SpawnWreckage(tr.position, invItem, this, damagerObject, false);
        invItem.LoadItemSprite(objectName + "Wreckage5");
        gc.spawnerMain.SpawnWreckage(tr.position, invItem, this, damagerObject, false);
    }

    public bool Networkbroken
    {
        get
        {
            return broken;
        }
        [param: In]
        set
        {
            // Each SyncVar setter marks its own distinct dirty bit. OnSerialize and OnDeserialize
            // test these same masks, so a field's mask must match in all three places.
            SetSyncVar(value, ref broken, 1048576u);
        }
    }

    public bool NetworkhitWindowOnce
    {
        get
        {
            return hitWindowOnce;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref hitWindowOnce, 2097152u);
        }
    }

    public Vector3 NetworkwindowHelperPosition
    {
        get
        {
            return windowHelperPosition;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref windowHelperPosition, 4194304u);
        }
    }

    public bool NetworkwindowMeleeCanPass
    {
        get
        {
            return windowMeleeCanPass;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref windowMeleeCanPass, 8388608u);
        }
    }


    void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag;
        bool result = base.OnSerialize(writer, forceAll);
        // A full send writes all four fields in a fixed order with no bit header. OnDeserialize's
        // initialState branch reads them in that same order.
        if (forceAll)
        {
            writer.Write(broken);
            writer.Write(hitWindowOnce);
            writer.Write(windowHelperPosition);
            writer.Write(windowMeleeCanPass);
            return true;
        }
        flag = false;
        if ((syncVarDirtyBits & 1048576u) != 0u)
        {
            if (!flag)
            {
                // The dirty-bit header is written once, before the first changed field, and the
                // fields follow in mask order. The reader decodes the header and reads back only
                // the fields whose bits are set.
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(broken);
        }
        if ((syncVarDirtyBits & 2097152u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(hitWindowOnce);
        }
        if ((syncVarDirtyBits & 4194304u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(windowHelperPosition);
        }
        if ((syncVarDirtyBits & 8388608u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(windowMeleeCanPass);
        }
        if (!flag)
        {
            // With none of these bits set, the dirty bits are still written, so the reader always
            // finds a header where it expects one.
            writer.WritePackedUInt32(syncVarDirtyBits);
        }
        return flag || result;
    }


    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
        if (initialState)
        {
            broken = reader.ReadBoolean();
            hitWindowOnce = reader.ReadBoolean();
            windowHelperPosition = reader.ReadVector3();
            windowMeleeCanPass = reader.ReadBoolean();
            return;
        }
        // Reads the header written by OnSerialize and reads the fields in the same order. Fields
        // whose bits are clear keep their current values.
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1048576) != 0)
        {
            broken = reader.ReadBoolean();
        }
        if ((num & 2097152) != 0)
        {
            hitWindowOnce = reader.ReadBoolean();
        }
        if ((num & 4194304) != 0)
        {
            windowHelperPosition = reader.ReadVector3();
        }
        if ((num & 8388608) != 0)
        {
            windowMeleeCanPass = reader.ReadBoolean();
        }
    }
}
