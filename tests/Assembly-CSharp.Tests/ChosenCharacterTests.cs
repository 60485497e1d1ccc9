using System.Linq;
using UnityEngine;
using Xunit;

// The character chosen in the home base is the level's player; the level's people know the player, so one it punches
// turns on it; a punched window breaks (issue 22).
public class ChosenCharacterTests : GameTest
{
	// The player aims at the spot with the pointer and swings its fist with the attack key; the fist's hitbox hits what
	// it meets while the swing can damage.
	void Punch(Vector3 at)
	{
		PointAt(at);
		Do("action:AttackK", 40);
	}

	// Holding the key half a second walks the player up to what is a step or two that way.
	static void WalkInto(string key)
	{
		Do("hold:" + key, 30);
		Do("release:" + key, 60);
	}

	// A click on the Soldier's slot in the home base's character select picks it and starts the first floor with it.
	[Fact]
	public void CharacterPickedByClickingItsSlotIsTheFirstFloorsPlayerWithItsTraitsAndItems()
	{
		StartHomeBase();
		Assert.Equal("Hobo", gc.playerAgent.agentName);
		GameController homeBase = gc;
		Click("CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (1.2)");
		WaitForLevel(homeBase);

		Agent player = gc.playerAgent;
		Assert.Equal("Normal", gc.levelType);
		Assert.Equal("Soldier", player.agentName);
		Assert.True(player.statusEffects.hasTrait("ResistDamageSmall"));
		Assert.True(player.inventory.HasItem("MachineGun"));
		Assert.Equal(0, Errors.Exceptions);
	}

	// The player walks up to a window from below and punches it: it breaks. It walks into a worker and punches it: the
	// worker hates the player and fights or flees.
	[Fact]
	public void PunchedWindowBreaksAndPunchedNpcTurnsHostileAndFightsOrFlees()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		Window window = gc.objectRealList.OfType<Window>().First();
		player.tr.position = window.tr.position + new Vector3(0f, -1.28f, 0f);
		WalkInto("MoveUpK");
		Punch(window.tr.position);
		Assert.True(window.broken, "the window stands: the player at " + player.tr.position + ", the window at " + window.tr.position);

		Agent npc = gc.agentList.First(a => a.agentName == "Worker");
		player.tr.position = npc.tr.position + new Vector3(0.96f, 0f, 0f);
		Assert.Equal("Neutral", npc.relationships.GetRel(player));
		WalkInto("MoveLeftK");
		Punch(npc.tr.position);
		RunUntil(() => npc.brain.Goals.Count > 0 && (npc.brain.Goals[0] is GoalBattle || npc.brain.Goals[0] is GoalFlee), 120);

		Assert.True(npc.health < npc.healthMax, "the punch missed: the player at " + player.tr.position + ", the worker at " + npc.tr.position);
		Assert.Equal("Hateful", npc.relationships.GetRel(player));
		Assert.True(npc.brain.Goals[0] is GoalBattle || npc.brain.Goals[0] is GoalFlee, npc.brain.Goals[0].goalName);
		Assert.Equal(0, Errors.Exceptions);
	}
}
