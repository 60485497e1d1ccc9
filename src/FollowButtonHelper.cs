/*
 * Plays the menu-move sound through the game controller whenever the pointer enters this UI
 * element; leaving does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FollowButtonHelper : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    public GameController gc;

    private void Awake()
    {
        gc = GameController.gameController;
    }

    public void OnPointerEnter(PointerEventData data)
    {
        gc.audioHandler.Play(gc.playerAgent, "MenuMove");
    }

    public void OnPointerExit(PointerEventData data)
    {

    }
}
