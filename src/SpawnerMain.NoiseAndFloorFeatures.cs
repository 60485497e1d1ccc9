/*
 * Spawns noise objects and floor features (holes, water and conveyor belts) and hands off to the
 * danger spawner for SpawnerMain. On a multiplayer client, a noise is first forwarded through the
 * local player's objectMult as network IDs and then also spawned locally. Floor features are
 * instantiated at a fixed z depth with identity rotation, and their BoxCollider2D is sized from a
 * scale counted in 0.64-unit tiles before the object is nudged up by 0.24. Holes and belts can get
 * a Danger, and the Late coroutines poll a gc loading flag once per frame before calling the
 * regular spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class SpawnerMain : MonoBehaviour
{
    public Noise SpawnNoise(Vector3 noisePos, float noiseVolume, PlayfieldObject sourceObject, string noiseType, Agent searchAgentSource, bool dontAttract, Agent targetAgent)
    {
        
        if (gc.multiplayerMode)
        {
            // Only a non-server client forwards the noise; null references become
            // NetworkInstanceId.Invalid, and execution falls through so the noise is still spawned
            // locally below.
            if (!gc.serverPlayer)
            {
                NetworkInstanceId sourceObjectID = NetworkInstanceId.Invalid;
                NetworkInstanceId searchAgentSourceID = NetworkInstanceId.Invalid;
                NetworkInstanceId targetAgentID = NetworkInstanceId.Invalid;

                if (sourceObject != null)
                {
                    sourceObjectID = sourceObject.objectNetID;
                }

                if (searchAgentSource != null)
                {
                    searchAgentSourceID = searchAgentSource.objectNetID;
                }

                if (targetAgent != null)
                {
                    targetAgentID = targetAgent.objectNetID;
                }

                gc.playerAgent.objectMult.SpawnNoise(noisePos, noiseVolume, sourceObjectID, noiseType, searchAgentSourceID, dontAttract, targetAgentID);
            }
        }

        // The spawned object always sits at z -5, while curPosition keeps the caller's full
        // noisePos including its original z.
        Vector3 castedNoisePos = new Vector3(noisePos.x, noisePos.y, -5.0f);
        
        Noise newNoise = noisePrefab.Spawn(castedNoisePos);
        newNoise.playfieldObject = sourceObject;
        if (sourceObject != null)
        {
            // Records where the source stood at the moment of the noise, separate from the live
            // reference assigned above.
            newNoise.playfieldObjectPos = sourceObject.tr.position;
        }
        if (searchAgentSource != null)
        {
            newNoise.searchAgentSource = searchAgentSource;
        }
        newNoise.dontAttract = dontAttract;
        newNoise.targetAgent = targetAgent;

        newNoise.volume = noiseVolume;
        newNoise.type = noiseType;
        newNoise.curPosition = noisePos;
        // Setup is called last, once every field above has been assigned.
        newNoise.SetupNoise();

        return newNoise;
    }

    /// <summary>
    /// Yields one frame at a time until startedSetupMore is true, then spawns; the Hole returned by
    /// SpawnHole is discarded.
    /// </summary>
    public IEnumerator SpawnHoleLate(PlayfieldObject playfieldObject, Vector3 holePos, Vector3 holeScale, Quaternion holeRot, bool spawnDanger, bool networkHole)
    {
        while (!gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }
        SpawnHole(playfieldObject, holePos, holeScale, holeRot, spawnDanger, networkHole);
    }

    public Hole SpawnHole(PlayfieldObject playfieldObject, Vector3 holePos, Vector3 holeScale, Quaternion holeRot, bool spawnDanger = false, bool networkHole = true)
    {
        Vector3 castHolePos = new Vector3(holePos.x, holePos.y, -0.7f);
        GameObject spawnObj = gc.spawnerMain.holePrefab;
        if (networkHole)
        {
            spawnObj = gc.spawnerMain.holeNetworkPrefab;
        }
        // The object is always spawned unrotated; holeRot only decides below whether the
        // collider's width and height come from scale x or y.
        GameObject newHoleObj = Instantiate(spawnObj, castHolePos, Quaternion.Euler(0, 0, 0));
        Hole newHole = newHoleObj.GetComponent<Hole>();
        BoxCollider2D holeBox = newHoleObj.GetComponent<BoxCollider2D>();

        // A positive quaternion z swaps the axes. Example: scale (3,2) unrotated gives
        // (3*0.64-0.64, 2*0.64-0.48) = (1.28, 0.8); rotated gives (0.64, 1.44).
        if (holeRot.z > 0)
        {
            holeBox.size = new Vector2(holeScale.y * 0.64f - 0.64f, holeScale.x * 0.64f - 0.48f);
        }
        else
        {
            holeBox.size = new Vector2(holeScale.x * 0.64f - 0.64f, holeScale.y * 0.64f - 0.48f);
        }

        // Raises the object 0.24 after the collider is sized; the collider size itself does not
        // change.
        newHoleObj.transform.position = new Vector3(newHoleObj.transform.position.x, newHoleObj.transform.position.y + 0.24f, newHoleObj.transform.position.z);

        // The no-walk zone is 0.64 larger on each axis than the hole collider, so the (1.28, 0.8)
        // example becomes (1.92, 1.44).
        newHole.noWalkZone.size = new Vector2(newHoleObj.GetComponent<BoxCollider2D>().size.x + 0.64f, newHoleObj.GetComponent<BoxCollider2D>().size.y + 0.64f);
        newHole.playfieldObject = playfieldObject;

        if (spawnDanger)
        {
            newHole.danger = gc.spawnerMain.SpawnDanger(newHole, "Hole", "HoleSize");
        }

        // Network spawning happens only on the server and only for network holes; this path reads
        // playfieldObject.objectName, so playfieldObject must be non-null here, while elsewhere a
        // null is simply stored.
        if (gc.multiplayerMode && gc.serverPlayer)
        {
            if (networkHole)
            {
                newHole.NetworkobjectHoleType = playfieldObject.objectName;
                NetworkServer.Spawn(newHole.gameObject);
            }
        }
        return newHole;

    }

    public Water SpawnWater(PlayfieldObject playfieldObject, Vector3 waterPos, Vector3 waterScale, Quaternion waterRot, bool spawnDanger, Chunk myChunk)
    {
        Vector3 castWaterPos = new Vector3(waterPos.x, waterPos.y, -0.7f);
        GameObject newWaterObj = Instantiate(gc.spawnerMain.waterPrefab, castWaterPos, Quaternion.Euler(0, 0, 0));
        Water newWater = newWaterObj.GetComponent<Water>();
        BoxCollider2D waterBox = newWaterObj.GetComponent<BoxCollider2D>();

        // Water grows the scale instead of shrinking it: scale (3,2) unrotated gives (3*0.64+1.28,
        // 2*0.64+0.64) = (3.2, 1.92).
        if (waterRot.z > 0)
        {
            waterBox.size = new Vector2(waterScale.y * 0.64f + 1.28f, waterScale.x * 0.64f + 0.64f);
        }
        else
        {
            waterBox.size = new Vector2(waterScale.x * 0.64f + 1.28f, waterScale.y * 0.64f + 0.64f);
        }

        newWaterObj.transform.position = new Vector3(newWaterObj.transform.position.x, newWaterObj.transform.position.y + 0.24f, newWaterObj.transform.position.z);
        BoxCollider2D waterNoWalk = newWaterObj.transform.Find("WaterNoWalkZone").GetComponent<BoxCollider2D>();
        // The water's no-walk child is found by name and always switched off, so a missing child
        // named WaterNoWalkZone would throw here.
        waterNoWalk.gameObject.SetActive(false);
        
        newWater.playfieldObject = playfieldObject;
        // For water the chunk is optional and hasStartingChunkReal marks whether one was given;
        // the belt spawner below dereferences myChunk with no check, so it needs a chunk.
        if (myChunk != null)
        {
            newWater.hasStartingChunkReal = true;
            newWater.NetworkstartingChunk = myChunk.chunkID;
            newWater.startingChunkReal = myChunk;
        }
        return newWater;


    }

    public ConveyorBelt SpawnConveyorBelt(PlayfieldObject playfieldObject, Vector3 beltPos, Vector3 beltScale, Quaternion beltRot, string myDir, bool spawnDanger, Chunk myChunk)
    {
        Vector3 castBeltPos = new Vector3(beltPos.x, beltPos.y, -0.7f);
        GameObject newBeltObj = Instantiate(gc.spawnerMain.conveyorBeltPrefab, castBeltPos, Quaternion.Euler(0, 0, 0));
        ConveyorBelt newBelt = newBeltObj.GetComponent<ConveyorBelt>();
        BoxCollider2D beltBox = newBeltObj.GetComponent<BoxCollider2D>();

        // Both axes lose 0.32 from the tile length: scale (4,1) unrotated gives (2.24, 0.32).
        if (beltRot.z > 0)
        {
            beltBox.size = new Vector2(beltScale.y * 0.64f - 0.32f, beltScale.x * 0.64f - 0.32f);
        }
        else
        {
            beltBox.size = new Vector2(beltScale.x * 0.64f - 0.32f, beltScale.y * 0.64f - 0.32f);
        }

        // These bounds use beltPos before the 0.24 upward shift below. Example: beltPos.y 10 with
        // size.y 0.32 gives minY 9.84 and maxY 10.16, while the object ends up at y 10.24.
        newBelt.minX = beltPos.x - beltBox.size.x / 2;
        newBelt.maxX = beltPos.x + beltBox.size.x / 2;

        newBelt.minY = beltPos.y - beltBox.size.y / 2;
        newBelt.maxY = beltPos.y + beltBox.size.y / 2;

        newBeltObj.transform.position = new Vector3(newBeltObj.transform.position.x, newBeltObj.transform.position.y + 0.24f, newBeltObj.transform.position.z);

        newBelt.direction = myDir;

        BoxCollider2D beltNoWalk = newBeltObj.transform.Find("BeltNoWalkZone").GetComponent<BoxCollider2D>();

        TileData myTileData = null;

        // For each direction, the tile 0.32 past the belt's leading collider edge is checked. If
        // it is dangerous or a hole, the no-walk zone becomes a 1.92-deep strip, 0.64 wider than
        // the belt, at that end; otherwise the zone is disabled and no danger is spawned. Any
        // other direction string leaves the zone as the prefab has it and keeps spawnDanger.
        switch (newBelt.direction)
        {
            case "N":
                myTileData = gc.tileInfo.GetTileData(new Vector3(newBeltObj.transform.position.x, newBeltObj.GetComponent<BoxCollider2D>().bounds.max.y + 0.32f, 0));
                if (myTileData.dangerousToWalk || myTileData.hole)
                {
                    beltNoWalk.size = new Vector2(newBeltObj.GetComponent<BoxCollider2D>().size.x + 0.64f, 1.92f);
                    // Offsets the strip center by half the belt length minus half the strip's
                    // 1.92, so its outer edge meets the belt's north edge if the zone started
                    // centered on the belt.
                    beltNoWalk.transform.position = new Vector2(beltNoWalk.transform.position.x, beltNoWalk.transform.position.y + (newBeltObj.GetComponent<BoxCollider2D>().size.y) / 2 - 0.96f);
                }
                else
                {
                    beltNoWalk.enabled = false;
                    spawnDanger = false;
                }
                break;
            case "S":
                myTileData = gc.tileInfo.GetTileData(new Vector3(newBeltObj.transform.position.x, newBeltObj.GetComponent<BoxCollider2D>().bounds.min.y - 0.32f, 0));
                if (myTileData.dangerousToWalk || myTileData.hole)
                {
                    beltNoWalk.size = new Vector2(newBeltObj.GetComponent<BoxCollider2D>().size.x + 0.64f, 1.92f);
                    // Mirror of the north case: the strip's center moves down so its outer edge
                    // meets the belt's south edge.
                    beltNoWalk.transform.position = new Vector2(beltNoWalk.transform.position.x, beltNoWalk.transform.position.y - (newBeltObj.GetComponent<BoxCollider2D>().size.y) / 2 + 0.96f);
                }
                else
                {
                    beltNoWalk.enabled = false;
                    spawnDanger = false;
                }
                break;
            case "E":
                myTileData = gc.tileInfo.GetTileData(new Vector3(newBeltObj.GetComponent<BoxCollider2D>().bounds.max.x + 0.32f, newBeltObj.transform.position.y, 0));
                if (myTileData.dangerousToWalk || myTileData.hole)
                {
                    beltNoWalk.size = new Vector2(1.92f, newBeltObj.GetComponent<BoxCollider2D>().size.y + 0.64f);
                    // Same placement along x: the strip is 1.92 wide and moves toward the east
                    // edge.
                    beltNoWalk.transform.position = new Vector2(beltNoWalk.transform.position.x + (newBeltObj.GetComponent<BoxCollider2D>().size.x) / 2 - 0.96f, beltNoWalk.transform.position.y);
                }
                else
                {
                    beltNoWalk.enabled = false;
                    spawnDanger = false;
                }
                break;
            case "W":
                myTileData = gc.tileInfo.GetTileData(new Vector3(newBeltObj.GetComponent<BoxCollider2D>().bounds.min.x - 0.32f, newBeltObj.transform.position.y, 0));
                if (myTileData.dangerousToWalk || myTileData.hole)
                {
                    beltNoWalk.size = new Vector2(1.92f, newBeltObj.GetComponent<BoxCollider2D>().size.y + 0.64f);
                    beltNoWalk.transform.position = new Vector2(beltNoWalk.transform.position.x - (newBeltObj.GetComponent<BoxCollider2D>().size.x) / 2 + 0.96f, beltNoWalk.transform.position.y);
                }
                else
                {
                    beltNoWalk.enabled = false;
                    spawnDanger = false;
                }
                break;
            default:
                break;
        }

        newBelt.NetworkstartingChunk = myChunk.chunkID;
        newBelt.startingChunkReal = myChunk;
        newBelt.NetworkstartingChunkRealDescription = myChunk.description;
        // A belt in a Mall chunk never gets a no-walk zone or danger, whatever the tile check
        // above decided.
        if (newBelt.startingChunkRealDescription == "Mall")
        {
            beltNoWalk.enabled = false;
            spawnDanger = false;
        }

        newBelt.playfieldObject = playfieldObject;
        newBelt.noWalkZone = beltNoWalk;
        if (spawnDanger)
        {
            // The belt's danger is marked noFlee before it is stored on the belt.
            Danger newDanger = gc.spawnerMain.SpawnDanger(newBelt, "ConveyorBelt", "ConveyorBeltSize");
            newDanger.noFlee = true;
            newBelt.danger = newDanger;
        }
        return newBelt;
    }
    /// <summary>
    /// Convenience overload that spawns a danger with no target agent.
    /// </summary>
    public Danger SpawnDanger(PlayfieldObject playfieldObject, string dangerType, string dangerSize)
    {
        return SpawnDanger(playfieldObject, dangerType, dangerSize, null);
    }

    /// <summary>
    /// Waits for gc.loadComplete, a later point than the startedSetupMore flag used by
    /// SpawnHoleLate, then spawns the danger with its target.
    /// </summary>
    IEnumerator SpawnDangerLate(PlayfieldObject playfieldObject, string dangerType, string dangerSize, Agent dangerTarget)
    {
        while (!gc.loadComplete)
        {
            yield return null;
        }
        SpawnDanger(playfieldObject, dangerType, dangerSize, dangerTarget);
    }





}
