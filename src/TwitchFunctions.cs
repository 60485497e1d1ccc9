/*
 * Connects the game to a Twitch chat channel so that viewers can vote on scrolling-menu options by
 * typing "#n" in chat. Start finds the vote panel and, when Twitch mode is on, attaches
 * OnChatMessage as the chat listener, either directly in debug mode or through SignIn. NewVote
 * shows the panel and starts the ChangeTimer2 countdown, which tells every open scrolling menu
 * when time runs out. Meanwhile OnChatMessage adds votes into voteCount, which has five slots per
 * player, and TallyVote reads the winner from one player's slots. ShowWinner, PostMessage and
 * their 0.1-second flag coroutines merge winners reported at the same moment into a single chat
 * post.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TwitchFunctions : MonoBehaviour
{
    private GameController gc;
    /// <summary>
    /// Users who already have a vote counted in slots 0-4, filled by both the main scrolling menu
    /// and player 1's personal menu, so one user gets one vote across the two.
    /// </summary>
    public List<string> voterList1 = new List<string>(); // first group of 5
    /// <summary>
    /// Users who voted on player 2's options through "#6" to "#10"; cleared with the other lists in
    /// NewVote.
    /// </summary>
    public List<string> voterList2 = new List<string>(); // secon group of 5
    /// <summary>
    /// Users who voted on player 3's options through "#11" to "#15".
    /// </summary>
    public List<string> voterList3 = new List<string>(); // third group of 5
    /// <summary>
    /// Users who voted on player 4's options through "#16" to "#20"; only read in four-player mode
    /// when the session is not three-player.
    /// </summary>
    public List<string> voterList4 = new List<string>(); // fourth group of 5

    /// <summary>
    /// Twenty counters, created in Start, where player p owns indexes (p-1)*5 to (p-1)*5+4; for
    /// example "#7" increments index 6, the second slot of player 2.
    /// </summary>
    public int[] voteCount;

    /// <summary>
    /// Options in the current vote; a command counts only if its position in its block is below
    /// this, so with 3 options "#4", "#5", "#9" and "#10" are ignored.
    /// </summary>
    public float numOptions;

    public GameObject twitchVote;
    public Text twitchVoteText;
    public Text twitchCountText;
    public Image twitchBackground;

    /// <summary>
    /// Countdown length in seconds: 10 in debug mode, otherwise the session's twitchVoteDuration.
    /// </summary>
    public int twitchCountdownLimit;

    /// <summary>
    /// Seconds left in the running countdown; ChangeTimer2 lowers it once per elapsed second and
    /// stops at 0.
    /// </summary>
    public int timerCount;

    /// <summary>
    /// Stays true for 0.1 s after NewVote starts a vote, so further NewVote calls in that window do
    /// not start a second countdown or clear the voter lists again.
    /// </summary>
    public bool justStartedNewVote;

	/// <summary>
	/// Stays true for 0.1 s after the first ShowWinner call; later calls in that window append
	/// their winner instead of replacing the text.
	/// </summary>
	private bool justShowedWinner;

	/// <summary>
	/// Chat announcement that ShowWinner builds up and CreatedPostMessage sends 0.1 s later.
	/// </summary>
	private string createdPostMessage;

	/// <summary>
	/// Text that WaitToPostVoteText posts and then empties.
	/// </summary>
	private string voteText;

	/// <summary>
	/// Stays true for 0.1 s after a send; PostMessage drops, rather than queues, any message that
	/// arrives in that window.
	/// </summary>
	private bool justPostedMessage;

    /// <summary>
    /// Finds the vote panel and its children, picks the countdown length, connects to chat when
    /// Twitch is enabled, then hides the panel.
    /// </summary>
    void Start()
    {
        gc = GameController.gameController;

        // GameObject.Find and transform.Find are done before the panel is hidden at the end of
        // Start, because GameObject.Find does not return inactive objects.
        twitchVote = GameObject.Find("TwitchVote").gameObject;
        twitchCountText = twitchVote.transform.Find("TwitchCountText").GetComponent<Text>();
        twitchVoteText = twitchVote.transform.Find("TwitchVoteText").GetComponent<Text>();
        twitchBackground = twitchVote.transform.Find("Image").GetComponent<Image>();

        if (gc.debugMode)
        {
            twitchCountdownLimit = 10;
        }
        else
        {
            twitchCountdownLimit = gc.sessionDataBig.twitchVoteDuration;
        }

        // Debug mode attaches the listener and joins a fixed test channel without calling SignIn;
        // outside debug mode the sign-in below is used.
        if (TwitchChatClient.singleton != null)
        {
            if (gc.twitchMode || gc.sessionDataBig.twitchOn)
            {
                if (gc.debugMode)
                {
                    TwitchChatClient.singleton.AddChatListener(OnChatMessage);

                    TwitchChatClient.singleton.userName = "StreamTester";
                    TwitchChatClient.singleton.JoinChannel("streamtester");


                    TwitchChatClient.singleton.oAuthPassword = string.Empty;
                }
 
            }
 
        }

        voteCount = new int[20];
        numOptions = 0;

        if (gc.twitchMode || gc.sessionDataBig.twitchOn)
        {
            // Sign in only when the saved name, channel and OAuth token are all non-null and
            // non-empty; otherwise no listener is attached and chat votes are not received.
            if (!gc.debugMode && gc.sessionDataBig.twitchName != null && gc.sessionDataBig.twitchName != string.Empty &&
                gc.sessionDataBig.twitchChannel != null && gc.sessionDataBig.twitchChannel != string.Empty &&
                gc.sessionDataBig.twitchOAuth != null && gc.sessionDataBig.twitchOAuth != string.Empty)
            {
                SignIn(gc.sessionDataBig.twitchName, gc.sessionDataBig.twitchChannel, gc.sessionDataBig.twitchOAuth);
            }
        }

        // Hidden here and shown again by NewVote.
        twitchVote.SetActive(false);

        twitchVoteText.text = gc.nameDB.GetName("TwitchVote", "Interface");
    }

    /// <summary>
    /// Attaches OnChatMessage and joins the channel, but only when the chat client exists and
    /// Twitch mode or the session's Twitch option is on. The user name and token are set before
    /// JoinChannel so the join uses them.
    /// </summary>
    public void SignIn(string myName, string myChannel, string myOAuth)
    {
        if (TwitchChatClient.singleton != null)
        {
            if (gc.twitchMode || gc.sessionDataBig.twitchOn)
            {
                TwitchChatClient.singleton.AddChatListener(OnChatMessage);

                TwitchChatClient.singleton.userName = myName;


                TwitchChatClient.singleton.oAuthPassword = myOAuth;

                TwitchChatClient.singleton.JoinChannel(myChannel);
            }
        }
    }

    /// <summary>
    /// Starts a vote with myOptions choices: resets the timer, shows the panel and background,
    /// starts the countdown, and clears all four voter lists so every viewer may vote again.
    /// </summary>
    public void NewVote(float myOptions)
    {
        if (!justStartedNewVote)
        {
            numOptions = myOptions;

            timerCount = twitchCountdownLimit;
            twitchVote.SetActive(true);

            twitchBackground.gameObject.SetActive(true);

            StartCoroutine(ChangeTimer2());

            voterList1.Clear();
            voterList2.Clear();
            voterList3.Clear();
            voterList4.Clear();

            justStartedNewVote = true;
            StartCoroutine(JustStartedNewVote());
        }
    }

    /// <summary>
    /// Clears the NewVote guard after 0.1 s, which allows the next vote to start.
    /// </summary>
    private IEnumerator JustStartedNewVote()
    {
        yield return new WaitForSeconds(0.1f);
        justStartedNewVote = false;
    }

    /// <summary>
    /// Counts timerCount down to 0 using Time.unscaledTime, so it keeps running while timeScale is
    /// 0. It then clears the number and calls CountdownFinished on the main scrolling menu and on
    /// each open personal menu.
    /// </summary>
    public IEnumerator ChangeTimer2()
    {
        float secondsTime = Time.unscaledTime;
        twitchCountText.text = string.Empty + timerCount;

        do
        {
            // Waits one frame between checks, so at most one second is subtracted per frame.
            yield return null;

            // Advancing secondsTime by exactly 1, not to the current time, keeps late frames from
            // adding drift. For example, starting at 10.0 with a frame at 11.02, secondsTime
            // becomes 11.0 and the count drops by one.
            if (Time.unscaledTime - secondsTime > 1) // are we waiting an additional second?
            {
                secondsTime = secondsTime + 1;

                timerCount--;

                twitchCountText.text = string.Empty + timerCount;
            }

        } while (timerCount > 0);

        twitchCountText.text = string.Empty;

        if (gc.mainGUI.openedScrollingMenu)
        {
            gc.mainGUI.scrollingMenuScript.CountdownFinished();
        }
        // Personal menus exist only in coop or four-player mode; player 3 is checked only in
        // four-player mode, and player 4 is also skipped in a three-player session.
        if (gc.coopMode || gc.fourPlayerMode)
        {
            if (gc.playerAgent.mainGUI.openedScrollingMenuPersonal)
            {
                gc.playerAgent.mainGUI.scrollingMenuPersonalScript.CountdownFinished();
            }

            if (gc.playerAgent2.mainGUI.openedScrollingMenuPersonal)
            {
                gc.playerAgent2.mainGUI.scrollingMenuPersonalScript.CountdownFinished();
            }
            if (gc.fourPlayerMode)
            {
                if (gc.playerAgent3.mainGUI.openedScrollingMenuPersonal)
                {
                    gc.playerAgent3.mainGUI.scrollingMenuPersonalScript.CountdownFinished();
                }
                if (!gc.sessionDataBig.threePlayer)
                {
                    if (gc.playerAgent4.mainGUI.openedScrollingMenuPersonal)
                    {
                        gc.playerAgent4.mainGUI.scrollingMenuPersonalScript.CountdownFinished();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows a winner on the panel and queues a chat line. The first call in a 0.1 s window writes
    /// the "Winner" header and starts the post; later calls in the window add ", name" to the panel
    /// and " | marker - name" to the chat line. Two players winning in the same frame therefore
    /// produce one chat message.
    /// </summary>
    public void ShowWinner(string winnerName, string winnerType, int winnerPlayerNum)
    {
        if (!justShowedWinner)
        {
            twitchVoteText.text = gc.nameDB.GetName("Winner", "Interface") + "\n" +
                "<color=yellow>" + gc.nameDB.GetName(winnerName, winnerType) + "</color>";

            createdPostMessage = "/me *** " + gc.nameDB.GetName("TwitchWinnerChat", "Interface") + ":  " +
                gc.nameDB.GetName("PlayerMarker" + winnerPlayerNum, "Interface") + " - " + 
                gc.nameDB.GetName(winnerName, winnerType);

            justShowedWinner = true;
            StartCoroutine(JustShowedWinner());
            StartCoroutine(CreatedPostMessage());
        }
        else
        {
            twitchVoteText.text += ", " + "<color=yellow>" +
                gc.nameDB.GetName(winnerName, winnerType) + "</color>";

            createdPostMessage += " | " + 
                gc.nameDB.GetName("PlayerMarker" + winnerPlayerNum, "Interface") + " - " + 
                gc.nameDB.GetName(winnerName, winnerType);
        }
    }

    private IEnumerator JustShowedWinner()
    {
        yield return new WaitForSeconds(0.1f);
        justShowedWinner = false;
    }

    /// <summary>
    /// The 0.1 s wait lets ShowWinner calls in the same window append first; the closing " ***" is
    /// then added and the line goes through PostMessage.
    /// </summary>
    private IEnumerator CreatedPostMessage()
    {
        yield return new WaitForSeconds(0.1f);

        createdPostMessage += " ***";

        PostMessage(createdPostMessage);
    }

	/// <summary>
	/// Sends myText straight to the channel, skipping the 0.1 s limit in PostMessage.
	/// </summary>
	public void CreateVoteText(string myText)
	{
		TwitchChatClient.singleton.SendMessage(gc.sessionDataBig.twitchChannel, myText);
	}

	/// <summary>
	/// Waits 0.1 s, logs and posts voteText through PostMessage, then empties it.
	/// </summary>
	private IEnumerator WaitToPostVoteText()
	{
		yield return new WaitForSeconds(0.1f);

		Debug.Log("FINAL VOTE TEXT: " + voteText);

		PostMessage(voteText);

		voteText = string.Empty;
	}
		

    /// <summary>
    /// Handles every chat line. A vote counts only when the whole plain text is exactly "#1" to
    /// "#20", so "#1 " or "vote #1" is ignored. The message is checked against the main menu and
    /// then each open personal menu. Each block skips users already in its voter list.
    /// </summary>
    private void OnChatMessage(ref TwitchChatter.TwitchChatMessage msg)
    {
        Debug.Log("Received Vote: " + msg.chatMessagePlainText);

        if (gc.mainGUI.openedScrollingMenu)
        {
            // A user is added to the list only when the vote was counted, so an invalid or
            // out-of-range message does not use up that user's vote.
            if (!voterList1.Contains(msg.userName))
            {
                bool changeColor = false;

                if (msg.chatMessagePlainText.Equals("#1"))
                {
                    if (numOptions > 0)
                    {
                        changeColor = true;
                        voteCount[0]++;
                        // Redraws button 0 of the main menu after its count changes.
                        gc.mainGUI.scrollingMenuScript.RefreshButtonText(0, gc.mainGUI.scrollingMenuScript.buttonCache[0].GetComponent<ButtonHelper>());
                    }
                }
                else if (msg.chatMessagePlainText.Equals("#2"))
                {
                    if (numOptions > 1)
                    {
                        changeColor = true;
                        voteCount[1]++;
                        gc.mainGUI.scrollingMenuScript.RefreshButtonText(1, gc.mainGUI.scrollingMenuScript.buttonCache[1].GetComponent<ButtonHelper>());
                    }
                }
                else if (msg.chatMessagePlainText.Equals("#3"))
                {
                    if (numOptions > 2)
                    {
                        changeColor = true;
                        voteCount[2]++;
                        gc.mainGUI.scrollingMenuScript.RefreshButtonText(2, gc.mainGUI.scrollingMenuScript.buttonCache[2].GetComponent<ButtonHelper>());
                    }
                }
                else if (msg.chatMessagePlainText.Equals("#4"))
                {
                    if (numOptions > 3)
                    {
                        changeColor = true;
                        voteCount[3]++;
                        gc.mainGUI.scrollingMenuScript.RefreshButtonText(3, gc.mainGUI.scrollingMenuScript.buttonCache[3].GetComponent<ButtonHelper>());
                    }
                }
                else if (msg.chatMessagePlainText.Equals("#5"))
                {
                    if (numOptions > 4)
                    {
                        changeColor = true;
                        voteCount[4]++;
                        gc.mainGUI.scrollingMenuScript.RefreshButtonText(4, gc.mainGUI.scrollingMenuScript.buttonCache[4].GetComponent<ButtonHelper>());
                    }
                }

                if (changeColor)
                {
                    voterList1.Add(msg.userName); // mark user as having voted on this item
                }
            }
        }

        // Personal menus: each player's block maps its five commands onto that player's voteCount
        // slots but onto buttons 0-4 of that player's own menu.
        if (gc.coopMode || gc.fourPlayerMode)
        {
            if (gc.playerAgent.mainGUI.openedScrollingMenuPersonal)
            {
                // voterList1 is shared with the main-menu block above, so a "#1" to "#5" vote
                // already counted there is not counted again for player 1.
                if (!voterList1.Contains(msg.userName))
                {
                    ScrollingMenu myScrollingMenu = gc.playerAgent.mainGUI.scrollingMenuPersonalScript;
                    bool changeColor = false;

                    if (msg.chatMessagePlainText.Equals("#1"))
                    {
                        if (numOptions > 0)
                        {
                            changeColor = true;
                            voteCount[0]++;
                            myScrollingMenu.RefreshButtonText(0, myScrollingMenu.buttonCache[0].GetComponent<ButtonHelper>());
                        }
                    }
                    else if (msg.chatMessagePlainText.Equals("#2"))
                    {
                        if (numOptions > 1)
                        {
                            changeColor = true;
                            voteCount[1]++;
                            myScrollingMenu.RefreshButtonText(1, myScrollingMenu.buttonCache[1].GetComponent<ButtonHelper>());
                        }
                    }
                    else if (msg.chatMessagePlainText.Equals("#3"))
                    {
                        if (numOptions > 2)
                        {
                            changeColor = true;
                            voteCount[2]++;
                            myScrollingMenu.RefreshButtonText(2, myScrollingMenu.buttonCache[2].GetComponent<ButtonHelper>());
                        }
                    }
                    else if (msg.chatMessagePlainText.Equals("#4"))
                    {
                        if (numOptions > 3)
                        {
                            changeColor = true;
                            voteCount[3]++;
                            myScrollingMenu.RefreshButtonText(3, myScrollingMenu.buttonCache[3].GetComponent<ButtonHelper>());
                        }
                    }
                    else if (msg.chatMessagePlainText.Equals("#5"))
                    {
                        if (numOptions > 4)
                        {
                            changeColor = true;
                            voteCount[4]++;
                            myScrollingMenu.RefreshButtonText(4, myScrollingMenu.buttonCache[4].GetComponent<ButtonHelper>());
                        }
                    }

                    if (changeColor)
                    {
                        voterList1.Add(msg.userName); // mark user as having voted on this item
                    }
                }
            }

            if (gc.playerAgent2.mainGUI.openedScrollingMenuPersonal)
            {
                if (!voterList2.Contains(msg.userName))
                {
                    ScrollingMenu myScrollingMenu = gc.playerAgent2.mainGUI.scrollingMenuPersonalScript;
                    bool changeColor = false;

                    // For example, "#8" with numOptions above 2 increments voteCount[7] and
                    // redraws button 2 of player 2's menu.
                    if (msg.chatMessagePlainText.Equals("#6"))
                    {
                        if (numOptions > 0)
                        {
                            changeColor = true;
                            voteCount[5]++;
                            myScrollingMenu.RefreshButtonText(0, myScrollingMenu.buttonCache[0].GetComponent<ButtonHelper>());
                        }
                    }
                    else if (msg.chatMessagePlainText.Equals("#7"))
                    {
                        if (numOptions > 1)
                        {
                            changeColor = true;
                            voteCount[6]++;
                            myScrollingMenu.RefreshButtonText(1, myScrollingMenu.buttonCache[1].GetComponent<ButtonHelper>());
                        }
                    }
                    else if (msg.chatMessagePlainText.Equals("#8"))
                    {
                        if (numOptions > 2)
                        {
                            changeColor = true;
                            voteCount[7]++;
                            myScrollingMenu.RefreshButtonText(2, myScrollingMenu.buttonCache[2].GetComponent<ButtonHelper>());
                        }
                    }
                    else if (msg.chatMessagePlainText.Equals("#9"))
                    {
                        if (numOptions > 3)
                        {
                            changeColor = true;
                            voteCount[8]++;
                            myScrollingMenu.RefreshButtonText(3, myScrollingMenu.buttonCache[3].GetComponent<ButtonHelper>());
                        }
                    }
                    else if (msg.chatMessagePlainText.Equals("#10"))
                    {
                        if (numOptions > 4)
                        {
                            changeColor = true;
                            voteCount[9]++;
                            myScrollingMenu.RefreshButtonText(4, myScrollingMenu.buttonCache[4].GetComponent<ButtonHelper>());
                        }
                    }

                    if (changeColor)
                    {
                        voterList2.Add(msg.userName); // mark user as having voted on this item
                    }
                }
            }

            // Players 3 and 4 take votes only in four-player mode; player 4 is also skipped when
            // the session is three-player.
            if (gc.fourPlayerMode)
            {
                if (gc.playerAgent3.mainGUI.openedScrollingMenuPersonal)
                {
                    if (!voterList3.Contains(msg.userName))
                    {
                        ScrollingMenu myScrollingMenu = gc.playerAgent3.mainGUI.scrollingMenuPersonalScript;
                        bool changeColor = false;

                        if (msg.chatMessagePlainText.Equals("#11"))
                        {
                            if (numOptions > 0)
                            {
                                changeColor = true;
                                voteCount[10]++;
                                myScrollingMenu.RefreshButtonText(0, myScrollingMenu.buttonCache[0].GetComponent<ButtonHelper>());
                            }
                        }
                        else if (msg.chatMessagePlainText.Equals("#12"))
                        {
                            if (numOptions > 1)
                            {
                                changeColor = true;
                                voteCount[11]++;
                                myScrollingMenu.RefreshButtonText(1, myScrollingMenu.buttonCache[1].GetComponent<ButtonHelper>());
                            }
                        }
                        else if (msg.chatMessagePlainText.Equals("#13"))
                        {
                            if (numOptions > 2)
                            {
                                changeColor = true;
                                voteCount[12]++;
                                myScrollingMenu.RefreshButtonText(2, myScrollingMenu.buttonCache[2].GetComponent<ButtonHelper>());
                            }
                        }
                        else if (msg.chatMessagePlainText.Equals("#14"))
                        {
                            if (numOptions > 3)
                            {
                                changeColor = true;
                                voteCount[13]++;
                                myScrollingMenu.RefreshButtonText(3, myScrollingMenu.buttonCache[3].GetComponent<ButtonHelper>());
                            }
                        }
                        else if (msg.chatMessagePlainText.Equals("#15"))
                        {
                            if (numOptions > 4)
                            {
                                changeColor = true;
                                voteCount[14]++;
                                myScrollingMenu.RefreshButtonText(4, myScrollingMenu.buttonCache[4].GetComponent<ButtonHelper>());
                            }
                        }

                        if (changeColor)
                        {
                            voterList3.Add(msg.userName); // mark user as having voted on this item
                        }
                    }
                }

                if (!gc.sessionDataBig.threePlayer)
                {
                    if (gc.playerAgent4.mainGUI.openedScrollingMenuPersonal)
                    {
                        if (!voterList4.Contains(msg.userName))
                        {
                            ScrollingMenu myScrollingMenu = gc.playerAgent4.mainGUI.scrollingMenuPersonalScript;
                            bool changeColor = false;

                            if (msg.chatMessagePlainText.Equals("#16"))
                            {
                                if (numOptions > 0)
                                {
                                    changeColor = true;
                                    voteCount[15]++;
                                    myScrollingMenu.RefreshButtonText(0, myScrollingMenu.buttonCache[0].GetComponent<ButtonHelper>());
                                }
                            }
                            else if (msg.chatMessagePlainText.Equals("#17"))
                            {
                                if (numOptions > 1)
                                {
                                    changeColor = true;
                                    voteCount[16]++;
                                    myScrollingMenu.RefreshButtonText(1, myScrollingMenu.buttonCache[1].GetComponent<ButtonHelper>());
                                }
                            }
                            else if (msg.chatMessagePlainText.Equals("#18"))
                            {
                                if (numOptions > 2)
                                {
                                    changeColor = true;
                                    voteCount[17]++;
                                    myScrollingMenu.RefreshButtonText(2, myScrollingMenu.buttonCache[2].GetComponent<ButtonHelper>());
                                }
                            }
                            else if (msg.chatMessagePlainText.Equals("#19"))
                            {
                                if (numOptions > 3)
                                {
                                    changeColor = true;
                                    voteCount[18]++;
                                    myScrollingMenu.RefreshButtonText(3, myScrollingMenu.buttonCache[3].GetComponent<ButtonHelper>());
                                }
                            }
                            else if (msg.chatMessagePlainText.Equals("#20"))
                            {
                                if (numOptions > 4)
                                {
                                    changeColor = true;
                                    voteCount[19]++;
                                    myScrollingMenu.RefreshButtonText(4, myScrollingMenu.buttonCache[4].GetComponent<ButtonHelper>());
                                }
                            }

                            if (changeColor)
                            {
                                voterList4.Add(msg.userName); // mark user as having voted on this item
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends a message to the saved channel unless another was sent in the last 0.1 s; a message
    /// sent inside that window is lost.
    /// </summary>
    public void PostMessage(string myMessage)
    {
		if (!justPostedMessage)
		{
	        TwitchChatClient.singleton.SendMessage(gc.sessionDataBig.twitchChannel, myMessage);
			justPostedMessage = true;
			StartCoroutine(JustPostedMessage());
		}
    }

	private IEnumerator JustPostedMessage()
	{
		yield return new WaitForSeconds(0.1f);
		justPostedMessage = false;
	}

    /// <summary>
    /// Returns the winning option for playerNum as an index from 0 to 4 within that player's block,
    /// or -1 when no slot in the block has a vote. Player 2 scans indexes 5 to 9. The strict &gt;
    /// comparison lets the lowest index win a tie; for example, counts [0,3,5,5,1] give index 7,
    /// returned as 2.
    /// </summary>
    public int TallyVote(int playerNum)
    {
        int highestIndex = -1;
        int mostVotes = -1;

        for (int i = (playerNum - 1) * 5; i < 5 + ((playerNum - 1) * 5); i++)
        {
            // Slots with 0 votes are never chosen, so a block with no votes keeps highestIndex at
            // -1.
            if (voteCount[i] > mostVotes && voteCount[i] != 0)
            {
                highestIndex = i;
                mostVotes = voteCount[i];
            }
        }

        if (highestIndex == -1)
        {
            return -1;
        }
        else
        {
            return highestIndex - ((playerNum - 1) * 5);
        }
    }
}
