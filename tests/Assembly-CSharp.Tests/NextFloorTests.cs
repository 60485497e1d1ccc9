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

	// From the home base to the first floor the music fades out; the floor's track then plays at the set volume.
	[Fact]
	public void LevelsMusicPlaysAtTheSetVolumeAfterALevelChange()
	{
		StartLevel();
		EngineLoop.RunFrames(30);

		Assert.True(gc.musicPlayer.isPlaying, "no music");
		Assert.Equal(Mathf.Pow(gc.musicVolume / 100f, 2), gc.musicPlayer.volume, 3);
		Assert.Equal(0, Errors.Exceptions);
	}
}
