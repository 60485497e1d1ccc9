using UnityEngine;
using UnityEngine.SceneManagement;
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

	// Back to the main menu from a game (the menu's Quit To Main Menu): MainGame is built again; the session data kept
	// across loads stays one.
	[Fact]
	public void QuitToMainMenuBuildsMainGameAgainKeepingItsSessionData()
	{
		StartFirstFloor();
		GameController first = gc;
		SessionDataBig kept = gc.sessionDataBig;

		QuitToMainMenu();

		Assert.True(first == null && gc != null);
		Assert.Same(kept, gc.sessionDataBig);
		Assert.Single(Object.FindObjectsOfType<SessionDataBig>());
		Assert.True(GameObject.Find("MainGUI/MainMenu/StartNewGame").activeInHierarchy);
		Assert.Equal(0, Errors.Exceptions);
	}

	// A console version's boot scene (consoleVersion set, as its scene holds it) makes ConsoleFunctions from the prefab
	// the scene names, waits for it to start and loads the main game.
	[Fact]
	public void ConsoleStartMakesConsoleFunctionsAndLoadsMainGame()
	{
		SceneManager.LoadScene("StartScreen");
		StartScreen start = Object.FindObjectOfType<StartScreen>();
		start.consoleVersion = true;
		EngineLoop.RunFrames(60);

		ConsoleFunctions made = GameObject.Find("ConsoleFunctions").GetComponent<ConsoleFunctions>();
		Assert.NotSame(start.consoleFunctionsPrefab, made);
		Assert.True(made.consoleInitialized);
		Assert.True(gc != null);
		Assert.Equal(0, Errors.Exceptions);
	}
}
