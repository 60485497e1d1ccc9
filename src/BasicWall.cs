/*
 * Turns a rectangular wall spawner into tiles. Spawn walks the rectangle one 0.64-unit tile at a
 * time. It writes a wall tile offset, chosen by wall name and level theme, into the walls tilemap
 * and records the material in the shared TileInfo tile array. On hole levels, border walls can
 * become floor holes instead; after the loop, CreateHole builds a hole object whose collider Spawn
 * trims tile by tile according to the spawner's chunk direction flags. GetInfo caches the game
 * controller and the tilemaps from the controller's script object, and it must run before Spawn or
 * CreateHole, which read those fields.
 */
using System;
using UnityEngine;

public class BasicWall : MonoBehaviour
{
    /// <summary>
    /// Cached by GetInfo. Spawn and CreateHole read it for the level theme, the hole-level flag,
    /// the prefabs and the nests that new objects are parented under.
    /// </summary>
    private GameController gc;

    public RandomSelection rnd;

    public GameObject chunkPrefab;

    public LoadLevel loadLevel;

    public TileInfo tileInfo;

    /// <summary>
    /// Walls layer written by Spawn. Its GetTileAtPosition also converts world positions into the
    /// tile indices used to look up tileArray.
    /// </summary>
    public tk2dTileMap tilemapWalls;

    /// <summary>
    /// Floor layers. Spawn writes tile 1 into tilemapFloors for hole tiles, and into tilemapFloors2
    /// under border walls kept in a hole-level starting chunk.
    /// </summary>
    public tk2dTileMap tilemapFloors;

    public tk2dTileMap tilemapFloors2;

    public tk2dTileMap tilemapFloors3;

    public tk2dTileMap tilemapFloors4;

    /// <summary>
    /// Copies references from components on the controller's script object. The tilemaps come from
    /// TileInfo, so TileInfo must already hold them when this runs.
    /// </summary>
    public void GetInfo()
    {
        gc = GameController.gameController;

        rnd = gc.scriptObject.GetComponent<RandomSelection>();

        loadLevel = gc.scriptObject.GetComponent<LoadLevel>();

        tileInfo = gc.scriptObject.GetComponent<TileInfo>();

        tilemapWalls = tileInfo.tilemapWalls;

        tilemapFloors = tileInfo.tilemapFloors;

        tilemapFloors2 = tileInfo.tilemapFloors2;

        tilemapFloors3 = tileInfo.tilemapFloors3;

        tilemapFloors4 = tileInfo.tilemapFloors4;
    }

