/*
 * Shows a readable sign with a message that depends on the level, and keeps which message it shows
 * in sync between server and clients. SetVars lets the sign spawn only for certain level and theme
 * pairs, and QuickGame uses a shorter level count. On the server, Start sets signLocation from the
 * chunk the sign starts in. Interact combines that value with the current level to build text from
 * nameDB entries, and OnSerialize and OnDeserialize send and receive that value.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.Networking;

public class Sign : ObjectReal {
	[SyncVar]
	public int signLocation;

	public Sign ()
	{
	}

	public void SetVars () {
		// Synced Vars
		NetworkdamageThreshold = 15;

		// By default the sign does not spawn, and the pairs below are the only exceptions. In
		// QuickGame, levels 5, 9 and 11 take the place of 7, 13 and 16. Interact uses the same
		// numbers to pick the text, so both places must change together.
		dontSpawn = true;
		if (gc.challenges.Contains ("QuickGame")) {
			if ((gc.sessionDataBig.curLevelEndless == 1 && gc.levelTheme == 0) 
				|| (gc.sessionDataBig.curLevelEndless == 2 && gc.levelTheme == 0) 
				|| (gc.sessionDataBig.curLevelEndless == 5 && gc.levelTheme == 2) 
				|| (gc.sessionDataBig.curLevelEndless == 9 && gc.levelTheme == 4) 
				|| (gc.sessionDataBig.curLevelEndless == 11 && gc.levelTheme == 5)) {
				dontSpawn = false;
			}
		} else {
			if ((gc.sessionDataBig.curLevelEndless == 1 && gc.levelTheme == 0) 
				|| (gc.sessionDataBig.curLevelEndless == 2 && gc.levelTheme == 0) 
				|| (gc.sessionDataBig.curLevelEndless == 7 && gc.levelTheme == 2) 
				|| (gc.sessionDataBig.curLevelEndless == 13 && gc.levelTheme == 4) 
				|| (gc.sessionDataBig.curLevelEndless == 16 && gc.levelTheme == 5)) {
				dontSpawn = false;
			}
		}
		pickUppable = true;
		customShadow = true;
	}

	public override void RevertAllVars () {
		base.RevertAllVars ();
		// A recycled sign starts from location 0 until Start assigns it again.
		NetworksignLocation = 0;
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
		if (gc.serverPlayer) {
			// OfficeBuilding is checked first, so it wins over the shape tests. A chunk that
			// matches none of these leaves the value unchanged.
			if (startingChunkRealDescription == "OfficeBuilding") {
				NetworksignLocation = 2;
			} else if (startingChunkReal.shape == 10) {
				NetworksignLocation = 0;
			} else if (startingChunkReal.shape == 11) {
				NetworksignLocation = 1;
			}
			// Shape-11 signs (location 1) are kept only on level 1. On any other level, the
			// removal coroutine is started.
			if (gc.sessionDataBig.curLevelEndless != 1) {
				if (startingChunkReal.shape == 11) {
					StartCoroutine (RemoveAtStartOfLevel ());
				}
			}
		}
	}

	public override void Interact (Agent agent) {
		base.Interact (agent);
		string announcementText = string.Empty;
		bool quickMode = gc.challenges.Contains ("QuickGame");
		// For location 0 the text depends on the level. If no level matches, announcementText
		// stays empty and is still passed to ShowBigImage.
		if (signLocation == 0) {
			if (gc.sessionDataBig.curLevelEndless == 1) {
				// Single player with the minimap set to AlwaysOn gets the second start line.
				// Co-op, four-player, or any other minimap setting gets the third.
				if (!gc.coopMode && !gc.fourPlayerMode && gc.sessionDataBig.minimapSetting == "AlwaysOn") {
					announcementText = gc.nameDB.GetName ("Sign_StartGame", "Dialogue") + "\n\n" + gc.nameDB.GetName ("Sign_StartGame2", "Dialogue"); 
				} else {
					announcementText = gc.nameDB.GetName ("Sign_StartGame", "Dialogue") + "\n\n" + gc.nameDB.GetName ("Sign_StartGame3", "Dialogue");
				}
			} else if (gc.sessionDataBig.curLevelEndless == 2) {
				announcementText = gc.nameDB.GetName ("Sign_CopRules", "Dialogue") + "\n" + gc.nameDB.GetName ("Sign_CopRules2", "Dialogue") + "\n" + gc.nameDB.GetName ("Sign_CopRules3", "Dialogue") + "\n" +
				gc.nameDB.GetName ("Sign_CopRules4", "Dialogue") + "\n" + gc.nameDB.GetName ("Sign_CopRules5", "Dialogue") + "\n" + gc.nameDB.GetName ("Sign_CopRules6", "Dialogue") + "\n" + 
				gc.nameDB.GetName ("Sign_CopRules7", "Dialogue") + "\n" + gc.nameDB.GetName ("Sign_CopRules9", "Dialogue");
			} else if ((!quickMode && gc.sessionDataBig.curLevelEndless == 7) || (quickMode && gc.sessionDataBig.curLevelEndless == 5)) {
				announcementText = gc.nameDB.GetName ("Sign_Park", "Dialogue") + "\n\n" + gc.nameDB.GetName ("Sign_Park2", "Dialogue") + "\n\n" + gc.nameDB.GetName ("Sign_Park3", "Dialogue");
			} else if ((!quickMode && gc.sessionDataBig.curLevelEndless == 13) || (quickMode && gc.sessionDataBig.curLevelEndless == 9)) {
				announcementText = gc.nameDB.GetName ("Sign_Uptown", "Dialogue") + "\n\n" + gc.nameDB.GetName ("Sign_Uptown2", "Dialogue") + "\n\n" + gc.nameDB.GetName ("Sign_Uptown3", "Dialogue") + "\n\n" + gc.nameDB.GetName ("Sign_Uptown4", "Dialogue");
			} else if ((!quickMode && gc.sessionDataBig.curLevelEndless == 16) || (quickMode && gc.sessionDataBig.curLevelEndless == 11)) {
				announcementText = gc.nameDB.GetName ("Sign_MayorFloor", "Dialogue") + "\n\n" + gc.nameDB.GetName ("Sign_MayorFloor2", "Dialogue") + "\n\n" +  gc.nameDB.GetName ("Sign_MayorFloor3", "Dialogue") + "\n\n" + gc.nameDB.GetName ("Sign_MayorFloor4", "Dialogue");
			}
		} else if (signLocation == 1) {
			announcementText = gc.nameDB.GetName ("Sign_FirstElevator", "Dialogue");
		} else if (signLocation == 2) {
			announcementText = gc.nameDB.GetName ("Sign_InvestMoney", "Dialogue") + "\n\n" + gc.nameDB.GetName ("Sign_InvestMoney2", "Dialogue") + "\n\n" + gc.nameDB.GetName ("Sign_InvestMoney3", "Dialogue");
		}
		ShowBigImage (announcementText);
	}

	public override void DamagedObject (PlayfieldObject damagerObject, float damageAmount) {
		base.DamagedObject (damagerObject, damageAmount);
		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
		}
	}

	void UNetVersion () {}

	public int NetworksignLocation {
		get {
			return signLocation;
		}
		[param: In]
		set {
			// SetSyncVar stores the value and raises this dirty bit. OnSerialize and OnDeserialize
			// test for it with the same mask.
			SetSyncVar(value, ref signLocation, 1048576u);
		}
	}

	public override bool OnSerialize (NetworkWriter writer, bool forceAll) {
		bool flag = base.OnSerialize (writer, forceAll);
		// With forceAll, the value is written without a mask, which matches the initialState path
		// in OnDeserialize.
		if (forceAll) {
			writer.WritePackedUInt32 ((uint)signLocation);
			return true;
		}
		// A delta update always writes the dirty mask, then writes the value only when its bit is
		// set. The method returns true if this class or the base wrote a change.
		bool flag2 = false;
		if ((base.syncVarDirtyBits & 1048576u) != 0u) {
			if (!flag2) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.WritePackedUInt32 ((uint)signLocation);
		}
		if (!flag2) {
			writer.WritePackedUInt32 (base.syncVarDirtyBits);
		}
		return flag2 || flag;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState) {
		base.OnDeserialize (reader, initialState);
		if (initialState) {
			signLocation = (int)reader.ReadPackedUInt32 ();
			return;
		}
		// Reads the mask first, then the value only when its bit is set, in the same order
		// OnSerialize writes them.
		int num = (int)reader.ReadPackedUInt32 ();
		if ((num & 1048576) != 0) {
			signLocation = (int)reader.ReadPackedUInt32 ();
		}
	}
}
