/*
 * A vending machine that sells random items, at most three per machine, and can be hacked from a
 * distance to set its hacked flag. Close interaction shows a priced SpawnCapsuleItem button. Far
 * interaction first runs a two-second Hacking operation and then shows the
 * LowerCapsuleMachinePrice button. Changes to hacked and numPurchases are made on the server;
 * clients forward them through objectMult as named actions, which ObjectAction applies. Both
 * fields are synchronized, and their dirty bits drive OnSerialize and OnDeserialize.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Runtime.InteropServices;

public class CapsuleMachine : ObjectReal {

	[SyncVar]
	public bool hacked;
	[SyncVar]
	public int numPurchases;
	public int normalPrice;

	public CapsuleMachine () {}

	public void SetVars () {
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		shiftAmountEW = 0.2f;
		shiftAmountN = 0.36f;
		NetworkdamageThreshold = 15;
		Networkhackable = true;
		pickUppable = true;
		customShadow = true;
		electronic = true;
	}

	public override void RevertAllVars () {
		base.RevertAllVars ();
		Networkhacked = false;
		NetworknumPurchases = 0;
		normalPrice = 0;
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
		if (isBroken () == false) {
			// numPurchases goes up once per sale in SpawnCapsuleItem. After the third sale it
			// reaches 3, and every later close interaction gets the broken dialogue instead of
			// buttons.
			if (numPurchases >= 3) {
				interactingAgent.SayDialogue ("ObjectBroken");
				StopInteraction ();
			} else {
				ShowObjectButtons ();
			}
		}
	}

	public override void InteractFar (Agent agent) {
		base.InteractFar (agent);
		if (isBroken () == false) {
			StartCoroutine (Operating (interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
		}
	}

	public override void MakeNonFunctional (PlayfieldObject damagerObject) {
		base.MakeNonFunctional (damagerObject);
		if (functional == true) {
			Networkfunctional = false;
			DestroyLightReal ();
		}
	}

	public override void FinishedOperating () {
		// Only a far interaction, reached through the Operating coroutine that InteractFar starts,
		// reopens the buttons here.
		if (interactingAgent.interactionHelper.interactingFar) {
			ShowObjectButtons ();
		}
	}

	public override void DetermineButtons () {
		base.DetermineButtons ();
		if (interactingAgent.interactionHelper.interactingFar) {
			buttons.Add ("LowerCapsuleMachinePrice");
		} else {
			buttons.Add ("SpawnCapsuleItem");
			// A price is added only for the close button; the far button gets none.
			buttonPrices.Add (determineMoneyCost ("CapsuleMachine"));
		}
	}

	public override void PressedButton (string buttonText, int buttonPrice) {
		base.PressedButton (buttonText, buttonPrice);
		switch (buttonText) {
		case "SpawnCapsuleItem":
			SpawnCapsuleItem ();
			break;
		case "LowerCapsuleMachinePrice":
			LowerCapsuleMachinePrice ();
			StopInteraction ();
			break;
		default:
			StopInteraction ();
			break;
		}
	}

	public override void ObjectAction (string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject) {
		base.ObjectAction (myAction, extraString, extraFloat, causerAgent, extraObject);
		if (noMoreObjectActions == false) {
			switch (myAction) {
			case "LowerCapsuleMachinePrice":
				LowerCapsuleMachinePrice ();
				break;
			case "IncreaseNumPurchases":
				IncreaseNumPurchases ();
				break;
			}
		}
		// The flag is cleared after every call, so it suppresses the handling of at most one
		// action.
		noMoreObjectActions = false;
	}

	public void LowerCapsuleMachinePrice () {
		if (gc.serverPlayer == true) {
			// Clearing hackable on the server after the first hack keeps the machine from being
			// hacked again.
			Networkhacked = true;
			Networkhackable = false;
		} else {
			interactingAgent.objectMult.ObjectAction (objectNetID, "LowerCapsuleMachinePrice");
		}
	}

	public void IncreaseNumPurchases () {
		if (gc.serverPlayer == true) {
			NetworknumPurchases = numPurchases + 1;
		} else {
			interactingAgent.objectMult.ObjectAction (objectNetID, "IncreaseNumPurchases");
		}
	}

	public override void DamagedObject (PlayfieldObject damagerObject, float damageAmount) {
		base.DamagedObject (damagerObject, damageAmount);
		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
		}
	}

	public void SpawnCapsuleItem () {
		// Space is checked before money, so a player with a full inventory is not charged.
		if (interactingAgent.inventory.hasEmptySlot () == false) {
			interactingAgent.inventory.PlayerFullResponse (interactingAgent);
			StopInteraction ();
		} else if (moneySuccess (determineMoneyCost ("CapsuleMachine")) == false) {
			StopInteraction ();
		} else {
			InvItem newItem = new InvItem ();
			int tryTooMuch = 0;
			bool rerolling = false;
			// Draws up to 300 names. It redraws when the name is empty or null, including a name
			// blanked because the item was removed from the game, or when the agent already owns
			// the item. After 300 tries the last name is used as it is.
			while (tryTooMuch < 300 && (newItem.invItemName == string.Empty || newItem.invItemName == null || rerolling == true)) {
				rerolling = false;
				newItem.invItemName = gc.randomSelection.RandomSelect ("DefaultChallenge", "Items");
				if (gc.quests.ItemRemovedFromGame (newItem.invItemName) == true) {
					newItem.invItemName = string.Empty;
				}
				// SwapWeaponTypes runs before the ownership check, so the duplicate test applies
				// to the swapped name.
				newItem.invItemName = interactingAgent.agentInvDatabase.SwapWeaponTypes (newItem.invItemName);
				if (interactingAgent.inventory.HasItem (newItem.invItemName) == true) {
					rerolling = true;
				}
				tryTooMuch++;
			}
			newItem.ItemSetup (true);
			// The stack size is taken from rewardCount after ItemSetup has run.
			newItem.invItemCount = newItem.rewardCount;
			newItem.ShowPickingUpText (interactingAgent);
			interactingAgent.inventory.AddItem (newItem);
			IncreaseNumPurchases ();
			PlayAnim ("MachineOperate", interactingAgent);
			StopInteraction ();
		}
	}

	// UNet

	private void UNetVersion () {
	}

	public bool Networkhacked {
		get {
			return hacked;
		}
		[param: In]
		set {
			SetSyncVar(value, ref hacked, 0x100000u);
		}
	}

	public int NetworknumPurchases {
		get {
			return numPurchases;
		}
		[param: In]
		set {
			SetSyncVar(value, ref numPurchases, 0x200000u);
		}
	}

	public override bool OnSerialize (NetworkWriter writer, bool forceAll) {
		bool wroteSyncVar = false;
		bool baseWroteSyncVar = base.OnSerialize (writer, forceAll);
		// A full write sends hacked and then numPurchases with no mask. OnDeserialize reads them
		// in the same order, so the two must stay in step.
		if (forceAll) {
			writer.Write (hacked);
			writer.WritePackedUInt32 ((uint)numPurchases);
			return true;
		}
		wroteSyncVar = false;
		// A delta write sends the mask once, then each dirty field in bit order. For example, with
		// only 0x200000 set, the stream is the mask followed by numPurchases.
		if ((base.syncVarDirtyBits & 0x100000u) != 0u) {
			if (!wroteSyncVar) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				wroteSyncVar = true;
			}
			writer.Write (hacked);
		}
		if ((base.syncVarDirtyBits & 0x200000u) != 0u) {
			if (!wroteSyncVar) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				wroteSyncVar = true;
			}
			writer.WritePackedUInt32 ((uint)numPurchases);
		}
		if (!wroteSyncVar) {
			writer.WritePackedUInt32 (base.syncVarDirtyBits);
		}
		return wroteSyncVar || baseWroteSyncVar;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState) {
		base.OnDeserialize (reader, initialState);
		if (initialState) {
			hacked = reader.ReadBoolean ();
			numPurchases = (int)reader.ReadPackedUInt32 ();
			return;
		}
		int dirty = (int)reader.ReadPackedUInt32 ();
		if ((dirty & 0x100000) != 0) {
			hacked = reader.ReadBoolean ();
		}
		if ((dirty & 0x200000) != 0) {
			numPurchases = (int)reader.ReadPackedUInt32 ();
		}
	}
}
