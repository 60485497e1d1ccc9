/*
 * Shows a scrolling credits panel. Awake caches the child Text and Image parts. RealStart fills in
 * the "scroll faster" hint from the player's Rewired keyboard or gamepad binding. RollCredits
 * resets the text to its saved height and starts a coroutine that moves it upward every frame.
 * While rolling, Update fades the CanvasGroup in and picks the scroll speed from whether interact
 * is held. After the roll it fades the group out while MainGUI still flags the list as opened. The
 * coroutine ends once the text is above 200 and the ending state is above zero, then hides the
 * list and tells the ending.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class CreditsList : MonoBehaviour
{
	/// <summary>
	/// Must run before RealStart and RollCredits, which read the cached Text, transform and
	/// instruction objects.
	/// </summary>
	private void Awake()
	{
		this.gc = GameController.gameController;
		this.myText = base.transform.Find("Text").GetComponent<Text>();
		this.myImage = base.transform.Find("Image").GetComponent<Image>();
		this.myText.text = string.Empty;
		this.textTr = this.myText.transform;
		// The starting height is saved so that every RollCredits call restarts the scroll from the
		// same place.
		this.initialTextPos = this.myText.transform.localPosition.y;
		this.creditsCanvas = base.GetComponent<Canvas>();
		this.creditsCanvasGroup = base.GetComponent<CanvasGroup>();
		this.instructionText = base.transform.Find("InstructionText").transform;
		this.instructionText1 = this.instructionText.Find("InstructionText1").GetComponent<Text>();
		this.instructionTextImage1 = this.instructionText.Find("InstructionTextImage1").GetComponent<Image>();
	}

	public void RealStart()
	{
		this.agent = base.transform.GetComponentInParent<MainGUI>().agent;
		this.backgroundImage = base.transform.Find("Background").GetComponent<Image>();
		this.panelEdges = base.transform.Find("PanelEdges").GetComponent<Image>();
		// Keyboard players get the key name written into the label. Gamepad players get a button
		// sprite next to a plain label instead.
		if (this.gc.playerAgent.controllerType == "Keyboard")
		{
			ControllerMap firstMapInCategory = this.gc.playerControl.rewiredPlayer[0].controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, "Keyboard");
			List<string> list = new List<string>();
			foreach (ActionElementMap actionElementMap in firstMapInCategory.AllMaps)
			{
				list.Add(actionElementMap.elementIdentifierName);
			}
			this.instructionText.gameObject.SetActive(true);
			// If no key is bound to InteractK, the label keeps whatever text it already had.
			if (firstMapInCategory.GetFirstButtonMapWithAction("InteractK") != null)
			{
				this.instructionText1.text = this.gc.menuGUI.FixText(firstMapInCategory.GetFirstButtonMapWithAction("InteractK").elementIdentifierName) + " - " + this.gc.nameDB.GetName("ScrollFaster", "Interface");
			}
			// The icon is hidden just below, so the label moves to x = -40 to take its place.
			this.instructionText1.rectTransform.localPosition = new Vector3(-40f, this.instructionText1.rectTransform.localPosition.y, this.instructionText1.rectTransform.localPosition.z);
			this.instructionTextImage1.gameObject.SetActive(false);
		}
		else
		{
			ControllerMap controllerMap;
			// A first player reads player 0's map with the first joystick assignment. Both
			// remaining branches read player 1's map with the second assignment.
			if (this.gc.playerAgent.isPlayer == 1)
			{
				controllerMap = this.gc.playerControl.rewiredPlayer[0].controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, this.gc.sessionDataBig.joystickAssignments[0], "Gamepad");
			}
			else if ((this.gc.debugMode && this.gc.playerAgent.controllerTypeSpecific == "Keyboard") || this.gc.sessionDataBig.player1Controller == "Keyboard")
			{
				controllerMap = this.gc.playerControl.rewiredPlayer[1].controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, this.gc.sessionDataBig.joystickAssignments[1], "Gamepad");
			}
			else
			{
				controllerMap = this.gc.playerControl.rewiredPlayer[1].controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, this.gc.sessionDataBig.joystickAssignments[1], "Gamepad");
			}
			List<string> list2 = new List<string>();
			// Any failure while reading the map is only logged. The hint is still shown, just
			// without a new sprite.
			try
			{
				if (controllerMap != null)
				{
					foreach (ActionElementMap actionElementMap2 in controllerMap.AllMaps)
					{
						list2.Add(actionElementMap2.elementIdentifierName);
					}
					if (controllerMap.GetFirstButtonMapWithAction("InteractJ") != null)
					{
						this.instructionTextImage1.sprite = this.gc.menuGUI.GetButtonSprite(controllerMap.GetFirstButtonMapWithAction("InteractJ").elementIdentifierName);
					}
				}
			}
			catch
			{
				Debug.LogError("Failed to load buttons");
			}
			this.instructionText.gameObject.SetActive(true);
			this.instructionText1.text = this.gc.nameDB.GetName("ScrollFaster", "Interface");
			// x = 0 leaves room for the button icon that is shown on the next line.
			this.instructionText1.rectTransform.localPosition = new Vector3(0f, this.instructionText1.rectTransform.localPosition.y, this.instructionText1.rectTransform.localPosition.z);
			this.instructionTextImage1.gameObject.SetActive(true);
		}
		this.myText.text = "Line\nLine\nLine\nLine\nLine\nLine\nLine\nLine\nLine\nLine\nLine\nLine\nLine\nLine\nLine\n";
	}

	public void RollCredits()
	{
		Debug.LogError("Roll Credits");
		// Storing the coroutine handle also stops Update from calling ShowCreditsList again.
		this.textTr.localPosition = new Vector3(this.textTr.localPosition.x, this.initialTextPos, this.textTr.localPosition.z);
		this.rollCreditsCoroutine = base.StartCoroutine(this.RollCredits2());
	}

	private IEnumerator RollCredits2()
	{
		this.rollingCredits = true;
		while (this.rollingCredits)
		{
			// Example: at textSpeed 80 and a 0.02 s frame, the text rises 1.6 units. While
			// interact is held (speed 400) it rises 8.
			float y = this.textTr.localPosition.y + this.textSpeed * Time.deltaTime;
			this.textTr.localPosition = new Vector3(this.textTr.localPosition.x, y, this.textTr.localPosition.z);
			// Both tests must pass. Until the ending state rises above 0, the text keeps climbing
			// past 200.
			if (this.textTr.localPosition.y > 200f && this.gc.ending.endingState > 0)
			{
				this.rollingCredits = false;
			}
			else
			{
				// The frame is yielded only when the loop goes on, so the finishing frame moves
				// the text and then closes the list at once.
				yield return null;
			}
		}
		this.gc.mainGUI.HideCreditsList();
		this.gc.ending.CreditsFinished();
		yield break;
	}

	/// <summary>
	/// Turns off best-fit sizing on the credits text and swallows any exception.
	/// </summary>
	public void TextResize()
	{
		try
		{
			this.myText.resizeTextForBestFit = false;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Only fetches the agent from the parent MainGUI. The instruction setup in RealStart is not
	/// done here.
	/// </summary>
	public void RealStartB()
	{
		this.agent = base.transform.GetComponentInParent<MainGUI>().agent;
	}

	private void Update()
	{
		// Runs each frame while the canvas is on, no roll has started and loading is done.
		if (this.creditsCanvas.enabled && this.rollCreditsCoroutine == null && this.gc.loadComplete)
		{
			this.gc.mainGUI.ShowCreditsList();
		}
		if (this.rollingCredits)
		{
			if (this.creditsCanvasGroup.alpha < 1f)
			{
				// Alpha grows by 1 per second, so a fade from 0 takes one second. It is then
				// clamped to 1.
				this.creditsCanvasGroup.alpha += Time.deltaTime;
				if (this.creditsCanvasGroup.alpha >= 1f)
				{
					this.creditsCanvasGroup.alpha = 1f;
				}
			}
			// Either interact action on player 0 speeds the scroll up.
			if (this.gc.playerControl.rewiredPlayer[0].GetButton("InteractK") || this.gc.playerControl.rewiredPlayer[0].GetButton("InteractJ"))
			{
				this.textSpeed = 400f;
			}
			else
			{
				this.textSpeed = 80f;
			}
		}
		else if (this.gc.mainGUI.openedCreditsList && this.creditsCanvasGroup.alpha > 0f)
		{
			this.creditsCanvasGroup.alpha -= Time.deltaTime;
			if (this.creditsCanvasGroup.alpha <= 0f)
			{
				this.creditsCanvasGroup.alpha = 0f;
				this.gc.mainGUI.openedCreditsList = false;
			}
		}
	}

	public GameController gc;

	public Image myImage;

	public Text myText;

	public Transform textTr;

	public PlayfieldObject otherObject;

	public RectTransform rectTransform;

	public Agent agent;

	private Image backgroundImage;

	private Image panelEdges;

	public Transform instructionText;

	public Text instructionText1;

	public Image instructionTextImage1;

	public float initialTextPos;

	/// <summary>
	/// Null until RollCredits runs. Update uses it to tell whether a roll has begun.
	/// </summary>
	public Coroutine rollCreditsCoroutine;

	public Canvas creditsCanvas;

	public CanvasGroup creditsCanvasGroup;

	/// <summary>
	/// Set by the coroutine. It decides whether Update fades in or fades out.
	/// </summary>
	public bool rollingCredits;

	/// <summary>
	/// Rewritten by Update every frame while rolling: 80 normally, 400 while interact is held.
	/// </summary>
	public float textSpeed;
}
