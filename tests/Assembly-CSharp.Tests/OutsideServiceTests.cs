using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The update check and Twitch chat: stand-ins take the place of the services; the game's own code does the rest.
public class OutsideServiceTests : GameTest
{
	const string Twitch = "MainGUI/MainMenu/SettingsTwitch/ScrollView/Content/";

	static void Type(string field, string text)
	{
		Click(Twitch + field);
		Do("type:" + text);
	}

	// With Twitch chat turned on and signed in from the settings, the level signs the game into the channel; on the
	// level-up menu a viewer's vote for #1 counts once however often the viewer sends it, and the button shows the count.
	[Fact]
	public void ViewersVoteIsCountedOnTheLevelUpMenu()
	{
		Boot();
		Click("MainGUI/MainMenu/SettingsButton");
		Click("MainGUI/MainMenu/Settings/ScrollView/Content/TwitchButton");
		Click(Twitch + "TwitchOnButton");
		Type("TwitchNameButton/TwitchNameField", "Streamer");
		Type("TwitchChannelButton/TwitchChannelField", "Streamer");
		Type("TwitchOAuthButton/TwitchOAuthField", "oauth:token");
		Click(Twitch + "DoneButtonTwitch");
		Click("MainGUI/MainMenu/Settings/ScrollView/Content/DoneButtonSettings");
		Assert.True(gc.sessionDataBig.twitchOn);
		gc.sessionDataBig.userSetSeed = "f";
		StartRun();
		AcceptCharacter();
		Assert.Contains("streamer", TwitchChatClient.singleton.joinedChannels);

		gc.mainGUI.ShowScrollingMenu("Traits", null, gc.playerAgent);
		EngineLoop.RunFrames(2);
		Assert.Contains(TwitchChatClient.singleton.sentMessages, m => m.Value.Contains("#1 - "));
		Do("twitch:viewer1:#1", 0);
		Do("twitch:viewer1:#1", 0);
		Do("twitch:viewer2:#1", 0);

		Assert.Equal(2, gc.twitchFunctions.voteCount[0]);
		Assert.Contains("(2)", gc.mainGUI.scrollingMenuScript.buttonCache[0].GetComponent<ButtonHelper>().myText.text);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The update check asks the address its setting names (here the test's folder): the devlog's date is shown on the
	// menu when the answer carries its marker (*), and nothing when not.
	[Fact]
	public void UpdateCheckShowsAnAnswerOnlyWithItsMarker()
	{
		string answer = Path.Combine(DataDir, "currentDevlog.html");
		Environment.SetEnvironmentVariable(MenuGUI.UpdateURLVariable, "file://" + DataDir + "/");
		try
		{
			File.WriteAllText(answer, "12 December");
			Boot();
			Assert.False(gc.menuGUI.devlogCTA.transform.Find("LatestDevlogButton").gameObject.activeSelf);

			File.WriteAllText(answer, "*12 December*");
			Restart();
			Assert.Equal("Devlog Updated 12 December", GameObject.Find("MainGUI/MainMenu/FollowButtons/LatestDevlogButton/Text").GetComponent<Text>().text);
		}
		finally
		{
			Environment.SetEnvironmentVariable(MenuGUI.UpdateURLVariable, null);
		}
		Assert.Equal(0, Errors.Exceptions);
	}
}
