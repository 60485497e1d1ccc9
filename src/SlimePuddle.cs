/*
 * A floor puddle that poisons agents who touch it and marks its area in the pathfinding graph.
 * Awake finds the PathingHelper and ObjectColliderChild children and uses the child's box as the
 * object collider. SetVars starts a coroutine that waits for early loading and then tags the
 * helper's graph area. The synced state value is sent with the same dirty-bit scheme as other
 * synced fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Pathfinding;
using UnityEngine.Networking;

public class SlimePuddle : ObjectReal {
	[SyncVar]
	public int state;
	public Fire myFire;
	public Coroutine fireCycleCoroutine;

	public SlimePuddle ()
	{
	}

	public void SetVars () {
		// Defaults
		OnFloor = true;
		Networkinteractable = false;
		bulletsCanPass = true;
		meleeCanPass = true;
		NetworkdamageAccumulates = false;
		noInterest = true;
		NetworknoLight = true;
		NetworkfireProof = true;
		NetworkdamageAccumulates = false;
		noShadow = true;
		onShadowLayer = true;
		usingObjectColliderChild = true;
		// The coroutine always yields at least once before it uses pathingHelper, so it runs after
		// Awake has assigned that field below.
		StartCoroutine (WaitForLoadCompleteEarly ());

		SetSDangerousToWalk (true);
	}

	public override void RevertAllVars () {
		base.RevertAllVars ();
		Networkstate = 0;
		myFire = null;
		// Stops the pending graph-tag coroutine. RecycleAwake's SetVars then starts a new one.
		StopAllCoroutines ();
	}

	protected override void Awake () {
		base.Awake ();
		SetVars ();
		pathingHelper = tr.Find ("PathingHelper").GetComponent<PlayfieldObject> ();
		objectCollider = tr.Find ("ObjectColliderChild").GetComponent<BoxCollider2D> ();
		// These originals are captured before Start resizes the box to 0.8 by 0.8.
		originalBoxColliderSize = objectCollider.size;
		originalBoxColliderOffset = objectCollider.offset;
		originalBoxColliderActive = objectCollider.enabled;
	}

	public override void RecycleAwake () {
		base.RecycleAwake ();
		SetVars ();
		objectCollider.enabled = true;
	}

	protected override void Start () {
		base.Start (); // Object Real Base
		objectCollider.offset = new Vector2 (0f, 0f);
		objectCollider.size = new Vector2 (0.8f, 0.8f);
	}

	IEnumerator WaitForLoadCompleteEarly () {
		if (gc.loadCompleteEarly) {
			yield return null;
		}
		while (!gc.loadCompleteEarly) {
			yield return null;
		}
		// Apply updates the graph area under the helper with the tag set here.
		pathingHelper.GetComponent<GraphUpdateScene> ().setTag = 11;
		pathingHelper.GetComponent<GraphUpdateScene> ().Apply ();
	}

	public override void ObjectCollide (PlayfieldObject collidingObject, bool isTrigger) {
		base.ObjectCollide (collidingObject, isTrigger);
		if (collidingObject.playfieldObjectType == "Agent") {
			Agent col = (Agent)collidingObject;
			// Only a live agent that is not a ghost, an object agent or a hologram, and has an
			// active brain, is affected. Skipping agents that are already Poisoned keeps the sound
			// and effect from repeating on every contact.
			if (!col.dead && !col.ghost
				&& !col.objectAgent && !col.hologram
				&& col.brain.active && !col.statusEffects.hasStatusEffect ("Poisoned")) {
				gc.audioHandler.Play (col, "Poisoned");
				col.statusEffects.AddStatusEffect ("Poisoned");
			}
		}
	}

	void UNetVersion () {}

	public int Networkstate {
		get {
			return state;
		}
		[param: In]
		set {
			SetSyncVar(value, ref state, 1048576u);
		}
	}

	public override bool OnSerialize (NetworkWriter writer, bool forceAll) {
		bool flag = base.OnSerialize (writer, forceAll);
		if (forceAll) {
			writer.WritePackedUInt32 ((uint)state);
			return true;
		}
		bool flag2 = false;
		if ((base.syncVarDirtyBits & 1048576u) != 0u) {
			if (!flag2) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.WritePackedUInt32 ((uint)state);
		}
		if (!flag2) {
			writer.WritePackedUInt32 (base.syncVarDirtyBits);
		}
		return flag2 || flag;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState) {
		base.OnDeserialize (reader, initialState);
		if (initialState) {
			state = (int)reader.ReadPackedUInt32 ();
			return;
		}
		int num = (int)reader.ReadPackedUInt32 ();
		if ((num & 1048576) != 0) {
			state = (int)reader.ReadPackedUInt32 ();
		}
	}
}
