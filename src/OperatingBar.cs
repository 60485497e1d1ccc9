using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar shown over a local player while operating something: PlayfieldObject's operating loop
/// scales dTr's x from 1 down to 0 and writes the action's name into myText; MainGUI shows and hides
/// it through the canvas.
/// </summary>
public class OperatingBar : MonoBehaviour
{
	GameController gc;
	public Agent agent;
	public PlayfieldObject playfieldObject;
	public GameObject go;
	public Transform tr;
	/// <summary>
	/// The dynamic (filling) part of the bar.
	/// </summary>
	public Transform dTr;
	public Text myText;

	void Awake()
	{
		gc = GameController.gameController;
		go = gameObject;
		tr = transform;
		// Expects children named "OperatingBarDynamic" and "OperatingBarText", as the health bar
		// expects its own named children.
		dTr = tr.Find("OperatingBarDynamic");
		myText = tr.Find("OperatingBarText").GetComponent<Text>();
	}

	void Start()
	{
		// Hidden until something is operated.
		go.GetComponent<Canvas>().enabled = false;
	}
}
