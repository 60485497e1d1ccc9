using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Beside ItemHitbox: touches what is already inside the item's trigger when the item becomes
/// dangerous (a trap armed under someone). objectList holds what has been touched while inside,
/// so each stays touched once until it leaves.
/// </summary>
public class ItemHitboxStay : MonoBehaviour {
	GameController gc;
	public Item item;
	public List<GameObject> objectList = new List<GameObject>();

	void Awake () {
		gc = GameController.gameController;
		if (item == null && transform.parent != null) {
			item = transform.parent.GetComponent<Item>();
		}
	}

	void OnTriggerStay2D (Collider2D other) {
		if (!enabled || item == null || !item.dangerous || objectList.Contains(other.gameObject)) {
			return;
		}
		// Switched off with the item's hitbox, as when the item is being destroyed.
		if (item.itemHitbox != null && !item.itemHitbox.enabled) {
			return;
		}
		PlayfieldObject toucher = ItemHitbox.GetToucher(gc, item, other);
		if (toucher == null || !ItemHitbox.CanTouch(gc, toucher)) {
			return;
		}
		objectList.Add(other.gameObject);
		item.TouchMe(toucher);
	}

	void OnTriggerExit2D (Collider2D other) {
		objectList.Remove(other.gameObject);
	}
}
