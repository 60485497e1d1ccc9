/*
 * Persistent singleton holding ChunkData records in place of chunk prefabs, with editor helpers.
 * SaveAllChunks delegates to ReadChunks on the "ChunkLoad" object. FindDiscrepancies checks that
 * every prefab name in ChunkLoad.chunkList also appears in chunkListBasic. All results are logged
 * at error level, including success.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class ChunkLoadBasic : MonoBehaviour
{
    public static ChunkLoadBasic chunkLoadBasic;

    public List<ChunkData> chunkListBasic = new List<ChunkData>();

    public GameObject homeBase;
    public GameObject tutorialLevel;
    public GameObject holeChunk;

    public GameController gc;
    public void RealAwake()
    {
        gc = GameController.gameController;
        // Same single-instance rule as ChunkLoad: a later copy is destroyed, and the first is kept
        // across scene loads.
        if (chunkLoadBasic != this && chunkLoadBasic != null)
        {
            Destroy(gameObject);
        }
        else
        {
            chunkLoadBasic = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void SaveAllChunks()
    {
        GameObject.Find("ChunkLoad").GetComponent<ReadChunks>().SaveAllChunksInPrefab();
        Debug.LogError("SAVE ALL");
    }

    public void FindDiscrepancies()
    {
        ChunkLoad chunkLoad = GameObject.Find("ChunkLoad").GetComponent<ChunkLoad>();

        List<string> methodOneChunkNames = new List<string>();
        List<string> methodTwoChunkNames = new List<string>();
        List<string> worrysomeChunks = new List<string>();

        // Duplicate prefab names are logged, and only the first occurrence is kept for the
        // comparison.
        for (int i = 0; i < chunkLoad.chunkList.Count; i++)
        {
            if (methodOneChunkNames.Contains(chunkLoad.chunkList[i].name))
            {
                Debug.LogError("Included twice: " + chunkLoad.chunkList[i].name);
            }
            else
            {
                methodOneChunkNames.Add(chunkLoad.chunkList[i].name);
            }
        }

        for (int i = 0; i < chunkListBasic.Count; i++)
        {
            methodTwoChunkNames.Add(chunkListBasic[i].chunkName);
        }

        // The check runs one way only: ChunkData names with no matching prefab are never reported.
        for (int i = 0; i < methodOneChunkNames.Count; i++)
        {
            if (methodTwoChunkNames.Contains(methodOneChunkNames[i]) == false)
            {
                worrysomeChunks.Add(methodOneChunkNames[i]);
            }
        }

        // For example, with prefabs A and B and ChunkData for A, only "B" is logged.
        if (worrysomeChunks.Count == 0)
        {
            Debug.LogError("No discrepancies!");
        }
        else
        {
            for (int i = 0; i < worrysomeChunks.Count; i++)
            {
                Debug.LogError(worrysomeChunks[i]);
            }
        }
    }
}
