/*
 * Updates and queries the tile grid: placing, opening or destroying doors and windows, turning
 * world positions into tile data, testing walkability with physics overlaps, choosing random or
 * flee destinations, and stamping ownership and prison IDs onto objects, items and agents during
 * level setup. World coordinates map to tile indices by adding 0.32 and dividing by 0.64, and most
 * lookups clamp the result to 0..159. Door and window changes set the tile's wall material, re-run
 * SetupWallTile on the 3x3 block around the tile, clear shadow cells, then call
 * tilemapShadows.Build once. The overlap helpers all fill the shared hitsAlloc buffer, so a result
 * is only valid until the next query.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public partial class TileInfo : MonoBehaviour
{
	public void ToggleDoor(int x, int y, bool destroyed, bool open)
	{
		// The material is chosen with destroyed taking priority: destroyed gives None whatever
		// open says, closed and intact gives Door, and open and intact gives DoorOpen.
		TileData tileData = this.tileArray[x, y];
		if (!open && !destroyed)
		{
			tileData.wallMaterial = wallMaterialType.Door;
		}
		else if (destroyed)
		{
			tileData.wallMaterial = wallMaterialType.None;
		}
		else
		{
			tileData.wallMaterial = wallMaterialType.DoorOpen;
		}
		// A destroyed door clears the 2x2 shadow block whose lower-left corner is (x, y). Shadow
		// cells appear to be keyed so that the tile at (x, y) spans shadow cells x..x+1 and
		// y..y+1.
		if (destroyed)
		{
			this.tilemapShadows.SetTile(x, y, 0, -1);
			this.tilemapShadows.SetTile(x + 1, y, 0, -1);
			this.tilemapShadows.SetTile(x, y + 1, 0, -1);
			this.tilemapShadows.SetTile(x + 1, y + 1, 0, -1);
		}
		// Every tile in the 3x3 neighbourhood is set up again, so walls next to the door can
		// change their shape to match the door's new state. This must come before the shadow
		// checks below, which read wall existence.
		this.SetupWallTile(x, y, true);
		this.SetupWallTile(x + 1, y, true);
		this.SetupWallTile(x - 1, y, true);
		this.SetupWallTile(x, y + 1, true);
		this.SetupWallTile(x, y - 1, true);
		this.SetupWallTile(x + 1, y + 1, true);
		this.SetupWallTile(x + 1, y - 1, true);
		this.SetupWallTile(x - 1, y + 1, true);
		this.SetupWallTile(x - 1, y - 1, true);
		// With no shadow walls above or below, the door sits in a horizontal run. Each side that
		// has no wall loses its two shadow cells. Otherwise, if there are no walls left or right,
		// the door is in a vertical run and the top or bottom cells are cleared instead.
		if (!this.WallExist(x, y + 1, TileInfo.tileExistType.Shadow) && !this.WallExist(x, y - 1, TileInfo.tileExistType.Shadow))
		{
			if (!this.WallExist(x + 1, y, TileInfo.tileExistType.Shadow))
			{
				this.setShadow(x + 1, y, -1);
				this.setShadow(x + 1, y + 1, -1);
			}
			if (!this.WallExist(x - 1, y, TileInfo.tileExistType.Shadow))
			{
				this.setShadow(x, y, -1);
				this.setShadow(x, y + 1, -1);
			}
		}
		else if (!this.WallExist(x + 1, y, TileInfo.tileExistType.Shadow) && !this.WallExist(x - 1, y, TileInfo.tileExistType.Shadow))
		{
			if (!this.WallExist(x, y + 1, TileInfo.tileExistType.Shadow))
			{
				this.setShadow(x, y, -1);
				this.setShadow(x, y + 1, -1);
				this.setShadow(x + 1, y + 1, -1);
			}
			if (!this.WallExist(x, y - 1, TileInfo.tileExistType.Shadow))
			{
				this.setShadow(x + 1, y, -1);
				this.setShadow(x, y, -1);
			}
		}
		// Runs after the directional cleanup to catch a door with no wall on any side. Build is
		// called last so every SetTile and setShadow change is applied in one rebuild.
		this.DestroyDoorAloneShadows(x, y);
		this.tilemapShadows.Build();
	}

	/// <summary>
	/// Converts a world position to tile indices with no clamping. For example, (1.0, 0.3) becomes
	/// ((1.32)/0.64 = 2.06, 0.62/0.64 = 0.97), which gives tile (2, 0).
	/// </summary>
	public void SetupWindowAtPosition(float x, float y, bool destroyed)
	{
		int x2 = (int)((x + 0.32f) / 0.64f);
		int y2 = (int)((y + 0.32f) / 0.64f);
		this.SetupWindow(x2, y2, destroyed);
	}

	/// <summary>
	/// Does the same work as ToggleDoor, but with only two states: Window when intact and None when
	/// destroyed.
	/// </summary>
	public void SetupWindow(int x, int y, bool destroyed)
	{
		TileData tileData = this.tileArray[x, y];
		if (!destroyed)
		{
			tileData.wallMaterial = wallMaterialType.Window;
		}
		else if (destroyed)
		{
			tileData.wallMaterial = wallMaterialType.None;
		}
		if (destroyed)
		{
			this.tilemapShadows.SetTile(x, y, 0, -1);
			this.tilemapShadows.SetTile(x + 1, y, 0, -1);
			this.tilemapShadows.SetTile(x, y + 1, 0, -1);
			this.tilemapShadows.SetTile(x + 1, y + 1, 0, -1);
		}
		// justSettingUpWindow is true only while the nine neighbouring SetupWallTile calls run, so
		// any code that reads it sees true during those calls and false again afterwards.
		this.justSettingUpWindow = true;
		this.SetupWallTile(x, y, true);
		this.SetupWallTile(x + 1, y, true);
		this.SetupWallTile(x - 1, y, true);
		this.SetupWallTile(x, y + 1, true);
		this.SetupWallTile(x, y - 1, true);
		this.SetupWallTile(x + 1, y + 1, true);
		this.SetupWallTile(x + 1, y - 1, true);
		this.SetupWallTile(x - 1, y + 1, true);
		this.SetupWallTile(x - 1, y - 1, true);
		this.justSettingUpWindow = false;
		if (!this.WallExist(x, y + 1, TileInfo.tileExistType.Shadow) && !this.WallExist(x, y - 1, TileInfo.tileExistType.Shadow))
		{
			if (!this.WallExist(x + 1, y, TileInfo.tileExistType.Shadow))
			{
				this.setShadow(x + 1, y, -1);
				this.setShadow(x + 1, y + 1, -1);
			}
			if (!this.WallExist(x - 1, y, TileInfo.tileExistType.Shadow))
			{
				this.setShadow(x, y, -1);
				this.setShadow(x, y + 1, -1);
			}
		}
		else if (!this.WallExist(x + 1, y, TileInfo.tileExistType.Shadow) && !this.WallExist(x - 1, y, TileInfo.tileExistType.Shadow))
		{
			if (!this.WallExist(x, y + 1, TileInfo.tileExistType.Shadow))
			{
				this.setShadow(x, y, -1);
				this.setShadow(x, y + 1, -1);
				this.setShadow(x + 1, y + 1, -1);
			}
			if (!this.WallExist(x, y - 1, TileInfo.tileExistType.Shadow))
			{
				this.setShadow(x + 1, y, -1);
				this.setShadow(x, y, -1);
			}
		}
		this.DestroyDoorAloneShadows(x, y);
		this.tilemapShadows.Build();
	}

	/// <summary>
	/// Clears all four shadow cells of the tile only when none of its four orthogonal neighbours
	/// has a shadow wall. A door or window with any wall beside it is left unchanged here.
	/// </summary>
	public void DestroyDoorAloneShadows(int x, int y)
	{
		if (!this.WallExist(x + 1, y, TileInfo.tileExistType.Shadow) && !this.WallExist(x - 1, y, TileInfo.tileExistType.Shadow) && !this.WallExist(x, y + 1, TileInfo.tileExistType.Shadow) && !this.WallExist(x, y - 1, TileInfo.tileExistType.Shadow))
		{
			this.setShadow(x, y, -1);
			this.setShadow(x, y + 1, -1);
			this.setShadow(x + 1, y, -1);
			this.setShadow(x + 1, y + 1, -1);
		}
	}

	/// <summary>
	/// Finds the scene object named "A*" and rescans every pathfinding graph; passing a null graph
	/// array makes AstarPath scan all graphs. cantRegen is cleared only after the scan returns.
	/// </summary>
	public void Regen()
	{
		GameObject.Find("A*").GetComponent<AstarPath>().Scan((NavGraph[])null);
		this.cantRegen = false;
	}

	/// <summary>
	/// Decides whether losing the wall at (x, y) breaks open a prison. flag starts true when a wall
	/// remains both horizontally and vertically next to the tile, or when this prison and chunk
	/// pair is already listed in prisonsBroken. Only when neither holds is the pair recorded and
	/// the matching locked doors processed.
	/// </summary>
	public void PrisonWallDownCheck(int x, int y)
	{
		bool flag = false;
		TileData tileData = this.tileArray[x, y];
		if ((this.WallExist(x + 1, y) || this.WallExist(x - 1, y)) && (this.WallExist(x, y + 1) || this.WallExist(x, y - 1)))
		{
			flag = true;
		}
		if (tileData.prison > 0)
		{
			foreach (PrisonBroken prisonBroken in this.prisonsBroken)
			{
				if (prisonBroken.prisonID == tileData.prison && prisonBroken.chunkID == tileData.chunkID)
				{
					flag = true;
				}
			}
		}
		if (!flag)
		{
			PrisonBroken prisonBroken2 = new PrisonBroken();
			prisonBroken2.chunkID = tileData.chunkID;
			prisonBroken2.prisonID = tileData.prison;
			this.prisonsBroken.Add(prisonBroken2);
			List<ObjectReal> objectRealList = this.gc.objectRealList;
			for (int i = 0; i < objectRealList.Count; i++)
			{
				ObjectReal objectReal = objectRealList[i];
				if (objectReal.objectName == "Door")
				{
					Door door = (Door)objectReal;
					// A door matches only if it is locked and its prison and starting chunk equal
					// the tile's. FreeFromPrison runs at most once per door, because
					// prisonWallDown is set true here and checked before the call.
					if (door.locked && door.prisonDoor == tileData.prison && door.startingChunk == tileData.chunkID)
					{
						if (door.prisonObject > 0 && !door.prisonWallDown)
						{
							door.FreeFromPrison("Wall");
						}
						door.prisonWallDown = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Clamps to 0..159 on each axis. Because the cast truncates toward zero, small negative
	/// positions already give 0. For example, x = -0.5 gives -0.18/0.64 = -0.28, which truncates to
	/// 0; only x below about -0.96 produces -1 and needs the clamp. posX and posY are written with
	/// the clamped indices.
	/// </summary>
	public TileData GetTileData(Vector3 pos)
	{
		int tileX = (int)((pos.x + 0.32f) / 0.64f);
		int tileY = (int)((pos.y + 0.32f) / 0.64f);
		if (tileX < 0)
		{
			tileX = 0;
		}
		else if (tileX > 159)
		{
			tileX = 159;
		}
		if (tileY < 0)
		{
			tileY = 0;
		}
		else if (tileY > 159)
		{
			tileY = 159;
		}
		TileData tileData = this.gc.tileInfo.tileArray[tileX, tileY];
		tileData.posX = tileX;
		tileData.posY = tileY;
		return tileData;
	}

	/// <summary>
	/// Sets myAgent.nearWater by checking the agent's own tile and then its eight neighbours, each
	/// index clamped to 0..159, and stopping at the first water tile. Level themes 0 and 1 without
	/// lakes skip the search and report false. The returned tile is looked up clamped, but posX and
	/// posY receive the unclamped indices.
	/// </summary>
	public TileData GetTileDataAndNearWater(Agent myAgent)
	{
		int tileX = (int)((myAgent.tr.position.x + 0.32f) / 0.64f);
		int tileY = (int)((myAgent.tr.position.y + 0.32f) / 0.64f);
		if ((this.gc.levelTheme == 0 || this.gc.levelTheme == 1) && !this.gc.loadLevel.hasLakes)
		{
			myAgent.nearWater = false;
		}
		else if (this.gc.tileInfo.tileArray[Mathf.Clamp(tileX, 0, 159), Mathf.Clamp(tileY, 0, 159)].water)
		{
			myAgent.nearWater = true;
		}
		else if (this.gc.tileInfo.tileArray[Mathf.Clamp(tileX + 1, 0, 159), Mathf.Clamp(tileY + 1, 0, 159)].water)
		{
			myAgent.nearWater = true;
		}
		else if (this.gc.tileInfo.tileArray[Mathf.Clamp(tileX + 1, 0, 159), Mathf.Clamp(tileY - 1, 0, 159)].water)
		{
			myAgent.nearWater = true;
		}
		else if (this.gc.tileInfo.tileArray[Mathf.Clamp(tileX + 1, 0, 159), Mathf.Clamp(tileY, 0, 159)].water)
		{
			myAgent.nearWater = true;
		}
		else if (this.gc.tileInfo.tileArray[Mathf.Clamp(tileX - 1, 0, 159), Mathf.Clamp(tileY + 1, 0, 159)].water)
		{
			myAgent.nearWater = true;
		}
		else if (this.gc.tileInfo.tileArray[Mathf.Clamp(tileX - 1, 0, 159), Mathf.Clamp(tileY - 1, 0, 159)].water)
		{
			myAgent.nearWater = true;
		}
		else if (this.gc.tileInfo.tileArray[Mathf.Clamp(tileX - 1, 0, 159), Mathf.Clamp(tileY, 0, 159)].water)
		{
			myAgent.nearWater = true;
		}
		else if (this.gc.tileInfo.tileArray[Mathf.Clamp(tileX, 0, 159), Mathf.Clamp(tileY + 1, 0, 159)].water)
		{
			myAgent.nearWater = true;
		}
		else if (this.gc.tileInfo.tileArray[Mathf.Clamp(tileX, 0, 159), Mathf.Clamp(tileY - 1, 0, 159)].water)
		{
			myAgent.nearWater = true;
		}
		else
		{
			myAgent.nearWater = false;
		}
		TileData tileData = this.gc.tileInfo.tileArray[Mathf.Clamp(tileX, 0, 159), Mathf.Clamp(tileY, 0, 159)];
		tileData.posX = tileX;
		tileData.posY = tileY;
		return tileData;
	}

	/// <summary>
	/// Does the same clamping as GetTileData, but starts from tile indices instead of a world
	/// position.
	/// </summary>
	public TileData GetTileDataInt(int xPosition, int yPosition)
	{
		if (xPosition < 0)
		{
			xPosition = 0;
		}
		else if (xPosition > 159)
		{
			xPosition = 159;
		}
		if (yPosition < 0)
		{
			yPosition = 0;
		}
		else if (yPosition > 159)
		{
			yPosition = 159;
		}
		TileData tileData = this.gc.tileInfo.tileArray[xPosition, yPosition];
		tileData.posX = xPosition;
		tileData.posY = yPosition;
		return tileData;
	}

	/// <summary>
	/// Vector2.Distance drops the z component, so only horizontal distance counts. Every
	/// floor-penalty object closer than 10 units has its penalty delta set to 0 and is applied to
	/// the pathfinding graph again.
	/// </summary>
	public void RefreshPenalties(Vector3 nearPosition)
	{
		foreach (GameObject gameObject in this.gc.floorPenaltiesList)
		{
			if (Vector2.Distance(nearPosition, gameObject.transform.position) < 10f)
			{
				gameObject.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
				gameObject.GetComponent<GraphUpdateScene>().Apply();
			}
		}
	}

	/// <summary>
	/// Lights are matched by startingChunk and deactivated locally. Only the server player in
	/// multiplayer with a player agent also sends the RPC and records the chunk in lightsOffList,
	/// so clients never add entries.
	/// </summary>
	public void TurnOffLights(int chunkID)
	{
		for (int i = 0; i < this.gc.lightRealsList.Count; i++)
		{
			if (this.gc.lightRealsList[i].startingChunk == chunkID)
			{
				this.gc.lightRealsList[i].gameObject.SetActive(false);
			}
		}
		if (this.gc.serverPlayer && this.gc.multiplayerMode && this.gc.playerAgent != null)
		{
			this.gc.playerAgent.objectMult.CallRpcTurnOffLights(chunkID);
			this.lightsOffList.Add(chunkID);
		}
	}

	public bool IsIndoors(Vector3 pos)
	{
		return this.IsIndoors(pos, true);
	}

	/// <summary>
	/// Checks run in priority order: levelShape 2 is always indoors, then any floorMaterial3 counts
	/// as indoors, then canal, pool, park and dirt floors count as outdoors. After that, any
	/// nonzero tile on floor layer 0 counts as indoors. Finally, ClearFloor depends on
	/// includeClearFloors and everything else is outdoors.
	/// </summary>
	public bool IsIndoors(Vector3 pos, bool includeClearFloors)
	{
		if (this.gc.levelShape == 2)
		{
			return true;
		}
		int tileX = (int)((pos.x + 0.32f) / 0.64f);
		int tileY = (int)((pos.y + 0.32f) / 0.64f);
		if (tileX < 0)
		{
			tileX = 0;
		}
		else if (tileX > 159)
		{
			tileX = 159;
		}
		if (tileY < 0)
		{
			tileY = 0;
		}
		else if (tileY > 159)
		{
			tileY = 159;
		}
		floorMaterialType floorMaterial = this.tileArray[tileX, tileY].floorMaterial;
		floorMaterialType floorMaterial2 = this.tileArray[tileX, tileY].floorMaterial3;
		if (floorMaterial2 != floorMaterialType.None)
		{
			return true;
		}
		if (floorMaterial == floorMaterialType.Canal || floorMaterial == floorMaterialType.Pool || floorMaterial == floorMaterialType.CityParkFloor || floorMaterial == floorMaterialType.DirtFloor)
		{
			return false;
		}
		if (this.tilemapFloors.GetTile(tileX, tileY, 0) > 0)
		{
			return true;
		}
		if (floorMaterial == floorMaterialType.ClearFloor)
		{
			if (includeClearFloors)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	public GameObject IsOverlapping(Vector2 pos, string myTag)
	{
		return this.IsOverlapping(pos, myTag, 0f);
	}

	/// <summary>
	/// A radius of 0 uses a point test and any other radius a circle test. "Anything",
	/// "PossibleToWalk" and "SafeToWalk" are tag groups checked by this method; any other string is
	/// compared as a single literal tag. The first matching collider in buffer order is returned,
	/// or null if none match.
	/// </summary>
	public GameObject IsOverlapping(Vector2 pos, string myTag, float circleRadius)
	{
		int hitCount = 0;
		if (circleRadius == 0f)
		{
			hitCount = Physics2D.OverlapPointNonAlloc(pos, this.hitsAlloc);
		}
		else
		{
			hitCount = Physics2D.OverlapCircleNonAlloc(pos, circleRadius, this.hitsAlloc);
		}
		for (int i = 0; i < hitCount; i++)
		{
			Collider2D collider2D = this.hitsAlloc[i];
			// "Anything" is the broadest group. It adds Water and Danger to the SafeToWalk set.
			if (myTag == "Anything")
			{
				if (collider2D.CompareTag("Wall") || collider2D.CompareTag("ObjectReal") || collider2D.CompareTag("ObjectRealSprite") || collider2D.CompareTag("Danger") || collider2D.CompareTag("Hole") || collider2D.CompareTag("ConveyorBelt") || collider2D.CompareTag("Water") || collider2D.CompareTag("ItemImage"))
				{
					return collider2D.gameObject;
				}
			}
			else if (myTag == "PossibleToWalk")
			{
				// PossibleToWalk blocks only on solid things and holes, so danger, conveyor, water
				// and item colliders do not count against a move.
				if (collider2D.CompareTag("Wall") || collider2D.CompareTag("ObjectReal") || collider2D.CompareTag("ObjectRealSprite") || collider2D.CompareTag("Hole"))
				{
					return collider2D.gameObject;
				}
			}
			else if (myTag == "SafeToWalk")
			{
				if (collider2D.CompareTag("Wall") || collider2D.CompareTag("ObjectReal") || collider2D.CompareTag("ObjectRealSprite") || collider2D.CompareTag("Danger") || collider2D.CompareTag("Hole") || collider2D.CompareTag("ConveyorBelt") || collider2D.CompareTag("ItemImage"))
				{
					return collider2D.gameObject;
				}
			}
			else if (collider2D.CompareTag(myTag))
			{
				return collider2D.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Only colliders with the given tag are considered, and each is expected to carry a
	/// PlayfieldObject. objectName "Any" accepts any name.
	/// </summary>
	public GameObject IsOverlappingObject(Vector2 pos, string myTag, string objectName)
	{
		int hitCount = Physics2D.OverlapPointNonAlloc(pos, this.hitsAlloc);
		for (int i = 0; i < hitCount; i++)
		{
			Collider2D collider2D = this.hitsAlloc[i];
			if (collider2D.CompareTag(myTag))
			{
				if (collider2D.GetComponent<PlayfieldObject>().objectName == objectName || objectName == "Any")
				{
					return collider2D.gameObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Works like IsOverlappingObject, but reads the name through the collider's ObjectSprite and
	/// its playFieldObject.
	/// </summary>
	public GameObject IsOverlappingObjectSprite(Vector2 pos, string myTag, string objectName)
	{
		int hitCount = Physics2D.OverlapPointNonAlloc(pos, this.hitsAlloc);
		for (int i = 0; i < hitCount; i++)
		{
			Collider2D collider2D = this.hitsAlloc[i];
			if (collider2D.CompareTag(myTag))
			{
				if (collider2D.GetComponent<ObjectSprite>().playFieldObject.objectName == objectName || objectName == "Any")
				{
					return collider2D.gameObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Treats walls, and ObjectReal colliders named Door or Window, as blockers; other objects do
	/// not block.
	/// </summary>
	public GameObject IsOverlappingBlocker(Vector2 pos)
	{
		int hitCount = Physics2D.OverlapPointNonAlloc(pos, this.hitsAlloc);
		for (int i = 0; i < hitCount; i++)
		{
			Collider2D collider2D = this.hitsAlloc[i];
			if (collider2D.CompareTag("Wall"))
			{
				return collider2D.gameObject;
			}
			if (collider2D.CompareTag("ObjectReal"))
			{
				string objectName = collider2D.GetComponent<PlayfieldObject>().objectName;
				if (objectName == "Door" || objectName == "Window")
				{
					return collider2D.gameObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns true on the first Wall, ObjectReal or Hole collider at the point.
	/// </summary>
	public bool IsOverlappingBattlingAgent(Vector2 pos)
	{
		int hitCount = Physics2D.OverlapPointNonAlloc(pos, this.hitsAlloc);
		for (int i = 0; i < hitCount; i++)
		{
			Collider2D collider2D = this.hitsAlloc[i];
			if (collider2D.CompareTag("Wall"))
			{
				return true;
			}
			if (collider2D.CompareTag("ObjectReal"))
			{
				return true;
			}
			if (collider2D.CompareTag("Hole"))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs in three passes. First, for every agent with modProtectsProperty 1 and an owner, tiles
	/// sharing that owner and the agent's starting chunk are marked as private property. Then
	/// unowned objects and locked doors take ownership from their tiles. Last, items without a
	/// starting owner inherit the tile owner.
	/// </summary>
	public void DeterminePrivateProperty()
	{
		List<GameObject> list = new List<GameObject>();
		int i = 0;
		while (i < this.gc.agentList.Count)
		{
			Agent agent = this.gc.agentList[i];
			if (agent.objectMult.modProtectsProperty == 1 && agent.ownerID > 0)
			{
				// levelSizeAxis * 16 sets the scan bound. The scan repeats in full for each
				// qualifying agent, so its cost grows with the number of such agents times the
				// tile count.
				int num = this.loadLevel.levelSizeAxis * 16 - 1;
				int j = 0;
				while (j < num)
				{
					int num2 = 0;
					while (num2 < num)
					{
						TileData tileData = this.tileArray[j, num2];
						if (tileData.owner == agent.ownerID && tileData.chunkID == agent.startingChunk)
						{
							tileData.privateProperty = agent.ownerID;
							this.tilemapOverlays.SetTile(j, num2, 0, 0);
							Vector2 pos = new Vector2((float)j * 0.64f, (float)num2 * 0.64f);
							// Each floor-penalty object reached from a marked tile has its penalty
							// zeroed once. The list stops the same object being applied again when
							// several tiles or agents lead to it.
							if (this.IsOverlapping(pos, "FloorPenalty"))
							{
								GameObject gameObject = this.IsOverlapping(pos, "FloorPenalty");
								if (!list.Contains(gameObject))
								{
									gameObject.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
									gameObject.GetComponent<GraphUpdateScene>().Apply();
									list.Add(gameObject);
								}
							}
						}
						num2++;
					}
					j++;
				}
			}
			i++;
		}
		List<ObjectReal> objectRealList = this.gc.objectRealList;
		for (int k = 0; k < objectRealList.Count; k++)
		{
			ObjectReal objectReal = objectRealList[k];
			if (objectReal != null)
			{
				// The sample point is nudged before the tile lookup: 0.2 down for most directions
				// (0.16 for N), plus 0.02 sideways for W and E. For example, a W-facing object at
				// (3.2, 3.2) is sampled at (3.18, 3.0), which maps to tile (5, 5).
				Vector3 position;
				if (objectReal.direction == "W")
				{
					position = new Vector3(objectReal.tr.position.x - 0.02f, objectReal.tr.position.y - 0.2f, objectReal.tr.position.z);
				}
				else if (objectReal.direction == "E")
				{
					position = new Vector3(objectReal.tr.position.x + 0.02f, objectReal.tr.position.y - 0.2f, objectReal.tr.position.z);
				}
				else if (objectReal.direction == "N")
				{
					position = new Vector3(objectReal.tr.position.x, objectReal.tr.position.y - 0.16f, objectReal.tr.position.z);
				}
				else
				{
					position = new Vector3(objectReal.tr.position.x, objectReal.tr.position.y - 0.2f, objectReal.tr.position.z);
				}
				int x5 = (int)((position.x + 0.32f) / 0.64f);
				int y5 = (int)((position.y + 0.32f) / 0.64f);
				TileData tileData2 = this.tileArray[x5, y5];
				// Only an unowned object on an owned tile takes the tile's owner, and never on the
				// HomeBase level.
				if (tileData2.owner > 0 && objectReal.owner == 0 && this.gc.levelType != "HomeBase")
				{
					objectReal.Networkowner = tileData2.owner;
				}
				if (objectReal.objectName == "Door")
				{
					Door door = (Door)objectReal;
					if (door.locked)
					{
						// A locked door also marks as private every tile that has the door's owner
						// and its starting chunk.
						int num3 = this.loadLevel.levelSizeAxis * 16 - 1;
						for (int l = 0; l < num3; l++)
						{
							for (int m = 0; m < num3; m++)
							{
								TileData tileData3 = this.tileArray[l, m];
								if (tileData3.owner == door.owner && tileData3.chunkID == door.startingChunk)
								{
									tileData3.privateProperty = door.owner;
									this.tilemapOverlays.SetTile(l, m, 0, 0);
								}
							}
						}
					}
				}
			}
		}
		List<global::Item> itemList = this.gc.itemList;
		for (int n = 0; n < itemList.Count; n++)
		{
			global::Item item = itemList[n];
			Vector2 position14 = item.tr.position;
			int x6 = (int)((position14.x + 0.32f) / 0.64f);
			int y6 = (int)((position14.y + 0.32f) / 0.64f);
			TileData tileData4 = this.tileArray[x6, y6];
			// Only items whose invItem allows a starting owner, and which have none yet, inherit
			// the tile's owner.
			if (tileData4.owner > 0 && item.startingOwner == 0 && item.invItem.canHaveStartingOwner)
			{
				item.startingOwner = tileData4.owner;
			}
		}
	}

	/// <summary>
	/// Copies each tile's prison ID to the objects, items and agents standing on it. Locked doors
	/// in a prison also get prisonDoor set and their graph node tagged 5. Every prison tile then
	/// gets overlay tile 1, which gives a visible marker for every prison cell.
	/// </summary>
	public void DeterminePrisons()
	{
		List<ObjectReal> objectRealList = this.gc.objectRealList;
		for (int i = 0; i < objectRealList.Count; i++)
		{
			ObjectReal objectReal = objectRealList[i];
			if (objectReal != null)
			{
				Vector2 position = objectReal.tr.position;
				int x = (int)((position.x + 0.32f) / 0.64f);
				int y = (int)((position.y + 0.32f) / 0.64f);
				TileData tileData = this.tileArray[x, y];
				if (objectReal.objectName == "Door")
				{
					Door door = (Door)objectReal;
					if (door.locked && tileData.prison > 0)
					{
						door.prisonDoor = tileData.prison;
						door.graphUpdateScene.setTag = 5;
						door.graphUpdateScene.Apply();
					}
				}
				if (tileData.prison > 0)
				{
					objectReal.NetworkprisonObject = tileData.prison;
				}
			}
		}
		List<global::Item> itemList = this.gc.itemList;
		for (int j = 0; j < itemList.Count; j++)
		{
			global::Item item = itemList[j];
			Vector2 position2 = item.tr.position;
			int x2 = (int)((position2.x + 0.32f) / 0.64f);
			int y2 = (int)((position2.y + 0.32f) / 0.64f);
			TileData tileData2 = this.tileArray[x2, y2];
			if (tileData2.prison > 0)
			{
				item.prisonObject = tileData2.prison;
			}
		}
		for (int k = 0; k < this.gc.agentList.Count; k++)
		{
			Agent agent = this.gc.agentList[k];
			if (agent != null)
			{
				Vector2 position3 = agent.tr.position;
				int x3 = (int)((position3.x + 0.32f) / 0.64f);
				int y3 = (int)((position3.y + 0.32f) / 0.64f);
				TileData tileData3 = this.tileArray[x3, y3];
				if (tileData3.prison > 0)
				{
					agent.prisoner = tileData3.prison;
				}
			}
		}
		for (int l = 0; l < this.loadLevel.levelSizeAxis * 16; l++)
		{
			for (int m = 0; m < this.loadLevel.levelSizeAxis * 16; m++)
			{
				if (this.tileArray[l, m].prison > 0)
				{
					this.tilemapOverlays.SetTile(l, m, 1, 0);
				}
			}
		}
	}

	/// <summary>
	/// Zones only count as different while gc.lockdown is set; otherwise this always returns false.
	/// </summary>
	public bool DifferentLockdownZones(TileData tileData1, TileData tileData2)
	{
		if (tileData1.lockdownZone != tileData2.lockdownZone && this.gc.lockdown)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The strict walkability test: the first failing rule decides. It rejects hazards, solid
	/// objects, tiles owned by someone else, the agent's own owner's tiles in another chunk,
	/// another lockdown zone, a prison that is not the agent's own (or its own in another chunk),
	/// walls, and any SafeToWalk overlap.
	/// </summary>
	public bool SafeToWalk(Agent myAgent, Vector3 myPos)
	{
		TileData tileData = this.GetTileData(myPos);
		bool result = true;
		if (tileData.hole)
		{
			result = false;
		}
		else if (tileData.conveyorBelt)
		{
			result = false;
		}
		else if (tileData.dangerousToWalk)
		{
			result = false;
		}
		else if (tileData.solidObject)
		{
			result = false;
		}
		else if (tileData.owner > 0 && tileData.owner != myAgent.ownerID)
		{
			result = false;
		}
		else if (tileData.owner > 0 && tileData.owner == myAgent.ownerID && tileData.chunkID != myAgent.startingChunk)
		{
			result = false;
		}
		else if (this.DifferentLockdownZones(tileData, myAgent.curTileData))
		{
			result = false;
		}
		else if (tileData.prison > 0 && tileData.prison != myAgent.prisoner)
		{
			result = false;
		}
		else if (tileData.prison > 0 && tileData.prison == myAgent.prisoner && tileData.chunkID != myAgent.startingChunk)
		{
			result = false;
		}
		else if (this.WallExist(tileData))
		{
			result = false;
		}
		else if (this.IsOverlapping(myPos, "SafeToWalk"))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// A looser test than SafeToWalk. Ownership, danger and conveyor belts are ignored, prison
	/// rules are skipped once prisonOpened is set, and an overlapping object does not block when
	/// the tile is flagged notRealObject.
	/// </summary>
	public bool PossibleToWalk(Agent myAgent, Vector3 myPos)
	{
		TileData tileData = this.GetTileData(myPos);
		bool result = true;
		if (tileData.prison > 0 && tileData.prison != myAgent.prisoner && !tileData.prisonOpened)
		{
			result = false;
		}
		else if (tileData.prison > 0 && tileData.prison == myAgent.prisoner && tileData.chunkID != myAgent.startingChunk && !tileData.prisonOpened)
		{
			result = false;
		}
		else if (this.DifferentLockdownZones(tileData, myAgent.curTileData))
		{
			result = false;
		}
		else if (tileData.hole)
		{
			result = false;
		}
		else if (this.WallExist(tileData))
		{
			result = false;
		}
		else if (this.IsOverlapping(myPos, "PossibleToWalk") && !tileData.notRealObject)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Clears the agent's destination object, then picks each axis on its own. When danger is at or
	/// beyond the agent on that axis, the value is drawn from 0.64 up to the danger coordinate;
	/// otherwise it is drawn from the agent's coordinate up to levelSizePixels - 0.64. The result
	/// is snapped down to a multiple of 0.64. For example, danger.x 10 with agent.x 5 might draw
	/// 7.0: 7.0/0.64 = 10.9, which gives 10 and then 6.4.
	/// </summary>
	public Vector2 GetFleeLocation(Agent fleeingAgent, Vector3 dangerPosition)
	{
		fleeingAgent.SetFinalDestObject(null);
		float num = 0f;
		float num2 = 0f;
		if (dangerPosition.x >= fleeingAgent.curPosition.x)
		{
			num = (float)((int)(UnityEngine.Random.Range(0.64f, dangerPosition.x) / 0.64f)) * 0.64f;
		}
		if (dangerPosition.x < fleeingAgent.curPosition.x)
		{
			num = (float)((int)(UnityEngine.Random.Range(fleeingAgent.curPosition.x, this.gc.loadLevel.levelSizePixels - 0.64f) / 0.64f)) * 0.64f;
		}
		if (dangerPosition.y >= fleeingAgent.curPosition.y)
		{
			num2 = (float)((int)(UnityEngine.Random.Range(0.64f, dangerPosition.y) / 0.64f)) * 0.64f;
		}
		if (dangerPosition.y < fleeingAgent.curPosition.y)
		{
			num2 = (float)((int)(UnityEngine.Random.Range(fleeingAgent.curPosition.y, this.gc.loadLevel.levelSizePixels - 0.64f) / 0.64f)) * 0.64f;
		}
		return new Vector2(num, num2);
	}

	public Vector2 FindRandLocation(Agent searcher)
	{
		return this.FindRandLocation(searcher, false);
	}

	/// <summary>
	/// Tries up to 50 random points snapped to tile centres, with a 1.28 margin inside the level,
	/// or a fixed box on HomeBase. The first point passing every rule is returned; if all fail, the
	/// searcher's own position is returned.
	/// </summary>
	public Vector2 FindRandLocation(Agent searcher, bool includeOwned)
	{
		searcher.SetFinalDestObject(null);
		for (int i = 0; i < 50; i++)
		{
			float num = 1.28f;
			float num2 = this.gc.loadLevel.levelSizePixels - 1.28f;
			float num3 = 1.28f;
			float num4 = this.gc.loadLevel.levelSizePixels - 1.28f;
			if (this.gc.levelType == "HomeBase")
			{
				num = 42f;
				num2 = 69f;
				num3 = 39.5f;
				num4 = 67f;
			}
			Vector2 vector = new Vector2((float)((int)(UnityEngine.Random.Range(num, num2) / 0.64f)) * 0.64f, (float)((int)(UnityEngine.Random.Range(num3, num4) / 0.64f)) * 0.64f);
			bool flag = false;
			TileData tileData = this.GetTileData(vector);
			if (tileData.hole)
			{
				flag = true;
			}
			else if (tileData.water)
			{
				flag = true;
			}
			else if (tileData.conveyorBelt)
			{
				flag = true;
			}
			else if (tileData.dangerousToWalk)
			{
				flag = true;
			}
			else if (tileData.solidObject)
			{
				flag = true;
			}
			else if (tileData.owner == 88 && searcher.ownerID == 0)
			{
				flag = true;
			}
			else if (tileData.owner == 88 && searcher.ownerID != 0 && tileData.chunkID != searcher.startingChunk)
			{
				flag = true;
			}
			else if (tileData.owner > 0 && tileData.owner != 88 && tileData.owner != searcher.ownerID)
			{
				flag = true;
			}
			else if (tileData.owner > 0 && tileData.owner != 88 && tileData.owner == searcher.ownerID && tileData.chunkID != searcher.startingChunk)
			{
				flag = true;
			}
			else if (this.DifferentLockdownZones(tileData, searcher.curTileData))
			{
				flag = true;
			}
			else if (tileData.prison > 0 && tileData.prison != searcher.prisoner)
			{
				flag = true;
			}
			else if (tileData.prison > 0 && tileData.prison == searcher.prisoner && tileData.chunkID != searcher.startingChunk)
			{
				flag = true;
			}
			else if (this.WallExist(tileData))
			{
				flag = true;
			}
			else if (this.IsOverlapping(vector, "Anything"))
			{
				flag = true;
			}
			else if (this.IsOverlapping(vector, "Danger2"))
			{
				flag = true;
			}
			if (!flag)
			{
				return vector;
			}
		}
		return searcher.tr.position;
	}

	public Vector2 FindRandLocationGeneral()
	{
		return this.FindRandLocationGeneral(0f);
	}

	/// <summary>
	/// Picks up to 50 random tile-centre points that are unowned, outside prisons, and free of
	/// hazards, water, ice, walls and colliders. When awayFromObjectsRadius is positive, a final
	/// circle test also requires no SafeToWalk collider within that radius.
	/// </summary>
	public Vector2 FindRandLocationGeneral(float awayFromObjectsRadius)
	{
		for (int i = 0; i < 50; i++)
		{
			float num = 1.28f;
			float num2 = this.gc.loadLevel.levelSizePixels - 1.28f;
			float num3 = 1.28f;
			float num4 = this.gc.loadLevel.levelSizePixels - 1.28f;
			Vector2 vector = new Vector2((float)((int)(UnityEngine.Random.Range(num, num2) / 0.64f)) * 0.64f, (float)((int)(UnityEngine.Random.Range(num3, num4) / 0.64f)) * 0.64f);
			bool flag = false;
			TileData tileData = this.GetTileData(vector);
			if (tileData.owner > 0)
			{
				flag = true;
			}
			else if (tileData.prison > 0)
			{
				flag = true;
			}
			else if (tileData.hole)
			{
				flag = true;
			}
			else if (tileData.water)
			{
				flag = true;
			}
			else if (tileData.ice)
			{
				flag = true;
			}
			else if (tileData.conveyorBelt)
			{
				flag = true;
			}
			else if (tileData.dangerousToWalk)
			{
				flag = true;
			}
			else if (tileData.solidObject)
			{
				flag = true;
			}
			else if (this.WallExist(tileData))
			{
				flag = true;
			}
			else if (this.IsOverlapping(vector, "Anything"))
			{
				flag = true;
			}
			if (!flag && awayFromObjectsRadius > 0f && this.IsOverlapping(vector, "SafeToWalk", awayFromObjectsRadius))
			{
				flag = true;
			}
			if (!flag)
			{
				return vector;
			}
		}
		// After snapping, a successful point is never below 0.64 on either axis, so Vector2.zero
		// can only mean all 50 attempts failed.
		return Vector2.zero;
	}
}
