using System.Linq;
using UnityEngine;
using Xunit;

// The character chosen in the home base is the level's player; the level's people know the player, so one it punches
// turns on it; a punched window breaks (issue 22).
public class ChosenCharacterTests : PiecedLevelTest
{
	// The player swings its fist; once the swing's clip opens the hitbox, the target is hit, as the hitbox's trigger does.
	void Punch(GameObject target)
	{
		Melee melee = gc.playerAgent.melee;
		melee.Attack(false);
		RunUntil(() => melee.canDamage, 30);
		melee.meleeHitbox.HitObject(target, false);
		RunUntil(() => melee.canAttackAgain, 30);
	}

	[Fact]
	public void ChosenCharacterIsTheFirstLevelsPlayerWithItsTraitsItemsAndAbility()
	{
		StartHomeBase();
		Assert.Equal("Hobo", gc.playerAgent.agentName);
		// Pointing at a character's slot shows it as the choice.
		gc.mainGUI.characterSelectScript.SetupSlotAgent(48, "Thief", gc.playerAgent);
		Click("CharacterSelectMenu/Player1/AcceptButton");
		RunUntil(() => gc == null || !gc.loadComplete, 600);
		RunUntil(() => gc != null && gc.loadComplete, 600);

		Agent player = gc.playerAgent;
		Assert.Equal("Normal", gc.levelType);
		Assert.Equal("Thief", player.agentName);
		Assert.True(player.statusEffects.hasTrait("HonorAmongThieves"));
		Assert.True(player.inventory.HasItem("Lockpick"));
		Assert.Equal("StealingGlove", player.inventory.equippedSpecialAbility.invItemName);
		Assert.Equal(0, Errors.Exceptions);
	}

	[Fact]
	public void PunchedNpcTurnsHostileAndFightsOrFlees()
	{
		StartFirstLevel();
		Agent player = gc.playerAgent;
		Agent npc = gc.agentList.First(a => a.agentName == "Worker");
		player.tr.position = npc.tr.position + new Vector3(0.5f, 0f, 0f);
		Assert.Equal("Neutral", npc.relationships.GetRel(player));

		Punch(npc.spr.gameObject);
		Punch(npc.spr.gameObject);
		RunUntil(() => npc.brain.Goals.Count > 0 && (npc.brain.Goals[0] is GoalBattle || npc.brain.Goals[0] is GoalFlee), 120);

		Assert.Equal("Hateful", npc.relationships.GetRel(player));
		Assert.True(npc.brain.Goals[0] is GoalBattle || npc.brain.Goals[0] is GoalFlee, npc.brain.Goals[0].goalName);
		Assert.Equal(0, Errors.Exceptions);
	}

	[Fact]
	public void PunchedWindowBreaks()
	{
		StartFirstLevel();
		Window window = gc.objectRealList.OfType<Window>().First();
		gc.playerAgent.tr.position = window.tr.position + new Vector3(0f, -0.6f, 0f);

		Punch(window.objectSprite.gameObject);

		Assert.True(window.broken);
		Assert.Equal(0, Errors.Exceptions);
	}
}
