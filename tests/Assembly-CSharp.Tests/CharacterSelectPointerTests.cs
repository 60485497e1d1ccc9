using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The home base's character select and creation as a mouse player works them: the slot under the pointer the select
// opened at, the Accept button after pointing at a slot, a made character's name taken in when its field is left.
public class CharacterSelectPointerTests : GameTest
{
	// The select opens with the pointer at the screen's centre, on the edge of the Thief's slot: pointing inside the
	// slot shows the Thief, and a click there plays it.
	[Fact]
	public void ThiefPickedByPointerInTheSlotTheSelectOpenedUnder()
	{
		StartHomeBase();
		EngineLoop.RunFrames(60);
		GameController homeBase = gc;
		Program.Do("mouse:920,540");
		Do("mouse:920,540:0");
		WaitForLevel(homeBase);

		Assert.Equal("Thief", gc.playerAgent.agentName);
		Assert.True(gc.playerAgent.inventory.HasItem("Lockpick"));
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

	// A name typed with punctuation is cleaned when its field is left (a click elsewhere), and played so.
	[Fact]
	public void CreationNameIsTakenInWhenItsFieldIsLeft()
	{
		const string slot = "CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (6.1)";
		StartHomeBase();
		Click(slot);
		Click("CharacterCreation/BasicDetails/CharacterName/CharacterNameField");
		Do("type:Sir-Bob!");
		Do("mouse:100,100:0");

		Assert.Equal("SirBob", GameObject.Find("CharacterCreation/BasicDetails/CharacterName/CharacterNameField").GetComponent<InputField>().text);
		Assert.Contains("SirBob", GameObject.Find("CharacterCreation/PointTally/DetailsText").GetComponent<Text>().text);
		Click("CharacterCreation/PointTally/SaveCharacterButton");
		Click("CharacterCreation/SavePrompt/YesButton");
		GameController homeBase = gc;
		Click(slot);
		WaitForLevel(homeBase);
		Assert.Equal("SirBob", gc.playerAgent.agentRealName);
		Assert.Equal(0, Errors.Exceptions);
	}
}
