using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialogue box of cinematics and tutorial prompts ("DialogueBox" large, "DialogueBox2"
/// small). ShowText writes a line out letter by letter: into textNormal beside the speaker's name,
/// or into textFull across the box when there is no speaker (narration). writingText is set while
/// the letters run; a continue press shows the rest at once. After the line is out, a continue
/// press sets finished, which the cinematic coroutines wait on before their next line. A new line
/// replaces one still running.
/// </summary>
public class DialogueBox : MonoBehaviour
{
	private GameController gc;
	public Text textNormal;
	public Text textFull;
	public Text nameText;
	public Transform instructionText;
	public Text instructionText1;
	public Image instructionTextImage1;
	public Agent speaker;

	public bool writingText;
	public bool finished = true;
	public float lettersPerSecond = 60f;

	private int textVersion;
	private Canvas canvas;
	private GraphicRaycaster graphicRaycaster;

	private void Awake()
	{
		gc = GameController.gameController;
		canvas = GetComponent<Canvas>();
		graphicRaycaster = GetComponent<GraphicRaycaster>();
		textNormal = FindText("TextNormal");
		textFull = FindText("TextFull");
		nameText = FindText("NameText");
		Transform found = FindDeep(transform, "InstructionText");
		if (found != null)
		{
			instructionText = found;
			Transform text1 = found.Find("InstructionText1");
			if (text1 != null)
			{
				instructionText1 = text1.GetComponent<Text>();
			}
			Transform image1 = found.Find("InstructionTextImage1");
			if (image1 != null)
			{
				instructionTextImage1 = image1.GetComponent<Image>();
			}
		}
		if (textNormal == null || textFull == null)
		{
			// A box without the named texts writes into its first texts.
			Text[] texts = GetComponentsInChildren<Text>(true);
			if (textNormal == null)
			{
				textNormal = texts[0];
			}
			if (textFull == null)
			{
				textFull = texts.Length > 1 ? texts[1] : texts[0];
			}
		}
		textNormal.text = string.Empty;
		textFull.text = string.Empty;
	}

	/// <summary>
	/// The box's texts sit inside its sliding child groups, so they are searched for by name at any
	/// depth.
	/// </summary>
	private Text FindText(string textName)
	{
		Transform found = FindDeep(transform, textName);
		return found != null ? found.GetComponent<Text>() : null;
	}

	private static Transform FindDeep(Transform parent, string childName)
	{
		foreach (Transform child in parent)
		{
			if (child.name == childName)
			{
				return child;
			}
			Transform found = FindDeep(child, childName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// The player who advances the dialogue: the cinematic's player, or else the first player.
	/// </summary>
	private Agent Reader()
	{
		if (gc.cinematics != null && gc.cinematics.cinematicPlayer != null)
		{
			return gc.cinematics.cinematicPlayer;
		}
		return gc.playerAgent;
	}

	private bool PressedContinue()
	{
		Agent reader = Reader();
		if (reader == null)
		{
			return false;
		}
		if (reader.controllerType == "Keyboard" && Input.GetMouseButtonDown(0))
		{
			return true;
		}
		Player rewiredPlayer = gc.playerControl.rewiredPlayer[reader.isPlayer - 1];
		return rewiredPlayer.GetButtonDown(gc.playerControl.interactStr[reader.isPlayer - 1]) || rewiredPlayer.GetButtonDown(gc.playerControl.attackStr[reader.isPlayer - 1]) || rewiredPlayer.GetButtonDown("UISubmit");
	}

	/// <summary>
	/// Writes myText out in the box. speakerAgent is null for narration.
	/// </summary>
	public IEnumerator ShowText(Agent speakerAgent, string myText)
	{
		textVersion++;
		int myVersion = textVersion;
		finished = false;
		writingText = true;
		speaker = speakerAgent;
		if (myText == null)
		{
			myText = string.Empty;
		}
		Text target = speakerAgent != null ? textNormal : textFull;
		Text other = speakerAgent != null ? textFull : textNormal;
		other.text = string.Empty;
		target.text = string.Empty;
		if (nameText != null)
		{
			nameText.text = speakerAgent != null ? speakerAgent.agentRealName : string.Empty;
		}
		if (speakerAgent != null)
		{
			gc.audioHandler.Play(speakerAgent, "AgentTalk");
		}
		// The press that started this line must not also skip it.
		yield return null;
		float shownFloat = 0f;
		int shown = 0;
		while (shown < myText.Length)
		{
			if (myVersion != textVersion)
			{
				yield break;
			}
			if (PressedContinue())
			{
				shown = myText.Length;
				break;
			}
			shownFloat += Time.unscaledDeltaTime * lettersPerSecond;
			int nowShown = Mathf.Min(myText.Length, (int)shownFloat);
			if (nowShown > shown)
			{
				shown = SkipTags(myText, nowShown);
				shownFloat = Mathf.Max(shownFloat, shown);
				target.text = myText.Substring(0, shown);
			}
			yield return null;
		}
		target.text = myText;
		writingText = false;
		yield return null;
		while (!PressedContinue())
		{
			if (myVersion != textVersion)
			{
				yield break;
			}
			yield return null;
		}
		if (myVersion == textVersion)
		{
			finished = true;
		}
	}

	/// <summary>
	/// A rich text tag is shown whole, so a cut never ends inside "&lt;color=...&gt;".
	/// </summary>
	private static int SkipTags(string myText, int shown)
	{
		int tagStart = myText.LastIndexOf('<', shown - 1);
		if (tagStart >= 0)
		{
			int tagEnd = myText.IndexOf('>', tagStart);
			if (tagEnd >= shown)
			{
				return Mathf.Min(myText.Length, tagEnd + 1);
			}
		}
		return shown;
	}

	/// <summary>
	/// Writes the continue prompt for the reading player's controls: the key name for the mouse
	/// player, the button picture for a gamepad.
	/// </summary>
	public void SetupInstructionText()
	{
		if (instructionText == null || instructionText1 == null)
		{
			return;
		}
		Agent reader = Reader();
		if (reader == null)
		{
			return;
		}
		instructionText.gameObject.SetActive(true);
		string continueText = gc.nameDB.GetName("Continue", "Interface");
		if (reader.controllerType == "Keyboard")
		{
			ControllerMap keyboardMap = gc.playerControl.rewiredPlayer[0].controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, "Keyboard");
			if (keyboardMap != null && keyboardMap.GetFirstButtonMapWithAction("InteractK") != null)
			{
				instructionText1.text = gc.menuGUI.FixText(keyboardMap.GetFirstButtonMapWithAction("InteractK").elementIdentifierName) + " - " + continueText;
			}
			else
			{
				instructionText1.text = continueText;
			}
			if (instructionTextImage1 != null)
			{
				instructionTextImage1.gameObject.SetActive(false);
			}
			return;
		}
		int playerNum = reader.isPlayer - 1;
		try
		{
			ControllerMap gamepadMap = gc.playerControl.rewiredPlayer[playerNum].controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, gc.sessionDataBig.joystickAssignments[playerNum], "Gamepad");
			if (gamepadMap != null && gamepadMap.GetFirstButtonMapWithAction("InteractJ") != null && instructionTextImage1 != null)
			{
				instructionTextImage1.sprite = gc.menuGUI.GetButtonSprite(gamepadMap.GetFirstButtonMapWithAction("InteractJ").elementIdentifierName);
			}
		}
		catch
		{
			Debug.LogError("Failed to load buttons");
		}
		instructionText1.text = continueText;
		if (instructionTextImage1 != null)
		{
			instructionTextImage1.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Closes the box for MainGUI.HideDialogueBox: a line still running stops, the texts are cleared
	/// and the canvas is turned off.
	/// </summary>
	public void CloseDialogueBox()
	{
		textVersion++;
		writingText = false;
		finished = true;
		speaker = null;
		textNormal.text = string.Empty;
		textFull.text = string.Empty;
		if (nameText != null)
		{
			nameText.text = string.Empty;
		}
		if (canvas != null)
		{
			canvas.enabled = false;
		}
		if (graphicRaycaster != null)
		{
			graphicRaycaster.enabled = false;
		}
	}
}
