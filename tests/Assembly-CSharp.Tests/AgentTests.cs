using System.Linq;
using UnityEngine;
using Xunit;

// A started level (LevelTest, QuestTests.cs), entered from the home base as its own load.
public abstract class PiecedLevelTest : LevelTest
{
	// As StartLevel, but waits for the new level's own load: the home base's GameController still reads loadComplete
	// and "Normal" for a frame after Accept restarts the game.
	protected void StartFirstLevel()
	{
		StartHomeBase();
		Click("CharacterSelectMenu/Player1/AcceptButton");
		RunUntil(() => gc == null || !gc.loadComplete, 600);
		RunUntil(() => gc != null && gc.loadComplete, 600);
		Assert.True(gc.levelType == "Normal" && gc.agentList.Count > 1, "the first level did not start");
		EngineLoop.RunFrames(2);
	}
}

// The agent's status effects, traits and health (issue 8), on the agents of a started level.
public class AgentTests : PiecedLevelTest
{
	static Agent Npc(GameController gc, string name)
	{
		return gc.agentList.First(a => a.agentName == name && !a.dead);
	}

	// An effect counts down once a second and ends when its time runs out, taking the trait it brought; a trait the agent
	// was given stays.
	[Fact]
	public void StatusEffectCountsDownAndEndsWithItsTraitWhileAddedTraitStays()
	{
		StartFirstLevel();
		StatusEffects se = gc.playerAgent.statusEffects;
		se.AddTrait("Likeable");
		se.AddStatusEffect("Dizzy", 2);
		StatusEffect dizzy = se.StatusEffectList.Single(e => e.statusEffectName == "Dizzy");

		EngineLoop.RunFrames(70);
		Assert.True(dizzy.curTime == 1 && se.hasStatusEffect("Dizzy") && se.hasTrait("Dizzy"));
		EngineLoop.RunFrames(130);
		Assert.False(se.hasStatusEffect("Dizzy"));
		Assert.False(se.hasTrait("Dizzy"));
		Assert.True(se.hasTrait("Likeable"));
		Assert.Equal(0, Errors.Exceptions);
	}

	// Damage lowers health; at 0 the agent dies, or is knocked out when that was the aim; Invincible takes no damage.
	[Fact]
	public void ChangeHealthDamagesKillsAndKnocksOut()
	{
		StartFirstLevel();
		Agent a = Npc(gc, "Worker"), b = Npc(gc, "Bartender"), c = Npc(gc, "Thief");
		float health = a.health;
		a.statusEffects.ChangeHealth(-health / 2f);
		Assert.Equal(health / 2f, a.health);
		a.statusEffects.ChangeHealth(-200f);
		Assert.True(a.dead && !a.knockedOut && a.health == 0f);

		b.statusEffects.AddStatusEffectSpecial("KnockedOut", null, null);
		Assert.True(b.dead && b.knockedOut);

		c.statusEffects.AddStatusEffect("Invincible");
		health = c.health;
		c.statusEffects.ChangeHealth(-50f);
		Assert.Equal(health, c.health);
		EngineLoop.RunFrames(10);
		Assert.Equal(0, Errors.Exceptions);
	}

	// A held move key walks the player, whose body no part of its own pushes; released, its drag stops it within a
	// moment; held towards a wall, the wall stops it.
	[Fact]
	public void HeldMoveKeyWalksThePlayerUntilAWallStopsItAndItStopsWhenReleased()
	{
		StartFirstLevel();
		Agent player = gc.playerAgent;
		Rewired.Player input = Rewired.ReInput.players.GetPlayer(0);
		Vector3 start = player.tr.position;
		EngineLoop.RunFrames(30);
		Assert.Equal(start, player.tr.position);

		input.PressButton("MoveUpK");
		EngineLoop.RunFrames(30);
		input.ReleaseButton("MoveUpK");
		EngineLoop.RunFrames(40);
		Vector3 stopped = player.tr.position;
		Assert.True(stopped.y > start.y + 1f, "the player did not walk: " + start + " -> " + stopped);
		EngineLoop.RunFrames(30);
		Assert.True(Vector3.Distance(stopped, player.tr.position) < 0.01f, "the player slid on after the key was let go");

		input.PressButton("MoveUpK");
		EngineLoop.RunFrames(10);
		RunUntil(() => player.rb.velocity.magnitude < 0.01f, 600);
		Vector3 atWall = player.tr.position;
		EngineLoop.RunFrames(30);
		input.ReleaseButton("MoveUpK");
		Assert.Equal(atWall, player.tr.position);
		Assert.Contains(Physics2D.RaycastAll(atWall, Vector2.up, 1f, ~0), hit => hit.collider.CompareTag("Wall"));
		Assert.Equal(0, Errors.Exceptions);
	}

	bool Open(Vector3 at)
	{
		return gc.tileInfo.GetTileData(at).wallMaterial == wallMaterialType.None;
	}

	// An object stands where the level put it: the player walking into it stops at it and does not push it.
	[Fact]
	public void PlayerWalkingIntoAnObjectStopsAtItAndDoesNotPushIt()
	{
		StartFirstLevel();
		Agent player = gc.playerAgent;
		ObjectReal chest = gc.objectRealList.Where(o => o.objectName == "ChestBasic" && Open(o.tr.position + new Vector3(0.64f, 0f, 0f)) && Open(o.tr.position + new Vector3(1.28f, 0f, 0f))).OrderBy(o => Vector2.Distance(o.tr.position, player.tr.position)).First();
		Vector3 at = chest.tr.position;
		player.tr.position = at + new Vector3(1.28f, 0f, 0f);
		Rewired.Player input = Rewired.ReInput.players.GetPlayer(0);
		input.PressButton("MoveLeftK");
		EngineLoop.RunFrames(60);
		input.ReleaseButton("MoveLeftK");

		Assert.Equal(at, chest.tr.position);
		Assert.True(player.tr.position.x > at.x + 0.3f && player.tr.position.x < at.x + 1f, "the player did not stop at the chest: " + player.tr.position + ", chest at " + at);
		Assert.Equal(0, Errors.Exceptions);
	}

	// A wall blocks an NPC's sight: on this seed's first level a house's wall runs across the way north of the player's
	// start; while the player walks a little east, an NPC on the player's side of it sees the player, one inside the house
	// never does.
	[Fact]
	public void NpcSeesThePlayerInTheOpenButNotThroughAWall()
	{
		StartFirstLevel();
		Agent player = gc.playerAgent;
		Vector3 start = player.tr.position;
		Assert.True(gc.tileInfo.WallExist(gc.tileInfo.GetTileData(start + new Vector3(0f, 5.76f, 0f))), "no wall north of the start");
		Agent inTheOpen = gc.spawnerMain.SpawnAgent(start + new Vector3(0f, 4.48f, 0f), null, "Hobo");
		Agent behindTheWall = gc.spawnerMain.SpawnAgent(start + new Vector3(0f, 7.04f, 0f), null, "Hobo");
		Rewired.Player input = Rewired.ReInput.players.GetPlayer(0);
		bool openSaw = false, behindSaw = false;
		input.PressButton("MoveRightK");
		for (int i = 0; i < 40; i++)
		{
			EngineLoop.Frame();
			openSaw |= inTheOpen.relationships.GetRelationship(player).hasLOS;
			behindSaw |= behindTheWall.relationships.GetRelationship(player).hasLOS;
		}
		input.ReleaseButton("MoveRightK");

		Assert.True(openSaw, "the NPC in the open did not see the player");
		Assert.False(behindSaw, "the NPC saw the player through the wall");
		Assert.Equal(0, Errors.Exceptions);
	}
}
