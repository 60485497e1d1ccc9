using System;
using System.Linq;
using UnityEngine;
using Xunit;

// People in a fight and on patrol; the player's grenade thrown past its reach and its machine gun held; a giant player
// against the level's border.
public class CombatTests : GameTest
{
	// The player walks up to the nearest person and punches it whenever it is in reach: it turns on the player and hurts
	// it, or runs away, as its code chooses.
	[Fact]
	public void PersonThePlayerPunchesFightsBackAndHurtsItOrRunsAway()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		Agent npc = gc.agentList.Where(a => a.isPlayer == 0).OrderBy(a => Vector2.Distance(a.tr.position, player.tr.position)).First();
		WalkTowards(() => npc.tr.position, () => Vector2.Distance(npc.tr.position, player.tr.position) < 1f, 900);
		float health = player.health;
		Func<bool> fought = () => npc.brain.Goals[0] is GoalBattle && player.health < health;
		Func<bool> fled = () => npc.brain.Goals[0] is GoalFlee && Vector2.Distance(npc.tr.position, player.tr.position) > 6f;
		for (int i = 0; i < 900 && !fought() && !fled(); i++)
		{
			if (i % 20 == 0 && Vector2.Distance(npc.tr.position, player.tr.position) < 1f)
				Punch(npc.tr.position);
			EngineLoop.Frame();
		}

		Assert.Equal("Hateful", npc.relationships.GetRel(player));
		Assert.True(fought() || fled(), npc.agentName + ": " + npc.brain.Goals[0].goalName + " at " + npc.tr.position + ", player at " + player.tr.position + ", health " + player.health);
		Assert.Equal(0, Errors.Exceptions);
	}

	// Two of the level's people who hate each other (rival gangs) and walk about, once the player comes near, meet and
	// fight: each hurts the other.
	[Fact]
	public void RivalsFightEachOther()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		string[] walking = { "Wander", "Patrol" };
		Agent[] pair = gc.agentList.Where(a => a.isPlayer == 0 && walking.Contains(a.defaultGoal))
			.SelectMany(a => a.relationships.hateList.Where(b => b.isPlayer == 0 && walking.Contains(b.defaultGoal)).Select(b => new[] { a, b }))
			.OrderBy(p => Vector2.Distance(p[0].tr.position, player.tr.position) + Vector2.Distance(p[1].tr.position, player.tr.position)).First();
		WalkTowards(() => (pair[0].tr.position + pair[1].tr.position) / 2f, () => pair.All(a => player.nearbyChunks.Contains(a.curChunk)), 600);
		RunUntil(() => pair.All(a => a.health < a.healthMax), 1800);

		Assert.True(pair.All(a => a.health < a.healthMax), string.Join(", ", pair.Select(a => a.agentName + " " + a.health + " " + a.brain.Goals[0].goalName)));
		Assert.Equal(0, Errors.Exceptions);
	}

	// Near the player a patroller of the level (one with no enemies to fight instead) walks its route: it reaches its
	// point, then heads for the next.
	[Fact]
	public void PatrollerWalksFromPointToPointOfItsRoute()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		Agent patroller = gc.agentList.Where(a => a.defaultGoal == "Patrol" && a.relationships.hateList.Count == 0).OrderBy(a => Vector2.Distance(a.tr.position, player.tr.position)).First();
		// The level's people think once the player is near their chunk.
		WalkTowards(() => patroller.tr.position, () => player.nearbyChunks.Contains(patroller.curChunk), 600);
		int reached = 0;
		for (int i = 0; i < 1800 && reached < 2; i++)
		{
			int point = patroller.curPatrolPoint;
			EngineLoop.Frame();
			if (patroller.curPatrolPoint != point)
			{
				PatrolPoint left = patroller.patrolPointInterests.First(p => p.patrolPoint.pointNum == point).patrolPoint;
				Assert.True(Vector2.Distance(patroller.tr.position, left.tr.position) < 1f, "left point " + point + " at " + left.tr.position + " from " + patroller.tr.position);
				reached++;
			}
		}

		Assert.Equal(2, reached);
		Assert.True(patroller.patrolPointInterests.Count > 1);
		Assert.Equal(0, Errors.Exceptions);
	}

	// A grenade aimed past its throw distance is thrown: it lands that far towards the pointer and explodes.
	[Fact]
	public void GrenadeAimedPastItsReachLandsAtItsThrowDistance()
	{
		InvItem grenade = SoldierWielding("Grenade", 2);
		Vector3 from = gc.playerAgent.tr.position;
		PointAt(from + Vector3.right * 8f);
		Do("action:AttackK", 0);
		Item thrown = null;
		Vector3 landed = from;
		for (int i = 0; i < 180 && (thrown == null || thrown.go.activeSelf); i++)
		{
			EngineLoop.Frame();
			thrown = thrown ?? gc.itemList.FirstOrDefault(item => item.beingThrown);
			if (thrown != null && thrown.go.activeSelf)
				landed = thrown.tr.position;
		}

		Assert.Equal(4, grenade.invItemCount);
		Assert.False(thrown.go.activeSelf);
		Assert.InRange(landed.x - from.x, grenade.throwDistance - 0.5f, grenade.throwDistance + 0.5f);
		Assert.InRange(landed.y - from.y, -0.3f, 0.3f);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The Soldier's machine gun, a rapid-fire weapon, keeps firing at its own rate while the attack is held, and stops
	// when it is let go.
	[Fact]
	public void HeldRapidFireKeepsFiringUntilReleased()
	{
		InvItem gun = SoldierWielding("MachineGun", 1);
		PointAt(gc.playerAgent.tr.position + Vector3.right * 8f);
		Do("hold:AttackK", 60);
		Do("release:AttackK", 10);
		int count = gun.invItemCount;
		EngineLoop.RunFrames(30);

		Assert.True(count < 37, "the machine gun holds " + count);
		Assert.Equal(count, gun.invItemCount);
		Assert.Equal(0, Errors.Exceptions);
	}

	// A giant breaks walls it walks into, but not the level's border: the player, giant as the Giantizer makes it, walks
	// left from the first floor's start into the border wall there and stays inside it.
	[Fact]
	public void GiantDoesNotBreakTheBorderWall()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		player.statusEffects.AddStatusEffect("Giant");
		EngineLoop.RunFrames(30);
		WalkTo(new Vector2(33.3f, 38.7f));
		TileData border = gc.tileInfo.GetTileData(new Vector3(30.7f, 38.7f, 0f));
		Assert.Equal(wallMaterialType.Border, border.wallMaterial);
		Do("hold:MoveLeftK", 90);
		Do("release:MoveLeftK", 10);

		Assert.False(border.destroyedWall);
		Assert.True(player.tr.position.x > 30.7f, "the giant is at " + player.tr.position);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The Soldier picked in the home base's character select (its slot 1.2), the floor's first moments passed, wields
	// the weapon it reaches by selecting the next one that many times.
	InvItem SoldierWielding(string weapon, int selects)
	{
		StartHomeBase();
		GameController homeBase = gc;
		Click("CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (1.2)");
		WaitForLevel(homeBase);
		for (int i = 0; i < selects; i++)
			Do("action:SelectNextK", 10);
		EngineLoop.RunFrames(120);
		Assert.Equal(weapon, gc.playerAgent.inventory.equippedWeapon.invItemName);
		return gc.playerAgent.inventory.equippedWeapon;
	}
}
