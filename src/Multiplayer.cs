using UnityEngine;

/// <summary>
/// The scene piece GameController.multiplayer points at; the game only tests whether it is there.
/// </summary>
public class Multiplayer : MonoBehaviour {
}
