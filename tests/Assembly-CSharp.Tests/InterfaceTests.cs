using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's UI: a click on a main-menu button runs the game's listener (issue 4).
public class InterfaceTests : GameTest
{
	[Fact]
	public void SettingsButtonOpensTheSettingsMenu()
	{
		Boot();
		MenuGUI menu = GameObject.Find("MainGUI/MainMenu").GetComponent<MenuGUI>();
		Assert.False(menu.settings.activeSelf);

		GameObject.Find("MainGUI/MainMenu/SettingsButton").GetComponent<Button>().onClick.Invoke();

		Assert.True(menu.settings.activeInHierarchy);
		Assert.Equal("GameplayButton", menu.curSelected.name);
		Assert.Equal(0, Errors.Exceptions);
	}
}
