/*
 * Serializable component describing one level chunk. It holds the chunk's grid position, shape,
 * rotation, size and direction labels, quest and chest flags, leash objects and points, edge
 * values and spawner lists grouped by kind. SaveChunk hands this chunk to the ReadChunks component
 * on the object named "ChunkLoad" and logs "SAVE" at error level.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class Chunk : MonoBehaviour
{
	public int shape;
    public int chunkID;
	public int sector;
	public int chunkX;
	public int chunkY;
	public int chunkRotate;

	public string challenge = string.Empty;
    public string description = string.Empty;

	public string functionType = string.Empty;

	/// <summary>
	/// Size and both direction labels default to "Normal".
	/// </summary>
	public string chunkSize = "Normal";
	public string chunkDirX = "Normal";
    public string chunkDirY = "Normal";

    public int giveQuest;
    public bool quested;
    public Quest finalQuest;

    public bool chestAdded;

	public int difficultyLevel;

    public GameObject chunkLeash1;
    public GameObject chunkLeash2;
    public GameObject chunkLeash3;
    public GameObject chunkLeash4;

    // Leash points as positions, set by LoadLevel: the chunk's centre for a normal chunk; for
    // shape 5 the centre and the centres of its two squares (2 and 3); for shape 6 the centres of
    // its four squares.
    public Vector2 chunkLeash1Tr;
    public Vector2 chunkLeash2Tr;
    public Vector2 chunkLeash3Tr;
    public Vector2 chunkLeash4Tr;

    public float chunkEdgeE;
    public float chunkEdgeW;
    public float chunkEdgeN;
    public float chunkEdgeS;

    public List<SpawnerBasic> spawnerList;

    public List<SpawnerBasic> wallList;
    public List<SpawnerBasic> floorList;
    public List<SpawnerBasic> objectList;
    public List<SpawnerBasic> agentList;
    public List<SpawnerBasic> itemList;
    public List<SpawnerBasic> lightList;

    public List<SpawnerBasic> patrolPointList;

    /// <summary>
    /// Created empty, unlike the spawner lists, which rely on serialization or other assignment.
    /// </summary>
    public List<PlayfieldObject> importantObjects = new List<PlayfieldObject>();

    void Start()
    {
    }

    public void SaveChunk()
	{
        // If no object named "ChunkLoad" exists, Find returns null and the GetComponent call
        // throws.
        GameObject.Find("ChunkLoad").GetComponent<ReadChunks>().ReadChunk(this);
        Debug.LogError("SAVE");
	}
}
