/*
 * Turns one spawner entry into a live agent, and does so only on the server or in a HomeBase
 * level. Spawn relies on the references that GetInfo caches, so GetInfo has to run first. Spawn
 * turns down unsafe tiles and adjusts the agent type for gang pairing and cop variants. It then
 * takes an agent from a pool or instantiates the prefab, copies the spawner's settings onto it,
 * and picks a facing. The facing comes from the spawner's direction string, or from the open tiles
 * around the spawn point. Every return path marks the spawner as spawned.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;

public class BasicAgent : MonoBehaviour
{
    //info
    GameController gc;
    GameResources gr;
    public RandomSelection rnd; 
    public GameObject chunkPrefab;
    /// <summary>
    /// Supplies agentPrefab when agent pooling is off.
    /// </summary>
    public LoadLevel loadLevel;
    /// <summary>
    /// Its tileArray is read to find open, wall-free neighbours around the spawn point.
    /// </summary>
    public TileInfo tileInfo;
    /// <summary>
    /// Converts a world position into the tile indices used to look up tileArray.
    /// </summary>
    public tk2dTileMap tilemapWalls;


    /// <summary>
    /// Resolves everything from the GameController singleton and its scriptObject; tileInfo must be
    /// fetched before tilemapWalls, which is read from it.
    /// </summary>
    public void GetInfo()
    {
        gc = GameController.gameController;
        gr = gc.gameResources;
        rnd = gc.scriptObject.GetComponent<RandomSelection>();
        loadLevel = gc.scriptObject.GetComponent<LoadLevel>();
        tileInfo = gc.scriptObject.GetComponent<TileInfo>();
        tilemapWalls = tileInfo.tilemapWalls;
    }

    public void Spawn(SpawnerBasic spawner, string agentName, Vector2 myPos, Vector2 myScale)
    {

        // Clients don't create agents themselves; they skip to the else branch and only mark the
        // spawner handled.
        if (gc.serverPlayer || gc.levelType == "HomeBase")
        {
            TileData data;

            // Reads tile flags through gc.tileInfo rather than the cached tileInfo field.
            data = gc.tileInfo.GetTileData(myPos);

            //not on dangerous tiles
            if ((data.dangerousToWalk == true && agentName != "Bouncer") || (data.hole == true || data.tracks == true))
            {

                spawner.spawned = true;
                return;
            }

            int id;

            // Looks for the first agent of the rival gang already started in the same chunk. If
            // one exists there is a 66% chance the new agent takes that same gang name, and a 34%
            // chance it stays a rival. The loop stops at the first match whatever the roll, and
            // with no match the name is kept.
            if (agentName == "Gangbanger" || agentName == "GangbangerB")
            {
                //figure out gang1 or gang2
                for (id = 0; id < gc.agentList.Count; id++)
                {

                    Agent comp = gc.agentList[id];

                    if (agentName == "Gangbanger" && comp.agentName == "GangbangerB" || agentName == "GangbangerB" && comp.agentName == "Gangbanger")
                    {

                        if (comp.startingChunk == spawner.startingChunk)
                        {

                            if(gc.percentChance(66))
                            {
                                if(agentName == "Gangbanger")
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
                agentName = "Cop2";
            }
            else if(gc.levelTheme == 4 || gc.levelTheme == 5)
            {
                if(agentName == "Cop")
                {
                    agentName = "Cop2";
                }
            }

            Chunk tempChunk;
            // tempChunk is dereferenced unconditionally further down, so one of startingChunkReal
            // or ch must be set.
            if (spawner.startingChunkReal != null)
            {
                tempChunk = spawner.startingChunkReal;
            }
            else
            {
                tempChunk = spawner.ch;
            }

            Vector3 spawnPosition = new Vector3(myPos.x, myPos.y, 0f);
            GameObject spawnAgent = null;

            // The pool hands back a ready object; without pools a fresh copy of the agent prefab
            // is made with no rotation.
            if (gc.agentPools)
            {
                spawnAgent = gc.poolsScene.SpawnAgent(agentName, spawnPosition);
            }
            else
            {
                spawnAgent =  (GameObject)Instantiate(loadLevel.agentPrefab, spawnPosition, Quaternion.Euler(0, 0, 0));
                
            }


            Agent agentScript;

            agentScript = spawnAgent.GetComponent<Agent>();
            // Gives names like "Cop2 (42)", combining the final agent type with the agent's UID.
            spawnAgent.name = agentName + " (" + agentScript.UID + ")";


            
            

            agentScript.NetworkagentName = agentName; // this is basically the game object name
            agentScript.NetworkobjectName = agentName;
            agentScript.mult_NotPlayer = false; // we want the player to be excluded on client side object initilization
            // The spawner's ownedByID is used only when ownerID is zero. For example, ownerID 0
            // with ownedByID 5 gives 5, while ownerID 3 gives 3 whatever ownedByID holds.
            if (spawner.ownedByID != 0 && spawner.ownerID == 0)
            {
                agentScript.ownerID = spawner.ownedByID;
            }
            else
            {
                agentScript.ownerID = spawner.ownerID;
            }
            
            agentScript.SetDefaultGoal(spawner.defaultGoal);
            agentScript.patrolNum = spawner.patrolNum;
            agentScript.NetworkstartingChunk = spawner.startingChunk;
            agentScript.curChunk = spawner.startingChunk;
            agentScript.startingChunkReal = tempChunk;

            {
                if(agentScript.startingChunkReal != null)
                {
                    agentScript.hasStartingChunkReal = true;
                }
            }
            
            // Chunk description, sector and function type all come from tempChunk, so they follow
            // the real chunk when one exists.
            agentScript.NetworkstartingChunkRealDescription = tempChunk.description;
            agentScript.NetworkstartingSector = tempChunk.sector;
            agentScript.chunkFunctionType = tempChunk.functionType;
            agentScript.NetworkstartingPosition = myPos;
            agentScript.scenarioChoice = spawner.scenarioChoice;
            agentScript.extraVar = spawner.extraVar; // need to send over extra data if we are spawning in agents that are stashed in chunk

            agentScript.objectMult.NetworkmodProtectsProperty = spawner.protectsProperty;
            agentScript.important = spawner.important;
            agentScript.spawnedInChunk = true; // set to true after we spawn everything else in from the spawner, will prevent a getworth type of thing


            agentScript.SetTraversable("Normal");


            // Scaled-down mode shrinks x and y to 0.66 and leaves z at 1.
            if (gc.scaledDown)
            {
                agentScript.tr.localScale = new Vector3(0.66f, 0.66f, 1f);
            }


            // Stays 0, which means facing east, if startingDir does not end up as one of N, S, E
            // or W.
            int spawnDirection = 0;
            string startingDir = string.Empty;

            // With no preset direction the facing is worked out from walls around the tile. The
            // result is already in world terms, so skipRotations is set to stop the chunk flips
            // and rotation below from being applied again. Both values are written back onto the
            // spawner itself.
            if (spawner.direction == string.Empty)
            {
                int xVal, yVal;
                spawner.skipRotations = true; // when no direction is given, it means this spawn should NOT have roations applied to it or it will be wrong, the direction is decided based on which direction is open



                tilemapWalls.GetTileAtPosition(new Vector2(myPos.x, myPos.y), out xVal, out yVal);

                // The neighbour checks read up to two tiles past the spawn tile, so indices above
                // 157 are rejected first. The agent already exists at this point, so it is
                // destroyed and the spawner marked handled.
                if (xVal > 157 || yVal > 157)
                {
                    Debug.LogError(agentScript + " out of bounds in " + agentScript.startingChunkReal);
                    spawner.spawned = true;
                    agentScript.DestroyMe();
                    return;

                }

                // The first pass counts a side as open only when two tiles in a row have no wall.
                // Letters are appended in N, S, E, W order, which is the order the switch below
                // expects. For example, open north, east and west gives "NEW".
                if (tileInfo.tileArray[xVal, yVal + 1].wallMaterial == wallMaterialType.None && tileInfo.tileArray[xVal, yVal + 2].wallMaterial == wallMaterialType.None)
                {
                    spawner.direction = spawner.direction + "N";

                }
                if (tileInfo.tileArray[xVal, yVal - 1].wallMaterial == wallMaterialType.None && tileInfo.tileArray[xVal, yVal - 2].wallMaterial == wallMaterialType.None)
                {
                    spawner.direction = spawner.direction + "S";
                }

                if (tileInfo.tileArray[xVal + 1, yVal].wallMaterial == wallMaterialType.None && tileInfo.tileArray[xVal + 2, yVal].wallMaterial == wallMaterialType.None)
                {
                    spawner.direction = spawner.direction + "E";

                }
                if (tileInfo.tileArray[xVal - 1, yVal].wallMaterial == wallMaterialType.None && tileInfo.tileArray[xVal - 2, yVal].wallMaterial == wallMaterialType.None)
                {
                    spawner.direction = spawner.direction + "W";
                }

                // Only when no side has two free tiles does a single free neighbour count as open.
                if (spawner.direction == string.Empty)
                {
                    if (tileInfo.tileArray[xVal, yVal + 1].wallMaterial == wallMaterialType.None)
                    {
                        spawner.direction = spawner.direction + "N";

                    }
                    if (tileInfo.tileArray[xVal, yVal - 1].wallMaterial == wallMaterialType.None)
                    {
                        spawner.direction = spawner.direction + "S";
                    }

                    if (tileInfo.tileArray[xVal + 1, yVal].wallMaterial == wallMaterialType.None)
                    {
                        spawner.direction = spawner.direction + "E";

                    }
                    if (tileInfo.tileArray[xVal - 1, yVal].wallMaterial == wallMaterialType.None)
                    {
                        spawner.direction = spawner.direction + "W";
                    }
                }
            }

            // Collapses the direction string to a single letter. Multi-letter strings pick
            // uniformly among their letters, since Random.Range with integers excludes the upper
            // bound, so (0, 3) yields 0, 1 or 2.
            switch (spawner.direction)
            {

                //single


                case "N":
                    startingDir = "N";
                    break;

                case "S":
                    startingDir = "S";
                    break;

                case "E":
                    startingDir = "E";
                    break;

                case "W":
                    startingDir = "W";
                    break;


                //3 way
                case "NSE":
                    // Three-way case: each of N, S and E has a one-in-three chance.
                    switch (Random.Range(0, 3))
                    {
                        case 0:
                            startingDir = "N";
                            break;
                        case 1:
                            startingDir = "S";
                            break;
                        case 2:
                            startingDir = "E";
                            break;
                        default:
                            startingDir = "N";
                            break;
                    }
                    break;

                case "NSW":
                    switch (Random.Range(0, 3))
                    {
                        case 0:
                            startingDir = "N";
                            break;
                        case 1:
                            startingDir = "S";
                            break;
                        case 2:
                            startingDir = "W";
                            break;
                        default:
                            startingDir = "N";
                            break;
                    }
                    break;

                case "NEW":
                    switch (Random.Range(0, 3))
                    {
                        case 0:
                            startingDir = "N";
                            break;
                        case 1:
                            startingDir = "E";
                            break;
                        case 2:
                            startingDir = "W";
                            break;
                        default:
                            startingDir = "N";
                            break;
                    }
                    break;

                case "SEW":
                    switch (Random.Range(0, 3))
                    {
                        case 0:
                            startingDir = "S";
                            break;
                        case 1:
                            startingDir = "E";
                            break;
                        case 2:
                            startingDir = "W";
                            break;
                        default:
                            startingDir = "S";
                            break;
                    }
                    break;



                //2 way
                case "NE":
                    // Two-way cases: each letter has an even chance.
                    switch (Random.Range(0, 2))
                    {
                        case 0:
                            startingDir = "N";
                            break;
                        case 1:
                            startingDir = "E";
                            break;
                        default:
                            startingDir = "N";
                            break;
                    }
                    break;

                case "NW":
                    switch (Random.Range(0, 2))
                    {
                        case 0:
                            startingDir = "N";
                            break;
                        case 1:
                            startingDir = "W";
                            break;
                        default:
                            startingDir = "N";
                            break;
                    }
                    break;

                case "SE":
                    switch (Random.Range(0, 2))
                    {
                        case 0:
                            startingDir = "S";
                            break;
                        case 1:
                            startingDir = "E";
                            break;
                        default:
                            startingDir = "S";
                            break;
                    }
                    break;

                case "SW":
                    switch (Random.Range(0, 2))
                    {
                        case 0:
                            startingDir = "S";
                            break;
                        case 1:
                            startingDir = "W";
                            break;
                        default:
                            startingDir = "S";
                            break;
                    }
                    break;

                case "NS":
                    switch (Random.Range(0, 2))
                    {
                        case 0:
                            startingDir = "N";
                            break;
                        case 1:
                            startingDir = "S";
                            break;
                        default:
                            startingDir = "N";
                            break;
                    }
                    break;

                case "EW":
                    switch (Random.Range(0, 2))
                    {
                        case 0:
                            startingDir = "E";
                            break;
                        case 1:
                            startingDir = "W";
                            break;
                        default:
                            startingDir = "E";
                            break;
                    }
                    break;


                //4 way or none
                default:
                    switch (Random.Range(0, 4))
                    {
                        case 0:
                            startingDir = "N";
                            break;
                        case 1:
                            startingDir = "S";
                            break;
                        case 2:
                            startingDir = "E";
                            break;
                        case 3:
                            startingDir = "W";
                            break;
                        default:
                            startingDir = "N";
                            break;
                    }

                    break;




            }

            //apply chunk rotations
            if (tempChunk.chunkDirX == "Reverse" && spawner.skipRotations == false) //this should take priority because it also influences virtical
            {
                switch (startingDir)
                {
                    case "N":
                        startingDir = "N";
                        break;

                    case "S":
                        startingDir = "S";
                        break;

                    case "E":
                        startingDir = "W";
                        break;

                    case "W":
                        startingDir = "E";
                        break;
                }
            }

            if (tempChunk.chunkDirY == "Reverse" && spawner.skipRotations == false)
            {
                switch (startingDir)
                {
                    case "N":
                        startingDir = "S";
                        break;

                    case "S":
                        startingDir = "N";
                        break;

                    case "E":
                        startingDir = "E";
                        break;

                    case "W":
                        startingDir = "W";
                        break;
                }
            }

            // The quarter turn maps N to W, W to S, S to E and E to N. For example, E with an X
            // reverse and chunkRotate 1 becomes W, then S.
            if (tempChunk.chunkRotate == 1 && spawner.skipRotations == false)
            {
                switch (startingDir)
                {
                    case "N":
                        startingDir = "W";
                        break;

                    case "S":
                        startingDir = "E";
                        break;

                    case "E":
                        startingDir = "N";
                        break;

                    case "W":
                        startingDir = "S";
                        break;
                }
            }




            // Angles are measured from east: E is 0, N is 90, W is 180 and S is 270.
            switch (startingDir)
            {
                case "N":
                    spawnDirection = 90;
                    break;
                case "S":
                    spawnDirection = 270;
                    break;
                case "E":
                    spawnDirection = 0;
                    break;
                case "W":
                    spawnDirection = 180;
                    break;
            }


            agentScript.startingDir = startingDir;

            // Turns the agent to that angle through its Movement component; the same angle is kept
            // as startingAngle.
            agentScript.transform.GetComponent<Movement>().RotateToAngleTransform(spawnDirection);
            agentScript.startingAngle = spawnDirection;

            // Player 2 to 4 relations are set only if they are not already set. Outside HomeBase
            // the agent is also spawned on the network so clients receive it; in HomeBase it stays
            // local.
            if (gc.multiplayerMode)
            {
                if (!agentScript.objectMultExtra.didSetRelPlayer2)
                {
                    agentScript.objectMultExtra.SetRelPlayer(2, 4);
                }
                if (!agentScript.objectMultExtra.didSetRelPlayer3)
                {
                    agentScript.objectMultExtra.SetRelPlayer(3, 4);
                }
                if (!agentScript.objectMultExtra.didSetRelPlayer4)
                {
                    agentScript.objectMultExtra.SetRelPlayer(4, 4);
                }

                if(gc.levelType != "HomeBase")
                {
                    NetworkServer.Spawn(spawnAgent);
                }
            }

            // Marks the spawner as done for the normal path. Every earlier return sets the same
            // flag.
            spawner.spawned = true;

            // For a recycled agent the flag is cleared first, then RecycleStart runs after all the
            // settings above are in place.
            if(agentScript.recyclingAgent == true)
            {
                agentScript.recyclingAgent = false;
                agentScript.RecycleStart();
            }


        }
        else
        {
            // Non-server players outside HomeBase create nothing but still mark the spawner
            // spawned.
            spawner.spawned = true;
        }


    }


}