    /// <summary>
    /// myPos is the rectangle's centre and myScale its size in tiles. Spawn fills every tile of
    /// that rectangle and sets spawner.spawned once it finishes or reaches an out-of-range tile.
    /// </summary>
    public void Spawn(SpawnerBasic spawner, string wallName, Vector2 myPos, Vector2 myScale)
    {
        Chunk chunkReal = spawner.startingChunkReal;

        bool flag = true;

        // With extraVar 1 the whole wall is skipped half of the time. In that case nothing is
        // placed and spawner.spawned is not set here.
        if (spawner.extraVar == 1 && gc.percentChance(50))
        {
            flag = false;
        }

        if (flag)
        {
            // Edges of the rectangle in world units, one tile being 0.64. Example: myPos.x 10 and
            // myScale.x 3 give a half width of 0.96, so num is 9.04 and num2 is 10.96.
            float num = myPos.x - myScale.x / 2f * 0.64f;

            float num2 = myPos.x + myScale.x / 2f * 0.64f;

            float num3 = myPos.y - myScale.y / 2f * 0.64f;

            float num4 = myPos.y + myScale.y / 2f * 0.64f;

            int num8;

            int num9;

            int num10 = 0;

            int num11 = 0;

            float num12 = num2 - num;

            float num13 = num4 - num3;

            // Tile counts per axis; in the example a width of 1.92 divided by 0.64 rounds to 3
            // columns. These counts let the loop recognise the first and last column and row.
            int num14 = Mathf.RoundToInt(num12 / 0.64f);

            int num15 = Mathf.RoundToInt(num13 / 0.64f);

            bool invert = true;

            // Steps over tile centres, starting half a tile (0.32) inside the left edge: 9.36,
            // 10.00 and 10.64, then 11.28 ends the loop. num10 counts columns and num11 counts
            // rows; num11 advances with num17 and is reset after each column.
            for (float num16 = num + 0.32f; num16 < num2; num16 += 0.64f)
            {
                for (float num17 = num3 + 0.32f; num17 < num4; num11++, num17 += 0.64f)
                {
                    bool hole = false;

                    // hole marks tiles on the rectangle's outer ring. In starting chunk 0, a ring
                    // side or corner counts only when the spawner's matching chunk flag is set; in
                    // other chunks every outer tile counts. Only the Border branch reads it.
                    if (gc.holeLevel && spawner.startingChunk == 0)
                    {
                        if (num10 == num14 - 1 && spawner.chunkE)
                        {
                            hole = true;
                        }

                        if (num10 == 0 && spawner.chunkW)
                        {
                            hole = true;
                        }

                        if (num11 == num15 - 1 && spawner.chunkN)
                        {
                            hole = true;
                        }

                        if (num11 == 0 && spawner.chunkS)
                        {
                            hole = true;
                        }

                        if (num10 == num14 - 1 && num11 == num15 - 1 && spawner.chunkNE)
                        {
                            hole = true;
                        }

                        if (num10 == 0 && num11 == num15 - 1 && spawner.chunkNW)
                        {
                            hole = true;
                        }

                        if (num10 == num14 - 1 && num11 == 0 && spawner.chunkSE)
                        {
                            hole = true;
                        }

                        if (num10 == 0 && num11 == 0 && spawner.chunkSW)
                        {
                            hole = true;
                        }
                    }
                    else if (gc.holeLevel)
                    {
                        if (num10 == num14 - 1)
                        {
                            hole = true;
                        }

                        if (num10 == 0)
                        {
                            hole = true;
                        }

                        if (num11 == num15 - 1)
                        {
                            hole = true;
                        }

                        if (num11 == 0)
                        {
                            hole = true;
                        }
                    }

                    // Rounding to two decimals removes drift from repeatedly adding 0.64, so the
                    // position lands inside the intended tile. Because the loop variables
                    // themselves are rounded, the correction also carries into later steps.
                    num16 = Mathf.Round(num16 * 100f) / 100f;

                    num17 = Mathf.Round(num17 * 100f) / 100f;

                    tilemapWalls.GetTileAtPosition(new Vector2(num16, num17), out num8, out num9);

                    // Tile indices above 159 stop the spawn. The spawner is marked spawned and the
                    // method returns, leaving in place any tiles already written by earlier
                    // iterations.
                    if (num8 > 159 || num9 > 159)
                    {
                        Debug.LogError(this + " (Wall) out of bounds in " + spawner.startingChunkReal);

                        spawner.spawned = true;

                        return;
                    }

                    int newOffset = 0;

                    int newOffsetTop = 0;

                    // Fetched before branching so that each material branch can record offsets and
                    // material for the same tile it draws.
                    TileData tileData = tileInfo.tileArray[num8, num9];

                    // Empty names clear the wall tile by writing tile 0, as the final else does
                    // for null and unrecognised names.
                    if (wallName != null && wallName == "")
                    {
                        tilemapWalls.SetTile(num8, num9, 0, 0);
                    }
                    else if (wallName != null && wallName == "Normal")
                    {
                        int levelTheme = gc.levelTheme;

                        // Each theme picks a wall tile offset and a separate top offset that is
                        // stored in TileData. A theme outside 0 to 5 leaves both at 0.
                        switch (levelTheme)
                        {
                        case 0:
                            newOffset = 0;
                            newOffsetTop = 0;
                            break;
                        case 1:
                            newOffset = 116;
                            newOffsetTop = 259;
                            break;
                        case 2:
                            newOffset = 148;
                            newOffsetTop = 329;
                            break;
                        case 3:
                            newOffset = 156;
                            newOffsetTop = 399;
                            break;
                        case 4:
                            newOffset = 164;
                            newOffsetTop = 469;
                            break;
                        case 5:
                            newOffset = 292;
                            newOffsetTop = 1603;
                            break;
                        }

                        tilemapWalls.SetTile(num8, num9, 0, newOffset);

                        tileData.wallMaterialOffset = newOffset;

                        tileData.wallMaterialOffsetTop = newOffsetTop;

                        tileData.wallMaterial = wallMaterialType.Normal;
                    }
                    else if (wallName != null && wallName == "Border")
                    {
                        int levelTheme2 = gc.levelTheme;

                        switch (levelTheme2)
                        {
                        case 0:
                            newOffset = 72;
                            newOffsetTop = 140;
                            break;
                        case 1:
                            newOffset = 244;
                            newOffsetTop = 1015;
                            break;
                        case 2:
                            newOffset = 220;
                            newOffsetTop = 1085;
                            break;
                        case 3:
                            newOffset = 228;
                            newOffsetTop = 1155;
                            break;
                        case 4:
                            newOffset = 236;
                            newOffsetTop = 1225;
                            break;
                        case 5:
                            newOffset = 300;
                            newOffsetTop = 1673;
                            break;
                        }

                        // On a hole level in starting chunk 0, every tile not flagged by hole,
                        // interior included, becomes a floor hole instead of a wall. Only ring
                        // tiles on flagged sides stay walls. Floor offset 192 is recorded while
                        // tile 1 is drawn in tilemapFloors.
                        if (gc.holeLevel && (!invert || (!hole && spawner.startingChunk == 0)))
                        {
                            int newOffset2 = 192;

                            tileData.hole = true;

                            tilemapFloors.SetTile(num8, num9, 0, 1);

                            tileData.floorMaterialOffset = newOffset2;

                            tileData.floorMaterial = floorMaterialType.Hole;
                        }
                        else
                        {
                            tilemapWalls.SetTile(num8, num9, 0, newOffset);

                            tileData.wallMaterialOffset = newOffset;

                            tileData.wallMaterialOffsetTop = newOffsetTop;

                            tileData.wallFrontVariation = true;

                            // Walls kept in a hole-level starting chunk also get floor tile 1 in
                            // tilemapFloors2 beneath them.
                            if (spawner.startingChunk == 0 && gc.holeLevel)
                            {
                                tilemapFloors2.SetTile(num8, num9, 0, 1);
                            }
                        }

                        tileData.wallMaterial = wallMaterialType.Border;
                    }
                    else if (wallName != null && wallName == "Wood")
                    {
                        int levelTheme3 = gc.levelTheme;

                        switch (levelTheme3)
                        {
                        case 0:
                            newOffset = 36;
                            newOffsetTop = 70;
                            break;
                        case 1:
                            newOffset = 130;
                            newOffsetTop = 539;
                            break;
                        case 2:
                            newOffset = 172;
                            newOffsetTop = 609;
                            break;
                        case 3:
                            newOffset = 180;
                            newOffsetTop = 679;
                            break;
                        case 4:
                            newOffset = 188;
                            newOffsetTop = 749;
                            break;
                        case 5:
                            newOffset = 276;
                            newOffsetTop = 1484;
                            break;
                        }

                        tilemapWalls.SetTile(num8, num9, 0, newOffset);

                        tileData.wallMaterialOffset = newOffset;

                        tileData.wallMaterialOffsetTop = newOffsetTop;

                        tileData.wallMaterial = wallMaterialType.Wood;
                    }
                    else if (wallName != null && wallName == "Steel")
                    {
                        int levelTheme4 = gc.levelTheme;

                        switch (levelTheme4)
                        {
                        case 0:
                            newOffset = 108;
                            newOffsetTop = 210;
                            break;
                        case 1:
                            newOffset = 138;
                            newOffsetTop = 819;
                            break;
                        case 2:
                            newOffset = 196;
                            newOffsetTop = 868;
                            break;
                        case 3:
                            newOffset = 204;
                            newOffsetTop = 917;
                            break;
                        case 4:
                            newOffset = 212;
                            newOffsetTop = 966;
                            break;
                        case 5:
                            newOffset = 284;
                            newOffsetTop = 1554;
                            break;
                        }

                        tilemapWalls.SetTile(num8, num9, 0, newOffset);

                        tileData.wallMaterialOffset = newOffset;

                        tileData.wallMaterialOffsetTop = newOffsetTop;

                        tileData.wallMaterial = wallMaterialType.Steel;
                    }
                    else if (wallName != null && wallName == "Cave")
                    {
                        // Cave and Hedge use fixed offsets regardless of theme and record the
                        // Steel and Wood material types respectively.
                        tilemapWalls.SetTile(num8, num9, 0, 252);

                        tileData.wallMaterialOffset = 252;

                        tileData.wallMaterialOffsetTop = 1295;

                        tileData.wallMaterial = wallMaterialType.Steel;
                    }
                    else if (wallName != null && wallName == "Hedge")
                    {
                        tilemapWalls.SetTile(num8, num9, 0, 260);

                        tileData.wallMaterialOffset = 260;

                        tileData.wallMaterialOffsetTop = 1365;

                        tileData.wallMaterial = wallMaterialType.Wood;
                    }
                    else if (wallName != null && wallName == "Glass")
                    {
                        tilemapWalls.SetTile(num8, num9, 0, 268);

                        tileData.wallMaterialOffset = 268;

                        tileData.wallMaterialOffsetTop = 1435;

                        tileData.wallMaterial = wallMaterialType.Glass;

                        // Recorded on the controller for the whole level; every glass tile sets it
                        // again.
                        gc.levelHasGlassWall = true;
                    }
                    else if (wallName != null && wallName == "Bars")
                    {
                        // Bars draw nothing in the walls tilemap; only the server player records
                        // the material and the spawner's ownedByID in TileData. The continue still
                        // runs the loop's num11++ step, so row counting stays in step.
                        if (gc.serverPlayer)
                        {
                            tileData.wallMaterialOffset = 0;

                            tileData.wallMaterialOffsetTop = 0;

                            tileData.wallMaterial = wallMaterialType.Bars;

                            tileData.barsOwner = spawner.ownedByID;
                        }

                        continue;
                    }
                    else if (wallName != null && wallName == "BarbedWire")
                    {
                        // BarbedWire follows the same server-only bookkeeping as Bars and shares
                        // the barsOwner field.
                        if (gc.serverPlayer)
                        {
                            tileData.wallMaterialOffset = 0;

                            tileData.wallMaterialOffsetTop = 0;

                            tileData.wallMaterial = wallMaterialType.BarbedWire;

                            tileData.barsOwner = spawner.ownedByID;
                        }

                        continue;
                    }
                    else
                    {
                        tilemapWalls.SetTile(num8, num9, 0, 0);
                    }
                }

                num10++;

                num11 = 0;
            }

            // Marks the spawner done before any hole objects are built below.
            spawner.spawned = true;

            // For a Border spawner on a hole level, a Hole object covering the rectangle is
            // created in starting chunk 0. Its collider is then trimmed so that edges facing
            // flagged chunks keep their walls.
            if (spawner.type == "Border" && gc.holeLevel)
            {
                Hole hole2 = null;

                BoxCollider2D boxCollider2D = null;

                if (spawner.startingChunk == 0 || !invert)
                {
                    hole2 = CreateHole(spawner, myPos, myScale);

                    boxCollider2D = hole2.GetComponent<BoxCollider2D>();
                }

                if (gc.holeLevel)
                {
                    if (invert)
                    {
                        // Each side flag removes one tile from that side: the size shrinks by 0.64
                        // and the centre moves 0.32 away from that side. Example: width 5.12
                        // centred at c becomes 4.48 centred at c-0.32, so the east edge moves in
                        // by 0.64 while the west edge stays put.
                        if (spawner.chunkE)
                        {
                            boxCollider2D.size = new Vector2(boxCollider2D.size.x - 0.64f, boxCollider2D.size.y);

                            boxCollider2D.transform.position = new Vector2(boxCollider2D.transform.position.x - 0.32f, boxCollider2D.transform.position.y);
                        }

                        if (spawner.chunkW)
                        {
                            boxCollider2D.size = new Vector2(boxCollider2D.size.x - 0.64f, boxCollider2D.size.y);

                            boxCollider2D.transform.position = new Vector2(boxCollider2D.transform.position.x + 0.32f, boxCollider2D.transform.position.y);
                        }

                        if (spawner.chunkN)
                        {
                            boxCollider2D.size = new Vector2(boxCollider2D.size.x, boxCollider2D.size.y - 0.64f);

                            boxCollider2D.transform.position = new Vector2(boxCollider2D.transform.position.x, boxCollider2D.transform.position.y - 0.32f);
                        }

                        if (spawner.chunkS)
                        {
                            boxCollider2D.size = new Vector2(boxCollider2D.size.x, boxCollider2D.size.y - 0.64f);

                            boxCollider2D.transform.position = new Vector2(boxCollider2D.transform.position.x, boxCollider2D.transform.position.y + 0.32f);
                        }

                        // Corner flags apply only when no side flag is set. Each one trims a row
                        // from the main collider and adds a second Hole whose collider is one tile
                        // narrower but one row taller than the trimmed one. Together the two
                        // colliders cover the rectangle except the flagged corner tile.
                        if (!spawner.chunkE && !spawner.chunkW && !spawner.chunkN && !spawner.chunkS)
                        {
                            if (spawner.chunkNE)
                            {
                                boxCollider2D.size = new Vector2(boxCollider2D.size.x, boxCollider2D.size.y - 0.64f);

                                boxCollider2D.transform.position = new Vector2(boxCollider2D.transform.position.x, boxCollider2D.transform.position.y - 0.32f);

                                // The extra hole's size and position come from the main collider's
                                // current, already trimmed values, so several corner flags build
                                // on each other.
                                Hole hole3 = CreateHole(spawner, myPos, myScale);

                                hole3.GetComponent<BoxCollider2D>().size = new Vector2(boxCollider2D.size.x - 0.64f, boxCollider2D.size.y + 0.64f);

                                hole3.GetComponent<BoxCollider2D>().transform.position = new Vector2(boxCollider2D.transform.position.x - 0.32f, boxCollider2D.transform.position.y + 0.32f);
                            }

                            if (spawner.chunkNW)
                            {
                                boxCollider2D.size = new Vector2(boxCollider2D.size.x, boxCollider2D.size.y - 0.64f);

                                boxCollider2D.transform.position = new Vector2(boxCollider2D.transform.position.x, boxCollider2D.transform.position.y - 0.32f);

                                Hole hole4 = CreateHole(spawner, myPos, myScale);

                                hole4.GetComponent<BoxCollider2D>().size = new Vector2(boxCollider2D.size.x - 0.64f, boxCollider2D.size.y + 0.64f);

                                hole4.GetComponent<BoxCollider2D>().transform.position = new Vector2(boxCollider2D.transform.position.x + 0.32f, boxCollider2D.transform.position.y + 0.32f);
                            }

                            if (spawner.chunkSE)
                            {
                                boxCollider2D.size = new Vector2(boxCollider2D.size.x, boxCollider2D.size.y - 0.64f);

                                boxCollider2D.transform.position = new Vector2(boxCollider2D.transform.position.x, boxCollider2D.transform.position.y + 0.32f);

                                Hole hole5 = CreateHole(spawner, myPos, myScale);

                                hole5.GetComponent<BoxCollider2D>().size = new Vector2(boxCollider2D.size.x - 0.64f, boxCollider2D.size.y + 0.64f);

                                hole5.GetComponent<BoxCollider2D>().transform.position = new Vector2(boxCollider2D.transform.position.x - 0.32f, boxCollider2D.transform.position.y - 0.32f);
                            }

                            if (spawner.chunkSW)
                            {
                                boxCollider2D.size = new Vector2(boxCollider2D.size.x, boxCollider2D.size.y - 0.64f);

                                boxCollider2D.transform.position = new Vector2(boxCollider2D.transform.position.x, boxCollider2D.transform.position.y + 0.32f);

                                Hole hole6 = CreateHole(spawner, myPos, myScale);

                                hole6.GetComponent<BoxCollider2D>().size = new Vector2(boxCollider2D.size.x - 0.64f, boxCollider2D.size.y + 0.64f);

                                hole6.GetComponent<BoxCollider2D>().transform.position = new Vector2(boxCollider2D.transform.position.x + 0.32f, boxCollider2D.transform.position.y - 0.32f);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns a floor-penalty object over the rectangle and a Hole object above it, sizes the
    /// hole's colliders from myScale and registers the hole as a danger. It returns the Hole so
    /// that Spawn can trim it further.
    /// </summary>
    public Hole CreateHole(SpawnerBasic spawner, Vector2 myPos, Vector2 myScale)
    {
        // The floor penalty takes this wall's rotation and the full scale. It is counted and
        // listed on the controller and parented under floorPenaltiesNest.
        GameObject gameObject = Instantiate(gc.spawnerMain.floorPenaltyPrefab, myPos, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z));

        gameObject.transform.localScale = myScale;

        gameObject.transform.SetParent(gc.floorPenaltiesNest.transform);

        gc.floorPenaltiesCount++;

        gc.floorPenaltiesList.Add(gameObject);

        // Unlike the floor penalty, the hole is created at z -0.7 with no rotation.
        Vector3 position = new Vector3(myPos.x, myPos.y, -0.7f);

        GameObject gameObject2 = UnityEngine.Object.Instantiate(gc.spawnerMain.holePrefab, position, Quaternion.Euler(0f, 0f, 0f));

        Hole component = gameObject2.GetComponent<Hole>();

        BoxCollider2D component2 = gameObject2.GetComponent<BoxCollider2D>();

        // rotation.z is the quaternion component, so any positive value swaps width and height.
        // The collider is one tile narrower and 0.48 shorter than the rectangle: myScale (4, 3)
        // gives 2.56 - 0.64 = 1.92 by 1.92 - 0.48 = 1.44.
        if (transform.rotation.z > 0f)
        {
            component2.size = new Vector2(myScale.y * 0.64f - 0.64f, myScale.x * 0.64f - 0.48f);
        }
        else
        {
            component2.size = new Vector2(myScale.x * 0.64f - 0.64f, myScale.y * 0.64f - 0.48f);
        }

        // Raising the hole by 0.24, half of the 0.48 height cut, keeps the collider's top edge
        // level with the rectangle's top while the bottom edge moves up by 0.48.
        gameObject2.transform.position = new Vector3(gameObject2.transform.position.x, gameObject2.transform.position.y + 0.24f, gameObject2.transform.position.z);

        // The child HoleNoWalkZone collider is one tile larger than the hole collider on each
        // axis; in the example it is 2.56 by 2.08. Spawn's later trimming changes only the main
        // collider, not this one.
        BoxCollider2D component3 = gameObject2.transform.Find("HoleNoWalkZone").GetComponent<BoxCollider2D>();

        component3.size = new Vector2(gameObject2.GetComponent<BoxCollider2D>().size.x + 0.64f, gameObject2.GetComponent<BoxCollider2D>().size.y + 0.64f);

        // The hole is registered with SpawnDanger before it is parented under holesNest.
        gc.spawnerMain.SpawnDanger(component, "Hole", "HoleSize");

        component.transform.SetParent(gc.holesNest.transform);

        return component;
    }
}
