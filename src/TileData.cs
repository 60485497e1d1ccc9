/*
 * Serializable record of one map tile's state: position, chunk, ownership, wall and floor
 * materials with their offsets, and lockdown and prison flags. It also covers hazards such as
 * water, ice, holes and spills. PrisonBroken pairs a chunk ID with a prison ID, and OozeEdge
 * stores an ooze edge position with a time and a time limit.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TileData {

	public int chunkID;
	/// <summary>
	/// Starts empty rather than null.
	/// </summary>
	public string direction = "";
	
	public int privateProperty;
	
	public int prison;
	public bool prisonOpened;

	public bool hole;
	public bool solidObject;
	public bool notRealObject;
	
	public bool conveyorBelt;
	public bool tracks;
	public bool lockdownWall;
	public bool lockdownWallJustWentUp;
	
	public bool dangerousToWalk;
	
	public bool water;
	public bool waterEdge;
	public bool ice;
	public bool organic;
	public bool lake;
	public bool arenaFloor;
	
	public bool incinerator;
	
	public bool futureHole;
	
	public bool poisonWaterFake;
	
	public bool bridge;
	
	public bool panicRoom;
	
	public Water waterReal;
	public int waterRealID;
	
	public int owner;
	public int barsOwner;

	public wallMaterialType wallMaterial;
	public int wallTileBeforeOffset;
	/// <summary>
	/// Defaults to -1, unlike the other offsets, which default to 0.
	/// </summary>
	public int wallTileBeforeOffsetTop = -1;
	public int wallMaterialOffset;
	public int wallMaterialOffsetTop;
	
	public wallSideType wallSide;
	public bool wallFrontVariation;

	public floorMaterialType floorMaterial;
	/// <summary>
	/// Floor layers 3 and 4 each carry their own material, before-offset and offset, in parallel
	/// with the base floor fields.
	/// </summary>
	public floorMaterialType floorMaterial3;
	public floorMaterialType floorMaterial4;
	public int floorTileBeforeOffset;
	public int floorTileBeforeOffset3;
	public int floorTileBeforeOffset4;
	public int floorMaterialOffset;
	public int floorMaterialOffset3;
	public int floorMaterialOffset4;

	public int isNearDoor;
	public bool isNearDoorGeneral;

	public bool isNearAttachedObject;

	public int isNearWindowS;
	
	public int posX;
	public int posY;

	public bool destroyedWall;
	public bool destroyedWindow;

	/// <summary>
	/// Initialized so a newly created tile never has a null list.
	/// </summary>
	public List<string> poisonWaterType = new List<string>();

	public bool spillWater;
	public bool spillOil;
	public bool spillOoze;

	public bool groundFire;

	public int lockdownZone;
}

/// <summary>
/// Not marked Serializable, unlike TileData and OozeEdge.
/// </summary>
public class PrisonBroken {
	public int chunkID;
	public int prisonID;
}

[System.Serializable]
public class OozeEdge {
	public Vector2 oozeEdgePosition;
	public float oozeEdgeTime;
	public float oozeEdgeTimeLimit;
}
