/*
 * A wall-mounted object that opens the Challenges scrolling menu when interacted with, shows on
 * the minimap, and is destroyed by any single hit of at least 15 damage. Its placement and
 * threshold settings are applied in Awake.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ChallengeSetter : ObjectReal {

	public ChallengeSetter () {}

	protected override void Awake () {
		base.Awake ();
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		shiftAmountEW = 0.2f;
		shiftAmountN = 0.36f;
		NetworkdamageThreshold = 15;
	}

	protected override void Start () {
		base.Start ();
		MinimapDisplay ();
	}

	public override void Interact (Agent agent) {
		base.Interact (agent);
		ShowScrollingMenu ("Challenges");
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount) {
		base.DamagedObject (damagerObject, damageAmount);
		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
		}
	}

	// UNet

	private void UNetVersion () {
	}

	public override bool OnSerialize (NetworkWriter writer, bool forceAll) {
		bool wroteSyncVar = false;
		bool baseWroteSyncVar = base.OnSerialize (writer, forceAll);
		return wroteSyncVar || baseWroteSyncVar;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState) {
		base.OnDeserialize (reader, initialState);
	}

}
