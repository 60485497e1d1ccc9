using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's lifecycle and frame loop through the game's own components (issue 3).
public class EngineTests : GameTest
{
	[Fact]
	public void AwakeStartUpdateAndCoroutinesRunThroughTheFrameLoop()
	{
		SceneManager.LoadScene("StartScreen");
		Assert.Null(GameObject.Find("GameResources"));

		// Frame 1: StartScreen's Start makes GameResources, its Update asks for MainGame, which is built at the
		// frame's end; GameController's Awake runs then and starts WaitForRealStart, which waits 0.1 s.
		EngineLoop.Frame();
		Assert.NotNull(GameObject.Find("GameResources"));
		Assert.True(gc != null);
		Assert.Null(gc.poolsScene);

		EngineLoop.RunFrames(3);
		Assert.Null(gc.poolsScene);
		EngineLoop.RunFrames(4);
		Assert.NotNull(gc.poolsScene);
	}
}
