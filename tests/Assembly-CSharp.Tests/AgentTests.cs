using System.Linq;
using UnityEngine;
using Xunit;

// The agent's status effects, traits and health, on the agents of a started level.
public class AgentTests : GameTest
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
		StartFirstFloor();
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

	// A custom character made with Cocaine uses it from the toolbar: while Fast lasts a held walk goes half as far again,
	// and as far as before once it has ended.
	[Fact]
	public void FastFromCocaineSpeedsTheWalkUntilItEnds()
	{
		const string slot = "CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (6.1)";
		StartHomeBase();
		Click(slot);
		Click("CharacterCreation/BasicDetails/CharacterName/CharacterNameField");
		Do("type:Rosa");
		for (int i = 0; i < 5; i++)
			Click("CharacterCreation/MenuSelector/RightButton");
		Click("CharacterCreation/ItemSelection/ScrollView/Content/ScrollingMenuButton(Clone)#30");
		Click("CharacterCreation/PointTally/SaveCharacterButton");
		Click("CharacterCreation/SavePrompt/YesButton");
		GameController homeBase = gc;
		Click(slot);
		WaitForLevel(homeBase);
		Transform player = gc.playerAgent.tr;
		float Walk(string key)
		{
			Vector3 from = player.position;
			Do("hold:" + key);
			Do("release:" + key, 60);
			return Vector3.Distance(from, player.position);
		}

		EngineLoop.RunFrames(120);
		float plain = Walk("MoveUpK");
		Click("MainGUI/Toolbar/ToolbarSlot (0)");
		Assert.True(gc.playerAgent.statusEffects.hasStatusEffect("Fast"));
		float fast = Walk("MoveUpK");
		EngineLoop.RunFrames(1800);
		Assert.False(gc.playerAgent.statusEffects.hasStatusEffect("Fast"));
		float after = Walk("MoveDownK");
		Assert.True(fast > plain * 1.4f && fast < plain * 1.6f && Mathf.Abs(after - plain) < 0.1f, plain + " " + fast + " " + after);
		Assert.Equal(0, Errors.Exceptions);
	}

	// Damage lowers health; at 0 the agent dies, or is knocked out when that was the aim; Invincible takes no damage.
	[Fact]
	public void ChangeHealthDamagesKillsAndKnocksOut()
	{
		StartFirstFloor();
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

	// A wall blocks an NPC's sight: on this seed's first level a house's wall runs across the way north of the player's
	// start; while the player walks a little east, an NPC on the player's side of it sees the player, one inside the house
	// never does.
	[Fact]
	public void NpcSeesThePlayerInTheOpenButNotThroughAWall()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		Vector3 start = player.tr.position;
		Assert.True(gc.tileInfo.WallExist(gc.tileInfo.GetTileData(start + new Vector3(0f, 5.76f, 0f))), "no wall north of the start");
		Agent inTheOpen = gc.spawnerMain.SpawnAgent(start + new Vector3(0f, 4.48f, 0f), null, "Hobo");
		Agent behindTheWall = gc.spawnerMain.SpawnAgent(start + new Vector3(0f, 7.04f, 0f), null, "Hobo");
		bool openSaw = false, behindSaw = false;
		Do("hold:MoveRightK", 0);
		for (int i = 0; i < 40; i++)
		{
			EngineLoop.Frame();
			openSaw |= inTheOpen.relationships.GetRelationship(player).hasLOS;
			behindSaw |= behindTheWall.relationships.GetRelationship(player).hasLOS;
		}
		Do("release:MoveRightK", 0);

		Assert.True(openSaw, "the NPC in the open did not see the player");
		Assert.False(behindSaw, "the NPC saw the player through the wall");
		Assert.Equal(0, Errors.Exceptions);
	}
}
