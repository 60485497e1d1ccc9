/*
 * A bush that hides an agent who interacts with it, and reveals a nearby hidden agent when it is
 * destroyed. Interact applies the hidden status through the agent's status effects and ends the
 * interaction at once. On the server, DestroyMe looks for a hidden agent before the base
 * destruction runs.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Bush : ObjectReal {

	public Bush() {}

	public void SetVars () {
		Networkinteractable = true;
		chestMoneyTier = 1;
		bulletsCanPass = true;
		NetworkdamageThreshold = 5;
		canSpill = false;
		pickUppable = false;
		simpleObject = true;
		mouseable = false;
		noDestroyEffects = true;
		noDamageSound = true;
		specialDestroySound = "BushDestroy";
		noDamageNoise = true;
		chargeSpecialDestroy = true;
		NetworknoLight = true;
		lowInteractionPriority = true;
		noInterest = true;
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

	public override void Interact (Agent agent) {
		base.Interact (agent);
		interactingAgent.statusEffects.BecomeHidden(this);
		StopInteraction ();
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount) {
		base.DamagedObject (damagerObject, damageAmount);
		// A single hit must reach the threshold of 5 set in SetVars; a hit of 4 leaves the bush
		// standing.
		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
		}
	}

	public override void DestroyMe (PlayfieldObject damagerObject) {
		if (gc.serverPlayer == true) {
			// Only the first hidden agent within 0.64 units, in agentList order, is revealed. The
			// loop breaks after it, so an agent at 0.5 units is unhidden and any later match is
			// not.
			for (int i = 0; i < gc.agentList.Count; i++) {
				Agent checkAgent = gc.agentList [i];
				if (checkAgent.objectMultExtra.hidden == true && Vector2.Distance (curPosition, checkAgent.curPosition) < 0.64f) {
					checkAgent.statusEffects.BecomeNotHidden ();
					break;
				}
			}
		}
		base.DestroyMe (damagerObject);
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
