/*
 * Creates one level object for a spawner and configures it, or drops it. Spawn first screens the
 * request: it runs only on the host or a controlling client, skips track tiles, swaps object names
 * by level theme and chunk type, and stops once the prefab's maxCount is reached. It then builds
 * the object from the pool or by instantiation and settles a "Yes"/"No" verdict from dontSpawn, a
 * random spawn chance and a wall check. A "No" unregisters and destroys the object. A "Yes" sets
 * ownership and chunk data, works out a facing (auto-picked from nearby walls, then mirrored and
 * rotated with the chunk), sizes colliders, picks sprites, sets up door and window helpers and
 * tiles, and records start state for multiplayer. GetInfo must run before Spawn, because it fills
 * the controller, resource and tile references Spawn reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class BasicObject : MonoBehaviour
{
    /// <summary>
    /// Set only by GetInfo. Spawn reads gc and gr with no null checks, so calling Spawn before
    /// GetInfo fails at the first line.
    /// </summary>
    private GameController gc;
    private GameResources gr;
    /// <summary>
    /// These fields are public, but GetInfo overwrites them with components taken from the
    /// controller's script object, so anything assigned in the inspector is replaced.
    /// </summary>
    public RandomSelection rnd;
    public GameObject chunkPrefab;
    public LoadLevel loadLevel;
    public TileInfo tileInfo;
    /// <summary>
    /// Copied from tileInfo in GetInfo. Spawn uses it only to turn world positions into tile
    /// indices, which then index tileInfo.tileArray.
    /// </summary>
    public tk2dTileMap tilemapWalls;

    /// <summary>
    /// Order matters here: gr comes from gc, and tilemapWalls comes from tileInfo, so each
    /// assignment relies on the ones above it.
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

    /// <summary>
    /// myPos is the world position used for placement, for tile lookups and for the helper offsets.
    /// Every path that returns normally sets spawner.spawned to true, whether or not an object
    /// survives.
    /// </summary>
    public void Spawn(SpawnerBasic spawner, string objectRealName, Vector2 myPos, Vector2 myScale)
    {
        // Only the host or a controlling client creates objects. Any other peer just marks the
        // spawner handled and creates nothing.
        if (!gc.serverPlayer && !gc.clientControlling)
        {
            spawner.spawned = true;
            return;
        }
        // A tile flagged as tracks never gets an object from a spawner.
        if (gc.tileInfo.GetTileData(myPos).tracks)
        {
            spawner.spawned = true;
            return;
        }
        Chunk chunk = spawner.startingChunkReal;
        // In theme 1, a Generator in a Hideout or Factory chunk becomes Generator2, but only while
        // objectRealList has no Generator2 yet. Once one is registered, later Generators in such
        // chunks stay plain Generators.
        if (gc.levelTheme == 1 && objectRealName == "Generator")
        {
            string description = chunk.description;
            if (description == "Hideout" || description == "Factory")
            {
                bool noGenerator2 = true;
                foreach (ObjectReal real in gc.objectRealList)
                {
                    if (real.objectName == "Generator2")
                    {
                        noGenerator2 = false;
                    }
                }
                if (noGenerator2)
                {
                    objectRealName = "Generator2";
                }
            }
        }
        // Set only when a SwitchBasic was swapped for a barrel below. It is later stored in the
        // new object's wasSwitch.
        bool randomSwitch = false;
        // Theme 2 turns the switch into a SlimeBarrel and theme 3 into an ExplodingBarrel, only in
        // Hideout or Factory chunks. Other themes and chunk types keep SwitchBasic.
        if (objectRealName == "SwitchBasic")
        {
            if (gc.levelTheme == 2)
            {
                string description = chunk.description;
                if (description == "Hideout" || description == "Factory")
                {
                    objectRealName = "SlimeBarrel";
                    randomSwitch = true;
                }
            }
            if (gc.levelTheme == 3)
            {
                string description = chunk.description;
                if (description == "Hideout" || description == "Factory")
                {
                    objectRealName = "ExplodingBarrel";
                    randomSwitch = true;
                }
            }
        }
        // Counts live objects under the final name, after any swap above, so the cap applies to
        // the swapped type. Example: maxCount 3 with three already present means the fourth
        // spawner is marked spawned and nothing is built. A maxCount of 0 blocks the type
        // entirely.
        int count = 0;
        for (int index = 0; index < gc.objectRealList.Count; index++)
        {
            ObjectReal obj = gc.objectRealList[index];
            if (obj.objectName == objectRealName)
            {
                count++;
            }
        }
        GameObject proto = gr.objectPrefabDic[objectRealName];
        if (count >= proto.GetComponent<ObjectReal>().maxCount)
        {
            spawner.spawned = true;
            return;
        }

        // Starting depth for the object. The Huge collider branch below replaces z later.
        Vector3 spawnPosition = new Vector3(myPos.x, myPos.y, -0.7f);
        GameObject newObject = null;
        // Both creation paths give a GameObject carrying ObjectReal, and everything after this
        // treats the two paths the same way.
        if (gc.objectPools)
        {
            newObject = gc.poolsScene.SpawnObjectReal(objectRealName, proto, spawnPosition);
        }
        else
        {
            newObject = Object.Instantiate(proto, spawnPosition, Quaternion.Euler(0, 0, 0));
        }

        ObjectReal newReal = newObject.GetComponent<ObjectReal>();
        // The name includes the UID read from the fresh ObjectReal, which makes names unique per
        // object. The door and window helpers reuse the same UID.
        newObject.name = objectRealName + " (" + newReal.UID + ")";
        newReal.NetworkobjectName = objectRealName;
        newReal.scenarioChoice = spawner.scenarioChoice;
        newReal.wasSwitch = randomSwitch;

        // The verdict is a string. Only the exact values "No" and "Yes" are handled by the two
        // branches below.
        string spawnResult = "Yes";
        if (newReal.dontSpawn)
        {
            spawnResult = "No";
        }
        // This overrides dontSpawn: the random pick replaces an earlier "No". The key joins
        // objectName, "SpawnChance" and the scenario difficulty number.
        if (newReal.spawnChanceSpecial)
        {
            int diffNum = gc.FindScenarioDifficulty(newReal);
            spawnResult = rnd.RandomSelect("" + newReal.objectName + "SpawnChance" + diffNum, "Others");
        }
        // The wall test runs last, so it can overturn a "Yes" from the random pick.
        if (newReal.destroyIfBetweenWalls)
        {
            int tileNumX = 0;
            int tileNumY = 0;
            gc.tileInfo.tilemapWalls.GetTileAtPosition(new Vector2(newReal.transform.position.x, newReal.transform.position.y), out tileNumX, out tileNumY);
            // If either tile index is above 157, the object is logged, destroyed through
            // DestroyMe, and Spawn returns at once without reaching the "No" cleanup branch.
            if (tileNumX > 157 || tileNumY > 157)
            {
                Debug.LogError("" + newReal + " out of bounds in " + chunk);
                spawner.spawned = true;
                newReal.DestroyMe();
                return;
            }
            if (gc.tileInfo.DestroyIfBetweenWalls(new Vector2(newReal.transform.position.x, newReal.transform.position.y)))
            {
                spawnResult = "No";
            }
        }
        // Unregisters the object from every controller list and dictionary touched here, and from
        // the quest lists, before destroying it. graphUpdateScene.Apply runs while the object
        // still exists, ahead of Destroy.
        if (spawnResult == "No")
        {
            gc.playfieldObjectDic.Remove(newReal.UID);
            gc.objectRealList.Remove(newReal);
            gc.objectRealListActive.Remove(newReal);
            gc.objectRealListAnimator.Remove(newReal);
            gc.objectRealListAnimatedSprite.Remove(newReal);
            gc.objectRealListUpdate.Remove(newReal);
            gc.objectRealListWithDestroyed.Remove(newReal);
            gc.quests.RemoveObjectFromQuestLists(newReal);
            newReal.graphUpdateScene.Apply();
            Object.Destroy(newObject);
        }
        else if (spawnResult == "Yes")
        {
            // ownerID is used only when it is nonzero and ownedByID is zero. Otherwise ownedByID
            // wins, even when both are zero. Examples: ownerID 5 with ownedByID 0 gives 5; ownerID
            // 5 with ownedByID 3 gives 3. A levelShape of 2 then forces owner 1 regardless.
            if (spawner.ownerID != 0 && spawner.ownedByID == 0)
            {
                newReal.Networkowner = spawner.ownerID;
            }
            else
            {
                newReal.Networkowner = spawner.ownedByID;
            }
            if (gc.levelShape == 2)
            {
                newReal.Networkowner = 1;
            }
            // Copies start data from the spawner's real chunk so the object keeps its origin:
            // description, sector, function type and start position.
            newReal.NetworkstartingChunk = spawner.startingChunk;
            newReal.startingChunkReal = chunk;
            if (chunk != null)
            {
                newReal.hasStartingChunkReal = true;
            }
            newReal.NetworkstartingChunkRealDescription = chunk.description;
            newReal.NetworkstartingSector = chunk.sector;
            newReal.chunkFunctionType = chunk.functionType;
            newReal.NetworkstartingPosition = myPos;
            // All kept objects are parented under objectRealsNest.
            newReal.transform.SetParent(gc.objectRealsNest.transform);
            newReal.extraVar = spawner.extraVar;
            newReal.important = spawner.important;
            // Objects not flagged movingObject are marked static.
            if (!newReal.movingObject)
            {
                newReal.gameObject.isStatic = true;
            }
            newReal.AdjustZ();

            // Facing is built in stages: take the spawner's direction or auto-pick one from walls,
            // map it to N/S/E/W, then apply the chunk's X mirror, Y mirror and rotation, unless
            // skipRotations is set.
            string facing = "N";
            // A Door or Window with no direction only logs an error. Its direction stays empty, so
            // facing drops to the default "S" below, and chunk transforms still apply because
            // skipRotations is not set on this path.
            if (spawner.direction == string.Empty && (newReal.objectName == "Door" || newReal.objectName == "Window"))
            {
                Debug.LogError("Direction Missing for " + newReal + " in " + chunk);
            }
            else if (spawner.direction == string.Empty && newReal.faceAwayFromWalls)
            {
                // Auto-orientation checks neighbours in a fixed order: tile y+1, then y-1, then
                // x-1, then x+1. The first wall found picks a direction pointing away from it, for
                // example a wall at y+1 gives "S". With no wall, direction stays empty and becomes
                // "S". skipRotations stops chunk mirroring from changing the result.
                spawner.skipRotations = true;
                int tilePosX = 0;
                int tilePosY = 0;
                tilemapWalls.GetTileAtPosition(new Vector2(myPos.x, myPos.y), out tilePosX, out tilePosY);
                if ((int)tileInfo.tileArray[tilePosX, tilePosY + 1].wallMaterial != 0)
                {
                    spawner.direction = "S";
                }
                else if ((int)tileInfo.tileArray[tilePosX, tilePosY - 1].wallMaterial != 0)
                {
                    spawner.direction = "N";
                }
                else if ((int)tileInfo.tileArray[tilePosX - 1, tilePosY].wallMaterial != 0)
                {
                    spawner.direction = "E";
                }
                else if ((int)tileInfo.tileArray[tilePosX + 1, tilePosY].wallMaterial != 0)
                {
                    spawner.direction = "W";
                }
            }
            else if (spawner.direction == string.Empty && newReal.faceAwayFromWallsFlipEW)
            {
                // Only left and right neighbours are checked. A wall at x-1 gives "E"; a wall at
                // x+1 gives "W" and mirrors the X scale. With neither, Range(0, 2) returns 0 or 1
                // and picks E or W, and W also mirrors.
                spawner.skipRotations = true;
                int tilePosX2 = 0;
                int tilePosY2 = 0;
                tilemapWalls.GetTileAtPosition(new Vector2(myPos.x, myPos.y), out tilePosX2, out tilePosY2);
                if ((int)tileInfo.tileArray[tilePosX2 - 1, tilePosY2].wallMaterial != 0)
                {
                    spawner.direction = "E";
                }
                else if ((int)tileInfo.tileArray[tilePosX2 + 1, tilePosY2].wallMaterial != 0)
                {
                    spawner.direction = "W";
                    (newReal.transform).localScale = new Vector3(-(newReal.transform).localScale.x, (newReal.transform).localScale.y, (newReal.transform).localScale.z);
                }
                else
                {
                    int random = UnityEngine.Random.Range(0, 2);
                    if (random == 0)
                    {
                        spawner.direction = "E";
                    }
                    else
                    {
                        spawner.direction = "W";
                        (newReal.transform).localScale = new Vector3(-(newReal.transform).localScale.x, (newReal.transform).localScale.y, (newReal.transform).localScale.z);
                    }
                }
            }
            else if (spawner.direction == string.Empty)
            {
                // An empty direction with no auto-orient flag keeps the object unrotated: facing
                // becomes the default "S", and the chunk transforms are skipped.
                spawner.skipRotations = true;
            }

            // Any value other than N, S, E or W, including an empty string, maps to "S".
            switch (spawner.direction)
            {
                case "N":
                    facing = "N";
                    break;
                case "S":
                    facing = "S";
                    break;
                case "E":
                    facing = "E";
                    break;
                case "W":
                    facing = "W";
                    break;
                default:
                    facing = "S";
                    break;
            }
            // The X mirror swaps E and W, the Y mirror swaps N and S, and rotation 1 maps N→W,
            // S→E, E→N, W→S. They apply in that order. Example: spawner "E" in a chunk with
            // chunkDirX Reverse and chunkRotate 1 goes E→W→S.
            if (chunk.chunkDirX == "Reverse" && !spawner.skipRotations && facing != null)
            {
                switch (facing)
                {
                    case "N":
                        facing = "N";
                        break;
                    case "S":
                        facing = "S";
                        break;
                    case "E":
                        facing = "W";
                        break;
                    case "W":
                        facing = "E";
                        break;
                }
            }
            if (chunk.chunkDirY == "Reverse" && !spawner.skipRotations && facing != null)
            {
                switch (facing)
                {
                    case "N":
                        facing = "S";
                        break;
                    case "S":
                        facing = "N";
                        break;
                    case "E":
                        facing = "E";
                        break;
                    case "W":
                        facing = "W";
                        break;
                }
            }
            if (chunk.chunkRotate == 1 && !spawner.skipRotations && facing != null)
            {
                switch (facing)
                {
                    case "N":
                        facing = "W";
                        break;
                    case "S":
                        facing = "E";
                        break;
                    case "E":
                        facing = "N";
                        break;
                    case "W":
                        facing = "S";
                        break;
                }
            }
            // Objects without four-direction sprites show west by mirroring X. This only happens
            // for explicit spawner directions: the auto-orient paths set skipRotations and have
            // already mirrored on their own, so they are not flipped twice.
            if (spawner.direction != string.Empty && !spawner.skipRotations && !newReal.fourDirection && facing == "W")
            {
                (newReal.transform).localScale = new Vector3(-(newReal.transform).localScale.x, (newReal.transform).localScale.y, (newReal.transform).localScale.z);
            }

            // The collider is looked up on the root first, then on a child named
            // ObjectColliderChild. Transform.Find returns null when there is no such child, so
            // GetComponent throws, the empty catch swallows it, and boxCollider stays null.
            BoxCollider2D boxCollider = newReal.GetComponent<BoxCollider2D>();
            try
            {
                if (boxCollider == null)
                {
                    boxCollider = newReal.transform.Find("ObjectColliderChild").GetComponent<BoxCollider2D>();
                }
            }
            catch
            {
            }

            // Sizes come from colliderSize: null or any unrecognised value gets the default shape,
            // and "Wide", "Long" and "Huge" get their own shapes. The child collider is the first
            // child's. If that child or its collider is missing, the exception is swallowed, and
            // any sizes already set before the throw stay in place.
            try
            {
                BoxCollider2D childCollider = newReal.transform.GetChild(0).GetComponent<BoxCollider2D>();
                string sizeType = newReal.colliderSize;
                if (sizeType != null)
                {
                    if (sizeType != "Wide")
                    {
                        if (sizeType != "Long")
                        {
                            if (!(sizeType == "Huge"))
                            {
                                if (boxCollider != null)
                                {
                                    boxCollider.size = new Vector2(0.4f, 0.28f);
                                    boxCollider.offset = new Vector2(0f, 0.06f);
                                }
                                childCollider.size = new Vector2(0.56f, 0.56f);
                                childCollider.offset = new Vector2(0f, 0f);
                            }
                            else
                            {
                                if (boxCollider != null)
                                {
                                    boxCollider.size = new Vector2(1.04f, 0.68f);
                                    boxCollider.offset = new Vector2(0f, 0.02f);
                                }
                                childCollider.size = new Vector2(1.12f, 1.12f);
                                childCollider.offset = new Vector2(0f, 0f);
                                // Huge objects also get a depth from their height. Example: y = 10
                                // gives z = -2 + (10.4 × 100) / 100000 = -1.9896. The sprite child
                                // is then nudged slightly toward the camera.
                                Vector3 currentPosition = newReal.transform.position;
                                Vector3 hugePosition = new Vector3(currentPosition.x, currentPosition.y, -2f + (newReal.transform.position.y + 0.4f) * 100f / 100000f);
                                newReal.transform.position = hugePosition;
                                newReal.transform.GetChild(0).transform.localPosition = new Vector3(0f, 0f, -0.000001f);
                            }
                        }
                        else
                        {
                            if (boxCollider != null)
                            {
                                boxCollider.size = new Vector2(0.4f, 0.28f);
                                boxCollider.offset = new Vector2(0f, -0.18f);
                            }
                            childCollider.size = new Vector2(0.56f, 1f);
                            childCollider.offset = new Vector2(0f, -0.08f);
                        }
                    }
                    else
                    {
                        if (boxCollider != null)
                        {
                            boxCollider.size = new Vector2(0.64f, 0.24f);
                            boxCollider.offset = new Vector2(0f, 0.04f);
                        }
                        childCollider.size = new Vector2(0.56f, 0.64f);
                        childCollider.offset = new Vector2(0f, 0f);
                    }
                }
                else
                {
                    if (boxCollider != null)
                    {
                        boxCollider.size = new Vector2(0.4f, 0.28f);
                        boxCollider.offset = new Vector2(0f, 0.06f);
                    }
                    childCollider.size = new Vector2(0.56f, 0.56f);
                    childCollider.offset = new Vector2(0f, 0f);
                }
            }
            catch
            {
            }
            // Marks the object's own tile and the tile behind it, on the side opposite its facing.
            // W marks x+1, E marks x-1, S marks y+1 and N marks y-1, which matches where the
            // auto-orient code finds the wall.
            if (newReal.attachedToWall)
            {
                TileData td = gc.tileInfo.GetTileData(newReal.tr.position);
                gc.tileInfo.tileArray[td.posX, td.posY].isNearAttachedObject = true;
                if (facing == "W")
                {
                    gc.tileInfo.tileArray[td.posX + 1, td.posY].isNearAttachedObject = true;
                }
                else if (facing == "E")
                {
                    gc.tileInfo.tileArray[td.posX - 1, td.posY].isNearAttachedObject = true;
                }
                else if (facing == "S")
                {
                    gc.tileInfo.tileArray[td.posX, td.posY + 1].isNearAttachedObject = true;
                }
                else if (facing == "N")
                {
                    gc.tileInfo.tileArray[td.posX, td.posY - 1].isNearAttachedObject = true;
                }
            }
            // Only the first matching rule applies. Objects not named in the list get shiftAmountS
            // = -0.16 whether or not they move. When tile y-1 holds a wall, y - (-0.16) raises the
            // object by 0.16.
            if (newReal.shiftTowardWalls)
            {
                newReal.ShiftTowardWalls();
            }
            else if (newReal.shiftTowardWallsExclusive)
            {
                newReal.ShiftTowardWallsExclusive(facing);
            }
            else if (newReal.objectName != "Door" && newReal.objectName != "Window" && newReal.objectName != "DoorHelper" && newReal.objectName != "DoorHelper2" && newReal.objectName != "WindowHelper" && newReal.objectName != "Counter" && newReal.objectName != "Bars")
            {
                newReal.shiftAmountS = -0.16f;
                int tilePosX3 = 0;
                int tilePosY3 = 0;
                tilemapWalls.GetTileAtPosition(new Vector2(myPos.x, myPos.y), out tilePosX3, out tilePosY3);
                if ((int)tileInfo.tileArray[tilePosX3, tilePosY3 - 1].wallMaterial != 0)
                {
                    newReal.transform.position = new Vector3(newReal.transform.position.x, newReal.transform.position.y - newReal.shiftAmountS, newReal.transform.position.z);
                }
            }

            // Four-direction objects switch sprite by suffix: E, W or N, while S uses the bare
            // name. The chosen name is kept in NetworkstartingObjectSprite. E and W also narrow
            // both colliders. This must run after the facing is final.
            if (newReal.fourDirection)
            {
                BoxCollider2D directionCollider = newReal.transform.GetChild(0).GetComponent<BoxCollider2D>();
                if (facing == "E")
                {
                    newReal.ChangeSprite(newReal.objectName + "E");
                    newReal.NetworkstartingObjectSprite = newReal.objectName + "E";
                    if (boxCollider != null)
                    {
                        boxCollider.size = new Vector2(0.32f, 0.28f);
                        boxCollider.offset = new Vector2(-0.000f, 0.06f);
                    }
                    directionCollider.size = new Vector2(0.4f, 0.56f);
                    directionCollider.offset = new Vector2(0f, 0f);
                }
                else if (facing == "W")
                {
                    newReal.ChangeSprite(newReal.objectName + "W");
                    newReal.NetworkstartingObjectSprite = newReal.objectName + "W";
                    if (boxCollider != null)
                    {
                        boxCollider.size = new Vector2(0.32f, 0.28f);
                        boxCollider.offset = new Vector2(0f, 0.06f);
                    }
                    directionCollider.size = new Vector2(0.4f, 0.56f);
                    directionCollider.offset = new Vector2(0f, 0f);
                }
                else if (facing == "N")
                {
                    newReal.ChangeSprite(newReal.objectName + "N");
                    newReal.NetworkstartingObjectSprite = newReal.objectName + "N";
                }
                else if (facing == "S")
                {
                    newReal.ChangeSprite(newReal.objectName);
                    newReal.NetworkstartingObjectSprite = newReal.objectName;
                }
            }

            // Helpers stay at the origin unless this is a Door or Window. The first helper sits
            // 0.64 out on the facing side. The second sits closer: 0.26 for N, 0 for S, 0.14 for E
            // and W.
            Vector3 helperPosition = Vector3.zero;
            Vector3 helper2Position = Vector3.zero;
            if (newReal.objectName == "Door" || newReal.objectName == "Window")
            {
                if (facing != null)
                {
                    switch (facing)
                    {
                        case "N":
                            helperPosition = new Vector3(myPos.x, myPos.y + 0.64f, newReal.transform.position.z);
                            helper2Position = new Vector3(myPos.x, myPos.y + 0.26f, newReal.transform.position.z);
                            break;
                        case "S":
                            helperPosition = new Vector3(myPos.x, myPos.y - 0.64f, newReal.transform.position.z);
                            helper2Position = new Vector3(myPos.x, myPos.y, newReal.transform.position.z);
                            break;
                        case "E":
                            helperPosition = new Vector3(myPos.x + 0.64f, myPos.y, newReal.transform.position.z);
                            helper2Position = new Vector3(myPos.x + 0.14f, myPos.y, newReal.transform.position.z);
                            break;
                        case "W":
                            helperPosition = new Vector3(myPos.x - 0.64f, myPos.y, newReal.transform.position.z);
                            helper2Position = new Vector3(myPos.x - 0.14f, myPos.y, newReal.transform.position.z);
                            break;
                    }
                }
            }
            newReal.Networkdirection = facing;
            if (newReal.objectName == "Door")
            {
                // Both door helpers are found by name among the door's children, positioned, named
                // with the door's UID, given the spawner's ownership and start data, and linked to
                // the door in both directions.
                DoorHelper doorHelper = newReal.transform.Find("DoorHelper").GetComponent<DoorHelper>();
                doorHelper.transform.position = helperPosition;
                doorHelper.name = "DoorHelper (" + newReal.UID + ")";
                doorHelper.NetworkobjectName = "DoorHelper";
                doorHelper.Networkowner = spawner.ownedByID;
                doorHelper.NetworkstartingChunk = spawner.startingChunk;
                doorHelper.NetworkstartingPosition = myPos;
                doorHelper.transform.SetParent(newReal.transform);
                DoorHelper2 doorHelper2 = newReal.transform.Find("DoorHelper2").GetComponent<DoorHelper2>();
                doorHelper2.transform.position = helper2Position;
                doorHelper2.name = "DoorHelper2 (" + newReal.UID + ")";
                doorHelper2.NetworkobjectName = "DoorHelper2";
                doorHelper2.Networkowner = spawner.ownedByID;
                doorHelper2.NetworkstartingChunk = spawner.startingChunk;
                doorHelper2.NetworkstartingPosition = myPos;
                doorHelper2.transform.SetParent(newReal.transform);
                Door door = (Door)newReal;
                door.doorHelper = doorHelper;
                doorHelper.door = door;
                door.doorHelper2 = doorHelper2;
                doorHelper2.door = door;
                door.Networkdirection = facing;
                // A north/south door uses a wide collider and lifts its sprite by 0.12. An
                // east/west door uses a tall, thin collider, rises by 0.28 and switches to the
                // DoorNS sprite.
                if (facing == "N" || facing == "S")
                {
                    boxCollider.size = new Vector2(0.64f, 0.4f);
                    boxCollider.offset = new Vector2(0f, 0.12f);
                    door.spr.transform.position = new Vector3(door.spr.transform.position.x, door.spr.transform.position.y + 0.12f, door.spr.transform.position.z);
                }
                else if (facing == "W" || facing == "E")
                {
                    boxCollider.size = new Vector2(0.24f, 0.84f);
                    boxCollider.offset = new Vector2(0f, -0.1f);
                    newReal.transform.position = new Vector3(newReal.transform.position.x, newReal.transform.position.y + 0.28f, newReal.transform.position.z);
                    door.ChangeSprite("DoorNS");
                }
                // extraVar values 1 and 7 lock the door with doMakeHard true, and 8 locks it with
                // doMakeHard false. Each of these checks host or controlling-client status first.
                if (spawner.extraVar == 1)
                {
                    if (gc.serverPlayer || gc.clientControlling)
                    {
                        door.Lock();
                        door.NetworkdoMakeHard = true;
                    }
                }
                else if (spawner.extraVar == 7)
                {
                    if (gc.serverPlayer || gc.clientControlling)
                    {
                        door.Lock();
                        door.NetworkdoMakeHard = true;
                    }
                }
                else if (spawner.extraVar == 8)
                {
                    if (gc.serverPlayer || gc.clientControlling)
                    {
                        door.Lock();
                        door.NetworkdoMakeHard = false;
                    }
                }
                // Value 2 marks the door DoorNoEntry. East/west doors get the "NS" sprite variant.
                if (spawner.extraVar == 2)
                {
                    if (gc.serverPlayer || gc.clientControlling)
                    {
                        string spriteSuffix = string.Empty;
                        if (door.direction == "E" || door.direction == "W")
                        {
                            spriteSuffix = "NS";
                        }
                        door.ChangeSprite("DoorNoEntry" + spriteSuffix);
                        door.NetworkdoorType = "DoorNoEntry";
                    }
                }
                // Values 3, 4 and 5 hand the choice to the door's own randomising methods.
                if (spawner.extraVar == 3)
                {
                    door.LockOrDetonatorOrNo();
                }
                if (spawner.extraVar == 4)
                {
                    door.DetonatorOrNo();
                }
                if (spawner.extraVar == 5)
                {
                    door.LockOrDetonator();
                }
                // Values 9 and 10 lock the door hard, set its type, and set openAfterLoad.
                if (spawner.extraVar == 9)
                {
                    door.Lock();
                    door.NetworkdoMakeHard = true;
                    door.NetworkdoorType = "DoorAutomatic";
                    door.openAfterLoad = true;
                }
                else if (spawner.extraVar == 10)
                {
                    door.Lock();
                    door.NetworkdoMakeHard = true;
                    door.NetworkdoorType = "DoorPanicRoom";
                    door.openAfterLoad = true;
                }
                // The door's wall tile loses its material offsets and is retyped as Door.
                int doorTileX = 0;
                int doorTileY = 0;
                tilemapWalls.GetTileAtPosition(new Vector2(myPos.x, myPos.y), out doorTileX, out doorTileY);
                tileInfo.tileArray[doorTileX, doorTileY].wallMaterialOffset = 0;
                tileInfo.tileArray[doorTileX, doorTileY].wallMaterialOffsetTop = 0;
                tileInfo.tileArray[doorTileX, doorTileY].wallMaterial = wallMaterialType.Door;
            }
            // A window has one helper, placed and linked like the door helpers. The facing is also
            // kept in windowHelperDir, and the helper's final position is recorded for the
            // network.
            if (newReal.objectName == "Window")
            {
                WindowHelper windowHelper = newReal.transform.Find("WindowHelper").GetComponent<WindowHelper>();
                windowHelper.transform.position = helperPosition;
                windowHelper.name = "WindowHelper (" + newReal.UID + ")";
                windowHelper.NetworkobjectName = "WindowHelper";
                windowHelper.Networkowner = spawner.ownedByID;
                windowHelper.NetworkstartingChunk = spawner.startingChunk;
                windowHelper.NetworkstartingPosition = myPos;
                windowHelper.transform.SetParent(newReal.transform);
                Window window = (Window)newReal;
                window.windowHelperDir = facing;
                window.windowHelper = windowHelper;
                windowHelper.window = window;
                window.Networkdirection = facing;
                window.NetworkwindowHelperPosition = windowHelper.transform.position;
                int windowTileX = 0;
                int windowTileY = 0;
                tilemapWalls.GetTileAtPosition(new Vector2(myPos.x, myPos.y), out windowTileX, out windowTileY);
                // A north/south window raises its sprite child by 0.12. An east/west window uses a
                // tall collider, rises by 0.28 and switches to the WindowNS sprite, which is also
                // recorded as the starting sprite.
                if (facing == "N" || facing == "S")
                {
                    boxCollider.size = new Vector2(0.64f, 0.44f);
                    boxCollider.offset = new Vector2(0f, 0.1f);
                    newReal.transform.GetChild(0).transform.localPosition = new Vector3(0f, 0.12f, -0.000001f);
                }
                else
                {
                    if (facing == "W" || facing == "E")
                    {
                        boxCollider.size = new Vector2(0.24f, 0.84f);
                        boxCollider.offset = new Vector2(0f, -0.02f);
                        newReal.transform.position = new Vector3(newReal.transform.position.x, newReal.transform.position.y + 0.28f, newReal.transform.position.z);
                        window.spr.SetSprite(window.spr.GetSpriteIdByName("WindowNS"));
                        newReal.NetworkstartingObjectSprite = "WindowNS";
                    }
                }
                // The tile's previous wall material is saved in window.wallMaterial before the
                // tile is retyped as Window. Swapping these two lines would lose the original
                // material.
                tileInfo.tileArray[windowTileX, windowTileY].wallMaterialOffset = 0;
                tileInfo.tileArray[windowTileX, windowTileY].wallMaterialOffsetTop = 0;
                window.wallMaterial = tileInfo.tileArray[windowTileX, windowTileY].wallMaterial;
                tileInfo.tileArray[windowTileX, windowTileY].wallMaterial = wallMaterialType.Window;
            }
            // The sprite height is taken in hundredths and truncated to an int, so a bounds height
            // of 0.795 gives 79. At 79 the object rises by 0.08, and the collider offset drops by
            // 0.08 so the collider stays where it was in the world.
            if (newReal.spr != null && newReal.objectName != "Door" && newReal.objectName != "Window")
            {
                Bounds bounds = newReal.spr.GetBounds();
                int spriteHeight = (int)(bounds.size.y * 100f);
                if (spriteHeight == 79)
                {
                    newReal.tr.position = new Vector3(newReal.tr.position.x, newReal.tr.position.y + 0.08f, newReal.tr.position.z);
                    if (boxCollider != null)
                    {
                        boxCollider.offset = new Vector2(boxCollider.offset.x, boxCollider.offset.y - 0.08f);
                    }
                }
            }
            // Objects flagged blocksView are moved to layer 8.
            if (newReal.blocksView)
            {
                newReal.gameObject.layer = 8;
            }
            // Records the final collider sizes, offsets and sprite-child position for network
            // sync. This comes after every adjustment above, so it captures the end state.
            if (gc.multiplayerMode)
            {
                if (boxCollider != null)
                {
                    newReal.NetworkstartingBoxColliderSize = boxCollider.size;
                    newReal.NetworkstartingBoxColliderOffset = boxCollider.offset;
                }
                if (newReal.transform.childCount > 0)
                {
                    newReal.NetworkstartingObjectSpritePosition = newReal.transform.GetChild(0).transform.localPosition;
                    if (newReal.transform.GetChild(0).GetComponent<BoxCollider2D>() != null)
                    {
                        newReal.NetworkstartingSpriteBoxColliderSize = newReal.transform.GetChild(0).GetComponent<BoxCollider2D>().size;
                        newReal.NetworkstartingSpriteBoxColliderOffset = newReal.transform.GetChild(0).GetComponent<BoxCollider2D>().offset;
                    }
                }
                // The host spawns non-simple objects on the network, except in HomeBase levels. A
                // simple object on a host that is not also clientControlling is instead flagged
                // removeClientVersion and added to objectRealListTemp.
                if (gc.serverPlayer && !newReal.simpleObject)
                {
                    if (gc.levelType != "HomeBase")
                    {
                        NetworkServer.Spawn(newObject);
                    }
                }
                else if (!gc.clientControlling)
                {
                    newReal.removeClientVersion = true;
                    gc.objectRealListTemp.Add(newReal);
                }
            }
        }
        // Reached by both the "Yes" and "No" verdicts, and by any other verdict string, so the
        // spawner always ends up marked handled.
        spawner.spawned = true;
    }
}
