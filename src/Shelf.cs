/*
 * Sets up a wide shelf that hugs walls and shapes its collision box to fit the shelves next to it.
 * The server runs SetShelfSprite at Start; clients run it once early loading completes. For
 * shelves facing east or west, it checks for shelves 0.64 above and below, sizes the collider to
 * join them, and may mirror the sprite. When a shelf is destroyed, it re-runs SetShelfSprite on
 * those two neighbours.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Shelf : ObjectReal {

	public Shelf ()
	{
	}

	/// <summary>
	/// Runs after base Awake and after base RecycleAwake, so new and recycled shelves start from
	/// the same values.
	/// </summary>
	public void SetVars () {
		colliderSize = "Wide";
		faceAwayFromWalls = true;
		shiftTowardWallsExclusive = true;

		// Synced Vars
		Networkinteractable = false;
		blocksView = true;
		NetworknoLight = true;
		shiftAmountEW = 0.32f;
		shiftAmountN = 0.48f;
		shiftAmountS = 0.12f;
		// DamagedObject destroys the shelf only when a single hit deals at least this much damage.
		NetworkdamageThreshold = 15;
		pickUppable = true;
		customShadow = true;
		alwaysVisibleRogueVision = true;
	}

	public override void RevertAllVars () {
		base.RevertAllVars ();
	}

	protected override void Awake () {
		base.Awake ();
		SetVars ();
	}

	public override void RecycleAwake () {
		base.RecycleAwake ();
		SetVars ();
	}

	protected override void Start () {
		base.Start ();
		// The server builds the sprite at once. Clients first poll each frame in SetShelfDelay
		// until gc.loadCompleteEarly is set.
		if (gc.serverPlayer) {
			SetShelfSprite ();
		} else {
			StartCoroutine (SetShelfDelay ());
		}
	}

	public override void DamagedObject (PlayfieldObject damagerObject, float damageAmount) {
		base.DamagedObject (damagerObject, damageAmount);
		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
		}
	}


	IEnumerator SetShelfDelay () {
		while (!gc.loadCompleteEarly) {
			yield return null;
		}
		SetShelfSprite ();
	}

	public void SetShelfSprite () {
		if (direction == "E" || direction == "W") {
			SetObjectSprite ("ShelfNS");
			// Which collider is used depends on which neighbours exist, but the sprite hitbox
			// stays 0.64 tall in every case. Example: with a shelf only above, the box is 0.4 tall
			// and centred 0.12 up, so it spans -0.08 to 0.32 and meets the shelf above.
			if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y + 0.64f), "ObjectReal", "Shelf")
				&& gc.tileInfo.IsOverlappingObject (new Vector2 (tr.position.x, tr.position.y - 0.64f), "ObjectReal", "Shelf")) {
				((Collider2D)objectCollider).offset = new Vector2 (0f, 0f);
				objectCollider.size = new Vector2 (0.24f, 0.64f);
				objectSprite.objectHitbox.size = new Vector2 (0.24f, 0.64f);
			} else if (gc.tileInfo.IsOverlappingObject (new Vector2 (tr.position.x, tr.position.y + 0.64f), "ObjectReal", "Shelf")) {
				((Collider2D)objectCollider).offset = new Vector2 (0f, 0.12f);
				objectCollider.size = new Vector2 (0.24f, 0.4f);
				objectSprite.objectHitbox.size = new Vector2 (0.24f, 0.64f);
			} else if (gc.tileInfo.IsOverlappingObject (new Vector2 (tr.position.x, tr.position.y - 0.64f), "ObjectReal", "Shelf")) {
				((Collider2D)objectCollider).offset = new Vector2 (0f, -0.13f);
				objectCollider.size = new Vector2 (0.24f, 0.38f);
				objectSprite.objectHitbox.size = new Vector2 (0.24f, 0.64f);
			} else {
				((Collider2D)objectCollider).offset = new Vector2 (0f, 0.04f);
				objectCollider.size = new Vector2 (0.24f, 0.16f);
				objectSprite.objectHitbox.size = new Vector2 (0.24f, 0.64f);
			}
			// This runs after every branch, so whichever case ran is the one stored in the synced
			// starting values.
			NetworkstartingBoxColliderOffset = objectCollider.offset;
			NetworkstartingBoxColliderSize = objectCollider.size;
			NetworkstartingSpriteBoxColliderSize = objectSprite.objectHitbox.size;
			StartCoroutine (ReverseDirection ());
		} else {
			SetObjectSprite ("ShelfEW");
		}
		// The observation point sits 0.16 out from the centre in the facing direction, for example
		// (x, y - 0.16) for S.
		if (direction == "S") {
			observeLocation = new Vector3 (tr.position.x, tr.position.y - 0.16f, tr.position.z);
		} else if (direction == "N") {
			observeLocation = new Vector3 (tr.position.x, tr.position.y + 0.16f, tr.position.z);
		} else if (direction == "E") {
			observeLocation = new Vector3 (tr.position.x + 0.16f, tr.position.y, tr.position.z);
		} else if (direction == "W") {
			observeLocation = new Vector3 (tr.position.x - 0.16f, tr.position.y, tr.position.z);
		}
		observeDistance = 0.8f;
	}

	/// <summary>
	/// If the shelf's own tile has a wall material, this mirrors the sprite and any shadows
	/// horizontally and shifts the shadows to (-0.04, 0.04). The 0.1 s wait puts this after
	/// SetShelfSprite returns.
	/// </summary>
	IEnumerator ReverseDirection () {
		yield return new WaitForSeconds (0.1f);
		int tileX;
		int tileY;
		gc.tileInfo.tilemapWalls.GetTileAtPosition (new Vector2 (transform.position.x, transform.position.y), out tileX, out tileY);
		if (gc.tileInfo.tileArray[tileX, tileY].wallMaterial != wallMaterialType.None) {
			objectSprite.tr.localScale = new Vector3 (-1f, 1f, 1f);
			if (objectShadow != null) {
				objectShadow.transform.localScale = new Vector3 (-1f, 1f, 1f);
				objectShadow.transform.localPosition = new Vector3 (-0.04f, 0.04f, 0f);
			}
			if (objectShadowCustom != null) {
				objectShadowCustom.transform.localScale = new Vector3 (-1f, 1f, 1f);
				objectShadowCustom.transform.localPosition = new Vector3 (-0.04f, 0.04f, 0f);
			}
		}
	}

	/// <summary>
	/// Only the shelves directly above and below are refreshed, which are the two positions
	/// SetShelfSprite checks. Each one then picks its collider again without this shelf.
	/// </summary>
	public override void DestroyMe3 () {
		GameObject overlap;
		overlap = gc.tileInfo.IsOverlappingObject (new Vector2 (tr.position.x, tr.position.y + 0.64f), "ObjectReal", "Shelf");
		if(overlap) {
			overlap.GetComponent<Shelf>().SetShelfSprite();
		}
		overlap = gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y - 0.64f), "ObjectReal", "Shelf");
		if (overlap) {
			overlap.GetComponent<Shelf>().SetShelfSprite();
		}
	}

	void UNetVersion () {}
}
