using System.Linq;
using UnityEngine;
using Xunit;

// The character chosen in the home base is the level's player; a punched window breaks.
public class ChosenCharacterTests : GameTest
{
	// Holding the key half a second walks the player up to what is a step or two that way.
	static void WalkInto(string key)
	{
		Do("hold:" + key, 30);
		Do("release:" + key, 60);
	}

	// A click of the pointer on the Soldier's slot in the home base's character select (the menu at the screen's centre,
	// the slot the second of its first row) picks it and starts the first floor with it.
	[Fact]
	public void CharacterPickedByClickingItsSlotIsTheFirstFloorsPlayerWithItsTraitsAndItems()
	{
		StartHomeBase();
		Assert.Equal("Hobo", gc.playerAgent.agentName);
		GameController homeBase = gc;
		Do("mouse:760,540:0");
		WaitForLevel(homeBase);

		Agent player = gc.playerAgent;
		Assert.Equal("Normal", gc.levelType);
		Assert.Equal("Soldier", player.agentName);
		Assert.True(player.statusEffects.hasTrait("ResistDamageSmall"));
		Assert.True(player.inventory.HasItem("MachineGun"));
		Assert.Equal(0, Errors.Exceptions);
	}

	// The player walks up to a window from below and punches it: it breaks.
	[Fact]
	public void PunchedWindowBreaks()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		Window window = gc.objectRealList.OfType<Window>().First();
		player.tr.position = window.tr.position + new Vector3(0f, -1.28f, 0f);
		WalkInto("MoveUpK");
		Punch(window.tr.position);
		EngineLoop.RunFrames(40);

		Assert.True(window.broken, "the window stands: the player at " + player.tr.position + ", the window at " + window.tr.position);
		Assert.Equal(0, Errors.Exceptions);
	}
}
