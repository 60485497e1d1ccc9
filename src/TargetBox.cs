/*
 * Per-player targeting reticle that picks which object the player's agent is aimed at. While the
 * TargetImage alphaVal is above 50, trigger callbacks fill overObjects with mouseable objects,
 * items and other agents under the box. Update then calls TriggerSprite, which keeps the agent's
 * existing target or else picks the nearest collected object. It highlights that object's sprite,
 * stores it in the agent's Target and empties the list. Leaving a collider, or fading to alphaVal
 * 50 or below, un-highlights and drops the current target.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;

public class TargetBox : MonoBehaviour {

	public Transform tr;
	/// <summary>
	/// Candidates gathered since the last TriggerSprite. The same object may appear twice from
	/// Enter and Stay, which does not change the nearest pick.
	/// </summary>
	public List<PlayfieldObject> overObjects = new List<PlayfieldObject>();
	public TargetImage targetImage;
	/// <summary>
	/// Sprite currently highlighted for this player; null when nothing is targeted.
	/// </summary>
	public ObjectSprite curObjectSprite;

	void Start () {
		tr = transform;
		targetImage = GetComponent<TargetImage>();
	}

	/// <summary>
	/// Un-highlights the current sprite for this player, using MouseExitAgent for agents and
	/// MouseOrTargetExit otherwise. It leaves curObjectSprite for the caller to reassign or null.
	/// </summary>
	public void SwitchSprite () {
		if (curObjectSprite != null) {
			if (curObjectSprite.CompareTag("ObjectRealSprite")) {
				// targetOver holds one flag per player, indexed by isPlayer - 1, so isPlayer is
				// 1-based here.
				curObjectSprite.targetOver[targetImage.agent.isPlayer - 1] = false;
				curObjectSprite.MouseOrTargetExit (targetImage.agent);
			} else if (curObjectSprite.CompareTag("ItemImage")) {
				curObjectSprite.targetOver[targetImage.agent.isPlayer - 1] = false;
				curObjectSprite.MouseOrTargetExit(targetImage.agent);
			} else if (curObjectSprite.CompareTag("AgentSprite")) {
				curObjectSprite.targetOver[targetImage.agent.isPlayer - 1] = false;
				curObjectSprite.MouseExitAgent (targetImage.agent);
			}
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		CollectSprites(other, false);
	}

	void OnTriggerStay2D(Collider2D other) {
		CollectSprites(other, true);
	}

	public void CollectSprites (Collider2D other, bool staying) {
		if (other.CompareTag("ObjectRealSprite")) {
			ObjectSprite objectSprite = other.GetComponent<ObjectSprite>();
			ObjectReal objectReal = objectSprite.objectReal;
			if (!objectReal.notRealObject && objectReal.mouseable && targetImage.alphaVal > 50) {
				overObjects.Add (objectReal);
			}
		} else if (other.CompareTag("ItemImage")) {
			ObjectSprite itemSprite = other.GetComponent<ObjectSprite>();
			Item item = itemSprite.item;
			if (item.mouseable && targetImage.alphaVal > 50) {
				overObjects.Add (item);
			}
		} else if (other.CompareTag("AgentSprite")) {
			ObjectSprite agentSprite = other.GetComponent<ObjectSprite>();
			// The player's own agent sprite is skipped so the agent can't target itself.
			if (targetImage.agent != null && agentSprite != targetImage.agent.objectSprite && targetImage.alphaVal > 50) {
				overObjects.Add(agentSprite.agent);
			}
		}
	}

	public void TriggerSprite () {
		// Runs when there is a candidate or an existing target. A freshly revived agent has its
		// target cleared instead.
		if (overObjects.Count > 0 || targetImage.agent.target.playfieldObject != null) {
			if (!targetImage.agent.statusEffects.justRevived) {

				float closestDistance = 100000;
				PlayfieldObject closestObject = null;

				// An existing target takes precedence, so the reticle stays on it even when a
				// nearer object overlaps, until an exit or fade clears it.
				if (targetImage.agent.target.playfieldObject != null) {
					closestObject = targetImage.agent.target.playfieldObject;
				} else {
					for (int i = 0; i < overObjects.Count; i++) {
						float distance = Vector2.Distance(tr.position, overObjects[i].tr.position);
						if (distance < closestDistance) {
							closestDistance = distance;
							closestObject = overObjects[i];
						}
					}
				}
				
				if (closestObject.playfieldObjectType == "ObjectReal") {
					ObjectSprite objectSprite = closestObject.objectSprite as ObjectSprite;
					// Switching to another sprite first un-highlights the old one, so only one
					// sprite per player is flagged.
					if (objectSprite != curObjectSprite) {
						SwitchSprite ();
					}
					curObjectSprite = objectSprite;
					targetImage.agent.target.playfieldObject = closestObject;
					objectSprite.targetOver[targetImage.agent.isPlayer - 1] = true;
					objectSprite.MouseOrTargetOver (targetImage.agent);
				} else if (closestObject.playfieldObjectType == "Item") {
					ObjectSprite objectSprite = closestObject.objectSprite;
					if (objectSprite != curObjectSprite) {
						SwitchSprite ();
					}
					curObjectSprite = objectSprite;
					targetImage.agent.target.playfieldObject = closestObject;
					objectSprite.targetOver[targetImage.agent.isPlayer - 1] = true;
					objectSprite.MouseOrTargetOver (targetImage.agent);
				} else if (closestObject.playfieldObjectType == "Agent") {
					Agent agent = (Agent)closestObject;
					// Agents flagged objectAgent are never targeted.
					if (!agent.objectAgent) {
						ObjectSprite objectSprite = closestObject.objectSprite;
						if (objectSprite != curObjectSprite) {
							SwitchSprite ();
						}
						curObjectSprite = objectSprite;
						targetImage.agent.target.playfieldObject = closestObject;
						objectSprite.targetOver[targetImage.agent.isPlayer - 1] = true;
						objectSprite.MouseOverAgent (targetImage.agent);
					}
				}
			} else {
				targetImage.agent.target.playfieldObject = null;
			}
		}
		// Cleared on every call, so the next trigger callbacks build a fresh list.
		overObjects.Clear();
	}

	void OnTriggerExit2D (Collider2D other) {
		if (other.CompareTag("ObjectRealSprite")) {
			ObjectSprite objectSprite = other.GetComponent<ObjectSprite>();
			// Only the currently highlighted sprite matters; leaving any other collider changes
			// nothing.
			if (objectSprite == curObjectSprite) {
				objectSprite.targetOver[targetImage.agent.isPlayer - 1] = false;
				objectSprite.MouseOrTargetExit (targetImage.agent);
				if (curObjectSprite == objectSprite) {
					curObjectSprite = null;
					targetImage.agent.target.playfieldObject = null;
				}
			}
		} else if (other.CompareTag("ItemImage")) {
			ObjectSprite objectSprite = other.GetComponent<ObjectSprite>();
			if (objectSprite == curObjectSprite) {
				objectSprite.targetOver[targetImage.agent.isPlayer - 1] = false;
				objectSprite.MouseOrTargetExit(targetImage.agent);
				if (curObjectSprite == objectSprite) {
					curObjectSprite = null;
					targetImage.agent.target.playfieldObject = null;
				}
			}
		} else if (other.CompareTag("AgentSprite")) {
			ObjectSprite objectSprite = other.GetComponent<ObjectSprite>();
			if (objectSprite == curObjectSprite) {
				objectSprite.targetOver[targetImage.agent.isPlayer - 1] = false;
				objectSprite.MouseExitAgent(targetImage.agent);
				if (curObjectSprite == objectSprite) {
					curObjectSprite = null;
					targetImage.agent.target.playfieldObject = null;
				}
			}
		}
	}

	void Update () {
		if (targetImage.agent != null) {
			TriggerSprite();
		}
		// When the reticle fades to alphaVal 50 or below, the target is dropped. The same
		// threshold stops CollectSprites from adding candidates.
		if (targetImage.alphaVal <= 50 && curObjectSprite != null) {
			SwitchSprite();
			curObjectSprite = null;
			targetImage.agent.target.playfieldObject = null;
		}
	}
}
