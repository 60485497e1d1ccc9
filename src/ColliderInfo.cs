using UnityEngine;

[System.Serializable]
public class ColliderInfo {
	public GameObject go;
	public BoxCollider2D collider;
}
