using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start (issue 17) and the console start (issue 14).
public class BootTests : GameTest
{
	[Fact]
	public void StartScreenLoadsMainGameAndItsMenuComesUp()
	{
		Boot();

		Assert.True(gc != null);
		foreach (string name in new[] { "ResumeGame", "StartNewGame", "SettingsButton", "ReadThisButton", "GiveFeedback", "Quit" })
		{
			GameObject button = GameObject.Find("MainGUI/MainMenu/" + name);
			Assert.True(button != null && button.activeInHierarchy, name + " is not up");
			Assert.NotEqual("", button.GetComponentInChildren<Text>().text);
		}
		Assert.Equal(0, Errors.Exceptions);
	}

	// Back to the main menu from a game: MainGame is built again; the session data kept across loads stays one.
	[Fact]
	public void QuitToMainMenuBuildsMainGameAgainKeepingItsSessionData()
	{
		Boot();
		GameController first = gc;
		SessionDataBig kept = gc.sessionDataBig;

		gc.loadLevel.QuitToMainMenu("");
		EngineLoop.RunFrames(60);

		Assert.True(first == null && gc != null);
		Assert.Same(kept, gc.sessionDataBig);
		Assert.Single(Object.FindObjectsOfType<SessionDataBig>());
		Assert.True(GameObject.Find("MainGUI/MainMenu/StartNewGame").activeInHierarchy);
		Assert.Equal(0, Errors.Exceptions);
	}

	ConsoleFunctions consoleFunctionsPrefab;

	protected override void SceneBuilt(string name)
	{
		if (name == "StartScreen" && consoleFunctionsPrefab != null)
		{
			StartScreen start = Object.FindObjectOfType<StartScreen>();
			start.consoleVersion = true;
			start.consoleFunctionsPrefab = consoleFunctionsPrefab;
		}
	}

	[Fact]
	public void ConsoleStartMakesConsoleFunctionsAndLoadsMainGame()
	{
		consoleFunctionsPrefab = EngineLoop.CreatePrefab("ConsoleFunctions").AddComponent<ConsoleFunctions>();
		Boot();

		ConsoleFunctions made = GameObject.Find("ConsoleFunctions").GetComponent<ConsoleFunctions>();
		Assert.NotSame(consoleFunctionsPrefab, made);
		Assert.True(made.consoleInitialized);
		Assert.True(gc != null);
		Assert.Equal(0, Errors.Exceptions);
	}
}
