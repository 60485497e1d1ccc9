using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The start to the main menu, the console start, and the menu's Quit.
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

	// The menu's Quit asks first: No stays on the menu, Yes quits.
	[Fact]
	public void QuitAsksAndYesQuits()
	{
		bool quit = false;
		System.Action quitting = () => quit = true;
		Application.quitting += quitting;
		try
		{
			Boot();
			Click("MainGUI/MainMenu/Quit");
			Click("MainGUI/MainMenu/YesNoScreen/NoButton");
			Assert.False(quit);
			Assert.True(GameObject.Find("MainGUI/MainMenu/StartNewGame").activeInHierarchy);
			Click("MainGUI/MainMenu/Quit");
			Click("MainGUI/MainMenu/YesNoScreen/YesButton");
			Assert.True(quit);
		}
		finally
		{
			Application.quitting -= quitting;
		}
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
		Assert.True(made.consoleInitialized);
		Assert.True(gc != null);
		Assert.Equal(0, Errors.Exceptions);
	}
}
