/*
 * Writes elapsed play time to a UI Text as hours:minutes:seconds:hundredths whenever UpdateTimer
 * is called. Start must run first, because it sets the shared game controller that UpdateTimer
 * reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    private GameController gc;

    public Text myText;

    // Use this for initialization
    void Start()
    {
        gc = GameController.gameController;
        myText = GetComponent<Text>();
    }

    public void UpdateTimer()
    {
        // Outside normal, fully loaded, in-progress play, or with the timer off, the text keeps
        // its last value.
        if (gc.sessionDataBig.timerOn && (gc.levelType == "Normal" && !gc.menuGUI.titleScreen && !gc.levelTransitioning && !gc.finishedLevel && gc.loadCompleteReally))
        {
            // Adds the index-1 time from the current stats to the one from the session's end
            // stats.
            float editTimeTaken = gc.stats.timeTaken[1] + gc.sessionData.endStats[1].timeTaken;
            // For example, 3725.5 seconds becomes 01:02:05:50.
            int milliseconds = (int)((editTimeTaken - Mathf.Floor(editTimeTaken)) * 100);
            int seconds = (int)(editTimeTaken % 60);
            editTimeTaken /= 60;
            int minutes = (int)(editTimeTaken % 60);
            editTimeTaken /= 60;
            int hours = (int)(editTimeTaken % 24);
            editTimeTaken /= 24;

            string hourString = hours.ToString("00");
            string minuteString = minutes.ToString("00");
            string secondString = seconds.ToString("00");
            string millisecondString = milliseconds.ToString("00");


            myText.text = hourString + ":" + minuteString + ":" + secondString + ":" + millisecondString;
        }
    }
}
