using System;
using System.Collections.Generic;

/// <summary>
/// One chunk as data: its name, shape, description, function and the spawners inside it. This is
/// what ReadChunks writes to and reads from Chunks/NAME.dat and what ChunkLoadBasic keeps.
/// </summary>
[Serializable]
public class ChunkData
{
	public string chunkName = string.Empty;
	public int shape;
	public string description = string.Empty;
	public string functionType = string.Empty;
	public List<SpawnerBasic> spawnerList = new List<SpawnerBasic>();
}
