using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frame rate readout on the main GUI. Updater calls UpdateFPSCounter once per frame; the rate is
/// counted over half-second windows of real time and shown only while GameController.showFPS is
/// set.
/// </summary>
public class FPSCounter : MonoBehaviour
{
	private GameController gc;
	public Text myText;
	public float updateInterval = 0.5f;
	public int framesCounted;
	public float timeCounted;
	public float fps;
	private bool wasShowing;

	private void Awake()
	{
		gc = GameController.gameController;
		myText = GetComponent<Text>();
		if (myText == null)
		{
			myText = GetComponentInChildren<Text>();
		}
		myText.text = string.Empty;
	}

	public void UpdateFPSCounter()
	{
		framesCounted++;
		timeCounted += Time.unscaledDeltaTime;
		if (timeCounted < updateInterval)
		{
			return;
		}
		fps = framesCounted / timeCounted;
		framesCounted = 0;
		timeCounted = 0f;
		if (gc.showFPS)
		{
			myText.text = "FPS: " + Mathf.RoundToInt(fps);
			wasShowing = true;
		}
		else if (wasShowing)
		{
			myText.text = string.Empty;
			wasShowing = false;
		}
	}
}
