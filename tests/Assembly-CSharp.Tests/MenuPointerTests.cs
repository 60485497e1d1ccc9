using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menus by pointer and by what they show: a Daily Run's day, the pause menu's labels, the
// character select's slots under the pointer, the character creation's tab selector.
public class MenuPointerTests : GameTest
{
	// Today's Daily Run as a new start of the Player shows it (a new process, as a player starts the game): its date
	// and class, and its mutators.
	static string DailyRunShown()
	{
		string dir = Directory.CreateTempSubdirectory("game-test-").FullName;
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(typeof(Program).Assembly.Location);
		start.ArgumentList.Add("click:MainGUI/MainMenu/StartNewGame");
		start.ArgumentList.Add("click:MainGUI/MainMenu/GameStartMenu/ScrollView/Content/DailyRunButton");
		start.Environment[Application.PersistentDataPathVariable] = dir;
		start.RedirectStandardOutput = true;
		using (Process player = Process.Start(start))
		{
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			Directory.Delete(dir, true);
			int at = output.LastIndexOf("E_Date:");
			Assert.True(at >= 0, "no Daily Run shown");
			return output.Substring(at, output.IndexOf("E_NextDailyRun", at) - at);
		}
	}

	[Fact]
	public void DailyRunIsTheSameOnTwoStartsOfOneDay()
	{
		string first = DailyRunShown();
		string second = DailyRunShown();
		// Started across midnight: the next day's two starts.
		if (first.Split(" / ")[0] != second.Split(" / ")[0])
		{
			first = second;
			second = DailyRunShown();
		}
		Assert.Contains("E_Class:", first);
		Assert.Equal(first, second);
	}

	[Fact]
	public void PauseMenuButtonsNameWhatAPressDoes()
	{
		StartFirstFloor();
		Do("button:Menu");

		Assert.Equal(gc.nameDB.GetName("QuitToMainMenu", "Interface"), GameObject.Find("MainGUI/MainMenu/SettingsButton/Text").GetComponent<Text>().text);
		Assert.Equal(gc.nameDB.GetName("Settings", "Interface"), GameObject.Find("MainGUI/MainMenu/ReadThisButton/Text").GetComponent<Text>().text);
		Click("MainGUI/MainMenu/ReadThisButton");
		Assert.True(GameObject.Find("MainGUI/MainMenu/Settings").activeInHierarchy);
		Assert.Equal(0, Errors.Exceptions);
	}

	[Fact]
	public void CreationSelectorButtonsReachTheOtherTabs()
	{
		StartHomeBase();
		Click("CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (6.1)");
		CharacterCreation creation = GameObject.Find("CharacterCreation").GetComponent<CharacterCreation>();
		Assert.Equal("BasicDetails", creation.selectedSpace);

		Click("CharacterCreation/MenuSelector/RightButton");
		Assert.Equal("Appearance", creation.selectedSpace);
		Assert.True(creation.appearance.gameObject.activeSelf);
		Click("CharacterCreation/MenuSelector/LeftButton");
		Click("CharacterCreation/MenuSelector/LeftButton");
		Assert.Equal("Items", creation.selectedSpace);
		Assert.True(creation.itemsMenu.gameObject.activeSelf && !creation.basicDetails.gameObject.activeSelf);
		Assert.Equal(0, Errors.Exceptions);
	}
}
