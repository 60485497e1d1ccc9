using UnityEngine;
using UnityEngine.Networking;

public class Mine : ObjectReal {
	[SyncVar]
	public bool setOff;
	private PlayfieldObject savedDamagerObject;

	/// <summary>
	/// Applies the mine's fixed flags; both Awake and RecycleAwake call it, so a reused mine gets
	/// the same setup as a new one.
	/// </summary>
	public void SetVars() {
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
		electronic = true;
		dontDestroyImmediateOnClient = true;
		hasUpdate = true;
		mouseable = false;
	}

	public override void RevertAllVars() {
		base.RevertAllVars ();
		NetworksetOff = false;
		savedDamagerObject = null;
		// Stops any running Countdown, so a reset mine can't go on to destroy itself.
		CancelInvoke ();
	}

	protected override void Awake () {
		base.Awake ();
		SetVars ();
	}

	public override void RecycleAwake() {
		base.RecycleAwake ();
		SetVars ();
	}

	protected override void Start () {
		base.Start ();
		spr.SetSprite("Clear");
	}

	public override void MakeNonFunctional (PlayfieldObject damagerObject) {
		base.MakeNonFunctional (damagerObject);
		if (functional) {
			Networkfunctional = false;
			DestroyLightReal();
		}
	}

	public override void ObjectAction (string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject) {
		base.ObjectAction (myAction, extraString, extraFloat, causerAgent, extraObject);

		// When noMoreObjectActions is set, the action is skipped; it is cleared afterwards so the
		// next call is handled.
		if (!noMoreObjectActions) {
			switch (myAction) {
			case "SetOff":
				SetOff ();
				break;
			}
		}

		noMoreObjectActions = false;
	}

	public override void DamagedObject (PlayfieldObject damagerObject, float damageAmount) {
		base.DamagedObject (damagerObject, damageAmount);

		// Only hits of at least damageThreshold destroy the mine at once.
		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
		}
	}

	public override void DestroyMe (PlayfieldObject damagerObject) {
		// Kept so DestroyMe3 can credit the explosion to whatever destroyed the mine.
		savedDamagerObject = damagerObject;
		gc.audioHandler.Stop (this, "ArmedMine");
		base.DestroyMe (damagerObject);
	}

	public override void DestroyMe3 () {
		// Only the server spawns the explosion.
		if (gc.serverPlayer) {
			gc.spawnerMain.SpawnExplosion (savedDamagerObject, tr.position, "Normal", false, -1, false, FindMustSpawnExplosionOnClients(savedDamagerObject));
		}
	}

	public void SetOff () {
		if (gc.serverPlayer) {
			gc.audioHandler.Play (this, "ArmedMine");
			NetworksetOff = true;
			timer = 3;
			timeCountdownClock = (int)timer;
			InvokeRepeating ("Countdown", .01f, .5f);
		} else {
			NetworksetOff = true;
			gc.playerAgent.objectMult.ObjectAction (objectNetID, "SetOff");
		}
	}

	public override void ObjectCollide (PlayfieldObject collidingObject, bool isTrigger) {
		base.ObjectCollide (collidingObject, isTrigger);

		// Guards against restarting the countdown on later collisions.
		if (!setOff) {
			SetOff ();
		}
	}

	public void Countdown () {
		// From 3, calls at 0.01, 0.51 and 1.01 seconds show "3", "2", "1", and the call at 1.51
		// seconds takes the value from 0 to -1 and destroys the mine.
		string clockString = timeCountdownClock + string.Empty;
		if (timeCountdownClock > 0) {
			gc.spawnerMain.SpawnStatusText (this, "Countdown", clockString);
		}
		timeCountdownClock--;
		// Also stops the countdown if the mine was already destroyed.
		if (timeCountdownClock == -1 || destroyed) {
			CancelInvoke ();
			DestroyMe (savedDamagerObject);
		}
	}

	public override void ObjectUpdate () {
		if (timer > 0) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
			}
		}
	}

	public bool NetworksetOff {
		get {
			return setOff;
		}
		[param: System.Runtime.InteropServices.In]
		set {
			SetSyncVar(value, ref setOff, 1048576u);
		}
	}
}
