/*
 * Selects this object's Button at start and logs its highlighted sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestScript : MonoBehaviour {
	void Start () {
		GetComponent<Button>().Select();
		print(GetComponent<Button>().spriteState.highlightedSprite);
	}

	void Update () {
	}
}
