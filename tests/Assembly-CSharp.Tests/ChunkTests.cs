using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// A serializable class that is none of the game's, which counts the copies read back from a file.
[Serializable]
class ForeignData
{
	public static int Made;

	[OnDeserialized]
	void Counted(StreamingContext context)
	{
		Made++;
	}

	// The file holding one, written as the game writes its own files.
	public static void WriteTo(string path)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (FileStream file = File.Create(path))
			new BinaryFormatter().Serialize(file, new ForeignData());
	}
}

// The chunk each tile belongs to, and the owners who guard theirs.
public class ChunkTests : GameTest
{
	// The nearest owner who protects its property, the door into its building, and spots outside
	// and two tiles inside that door (off the walls' sides).
	Agent Owner(out Vector2 outside, out Vector2 inside)
	{
		Vector3 start = gc.playerAgent.tr.position;
		Agent owner = gc.agentList.Where(a => a.ownerID != 0 && a.objectMult.modProtectsProperty != 0).OrderBy(a => Vector2.Distance(a.tr.position, start)).First();
		ObjectReal door = gc.objectRealList.Where(o => o.objectName == "Door" && o.startingChunk == owner.startingChunk).OrderBy(o => Vector2.Distance(o.tr.position, start)).First();
		Vector2 at = door.tr.position;
		Vector2 way = new[] { Vector2.up, Vector2.down, Vector2.left, Vector2.right }.First(v => gc.tileInfo.GetTileData(at + v * 0.96f).owner == owner.ownerID);
		outside = at - way * 0.96f;
		inside = at + way * 1.6f;
		return owner;
	}

	// Walking from the start to the owner's door, the player steps from the start's chunk into the owner's, within its
	// edges.
	[Fact]
	public void PlayerWalkingToAnOwnersDoorStepsIntoItsChunk()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		Vector2 outside, inside;
		Agent owner = Owner(out outside, out inside);
		Chunk first = gc.loadLevel.levelChunks.Single(c => c.chunkID == player.curChunk);
		Vector3 start = player.tr.position;
		WalkTo(outside);
		EngineLoop.RunFrames(12);

		Chunk second = gc.loadLevel.levelChunks.Single(c => c.chunkID == player.curChunk);
		Assert.NotEqual(first.chunkID, second.chunkID);
		Assert.Equal(owner.startingChunk, second.chunkID);
		Assert.True(start.x > first.chunkEdgeW && start.x < first.chunkEdgeE && start.y > first.chunkEdgeS && start.y < first.chunkEdgeN);
		Vector3 now = player.tr.position;
		Assert.True(now.x > second.chunkEdgeW && now.x < second.chunkEdgeE && now.y > second.chunkEdgeS && now.y < second.chunkEdgeN);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The owner, at home, sees the player outside its door and lets it be; once the player is on its floor inside, the
	// owner turns on it.
	[Fact]
	public void OwnerTurnsOnThePlayerOnItsPropertyButNotOutside()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		Vector2 outside, inside;
		Agent owner = Owner(out outside, out inside);
		WalkTo(outside);
		RunUntil(() => owner.relationships.GetRelationship(player).hasLOS && owner.curOwnerTile == owner.ownerID, 1800);
		Assert.True(owner.relationships.GetRelationship(player).hasLOS, "the owner never saw the player outside");
		EngineLoop.RunFrames(30);
		Assert.Equal("Neutral", owner.relationships.GetRel(player));

		WalkTo(inside);
		RunUntil(() => owner.relationships.GetRel(player) != "Neutral", 900);

		Assert.Equal(owner.ownerID, player.curOwnerTile);
		Assert.Contains(owner.relationships.GetRel(player), new[] { "Annoyed", "Hateful" });
		Assert.Equal(0, Errors.Exceptions);
	}

	// The chunks the game wrote are all read at the start; a chunk file holding another class is refused unread.
	[Fact]
	public void ChunkFileHoldingAnotherClassIsRefusedWithoutMakingIt()
	{
		StartHomeBase();
		int shipped = Directory.GetFiles(Application.dataPath + "/Chunks", "*.dat").Length;
		Assert.Equal(shipped, gc.chunkLoadBasic.chunkListBasic.Count);
		ForeignData.Made = 0;
		ForeignData.WriteTo(DataDir + "/Chunks/Foreign.dat");

		gc.readChunks.LoadChunk(false, "Foreign");

		Assert.Equal(0, ForeignData.Made);
		Assert.Equal(shipped, gc.chunkLoadBasic.chunkListBasic.Count);
		Assert.Equal(0, Errors.Exceptions);
	}
}
