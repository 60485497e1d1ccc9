/*
 * Runs the chat panel: a text log, a scrollbar and an input field. AddChatlogText appends a line,
 * keeps the log at 50 lines, shows the panel, can pin the scrollbar to 0 and restarts the hide
 * timer. Update tracks input focus, blocks gameplay buttons while typing and hides the log,
 * scrollbar and input after 12 seconds idle. PlayerEntersInput sends any non-empty text through
 * the player agent's objectMult. Network serialization writes and reads nothing.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;

[NetworkSettings(channel = 0, sendInterval = 0.1f)]
public class Chatlog : NetworkBehaviour
{
	public GameController gc;
	public GameObject go;
	public GameObject scrollView;
	public Text chatlogText;
	public GameObject scrollBarGo;
	public Scrollbar scrollBar;
	public GameObject inputFieldGo;
	public InputField inputField;
	public bool inputFieldWasFocused;
	public float timeUntilHide;
	public float standardTimeUntilHide;

	public bool chatting;

	public int numLines = 0;

	private void Awake()
	{
		gc = GameController.gameController;
		go = gameObject;
		scrollView = transform.Find("ChatlogScrollView").gameObject;
		chatlogText = transform.Find("ChatlogScrollView").transform.Find("ChatlogContent").transform.Find("ChatlogText").GetComponent<Text>();
		scrollBarGo = transform.Find("ChatlogScrollbar").gameObject;
		scrollBar = transform.Find("ChatlogScrollbar").GetComponent<Scrollbar>();
		inputFieldGo = transform.Find("ChatlogInput").gameObject;
		inputField = transform.Find("ChatlogInput").GetComponent<InputField>();
		standardTimeUntilHide = 12f;
		timeUntilHide = standardTimeUntilHide;
	}

	public void SelectInput()
	{
		inputField.Select();
		scrollView.SetActive(true);
		scrollBar.gameObject.SetActive(true);
		StartCoroutine(ScrollToBottom());
		gc.playerAgent.gun.dontAttackOneFrame = true;
	}

	public void PlayerEntersInput()
	{
		if (inputField.text != string.Empty)
		{
			gc.playerAgent.objectMult.SendChatMessage(inputField.text);
			inputField.text = string.Empty;
		}
		// Clearing the selection drops focus, so Update takes its unfocused branch on a later
		// frame.
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
	}

	public void AddChatlogText(string newText, bool scrollToBottom)
	{
		chatlogText.text = chatlogText.text + '\n' + newText;
		numLines++;
		// Past 50 lines, everything up to and including the first newline is removed, which brings
		// numLines back to 50.
		if (numLines > 50)
		{
			string newChatlogText = chatlogText.text.Substring((chatlogText.text.IndexOf("\n") + 1));
			chatlogText.text = newChatlogText;
			numLines--;
		}
		scrollView.SetActive(true);
		scrollBar.gameObject.SetActive(true);
		if (scrollToBottom)
		{
			StartCoroutine(ScrollToBottom());
		}
		timeUntilHide = standardTimeUntilHide;
	}

	IEnumerator ScrollToBottom()
	{
		scrollBar.value = 0;
		// The value is also reset to 0 on each of the next ten frames, so the bar ends at 0 even
		// if content grows during those frames.
		for (int i = 0; i < 10; i++)
		{
			yield return null;
			scrollBar.value = 0;
		}
	}

	private void Update()
	{
		if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == inputFieldGo)
		{
			chatting = true;
		}
		else
		{
			chatting = false;
		}

		if (inputField.isFocused)
		{
			// SelectInput runs only on the frame the field changes from unfocused to focused.
			if (inputFieldWasFocused == false)
			{
				SelectInput();
			}
            inputFieldWasFocused = true;
            // Gameplay buttons are blocked under the "Chatlog" key while typing; they are released
            // on unfocus, unless a cinematic is running.
            gc.playerControl.SetCantPressGameplayButtons("Chatlog", 1, 0);
			timeUntilHide = standardTimeUntilHide;
			
        }
		else
		{
			if (inputFieldWasFocused == true)
			{
				inputFieldWasFocused = false;
				if(gc.cinematic == false)
				{
					gc.playerControl.SetCantPressGameplayButtons("Chatlog", 0, 0);
				}
			}
			// The hide timer is held full while the scrollbar is away from 0 or a draft message
			// remains in the field.
			if (scrollBar.value > 0 && scrollBarGo.activeSelf)
			{
				timeUntilHide = standardTimeUntilHide;
			}
			if (inputField.text != string.Empty && inputField.text != null)
			{
				timeUntilHide = standardTimeUntilHide;
			}
			if (timeUntilHide > 0)
			{
				timeUntilHide -= Time.deltaTime;
				if (timeUntilHide <= 0)
				{
					scrollView.SetActive(false);
					scrollBar.gameObject.SetActive(false);
					inputField.gameObject.SetActive(false);
				}
			}
			
		}
		
    }

	void UNetVersion()
	{

	}
	/// <summary>
	/// Returning false writes no state, and OnDeserialize reads none.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		return false;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{

	}

}
