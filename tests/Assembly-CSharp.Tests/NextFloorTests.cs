using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The end of a floor (issue 28): the stats screen, a trait picked by a click, the next floor with what the player keeps,
// the run saved and resumed from a new start; the level's music (issue 26).
public class NextFloorTests : LevelTest
{
	static string Layout(GameController gc)
	{
		return string.Join(";", gc.loadLevel.levelChunks.Select(c => c.description + "@" + c.transform.position));
	}

	void WaitForNewLevel(GameController before)
	{
		RunUntil(() => gc != null && gc != before && gc.loadCompleteReally, 900);
		Assert.True(gc != before && gc.loadCompleteReally, "the next level was not set up");
		EngineLoop.RunFrames(30);
	}

	// With the floor done and a level gained, the player walks onto the exit, goes on from the stats screen and clicks a
	// trait; the next floor is laid out and the player keeps the trait, the items and the experience.
	[Fact]
	public void FinishedFloorLeadsToTheNextWithThePickedTraitItemsAndExperienceKept()
	{
		StartLevel();
		Agent player = gc.playerAgent;
		player.inventory.AddItem("Banana", 1);
		player.skillPoints.AddPoints("CompleteMission", 5);
		RunUntil(() => player.skillPoints.levelsGained > 0, 120);
		// The floor's quests are over (see QuestTests).
		gc.quests.floorComplete = true;

		// A step below the exit, the player walks up onto it.
		Vector3 below = gc.exitPoint.transform.position - new Vector3(0f, 1.28f, 0f);
		player.tr.position = below;
		player.rb.position = below;
		Rewired.Player input = Rewired.ReInput.players.GetPlayer(0);
		input.PressButton("MoveUpK");
		RunUntil(() => gc.mainGUI.openedStatsScreen, 300);
		input.ReleaseButton("MoveUpK");
		Assert.True(gc.mainGUI.openedStatsScreen, "no stats screen: the player is at " + player.tr.position + ", the exit at " + gc.exitPoint.transform.position);
		EngineLoop.RunFrames(60);
		input.TapButton("UISubmit");
		EngineLoop.RunFrames(60);
		ButtonHelper trait = gc.mainGUI.scrollingMenuScript.GetComponentsInChildren<ButtonHelper>().First();
		string traitName = trait.scrollingButtonType;
		int experience = gc.sessionData.skillPoints[1];
		GameController before = gc;
		trait.GetComponent<Button>().OnSubmit(new BaseEventData(EventSystem.current));
		WaitForNewLevel(before);

		Assert.Equal(2, gc.sessionDataBig.curLevel);
		player = gc.playerAgent;
		Assert.True(player.statusEffects.hasTrait(traitName), traitName + " was not kept");
		Assert.True(player.inventory.HasItem("Banana"));
		Assert.Equal(experience, gc.sessionData.skillPoints[1]);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The run is saved as a floor ends: after quitting, a new start's Resume lays the next floor out again from the run's
	// seed, with what the player had.
	[Fact]
	public void SavedRunIsResumedOnItsFloorByANewStart()
	{
		StartLevel();
		gc.playerAgent.inventory.AddItem("Banana", 1);
		GameController before = gc;
		gc.loadLevel.NextLevel();
		WaitForNewLevel(before);
		string layout = Layout(gc);
		int experience = gc.sessionData.skillPoints[1];

		EngineLoop.Reset();
		SceneFile.Forget();
		Boot();
		before = gc;
		Click("MainGUI/MainMenu/ResumeGame");
		WaitForNewLevel(before);

		Assert.Equal(2, gc.sessionDataBig.curLevel);
		Assert.Equal(layout, Layout(gc));
		Assert.True(gc.playerAgent.inventory.HasItem("Banana"));
		Assert.Equal(experience, gc.sessionData.skillPoints[1]);
		Assert.Equal(0, Errors.Exceptions);
	}

	// From the home base to the first floor the music fades out; the floor's track then plays at the set volume, and
	// turning the music up in the settings turns it up.
	[Fact]
	public void LevelsMusicPlaysAtTheSetVolumeAfterALevelChange()
	{
		StartLevel();
		EngineLoop.RunFrames(30);

		Assert.True(gc.musicPlayer.isPlaying, "no music");
		Assert.Equal(0.36f, gc.musicPlayer.volume, 2);

		Input.PressButton("Menu");
		EngineLoop.Frame();
		Input.ReleaseButton("Menu");
		Click("MainGUI/MainMenu/ReadThisButton");
		Click("MainGUI/MainMenu/Settings/ScrollView/Content/AudioButton");
		Click("MainGUI/MainMenu/SettingsAudio/ScrollView/Content/MusicVolumeButton");
		Assert.True(gc.musicPlayer.isPlaying, "no music");
		Assert.Equal(0.42f, gc.musicPlayer.volume, 2);
		Assert.Equal(0, Errors.Exceptions);
	}
}
