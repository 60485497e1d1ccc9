/*
 * Runs an on-screen countdown clock for timed level feelings and time-limit challenges. StartClock
 * picks the starting time and whether counting runs, or hides the clock; Update lowers the time on
 * the server player and copies the server agent's synced clockTime on other players.
 * ChangeClockTime formats the time as minutes:seconds and starts clockFlash for the last seconds,
 * which plays countdown sounds. StartClock and Update rely on gc and clockText, which Start
 * caches.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Clock : MonoBehaviour
{
	GameController gc;

	public Text clockText;
	public float timeLeft;
	public string prevMinutes;
	public string prevSeconds;
	public bool flashing;
	public bool reachedZero;

	public bool countingDown;
	public CanvasGroup canvasGroup;

	public Agent serverAgent;

	Transform tr;

	/// <summary>
	/// True while FindServerAgent runs, so Start and StartClock never launch a second search.
	/// </summary>
	public bool startFindServerAgent;

	/// <summary>
	/// True during clockFlash's one-second run; AddMoreTime clears it and ChangeClockTime checks it
	/// before starting another flash.
	/// </summary>
	public bool clockFlashing;

	// Use this for initialization
	void Start ()
	{
		gc = GameController.gameController;

		clockText = transform.GetChild (0).GetComponent <Text> ();

		canvasGroup = GetComponent <CanvasGroup> ();

		tr = transform;

		if (!startFindServerAgent)
		{
			StartCoroutine (FindServerAgent ());
		}
	}

	// Find the server agent if online
	IEnumerator FindServerAgent ()
	{
		startFindServerAgent = true;

		// Polls once per frame, so playerAgentList is only searched after gc.loadComplete is set.
		while (!gc.loadComplete)
		{
			yield return null;
		}

		// Only non-server players need the server agent, because Update reads their time from its
		// objectMultExtra.clockTime.
		if (!gc.serverPlayer)
		{
			// Set up playerAgents
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				if (gc.playerAgentList [i].playerColor == 1) // This is the server
				{
					serverAgent = gc.playerAgentList [i];
					break;
				}
			}
		}

		startFindServerAgent = false;
	}

	// Start the actual clock
	public void StartClock ()
	{
		// Retries the search on a non-server player that still lacks the server agent, unless a
		// search is already running.
		if (serverAgent == null && !gc.serverPlayer && !startFindServerAgent)
		{
			StartCoroutine (FindServerAgent ());
		}

		// These two feelings leave countingDown false and blank the text. The .999 keeps the first
		// displayed second whole: 20.999 shows "0:20" and 179.999 shows "2:59".
		if (gc.levelFeeling == "HarmAtIntervals")
		{
			timeLeft = 20.999f;

			countingDown = false;

			clockText.text = string.Empty;
		}
		else if (gc.levelFeeling == "FindBombs")
		{
			timeLeft = 179.999f;

			countingDown = false;

			clockText.text = string.Empty;
		}
		else if (gc.challenges.Contains ("TimeLimit") && gc.levelType == "Normal")
		{
			timeLeft = 240f;

			countingDown = true;
		}
		else if (gc.challenges.Contains ("TimeLimit2") && gc.levelType == "Normal")
		{
			timeLeft = 150f;

			countingDown = true;
		}
		else if (gc.challenges.Contains ("TimeLimitQuestsGiveMoreTime") && gc.levelType == "Normal")
		{
			timeLeft = 90f;

			countingDown = true;
		}
		else
		{
			// Hide the clock
			gameObject.SetActive (false);
		}
	}

	// Stop the clock
	public void StopClock ()
	{
		gc.playerAgent.objectMult.StopClock ();

		countingDown = false;

		// Deactivating the object also stops Update and any running coroutines on it.
		gameObject.SetActive (false);
	}

	// Clock flashes to notify player
	public IEnumerator clockFlash ()
	{
		clockFlashing = true;

		clockText.color = Color.white;

		// prevSeconds must already hold a numeric string from ChangeClockTime; "04" parses to 4.
		int secondsToCheck = int.Parse (prevSeconds);

		// The first matching branch wins, so FindBombs at second 2 plays CountdownEnd rather than
		// Countdown, and HarmAtIntervals ticks on seconds 4, 3 and 2.
		if (gc.levelFeeling == "HarmAtIntervals" && secondsToCheck < 5 && secondsToCheck > 1)
		{
			gc.audioHandler.Play (gc.playerAgent, "Countdown");
		}
		else if (gc.levelFeeling == "FindBombs" && secondsToCheck == 2)
		{
			gc.audioHandler.Play (gc.playerAgent, "CountdownEnd");
		}
		else if (gc.levelFeeling == "FindBombs" && secondsToCheck < 22 && secondsToCheck > 1)
		{
			gc.audioHandler.Play (gc.playerAgent, "Countdown");
		}
		else if ((gc.levelFeeling == "FindBombs" || gc.challenges.Contains ("TimeLimit") || gc.challenges.Contains ("TimeLimit2") || gc.challenges.Contains ("TimeLimitQuestsGiveMoreTime")) && secondsToCheck == 1)
		{
			gc.audioHandler.Play (gc.playerAgent, "CountdownEnd");
		}
		else if (gc.challenges.Contains ("TimeLimit") && gc.levelType == "Normal" && secondsToCheck < 22 && secondsToCheck > 1)
		{
			gc.audioHandler.Play (gc.playerAgent, "Countdown");
		}
		else if (gc.challenges.Contains ("TimeLimit2") && gc.levelType == "Normal" && secondsToCheck < 22 && secondsToCheck > 1)
		{
			gc.audioHandler.Play (gc.playerAgent, "Countdown");
		}
		else if (gc.challenges.Contains ("TimeLimitQuestsGiveMoreTime") && gc.levelType == "Normal" && secondsToCheck < 22 && secondsToCheck > 1)
		{
			gc.audioHandler.Play (gc.playerAgent, "Countdown");
		}

		// A separate check, so ExplodeGiant plays together with CountdownEnd at FindBombs second
		// 2.
		if (gc.levelFeeling == "FindBombs" && secondsToCheck == 2)
		{
			gc.audioHandler.Play (gc.playerAgent, "ExplodeGiant");
		}

		// Together the two waits keep the text white for one second.
		yield return new WaitForSeconds (0.5f);

		yield return new WaitForSeconds (0.5f);

		// Re-reads prevSeconds, which may have changed during the wait; the text turns red only
		// below 32 seconds.
		if (int.Parse (prevSeconds) < 32)
		{
			clockText.color = Color.red;
		}

		clockFlashing = false;
	}

	// Add more time to the clock
	public void AddMoreTime (int numSeconds, bool showStatusText, Agent myAgent)
	{
		// Time added after the clock reached zero is ignored, because the zero handling sets
		// timeLeft to 0.
		if (timeLeft > 0)
		{		
			timeLeft += numSeconds;
			clockFlashing = false;

			clockText.color = Color.white;
			// Redraws at once instead of waiting for the next Update.
			ChangeClockTime ();

			if (showStatusText)
			{
				StartCoroutine (AddMoreTimeStatusText (numSeconds));
			}
		}
	}

	// Add +[x] time on the screen
	IEnumerator AddMoreTimeStatusText (int numSeconds)
	{
		yield return new WaitForSeconds (0.3f);

		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			gc.spawnerMain.SpawnStatusText (gc.playerAgentList [i], "SkillPointsUp", gc.nameDB.GetName ("Time", "Interface") + " +" + numSeconds);
		}
	}

	// Change text of time remaining
	public void ChangeClockTime ()
	{
		// Example: a timeLeft of 95.4 gives minutes "1" and seconds "35".
		string minutes = Mathf.Floor (timeLeft / 60) .ToString ("0");
		string seconds = Mathf.Floor (timeLeft % 60) .ToString ("00");

		// Starts a flash once per change of displayed second while the previous reading was 0:31
		// or lower.
		if (prevMinutes == "0" && int.Parse (prevSeconds) < 32 && prevSeconds != seconds)
		{
			StartCoroutine (clockFlash ());
		}
		else if (int.Parse (seconds) >= 31 || int.Parse (minutes) > 0)
		{
			clockText.color = Color.white;
		}

		// Enlarges the text from 0:30 downward.
		if (int.Parse (seconds) <= 30 && int.Parse (minutes) <= 0)
		{
			clockText.rectTransform.localScale = new Vector3 (0.75f, 0.75f, 1);
		}
		else
		{
			clockText.rectTransform.localScale = new Vector3 (0.5f, 0.5f, 1);
		}

		prevMinutes = minutes;
		prevSeconds = seconds;

		// Empty text means the clock has just been blanked. This branch writes the seconds without
		// padding, so 5.5 shows "0:5", and it forces a flash.
		if (clockText.text != string.Empty)
		{
			clockText.text = minutes + ":" + seconds;
		}
		else
		{
			clockText.text = minutes + ":" + Mathf.Floor (timeLeft % 60);

			if (!clockFlashing)
			{
				StartCoroutine (clockFlash ());
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (countingDown)
		{
			// Update time
			if (!gc.serverPlayer)
			{
				if (serverAgent != null)
				{
					timeLeft = serverAgent.objectMultExtra.clockTime;
				}
				else
				{
					clockText.text = string.Empty;

					return;
				}
			}

			// Computed before the decrement, so the zero check below uses the value shown this
			// frame.
			string minutes = Mathf.Floor (timeLeft / 60) .ToString ("0");
			string seconds = Mathf.Floor (timeLeft % 60) .ToString ("00");

			ChangeClockTime ();

			if (gc.serverPlayer)
			{
				// Sync full time to other players
				gc.playerAgent.objectMultExtra.NetworkclockTime = (int)timeLeft;
			}

			bool countDown = true;

			// Counting pauses only when every player has stopTime. An empty list also pauses it,
			// because 0 equals 0.
			if (gc.levelFeeling != "FindBombs" && gc.levelFeeling != "HarmAtIntervals" && gc.serverPlayer)
			{
				// Check if any player has the StopTime perk
				int numPlayersStoppedTime = 0;
				for (int i = 0; i < gc.playerAgentList.Count; i++)
				{
					if (gc.playerAgentList [i].stopTime)
					{
						numPlayersStoppedTime += 1;
					}
				}

				// Stop the clock because everyone has Stop Time
				if (numPlayersStoppedTime == gc.playerAgentList.Count)
				{
					countDown = false;
				}
			}

			if (countDown && !reachedZero && gc.serverPlayer)
			{
				timeLeft -= Time.deltaTime;
			}

			// "0:00" is shown once timeLeft drops below 1.
			if (minutes == "0" && seconds == "00" && !reachedZero && gc.serverPlayer)
			{
				if (gc.levelFeeling == "HarmAtIntervals")
				{
					gc.levelFeelingsScript.HarmAtInterval ();

					// Resets the clock so HarmAtInterval repeats about every 21 seconds.
					timeLeft = 20.999f;

					clockText.text = minutes + ":" + 20;

					// Sync full time to other players
					gc.playerAgent.objectMultExtra.NetworkclockTime = (int)timeLeft;
				}
				else if (gc.levelFeeling == "FindBombs")
				{
					timeLeft = 0;

					// Stops further decrements and keeps the zero outcome from running again.
					reachedZero = true;

					gc.levelFeelingsScript.FindBombsExplode ();
				}
				else if (gc.challenges.Contains ("TimeLimit") || gc.challenges.Contains ("TimeLimit2") || gc.challenges.Contains ("TimeLimitQuestsGiveMoreTime"))
				{
					timeLeft = 0;

					reachedZero = true;

					gc.playerAgent.Suicide ();

					gc.playerAgent.deathMethod = "OutOfTime";

					gc.playerAgent.deathKiller = "Self";

					// In co-op or four-player mode, every player gets the same death cause.
					if (gc.coopMode || gc.fourPlayerMode)
					{
						for (int i = 0; i < gc.playerAgentList.Count; i++)
						{
							gc.playerAgentList [i].deathMethod = "OutOfTime";

							gc.playerAgentList [i].deathKiller = "Self";
						}
					}
				}
			}

			if (gc.coopMode || gc.fourPlayerMode)
			{
				// The Lerp factor is scaled by 60 times deltaTime and divided by timeScale, so the
				// slide speed does not depend on frame rate or slow motion. At 60 fps and normal
				// speed it is 0.2 per frame. Skipping timeScale 0 avoids dividing by zero.
				if (Time.timeScale > 0)
				{
					// Minimap is expanded, and not in 4 player
					if (gc.mainGUI.openedMinimap && !(gc.fourPlayerMode && gc.splitScreen) && !gc.sessionDataBig.threePlayer)
					{
						if (gc.splitScreen)
						{
							tr.localPosition = Vector3.Lerp (tr.localPosition, new Vector3 (0, 220, tr.localPosition.z), 0.2f * Time.deltaTime * 60 * (1f / Time.timeScale));
						}
						else
						{
							tr.localPosition = Vector3.Lerp (tr.localPosition, new Vector3 (228, 464, tr.localPosition.z), 0.2f * Time.deltaTime * 60 * (1f / Time.timeScale));
						}
					}
					else
					{
						tr.localPosition = Vector3.Lerp (tr.localPosition, new Vector3 (0, 464, tr.localPosition.z), 0.2f * Time.deltaTime * 60 * (1f / Time.timeScale));
					}
				}
			}
		}
	}
}
