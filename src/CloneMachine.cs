/*
 * A machine that copies items and spawns agents next to itself. Close interaction offers
 * CloneItem, free at the button, and CloneSelf for a price. CloneItem leads through ShowUseOn to
 * UseItemOnObject, which charges by the item's value and counts clones up to itemLimit. Far
 * interaction runs a two-second Hacking operation, then offers CloneRandomPerson, which spawns a
 * random agent type and makes the machine unhackable. Agent spawning and the clone counter change
 * on the server; clients forward named actions that ObjectAction applies, and itemsCloned is
 * synchronized through OnSerialize and OnDeserialize.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class CloneMachine : ObjectReal {

	[SyncVar]
	public int itemsCloned;
	/// <summary>
	/// itemLimit is not synchronized; SetVars sets it to 3 on every Awake and RecycleAwake, while
	/// only RevertAllVars resets itemsCloned.
	/// </summary>
	public int itemLimit;

	public CloneMachine () {}

	public void SetVars () {
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		shiftAmountEW = 0.2f;
		shiftAmountN = 0.36f;
		NetworkdamageThreshold = 15;
		Networkhackable = true;
		pickUppable = true;
		customShadow = true;
		electronic = true;
		itemLimit = 3;
	}

	public override void RevertAllVars () {
		base.RevertAllVars ();
		NetworkitemsCloned = 0;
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
			ShowObjectButtons ();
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
		if (interactingAgent.interactionHelper.interactingFar) {
			ShowObjectButtons ();
		}
	}

	public override void DetermineButtons () {
		base.DetermineButtons ();
		if (interactingAgent.interactionHelper.interactingFar) {
			buttons.Add ("CloneRandomPerson");
		} else {
			buttons.Add ("CloneItem");
			// CloneItem has a button price of 0 because the real charge, based on the chosen
			// item's value, is taken in UseItemOnObject.
			buttonPrices.Add (0);
			buttons.Add ("CloneSelf");
			buttonPrices.Add (determineMoneyCost ("CloneMachineAgent"));
		}
	}

	public override void PressedButton (string buttonText, int buttonPrice) {
		base.PressedButton (buttonText, buttonPrice);
		switch (buttonText) {
		case "CloneItem":
			// The limit is checked here and again in UseItemOnObject, so a full machine refuses
			// before the item picker opens.
			if (itemsCloned >= itemLimit) {
				interactingAgent.SayDialogue ("CloneMachineOut");
				gc.audioHandler.Play (this, "CantDo");
				StopInteraction ();
			} else {
				ShowUseOn ("CloneItem");
			}
			break;
		case "CloneSelf":
			// The follower check comes first, so an agent with no room for another follower is
			// never charged.
			if (interactingAgent.CanHaveMoreFollowers (true) == true) {
				if (moneySuccess (buttonPrice) == true) {
					CloneSelf (interactingAgent);
				}
			}
			StopInteraction ();
			break;
		case "CloneRandomPerson":
			if (interactingAgent.CanHaveMoreFollowers (true) == true) {
				CloneRandomPerson (interactingAgent);
			}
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
			case "CloneSelf":
				CloneSelf (causerAgent);
				break;
			case "CloneRandomPerson":
				CloneRandomPerson (causerAgent);
				break;
			case "IncreaseItemsCloned":
				NetworkitemsCloned = itemsCloned + 1;
				break;
			}
		}
		noMoreObjectActions = false;
	}

	public void CloneSelf (Agent causerAgent) {
		if (gc.serverPlayer == true) {
			ClonePerson ("Self", causerAgent);
		} else {
			interactingAgent.objectMult.ObjectAction (objectNetID, "CloneSelf");
		}
	}

	public void CloneRandomPerson (Agent causerAgent) {
		if (gc.serverPlayer == true) {
			ClonePerson ("Random", causerAgent);
			// Hackable is cleared only on the server and only after a random clone, so a hacked
			// machine cannot be hacked again.
			Networkhackable = false;
		} else {
			interactingAgent.objectMult.ObjectAction (objectNetID, "CloneRandomPerson");
		}
	}

	public void ClonePerson (string personType, Agent causerAgent) {
		Vector3 spawnPosition = Vector3.zero;
		Vector3 spotSouth = new Vector3 (tr.position.x, tr.position.y - 0.64f, tr.position.z);
		Vector3 spotNorth = new Vector3 (tr.position.x, tr.position.y + 0.64f, tr.position.z);
		Vector3 spotEast = new Vector3 (tr.position.x + 0.64f, tr.position.y, tr.position.z);
		Vector3 spotWest = new Vector3 (tr.position.x - 0.64f, tr.position.y, tr.position.z);
		TileData southTD = gc.tileInfo.GetTileData (spotSouth);
		TileData northTD = gc.tileInfo.GetTileData (spotNorth);
		TileData eastTD = gc.tileInfo.GetTileData (spotEast);
		TileData westTD = gc.tileInfo.GetTileData (spotWest);
		// Tiles are tried south, north, east, then west, each 0.64 away, and the first one with no
		// wall material wins. If all four have walls, spawnPosition stays at Vector3.zero.
		if (southTD.wallMaterial == wallMaterialType.None) {
			spawnPosition = spotSouth;
		} else if (northTD.wallMaterial == wallMaterialType.None) {
			spawnPosition = spotNorth;
		} else if (eastTD.wallMaterial == wallMaterialType.None) {
			spawnPosition = spotEast;
		} else if (westTD.wallMaterial == wallMaterialType.None) {
			spawnPosition = spotWest;
		}
		// For Self, the clone copies the causer's own agentName.
		string agentType = causerAgent.agentName;
		if (personType == "Random") {
			List<string> agentList = new List<string> ();
			agentList.Add ("Soldier");
			agentList.Add ("Shopkeeper");
			agentList.Add ("Gangbanger");
			agentList.Add ("GangbangerB");
			agentList.Add ("Hobo");
			agentList.Add ("Thief");
			agentList.Add ("DrugDealer");
			agentList.Add ("Bartender");
			agentList.Add ("Hacker");
			agentList.Add ("Doctor");
			agentList.Add ("Scientist");
			agentList.Add ("OfficeDrone");
			agentList.Add ("Guard");
			agentList.Add ("Bouncer");
			agentList.Add ("Slavemaster");
			agentList.Add ("Worker");
			agentList.Add ("Gorilla");
			agentList.Add ("Cop");
			agentList.Add ("Vampire");
			agentList.Add ("Athlete");
			agentList.Add ("Assassin");
			agentList.Add ("Comedian");
			agentList.Add ("Wrestler");
			agentList.Add ("Businessman");
			agentList.Add ("WerewolfB");
			agentList.Add ("Cannibal");
			agentList.Add ("Zombie");
			agentList.Add ("UpperCruster");
			agentList.Add ("Mafia");
			agentList.Add ("Cop2");
			agentList.Add ("Musician");
			agentList.Add ("Clerk");
			agentList.Add ("Alien");
			agentList.Add ("Firefighter");
			// Random.Range with int arguments excludes the upper bound, so each of the 34 names,
			// index 0 through 33, has an equal chance.
			agentType = agentList[Random.Range(0, agentList.Count)];
		}
		Agent spawnedAgent = gc.spawnerMain.SpawnAgent (spawnPosition, this, agentType, "CloneMachine", causerAgent);
		PlayAnim ("MachineOperate", causerAgent);
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount) {
		base.DamagedObject (damagerObject, damageAmount);
		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
		}
	}


	public override bool UseItemOnObject (InvItem item, int slotNum, string combineType, string useOnType) {
		// Quest items, zero-value items, items marked as not clonable, armor, head armor and both
		// weapon types are rejected with false. Any other item returns true, even when combineType
		// is not Combine and nothing is done.
		if (item.questItem == false && item.itemValue > 0 && item.cantBeCloned == false && item.isArmor == false && item.isArmorHead == false && item.itemType != "WeaponProjectile" && item.itemType != "WeaponMelee") {

			switch (combineType) {
			case "Combine":
				if (itemsCloned >= itemLimit) {
					interactingAgent.SayDialogue ("CloneMachineOut");
					gc.audioHandler.Play (this, "CantDo");
					StopInteraction ();
				} else if (interactingAgent.inventory.hasEmptySlotForItem (item) == false) {
					interactingAgent.inventory.PlayerFullResponse (interactingAgent);
				} else if (moneySuccess (determineMoneyCost (item.itemValue, "CloneMachineItem")) == true) {
					// The copy takes its name, contents and identifiedContents from the source but
					// always has a count of 1, so cloning a stack of five adds one item.
					InvItem cloneItem = new InvItem ();
					cloneItem.invItemName = item.invItemName;
					cloneItem.invItemCount = 1;
					cloneItem.contents = item.contents;
					cloneItem.identifiedContents = item.identifiedContents;
					cloneItem.ItemSetup (true);
					interactingAgent.inventory.AddItem (cloneItem);
					interactingAgent.SayDialogue ("CloneMachineItem");
					PlayAnim ("MachineOperate", interactingAgent);
					// The local counter goes up at once, and a client also forwards
					// IncreaseItemsCloned so the server's synchronized value advances. With
					// itemLimit 3, the fourth attempt gets CloneMachineOut.
					NetworkitemsCloned = itemsCloned + 1;
					if (gc.serverPlayer == false) {
						interactingAgent.objectMult.ObjectAction (objectNetID, "IncreaseItemsCloned");
					}
				}
				break;
			}
			return true;
		} else {
			return false;
		}
	}

	// UNet

	private void UNetVersion () {
	}

	public int NetworkitemsCloned {
		get {
			return itemsCloned;
		}
		[param: In]
		set {
			SetSyncVar(value, ref itemsCloned, 0x100000u);
		}
	}

	public override bool OnSerialize (NetworkWriter writer, bool forceAll) {
		bool wroteSyncVar = false;
		bool baseWroteSyncVar = base.OnSerialize (writer, forceAll);
		// A full write sends itemsCloned with no mask. A delta always sends the mask first,
		// followed by itemsCloned only if bit 0x100000, which NetworkitemsCloned sets, is on.
		if (forceAll) {
			writer.WritePackedUInt32 ((uint)itemsCloned);
			return true;
		}
		wroteSyncVar = false;
		if ((base.syncVarDirtyBits & 0x100000u) != 0u) {
			if (!wroteSyncVar) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				wroteSyncVar = true;
			}
			writer.WritePackedUInt32 ((uint)itemsCloned);
		}
		if (!wroteSyncVar) {
			writer.WritePackedUInt32 (base.syncVarDirtyBits);
		}
		return wroteSyncVar || baseWroteSyncVar;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState) {
		base.OnDeserialize (reader, initialState);
		if (initialState) {
			itemsCloned = (int)reader.ReadPackedUInt32 ();
			return;
		}
		int dirty = (int)reader.ReadPackedUInt32 ();
		if ((dirty & 0x100000) != 0) {
			itemsCloned = (int)reader.ReadPackedUInt32 ();
		}
	}
}
