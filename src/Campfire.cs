/*
 * A floor object that spawns a fire at its own position on Start and marks its tile as dangerous
 * to walk on. It carries one synchronized integer, state, which RevertAllVars resets to 0 for
 * reuse and which the serialization pair below writes and reads.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class Campfire : ObjectReal {

	[SyncVar]
	public int state;
	public Fire myFire;

	public Campfire () {}

	public void SetVars () {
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
		SetSDangerousToWalk (true);
	}

	public override void RevertAllVars () {
		base.RevertAllVars ();
		Networkstate = 0;
		myFire = null;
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
		// The spawned fire is kept in myFire so this object holds a reference to it; RevertAllVars
		// sets the field back to null.
		myFire = gc.spawnerMain.SpawnFire (this, tr.position, false, true);
		TileData tileBelow = gc.tileInfo.GetTileData (tr.position);
	}

	// UNet

	private void UNetVersion () {
	}

	public int Networkstate {
		get {
			return state;
		}
		[param: In]
		set {
			// Writing through this property rather than the field sets dirty bit 0x100000, so the
			// next OnSerialize sends state; OnSerialize and OnDeserialize test the same bit.
			SetSyncVar(value, ref state, 0x100000u);
		}
	}

	public override bool OnSerialize (NetworkWriter writer, bool forceAll) {
		bool wroteSyncVar = false;
		bool baseWroteSyncVar = base.OnSerialize (writer, forceAll);
		// A full write sends state with no dirty mask, and OnDeserialize reads it the same way
		// when initialState is true. A delta always starts with the mask, even when nothing is
		// dirty.
		if (forceAll) {
			writer.WritePackedUInt32 ((uint)state);
			return true;
		}
		wroteSyncVar = false;
		if ((base.syncVarDirtyBits & 0x100000u) != 0u) {
			if (!wroteSyncVar) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				wroteSyncVar = true;
			}
			writer.WritePackedUInt32 ((uint)state);
		}
		if (!wroteSyncVar) {
			writer.WritePackedUInt32 (base.syncVarDirtyBits);
		}
		return wroteSyncVar || baseWroteSyncVar;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState) {
		base.OnDeserialize (reader, initialState);
		if (initialState) {
			state = (int)reader.ReadPackedUInt32 ();
			return;
		}
		int dirty = (int)reader.ReadPackedUInt32 ();
		if ((dirty & 0x100000) != 0) {
			state = (int)reader.ReadPackedUInt32 ();
		}
	}
}
