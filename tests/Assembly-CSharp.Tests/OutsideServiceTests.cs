using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Twitch chat and the mailing list (issue 30): the stand-ins take the place of the services; the game's own code does
// the rest.
public class OutsideServiceTests : LevelTest
{
	// With the Twitch settings on, the level signs the game into the channel; on the level-up menu a viewer's vote for
	// #1 counts once however often the viewer sends it, and the button shows the count.
	[Fact]
	public void ViewersVoteIsCountedOnTheLevelUpMenu()
	{
		Boot();
		gc.sessionDataBig.twitchOn = true;
		gc.sessionDataBig.twitchName = "streamer";
		gc.sessionDataBig.twitchChannel = "streamer";
		gc.sessionDataBig.twitchOAuth = "oauth:token";
		StartLevel();
		Assert.Contains("streamer", TwitchChatClient.singleton.joinedChannels);

		gc.mainGUI.ShowScrollingMenu("Traits", null, gc.playerAgent);
		EngineLoop.RunFrames(2);
		Assert.Contains(TwitchChatClient.singleton.sentMessages, m => m.Value.Contains("#1 - "));
		TwitchChatClient.singleton.ReceiveMessage("streamer", "viewer1", "#1");
		TwitchChatClient.singleton.ReceiveMessage("streamer", "viewer1", "#1");
		TwitchChatClient.singleton.ReceiveMessage("streamer", "viewer2", "#1");

		Assert.Equal(2, gc.twitchFunctions.voteCount[0]);
		Text first = gc.mainGUI.scrollingMenuScript.buttonCache[0].GetComponent<ButtonHelper>().myText;
		Assert.Contains("(2)", first.text);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The form takes a new address and says so, refuses one without "@", and knows an address it already holds.
	[Fact]
	public void MailingListTakesAnAddressOnceAndRefusesOneWithoutAt()
	{
		Boot();
		MailingList list = GameObject.Find("MainGUI/MainMenu").GetComponent<MenuGUI>().mailingList;
		list.transform.parent.gameObject.SetActive(true);
		Text info = GameObject.Find("InfoTextText").GetComponent<Text>();

		list.emailText.text = "someone.example.org";
		list.SignUp();
		Assert.Equal("Please enter a valid email address.", info.text);

		list.emailText.text = "someone@example.org";
		list.SignUp();
		Assert.StartsWith("You are awesome", info.text);
		EngineLoop.RunFrames(240);

		list.SignUp();
		Assert.StartsWith("According to our records, you're already registered", info.text);
		Assert.Equal(0, Errors.Exceptions);
	}
}
