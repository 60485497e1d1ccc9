using UnityEngine;
using UnityEngine.UI;

public class AnimatedLogo : MonoBehaviour
{
	private GameController gc;
	public Sprite logoChinese;

	// Use this for initialization
	void Start ()
	{
		gc = GameController.gameController;
	}

	/// <summary>
	/// Invoked when the intro logo animation ends; lets the tutorial continue past the logo.
	/// </summary>
	public void FinishedAnimating ()
	{
		gc.tutorial.LogoFinished ();
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
