/*
 * Keeps the Animator off from Awake. StopAnim turns off both the Animator and the Canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class Curtains : MonoBehaviour
{
	private void Awake()
	{
		base.GetComponent<Animator>().enabled = false;
	}

	public void StopAnim()
	{
		base.GetComponent<Animator>().enabled = false;
		base.GetComponent<Canvas>().enabled = false;
	}

	private GameController gc;

	public Image myImage;
}
