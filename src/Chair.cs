/*
 * A seat that tracks the agent sitting on it and releases that agent when the chair is picked up
 * or destroyed. SetSitterAgent records the sitter. ObjectUpdate then blocks interactions, melee
 * hits and pickup while the sitter's sittingDir is nonzero. Releasing the sitter either clears its
 * sitAndListenToJoke flag or sets its default goal to Guard.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Chair : ObjectReal {

	public Agent sitterAgent;
	public bool hasSitterAgent;

	public Chair () {}

	public void SetVars () {
		NetworknoLight = true;
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		bulletsCanPass = true;
		Networkinteractable = false;
		NetworkdamageThreshold = 30;
		pickUppable = true;
		customShadow = true;
		hasUpdate = true;
		breakForAthleteQuest = true;
	}

	public override void RevertAllVars () {
		base.RevertAllVars ();
		sitterAgent = null;
		hasSitterAgent = false;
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
		if (gameObject.name.Contains ("Chair2") == true) {
			// Objects whose name contains Chair2 break from a single hit of 5 instead of the
			// default 30.
			NetworkdamageThreshold = 5;
		}
	}

	public void SetSitterAgent (Agent myAgent) {
		sitterAgent = myAgent;
		hasSitterAgent = true;
	}

	public override void TossObjectPickUp () {
		base.TossObjectPickUp ();
		if (sitterAgent != null) {
			if (sitterAgent.sitAndListenToJoke == true) {
				sitterAgent.sitAndListenToJoke = false;
			} else {
				sitterAgent.SetDefaultGoal ("Guard");
			}
		}
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount) {
		base.DamagedObject (damagerObject, damageAmount);
		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
		}
	}

	public override void DestroyMe (PlayfieldObject damagerObject) {
		// Releasing the sitter on destruction happens only on the server, while TossObjectPickUp
		// does it wherever it runs.
		if (gc.serverPlayer == true && sitterAgent != null) {
			if (sitterAgent.sitAndListenToJoke == true) {
				sitterAgent.sitAndListenToJoke = false;
			} else {
				sitterAgent.SetDefaultGoal ("Guard");
			}
		}
		base.DestroyMe (damagerObject);
	}

	public override void ObjectUpdate () {
		// SetSitterAgent sets hasSitterAgent, and only RevertAllVars clears it, so it stays true
		// once a sitter is recorded. The sitter's sittingDir then decides whether the chair is
		// locked.
		if (hasSitterAgent == true) {
			if (sitterAgent.objectMultExtra.sittingDir != 0) {
				tempNoInteractions = true;
				tempNoMeleeHits = true;
				pickUppable = false;
			} else {
				tempNoInteractions = false;
				tempNoMeleeHits = false;
				pickUppable = true;
			}
		} else {
			tempNoInteractions = false;
			tempNoMeleeHits = false;
			pickUppable = true;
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
