using UnityEngine;

public class Multiplayer : MonoBehaviour {
}
