/*
 * A treasure chest that shows its contents and grants a treasure bonus, either when an agent
 * interacts with it or when it is destroyed.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ChestBasic : ObjectReal {

	public ChestBasic () {}

	public void SetVars () {
		shiftTowardWalls = true;
		chestMoneyTier = 2;
		chestReal = true;
		NetworkdamageThreshold = 30;
		chestType = "Treasure";
		customShadow = true;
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
		MinimapDisplay ();
	}

	public override void Interact (Agent agent) {
		base.Interact (agent);
		ShowChest ();
		// The bonus goes to the agent that opened the chest, after the chest contents are shown.
		TreasureBonus (interactingAgent);
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount) {
		base.DamagedObject (damagerObject, damageAmount);
		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
			// When a hit of 30 or more breaks the chest open, the bonus goes to lastHitByAgent and
			// is granted after DestroyMe has run.
			TreasureBonus (lastHitByAgent);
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
