/*
 * Spawner subclass that turns a chosen agent name into a live Agent at the spawner's position. On
 * a client outside HomeBase, Awake marks the spawner spawned and removes it once level setup has
 * moved on. spawn(string) may swap or drop the name depending on the tile, nearby gang members,
 * theme and cop settings, then gets the agent from a pool or the agent prefab. It then copies
 * chunk, owner and scenario data onto the agent and picks a facing from the open tiles or from the
 * authored direction adjusted for chunk flips and rotation. In multiplayer it also sets up
 * relations and network spawning before destroying the spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Networking;

public class SpawnerAgent : Spawner {

    public string defaultGoal;
    public int protectsProperty;
    public int patrolNum;
    /// <summary>
    /// Authored facing made of N, S, E and W letters; when empty, spawn fills it from the
    /// surrounding walls.
    /// </summary>
    public string direction;    

    // Use this for initialization
    protected override void Awake () {
        base.Awake();

        // The multiple-in-chunk and multiple-in-scene groups compare this value, so agent spawners
        // only share names with other agent spawners.
        spawnerType = "Agent";

        // Marking spawned first keeps this spawner out of every group-propagation loop in
        // DetermineSpawnType.
        if (!gc.serverPlayer && gc.levelType != "HomeBase")
        {
            spawned = true;
            StartCoroutine(WaitToDestroy());
        }
    }

    /// <summary>
    /// Polls once per frame until loadLevel.startedSetupMore is true, then destroys the spawner.
    /// </summary>
    private IEnumerator WaitToDestroy()
    {
        while (!gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Called by DetermineSpawnType with the resolved name; the resulting agent inherits the
    /// spawner's chunk, owner and scenario data.
    /// </summary>
    public override void spawn(string agentName)
    {
        // no agents (or most agents) spawn on holes and tracks, set spawned to true so you don't respawn
        TileData td = gc.tileInfo.GetTileData(transform.position);
        // Dangerous tiles stop every agent except Bouncer; holes and tracks stop all agents.
        // spawned is set so no group forwards a name to this spawner.
        if((td.dangerousToWalk && agentName != "Bouncer") || td.hole || td.tracks)
        {
            spawned = true;
            Destroy(gameObject);
            return;
        }

        // Set up chunk dir
        Chunk curChunk = transform.parent.GetComponent<Chunk>();
        // Agent spawners may sit one or two levels below the chunk, so the grandparent is tried
        // when the parent has none.
        if(curChunk == null)
            curChunk = transform.parent.transform.parent.GetComponent<Chunk>();

        if(agentName == "Gangbanger" || agentName == "GangbangerB")
        {
            for(int i = 0; i < gc.agentList.Count; i++)
            {
                Agent ag = gc.agentList[i];

                // Looks for an agent of the other gang in the same starting chunk; on the first
                // match, gc.percentChance(66) decides whether to switch to that gang's name, and
                // the search stops either way.
                if((agentName == "Gangbanger" && ag.agentName == "GangbangerB") || (agentName == "GangbangerB" && ag.agentName == "Gangbanger"))
                {
                    if(ag.startingChunk == startingChunk)
                    {
                        if (gc.percentChance(66))
                        {
                            if (agentName == "Gangbanger")
                            {
                                agentName = "GangbangerB";
                            }
                            else
                            {
                                agentName = "Gangbanger";
                            }
                        }
                        break;
                    }
                }
            }
        }
        else if(agentName == "CopB")
        {
            // CopB always becomes Cop2; in themes 4 and 5 a plain Cop becomes Cop2 as well.
            agentName = "Cop2";
        }
        else if(gc.levelTheme == 4 || gc.levelTheme == 5)
        {            
            if (agentName == "Cop")
            {
                agentName = "Cop2";
            }
        }

        // Runs after the cop swaps, so a CopB, or a Cop in themes 4 and 5, can end up as a
        // Gangbanger.
        if(agentName == "Cop2" && gc.loadLevel.replaceCopWithGangbanger)
        {
            agentName = "Gangbanger";
        }

        Vector3 spawnPos = new Vector3(transform.position.x, transform.position.y, 0);

        GameObject objectSpawn = null;
        // With pooling on, the pool gets the agent name; otherwise a generic agent prefab is
        // instantiated and only named afterward.
        if (gc.agentPools)
        {
            objectSpawn = gc.poolsScene.SpawnAgent(agentName, spawnPos);
        }
        else
        {
            objectSpawn = Instantiate(loadLevel.agentPrefab, spawnPos, Quaternion.Euler(0, 0, 0));
        }

        Agent agent = objectSpawn.GetComponent<Agent>();

        agent.name = agentName + " (" + agent.UID + ")";
        agent.NetworkagentName = agentName;
        agent.NetworkobjectName = agentName;
        agent.mult_NotPlayer = false;

        // ownedByID is used only when ownerID is 0 and ownedByID is set; otherwise ownerID is
        // copied, even when it is 0.
        if (ownedByID != 0 && ownerID == 0)
        {
            agent.ownerID = ownedByID;
        }
        else
        {
            agent.ownerID = ownerID;
        }

        agent.SetDefaultGoal(defaultGoal);
        agent.patrolNum = patrolNum;
        agent.NetworkstartingChunk = startingChunk;
        agent.curChunk = startingChunk;        
        agent.startingChunkReal = curChunk;
        if (agent.startingChunkReal != null)
        {
            agent.hasStartingChunkReal = true;
        }
        // These read curChunk directly, so the chunk lookup above must have found a Chunk.
        agent.NetworkstartingChunkRealDescription = curChunk.description;
        agent.NetworkstartingSector = curChunk.sector;
        agent.chunkFunctionType = curChunk.functionType;
        agent.NetworkstartingPosition = transform.position;
        agent.scenarioChoice = scenarioChoice;
        agent.extraVar = extraVar;
        agent.objectMult.NetworkmodProtectsProperty = protectsProperty;
        agent.important = important;
        agent.spawnedInChunk = true;

        agent.SetTraversable("Normal");

        // Scales the agent to 0.66 of its size on x and y, keeping z at 1.
        if (gc.scaledDown)
            agent.tr.localScale = new Vector3(.66f, .66f, 1f);

        int dirAngle = 0;
        string dir = "";

        if(direction == "")
        {
            // The facing is read from the placed tiles, so the chunk flip and rotation adjustments
            // below are skipped.
            skipRotations = true;

            int tileX;
            int tileY;

            tilemapWalls.GetTileAtPosition(new Vector2(transform.position.x, transform.position.y), out tileX, out tileY);

            // A tile index above 157 on either axis counts as off the map: both the spawner and
            // the agent are removed, and spawned is set.
            if(tileX > 157 || tileY > 157)
            {
                Debug.LogError(agent + " out of bounds in " + agent.startingChunkReal);
                spawned = true;
                Debug.LogError("DESTROY2");
                Destroy(gameObject);
                agent.DestroyMe();
                return;
            }

            // A side counts as open when the two nearest tiles that way have no wall. Letters are
            // appended in N, S, E, W order, so the switch below gets strings such as NE or NSW.
            if(tileInfo.tileArray[tileX, tileY + 1].wallMaterial == wallMaterialType.None && tileInfo.tileArray[tileX, tileY + 2].wallMaterial == wallMaterialType.None)
            {
                direction += "N";
            }
            if (tileInfo.tileArray[tileX, tileY - 1].wallMaterial == wallMaterialType.None && tileInfo.tileArray[tileX, tileY - 2].wallMaterial == wallMaterialType.None)
            {
                direction += "S";
            }
            if (tileInfo.tileArray[tileX + 1, tileY].wallMaterial == wallMaterialType.None && tileInfo.tileArray[tileX + 2, tileY].wallMaterial == wallMaterialType.None)
            {
                direction += "E";
            }
            if (tileInfo.tileArray[tileX - 1, tileY].wallMaterial == wallMaterialType.None && tileInfo.tileArray[tileX - 2, tileY].wallMaterial == wallMaterialType.None)
            {
                direction += "W";
            }

            // last resort -- check 1 tile only
            if(direction == "")
            {
                // If no side has two open tiles, a single wall-free neighbor is enough.
                if (tileInfo.tileArray[tileX, tileY + 1].wallMaterial == wallMaterialType.None)
                {
                    direction += "N";
                }
                if (tileInfo.tileArray[tileX, tileY - 1].wallMaterial == wallMaterialType.None)
                {
                    direction += "S";
                }
                if (tileInfo.tileArray[tileX + 1, tileY].wallMaterial == wallMaterialType.None)
                {
                    direction += "E";
                }
                if (tileInfo.tileArray[tileX - 1, tileY].wallMaterial == wallMaterialType.None)
                {
                    direction += "W";
                }
            }
        }

        // Each ordered letter combination maps to an equal random choice among its letters;
        // Random.Range(0, n) with ints returns 0 to n-1, so the 3-way switches pick from 0, 1 or
        // 2.
        switch (direction)
        {
            case "N":
                dir = "N";
                break;
            case "S":
                dir = "S";
                break;
            case "E":
                dir = "E";
                break;
            case "W":
                dir = "W";
                break;
            case "NSE":
                switch (Random.Range(0, 3))
                {
                    case 0: dir = "N"; break;
                    case 1: dir = "S"; break;
                    case 2: dir = "E"; break;
                    default: dir = "N"; break;
                }
                break;
            case "NSW":
                switch (Random.Range(0, 3))
                {
                    case 0: dir = "N"; break;
                    case 1: dir = "S"; break;
                    case 2: dir = "W"; break;
                    default: dir = "N"; break;
                }
                break;
            case "NEW":
                switch (Random.Range(0, 3))
                {
                    case 0: dir = "N"; break;
                    case 1: dir = "E"; break;
                    case 2: dir = "W"; break;
                    default: dir = "N"; break;
                }
                break;
            case "SEW":
                switch (Random.Range(0, 3))
                {
                    case 0: dir = "S"; break;
                    case 1: dir = "E"; break;
                    case 2: dir = "W"; break;
                    default: dir = "S"; break;
                }
                break;
            case "NE":
                switch (Random.Range(0, 2))
                {
                    case 0: dir = "N"; break;
                    case 1: dir = "E"; break;
                    default: dir = "N"; break;
                }
                break;
            case "NW":
                switch (Random.Range(0, 2))
                {
                    case 0: dir = "N"; break;
                    case 1: dir = "W"; break;
                    default: dir = "N"; break;
                }
                break;
            case "SE":
                switch (Random.Range(0, 2))
                {
                    case 0: dir = "S"; break;
                    case 1: dir = "E"; break;
                    default: dir = "S"; break;
                }
                break;
            case "SW":
                switch (Random.Range(0, 2))
                {
                    case 0: dir = "S"; break;
                    case 1: dir = "W"; break;
                    default: dir = "S"; break;
                }
                break;
            case "NS":
                switch (Random.Range(0, 2))
                {
                    case 0: dir = "N"; break;
                    case 1: dir = "S"; break;
                    default: dir = "N"; break;
                }
                break;
            case "EW":
                switch (Random.Range(0, 2))
                {
                    case 0: dir = "E"; break;
                    case 1: dir = "W"; break;
                    default: dir = "E"; break;
                }
                break;
            // All four letters, an empty string, or any string not written in N, S, E, W order
            // ends up here and picks from all four sides.
            default:
                switch (Random.Range(0, 4))
                {
                    case 0: dir = "N"; break;
                    case 1: dir = "S"; break;
                    case 2: dir = "E"; break;
                    case 3: dir = "W"; break;
                    default: dir = "N"; break;
                }
                break;
        }

        // The authored direction is adjusted in a fixed order: the X flip swaps E and W, the Y
        // flip swaps N and S, and the rotation maps N to W, S to E, E to N and W to S. Example: N
        // in a chunk with a Y flip and chunkRotate 1 becomes S, then E.
        if(curChunk.chunkDirX == "Reverse" && !skipRotations)
        {
            switch(dir)
            {
                case "N":
                    dir = "N";
                    break;
                case "S":
                    dir = "S";
                    break;
                case "E":
                    dir = "W";
                    break;
                case "W":
                    dir = "E";
                    break;
            }
        }

        if (curChunk.chunkDirY == "Reverse" && !skipRotations)
        {
            switch (dir)
            {
                case "N":
                    dir = "S";
                    break;
                case "S":
                    dir = "N";
                    break;
                case "E":
                    dir = "E";
                    break;
                case "W":
                    dir = "W";
                    break;
            }
        }

        if (curChunk.chunkRotate == 1 && !skipRotations)
        {
            switch (dir)
            {
                case "N":
                    dir = "W";
                    break;
                case "S":
                    dir = "E";
                    break;
                case "E":
                    dir = "N";
                    break;
                case "W":
                    dir = "S";
                    break;
            }
        }

        // Angles in degrees: E 0, N 90, W 180, S 270; the example above ends at 0.
        switch (dir)
        {
            case "N":
                dirAngle = 90;
                break;
            case "S":
                dirAngle = 270;
                break;
            case "E":
                dirAngle = 0;
                break;
            case "W":
                dirAngle = 180;
                break;
        }

        agent.startingDir = dir;
        agent.GetComponent<Movement>().RotateToAngleTransform(dirAngle);
        agent.startingAngle = dirAngle;

        if (gc.multiplayerMode)
        {
            // Each of players 2 to 4 is set to Neutral only when its relation has not already been
            // set.
            if (!agent.objectMultExtra.didSetRelPlayer2)
            {
                agent.objectMultExtra.SetRelPlayer(2, (int)RelStates.Neutral);
            }
            if (!agent.objectMultExtra.didSetRelPlayer3)
            {
                agent.objectMultExtra.SetRelPlayer(3, (int)RelStates.Neutral);
            }
            if (!agent.objectMultExtra.didSetRelPlayer4)
            {
                agent.objectMultExtra.SetRelPlayer(4, (int)RelStates.Neutral);
            }

            // HomeBase agents are not network-spawned, which matches the HomeBase exception in
            // Awake.
            if (gc.levelType != "HomeBase")
                NetworkServer.Spawn(objectSpawn);
        }

        // Set before the recycle restart and the destroy, so no group loop can forward a name to
        // this spawner afterward.
        spawned = true;

        // Pooled agents flagged as recycling get their flag cleared and RecycleStart called once
        // setup is done.
        if(agent.recyclingAgent)
        {
            agent.recyclingAgent = false;
            agent.RecycleStart();
        }

        Destroy(gameObject);
    }
}
