/*
 * Serializable record pairing a GameObject with a position and its BoxCollider2D.
 */
using UnityEngine;

[System.Serializable]
public class ColliderInfo {
	public GameObject go;
	public Vector3 pos;
	public BoxCollider2D collider;
}
