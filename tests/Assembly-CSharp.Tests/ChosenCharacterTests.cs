using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// The character chosen in the home base is the level's player, picked by the pointer on its slot (the one the select
// opened under) or by Accept after pointing; a punched window breaks.
public class ChosenCharacterTests : GameTest
{
	// Holding the key half a second walks the player up to what is a step or two that way.
	static void WalkInto(string key)
	{
		Do("hold:" + key, 30);
		Do("release:" + key, 60);
	}

	// The select opens with the pointer at the screen's centre, on the edge of the Thief's slot: pointing inside the
	// slot shows the Thief, and a click there picks it and starts the first floor with it.
	[Fact]
	public void CharacterPickedByClickingItsSlotIsTheFirstFloorsPlayerWithItsTraitsAndItems()
	{
		StartHomeBase();
		Assert.Equal("Hobo", gc.playerAgent.agentName);
		EngineLoop.RunFrames(60);
		GameController homeBase = gc;
		Program.Do("mouse:920,540");
		Do("mouse:920,540:0");
		WaitForLevel(homeBase);

		Agent player = gc.playerAgent;
		Assert.Equal("Normal", gc.levelType);
		Assert.Equal("Thief", player.agentName);
		Assert.True(player.statusEffects.hasTrait("HonorAmongThieves"));
		Assert.True(player.inventory.HasItem("Lockpick"));
		Assert.Equal(0, Errors.Exceptions);
	}

	// Accept, clicked after pointing at the Gangbanger's slot, plays the character shown.
	[Fact]
	public void AcceptPlaysTheCharacterPointedAt()
	{
		StartHomeBase();
		EngineLoop.RunFrames(60);
		Do("mouse:840,540", 5);
		AcceptCharacter();

		Assert.Equal("Gangbanger", gc.playerAgent.agentName);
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

	// A custom slot's character file as the creator writes it is read; one holding another class (see ChunkTests) is
	// refused unread.
	[Fact]
	public void CharacterFileHoldingAnotherClassIsRefusedWithoutMakingIt()
	{
		StartHomeBase();
		CharacterCreation creation = gc.mainGUI.characterCreationScript;
		ForeignData.Made = 0;
		ForeignData.WriteTo(DataDir + "/Characters/Foreign.dat");
		using (FileStream file = File.Create(DataDir + "/Characters/Mine.dat"))
			new BinaryFormatter().Serialize(file, new SaveCharacterData { characterName = "Mine" });
		gc.sessionDataBig.customCharacterSlots[0] = "Mine";
		gc.sessionDataBig.customCharacterSlots[1] = "Foreign";

		creation.LoadCharacterLight(0, false);
		creation.LoadCharacterLight(1, false);

		Assert.Equal("Mine", gc.sessionDataBig.customCharacterSlotsDetails[0].characterName);
		Assert.False(gc.mainGUI.characterSelectScript.characterLoaded[1]);
		Assert.Equal(0, ForeignData.Made);
		Assert.Equal(0, Errors.Exceptions);
	}
}
