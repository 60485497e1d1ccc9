using UnityEngine;
using Xunit;

// NPC thinking (issue 10): agents made by the game's spawner in a started level think through BrainUpdate, take goals,
// and their goals move them along paths the Seeker finds over the level's grid.
public class AiTests : GameTest
{
	// An NPC made as a level's spawners make them.
	Agent SpawnNpc(Vector3 at)
	{
		return gc.spawnerMain.SpawnAgent(at, null, "Hobo");
	}

	static Goal GoalOf(Agent agent)
	{
		return agent.brain.Goals.Count > 0 ? agent.brain.Goals[0] : null;
	}

	[Fact]
	public void NpcFleesFromAHostileItSeesAndEndsFartherAway()
	{
		StartFirstFloor("tests");
		// Agents near the player think once its nearby checks have run.
		for (int i = 0; i < 120 && gc.playerAgent.nearbyChunks.Count == 0; i++)
			EngineLoop.Frame();
		// Beside the player at the first floor's start, the hostile one a little in front of the other's eyes.
		Agent npc = SpawnNpc(gc.playerAgent.tr.position + new Vector3(0f, 1f, 0f));
		Agent pursuer = SpawnNpc(npc.tr.position + npc.tr.right * 1.5f);
		npc.mustFlee = true;
		npc.relationships.SetRel(pursuer, "Hateful");
		float before = Vector2.Distance(npc.tr.position, pursuer.tr.position);

		for (int i = 0; i < 120 && !(GoalOf(npc) is GoalFlee); i++)
			EngineLoop.Frame();
		Assert.IsType<GoalFlee>(GoalOf(npc));
		Assert.Same(pursuer, ((GoalFlee)GoalOf(npc)).fleeingAgent);
		// Its flight's spots are drawn at random in the level's quarter away from the pursuer; one no path reaches is given
		// up for the next, so the run may take a few tries to start.
		for (int i = 0; i < 600 && Vector2.Distance(npc.tr.position, pursuer.tr.position) <= before + 2f; i++)
			EngineLoop.Frame();

		Assert.True(Vector2.Distance(npc.tr.position, pursuer.tr.position) > before + 2f);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The nearest spot at least minDist away in a straight walk with no wall or solid object on the way.
	Vector3 OpenSpotFrom(Vector3 from, float minDist)
	{
		Vector3 best = from;
		float bestDist = float.MaxValue;
		for (float x = -6.4f; x <= 6.4f; x += 0.64f)
			for (float y = -6.4f; y <= 6.4f; y += 0.64f)
			{
				Vector3 p = from + new Vector3(x, y, 0f);
				float d = Vector2.Distance(p, from);
				bool open = true;
				for (float t = 0f; open && t <= d + 0.5f; t += 0.16f)
				{
					TileData tile = gc.tileInfo.GetTileData(from + (p - from).normalized * t);
					open = !gc.tileInfo.WallExist(tile) && !tile.solidObject;
				}
				if (open && d >= minDist && d < bestDist)
				{
					best = p;
					bestDist = d;
				}
			}
		return best;
	}

	PatrolPoint MakePatrolPoint(Vector3 at, int pointNum)
	{
		PatrolPoint point = Object.Instantiate(gc.loadLevel.patrolPointPrefab, at, Quaternion.identity, gc.patrolPointsNest.transform).GetComponent<PatrolPoint>();
		point.patrolNum = 7;
		point.pointNum = pointNum;
		return point;
	}

	// A chunk's patroller (its default goal Patrol, its route's points in the chunk) walks to its current point, then turns
	// to the next one of the route.
	[Fact]
	public void PatrollingNpcReachesItsPatrolPointAndTakesTheNext()
	{
		StartFirstFloor();
		Agent npc = SpawnNpc(gc.playerAgent.tr.position + new Vector3(0f, 1f, 0f));
		PatrolPoint first = MakePatrolPoint(OpenSpotFrom(npc.tr.position, 3f), 1);
		MakePatrolPoint(npc.tr.position, 2);
		npc.SetDefaultGoal("Patrol");
		npc.patrolNum = 7;
		npc.relationships.SetupInterests();
		npc.curPatrolPoint = 1;
		Assert.True(Vector2.Distance(first.tr.position, npc.tr.position) >= 3f);

		for (int i = 0; i < 300 && npc.curPatrolPoint == 1; i++)
			EngineLoop.Frame();
		Assert.Equal(2, npc.curPatrolPoint);
		Assert.True(Vector2.Distance(npc.tr.position, first.tr.position) < 1f, "ended at " + npc.tr.position + ", the point is at " + first.tr.position);
		Assert.Equal(0, Errors.Exceptions);
	}
}
