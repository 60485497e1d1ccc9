/*
 * Keeps one persistent ChunkLoad, which holds the list of chunk prefabs and the home base,
 * tutorial and hole chunks.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChunkLoad : MonoBehaviour
{
    public static ChunkLoad chunkLoad;

    public List<GameObject> chunkList = new List<GameObject>();

    public GameObject homeBase;
    public GameObject tutorialLevel;
    public GameObject holeChunk;

    public GameController gc;
    public void RealAwake()
    {
        gc = GameController.gameController;
        // A second instance destroys itself; the first registers as chunkLoad and survives scene
        // loads.
        if (chunkLoad != this && chunkLoad != null)
        {
            Destroy(gameObject);
        }
        else
        {
            chunkLoad = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
