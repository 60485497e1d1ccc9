/*
 * A hazard wall piece that holds a tile, damages players and bouncy agents that touch it, and can
 * free prisoners when destroyed. After level setup, StartLate marks its tile as a barbed-wire wall
 * and removes the object if another barbed wire already overlaps it. Otherwise it orients the
 * sprite and collider from neighbouring walls, neighbouring barbed wire and its own direction.
 * Collisions pass to MyCollision, which uses the static recentlyHitAgents list to hit an agent at
 * most once per 0.1 seconds. DestroyMe clears the tile's wall material, updates the minimap, and
 * marks or frees locked prison doors that belong to the same prison and starting chunk.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Networking;

public class BarbedWire : ObjectReal
{
    /// <summary>
    /// One static list shared by every barbed wire. Each SetVars call replaces it with a new empty
    /// list, which drops any cooldown entries still pending.
    /// </summary>
    public static List<Agent> recentlyHitAgents;

    public BarbedWire()
    {
    }

    public void SetVars()
    {
        // Makes the piece act as a wall that has no light, cannot be interacted with, and lets
        // bullets through while hurting on touch.
        colliderSize = "Wide";
        NetworknoLight = true;
        Networkinteractable = false;
        bulletsCanPass = true;
        NetworkdamageAccumulates = true;
        NetworkdamageThreshold = 15;
        NetworkhazardDamage = 5;
        damageOnTouch = true;
        NetworkcantMakeFollowersAttack = true;
        NetworkfireProof = true;
        collidersDontDisappear = true;
        mouseable = false;
        simpleObject = true;
        objectWall = true;
        recentlyHitAgents = new List<Agent>();
        noStrikesIfDestroyed = true;
        alwaysVisibleRogueVision = true;
        customShadowLate = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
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

    protected override void Start()
    {
        base.Start();
        StartCoroutine(StartLate());
    }

    private IEnumerator StartLate()
    {
        // Wait until the level is generated
        while (gc.loadLevel.startedSetupMore == false)
        {
            yield return null;
        }

        // Set the motherTile as barbed wire
        TileData motherTileData = gc.tileInfo.GetTileData(tr.position);
        // Two separate records are updated: the tile data gets a Bars wall side, and the tilemap
        // cell found through GetTileAtPosition gets the BarbedWire wall material.
        motherTileData.wallSide = wallSideType.Bars;
        int motherX = 0;
        int motherY = 0;
        gc.tileInfo.tilemapWalls.GetTileAtPosition(new Vector2(transform.position.x, transform.position.y), out motherX, out motherY);
        gc.tileInfo.tileArray[motherX, motherY].wallMaterial = wallMaterialType.BarbedWire;

        // Check to make sure no barbed wire is there
        GameObject otherBarbedWire = gc.tileInfo.IsOverlappingObject(tr.position, "ObjectReal", "BarbedWire");
        bool foundOtherBarbedWire = false;
        // The overlap check can return this wire itself, so only a different object counts as a
        // duplicate.
        if ((otherBarbedWire != null) && (otherBarbedWire != gameObject))
        {
            // Destroy the barbed wire, because there is already one there
            foundOtherBarbedWire = true;
            // The rest of the method is skipped through foundOtherBarbedWire rather than by
            // returning.
            RemoveMe();
        }

        // Rotate if necessary
        if (foundOtherBarbedWire == false)
        {
            // The wire runs north–south if a wall or another barbed wire sits 0.64 above or below
            // it, or if it faces E or W. It then gets a 0.24 × 0.64 collider and is moved up 0.24.
            // Otherwise the collider is 0.64 × 0.2, offset 0.02 up.
            if ((gc.tileInfo.IsOverlapping(new Vector2(tr.position.x, tr.position.y + 0.64f), "Wall")) || (gc.tileInfo.IsOverlapping(new Vector2(tr.position.x, tr.position.y - 0.64f), "Wall")))
            {
                SetObjectSprite("BarbedWireNS20");
                objectCollider.offset = new Vector2(0f, 0f);
                objectCollider.size = new Vector2(0.24f, 0.64f);
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.24f, transform.position.z);
            }
            else if ((gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y + 0.64f), "ObjectReal", "BarbedWire")) || (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y - 0.64f), "ObjectReal", "BarbedWire")))
            {
                SetObjectSprite("BarbedWireNS20");
                objectCollider.offset = new Vector2(0f, 0f);
                objectCollider.size = new Vector2(0.24f, 0.64f);
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.24f, transform.position.z);
            }
            else if (direction == "E" || direction == "W")
            {
                SetObjectSprite("BarbedWireNS20");
                objectCollider.offset = new Vector2(0f, 0f);
                objectCollider.size = new Vector2(0.24f, 0.64f);
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.24f, transform.position.z);
            }
            else
            {
                objectCollider.size = new Vector2(0.64f, 0.2f);
                objectCollider.offset = new Vector2(0f, 0.02f);
            }
    
            // Networking
            NetworkstartingBoxColliderOffset = objectCollider.offset;
            NetworkstartingBoxColliderSize = objectCollider.size;

            // Find an agent close by
            counterAgent = null;
            for (int i = 0; i < gc.agentList.Count; i++)
            {
                Agent agent = gc.agentList[i];
                if (Vector2.Distance(tr.position, agent.tr.position) < 0.74f)
                {
                    counterAgent = agent;
                    break;
                }
            }
            // Called after any position shift above, so it works from the final position.
            AdjustZ();
        }
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
    {
        base.ObjectCollide(collidingObject, isTrigger);
        MyCollision(collidingObject);
    }

    public void MyCollision(PlayfieldObject collidingObject)
    {
        // The cast relies on the "Agent" tag only being on Agent objects.
        if (collidingObject.CompareTag("Agent"))
        {
            // Hit Agent
            Agent hitAgent = (Agent)collidingObject;

            // Don't hit agents recently hit
            if (recentlyHitAgents.Contains(hitAgent) == true)
            {
                return;
            }

            // Don't make them bleed if you're the server, and they're a non-local player
            if (gc.serverPlayer == true && hitAgent.isPlayer > 0 && hitAgent.localPlayer == false)
            {
                return;
            }

            // Don't make them bleed unless you're the server, or its a local agent
            if (gc.serverPlayer == false && hitAgent.localPlayer == false)
            {
                return;
            }

            // You only get cut if you're not a ghost, object or dead
            if (hitAgent.objectAgent == false && hitAgent.disappeared == false && hitAgent.ghost == false && hitAgent.dead == false)
            {
                // Only players and bouncy agents are hurt; other agents touch the wire without
                // effect.
                if (hitAgent.isPlayer != 0 || hitAgent.bouncy == true)
                {
                    hitAgent.Damage(this);
                    // Non-bouncy agents are knocked away with a force of 40; bouncy agents only
                    // take the damage.
                    if (hitAgent.bouncy == false)
                    {
                        // Bouncy agents stay where they are
                        hitAgent.movement.KnockBack(gameObject, 40f, this);
                    }
                    gc.audioHandler.Play(hitAgent, "MeleeHitAgentCutSmallClients");
                    // An agent pressed against the wire is hurt at most once per 0.1 seconds
                    // rather than on every collision callback.
                    StartCoroutine(RecentlyHit(hitAgent));
                }
            }
        }
    }

    private IEnumerator RecentlyHit(Agent myAgent)
    {
        recentlyHitAgents.Add(myAgent);
        yield return new WaitForSeconds(0.1f);
        recentlyHitAgents.Remove(myAgent);
    }

    public override void DestroyMe(PlayfieldObject damagerObject)
    {
        // Remove the wall on the current tile underneath
        TileData barbedWireTileData = gc.tileInfo.GetTileData(tr.position);
        // Clearing the wall material and refreshing that minimap tile makes the tile stop counting
        // as a barbed-wire wall.
        barbedWireTileData.wallMaterial = wallMaterialType.None;
        gc.minimap.UpdateMiniMapTile(barbedWireTileData.posX, barbedWireTileData.posY);

        // Destroy doors and windows
        gc.tileInfo.DestroyDoorsWindowsNearWalls(tr.position.x, tr.position.y, lastHitByAgent);

        // Destroy me
        base.DestroyMe(damagerObject);

        // Free prison if you can
        for (int i = 0; i < gc.objectRealList.Count; i++)
        {
            ObjectReal wall = gc.objectRealList[i];
            if (wall.objectName == "Door")
            {
                Door doorReal = (Door)wall;
                if (doorReal.locked == true && doorReal.prisonDoor == prisonObject && doorReal.startingChunk == startingChunk)
                {
                    // The door frees its prisoner only while prisonWallDown is false, and every
                    // matching locked door gets the flag set. Destroying a second wire of the same
                    // prison therefore frees no one again.
                    if (doorReal.prisonObject > 0 && doorReal.prisonWallDown == false)
                    {
                        // Free if its prisoner, and wall has not been freed yet
                        Door.freerAgent = lastHitByAgent;
                        doorReal.FreeFromPrison("Wall");
                    }
                    doorReal.prisonWallDown = true;
                }
            }
        }
    }

    private void UNetVersion()
    {
    }

    /// <summary>
    /// The wire writes no fields of its own, so the result is just the base result ORed with false.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = default;
        bool num = base.OnSerialize(writer, forceAll);
        return flag | num;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
