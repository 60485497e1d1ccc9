using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Ties hover state over this panel to one player's mainGUI, so clicks meant for the world can be
/// ignored while the pointer is here.
/// </summary>
public class NonClickableGUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	GameController gc;
	public Agent agent; //cache
	public GameObject go;
	public int nonClickableGUIID;

	void Awake(){
		gc = GameController.gameController;
		go = gameObject;
		// Each instance takes the next count value at creation, so the IDs depend on the order
		// these panels wake.
		nonClickableGUIID = gc.nonClickableGUICount++; //So that non clickable GUI can get the correct agent's mainGUI to check if they're selecting this or not.

		if(gc.coopMode){
			// In coop, ID 0 maps to the second player and ID 1 to the first.
			if(nonClickableGUIID == 0){
				agent = gc.playerAgent2;
			} else if(nonClickableGUIID == 1){
				agent = gc.playerAgent;
			} else if(nonClickableGUIID == 2){
				agent = gc.playerAgent3;
			} else if(nonClickableGUIID == 3){
				agent = gc.playerAgent4;
			}
		}
	}

	// Use this for initialization
	void Start () {
		// Outside coop, or for IDs above 3, fall back to the first player.
		if(agent == null){
			agent = gc.playerAgent;
		}
	}

	public void RealStartB(){
		
	}

	public void OnPointerEnter(PointerEventData data){
		agent.mainGUI.overNonClickableGUI = true;
	}

	public void OnPointerExit(PointerEventData data){
		agent.mainGUI.overNonClickableGUI = false;
	}

	public void HideGUI(){
		go.SetActive(false);
	}

	public void ShowGUI(){
		go.SetActive(true);
	}
}
