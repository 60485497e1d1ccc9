using UnityEngine;
using System.Collections.Generic;

public class ItemHitboxStay : MonoBehaviour {
	public Item item;
	public List<GameObject> objectList = new List<GameObject>();
}
