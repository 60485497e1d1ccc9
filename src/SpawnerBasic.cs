using System;
using UnityEngine;

/// <summary>
/// Plain record of one spawner in a chunk (what a Spawner component holds in a chunk prefab), so
/// chunks can be kept and read as data and spawned through BasicSpawn.
/// </summary>
[Serializable]
public class SpawnerBasic
{
	public string spawnerName = string.Empty;
	public string spawnerType = string.Empty;
	public int spawnerID;
	public string type = string.Empty;

	public int startingChunk;
	[NonSerialized]
	public Chunk startingChunkReal;
	// The chunk this spawner was read into, used when startingChunkReal is not set yet.
	[NonSerialized]
	public Chunk ch;

	public int oneOfEachChunk;
	public string oneOfEachScene = string.Empty;
	public int allOrNothingChunk;
	public string allOrNothingScene = string.Empty;
	public int multipleInChunk;
	public string multipleInScene = string.Empty;
	public string scenarioChunk = string.Empty;
	public string scenarioChoice = string.Empty;
	public string scenarioScene = string.Empty;

	/// <summary>
	/// Group flags: 0 undecided, 1 the group spawns (or this spawner's scenario was chosen), 2 it
	/// does not.
	/// </summary>
	public int scenarioYes;
	public int scenarioYes2;
	public int allOrNothingYes;
	public int allOrNothingYes2;

	public string mustSpawn = string.Empty;
	public bool skipRotations;

	// Position and scale inside the chunk, in pixels (64 a tile) from the chunk's centre.
	public float myPosX;
	public float myPosY;
	public float myScaleX = 1f;
	public float myScaleY = 1f;

	public int spawnChance = 100;
	public bool important;
	public int ownerID;
	public int ownedByID;
	public int extraVar;
	public bool spawned;

	// Wall: which neighbouring spots of the chunk grid the wall also covers.
	public bool chunkN;
	public bool chunkS;
	public bool chunkE;
	public bool chunkW;
	public bool chunkNE;
	public bool chunkNW;
	public bool chunkSE;
	public bool chunkSW;

	// Floor
	public int prison;
	public int floorLayer;

	// Floor, agent and object
	public string direction = string.Empty;

	// Agent
	public string defaultGoal = string.Empty;
	public int protectsProperty;
	public int patrolNum;

	// Item
	public int itemCount = 1;

	// Light
	public int lightSize;

	// Patrol point
	public int pointNum;
}
