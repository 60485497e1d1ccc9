/*
 * Start and Update are empty; only a private Text field exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugText : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private Text myText;
}
