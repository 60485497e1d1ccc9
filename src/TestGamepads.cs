/*
 * Test binding through cInput that binds SelectLeft to the right Xbox trigger at start and binds
 * it again after five seconds. It prints HERE whenever the button is pressed.
 */
using UnityEngine;
using System.Collections;
using Rewired;

public class TestGamepads : MonoBehaviour {
	void Start () {
        cInput.Clear();
        cInput.SetKey("SelectLeft", Keys.Xbox1TriggerRight);
        StartCoroutine(testy());
    }

    IEnumerator testy () {
        yield return new WaitForSeconds(5f);
        cInput.Clear();
        cInput.SetKey("SelectLeft", Keys.Xbox1TriggerRight);
    }

	void Update () {
	    if (cInput.GetButtonDown("SelectLeft")) {
            print("HERE");
        }
	}
}
