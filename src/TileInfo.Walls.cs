/*
 * Keeps wall tiles on the grid in step with their wall objects, colliders, shadows and debris.
 * SetupWallTile reads the tile's TileData and the walls tilemap, decides whether the tile shows a
 * front or a top face, and keeps, swaps, resizes or spawns the matching wall object. It finds
 * existing walls by point queries at (x * 0.64, y * 0.64) into the shared hitsAlloc buffer.
 * DestroyWallTileAtPosition turns a world position into a tile index, clears nearby doors, windows
 * and attached objects, then calls DestroyWallTile. DestroyWallTile wipes the tile from the wall,
 * wall-top and shadow tilemaps and re-runs SetupWallTile on all eight neighbours. The rest of the
 * destroy path ends fires, starts the WallWreckage coroutine, forwards the event in multiplayer
 * and queues ooze spread and minimap updates.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class TileInfo : MonoBehaviour
{
    /// <summary>
    /// Rebuilds one wall tile's visuals and collider from tileArray[x, y] and the walls tilemap.
    /// With doChange false, or when WallExist reports a shadow wall, it first redraws sprites and
    /// shadows. It then makes the wall object's face (Front or Top) match the tile index, fixes the
    /// collider width and updates the wall top on the same row. Each call writes x and y into origX
    /// and origY, so after a batch of calls they hold the last tile handled.
    /// </summary>
    public void SetupWallTile(int x, int y, bool doChange)
    {

        origX = x;
        origY = y;
        TileData tileData = tileArray[x, y];
        if (!doChange || WallExist(x, y, tileExistType.Shadow))
        {
            wallMaterialType wallMaterial = tileData.wallMaterial;
            // Doors and windows get no tileLogic.SetupWalls call; every other material, None
            // included, does.
            switch (wallMaterial)
            {
                case wallMaterialType.Door:
                    break;
                case wallMaterialType.Window:
                    break;
                default:
                    tileLogic.SetupWalls(x, y);
                    break;
            }

            if (tileData.isNearDoor > 0)
            {
                tileLogic.setupWallNearDoor(x, y, tileData.isNearDoor);
            }

            tileLogic.SetupShadows(x, y);
            // For a door or window tile, any ObjectReal at the tile point facing W or E sets
            // shadow tile 26 at this position; other directions leave the shadows from
            // SetupShadows as they are.
            if (wallMaterial == wallMaterialType.Door || wallMaterial == wallMaterialType.Window)
            {
                // OverlapPointNonAlloc writes into the shared hitsAlloc array and returns how many
                // entries it wrote, so only the first num entries are valid. Each later query
                // overwrites them, and hits beyond the array length are not reported.
                int num = Physics2D.OverlapPointNonAlloc(new Vector2(x * 0.64f, y * 0.64f), hitsAlloc);
                for (int i = 0; i < num; i++)
                {
                    Collider2D collider = hitsAlloc[i];
                    if (collider.CompareTag("ObjectReal"))
                    {
                        if (collider.GetComponent<ObjectReal>().direction == "W")
                        {
                            setShadow(x, y, 26);
                        }
                        else if (collider.GetComponent<ObjectReal>().direction == "E")
                        {
                            setShadow(x, y, 26);
                        }
                    }
                }
            }
        }
        // The range test below uses this offset as its base: with offset 36, tile indices 36
        // through 43 count as front faces.
        int wallMaterialOffset = tileData.wallMaterialOffset;
        int tile = tilemapWalls.GetTile(x, y, 0);
        bool flag = false;
        // flag becomes true when the tile above has wallTileBeforeOffsetTop 29, and it later
        // blocks the top-face branch. The guard on row 159 keeps the y + 1 lookup from running on
        // that row.
        if (y != 159 && tileArray[x, y + 1].wallTileBeforeOffsetTop == 29)
        {
            flag = true;
        }
        // While justSettingUpWindow is set, the call stops after sprites and shadows and leaves
        // colliders alone. This return also skips the reset of justSetWallTop at the end.
        if (justSettingUpWindow)
        {
            return;
        }
        // Tiles in the material's eight-index range, or the fixed indices 20, 21, 24, 25 and 28,
        // are handled as front faces. Every other non-empty tile (not -1) is handled as a top face
        // in the else branch.
        if ((tile <= 7 + wallMaterialOffset && tile >= wallMaterialOffset) || (tile == 20 || tile == 21 || tile == 24 || tile == 25 || tile == 28))
        {
            if (tileData.wallSide == wallSideType.Front)
            {
                // A tile already marked Front keeps its existing wall object. Only when
                // justSetWallTop is set is its collider adjusted, and then its y is set by
                // SetWallNearFrontY; without that flag this branch changes nothing.
                if (justSetWallTop)
                {
                    int num2 = Physics2D.OverlapPointNonAlloc(new Vector2(x * 0.64f, y * 0.64f), hitsAlloc);
                    for (int j = 0; j < num2; j++)
                    {
                        Collider2D collider2 = hitsAlloc[j];
                        if (collider2.CompareTag("Wall"))
                        {
                            BoxCollider2D component = collider2.GetComponent<BoxCollider2D>();
                            if (tileData.isNearWindowS > 0)
                            {
                                // A box 0.4 wide and 0.48 high, shifted up by 0.32, spans 0.08 to
                                // 0.56 above the collider's origin in y and -0.2 to 0.2 in x.
                                component.size = new Vector2(0.4f, 0.48f);
                                component.offset = new Vector2(0f, 0.32f);
                            }
                            SetWallNearFrontY(x, y);
                        }
                    }
                }
            }
            else
            {
                // When switching from Top to Front, any Wall collider at the tile point is
                // deactivated, not destroyed, before the front object is created, so two wall
                // objects are not active on one tile.
                if (tileData.wallSide == wallSideType.Top)
                {
                    int num3 = Physics2D.OverlapPointNonAlloc(new Vector2(x * 0.64f, y * 0.64f), hitsAlloc);
                    for (int k = 0; k < num3; k++)
                    {
                        Collider2D collider3 = hitsAlloc[k];
                        if (collider3.CompareTag("Wall"))
                        {
                            collider3.gameObject.SetActive(false);
                        }
                    }
                }
                // Picks the front prefab by material, with a parallel set when noLightColliders is
                // on. None and Normal share the normal prefab, and any material not listed keeps
                // the default assigned first.
                GameObject gameObject = loadLevel.wallNormalFrontPrefab;
                if (noLightColliders)
                {
                    gameObject = loadLevel.wallNormalNoLightPrefab;
                    if (tileData.wallMaterial == wallMaterialType.None)
                    {
                        gameObject = loadLevel.wallNormalFrontNoLightPrefab;
                    }
                    else if (tileData.wallMaterial == wallMaterialType.Normal)
                    {
                        gameObject = loadLevel.wallNormalFrontNoLightPrefab;
                    }
                    else if (tileData.wallMaterial == wallMaterialType.Wood)
                    {
                        gameObject = loadLevel.wallWoodFrontNoLightPrefab;
                    }
                    else if (tileData.wallMaterial == wallMaterialType.Border)
                    {
                        gameObject = loadLevel.wallBorderFrontNoLightPrefab;
                    }
                    else if (tileData.wallMaterial == wallMaterialType.Steel)
                    {
                        gameObject = loadLevel.wallSteelFrontNoLightPrefab;
                    }
                    else if (tileData.wallMaterial == wallMaterialType.Glass)
                    {
                        gameObject = loadLevel.wallGlassFrontNoLightPrefab;
                    }
                }
                else if (tileData.wallMaterial == wallMaterialType.None)
                {
                    gameObject = loadLevel.wallNormalFrontPrefab;
                }
                else if (tileData.wallMaterial == wallMaterialType.Normal)
                {
                    gameObject = loadLevel.wallNormalFrontPrefab;
                }
                else if (tileData.wallMaterial == wallMaterialType.Wood)
                {
                    gameObject = loadLevel.wallWoodFrontPrefab;
                }
                else if (tileData.wallMaterial == wallMaterialType.Border)
                {
                    gameObject = loadLevel.wallBorderFrontPrefab;
                }
                else if (tileData.wallMaterial == wallMaterialType.Steel)
                {
                    gameObject = loadLevel.wallSteelFrontPrefab;
                }
                else if (tileData.wallMaterial == wallMaterialType.Glass)
                {
                    gameObject = loadLevel.wallGlassFrontPrefab;
                }
                Vector3 tilePosition = tilemapWalls.GetTilePosition(x, y);
                Vector2 position = new Vector2(tilePosition.x + 0.32f, tilePosition.y + 0.32f);
                GameObject gameObject2 = null;
                // With loadPoolsScene the object comes from the pool by face (true for front) and
                // material. The prefab chosen above is then used only to build the object's name.
                if (gc.loadPoolsScene)
                {
                    gameObject2 = gc.poolsScene.SpawnWall(true, tileData.wallMaterial, position);
                }
                else
                {
                    gameObject2 = UnityEngine.Object.Instantiate(gameObject, position, Quaternion.identity, gc.wallsNest.transform);
                }
                // Every spawned wall is tracked in wallsList, and also in collidersList with its
                // position and BoxCollider2D. DestroyWallTileAtPosition later removes the
                // collidersList entry by matching the GameObject.
                gc.wallsList.Add(gameObject2);
                gameObject2.name = "(" + x + "." + y + ") " + gameObject.name;
                tileData.wallSide = wallSideType.Front;
                // Border and Steel walls are put on layer 9; other materials keep the prefab's
                // layer.
                if (tileData.wallMaterial == wallMaterialType.Border || tileData.wallMaterial == wallMaterialType.Steel)
                {
                    gameObject2.layer = 9;
                }
                ColliderInfo colliderInfo = new ColliderInfo();
                colliderInfo.go = gameObject2.gameObject;
                colliderInfo.pos = gameObject2.transform.position;
                colliderInfo.collider = gameObject2.GetComponent<BoxCollider2D>();
                gc.collidersList.Add(colliderInfo);
                // Applies the same collider adjustment as for an existing front wall, this time to
                // the new object, when justSetWallTop is set.
                if (justSetWallTop)
                {
                    BoxCollider2D component2 = gameObject2.GetComponent<BoxCollider2D>();
                    if (tileData.isNearWindowS > 0)
                    {
                        component2.size = new Vector2(0.4f, 0.48f);
                        component2.offset = new Vector2(0f, 0.32f);
                    }
                    SetWallNearFrontY(x, y);
                }
            }
        }
        else
        {
            // The top-face branch runs only when the tile has a walls-tilemap entry and the tile
            // above is not marked 29.
            if (!flag && tilemapWalls.GetTile(x, y, 0) != -1)
            {
                if (tileData.wallSide == wallSideType.Top)
                {
                    // An existing top wall is kept. With justSetWallTop its collider becomes 0.641
                    // by 0.72, shifted up 0.04, so it spans -0.32 to 0.40 in y before
                    // SetWallNearFrontY2 adjusts it further.
                    if (justSetWallTop)
                    {
                        int num4 = Physics2D.OverlapPointNonAlloc(new Vector2(x * 0.64f, y * 0.64f), hitsAlloc);
                        for (int l = 0; l < num4; l++)
                        {
                            Collider2D collider4 = hitsAlloc[l];
                            if (collider4.CompareTag("Wall"))
                            {
                                BoxCollider2D component3 = collider4.GetComponent<BoxCollider2D>();
                                component3.size = new Vector2(0.641f, 0.72f);
                                component3.offset = new Vector2(0f, 0.04f);
                                SetWallNearFrontY2(x, y, component3);
                                // DetermineDoorLightObstacle runs only while gc.loadComplete is
                                // still false.
                                if (!gc.loadComplete)
                                {
                                    DetermineDoorLightObstacle(x, y, component3);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Mirrors the front branch: a Front wall at this point is deactivated, then a
                    // top-face object from the matching prefab set is spawned, tracked and marked
                    // Top.
                    if (tileData.wallSide == wallSideType.Front)
                    {
                        int num5 = Physics2D.OverlapPointNonAlloc(new Vector2(x * 0.64f, y * 0.64f), hitsAlloc);
                        for (int m = 0; m < num5; m++)
                        {
                            Collider2D collider5 = hitsAlloc[m];
                            if (collider5.CompareTag("Wall"))
                            {
                                collider5.gameObject.SetActive(false);
                            }
                        }
                    }
                    GameObject gameObject3 = loadLevel.wallNormalPrefab;
                    if (noLightColliders)
                    {
                        gameObject3 = loadLevel.wallNormalNoLightPrefab;
                        if (tileData.wallMaterial == wallMaterialType.None)
                        {
                            gameObject3 = loadLevel.wallNormalNoLightPrefab;
                        }
                        else if (tileData.wallMaterial == wallMaterialType.Normal)
                        {
                            gameObject3 = loadLevel.wallNormalNoLightPrefab;
                        }
                        else if (tileData.wallMaterial == wallMaterialType.Wood)
                        {
                            gameObject3 = loadLevel.wallWoodNoLightPrefab;
                        }
                        else if (tileData.wallMaterial == wallMaterialType.Border)
                        {
                            gameObject3 = loadLevel.wallBorderNoLightPrefab;
                        }
                        else if (tileData.wallMaterial == wallMaterialType.Steel)
                        {
                            gameObject3 = loadLevel.wallSteelNoLightPrefab;
                        }
                        else if (tileData.wallMaterial == wallMaterialType.Glass)
                        {
                            gameObject3 = loadLevel.wallGlassNoLightPrefab;
                        }
                    }
                    else if (tileData.wallMaterial == wallMaterialType.None)
                    {
                        gameObject3 = loadLevel.wallNormalPrefab;
                    }
                    else if (tileData.wallMaterial == wallMaterialType.Normal)
                    {
                        gameObject3 = loadLevel.wallNormalPrefab;
                    }
                    else if (tileData.wallMaterial == wallMaterialType.Wood)
                    {
                        gameObject3 = loadLevel.wallWoodPrefab;
                    }
                    else if (tileData.wallMaterial == wallMaterialType.Border)
                    {
                        gameObject3 = loadLevel.wallBorderPrefab;
                    }
                    else if (tileData.wallMaterial == wallMaterialType.Steel)
                    {
                        gameObject3 = loadLevel.wallSteelPrefab;
                    }
                    else if (tileData.wallMaterial == wallMaterialType.Glass)
                    {
                        gameObject3 = loadLevel.wallGlassPrefab;
                    }
                    Vector3 vector = tilemapWalls.GetTilePosition(x, y);
                    Vector2 position2 = new Vector2(vector.x + 0.32f, vector.y + 0.32f);
                    GameObject gameObject4 = null;
                    if (gc.loadPoolsScene)
                    {
                        gameObject4 = gc.poolsScene.SpawnWall(false, tileData.wallMaterial, position2);
                    }
                    else
                    {
                        gameObject4 = UnityEngine.Object.Instantiate(gameObject3, position2, Quaternion.identity, gc.wallsNest.transform);
                    }
                    gc.wallsList.Add(gameObject4);
                    gameObject4.name = "(" + x + "." + y + ") " + gameObject3.name;
                    tileData.wallSide = wallSideType.Top;
                    if (tileData.wallMaterial == wallMaterialType.Border || tileData.wallMaterial == wallMaterialType.Steel)
                    {
                        gameObject4.layer = 9;
                    }
                    ColliderInfo colliderInfo2 = new ColliderInfo();
                    colliderInfo2.go = gameObject4.gameObject;
                    colliderInfo2.pos = gameObject4.transform.position;
                    colliderInfo2.collider = gameObject4.GetComponent<BoxCollider2D>();
                    gc.collidersList.Add(colliderInfo2);
                    // The new top object gets the same collider resize, but there is no
                    // south-window case and no DetermineDoorLightObstacle call here.
                    if (justSetWallTop)
                    {
                        BoxCollider2D component4 = gameObject4.GetComponent<BoxCollider2D>();
                        component4.size = new Vector2(0.641f, 0.72f);
                        component4.offset = new Vector2(0f, 0.04f);
                        SetWallNearFrontY2(x, y, component4);
                    }
                }
            }
        }
        // Once the face is settled, Wall colliders found 0.08 above the tile point get their width
        // and x offset from SetWallSizeX.
        int num6 = Physics2D.OverlapPointNonAlloc(new Vector2(x * 0.64f, y * 0.64f + 0.08f), hitsAlloc);
        for (int n = 0; n < num6; n++)
        {
            Collider2D collider6 = hitsAlloc[n];
            if (collider6.CompareTag("Wall"))
            {
                SetWallSizeX(x, y, collider6.gameObject);
            }
        }
        // A tile without a wall is treated as index 0, which matches none of the cases below.
        // Indices 13, 14, 15, 22, 23, 26 and 27 map to setWallTopSameY values 8, 10 or 11; for
        // example, 22 gives 10 and 26 gives 11.
        int num7 = tileArray[x, y].wallTileBeforeOffset;
        if (!WallExist(x, y))
        {
            num7 = 0;
        }
        if (num7 == 13)
        {
            setWallTopSameY(x, y, 8);
        }
        else if (num7 == 14)
        {
            setWallTopSameY(x, y, 10);
        }
        else if (num7 == 15)
        {
            setWallTopSameY(x, y, 11);
        }
        else if (num7 == 22)
        {
            setWallTopSameY(x, y, 10);
        }
        else if (num7 == 23)
        {
            setWallTopSameY(x, y, 11);
        }
        else if (num7 == 26)
        {
            setWallTopSameY(x, y, 11);
        }
        else if (num7 == 27)
        {
            setWallTopSameY(x, y, 10);
        }
        // Clears the one-shot flag, so the next call, including the neighbour calls from
        // DestroyWallTile, runs without it.
        justSetWallTop = false;
    }
    /// <summary>
    /// Sets only the width and x offset of a wall's BoxCollider2D from the tile's
    /// wallTileBeforeOffset, keeping height and y offset. Indices not listed in the switch leave
    /// the collider unchanged.
    /// </summary>
    public void SetWallSizeX(int x, int y, GameObject myWall)
    {
        BoxCollider2D component = myWall.GetComponent<BoxCollider2D>();
        int wallTileBeforeOffset = tileArray[x, y].wallTileBeforeOffset;
        switch (wallTileBeforeOffset)
        {
            case 1:
            case 5:
            case 24:
            case 25:
            case 28:
            case 29:
            case 30:
            case 31:
            case 32:
            case 33:
            case 34:
            case 35:
                // Full width 0.641, centred: just over the 0.64 tile step, so two full-width
                // neighbours overlap by 0.001.
                component.size = new Vector2(0.641f, component.size.y);
                component.offset = new Vector2(0f, component.offset.y);
                break;
            case 0:
            case 4:
            case 9:
            case 10:
            case 11:
            case 13:
            case 14:
            case 15:
            case 26:
            case 27:
                // A narrow 0.4 box, centred, covering -0.2 to 0.2 around the wall's position.
                component.size = new Vector2(0.4f, component.size.y);
                component.offset = new Vector2(0f, component.offset.y);
                break;
            case 2:
            case 6:
            case 18:
            case 21:
            case 22:
                // Width 0.52 centred at +0.06 spans -0.20 to 0.32, flush with the tile's right
                // edge (half of 0.64).
                component.size = new Vector2(0.52f, component.size.y);
                component.offset = new Vector2(0.06f, component.offset.y);
                break;
            case 3:
            case 7:
            case 19:
            case 20:
            case 23:
                // The mirror case: centred at -0.06, the box spans -0.32 to 0.20, flush with the
                // left edge.
                component.size = new Vector2(0.52f, component.size.y);
                component.offset = new Vector2(-0.06f, component.offset.y);
                break;
        }
    }
    /// <summary>
    /// Removes at most one door or window and at most one wall-attached object within 1.28 (two
    /// tile steps) of the given world point. Nothing happens until loading has finished, or when
    /// the tile flags do not mark such objects as nearby. Each search stops at the first match in
    /// objectRealList order.
    /// </summary>
    public void DestroyDoorsWindowsNearWalls(float x, float y, Agent lastHitByAgent)
    {
        // Rounds the world point to the nearest tile index by adding half a tile before dividing.
        // For example, x = 1.0 gives 1.32 / 0.64 = 2.06, so tile 2, whose point 1.28 is nearer
        // than tile 1's 0.64. The int cast truncates toward zero, so this rounding holds for
        // non-negative positions.
        int num = (int)((x + 0.32f) / 0.64f);
        int num2 = (int)((y + 0.32f) / 0.64f);
        if (gc.loadComplete && tileArray[num, num2].isNearDoorGeneral)
        {
            List<ObjectReal> list = gc.objectRealList;
            for (int i = 0; i < list.Count; i++)
            {
                ObjectReal objectReal = list[i];
                if (objectReal.objectName == "Door")
                {
                    if (Vector2.Distance(objectReal.curPosition, new Vector2(x, y)) < 1.28f)
                    {
                        // The hitting agent is recorded only when one is given, so a null agent
                        // leaves any earlier attribution on the object in place.
                        if (lastHitByAgent != null)
                        {
                            objectReal.lastHitByAgent = lastHitByAgent;
                        }
                        objectReal.DestroyMe();
                        break;
                    }
                }
                else if (objectReal.objectName == "Window" && Vector2.Distance(objectReal.curPosition, new Vector2(x, y)) < 1.28f)
                {
                    // Windows that are not yet broken spawn shards before removal; broken ones go
                    // straight to SpecialWindowDestroy.
                    Window window = (Window)objectReal;
                    if (!window.broken)
                    {
                        window.SpawnShards(null);
                    }
                    if (lastHitByAgent != null)
                    {
                        objectReal.lastHitByAgent = lastHitByAgent;
                    }
                    window.SpecialWindowDestroy(null);
                    break;
                }
            }
        }
        if (gc.loadComplete && tileArray[num, num2].isNearAttachedObject)
        {
            List<ObjectReal> list2 = gc.objectRealList;
            for (int j = 0; j < list2.Count; j++)
            {
                ObjectReal objectReal2 = list2[j];
                if (objectReal2.attachedToWall)
                {
                    // Crushers are measured from originalPosition; every other attached object is
                    // measured from curPosition.
                    if (objectReal2.objectName == "Crusher")
                    {
                        Crusher crusher = (Crusher)objectReal2;
                        if (Vector2.Distance(crusher.originalPosition, new Vector2(x, y)) < 1.28f)
                        {
                            if (lastHitByAgent != null)
                            {
                                objectReal2.lastHitByAgent = lastHitByAgent;
                            }
                            objectReal2.DestroyMe();
                            break;
                        }
                    }
                    else if (Vector2.Distance(objectReal2.curPosition, new Vector2(x, y)) < 1.28f)
                    {
                        if (lastHitByAgent != null)
                        {
                            objectReal2.lastHitByAgent = lastHitByAgent;
                        }
                        objectReal2.DestroyMe();
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Overload with no object position (Vector3.zero) and burntDown false.
    /// </summary>
    public void DestroyWallTileAtPosition(float x, float y, bool checkPrisonWallDown, Agent lastHitByAgent)
    {
        DestroyWallTileAtPosition(x, y, Vector3.zero, checkPrisonWallDown, lastHitByAgent, false);
    }
    /// <summary>
    /// Overload with no object position that passes burntDown through.
    /// </summary>
    public void DestroyWallTileAtPosition(float x, float y, bool checkPrisonWallDown, Agent lastHitByAgent, bool burntDown)
    {
        DestroyWallTileAtPosition(x, y, Vector3.zero, checkPrisonWallDown, lastHitByAgent, burntDown);
    }
    /// <summary>
    /// Runs the full destroy path for the wall tile nearest (x, y). Tilemap clearing, the neighbour
    /// rebuild and collider-list cleanup run on every call. Particles, fire removal, wreckage,
    /// network messages, ooze and the destroyedWalls record run only the first time, guarded by
    /// TileData.destroyedWall.
    /// </summary>
    public void DestroyWallTileAtPosition(float x, float y, Vector3 objectPos, bool checkPrisonWallDown, Agent lastHitByAgent, bool burntDown)
    {
        // After loading, the wall lookup below probes 0.12 above the given point; during loading
        // it probes the point itself.
        float num = 0f;
        if (gc.loadComplete)
        {
            num = 0.12f;
        }
        int num2 = (int)((x + 0.32f) / 0.64f);
        int num3 = (int)((y + 0.32f) / 0.64f);
        // Reads the material offset before DestroyWallTile clears the tile; later it picks the
        // wreckage type.
        int wallMaterialOffset = tileArray[num2, num3].wallMaterialOffset;
        // Only the server removes doors, windows and attached objects next to the wall.
        if (gc.serverPlayer)
        {
            DestroyDoorsWindowsNearWalls(x, y, lastHitByAgent);
        }
        DestroyWallTile(num2, num3, checkPrisonWallDown);
        // Finds the wall GameObject at the probe point. go may be null, and each later step that
        // uses it checks for that.
        GameObject go = IsOverlapping(new Vector2(x, y + num), "Wall");
        // Removes only the first collidersList entry whose go matches.
        for (int i = 0; i < gc.collidersList.Count; i++)
        {
            ColliderInfo colliderInfo = gc.collidersList[i];
            if (colliderInfo.go == go)
            {
                gc.collidersList.Remove(colliderInfo);
                break;
            }
        }
        TileData tileData = tileArray[num2, num3];
        // On arena floors after loading, every EventTriggerFloor that started in the same chunk is
        // made non-functional and flagged wallsBroken.
        if (tileData.arenaFloor && gc.loadComplete)
        {
            for (int j = 0; j < gc.objectRealList.Count; j++)
            {
                ObjectReal objectReal = gc.objectRealList[j];
                if (objectReal.startingChunk == tileData.chunkID && objectReal.objectName == "EventTriggerFloor")
                {
                    EventTriggerFloor eventTriggerFloor = (EventTriggerFloor)objectReal;
                    eventTriggerFloor.MakeNonFunctional(null);
                    eventTriggerFloor.wallsBroken = true;
                }
            }
        }
        // destroyedWall guards the one-time effects, so destroying the same tile again does not
        // repeat particles, wreckage or network messages.
        if (!tileData.destroyedWall)
        {
            tileData.destroyedWall = true;
            if (gc.loadComplete)
            {
                gc.spawnerMain.SpawnParticleEffect("WallDestroyed", new Vector2(x, y), 0f);
            }
            if (go != null && gc.loadComplete)
            {
                // After loading, the pathfinding graph update is applied from the wall object
                // before it is deactivated; during loading only the deactivation happens.
                go.GetComponent<Pathfinding.GraphUpdateScene>().Apply();
            }
            if (go != null)
            {
                go.SetActive(false);
            }
            if (gc.serverPlayer)
            {
                // On the server, fires burning the wall object or standing on this tile are ended
                // by zeroing timeLeft and calling DestroyMe. Fires already marked destroying are
                // skipped.
                for (int k = 0; k < gc.firesList.Count; k++)
                {
                    Fire fire = gc.firesList[k];
                    if (fire.burningObject == go || (fire.curTileData.posX == tileData.posX && fire.curTileData.posY == tileData.posY))
                    {
                        if (!fire.destroying)
                        {
                            fire.timeLeft = 0f;
                            fire.DestroyMe();
                        }
                    }
                }
            }
            // Maps the material offset to a wreckage sprite family; for example, 130 gives
            // WallWood and 268 gives WallGlass. Offsets not listed leave wallType empty, so the
            // sprite names built in WallWreckage get no wall prefix.
            string wallType = string.Empty;
            switch (wallMaterialOffset)
            {
                case 0:
                case 116:
                case 148:
                case 156:
                case 164:
                case 292:
                    wallType = "WallBrick";
                    break;
                default:
                    switch (wallMaterialOffset)
                    {
                        case 36:
                        case 130:
                        case 172:
                        case 180:
                        case 188:
                        case 276:
                            wallType = "WallWood";
                            break;
                        default:
                            switch (wallMaterialOffset)
                            {
                                case 108:
                                case 138:
                                case 196:
                                case 204:
                                case 212:
                                case 284:
                                    wallType = "WallSteel";
                                    break;
                                default:
                                    switch (wallMaterialOffset)
                                    {
                                        case 72:
                                        case 220:
                                        case 228:
                                        case 236:
                                        case 244:
                                        case 300:
                                            wallType = "WallBorder";
                                            break;
                                        default:
                                            if (wallMaterialOffset == 252)
                                            {
                                                wallType = "WallCave";
                                            }
                                            else if (wallMaterialOffset == 268)
                                            {
                                                wallType = "WallGlass";
                                            }
                                            else if (wallMaterialOffset == 260)
                                            {
                                                wallType = "WallHedge";
                                            }
                                            break;
                                    }
                                    break;
                            }
                            break;
                    }
                    break;
            }
            // flag records that wreckage was started from the live wall object, so the fallback
            // below does not start a second run.
            bool flag = false;
            if (gc.loadComplete && go != null)
            {
                // objectPos is replaced by the wall's own position, so the value passed in is used
                // only on the fallback path.
                objectPos = go.transform.position;
                base.StartCoroutine(this.WallWreckage(objectPos, wallType, burntDown));
                flag = true;
                if (gc.multiplayerMode)
                {
                    if (gc.serverPlayer)
                    {
                        // On the server, the message goes through the hitting agent's objectMult
                        // only when that agent is a player (isPlayer > 0) and the wall was not
                        // burnt down. Otherwise, and on every client, it goes through the local
                        // playerAgent.
                        bool differentLastHitBy = false;
                        if (lastHitByAgent != null && !burntDown && lastHitByAgent.isPlayer > 0)
                        {
                            differentLastHitBy = true;
                        }
                        if (differentLastHitBy)
                        {
                            lastHitByAgent.objectMult.DestroyWall(new Vector2(x, y), objectPos, burntDown);
                        }
                        else
                        {
                            gc.playerAgent.objectMult.DestroyWall(new Vector2(x, y), objectPos, burntDown);
                        }
                    }
                    else
                    {
                        gc.playerAgent.objectMult.DestroyWall(new Vector2(x, y), objectPos, burntDown);
                    }
                }
                // In an Ooze level the server checks the four tiles one step (0.64) away. For each
                // tile marked spillOoze, it queues an OozeEdge whose timer starts at 0.
                if (gc.serverPlayer && gc.levelFeeling == "Ooze")
                {
                    if (GetTileData(new Vector3(x + 0.639999985694885f, y)).spillOoze)
                    {
                        OozeEdge item = new OozeEdge();
                        item.oozeEdgePosition = new Vector2(x + 0.639999985694885f, y);
                        item.oozeEdgeTime = 0f;
                        // The int overload of Random.Range excludes its maximum, so the limit is a
                        // whole number from 8 to 14.
                        item.oozeEdgeTimeLimit = (float)UnityEngine.Random.Range(8, 15);
                        oozeEdges.Add(item);
                    }
                    if (GetTileData(new Vector3(x - 0.639999985694885f, y)).spillOoze)
                    {
                        OozeEdge item2 = new OozeEdge();
                        item2.oozeEdgePosition = new Vector2(x - 0.639999985694885f, y);
                        item2.oozeEdgeTime = 0f;
                        item2.oozeEdgeTimeLimit = (float)UnityEngine.Random.Range(8, 15);
                        oozeEdges.Add(item2);
                    }
                    if (GetTileData(new Vector3(x, y + 0.639999985694885f)).spillOoze)
                    {
                        OozeEdge item3 = new OozeEdge();
                        item3.oozeEdgePosition = new Vector2(x, y + 0.639999985694885f);
                        item3.oozeEdgeTime = 0f;
                        item3.oozeEdgeTimeLimit = (float)UnityEngine.Random.Range(8, 15);
                        oozeEdges.Add(item3);
                    }
                    if (GetTileData(new Vector3(x, y - 0.639999985694885f)).spillOoze)
                    {
                        OozeEdge item4 = new OozeEdge();
                        item4.oozeEdgePosition = new Vector2(x, y - 0.639999985694885f);
                        item4.oozeEdgeTime = 0f;
                        item4.oozeEdgeTimeLimit = (float)UnityEngine.Random.Range(8, 15);
                        oozeEdges.Add(item4);
                    }
                }
            }
            // A client that was given a non-zero objectPos still spawns wreckage there, unless
            // wreckage was already started above.
            if (!gc.serverPlayer && objectPos != Vector3.zero && !flag)
            {
                base.StartCoroutine(this.WallWreckage(objectPos, wallType, burntDown));
            }
            // The server keeps the world point of each wall destroyed after loading in
            // destroyedWalls.
            if (gc.serverPlayer && gc.loadComplete)
            {
                destroyedWalls.Add(new Vector2(x, y));
            }
        }
    }
    /// <summary>
    /// Spawns up to three wreckage pieces at otherPos, 0.1 seconds apart, using sprites named
    /// wallType + theme + Wreckage1, 2 and 3; for example, WallWood in theme 3 gives
    /// WallWoodDowntownWreckage1. Before each spawn it checks loadCompleteEarly and ends the
    /// sequence when it is false.
    /// </summary>
    public IEnumerator WallWreckage(Vector3 otherPos, string wallType, bool burntDown)
    {
        yield return new WaitForSeconds(0.1f);
        if (gc.loadCompleteEarly)
        {
            string levelType = string.Empty;
            // Cave, glass and hedge walls get no theme suffix; theme 0 or any value outside 1 to 5
            // also leaves it empty.
            if (wallType == "WallCave" || wallType == "WallGlass" || wallType == "WallHedge")
            {
                levelType = string.Empty;
            }
            else if (gc.levelTheme == 0)
            {
                levelType = string.Empty;
            }
            else if (gc.levelTheme == 1)
            {
                levelType = "Industrial";
            }
            else if (gc.levelTheme == 2)
            {
                levelType = "Outdoor";
            }
            else if (gc.levelTheme == 3)
            {
                levelType = "Downtown";
            }
            else if (gc.levelTheme == 4)
            {
                levelType = "Uptown";
            }
            else if (gc.levelTheme == 5)
            {
                levelType = "Mayor";
            }
            // One InvItem serves all three spawns; only its sprite is reloaded before each
            // SpawnWreckage call, and each spawned Item gets wallType.
            InvItem wreckage = new InvItem();
            wreckage.invItemName = "Wreckage";
            wreckage.SetupDetails(false);
            wreckage.LoadItemSprite(wallType + levelType + "Wreckage1");
            Item thisWreckage = gc.spawnerMain.SpawnWreckage(otherPos, wreckage, null, null, burntDown);
            thisWreckage.wallType = wallType;
            yield return new WaitForSeconds(0.1f);
            if (gc.loadCompleteEarly)
            {
                wreckage.LoadItemSprite(wallType + levelType + "Wreckage2");
                thisWreckage = gc.spawnerMain.SpawnWreckage(otherPos, wreckage, null, null, burntDown);
                thisWreckage.wallType = wallType;
                yield return new WaitForSeconds(0.1f);
                if (gc.loadCompleteEarly)
                {
                    wreckage.LoadItemSprite(wallType + levelType + "Wreckage3");
                    thisWreckage = gc.spawnerMain.SpawnWreckage(otherPos, wreckage, null, null, burntDown);
                    thisWreckage.wallType = wallType;
                }
            }
        }
        yield break;
    }
    /// <summary>
    /// Clears the wall at tile (x, y) from the tilemaps and rebuilds the eight surrounding tiles so
    /// their faces, shadows and colliders adjust to the gap.
    /// </summary>
    public void DestroyWallTile(int x, int y, bool checkPrisonWallDown)
    {
        // -1 is the empty tile value, the same value SetupWallTile tests with GetTile != -1. The
        // wall top is cleared one row up, at y + 1.
        tilemapWalls.SetTile(x, y, 0, -1);
        tilemapWallTops.SetTile(x, y + 1, 0, -1);
        // With dynamicWallTops the wall-top map also uses layers 1 to 9, and each of them is
        // cleared at y + 1.
        if (dynamicWallTops)
        {
            tilemapWallTops.SetTile(x, y + 1, 1, -1);
            tilemapWallTops.SetTile(x, y + 1, 2, -1);
            tilemapWallTops.SetTile(x, y + 1, 3, -1);
            tilemapWallTops.SetTile(x, y + 1, 4, -1);
            tilemapWallTops.SetTile(x, y + 1, 5, -1);
            tilemapWallTops.SetTile(x, y + 1, 6, -1);
            tilemapWallTops.SetTile(x, y + 1, 7, -1);
            tilemapWallTops.SetTile(x, y + 1, 8, -1);
            tilemapWallTops.SetTile(x, y + 1, 9, -1);
        }
        // Clears shadows on the tiles to the right, above, and above-right of the removed wall.
        tilemapShadows.SetTile(x + 1, y, 0, -1);
        tilemapShadows.SetTile(x, y + 1, 0, -1);
        tilemapShadows.SetTile(x + 1, y + 1, 0, -1);
        // Sets wallSide to None so the tile no longer reports a front or top face.
        tileArray[x, y].wallSide = wallSideType.None;
        // Each neighbour is rebuilt with doChange true, so its sprites and shadows are redrawn
        // only where WallExist finds a shadow wall. These calls leave origX and origY at (x - 1, y
        // - 1).
        SetupWallTile(x + 1, y, true);
        SetupWallTile(x - 1, y, true);
        SetupWallTile(x, y + 1, true);
        SetupWallTile(x, y - 1, true);
        SetupWallTile(x + 1, y + 1, true);
        SetupWallTile(x + 1, y - 1, true);
        SetupWallTile(x - 1, y + 1, true);
        SetupWallTile(x - 1, y - 1, true);
        // The prison-wall check runs only when requested and only on the server.
        if (checkPrisonWallDown && gc.serverPlayer)
        {
            PrisonWallDownCheck(x, y);
        }
        // After loading, the tile is queued for a minimap update and an end-of-frame rebuild is
        // scheduled. While endOfFrameBuild is true, further destroys start no new coroutine.
        if (gc.loadComplete)
        {
            minimapUpdates.Add(new Vector2(x, y));
            if (!endOfFrameBuild)
            {
                endOfFrameBuild = true;
                base.StartCoroutine(this.BuildAtEndOfFrame(x, y));
            }
        }
        // DirtyWalls runs on every call, whether loading has finished or not.
        DirtyWalls();
    }
    /// <summary>
    /// Waits until the end of the frame, then forces the three tilemaps to rebuild once, after
    /// every SetTile call made during that frame.
    /// </summary>
    private IEnumerator BuildAtEndOfFrame(int x, int y)
    {
        yield return new WaitForEndOfFrame();
        tilemapWalls.ForceBuild();
        tilemapWallTops.ForceBuild();
        tilemapShadows.ForceBuild();
        yield break;
    }
    /// <summary>
    /// Returns the wall material of the tile nearest the world point, using the same half-tile
    /// rounding as DestroyDoorsWindowsNearWalls.
    /// </summary>
    public wallMaterialType GetWallMaterial(float x, float y)
    {
        int num = (int)((x + 0.32f) / 0.64f);
        int num2 = (int)((y + 0.32f) / 0.64f);
        return tileArray[num, num2].wallMaterial;
    }
    /// <summary>
    /// Converts the world point to the nearest tile index and hands the door change to ToggleDoor.
    /// </summary>
    public void ToggleDoorAtPosition(float x, float y, bool destroyed, bool open)
    {
        int num = (int)((x + 0.32f) / 0.64f);
        int num2 = (int)((y + 0.32f) / 0.64f);
        ToggleDoor(num, num2, destroyed, open);
    }
}
