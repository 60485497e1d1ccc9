using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The trigger around an item on the floor. objectList holds the agents and items inside it; an
/// armed trap or mine is touched by whatever steps into it.
/// </summary>
public class ItemHitbox : MonoBehaviour {
	GameController gc;
	public Item item;
	public List<GameObject> objectList = new List<GameObject>();
	ItemHitboxStay itemHitboxStay;

	void Awake () {
		gc = GameController.gameController;
		if (item == null && transform.parent != null) {
			item = transform.parent.GetComponent<Item>();
		}
		itemHitboxStay = GetComponent<ItemHitboxStay>();
	}

	void OnTriggerEnter2D (Collider2D other) {
		// Trigger messages also reach disabled scripts; a disabled hitbox touches nothing.
		if (!enabled || item == null) {
			return;
		}
		PlayfieldObject toucher = GetToucher(gc, item, other);
		if (toucher == null) {
			return;
		}
		if (!objectList.Contains(other.gameObject)) {
			objectList.Add(other.gameObject);
		}
		if (item.dangerous && CanTouch(gc, toucher)) {
			// Marked as touched, so staying inside does not touch it again.
			if (itemHitboxStay != null && !itemHitboxStay.objectList.Contains(other.gameObject)) {
				itemHitboxStay.objectList.Add(other.gameObject);
			}
			item.TouchMe(toucher);
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		objectList.Remove(other.gameObject);
	}

	/// <summary>
	/// The agent (by its body collider) or other item a collider belongs to, or null.
	/// </summary>
	public static PlayfieldObject GetToucher (GameController gc, Item myItem, Collider2D other) {
		if (other.CompareTag("Agent")) {
			return other.GetComponent<Agent>();
		}
		// Item-on-item touches are the host's to resolve.
		if (gc.serverPlayer && (other.CompareTag("Item") || other.CompareTag("Wreckage"))) {
			Item otherItem = other.GetComponent<Item>();
			if (otherItem != null && otherItem != myItem) {
				return otherItem;
			}
		}
		return null;
	}

	/// <summary>
	/// The same rules as a moving item hitting an agent: the host resolves its own agents and
	/// the NPCs, a client only its own player; jumping, dead agents and agents immune to floor
	/// hazards are not touched.
	/// </summary>
	public static bool CanTouch (GameController gc, PlayfieldObject toucher) {
		Agent agent = toucher as Agent;
		if (agent == null) {
			return true;
		}
		if (gc.serverPlayer && agent.isPlayer > 0 && !agent.localPlayer) {
			return false;
		}
		if (!gc.serverPlayer && !agent.localPlayer) {
			return false;
		}
		return !agent.statusEffects.hasTrait("DontTriggerFloorHazards") && !agent.jumped && !agent.dead;
	}
}
