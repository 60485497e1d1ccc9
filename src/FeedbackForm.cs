using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The feedback form of the main menu. Its input fields are sent, each under its GameObject's
/// name together with the game version, to feedbackURL. isRunning is set while a submission is
/// on its way, so the menu does not close the form under it. The status line tells the player how
/// it went. The address is a setting of the machine: the FEEDBACK_URL environment variable.
/// </summary>
public class FeedbackForm : MonoBehaviour
{
	private GameController gc;
	public const string FeedbackURLVariable = "FEEDBACK_URL";
	public string feedbackURL = string.Empty;
	public InputField[] fields;
	public Text statusText;
	public bool isRunning;

	private void Awake()
	{
		gc = GameController.gameController;
		string setting = Environment.GetEnvironmentVariable(FeedbackURLVariable);
		if (!string.IsNullOrEmpty(setting))
		{
			feedbackURL = setting;
		}
		fields = GetComponentsInChildren<InputField>(true);
		Transform status = transform.Find("InfoText");
		if (status != null)
		{
			statusText = status.GetComponent<Text>();
		}
	}

	/// <summary>
	/// Called each time MenuGUI opens the form: a fresh form with the first field selected.
	/// </summary>
	public void JustOpened()
	{
		if (isRunning)
		{
			return;
		}
		foreach (InputField field in fields)
		{
			field.text = string.Empty;
		}
		ShowStatus(string.Empty);
		if (fields.Length > 0)
		{
			gc.menuGUI.curSelected = fields[0];
			fields[0].Select();
		}
	}

	public void SubmitFeedback()
	{
		if (isRunning)
		{
			return;
		}
		bool hasText = false;
		foreach (InputField field in fields)
		{
			if (field.text.Trim().Length > 0)
			{
				hasText = true;
			}
		}
		if (!hasText)
		{
			gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
			ShowStatus(gc.nameDB.GetName("FeedbackEmpty", "Interface"));
			return;
		}
		StartCoroutine(SendFeedback());
	}

	private IEnumerator SendFeedback()
	{
		isRunning = true;
		ShowStatus(gc.nameDB.GetName("FeedbackSending", "Interface"));
		if (string.IsNullOrEmpty(feedbackURL))
		{
			ShowStatus(gc.nameDB.GetName("FeedbackFailed", "Interface"));
			isRunning = false;
			yield break;
		}
		string url = feedbackURL + (feedbackURL.Contains("?") ? "&" : "?") + "version=" + Uri.EscapeDataString(gc.version ?? string.Empty);
		foreach (InputField field in fields)
		{
			url += "&" + Uri.EscapeDataString(field.name) + "=" + Uri.EscapeDataString(field.text);
		}
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			foreach (InputField field in fields)
			{
				field.text = string.Empty;
			}
			ShowStatus(gc.nameDB.GetName("FeedbackSent", "Interface"));
		}
		else
		{
			Debug.Log("Feedback failed: " + www.error);
			ShowStatus(gc.nameDB.GetName("FeedbackFailed", "Interface"));
		}
		isRunning = false;
	}

	private void ShowStatus(string message)
	{
		if (statusText != null)
		{
			statusText.text = message;
		}
	}
}
