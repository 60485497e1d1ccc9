using UnityEngine;
using Xunit;

// NPC thinking: agents made by the game's spawner in a started level think through BrainUpdate, take goals,
// and their goals move them along paths the Seeker finds over the level's grid (the level's own patrollers: CombatTests).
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
		// Below the player at the first floor's start, the hostile one a little in front of the other's eyes (a new
		// person faces down); it is made first, so it is awake when the other first looks.
		Agent pursuer = SpawnNpc(gc.playerAgent.tr.position - new Vector3(0f, 2.5f, 0f));
		Agent npc = SpawnNpc(gc.playerAgent.tr.position - new Vector3(0f, 1f, 0f));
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

	[Fact]
	public void VampireGivenTheBiteGoalBesideItsTargetBitesIt()
	{
		StartFirstFloor("tests");
		for (int i = 0; i < 120 && gc.playerAgent.nearbyChunks.Count == 0; i++)
			EngineLoop.Frame();
		Agent player = gc.playerAgent;
		Agent vampire = gc.spawnerMain.SpawnAgent(player.tr.position - new Vector3(0f, 0.5f, 0f), null, "Vampire");
		float health = player.health;
		vampire.SetPreviousDefaultGoal(vampire.defaultGoal);
		vampire.SetDefaultGoal("Bite");
		vampire.SetBitingTarget(player);

		for (int i = 0; i < 300 && player.health >= health; i++)
			EngineLoop.Frame();

		Assert.True(player.health < health);
		Assert.Equal(0, Errors.Exceptions);
	}

	[Fact]
	public void CannibalGivenTheCannibalizeGoalBesideABodyEatsIt()
	{
		StartFirstFloor("tests");
		for (int i = 0; i < 120 && gc.playerAgent.nearbyChunks.Count == 0; i++)
			EngineLoop.Frame();
		Agent body = SpawnNpc(gc.playerAgent.tr.position - new Vector3(0f, 1f, 0f));
		body.statusEffects.ChangeHealth(-10000f);
		Agent cannibal = gc.spawnerMain.SpawnAgent(body.tr.position - new Vector3(0f, 0.5f, 0f), null, "Cannibal");
		cannibal.SetPreviousDefaultGoal(cannibal.defaultGoal);
		cannibal.SetDefaultGoal("Cannibalize");
		cannibal.SetCannibalizingTarget(body);

		for (int i = 0; i < 600 && !body.cantCannibalize; i++)
			EngineLoop.Frame();

		Assert.True(body.cantCannibalize);
		Assert.Equal(0, Errors.Exceptions);
	}
}
