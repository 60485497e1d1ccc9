using UnityEngine;
using UnityEngine.UI;

public class NuggetSlot : MonoBehaviour {
	GameController gc;
	public InvItem item;
	public InvInterface invInterface;
	Image itemImage; // The icon image
	Text nuggetText; // The nugget count text - this is what'll change and update
	public int previousNuggetCount;

	void Awake(){
		gc = GameController.gameController;
		itemImage = gameObject.transform.GetChild(0).GetComponent<Image>();
		nuggetText = gameObject.transform.GetChild(1).GetComponent<Text>();

		// Any value that differs from the real count forces the first UpdateNuggetText to write
		// the text.
		previousNuggetCount = 99999; // Set it to just something random so it'll update the text
	}

	// Use this for initialization
	void Start () {
		
	}

	public void RealStart(){
		invInterface = gc.mainGUI.invInterface;
	}

	public void UpdateNuggetText(){
		// Only rewrites the text when the count changes, avoiding a new string every frame.
		if(gc.sessionDataBig.nuggets != previousNuggetCount){
			nuggetText.text = gc.sessionDataBig.nuggets.ToString();
			previousNuggetCount = gc.sessionDataBig.nuggets;
		}
	}

	// Update is called once per frame
	void Update () {
		// Skips updates until game events start, since session data may not be ready before then.
		if(!gc.gameEventsStarted){
			return;
		}

		UpdateNuggetText();
	}
}
