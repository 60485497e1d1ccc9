/*
 * Generates and updates terrain on the tile grid: recursive lake and bush clusters, water and oil
 * spills, spreading ooze, and mine-cart track rows. Positions are world coordinates that
 * GetTileData maps to tiles at 0.64 world units per tile, so each neighbour step adds or subtracts
 * 0.64. Per-tile state lives in TileData flags, and spilled tiles are also listed by tile index in
 * waterTiles, oilTiles and oozeTiles. Spill and ooze changes redraw the tile and its four
 * orthogonal neighbours through UpdateLiquid, and those tilemap edits appear once
 * tilemapLiquid.Build runs. In multiplayer mode, RPCs mirror spills and ooze to the other players.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class TileInfo : MonoBehaviour
{
	/// <summary>
	/// Returns false at once unless levelTheme is 3; otherwise reports whether any of a set of
	/// tiles one step around myPos carries the bridge flag.
	/// </summary>
	public bool BridgeNearby(Vector3 myPos)
	{
		if (this.gc.levelTheme != 3)
		{
			return false;
		}
		if (this.gc.tileInfo.GetTileData(new Vector2(myPos.x, myPos.y + 0.64f)).bridge || this.gc.tileInfo.GetTileData(new Vector2(myPos.x + 0.64f, myPos.y + 0.64f)).bridge || this.gc.tileInfo.GetTileData(new Vector2(myPos.x + 0.64f, myPos.y + 0.64f)).bridge || this.gc.tileInfo.GetTileData(new Vector2(myPos.x + 0.64f, myPos.y)).bridge || this.gc.tileInfo.GetTileData(new Vector2(myPos.x, myPos.y - 0.64f)).bridge || this.gc.tileInfo.GetTileData(new Vector2(myPos.x - 0.64f, myPos.y - 0.64f)).bridge || this.gc.tileInfo.GetTileData(new Vector2(myPos.x - 0.64f, myPos.y - 0.64f)).bridge || this.gc.tileInfo.GetTileData(new Vector2(myPos.x - 0.64f, myPos.y)).bridge)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Recursive flood fill: expandLevel is the ring depth from the seed tile, so with expandLimit
	/// 3 the seed is level 0, its neighbours level 1 and theirs level 2, filling at most the 5x5
	/// square around the seed.
	/// </summary>
	public void CreateLake(Vector2 pos, int expandLevel, int expandLimit, string lakeType)
	{
		if (expandLevel >= expandLimit)
		{
			return;
		}
		// The seed call (level 0) may start on a tile that is already water, ice or organic; later
		// levels stop there, which also stops a tile from being expanded twice.
		if (lakeType == "Water" && this.GetTileData(pos).water && expandLevel != 0)
		{
			return;
		}
		if (lakeType == "Ice" && this.GetTileData(pos).ice && expandLevel != 0)
		{
			return;
		}
		// CreateLakeTile sets organic, so any tile placed earlier in the fill ends its branch
		// here, and the shape depends on the order neighbours are visited.
		if (this.GetTileData(pos).organic && expandLevel != 0)
		{
			return;
		}
		TileData tileData = this.GetTileData(pos);
		if (tileData.wallMaterial != wallMaterialType.None && !tileData.destroyedWall)
		{
			return;
		}
		// Every tile in the 5x5 block around the target must be wall-free with a water, ice or
		// empty floor; a tile closer than two from the array edge would index outside tileArray.
		for (int i = -2; i < 3; i++)
		{
			for (int j = -2; j < 3; j++)
			{
				if (this.tileArray[tileData.posX + i, tileData.posY + j].wallMaterial != wallMaterialType.None || (this.tileArray[tileData.posX + i, tileData.posY + j].floorMaterial != floorMaterialType.Water && this.tileArray[tileData.posX + i, tileData.posY + j].floorMaterial != floorMaterialType.Ice && this.tileArray[tileData.posX + i, tileData.posY + j].floorMaterial != floorMaterialType.None))
				{
					return;
				}
			}
		}
		// The bool result is not checked, so recursion continues from tiles that CreateLakeTile
		// refuses (for example, an overlapping object).
		this.CreateLakeTile(new Vector2(pos.x, pos.y), lakeType);
		expandLevel++;
		// Tiles at depth expandLimit - 1 are placed but do not spread further.
		if (expandLevel >= expandLimit)
		{
			return;
		}
		// Recurses into all eight neighbours: east, north, west, south, then the four diagonals.
		this.CreateLake(new Vector2(pos.x + 0.64f, pos.y), expandLevel, expandLimit, lakeType);
		this.CreateLake(new Vector2(pos.x, pos.y + 0.64f), expandLevel, expandLimit, lakeType);
		this.CreateLake(new Vector2(pos.x - 0.64f, pos.y), expandLevel, expandLimit, lakeType);
		this.CreateLake(new Vector2(pos.x, pos.y - 0.64f), expandLevel, expandLimit, lakeType);
		this.CreateLake(new Vector2(pos.x + 0.64f, pos.y + 0.64f), expandLevel, expandLimit, lakeType);
		this.CreateLake(new Vector2(pos.x - 0.64f, pos.y + 0.64f), expandLevel, expandLimit, lakeType);
		this.CreateLake(new Vector2(pos.x - 0.64f, pos.y - 0.64f), expandLevel, expandLimit, lakeType);
		this.CreateLake(new Vector2(pos.x + 0.64f, pos.y - 0.64f), expandLevel, expandLimit, lakeType);
	}

    /// <summary>
    /// Turns one tile into lake and returns false without changing anything if the tile is a hole,
    /// conveyor belt, track, lockdown wall, intact wall, near a wall or foreign floor, covered by
    /// an object, or already lake of this type or organic.
    /// </summary>
    public bool CreateLakeTile(Vector2 pos, string lakeType)
    {
        TileData tileData = GetTileData(pos);
        if (tileData.hole || tileData.conveyorBelt || tileData.tracks || tileData.lockdownWall)
        {
            return false;
        }

        if (tileData.wallMaterial != wallMaterialType.None && !tileData.destroyedWall)
        {
            return false;
        }

        for (int x = -2; x < 3; x++)
        {
            for (int y = -2; y < 3; y++)
            {
                if (tileArray[tileData.posX + x, tileData.posY + y].wallMaterial != wallMaterialType.None
                    || (tileArray[tileData.posX + x, tileData.posY + y].floorMaterial != floorMaterialType.Water
                    && tileArray[tileData.posX + x, tileData.posY + y].floorMaterial != floorMaterialType.Ice
                    && tileArray[tileData.posX + x, tileData.posY + y].floorMaterial != floorMaterialType.None))
                {
                    return false;
                }
            }
        }

        // Any object sprite on the tile blocks the lake.
        GameObject gameObject = IsOverlapping(pos, "ObjectRealSprite");
        if (gameObject != null)
        {
            return false;
        }

        if (lakeType == "Water" && tileData.water)
        {
            return false;
        }

        if (lakeType == "Ice" && tileData.ice)
        {
            return false;
        }

        if (tileData.organic)
        {
            return false;
        }

        // Only "Water" and "Ice" set a liquid flag and floorMaterialOffset4; any other lakeType
        // still marks the tile organic and lake below.
        if (lakeType == "Water")
        {
            tileData.water = true;
            tileArray[tileData.posX, tileData.posY].floorMaterialOffset4 = 688;
        }

        if (lakeType == "Ice")
        {
            tileData.ice = true;
            tileArray[tileData.posX, tileData.posY].floorMaterialOffset4 = 712;
        }

        // Marks the tile organic so CreateLake and CreateBush recursion treat it as taken.
        tileData.organic = true;
        tileData.lake = true;
        tilemapFloors4.SetTile(tileData.posX, tileData.posY, 0, 1);
        // lakeE, lakeW, lakeN and lakeS keep the extreme world coordinates of all lake tiles
        // placed, with the matching tile indices alongside.
        if (pos.x > lakeE)
        {
            lakeE = pos.x;
            lakeETile = tileData.posX;
        }

        if (pos.x < lakeW)
        {
            lakeW = pos.x;
            lakeWTile = tileData.posX;
        }

        if (pos.y > lakeN)
        {
            lakeN = pos.y;
            lakeNTile = tileData.posY;
        }

        if (pos.y < lakeS)
        {
            lakeS = pos.y;
            lakeSTile = tileData.posY;
        }
        return true;
    }

    /// <summary>
    /// Recursive bush cluster; the depth limit is re-rolled on every call, so each branch stops
    /// independently.
    /// </summary>
    public void CreateBushCluster(Vector2 pos, int expandLevel)
	{
		// Integer Random.Range excludes the maximum, so limit is 1 or 2: levels 0 and 1 always
		// pass, level 2 passes on a roll of 2 only, and level 3 never passes.
		int limit = UnityEngine.Random.Range(1, 3);
		if (expandLevel > limit)
		{
			return;
		}
		// An existing bush ends every branch except the seed; this is the only guard against
		// revisiting tiles.
		GameObject gameObject = this.IsOverlappingObject(pos, "ObjectReal", "Bush");
		if (gameObject != null && expandLevel != 0)
		{
			return;
		}
		TileData tileData = this.GetTileData(pos);
		if (tileData.wallMaterial != wallMaterialType.None && !tileData.destroyedWall)
		{
			return;
		}
		// Recursion continues even when CreateBush refuses this tile.
		this.CreateBush(new Vector2(pos.x, pos.y));
		this.CreateBushCluster(new Vector2(pos.x + 0.64f, pos.y), expandLevel + 1);
		this.CreateBushCluster(new Vector2(pos.x, pos.y + 0.64f), expandLevel + 1);
		this.CreateBushCluster(new Vector2(pos.x - 0.64f, pos.y), expandLevel + 1);
		this.CreateBushCluster(new Vector2(pos.x, pos.y - 0.64f), expandLevel + 1);
		this.CreateBushCluster(new Vector2(pos.x + 0.64f, pos.y + 0.64f), expandLevel + 1);
		this.CreateBushCluster(new Vector2(pos.x - 0.64f, pos.y + 0.64f), expandLevel + 1);
		this.CreateBushCluster(new Vector2(pos.x - 0.64f, pos.y - 0.64f), expandLevel + 1);
		this.CreateBushCluster(new Vector2(pos.x + 0.64f, pos.y - 0.64f), expandLevel + 1);
	}

	/// <summary>
	/// Spawns one Bush object and returns true, or returns false on holes, water, ice, conveyor
	/// belts, intact walls, next to lake tiles, or on tiles already holding an object.
	/// </summary>
	public bool CreateBush(Vector2 pos)
	{
		TileData tileData = this.GetTileData(pos);
		if (tileData.hole || tileData.water || tileData.ice || tileData.conveyorBelt)
		{
			return false;
		}
		if (tileData.wallMaterial != wallMaterialType.None && !tileData.destroyedWall)
		{
			return false;
		}
		// These eight lake checks step 1 world unit from pos in each direction.
		if (this.GetTileData(new Vector2(pos.x, pos.y + 1f)).lake)
		{
			return false;
		}
		if (this.GetTileData(new Vector2(pos.x + 1f, pos.y + 1f)).lake)
		{
			return false;
		}
		if (this.GetTileData(new Vector2(pos.x + 1f, pos.y)).lake)
		{
			return false;
		}
		if (this.GetTileData(new Vector2(pos.x + 1f, pos.y - 1f)).lake)
		{
			return false;
		}
		if (this.GetTileData(new Vector2(pos.x, pos.y - 1f)).lake)
		{
			return false;
		}
		if (this.GetTileData(new Vector2(pos.x - 1f, pos.y - 1f)).lake)
		{
			return false;
		}
		if (this.GetTileData(new Vector2(pos.x - 1f, pos.y)).lake)
		{
			return false;
		}
		if (this.GetTileData(new Vector2(pos.x - 1f, pos.y + 1f)).lake)
		{
			return false;
		}
		GameObject gameObject = this.IsOverlapping(pos, "ObjectRealSprite");
		if (gameObject != null)
		{
			return false;
		}
		ObjectReal objectReal = this.gc.spawnerMain.spawnObjectReal(pos, null, "Bush");
		return true;
	}

	/// <summary>
	/// Random walk of at most five steps that spills one tile: it stops at the first tile on its
	/// path not yet holding this liquid and spills it there.
	/// </summary>
	public void ExpandLiquid(Vector2 pos, string liquidType, int expandLevel)
	{
		if (expandLevel > 4)
		{
			return;
		}
		// Only the server player spreads liquid; spills reach clients through the RPC in
		// SpillLiquid.
		if (!this.gc.serverPlayer)
		{
			return;
		}
		// A tile without the spill gets it and the walk ends; a tile that already has it continues
		// the walk to a neighbour.
		if (liquidType == "Water" && !this.GetTileData(pos).spillWater)
		{
			this.SpillLiquid(new Vector2(pos.x, pos.y), liquidType, true);
			return;
		}
		if (liquidType == "Oil" && !this.GetTileData(pos).spillOil)
		{
			this.SpillLiquid(new Vector2(pos.x, pos.y), liquidType, true);
			return;
		}
		// With integer arguments Random.Range gives 0 to 3, choosing east, north, west or south.
		int direction = UnityEngine.Random.Range(0, 4);
		Vector2 targetPos = Vector2.zero;
		if (direction == 0)
		{
			targetPos = new Vector2(pos.x + 0.64f, pos.y);
		}
		else if (direction == 4)
		{
			targetPos = new Vector2(pos.x + 0.64f, pos.y + 0.64f);
		}
		else if (direction == 1)
		{
			targetPos = new Vector2(pos.x, pos.y + 0.64f);
		}
		else if (direction == 5)
		{
			targetPos = new Vector2(pos.x - 0.64f, pos.y + 0.64f);
		}
		else if (direction == 2)
		{
			targetPos = new Vector2(pos.x - 0.64f, pos.y);
		}
		else if (direction == 6)
		{
			targetPos = new Vector2(pos.x - 0.64f, pos.y - 0.64f);
		}
		else if (direction == 3)
		{
			targetPos = new Vector2(pos.x, pos.y - 0.64f);
		}
		else if (direction == 7)
		{
			targetPos = new Vector2(pos.x + 0.64f, pos.y - 0.64f);
		}
		// Water walks over tiles free of oil and ooze and oil over tiles free of ooze; a blocked
		// step tries SpillLiquid on the target, which refuses tiles holding a spill that outranks
		// or matches the liquid.
		TileData tileData = this.GetTileData(targetPos);
		if (liquidType == "Water" && !tileData.spillOil && !tileData.spillOoze)
		{
			this.ExpandLiquid(targetPos, liquidType, expandLevel + 1);
		}
		else if (liquidType == "Oil" && !tileData.spillOoze)
		{
			this.ExpandLiquid(targetPos, liquidType, expandLevel + 1);
		}
		else
		{
			this.SpillLiquid(targetPos, liquidType, true);
		}
	}

	/// <summary>
	/// Spills liquid over a blob of tiles around pos by recursing into all eight neighbours; server
	/// only.
	/// </summary>
	public void SpillLiquidLarge(Vector2 pos, string liquidType, bool sendToClients, int expandLevel)
	{
		// limit is 2 or 3, rolled per call: levels 0 to 2 always spill, level 3 half of the time,
		// level 4 never.
		int limit = UnityEngine.Random.Range(2, 4);
		if (expandLevel > limit)
		{
			return;
		}
		if (!this.gc.serverPlayer)
		{
			return;
		}
		// Beyond the seed, a tile already holding this liquid stops its branch, which bounds the
		// recursion on overlapping paths.
		if (liquidType == "Water" && this.GetTileData(pos).spillWater && expandLevel != 0)
		{
			return;
		}
		if (liquidType == "Oil" && this.GetTileData(pos).spillOil && expandLevel != 0)
		{
			return;
		}
		TileData tileData = this.GetTileData(pos);
		if (tileData.wallMaterial != wallMaterialType.None && !tileData.destroyedWall)
		{
			return;
		}
		// The spill result is ignored, so spreading continues past tiles SpillLiquid refuses.
		this.SpillLiquid(new Vector2(pos.x, pos.y), liquidType, sendToClients);
		this.SpillLiquidLarge(new Vector2(pos.x + 0.64f, pos.y), liquidType, sendToClients, expandLevel + 1);
		this.SpillLiquidLarge(new Vector2(pos.x, pos.y + 0.64f), liquidType, sendToClients, expandLevel + 1);
		this.SpillLiquidLarge(new Vector2(pos.x - 0.64f, pos.y), liquidType, sendToClients, expandLevel + 1);
		this.SpillLiquidLarge(new Vector2(pos.x, pos.y - 0.64f), liquidType, sendToClients, expandLevel + 1);
		this.SpillLiquidLarge(new Vector2(pos.x + 0.64f, pos.y + 0.64f), liquidType, sendToClients, expandLevel + 1);
		this.SpillLiquidLarge(new Vector2(pos.x - 0.64f, pos.y + 0.64f), liquidType, sendToClients, expandLevel + 1);
		this.SpillLiquidLarge(new Vector2(pos.x - 0.64f, pos.y - 0.64f), liquidType, sendToClients, expandLevel + 1);
		this.SpillLiquidLarge(new Vector2(pos.x + 0.64f, pos.y - 0.64f), liquidType, sendToClients, expandLevel + 1);
	}

	/// <summary>
	/// Marks one tile with a water or oil spill, records it, redraws the area and returns true;
	/// false means nothing changed.
	/// </summary>
	public bool SpillLiquid(Vector2 pos, string liquidType, bool sendToClients)
	{
		TileData tileData = this.GetTileData(pos);
		// water here is the lake flag, so spills never land on lake water.
		if (tileData.hole || tileData.water || tileData.conveyorBelt)
		{
			return false;
		}
		if (tileData.wallMaterial != wallMaterialType.None && !tileData.destroyedWall)
		{
			return false;
		}
		// A closed intact door or a window not yet hit blocks the spill; any other object does
		// not.
		GameObject gameObject = this.IsOverlapping(pos, "ObjectRealSprite");
		if (gameObject != null)
		{
			if (gameObject.transform.parent.GetComponent<ObjectReal>().objectName == "Door")
			{
				Door door = gameObject.transform.parent.GetComponent<Door>();
				if (!door.open && !door.destroyed)
				{
					return false;
				}
			}
			else if (gameObject.transform.parent.GetComponent<ObjectReal>().objectName == "Window" && !gameObject.transform.parent.GetComponent<Window>().hitWindowOnce)
			{
				return false;
			}
		}
		// Water never overwrites an existing spill of any kind.
		if (liquidType == "Water")
		{
			if (tileData.spillWater || tileData.spillOil || tileData.spillOoze)
			{
				return false;
			}
			// waterTiles and oilTiles hold tile indices, not world positions.
			tileData.spillWater = true;
			this.waterTiles.Add(new Vector2((float)tileData.posX, (float)tileData.posY));
			// The RPC goes out only when sendToClients is true, so a received spill can be applied
			// with false and not echoed back.
			if (this.gc.multiplayerMode)
			{
				if (sendToClients)
				{
					this.gc.playerAgent.objectMult.CallRpcSpillLiquid(pos, liquidType);
				}
			}
		}
		else if (liquidType == "Oil")
		{
			// Oil replaces water but not an existing oil or ooze spill.
			if (tileData.spillOil || tileData.spillOoze)
			{
				return false;
			}
			if (tileData.spillWater)
			{
				tileData.spillWater = false;
				this.waterTiles.Remove(new Vector2((float)tileData.posX, (float)tileData.posY));
			}
			tileData.spillOil = true;
			this.oilTiles.Add(new Vector2((float)tileData.posX, (float)tileData.posY));
			if (this.gc.multiplayerMode)
			{
				if (sendToClients)
				{
					this.gc.playerAgent.objectMult.CallRpcSpillLiquid(pos, liquidType);
				}
			}
		}
		// The neighbours are redrawn too because each tile's sprite depends on which orthogonal
		// neighbours share its liquid; a liquidType other than "Water" or "Oil" sets no flag but
		// still redraws and returns true.
		this.UpdateLiquid(pos, liquidType);
		this.UpdateLiquid(new Vector3(pos.x, pos.y + 0.64f, 0f), liquidType);
		this.UpdateLiquid(new Vector3(pos.x, pos.y - 0.64f, 0f), liquidType);
		this.UpdateLiquid(new Vector3(pos.x + 0.64f, pos.y, 0f), liquidType);
		this.UpdateLiquid(new Vector3(pos.x - 0.64f, pos.y, 0f), liquidType);
		this.tilemapLiquid.Build();
		return true;
	}

	/// <summary>
	/// Removes a water or oil spill from one tile and redraws it and its four neighbours.
	/// </summary>
	public void CleanUpLiquid(Vector2 pos, string liquidType)
	{
		TileData tileData = this.GetTileData(pos);
		if (liquidType == "Water")
		{
			tileData.spillWater = false;
			this.waterTiles.Remove(new Vector2((float)tileData.posX, (float)tileData.posY));
		}
		else if (liquidType == "Oil")
		{
			// Removing oil also clears groundFire so FireSpreadOil can light this tile again after
			// a new spill.
			tileData.spillOil = false;
			tileData.groundFire = false;
			this.oilTiles.Remove(new Vector2((float)tileData.posX, (float)tileData.posY));
		}
		// "None" clears the tile's whole liquid tile at layer 0.
		this.UpdateLiquid(pos, "None");
		// Each wet neighbour is redrawn with its own liquid so its edge toward this now-dry tile
		// is dropped.
		Vector3 posNorth = new Vector3(pos.x, pos.y + 0.64f, 0f);
		TileData tileDataNorth = this.GetTileData(posNorth);
		if (this.GetTileData(posNorth).spillWater)
		{
			this.UpdateLiquid(posNorth, "Water");
		}
		else if (this.GetTileData(posNorth).spillOil)
		{
			this.UpdateLiquid(posNorth, "Oil");
		}
		Vector3 posSouth = new Vector3(pos.x, pos.y - 0.64f, 0f);
		TileData tileDataSouth = this.GetTileData(posSouth);
		if (this.GetTileData(posSouth).spillWater)
		{
			this.UpdateLiquid(posSouth, "Water");
		}
		else if (this.GetTileData(posSouth).spillOil)
		{
			this.UpdateLiquid(posSouth, "Oil");
		}
		Vector3 posEast = new Vector3(pos.x + 0.64f, pos.y, 0f);
		TileData tileDataEast = this.GetTileData(posEast);
		if (this.GetTileData(posEast).spillWater)
		{
			this.UpdateLiquid(posEast, "Water");
		}
		else if (this.GetTileData(posEast).spillOil)
		{
			this.UpdateLiquid(posEast, "Oil");
		}
		Vector3 posWest = new Vector3(pos.x - 0.64f, pos.y);
		TileData tileDataWest = this.GetTileData(posWest);
		if (this.GetTileData(posWest).spillWater)
		{
			this.UpdateLiquid(posWest, "Water");
		}
		else if (this.GetTileData(posWest).spillOil)
		{
			this.UpdateLiquid(posWest, "Oil");
		}
		this.tilemapLiquid.Build();
	}

	/// <summary>
	/// Sets the liquid tilemap sprite for one tile without calling Build; callers build once after
	/// all changes.
	/// </summary>
	public void UpdateLiquid(Vector2 pos, string liquidType)
	{
		TileData tileData = this.GetTileData(pos);
		TileData tileDataNorth = this.GetTileData(new Vector3(pos.x, pos.y + 0.64f, 0f));
		TileData tileDataSouth = this.GetTileData(new Vector3(pos.x, pos.y - 0.64f, 0f));
		TileData tileDataEast = this.GetTileData(new Vector3(pos.x + 0.64f, pos.y, 0f));
		TileData tileDataWest = this.GetTileData(new Vector3(pos.x - 0.64f, pos.y, 0f));
		// "None" clears the tile regardless of its flags.
		if (liquidType == "None")
		{
			this.tilemapLiquid.ClearTile(tileData.posX, tileData.posY, 0);
		}
		else if (liquidType == "Ooze" && tileData.spillOoze)
		{
			// Autotile index: north adds 1, west 2, south 4 and east 8 when that neighbour also
			// has ooze, giving 16 sprites from 1304.
			int spriteID = 1304;
			if (tileDataNorth.spillOoze)
			{
				spriteID++;
			}
			if (tileDataWest.spillOoze)
			{
				spriteID += 2;
			}
			if (tileDataSouth.spillOoze)
			{
				spriteID += 4;
			}
			if (tileDataEast.spillOoze)
			{
				spriteID += 8;
			}
			this.tilemapLiquid.SetTile(tileData.posX, tileData.posY, 0, spriteID);
		}
		else if ((liquidType == "Water" && tileData.spillWater) || (liquidType == "Oil" && tileData.spillWater) || (liquidType == "Ooze" && tileData.spillWater))
		{
			// Same 4-bit mask for water; for example, wet neighbours north and east give 576 + 1 +
			// 8 = 585. Any liquid type redraws a water tile, so a neighbour refresh keeps its own
			// liquid.
			int waterSpriteID = 576;
			if (tileDataNorth.spillWater)
			{
				waterSpriteID++;
			}
			if (tileDataWest.spillWater)
			{
				waterSpriteID += 2;
			}
			if (tileDataSouth.spillWater)
			{
				waterSpriteID += 4;
			}
			if (tileDataEast.spillWater)
			{
				waterSpriteID += 8;
			}
			this.tilemapLiquid.SetTile(tileData.posX, tileData.posY, 0, waterSpriteID);
		}
		// Not chained to the branches above, so a tile flagged with both water and oil ends up
		// showing the oil sprite.
		if ((liquidType == "Oil" && tileData.spillOil) || (liquidType == "Water" && tileData.spillOil) || (liquidType == "Ooze" && tileData.spillOil))
		{
			int oilSpriteID = 592;
			if (tileDataNorth.spillOil)
			{
				oilSpriteID++;
			}
			if (tileDataWest.spillOil)
			{
				oilSpriteID += 2;
			}
			if (tileDataSouth.spillOil)
			{
				oilSpriteID += 4;
			}
			if (tileDataEast.spillOil)
			{
				oilSpriteID += 8;
			}
			this.tilemapLiquid.SetTile(tileData.posX, tileData.posY, 0, oilSpriteID);
		}
	}

	/// <summary>
	/// Lights an oil tile once: groundFire marks it so later calls return false and spawn no second
	/// fire.
	/// </summary>
	public bool FireSpreadOil(TileData tileData, PlayfieldObject sourceObject)
	{
		if (tileData.spillOil && !tileData.groundFire)
		{
			tileData.groundFire = true;
			// Tile indices are converted back to world coordinates with the 0.64 tile size.
			this.gc.spawnerMain.SpawnFire(sourceObject, new Vector3((float)tileData.posX * 0.64f, (float)tileData.posY * 0.64f, 0f), true);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Advances ooze by one step: picks a random edge plus every edge whose timer has run out,
	/// spreads each to its free orthogonal neighbours, and replaces spent edges with the new ones.
	/// </summary>
	public void ExpandOoze()
	{
		List<Vector2> spreadFrom = new List<Vector2>();
		List<Vector2> newEdges = new List<Vector2>();
		List<Vector2> spentEdges = new List<Vector2>();
		// With no edges the ooze has stopped and nothing changes.
		if (this.oozeEdges.Count == 0)
		{
			return;
		}
		// One random edge spreads on every call, so ooze keeps growing even before any timer runs
		// out.
		Vector2 oozeEdgePosition = this.oozeEdges[UnityEngine.Random.Range(0, this.oozeEdges.Count)].oozeEdgePosition;
		spreadFrom.Add(oozeEdgePosition);
		// Timers advance once per call; an edge with limit 8 spreads on the eighth call after it
		// was created unless chosen earlier at random.
		for (int i = 0; i < this.oozeEdges.Count; i++)
		{
			this.oozeEdges[i].oozeEdgeTime++;
			if (this.oozeEdges[i].oozeEdgeTime >= this.oozeEdges[i].oozeEdgeTimeLimit)
			{
				spreadFrom.Add(this.oozeEdges[i].oozeEdgePosition);
			}
		}
		for (int j = 0; j < spreadFrom.Count; j++)
		{
			Vector2 edgePos = spreadFrom[j];
			Vector2 pos = new Vector2(edgePos.x + 0.64f, edgePos.y);
			if (this.SpillOoze(pos))
			{
				newEdges.Add(pos);
			}
			pos = new Vector2(edgePos.x - 0.64f, edgePos.y);
			if (this.SpillOoze(pos))
			{
				newEdges.Add(pos);
			}
			pos = new Vector2(edgePos.x, edgePos.y + 0.64f);
			if (this.SpillOoze(pos))
			{
				newEdges.Add(pos);
			}
			pos = new Vector2(edgePos.x, edgePos.y - 0.64f);
			if (this.SpillOoze(pos))
			{
				newEdges.Add(pos);
			}
			// A source is spent whether or not any neighbour accepted ooze, so blocked edges drop
			// out of the list.
			spentEdges.Add(edgePos);
		}
		// New edges are added after the timer loop, so their count starts on the next call;
		// Random.Range(8, 15) gives limits 8 to 14.
		for (int k = 0; k < newEdges.Count; k++)
		{
			OozeEdge oozeEdge = new OozeEdge();
			oozeEdge.oozeEdgePosition = newEdges[k];
			oozeEdge.oozeEdgeTime = 0;
			oozeEdge.oozeEdgeTimeLimit = UnityEngine.Random.Range(8, 15);
			this.oozeEdges.Add(oozeEdge);
		}
		// Removes the first edge at each spent position.
		for (int l = 0; l < spentEdges.Count; l++)
		{
			for (int m = 0; m < this.oozeEdges.Count; m++)
			{
				if (spentEdges[l] == this.oozeEdges[m].oozeEdgePosition)
				{
					this.oozeEdges.Remove(this.oozeEdges[m]);
					break;
				}
			}
		}
		// Wanderers heading to a tile now covered in ooze are flagged to choose a new destination.
		for (int n = 0; n < this.gc.agentList.Count; n++)
		{
			Agent agent = this.gc.agentList[n];
			if (agent.mostRecentGoalCode == goalType.WanderFar && !agent.dead && this.GetTileData(agent.wanderFarDest).spillOoze)
			{
				this.DoWandererRepathSpecific(agent);
			}
		}
		this.tilemapLiquid.Build();
	}

	/// <summary>
	/// Covers one tile with ooze and returns true, or returns false when the tile cannot take it or
	/// already has it.
	/// </summary>
	public bool SpillOoze(Vector2 pos)
	{
		TileData tileData = this.GetTileData(pos);
		if (tileData.hole || tileData.water || tileData.conveyorBelt)
		{
			return false;
		}
		// Intact walls block ooze except lockdown walls, bars and barbed wire, which it passes
		// through.
		if (tileData.wallMaterial != wallMaterialType.None && !tileData.destroyedWall && !tileData.lockdownWall && tileData.wallMaterial != wallMaterialType.Bars && tileData.wallMaterial != wallMaterialType.BarbedWire)
		{
			return false;
		}
		GameObject gameObject = this.IsOverlapping(pos, "ObjectRealSprite");
		if (gameObject != null)
		{
			if (gameObject.transform.parent.GetComponent<ObjectReal>().objectName == "Door")
			{
				Door door = gameObject.transform.parent.GetComponent<Door>();
				if (!door.open && !door.destroyed)
				{
					return false;
				}
			}
			else if (gameObject.transform.parent.GetComponent<ObjectReal>().objectName == "Window" && !gameObject.transform.parent.GetComponent<Window>().hitWindowOnce)
			{
				return false;
			}
		}
		if (tileData.spillOoze)
		{
			return false;
		}
		// Each of the three floor layers must be empty, ClearFloor, CityParkFloor or DirtFloor;
		// any other floor refuses ooze.
		if (((tileData.floorMaterial != floorMaterialType.None && tileData.floorMaterial != floorMaterialType.ClearFloor && tileData.floorMaterial != floorMaterialType.CityParkFloor && tileData.floorMaterial != floorMaterialType.DirtFloor) || (tileData.floorMaterial3 != floorMaterialType.None && tileData.floorMaterial3 != floorMaterialType.ClearFloor && tileData.floorMaterial3 != floorMaterialType.CityParkFloor && tileData.floorMaterial3 != floorMaterialType.DirtFloor)) || (tileData.floorMaterial4 != floorMaterialType.None && tileData.floorMaterial4 != floorMaterialType.ClearFloor && tileData.floorMaterial4 != floorMaterialType.CityParkFloor && tileData.floorMaterial4 != floorMaterialType.DirtFloor))
		{
			return false;
		}
		// Ooze replaces water and oil spills and removes them from their tile lists.
		if (tileData.spillWater)
		{
			tileData.spillWater = false;
			this.waterTiles.Remove(new Vector2((float)tileData.posX, (float)tileData.posY));
		}
		if (tileData.spillOil)
		{
			tileData.spillOil = false;
			this.oilTiles.Remove(new Vector2((float)tileData.posX, (float)tileData.posY));
		}
		tileData.spillOoze = true;
		// Marked dangerous so walking code can treat ooze tiles as hazards.
		tileData.dangerousToWalk = true;
		this.oozeTiles.Add(new Vector2((float)tileData.posX, (float)tileData.posY));
		// Only the server sends the RPC, so clients applying a received spill do not resend it.
		if (this.gc.multiplayerMode && this.gc.serverPlayer)
		{
			this.gc.playerAgent.objectMult.CallRpcSpillOoze(pos);
		}
		this.UpdateLiquid(pos, "Ooze");
		this.UpdateLiquid(new Vector3(pos.x, pos.y + 0.64f, 0f), "Ooze");
		this.UpdateLiquid(new Vector3(pos.x, pos.y - 0.64f, 0f), "Ooze");
		this.UpdateLiquid(new Vector3(pos.x + 0.64f, pos.y, 0f), "Ooze");
		this.UpdateLiquid(new Vector3(pos.x - 0.64f, pos.y, 0f), "Ooze");
		// Inactive agents standing on the tile are set to activate on their next brain update.
		if (this.gc.serverPlayer)
		{
			for (int i = 0; i < this.gc.agentList.Count; i++)
			{
				Agent agent = this.gc.agentList[i];
				if (!agent.brain.active && agent.curTileData.posX == tileData.posX && agent.curTileData.posY == tileData.posY)
				{
					agent.brainUpdate.activeNextUpdate = true;
				}
			}
		}
		// Clients rebuild at once; on the server the rebuild is left to the caller, as ExpandOoze
		// does after all spreading.
		if (!this.gc.serverPlayer)
		{
			this.tilemapLiquid.Build();
		}
		// The minimap refreshes every 20 ooze tiles; the counter persists across calls.
		this.oozeMinimapCount++;
		if (this.oozeMinimapCount >= 20)
		{
			this.gc.minimap.UpdateMiniMap();
			this.oozeMinimapCount = 0;
		}
		return true;
	}

	/// <summary>
	/// Raises the global wanderersNeedRepath flag for 0.4 seconds; each call starts its own
	/// coroutine, so overlapping calls clear it 0.4 seconds after the earliest.
	/// </summary>
	public void DoWandererRepath()
    {
        StartCoroutine(DoWandererRepath2());
    }

    private IEnumerator DoWandererRepath2()
    {
        gc.wanderersNeedRepath = true;
        yield return new WaitForSeconds(0.4f);
        gc.wanderersNeedRepath = false;
    }

    /// <summary>
    /// Sets the agent's flag without clearing it.
    /// </summary>
    public void DoWandererRepathSpecific(Agent myAgent)
    {
        myAgent.wanderRepath = true;
    }

    /// <summary>
    /// Coroutine form that raises the agent's flag and clears it after 0.4 seconds.
    /// </summary>
    private IEnumerator DoWandererRepathSpecific2(Agent myAgent)
	{
        myAgent.wanderRepath = true;
        yield return new WaitForSeconds(0.4f);
        myAgent.wanderRepath = false;
	}

	/// <summary>
	/// Chooses up to two map rows for mine-cart tracks from a fixed candidate list, clears their
	/// walls and marks them as tracks.
	/// </summary>
	public void PlaceTracks()
	{
		List<int> rows = new List<int>();
		rows.Add(79);
		rows.Add(80);
		rows.Add(63);
		rows.Add(64);
		rows.Add(95);
		rows.Add(96);
		rows.Add(47);
		rows.Add(48);
		rows.Add(111);
		rows.Add(112);
		rows.Add(31);
		rows.Add(32);
		rows.Add(127);
		rows.Add(128);
		rows.Add(15);
		rows.Add(16);
		rows.Add(143);
		rows.Add(144);
		// Fisher-Yates shuffle: Random.Range(i, Count) picks an index from i to Count - 1,
		// randomising the order in which rows are tried.
		for (int i = 0; i < rows.Count; i++)
		{
			int value = rows[i];
			int index = UnityEngine.Random.Range(i, rows.Count);
			rows[i] = rows[index];
			rows[index] = value;
		}
		int trackCount = 2;
		for (int i = 0; i < trackCount; i++)
		{
			int trackRow = 0;
			bool rowClear = true;
			// A row qualifies when none of its 160 columns has a wall other than Border and fewer
			// than 158 of them are Border.
			foreach (int row in rows)
			{
				rowClear = true;
				int borderCount = 0;
				for (int j = 0; j < 160; j++)
				{
					TileData tileData = this.tileArray[j, row];
					if (tileData.wallMaterial != wallMaterialType.None && tileData.wallMaterial != wallMaterialType.Border)
					{
						rowClear = false;
						break;
					}
					if (tileData.wallMaterial == wallMaterialType.Border)
					{
						borderCount++;
					}
				}
				if (borderCount >= 158)
				{
					rowClear = false;
				}
				if (rowClear)
				{
					trackRow = row;
					break;
				}
			}
			// After the scan rowClear reflects the last row tried, so when no row qualifies no
			// track is placed.
			if (rowClear)
			{
				// Candidates come in adjacent pairs, so removing the chosen row and the rows on
				// either side keeps a second track from touching the first.
				rows.Remove(trackRow);
				rows.Remove(trackRow + 1);
				rows.Remove(trackRow - 1);
                // Only the server spawns the cart; every peer runs SetTracksLate to draw the floor
                // tiles.
                if (gc.serverPlayer)
                {
                    StartCoroutine(SpawnMineCart(trackRow));
                }
                StartCoroutine(SetTracksLate(trackRow));
				for (int k = 0; k < 160; k++)
				{
					int spriteId = int.Parse(gc.rnd.RandomSelect("FloorTilesIndustrial", "RandomFloorsWalls"));
					this.tilemapWalls.ClearTile(k, trackRow, 0);
					this.tileArray[k, trackRow].wallMaterialOffset = 0;
					this.tileArray[k, trackRow].wallMaterialOffsetTop = 0;
					this.tileArray[k, trackRow].wallMaterial = wallMaterialType.None;
					// The track row and the rows above and below are all marked dangerous to walk.
					this.tileArray[k, trackRow].dangerousToWalk = true;
					this.tileArray[k, trackRow + 1].dangerousToWalk = true;
					this.tileArray[k, trackRow - 1].dangerousToWalk = true;
					this.tileArray[k, trackRow].tracks = true;
					this.tilemapOutsideE.SetTile(k, trackRow, 0, 669);
					this.tilemapOutsideW.SetTile(k, trackRow, 0, 669);
				}
			}
		}
	}

	/// <summary>
	/// Waits one frame at a time until loadCompleteEarly is set, then paints the track row on the
	/// third floor layer and rebuilds it.
	/// </summary>
	private IEnumerator SetTracksLate(int verticalNum)
	{
		while (!this.gc.loadCompleteEarly)
		{
			yield return null;
		}
		for (int i = 0; i < 160; i++)
		{
			this.tilemapFloors3.SetTile(i, verticalNum, 0, 669);
		}
		this.tilemapFloors3.Build();
		yield break;
	}
}
