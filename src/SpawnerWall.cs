/*
 * Turns a wall spawner's rectangle into one wall tile per 0.64-unit cell, writing a tile index
 * into the wall tilemap and material data into the matching TileData entry. spawn walks the
 * renderer bounds column by column and picks an offset pair from the wall name and level theme. On
 * hole levels, Border cells in chunk 0 are opened into floor holes, and CreateHole builds Hole
 * objects whose colliders are then trimmed around edge cells that stay walls beside flagged
 * neighbouring chunks. The spawner object itself is destroyed by WaitToDestroy once level setup
 * reaches its later stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Tilemaps;
using rand = UnityEngine.Random;

public class SpawnerWall : Spawner
{
    /// <summary>
    /// These eight neighbour-direction flags work only on hole levels. In chunk 0, each one keeps
    /// the matching edge column, row or corner cell as a wall instead of a hole, and trims the Hole
    /// collider away from that cell.
    /// </summary>
    public bool chunkN;
    public bool chunkS;
    public bool chunkE;
    public bool chunkW;
    public bool chunkNE;
    public bool chunkNW;
    public bool chunkSE;
    public bool chunkSW;

    protected override void Awake()
    {
        base.Awake();

        spawnerType = "Wall";
    }

    /// <summary>
    /// Polls once per frame until the level loader reports startedSetupMore, so the spawner
    /// survives the earlier setup stage before its GameObject is removed.
    /// </summary>
    IEnumerator WaitToDestroy()
    {
        while (!gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// wallName chooses the tile look and the material. With extraVar 1 there is a 50% chance that
    /// no tiles are written at all; in that case spawned stays false, but the object is still
    /// queued for destruction at the end.
    /// </summary>
    public override void spawn(string wallName)
    {
        bool canSpawn = true;

        if (extraVar == 1)
        {
            if (gc.percentChance(50))
            {
                canSpawn = false;
            }
        }

        if (canSpawn)
        {
            // The rectangle is this object's rendered footprint in world units, read from its
            // Renderer bounds.
            Renderer ren = transform.gameObject.GetComponent(typeof(Renderer)) as Renderer;

            float xBoundLow = ren.bounds.min.x;
            float xBoundHigh = ren.bounds.max.x;

            float yBoundLow = ren.bounds.min.y;
            float yBoundHigh = ren.bounds.max.y;

            int xTileCount = 0;
            int yTileCount = 0;

            int horizTilesFromCenter;
            int vertTilesFromCenter;

            // These tile counts tell which column and row form the outer edges. For example,
            // bounds 1.92 wide by 1.28 tall give realTilesX 3 and realTilesY 2, so the east edge
            // is xTileCount 2 and the north edge is yTileCount 1.
            int realTilesX = Mathf.RoundToInt((xBoundHigh - xBoundLow) / 0.64f);
            int realTilesY = Mathf.RoundToInt((yBoundHigh - yBoundLow) / 0.64f);

            // This stays true through the method, so the Border tile choice and the collider
            // trimming below are decided by startingChunk, isHole and the neighbour flags.
            bool doTopHighlight = true;

            // Walks cell centres starting half a tile (0.32) in from the lower-left corner, with
            // columns in the outer loop and rows in the inner loop; xTileCount and yTileCount hold
            // the cell's grid index inside the rectangle.
            for (float xc = xBoundLow + 0.32f; xc < xBoundHigh; xc += 0.64f)
            {
                for (float yc = yBoundLow + 0.32f; yc < yBoundHigh; yc += 0.64f, yTileCount++)
                {
                    bool isHole = false;

                    // In chunk 0, only edges facing a flagged neighbour are marked: a straight
                    // flag marks a whole column or row, and a diagonal flag marks a single corner
                    // cell.
                    if (gc.holeLevel && startingChunk == 0)
                    {
                        if (xTileCount == realTilesX - 1 && chunkE) //OUTSIDE HOLES - EAST
                        {
                            isHole = true;
                        }

                        if (xTileCount == 0 && chunkW) //OUTSIDE HOLES - WEST
                        {
                            isHole = true;
                        }

                        if (yTileCount == realTilesY - 1 && chunkN) //OUTSIDE HOLES - NORTH
                        {
                            isHole = true;
                        }

                        if (yTileCount == 0 && chunkS) //OUTSIDE HOLES - SOUTH
                        {
                            isHole = true;
                        }

                        if (xTileCount == realTilesX - 1 && yTileCount == realTilesY - 1 && chunkNE) //OUTSIDE HOLES - NORTH EAST
                        {
                            isHole = true;
                        }

                        if (xTileCount == 0 && yTileCount == realTilesY - 1 && chunkNW) //OUTSIDE HOLES - NORTH WEST
                        {
                            isHole = true;
                        }

                        if (xTileCount == realTilesX - 1 && yTileCount == 0 && chunkSE) //OUTSIDE HOLES - SOUTH EAST
                        {
                            isHole = true;
                        }

                        if (xTileCount == 0 && yTileCount == 0 && chunkSW) //OUTSIDE HOLES - SOUTH WEST
                        {
                            isHole = true;
                        }
                    }
                    else if (gc.holeLevel)
                    {
                        // In other chunks of a hole level, every outer cell is marked regardless
                        // of the flags.
                        if (xTileCount == realTilesX - 1) //OUTSIDE HOLES - EAST
                        {
                            isHole = true;
                        }

                        if (xTileCount == 0) //OUTSIDE HOLES - WEST
                        {
                            isHole = true;
                        }

                        if (yTileCount == realTilesY - 1) //OUTSIDE HOLES - NORTH
                        {
                            isHole = true;
                        }

                        if (yTileCount == 0) //OUTSIDE HOLES - SOUTH
                        {
                            isHole = true;
                        }
                    }

                    // Snapping to two decimals stops repeated 0.64 additions from carrying float
                    // error into the position handed to GetTileAtPosition. Because the rounding
                    // writes back into the loop variables, each following step starts from the
                    // rounded value.
                    xc = Mathf.Round(xc * 100f) / 100f;
                    yc = Mathf.Round(yc * 100f) / 100f;

                    tilemapWalls.GetTileAtPosition(new Vector2(xc, yc), out horizTilesFromCenter, out vertTilesFromCenter);

                    // An index above 159 aborts the whole spawn: the error is logged, the spawner
                    // is marked spawned and scheduled for destruction, and tiles already written
                    // in earlier cells stay in place.
                    if (horizTilesFromCenter > 159 || vertTilesFromCenter > 159)
                    {
                        Debug.LogError(this + " (Wall) out of bounds in " + transform.parent.GetComponent<Chunk>());
                        spawned = true;
                        StartCoroutine(WaitToDestroy());
                        return;
                    }

                    int xOffset = 0;
                    int yOffset = 0;

                    // This is the record for the current cell in tileInfo's array; the cases below
                    // fill in its material and offsets next to the tilemap write.
                    TileData tileScript = tileInfo.tileArray[horizTilesFromCenter, vertTilesFromCenter];

                    switch (wallName)
                    {
                        // An empty name and any unlisted name both write tile index 0 and leave
                        // the tile record untouched.
                        case "":
                            tilemapWalls.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, 0);                            
                            break;
                        case "Normal":
                            // Each theme maps to a pair of offsets. xOffset is the tile index
                            // written to the wall tilemap and is also stored as
                            // wallMaterialOffset; yOffset is stored only as wallMaterialOffsetTop.
                            // A levelTheme outside 0 to 5 leaves both at 0.
                            int chosenTheme = gc.levelTheme;
                            switch (chosenTheme)
                            {
                                case 0:
                                    xOffset = 0;
                                    yOffset = 0;
                                    break;
                                case 1:
                                    xOffset = 116;
                                    yOffset = 259;
                                    break;
                                case 2:
                                    xOffset = 148;
                                    yOffset = 329;
                                    break;
                                case 3:
                                    xOffset = 156;
                                    yOffset = 399;
                                    break;
                                case 4:
                                    xOffset = 164;
                                    yOffset = 469;
                                    break;
                                case 5:
                                    xOffset = 292;
                                    yOffset = 1603;
                                    break;
                            }

                            tilemapWalls.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, xOffset);

                            
                            tileScript.wallMaterialOffset = xOffset;
                            tileScript.wallMaterialOffsetTop = yOffset;
                            tileScript.wallMaterial = wallMaterialType.Normal;
                            break;
                        case "Border":
                            // Border has its own per-theme offset table, chosen the same way as
                            // Normal.
                            int chosenTheme2 = gc.levelTheme;
                            switch (chosenTheme2)
                            {
                                case 0:
                                    xOffset = 72;
                                    yOffset = 140;
                                    break;
                                case 1:
                                    xOffset = 244;
                                    yOffset = 1015;
                                    break;
                                case 2:
                                    xOffset = 220;
                                    yOffset = 1085;
                                    break;
                                case 3:
                                    xOffset = 228;
                                    yOffset = 1155;
                                    break;
                                case 4:
                                    xOffset = 236;
                                    yOffset = 1225;
                                    break;
                                case 5:
                                    xOffset = 300;
                                    yOffset = 1673;
                                    break;
                            }

                            // On hole levels a Border cell either becomes a floor hole or stays a
                            // wall. With doTopHighlight true, it turns into a hole only in chunk
                            // 0, and only if the edge tests above did not mark it. For example, a
                            // 3×3 border in chunk 0 with only chunkE set keeps its three east
                            // cells as walls and opens the other six.
                            if (gc.holeLevel)
                            {
                                if (!doTopHighlight || (!isHole && startingChunk == 0))
                                {
                                    int xOffset2 = 192;  //192 is null top offset on FLOOR

                                    // The cell gets no wall tile here; instead it is flagged as a
                                    // hole and given floor tile 1 with the Hole floor material and
                                    // top offset 192.
                                    tileScript.hole = true;

                                    tilemapFloors.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, 1);

                                    tileScript.floorMaterialOffset = xOffset2;
                                    tileScript.floorMaterial = floorMaterialType.Hole;                                    
                                }
                                else
                                {
                                    // Kept as a wall, with the same tile, offsets and front
                                    // variation as a Border cell outside hole levels.
                                    tilemapWalls.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, xOffset);                                    
                                    
                                    tileScript.wallMaterialOffset = xOffset;                                    
                                    tileScript.wallMaterialOffsetTop = yOffset;
                                    tileScript.wallFrontVariation = true;

                                    // Wall cells kept in chunk 0 also get tile 1 on
                                    // tilemapFloors2.
                                    if (startingChunk == 0 && gc.holeLevel)
                                    {
                                        tilemapFloors2.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, 1);
                                    }
                                }
                            }
                            else
                            {
                                // Outside hole levels, a Border cell is a plain wall with the
                                // front variation flag set.
                                tilemapWalls.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, xOffset);
                                
                                tileScript.wallMaterialOffset = xOffset;
                                tileScript.wallMaterialOffsetTop = yOffset;
                                tileScript.wallFrontVariation = true;
                            }  

                            // Set for every Border cell, including the ones turned into holes
                            // above.
                            tileScript.wallMaterial = wallMaterialType.Border;
                            break;
                        case "Wood":
                            int chosenTheme3 = gc.levelTheme;
                            switch (chosenTheme3)
                            {
                                case 0:
                                    xOffset = 36;
                                    yOffset = 70;
                                    break;
                                case 1:
                                    xOffset = 130;
                                    yOffset = 539;
                                    break;
                                case 2:
                                    xOffset = 172;
                                    yOffset = 609;
                                    break;
                                case 3:
                                    xOffset = 180;
                                    yOffset = 679;
                                    break;
                                case 4:
                                    xOffset = 188;
                                    yOffset = 749;
                                    break;
                                case 5:
                                    xOffset = 276;
                                    yOffset = 1484;
                                    break;
                            }

                            tilemapWalls.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, xOffset);
                            
                            tileScript.wallMaterialOffset = xOffset;
                            tileScript.wallMaterialOffsetTop = yOffset;
                            tileScript.wallMaterial = wallMaterialType.Wood;
                            break;
                        case "Steel":
                            switch (gc.levelTheme)
                            {
                                case 0:
                                    xOffset = 108;
                                    yOffset = 210;
                                    break;
                                case 1:
                                    xOffset = 138;
                                    yOffset = 819;
                                    break;
                                case 2:
                                    xOffset = 196;
                                    yOffset = 868;
                                    break;
                                case 3:
                                    xOffset = 204;
                                    yOffset = 917;
                                    break;
                                case 4:
                                    xOffset = 212;
                                    yOffset = 966;
                                    break;
                                case 5:
                                    xOffset = 284;
                                    yOffset = 1554;
                                    break;
                            }

                            tilemapWalls.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, xOffset);
                            
                            tileScript.wallMaterialOffset = xOffset;
                            tileScript.wallMaterialOffsetTop = yOffset;
                            tileScript.wallMaterial = wallMaterialType.Steel;
                            break;
                        // Cave, Hedge and Glass ignore the level theme and each use one fixed
                        // offset pair; Cave records the Steel material and Hedge records the Wood
                        // material.
                        case "Cave":
                            xOffset = 252;
                            yOffset = 1295;
                            tilemapWalls.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, xOffset);
                            
                            tileScript.wallMaterialOffset = xOffset;
                            tileScript.wallMaterialOffsetTop = yOffset;
                            tileScript.wallMaterial = wallMaterialType.Steel;
                            break;
                        case "Hedge":
                            xOffset = 260;
                            yOffset = 1365;
                            tilemapWalls.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, xOffset);
                            
                            tileScript.wallMaterialOffset = xOffset;
                            tileScript.wallMaterialOffsetTop = yOffset;
                            tileScript.wallMaterial = wallMaterialType.Wood;
                            break;
                        case "Glass":
                            xOffset = 268;
                            yOffset = 1435;
                            tilemapWalls.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, xOffset);
                            
                            tileScript.wallMaterialOffset = xOffset;
                            tileScript.wallMaterialOffsetTop = yOffset;
                            tileScript.wallMaterial = wallMaterialType.Glass;
                            // This level-wide flag is set as soon as one Glass cell is placed, and
                            // this code never clears it.
                            gc.levelHasGlassWall = true;
                            break;
                        // Bars and BarbedWire write no tilemap tile. On the server only, the cell
                        // gets the material with zero offsets, and barsOwner takes the spawner's
                        // ownedByID.
                        case "Bars":
                            if (gc.serverPlayer)
                            {
                                tileScript.wallMaterialOffset = 0;
                                tileScript.wallMaterialOffsetTop = 0;
                                tileScript.wallMaterial = wallMaterialType.Bars;
                                tileScript.barsOwner = ownedByID;
                            }
                            break;
                        case "BarbedWire":
                            if (gc.serverPlayer)
                            {
                                tileScript.wallMaterialOffset = 0;
                                tileScript.wallMaterialOffsetTop = 0;
                                tileScript.wallMaterial = wallMaterialType.BarbedWire;
                                tileScript.barsOwner = ownedByID;
                            }
                            break;
                        default:
                            tilemapWalls.SetTile(horizTilesFromCenter, vertTilesFromCenter, 0, 0);                            
                            break;
                    }                                        
                }

                // Moves to the next column and restarts the row index, which the inner loop
                // increments once per row.
                xTileCount++;
                yTileCount = 0;
            }

            spawned = true;

            // Hole objects are built after all tiles, and only when the inherited type field is
            // Border on a hole level. In chunk 0, CreateHole first yields one Hole sized to the
            // whole spawner, and that Hole is then trimmed.
            if (type == "Border" && gc.holeLevel)
            {
                Hole hole = null;
                BoxCollider2D holeCollider = null;
                
                if(startingChunk == 0 || !doTopHighlight)
                {
                    hole = CreateHole();
                    holeCollider = hole.GetComponent<BoxCollider2D>();
                }                

                if (gc.holeLevel)
                {
                    if (doTopHighlight)
                    {
                        // Each flagged straight side removes one tile (0.64) from the collider and
                        // shifts its centre half a tile (0.32) away from that side, so the
                        // opposite edge stays put. For example, a 2.56-wide collider with chunkE
                        // set becomes 1.92 wide, centred 0.32 further west. Trims stack when
                        // several sides are flagged.
                        if (chunkE)
                        {
                            holeCollider.size = new Vector2(holeCollider.size.x - 0.64f, holeCollider.size.y);
                            holeCollider.transform.position = new Vector2(holeCollider.transform.position.x - 0.32f, holeCollider.transform.position.y);
                        }

                        if (chunkW)
                        {
                            holeCollider.size = new Vector2(holeCollider.size.x - 0.64f, holeCollider.size.y);
                            holeCollider.transform.position = new Vector2(holeCollider.transform.position.x + 0.32f, holeCollider.transform.position.y);
                        }

                        if (chunkN)
                        {
                            holeCollider.size = new Vector2(holeCollider.size.x, holeCollider.size.y - 0.64f);
                            holeCollider.transform.position = new Vector2(holeCollider.transform.position.x, holeCollider.transform.position.y - 0.32f);
                        }

                        if (chunkS)
                        {
                            holeCollider.size = new Vector2(holeCollider.size.x, holeCollider.size.y - 0.64f);
                            holeCollider.transform.position = new Vector2(holeCollider.transform.position.x, holeCollider.transform.position.y + 0.32f);
                        }

                        // Diagonal flags only count when no straight flag is set. Each one drops a
                        // row from the main collider and adds a second Hole one column narrower,
                        // so that together they cover the rectangle except the flagged corner
                        // cell.
                        if (!chunkE && !chunkW && !chunkN && !chunkS) //NO CHANCE TO HIGHLIGHT ON STRAIGHTS AND CORNERS IF THEY ARE HIGHLIGHTED
                        {
                            // Worked for NE on a collider W×H: the main collider becomes
                            // W×(H−0.64) and moves down 0.32. Hole2 becomes (W−0.64)×H, placed
                            // 0.32 left and 0.32 up from the moved main collider, which puts it
                            // back at the original vertical centre. Only the top-right cell is
                            // left out of both. Later corner flags act on the already trimmed main
                            // collider.
                            if (chunkNE)
                            {
                                holeCollider.size = new Vector2(holeCollider.size.x, holeCollider.size.y - 0.64f);
                                holeCollider.transform.position = new Vector2(holeCollider.transform.position.x, holeCollider.transform.position.y - 0.32f);

                                Hole hole2 = CreateHole();
                                hole2.GetComponent<BoxCollider2D>().size = new Vector2(holeCollider.size.x - 0.64f, holeCollider.size.y + 0.64f);
                                hole2.GetComponent<BoxCollider2D>().transform.position = new Vector2(holeCollider.transform.position.x - 0.32f, holeCollider.transform.position.y + 0.32f);
                            }

                            if (chunkNW)
                            {
                                holeCollider.size = new Vector2(holeCollider.size.x, holeCollider.size.y - 0.64f);
                                holeCollider.transform.position = new Vector2(holeCollider.transform.position.x, holeCollider.transform.position.y - 0.32f);

                                Hole hole2 = CreateHole();
                                hole2.GetComponent<BoxCollider2D>().size = new Vector2(holeCollider.size.x - 0.64f, holeCollider.size.y + 0.64f);
                                hole2.GetComponent<BoxCollider2D>().transform.position = new Vector2(holeCollider.transform.position.x + 0.32f, holeCollider.transform.position.y + 0.32f);
                            }

                            if (chunkSE)
                            {
                                holeCollider.size = new Vector2(holeCollider.size.x, holeCollider.size.y - 0.64f);
                                holeCollider.transform.position = new Vector2(holeCollider.transform.position.x, holeCollider.transform.position.y + 0.32f);

                                Hole hole2 = CreateHole();
                                hole2.GetComponent<BoxCollider2D>().size = new Vector2(holeCollider.size.x - 0.64f, holeCollider.size.y + 0.64f);
                                hole2.GetComponent<BoxCollider2D>().transform.position = new Vector2(holeCollider.transform.position.x - 0.32f, holeCollider.transform.position.y - 0.32f);
                            }

                            if (chunkSW)
                            {
                                holeCollider.size = new Vector2(holeCollider.size.x, holeCollider.size.y - 0.64f);
                                holeCollider.transform.position = new Vector2(holeCollider.transform.position.x, holeCollider.transform.position.y + 0.32f);

                                Hole hole2 = CreateHole();
                                hole2.GetComponent<BoxCollider2D>().size = new Vector2(holeCollider.size.x - 0.64f, holeCollider.size.y + 0.64f);
                                hole2.GetComponent<BoxCollider2D>().transform.position = new Vector2(holeCollider.transform.position.x + 0.32f, holeCollider.transform.position.y - 0.32f);
                            }
                        }
                    }
                }
            }
        }

        // Runs on every path except the out-of-bounds return, which starts its own; the spawner is
        // removed once setup reaches startedSetupMore.
        StartCoroutine(WaitToDestroy());
    }

    /// <summary>
    /// First places a floor-penalty object that copies the spawner's position, rotation and scale,
    /// and registers it in the controller's nest, count and list. Then it creates a Hole at z -0.7
    /// whose colliders are sized from the spawner's scale in tiles, passes it to SpawnDanger, and
    /// parents it under holesNest.
    /// </summary>
    public Hole CreateHole()
    {
        GameObject objectToSpawn = gc.spawnerMain.floorPenaltyPrefab;

        GameObject playfieldObject = Instantiate(objectToSpawn, transform.position, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z));

        playfieldObject.transform.localScale = transform.localScale;

        playfieldObject.transform.SetParent(gc.floorPenaltiesNest.transform);

        gc.floorPenaltiesCount++;

        gc.floorPenaltiesList.Add(playfieldObject);

        //REGULAR HOLE

        Vector3 spawnPos = new Vector3(transform.position.x, transform.position.y, -0.7f);

        GameObject holeObj = Instantiate(gc.spawnerMain.holePrefab, spawnPos, Quaternion.Euler(0, 0, 0));

        Hole holeScript = holeObj.GetComponent<Hole>();

        BoxCollider2D holeCollider = holeObj.GetComponent<BoxCollider2D>();

        // rotation.z is the quaternion's z component, which is positive for turns between 0 and
        // 180 degrees about z (a 90-degree turn gives about 0.71). In that case the scale axes are
        // swapped for the unrotated hole.
        if (transform.rotation.z > 0)
        {
            holeCollider.size = new Vector2((transform.localScale.y * 0.64f) - 0.64f, (transform.localScale.x * 0.64f) - 0.48f);
        }
        else
        {
            // The collider is one tile narrower and 0.48 shorter than the spawner. For example,
            // scale (5, 3) gives 3.20−0.64 = 2.56 wide by 1.92−0.48 = 1.44 tall.
            holeCollider.size = new Vector2((transform.localScale.x * 0.64f) - 0.64f, (transform.localScale.y * 0.64f) - 0.48f);
        }

        // Raising the hole by 0.24, half of the 0.48 height cut, keeps the collider's top edge
        // where a full-height one would be and moves only its bottom edge up by 0.48.
        holeObj.transform.position = new Vector3(holeObj.transform.position.x, holeObj.transform.position.y + 0.24f, holeObj.transform.position.z);

        // The child HoleNoWalkZone collider is one tile larger on each axis than the hole
        // collider, reaching half a tile beyond it on every side; in the example above it is 3.20
        // by 2.08.
        BoxCollider2D wallOnlyCollider = holeObj.transform.Find("HoleNoWalkZone").GetComponent<BoxCollider2D>();

        wallOnlyCollider.size = new Vector2(holeObj.GetComponent<BoxCollider2D>().size.x + 0.64f, holeObj.GetComponent<BoxCollider2D>().size.y + 0.64f);

        gc.spawnerMain.SpawnDanger(holeScript, "Hole", "HoleSize");
        
        holeScript.transform.SetParent(gc.holesNest.transform);

        return holeScript;
    }
}
