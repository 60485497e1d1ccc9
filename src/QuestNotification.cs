using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The notice across the first player's screen (MainGUI's "QuestNotification" child, with a
/// CanvasGroup and a Text below it): a mission done or failed, the floor complete, something
/// unlocked, and the end of the game when the players are dead. One notice shows at a time and the
/// others wait their turn; the game-over notice stays. The CanvasGroup's alpha belongs to MainGUI,
/// which hides the whole notice over menus, so a notice shows and goes through its Text.
/// </summary>
public class QuestNotification : MonoBehaviour
{
	private GameController gc;
	public Text myText;

	public bool gameIsOver;
	public bool deathSequenceBegan;
	public bool deathAnimationComplete;
	public bool messageOnScreen;
	public bool showedFloorComplete;
	public bool showedLevelStart;
	public bool showingLevelFeeling;
	public bool showingSoon;
	public bool showingWinMessage;

	// The notice on screen has shown long enough to be cut short by the next.
	public bool canStopAnim;

	// Continues left after this death, for PlayerControl's choice between continuing and
	// starting over.
	public int continues;

	// Unlock notices queued by Unlocks; each one shown takes one off.
	public int addTimeForNotifications;

	// Seconds a notice stays, real time so that a paused game still shows it.
	private const float noticeTime = 3f;
	private const float deathNoticeTime = 2f;

	private void Awake()
	{
		gc = GameController.gameController;
		myText = GetComponentInChildren<Text>(true);
		AnimationCompleted();
	}

	/// <summary>
	/// The notice on screen is over: the next may show.
	/// </summary>
	public void AnimationCompleted()
	{
		messageOnScreen = false;
		canStopAnim = false;
		if (myText != null && !gameIsOver)
		{
			myText.text = string.Empty;
			myText.enabled = false;
		}
	}

	private IEnumerator ShowNotice(string text)
	{
		// Waits its turn; the game over ends every notice still waiting.
		while (messageOnScreen)
		{
			if (gameIsOver)
			{
				yield break;
			}
			yield return null;
		}
		if (gameIsOver)
		{
			yield break;
		}
		messageOnScreen = true;
		canStopAnim = false;
		if (myText != null)
		{
			myText.text = text;
			myText.enabled = true;
		}
		yield return new WaitForSecondsRealtime(0.5f);
		canStopAnim = true;
		yield return new WaitForSecondsRealtime(noticeTime - 0.5f);
		if (!gameIsOver)
		{
			AnimationCompleted();
		}
	}

	/// <summary>
	/// The mission is done; the notice names the rewards, and in an online game who did it.
	/// </summary>
	public IEnumerator MissionComplete(InvItem reward1, InvItem reward2, Agent myPlayer, Quest myQuest)
	{
		gc = GameController.gameController;
		string text = gc.nameDB.GetName("QuestCompleted", "Interface");
		if (myPlayer != null && gc.multiplayerMode && myPlayer != gc.playerAgent)
		{
			text = myPlayer.agentRealName + ": " + text;
		}
		string rewards = string.Empty;
		if (reward1 != null && !string.IsNullOrEmpty(reward1.invItemName))
		{
			rewards = RewardText(reward1);
		}
		if (reward2 != null && !string.IsNullOrEmpty(reward2.invItemName))
		{
			rewards += (rewards == string.Empty ? string.Empty : ", ") + RewardText(reward2);
		}
		if (rewards != string.Empty && (myQuest == null || myQuest.questType != "MayorQuest"))
		{
			text += "\n" + gc.nameDB.GetName("Reward", "Interface") + ": " + rewards;
		}
		yield return StartCoroutine(ShowNotice(text));
	}

	private string RewardText(InvItem reward)
	{
		string name = string.IsNullOrEmpty(reward.invItemRealName) ? gc.nameDB.GetName(reward.invItemName, "Item") : reward.invItemRealName;
		if (reward.invItemCount > 1)
		{
			name += " (" + reward.invItemCount + ")";
		}
		return name;
	}

	/// <summary>
	/// The mission failed; failReason is the name key of why.
	/// </summary>
	public IEnumerator MissionFailed(string failReason, Quest myQuest)
	{
		gc = GameController.gameController;
		string text = "<color=red>" + gc.nameDB.GetName("QuestFailed", "Interface") + "</color>";
		if (!string.IsNullOrEmpty(failReason))
		{
			text += "\n" + gc.nameDB.GetName(failReason, "Interface");
		}
		yield return StartCoroutine(ShowNotice(text));
	}

	/// <summary>
	/// Every mission of the floor is over: the exit is open. Shown once a floor.
	/// </summary>
	public IEnumerator FloorComplete()
	{
		gc = GameController.gameController;
		if (showedFloorComplete)
		{
			yield break;
		}
		showedFloorComplete = true;
		yield return StartCoroutine(ShowNotice("<color=lime>" + gc.nameDB.GetName("LevelClear", "Interface") + "</color>"));
	}

	/// <summary>
	/// Something was unlocked (a character, challenge, floor or big quest), named from its own
	/// table.
	/// </summary>
	public IEnumerator Unlock(string unlockType, string unlockName)
	{
		gc = GameController.gameController;
		string text = unlockName;
		Unlock unlock = gc.unlocks.GetUnlock(unlockName, unlockType);
		if (unlock != null && !string.IsNullOrEmpty(unlock.unlockNameType))
		{
			text = gc.nameDB.GetName(unlockType == "Floor" ? unlockName + "Name" : unlockName, unlock.unlockNameType);
		}
		yield return StartCoroutine(ShowNotice("<color=yellow>" + text + "</color>"));
		if (addTimeForNotifications > 0)
		{
			addTimeForNotifications--;
		}
	}

	/// <summary>
	/// The players are dead: the game is over. The host spends one of the saved run's continues,
	/// the notice stays, and once it has shown the stats screens open; PlayerControl then waits
	/// for the players to go on. Runs once.
	/// </summary>
	public IEnumerator Dead()
	{
		gc = GameController.gameController;
		if (deathSequenceBegan)
		{
			yield break;
		}
		deathSequenceBegan = true;
		gameIsOver = true;
		continues = 0;
		if (gc.serverPlayer)
		{
			gc.saveGame.depletedContinue = false;
			gc.saveGame.DepleteContinue();
			if (gc.saveGame.depletedContinue)
			{
				continues = gc.saveGame.continuesAfterDepletion;
			}
		}
		messageOnScreen = true;
		canStopAnim = false;
		if (myText != null)
		{
			myText.text = "<color=red>" + gc.nameDB.GetName("MultMsg_DiedSelf", "Interface") + "</color>";
			myText.enabled = true;
		}
		yield return new WaitForSecondsRealtime(deathNoticeTime);
		deathAnimationComplete = true;
		canStopAnim = true;
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent player = gc.playerAgentList[i];
			if (player != null && player.localPlayer && player.mainGUI != null && !player.mainGUI.openedStatsScreen)
			{
				player.mainGUI.ShowStatsScreen();
			}
		}
	}
}
