using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The end of a floor: the stats screen, a trait picked by a click, the next floor with what the player keeps, the run
// saved and resumed from a new start; the level's music.
public class NextFloorTests : GameTest
{
	// With the floor's quests over (on this floor all are to kill; their targets killed by the player) the floor is
	// complete, the player has gained a level and holds a reward; it walks onto the exit, goes on from the stats screen
	// and clicks a trait; the next floor is laid out and the player keeps the trait, the items and the experience. The run
	// was saved as the floor ended: a new start's Resume goes on to that floor.
	[Fact]
	public void FinishedFloorLeadsToTheNextWithWhatThePlayerHadAndANewStartResumesIt()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		foreach (Quest quest in gc.quests.mainQuestList.Where(q => q.questGiver == null))
			foreach (PlayfieldObject target in new[] { quest.questTarget1, quest.questTarget2, quest.questTarget3 })
				if (target is Agent agent && !agent.dead)
					agent.statusEffects.ChangeHealth(-10000f, player);
		RunUntil(() => gc.quests.floorComplete && player.skillPoints.levelsGained > 0, 300);
		Assert.True(gc.quests.floorComplete && player.skillPoints.levelsGained > 0, "the floor was not complete");
		List<string> items = player.inventory.InvItemList.Where(i => !string.IsNullOrEmpty(i.invItemName)).Select(i => i.invItemName).ToList();

		// A step below the exit, the player walks up onto it.
		Vector3 below = gc.exitPoint.transform.position - new Vector3(0f, 1.28f, 0f);
		player.tr.position = below;
		player.rb.position = below;
		Do("hold:MoveUpK", 0);
		RunUntil(() => gc.mainGUI.openedStatsScreen, 300);
		Do("release:MoveUpK", 60);
		Assert.True(gc.mainGUI.openedStatsScreen, "no stats screen: the player is at " + player.tr.position + ", the exit at " + gc.exitPoint.transform.position);
		Do("action:UISubmit", 60);
		ButtonHelper trait = gc.mainGUI.scrollingMenuScript.GetComponentsInChildren<ButtonHelper>().First();
		string traitName = trait.scrollingButtonType;
		int experience = gc.sessionData.skillPoints[1];
		GameController before = gc;
		Click(PathOf(trait.transform));
		WaitForLevel(before);

		Assert.Equal(2, gc.sessionDataBig.curLevel);
		player = gc.playerAgent;
		Assert.True(player.statusEffects.hasTrait(traitName), traitName + " was not kept");
		Assert.All(items, i => Assert.True(player.inventory.HasItem(i), i + " was not kept"));
		Assert.Equal(experience, gc.sessionData.skillPoints[1]);

		Restart();
		before = gc;
		Click("MainGUI/MainMenu/ResumeGame");
		WaitForLevel(before);
		Assert.Equal(2, gc.sessionDataBig.curLevel);
		Assert.Equal("Normal", gc.levelType);
		Assert.Equal(0, Errors.Exceptions);
	}

	// From the home base to the first floor the music fades out; the floor's track then plays at the set volume, and
	// turning the music up in the settings turns it up.
	[Fact]
	public void LevelsMusicPlaysAtTheSetVolumeAfterALevelChange()
	{
		StartFirstFloor();
		EngineLoop.RunFrames(30);

		Assert.True(gc.musicPlayer.isPlaying, "no music");
		Assert.Equal(0.36f, gc.musicPlayer.volume, 2);

		int volume = (int)gc.musicVolume;
		Do("button:Menu");
		Click("MainGUI/MainMenu/ReadThisButton");
		Click("MainGUI/MainMenu/Settings/ScrollView/Content/AudioButton");
		Click("MainGUI/MainMenu/SettingsAudio/ScrollView/Content/MusicVolumeButton");
		Assert.Equal(volume + 5, gc.sessionDataBig.musicVolume);
		Assert.Equal((volume + 5).ToString(), GameObject.Find("MainGUI/MainMenu/SettingsAudio/ScrollView/Content/MusicVolumeButton/Text2").GetComponent<UnityEngine.UI.Text>().text);
		Assert.True(gc.musicPlayer.isPlaying, "no music");
		Assert.Equal(0.42f, gc.musicPlayer.volume, 2);
		Assert.Equal(0, Errors.Exceptions);
	}
}
