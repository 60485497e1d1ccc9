/*
 * Serializable record of a chunk, scene, object name and starting chunk.
 */
using System;
using UnityEngine;

[Serializable]
public class OneOfEachTracker
{
    public int chunkOOE;

    public string sceneOOE;

    public string ObjectName;

    public int startingChunk;
}
