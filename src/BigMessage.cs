using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared message panel, filled by MainGUI.ShowBigMessage: a text, an optional image, and the object that opened it (stopped again when the panel closes).
/// </summary>
public class BigMessage : MonoBehaviour
{
	private GameController gc;
	public Agent agent;
	public Text myText;
	public Image myImage;
	public PlayfieldObject otherObject;
	private Canvas canvas;
	private GraphicRaycaster graphicRaycaster;

	private void Awake()
	{
		gc = GameController.gameController;
		myText = transform.Find("Text").GetComponent<Text>();
		myImage = transform.Find("Image").GetComponent<Image>();
		canvas = GetComponent<Canvas>();
		graphicRaycaster = GetComponent<GraphicRaycaster>();
	}

	/// <summary>
	/// The panel has to be active while MainGUI looks it up by name, so it is hidden here, once the
	/// GUIs have been set up.
	/// </summary>
	public void RealStart()
	{
		RealStartB();
		otherObject = null;
		myText.text = string.Empty;
		canvas.enabled = false;
		if (graphicRaycaster != null)
		{
			graphicRaycaster.enabled = false;
		}
	}

	public void RealStartB()
	{
		MainGUI mainGUI = GetComponentInParent<MainGUI>();
		agent = mainGUI != null ? mainGUI.agent : gc.playerAgent;
	}
}
