/*
 * Keeps one agent's inventory, equipment, health, object damage, traits and status effects in step
 * between the server and clients, using the UnityEngine.Networking Command and ClientRpc model.
 * Most actions follow one pattern. A public entry method runs on the local side. On the server it
 * calls a CallRpc method to broadcast to clients; on the owning client it calls a CallCmd method
 * to ask the server. The Cmd bodies then change state on the server, and some of them rebroadcast.
 * Rpc bodies usually skip the server and the owning client, which have already applied the change.
 * The CallRpc and InvokeRpc pairs at the end serialize and deserialize each RPC in a fixed field
 * order keyed by the static k fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class ObjectMult : NetworkBehaviour
{
	/// <summary>
	/// Flattens an inventory item into plain arrays and values so it can travel in a Command, then
	/// asks the server to drop amountToDrop of it at teleportingItemLocation. An amountToDrop of
	/// zero is treated by CmdDropItem as dropping the whole stack.
	/// </summary>
	public void DropItem(InvItem invItem, int amountToDrop, bool actionsAfterDrop, Vector2 teleportingItemLocation)
	{
		// The contents, sectors and chunks lists are copied into fixed ten-slot arrays, so each
		// list must hold at most ten entries. Unused slots stay null or zero.
		string[] array = new string[10];
		int[] array2 = new int[10];
		int[] array3 = new int[10];
		int num = 0;
		foreach (string text in invItem.contents)
		{
			array[num] = text;
			num++;
		}
		// The counter is reset before each copy so every array is filled from index 0.
		num = 0;
		foreach (int num2 in invItem.sectors)
		{
			array2[num] = num2;
			num++;
		}
		num = 0;
		foreach (int num3 in invItem.chunks)
		{
			array3[num] = num3;
			num++;
		}
		// This is the stack size left after the drop. For example, a count of 5 with amountToDrop
		// 2 leaves 3, and dropping all 5 leaves 0, which makes the server destroy the inventory
		// entry.
		int num4 = invItem.invItemCount - amountToDrop;
		Debug.Log(string.Concat(new object[]
		{
			"CmdDropItem (Client): ",
			invItem.itemNetID,
			" - ",
			invItem.invItemName,
			" - ",
			amountToDrop,
			" - ",
			num4
		}));
		// Chunks (array3) go before sectors (array2), matching the parameter order of CmdDropItem.
		// notNew is passed as true and puttingBack as false.
		this.CallCmdDropItem(amountToDrop, num4, actionsAfterDrop, invItem.itemNetID, invItem.invItemName, invItem.invItemCount, array, array3, array2, invItem.slotNum, true, false, invItem.itemType, invItem.isWeapon, invItem.tiedToItemCode, invItem.identifiedContents, invItem.specificChunk, invItem.specificSector, teleportingItemLocation);
	}

	/// <summary>
	/// Runs on the server. It rebuilds the item from the flattened fields, removes the matching
	/// inventory entry by net ID when the whole stack leaves, and spawns the dropped item through
	/// the agent's inventory.
	/// </summary>
	[Command]
	public void CmdDropItem(int amountToDrop, int amountAfterDrop, bool actionsAfterDrop, int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector, Vector2 teleportingItemLocation)
	{
		// ReCreateItem turns the transmitted fields back into an InvItem, because an InvItem
		// object cannot be sent directly as a Command argument.
		InvItem invItem = this.ReCreateItem(itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
		Item item = null;
		Debug.Log("CmdDropItem");
		// Zero means the whole stack. The entry is always destroyed here, whatever amountAfterDrop
		// says, and the plain DropItem path is used.
		if (amountToDrop == 0)
		{
			// The inventory entry with this net ID is removed first, and then the rebuilt copy is
			// dropped into the world.
			this.DestroyItem(itemNetID);
			item = this.agent.inventory.DropItem(invItem, actionsAfterDrop, teleportingItemLocation);
			Debug.Log(string.Concat(new object[]
			{
				"Item: ",
				itemNetID,
				" - ",
				item.itemName
			}));
		}
		else
		{
			// The entry is removed only when nothing would remain. With count 5 and amount 2 it
			// stays, and the inventory's DropItemAmount handles the partial drop.
			if (amountAfterDrop <= 0)
			{
				this.DestroyItem(itemNetID);
			}
			item = this.agent.inventory.DropItemAmount(invItem, amountToDrop, actionsAfterDrop, teleportingItemLocation);
			Debug.Log(string.Concat(new object[]
			{
				"Item: ",
				itemNetID,
				" - ",
				item.itemName,
				" - ",
				amountToDrop
			}));
		}
	}

	/// <summary>
	/// Flattens an item the same way DropItem does and asks the server to spill all of it next to
	/// the agent. No amount is sent, so the whole item leaves the inventory.
	/// </summary>
	public void SpillItem(InvItem invItem)
	{
		string[] array = new string[10];
		int[] array2 = new int[10];
		int[] array3 = new int[10];
		int num = 0;
		foreach (string text in invItem.contents)
		{
			array[num] = text;
			num++;
		}
		num = 0;
		foreach (int num2 in invItem.sectors)
		{
			array2[num] = num2;
			num++;
		}
		num = 0;
		foreach (int num3 in invItem.chunks)
		{
			array3[num] = num3;
			num++;
		}
		Debug.Log(string.Concat(new object[]
		{
			"CmdDropItem (Client): ",
			invItem.itemNetID,
			" - ",
			invItem.invItemName
		}));
		// The log text reads "CmdDropItem", but the call sends CmdSpillItem. The arguments come in
		// the same order as CmdDropItem's, minus the amounts and the drop location.
		this.CallCmdSpillItem(invItem.itemNetID, invItem.invItemName, invItem.invItemCount, array, array3, array2, invItem.slotNum, true, false, invItem.itemType, invItem.isWeapon, invItem.tiedToItemCode, invItem.identifiedContents, invItem.specificChunk, invItem.specificSector);
	}

	/// <summary>
	/// Batches up to 25 items into one CmdSpillMultipleItems call, so a whole inventory can be
	/// spilled with one message instead of one Command per item.
	/// </summary>
	public void SpillMultipleItems(List<InvItem> invItemList)
	{
		// Every per-item array has 25 slots, so the list must hold at most 25 items. Slots past
		// the list keep default values: null names, zero IDs and false flags.
		int[] array = new int[25];
		string[] array2 = new string[25];
		int[] array3 = new int[25];
		int[] array4 = new int[25];
		string[] array5 = new string[25];
		bool[] array6 = new bool[25];
		int[] array7 = new int[25];
		bool[] array8 = new bool[25];
		int[] array9 = new int[25];
		int[] array10 = new int[25];
		string[] array11 = new string[25];
		// Sectors and chunks are packed into flat arrays with a stride of ten per item. For
		// example, item 2's third sector lands at index 2*10+2 = 22, and 25 items need 250 slots.
		int[] array12 = new int[250];
		int[] array13 = new int[250];
		for (int i = 0; i < invItemList.Count; i++)
		{
			int num = 0;
			num = 0;
			foreach (int num2 in invItemList[i].sectors)
			{
				array12[i * 10 + num] = num2;
				num++;
			}
			num = 0;
			foreach (int num3 in invItemList[i].chunks)
			{
				array13[i * 10 + num] = num3;
				num++;
			}
			// Only the first contents entry of each item is sent, and an item with no contents
			// leaves its slot null.
			if (invItemList[i].contents.Count > 0)
			{
				array11[i] = invItemList[i].contents[0];
			}
			array[i] = invItemList[i].itemNetID;
			array2[i] = invItemList[i].invItemName;
			array3[i] = invItemList[i].invItemCount;
			array4[i] = invItemList[i].slotNum;
			array5[i] = invItemList[i].itemType;
			array6[i] = invItemList[i].isWeapon;
			array7[i] = invItemList[i].tiedToItemCode;
			array8[i] = invItemList[i].identifiedContents;
			array9[i] = invItemList[i].specificChunk;
			array10[i] = invItemList[i].specificSector;
		}
		// Chunks (array13) are passed before sectors (array12) to match the Command's parameter
		// order. Every item shares notNew true and puttingBack false.
		this.CallCmdSpillMultipleItems(array, array2, array3, array11, array13, array12, array4, true, false, array5, array6, array7, array8, array9, array10);
	}

	/// <summary>
	/// Runs on the server. It removes the item from the inventory and, unless the item is blank or
	/// CantDrop refuses it for this agent, spawns it as a pickable world item next to the agent.
	/// </summary>
	[Command]
	public void CmdSpillItem(int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector)
	{
		InvItem invItem = this.ReCreateItem(itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
		Debug.Log("CmdSpillItem " + itemName);
		this.DestroyItem(itemNetID);
		Vector2 b = this.agent.tr.position;
		// An agent that fell in a hole spills near its last land position instead.
		// FindLocationNearLocation picks a spot using the 0.96 and 1.6 distance arguments.
		if (this.agent.fellInHole)
		{
			b = this.gc.tileInfo.FindLocationNearLocation(this.agent.mostRecentLandPos2, null, 0.96f, 1.6f, false, false);
		}
		// A null or empty name is skipped, so padding slots and blank items never spawn anything.
		if (invItem.invItemName != string.Empty && invItem.invItemName != null && !invItem.CantDrop(this.agent))
		{
			// The spawned item can be picked up straight away and records this agent as its
			// source.
			Item item = this.gc.spawnerMain.SpillItem(b, invItem);
			item.SetCantPickUp(false);
			item.source = this.agent;
		}
	}

	/// <summary>
	/// Server side of SpillMultipleItems. It runs the CmdSpillItem steps once per slot of the
	/// received arrays.
	/// </summary>
	[Command]
	public void CmdSpillMultipleItems(int[] itemNetID, string[] itemName, int[] itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int[] slotNumber, bool notNew, bool puttingBack, string[] itemType, bool[] isWeapon, int[] tiedToItemCode, bool[] identifiedContents, int[] specificChunk, int[] specificSector)
	{
		// The loop covers every slot of the incoming arrays, which is 25 when SpillMultipleItems
		// sent them, including unused slots. The null-name check below stops those slots from
		// spawning items.
		for (int i = 0; i < itemNetID.Length; i++)
		{
			// This ReCreateItem overload takes the slot index i together with the whole flat chunk
			// and sector arrays, since those arrays hold ten entries per item rather than one per
			// item.
			InvItem invItem = this.ReCreateItem(i, itemNetID[i], itemName[i], itemCount[i], contentsArray[i], chunksArray, sectorsArray, slotNumber[i], notNew, puttingBack, itemType[i], isWeapon[i], tiedToItemCode[i], identifiedContents[i], specificChunk[i], specificSector[i]);
			this.DestroyItem(itemNetID[i]);
			Vector2 b = this.agent.tr.position;
			if (this.agent.fellInHole)
			{
				b = this.gc.tileInfo.FindLocationNearLocation(this.agent.mostRecentLandPos2, null, 0.96f, 1.6f, false, false);
			}
			if (invItem.invItemName != string.Empty && invItem.invItemName != null && !invItem.CantDrop(this.agent))
			{
				Item item = this.gc.spawnerMain.SpillItem(b, invItem);
				item.SetCantPickUp(false);
				item.source = this.agent;
			}
		}
	}

	/// <summary>
	/// Mirrors removing an item by net ID in multiplayer only. The server tells clients through an
	/// RPC, and the owning client asks the server through a Command. Other callers do nothing.
	/// </summary>
	public void DestroyInvItem(InvItem myItem)
	{
		if (this.gc.multiplayerMode)
		{
			if (this.gc.serverPlayer)
			{
				this.CallRpcDestroyInvItem(myItem.itemNetID);
			}
			else if (this.agent.localPlayer)
			{
				this.CallCmdDestroyInvItem(myItem.itemNetID);
			}
		}
	}

	/// <summary>
	/// Removes the first inventory entry whose itemNetID matches. A missing inventory, a missing
	/// list or no match is a no-op.
	/// </summary>
	public void DestroyItem(int itemNetID)
	{
		if (this.agent.inventory != null && this.agent.inventory.InvItemList != null)
		{
			for (int i = 0; i < this.agent.inventory.InvItemList.Count; i++)
			{
				if (this.agent.inventory.InvItemList[i].itemNetID == itemNetID)
				{
					this.agent.inventory.DestroyItem(this.agent.inventory.InvItemList[i]);
					// Stops after the first match, so at most one entry is destroyed even if
					// several share the ID.
					break;
				}
			}
		}
	}

	/// <summary>
	/// Applies the removal on the server only; nothing is rebroadcast from here.
	/// </summary>
	[Command]
	public void CmdDestroyInvItem(int itemNetID)
	{
		this.DestroyItem(itemNetID);
	}

	/// <summary>
	/// The server and the owning client skip this call; every other client removes the entry from
	/// its copy of this agent.
	/// </summary>
	[ClientRpc(channel = 0)]
	public void RpcDestroyInvItem(int itemNetID)
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.DestroyItem(itemNetID);
		}
	}

	/// <summary>
	/// Works like DestroyInvItem but identifies the item by name, for cases where the net ID isn't
	/// used.
	/// </summary>
	public void DestroyInvItemByName(InvItem myItem)
	{
		if (this.gc.multiplayerMode)
		{
			if (this.gc.serverPlayer)
			{
				this.CallRpcDestroyInvItemByName(myItem.invItemName);
			}
			else if (this.agent.localPlayer)
			{
				this.CallCmdDestroyInvItemByName(myItem.invItemName);
			}
		}
	}

	/// <summary>
	/// The flag limits removal to the first entry with this name. Later entries with the same name
	/// are left alone.
	/// </summary>
	[Command]
	public void CmdDestroyInvItemByName(string invItemName)
	{
		bool flag = false;
		foreach (InvItem invItem in this.agent.inventory.InvItemList)
		{
			if (invItem.invItemName == invItemName && !flag)
			{
				flag = true;
				this.agent.inventory.DestroyItem(invItem);
			}
		}
	}

	/// <summary>
	/// Only the server is skipped here, so the owning client also runs this removal, unlike
	/// RpcDestroyInvItem.
	/// </summary>
	[ClientRpc(channel = 0)]
	public void RpcDestroyInvItemByName(string invItemName)
	{
		if (!this.gc.serverPlayer)
		{
			bool flag = false;
			foreach (InvItem invItem in this.agent.inventory.InvItemList)
			{
				if (invItem.invItemName == invItemName && !flag)
				{
					flag = true;
					this.agent.inventory.DestroyItem(invItem);
				}
			}
		}
	}

	/// <summary>
	/// Records the item to equip for this frame and, if none is pending yet, starts EquipItemB,
	/// which sends it at the end of the frame. Repeated equips in one frame then collapse into one
	/// message per slot. This only runs in multiplayer mode.
	/// </summary>
	public void EquipItem(InvItem invItem)
	{
		if (this.gc.multiplayerMode)
		{
			this.equipSfx = true;
			// Sound is suppressed while the game is still loading, so equips made during setup are
			// silent on other machines.
			if (!this.gc.loadComplete)
			{
				this.equipSfx = false;
			}
			// A coroutine starts only when all three pending slots are empty, which is the first
			// equip in the frame. Later calls in the same frame just update the slots.
			if (this.endOfFrameWeapon == null && this.endOfFrameArmor == null && this.endOfFrameArmorHead == null)
			{
				base.StartCoroutine(this.EquipItemB());
			}
			// A later item overwrites an earlier one of the same kind. For example, equipping a
			// pistol and then a rifle in one frame sends only the rifle. Items that are not
			// weapons, armor or head armor are not recorded.
			if (invItem.isWeapon)
			{
				this.endOfFrameWeapon = invItem;
			}
			else if (invItem.isArmor)
			{
				this.endOfFrameArmor = invItem;
			}
			else if (invItem.isArmorHead)
			{
				this.endOfFrameArmorHead = invItem;
			}
		}
	}

	/// <summary>
	/// Waits until the end of the frame, then sends the pending weapon, armor and head armor in
	/// that order. The shared equipSfx value is read at send time.
	/// </summary>
	private IEnumerator EquipItemB()
	{
		yield return new WaitForEndOfFrame();
		if (this.endOfFrameWeapon != null)
		{
			this.EquipItemC(this.endOfFrameWeapon);
		}
		if (this.endOfFrameArmor != null)
		{
			this.EquipItemC(this.endOfFrameArmor);
		}
		if (this.endOfFrameArmorHead != null)
		{
			this.EquipItemC(this.endOfFrameArmorHead);
		}
		// Clearing the slots lets the next EquipItem call start a fresh coroutine.
		this.endOfFrameWeapon = null;
		this.endOfFrameArmor = null;
		this.endOfFrameArmorHead = null;
		yield break;
	}

	/// <summary>
	/// Sends one equip to the other side. Items named "TossItem" are never sent from here;
	/// CmdEquipTossItem and RpcEquipTossItem carry them instead.
	/// </summary>
	public void EquipItemC(InvItem invItem)
	{
		if (invItem.invItemName == "TossItem")
		{
			return;
		}
		// Items without contents use the lighter message that carries only the name and the sound
		// flag.
		if (invItem.contents.Count == 0)
		{
			if (this.gc.serverPlayer)
			{
				// The server broadcasts its own player's equips at any time, but other agents'
				// equips only after loading completes.
				if (this.agent.localPlayer || this.gc.loadComplete)
				{
					this.CallRpcEquipItem(invItem.invItemName, this.equipSfx);
				}
			}
			else if (this.agent.localPlayer)
			{
				this.CallCmdEquipItem(invItem.invItemName, this.equipSfx);
			}
		}
		else
		{
			// Contents are padded into a ten-slot array, so at most ten entries fit. EquipItem2
			// drops the null padding on arrival.
			string[] array = new string[10];
			int num = 0;
			foreach (string text in invItem.contents)
			{
				array[num] = text;
				num++;
			}
			// Unlike the no-contents path, this server broadcast is not gated on loadComplete.
			if (this.gc.serverPlayer)
			{
				this.CallRpcEquipItemWithContent(invItem.invItemName, array, this.equipSfx);
			}
			else if (this.agent.localPlayer)
			{
				Debug.Log("CmdEquipItemWithContents " + invItem.invItemName + " - " + this.agent);
				this.CallCmdEquipItemWithContent(invItem.invItemName, array, this.equipSfx);
			}
		}
	}

	/// <summary>
	/// Rebuilds a minimal InvItem from its name and optional contents on the receiving side, then
	/// equips it into the weapon, armor or head slot depending on the flags SetupDetails sets.
	/// Items of any other kind are built but not equipped.
	/// </summary>
	public void EquipItem2(string itemName, string[] itemContent, string spriteName, NetworkInstanceId hoistingObjectID, bool sfx)
	{
		InvItem invItem = new InvItem();
		invItem.invItemName = itemName;
		// The count is set to a fixed 1000, since the real stack size isn't transmitted.
		invItem.invItemCount = 1000;
		if (itemContent != null)
		{
			List<string> list = new List<string>();
			for (int i = 0; i < itemContent.Length; i++)
			{
				// Null and empty entries are skipped, so the ten-slot padding from EquipItemC does
				// not become contents.
				if (itemContent[i] != string.Empty && itemContent[i] != null)
				{
					list.Add(itemContent[i]);
				}
			}
			invItem.contents = list;
		}
		invItem.SetupDetails(false);
		// The sprite override is applied after SetupDetails, so a non-empty spriteName is the
		// final value.
		if (spriteName != null && spriteName != string.Empty)
		{
			invItem.spriteName = spriteName;
		}
		// A valid hoisting ID marks the agent as hoisting the matching object. If
		// NetworkServer.FindLocalObject returns nothing on this machine, the hoisting state is
		// left unchanged.
		if (hoistingObjectID != NetworkInstanceId.Invalid)
		{
			GameObject gameObject = NetworkServer.FindLocalObject(hoistingObjectID);
			if (gameObject != null)
			{
				this.agent.hoistingObject = gameObject.GetComponent<ObjectReal>();
				this.agent.isHoisting = true;
			}
		}
		// WaterPistol is forced into a projectile weapon with a count of 100, overriding whatever
		// SetupDetails produced.
		if (invItem.invItemName == "WaterPistol")
		{
			invItem.itemType = "WeaponProjectile";
			invItem.isWeapon = true;
			invItem.invItemCount = 100;
		}
		if (invItem.isWeapon)
		{
			this.agent.inventory.EquipWeapon(invItem, sfx);
		}
		else if (invItem.isArmor)
		{
			this.agent.inventory.EquipArmor(invItem, sfx);
		}
		else if (invItem.isArmorHead)
		{
			this.agent.inventory.EquipArmorHead(invItem, sfx);
		}
	}

	/// <summary>
	/// Server side of a client's contents-free equip. There is no rebroadcast here; other clients
	/// learn about it from server-side calls to CallRpcEquipItem.
	/// </summary>
	[Command]
	public void CmdEquipItem(string itemName, bool sfx)
	{
		this.EquipItem2(itemName, null, string.Empty, NetworkInstanceId.Invalid, sfx);
	}

	/// <summary>
	/// The filter uses this component's isLocalPlayer rather than agent.localPlayer, which the
	/// other RPCs in this file use.
	/// </summary>
	[ClientRpc(channel = 0)]
	public void RpcEquipItem(string itemName, bool sfx)
	{
		if (!this.gc.serverPlayer && !base.isLocalPlayer)
		{
			this.EquipItem2(itemName, null, string.Empty, NetworkInstanceId.Invalid, sfx);
		}
	}

	[Command]
	public void CmdEquipItemWithContent(string itemName, string[] itemContent, bool sfx)
	{
		this.EquipItem2(itemName, itemContent, string.Empty, NetworkInstanceId.Invalid, sfx);
	}

	[ClientRpc(channel = 0)]
	public void RpcEquipItemWithContent(string itemName, string[] itemContent, bool sfx)
	{
		if (!this.gc.serverPlayer && !base.isLocalPlayer)
		{
			this.EquipItem2(itemName, itemContent, string.Empty, NetworkInstanceId.Invalid, sfx);
		}
	}

	/// <summary>
	/// Toss items always play the equip sound and can carry a sprite name and a hoisted object ID.
	/// </summary>
	[Command]
	public void CmdEquipTossItem(string itemName, string spriteName, NetworkInstanceId hoistingObjectID)
	{
		this.EquipItem2(itemName, null, spriteName, hoistingObjectID, true);
	}

	[ClientRpc(channel = 0)]
	public void RpcEquipTossItem(string itemName, string spriteName, NetworkInstanceId hoistingObjectID)
	{
		if (!this.gc.serverPlayer && !base.isLocalPlayer)
		{
			this.EquipItem2(itemName, null, spriteName, hoistingObjectID, true);
		}
	}

	/// <summary>
	/// Only armor and head armor are unequipped over the network; weapons pass through without a
	/// message. Unlike the equip path, this method does not check multiplayerMode.
	/// </summary>
	public void UnequipItem(InvItem invItem)
	{
		if (this.gc.serverPlayer)
		{
			if (invItem.isArmor)
			{
				this.CallRpcUnequipArmor();
			}
			else if (invItem.isArmorHead)
			{
				this.CallRpcUnequipArmorHead();
			}
		}
		else if (this.agent.localPlayer)
		{
			if (invItem.isArmor)
			{
				this.CallCmdUnequipArmor();
			}
			else if (invItem.isArmorHead)
			{
				this.CallCmdUnequipArmorHead();
			}
		}
	}

	/// <summary>
	/// Server side of a client's armor unequip. It applies the change locally and does not
	/// rebroadcast.
	/// </summary>
	[Command]
	public void CmdUnequipArmor()
	{
		this.agent.inventory.UnequipArmor();
	}

	[ClientRpc(channel = 0)]
	public void RpcUnequipArmor()
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.agent.inventory.UnequipArmor();
		}
	}

	[Command]
	public void CmdUnequipArmorHead()
	{
		this.agent.inventory.UnequipArmorHead();
	}

	[ClientRpc(channel = 0)]
	public void RpcUnequipArmorHead()
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.agent.inventory.UnequipArmorHead();
		}
	}

	/// <summary>
	/// Only the client that owns this agent applies the identification, so the syringe effect
	/// becomes known to that player alone.
	/// </summary>
	[ClientRpc(channel = 0)]
	public void RpcIdentifySyringe(string myEffect)
	{
		if (this.agent.localPlayer)
		{
			this.agent.statusEffects.IdentifySyringe(myEffect);
		}
	}

	/// <summary>
	/// Hides this agent's gun on other machines. The server broadcasts, but for agents other than
	/// its own player only after loading completes, and the owning client asks the server.
	/// </summary>
	public void HideGun()
	{
		if (this.gc.multiplayerMode)
		{
			if (this.gc.serverPlayer)
			{
				if (this.agent.localPlayer || this.gc.loadComplete)
				{
					this.CallRpcHideGun();
				}
			}
			else if (this.agent.localPlayer)
			{
				this.CallCmdHideGun();
			}
		}
	}

	[Command]
	public void CmdHideGun()
	{
		this.agent.gun.HideGun();
	}

	[ClientRpc(channel = 0)]
	public void RpcHideGun()
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.agent.gun.HideGun();
		}
	}

	/// <summary>
	/// Routes a health change to the server, or broadcasts a new health maximum, depending on who
	/// calls. Float values are truncated to int on the way.
	/// </summary>
	public void ChangeHealth(float healthNum, PlayfieldObject damagerObject, NetworkInstanceId cameFromClient, float finalHealthNum)
	{
		if (this.gc.multiplayerMode)
		{
			NetworkInstanceId networkInstanceId = NetworkInstanceId.Invalid;
			string text = string.Empty;
			byte b = 0;
			// The backstab flag comes from this client's own player agent, not from the agent
			// being damaged, and is sent as 1 or 0.
			if (!this.gc.serverPlayer && this.gc.playerAgent.melee.successfullyBackstabbed)
			{
				b = 1;
			}
			if (damagerObject != null)
			{
				networkInstanceId = damagerObject.objectNetID;
				text = damagerObject.objectName;
			}
			// This branch covers a client changing its own player's health when the change carries
			// a valid origin ID. The change is sent as a Command on this object.
			if (!this.gc.serverPlayer && this.agent.isLocalPlayer && cameFromClient != NetworkInstanceId.Invalid)
			{
				Debug.Log(string.Concat(new object[]
				{
					"CmdChangeHealth ",
					healthNum,
					" - ",
					finalHealthNum
				}));
				// The int casts truncate toward zero. For example, -7.6 becomes -7 and a final
				// health of 42.9 becomes 42.
				this.CallCmdChangeHealth((int)healthNum, text, (int)finalHealthNum, b);
			}
			else if (!this.gc.serverPlayer && this.agent.isPlayer == 0)
			{
				// The ID of the agent that last hit this NPC, if any, so the server can credit the
				// hit.
				NetworkInstanceId networkInstanceId2 = NetworkInstanceId.Invalid;
				if (this.agent.justHitByAgent2 != null)
				{
					networkInstanceId2 = this.agent.justHitByAgent2.objectNetID;
				}
				// The NPC Command goes through the local player's ObjectMult, because in UNET a
				// client can only send Commands from its own player object.
				this.gc.playerAgent.objectMult.CallCmdChangeHealthNPC(this.agent.objectNetID, (int)healthNum, text, (int)finalHealthNum, b, networkInstanceId2);
			}
			else if (this.gc.serverPlayer)
			{
				// The server path broadcasts healthMax rather than the current health;
				// RpcChangeHealth then refreshes the clients' health bars.
				this.agent.objectMult.CallRpcChangeHealth(this.agent.healthMax);
			}
		}
	}

	/// <summary>
	/// Server side of a player's own health change. No damager object is rebuilt, so only its name
	/// and the extra flag byte go to StatusEffects.ChangeHealth.
	/// </summary>
	[Command]
	public void CmdChangeHealth(int healthNum, string damagerObjectName, int finalHealthNum, byte extraVar)
	{
		PlayfieldObject damagerObject = null;
		Debug.Log(string.Concat(new object[]
		{
			"CmdChangeHealth ",
			healthNum,
			" - ",
			finalHealthNum
		}));
		this.agent.statusEffects.ChangeHealth((float)healthNum, damagerObject, this.agent.objectNetID, (float)finalHealthNum, damagerObjectName, extraVar);
	}

	/// <summary>
	/// Applies a health change that a client computed for an NPC. If the NPC can't be found on the
	/// server, nothing happens.
	/// </summary>
	[Command]
	public void CmdChangeHealthNPC(NetworkInstanceId agentID, int healthNum, string damagerObjectName, int finalHealthNum, byte extraVar, NetworkInstanceId justHitByID)
	{
		GameObject gameObject = NetworkServer.FindLocalObject(agentID);
		if (gameObject != null)
		{
			Agent component = gameObject.GetComponent<Agent>();
			PlayfieldObject damagerObject = null;
			GameObject gameObject2 = NetworkServer.FindLocalObject(justHitByID);
			if (gameObject2 != null)
			{
				Agent agent = gameObject2.GetComponent<Agent>();
				component.SetJustHitByAgent(agent);
				component.justHitByAgent2 = agent;
				component.lastHitByAgent = agent;
				// A melee hit from a zombified agent marks a non-player target to turn into a
				// zombie when it dies.
				if (damagerObjectName == "Melee" && agent.zombified && component.isPlayer == 0)
				{
					component.zombieWhenDead = true;
				}
			}
			// The originating ID is the sending player's agent, not the NPC's.
			component.statusEffects.ChangeHealth((float)healthNum, damagerObject, this.agent.objectNetID, (float)finalHealthNum, damagerObjectName, extraVar);
		}
	}

	/// <summary>
	/// Sends this agent's current health to the other side at the end of the frame. This path is
	/// not gated by multiplayerMode or localPlayer.
	/// </summary>
	public void ChangePlayerHealthBar()
	{
		base.StartCoroutine(this.ChangePlayerHealthBar2());
	}

	private IEnumerator ChangePlayerHealthBar2()
	{
		// Waiting until the end of the frame means changes made later in the same frame are
		// included in the value sent.
		yield return new WaitForEndOfFrame();
		if (this.gc.serverPlayer)
		{
			this.CallRpcChangePlayerHealthBar(this.agent.health);
		}
		else
		{
			this.CallCmdChangePlayerHealthBar(this.agent.health);
		}
		yield break;
	}

	/// <summary>
	/// Stores the client's reported health on the server, refreshes the bar there, and relays the
	/// value to the other clients.
	/// </summary>
	[Command]
	public void CmdChangePlayerHealthBar(float myHealth)
	{
		this.agent.health = myHealth;
		if (this.agent.agentHealthBar != null)
		{
			this.agent.agentHealthBar.ChangeHealth(true);
		}
		this.CallRpcChangePlayerHealthBar(this.agent.health);
	}

	/// <summary>
	/// The owning client and the server already hold this value, so only the other clients apply
	/// it.
	/// </summary>
	[ClientRpc(channel = 0)]
	public void RpcChangePlayerHealthBar(float myHealth)
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.agent.health = myHealth;
			if (this.agent.agentHealthBar != null)
			{
				this.agent.agentHealthBar.ChangeHealth(true);
			}
		}
	}

	/// <summary>
	/// Copies healthMax and refreshes the bar without the argument used by the health-bar RPCs.
	/// </summary>
	[ClientRpc(channel = 0)]
	public void RpcChangeHealth(float healthMax)
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.agent.healthMax = healthMax;
			if (this.agent.agentHealthBar != null)
			{
				this.agent.agentHealthBar.ChangeHealth();
			}
		}
	}

	/// <summary>
	/// Only the owning client applies this change, through the one-argument ChangeHealth overload.
	/// </summary>
	[ClientRpc(channel = 0)]
	public void RpcChangeHealthFromServer(int healthNum)
	{
		if (this.agent.localPlayer)
		{
			this.agent.statusEffects.ChangeHealth((float)healthNum);
		}
	}

	/// <summary>
	/// Syncs healthMax as an int, so 112.9 is sent as 112. Dummy agents and single-player games are
	/// skipped.
	/// </summary>
	public void ChangeHealthMax()
	{
		if (this.gc.multiplayerMode && !this.agent.isDummy)
		{
			if (this.gc.serverPlayer)
			{
				if (this.agent.localPlayer || this.gc.loadComplete)
				{
					this.CallRpcChangeHealthMax((int)this.agent.healthMax);
				}
			}
			else if (this.agent.localPlayer)
			{
				this.CallCmdChangeHealthMax((int)this.agent.healthMax);
			}
		}
	}

	/// <summary>
	/// Stores the value on the server and relays it to the other clients.
	/// </summary>
	[Command]
	public void CmdChangeHealthMax(int healthMax)
	{
		this.agent.healthMax = healthMax;
		this.CallRpcChangeHealthMax(healthMax);
	}

	[ClientRpc(channel = 0)]
	public void RpcChangeHealthMax(int healthMax)
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.agent.healthMax = healthMax;
		}
	}

	/// <summary>
	/// Applies damage from this player to a networked object found by its ID. Missing objects are
	/// ignored.
	/// </summary>
	[Command]
	public void CmdDamageObject(NetworkInstanceId objectID, int damageVal)
	{
		GameObject gameObject = NetworkServer.FindLocalObject(objectID);
		if (gameObject != null)
		{
			ObjectReal component = gameObject.GetComponent<ObjectReal>();
			Debug.Log(string.Concat(new object[]
			{
				"CmdDamageObject - ",
				component,
				" - ",
				damageVal
			}));
			component.lastHitByAgent = this.agent;
			// Objects whose damage accumulates receive the running total instead of the single
			// hit. For example, a total of 10 hit for 5 becomes 15, and DamagedObject is called
			// with the damageTotal read back after that assignment.
			if (!component.damageAccumulates)
			{
				component.DamagedObject(this.agent, damageVal);
			}
			else
			{
				component.NetworkdamageTotal = component.damageTotal + damageVal;
				component.DamagedObject(this.agent, component.damageTotal);
			}
		}
	}

	/// <summary>
	/// Locates an object by position rather than by network ID. It first looks for an overlapping
	/// ObjectReal and otherwise follows an overlapping ObjectRealSprite back to its owning object.
	/// </summary>
	[Command]
	public void CmdDamageSimpleObject(Vector2 objectPos, int damageVal)
	{
		GameObject gameObject = this.gc.tileInfo.IsOverlapping(objectPos, "ObjectReal");
		if (gameObject == null)
		{
			GameObject gameObject2 = this.gc.tileInfo.IsOverlapping(objectPos, "ObjectRealSprite");
			if (gameObject2 != null)
			{
				ObjectSprite component = gameObject2.GetComponent<ObjectSprite>();
				if (component != null)
				{
					gameObject = component.playFieldObject.go;
				}
			}
		}
		if (gameObject != null)
		{
			ObjectReal component2 = gameObject.GetComponent<ObjectReal>();
			component2.lastHitByAgent = this.agent;
			if (!component2.damageAccumulates)
			{
				component2.DamagedObject(this.agent, damageVal);
			}
			else
			{
				// The RPC to clients and the OwnCheck call happen only for objects whose damage
				// accumulates; other objects are damaged on the server alone.
				component2.NetworkdamageTotal = component2.damageTotal + damageVal;
				component2.DamagedObject(this.agent, component2.damageTotal);
				this.CallRpcDamageSimpleObject(objectPos, damageVal);
				this.gc.OwnCheck(this.agent, gameObject, "Normal", 1);
			}
		}
	}

	/// <summary>
	/// Repeats the same position lookup and damage on every non-server client so their accumulated
	/// totals advance together.
	/// </summary>
	[ClientRpc(channel = 0)]
	public void RpcDamageSimpleObject(Vector2 objectPos, int damageVal)
	{
		if (!this.gc.serverPlayer)
		{
			GameObject gameObject = this.gc.tileInfo.IsOverlapping(objectPos, "ObjectReal");
			if (gameObject == null)
			{
				GameObject gameObject2 = this.gc.tileInfo.IsOverlapping(objectPos, "ObjectRealSprite");
				if (gameObject2 != null)
				{
					ObjectSprite component = gameObject2.GetComponent<ObjectSprite>();
					if (component != null)
					{
						gameObject = component.playFieldObject.go;
					}
				}
			}
			if (gameObject != null)
			{
				ObjectReal component2 = gameObject.GetComponent<ObjectReal>();
				component2.lastHitByAgent = this.agent;
				if (!component2.damageAccumulates)
				{
					component2.DamagedObject(this.agent, damageVal);
				}
				else
				{
					component2.NetworkdamageTotal = component2.damageTotal + damageVal;
					component2.DamagedObject(this.agent, component2.damageTotal);
				}
			}
		}
	}

	/// <summary>
	/// Grants the ability on the server copy of this agent only; no RPC is sent from here.
	/// </summary>
	[Command]
	public void CmdAddSpecialAbility(string abilityName)
	{
		this.agent.statusEffects.GiveSpecialAbility(abilityName);
	}

	/// <summary>
	/// Syncs a newly added trait. The server broadcasts for its own player or an NPC and then
	/// returns. Other players' agents on the server fall through and send nothing, and the owning
	/// client asks the server.
	/// </summary>
	public void AddTrait(string traitName)
	{
		if (this.gc.multiplayerMode && !this.agent.isDummy)
		{
			if (this.gc.serverPlayer)
			{
				if (this.agent.localPlayer || this.agent.isPlayer == 0)
				{
					this.CallRpcAddTrait(traitName);
					return;
				}
			}
			// This is reached on the server only for remote players' agents, and the check is
			// false there, so no Command is sent.
			if (!this.gc.serverPlayer && this.agent.localPlayer)
			{
				this.CallCmdAddTrait(traitName);
			}
		}
	}

	/// <summary>
	/// Adds the trait on the server and relays it to the other clients.
	/// </summary>
	[Command]
	public void CmdAddTrait(string traitName)
	{
		this.agent.statusEffects.AddTrait(traitName);
		this.CallRpcAddTrait(traitName);
	}

	[ClientRpc(channel = 0)]
	public void RpcAddTrait(string traitName)
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.agent.statusEffects.AddTrait(traitName);
		}
	}

	/// <summary>
	/// Same routing as AddTrait. "Diminutive" is never synced on removal, and dummy agents are not
	/// excluded here.
	/// </summary>
	public void RemoveTrait(string traitName)
	{
		if (this.gc.multiplayerMode && traitName != "Diminutive")
		{
			if (this.gc.serverPlayer)
			{
				if (this.agent.localPlayer || this.agent.isPlayer == 0)
				{
					this.CallRpcRemoveTrait(traitName);
					return;
				}
			}
			if (!this.gc.serverPlayer && this.agent.localPlayer)
			{
				this.CallCmdRemoveTrait(traitName);
			}
		}
	}

	[Command]
	public void CmdRemoveTrait(string traitName)
	{
		this.agent.statusEffects.RemoveTrait(traitName);
		this.CallRpcRemoveTrait(traitName);
	}

	[ClientRpc(channel = 0)]
	public void RpcRemoveTrait(string traitName)
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.agent.statusEffects.RemoveTrait(traitName);
		}
	}

	/// <summary>
	/// Sends the full trait list of any agent back to the requesting client only, so a client can
	/// fill in traits it missed.
	/// </summary>
	[Command]
	public void CmdRetrieveTraits(NetworkInstanceId myAgentID)
	{
		GameObject gameObject = NetworkServer.FindLocalObject(myAgentID);
		if (gameObject != null)
		{
			Agent component = gameObject.GetComponent<Agent>();
			string[] array = new string[component.statusEffects.TraitList.Count];
			for (int i = 0; i < component.statusEffects.TraitList.Count; i++)
			{
				try
				{
					// Traits that are also active status effects are left as null entries. A
					// failure on one entry is logged and the loop goes on.
					if (!component.statusEffects.hasStatusEffect(component.statusEffects.TraitList[i].traitName))
					{
						array[i] = component.statusEffects.TraitList[i].traitName;
					}
				}
				catch
				{
					Debug.LogError("CmdRetrieveTraits Error" + component);
				}
			}
			// connectionToClient makes the reply reach only the client that asked.
			this.CallTargetRetrieveTraits(base.connectionToClient, myAgentID, array);
		}
	}

	/// <summary>
	/// Adds traits the local copy lacks. The host returns at once, since it already owns the real
	/// list.
	/// </summary>
	[TargetRpc(channel = 0)]
	public void TargetRetrieveTraits(NetworkConnection targetConnection, NetworkInstanceId myAgentID, string[] traitArray)
	{
		if (this.gc.serverPlayer)
		{
			return;
		}
		GameObject gameObject = ClientScene.FindLocalObject(myAgentID);
		if (gameObject != null)
		{
			Agent component = gameObject.GetComponent<Agent>();
			for (int i = 0; i < traitArray.Length; i++)
			{
				// Null and empty entries, which mark traits skipped on the server, are ignored, as
				// are traits already present.
				if (!component.statusEffects.hasTrait(traitArray[i]) && traitArray[i] != null && traitArray[i] != string.Empty)
				{
					component.statusEffects.AddTrait(traitArray[i]);
				}
			}
		}
	}

	/// <summary>
	/// Syncs a status effect in multiplayer for non-dummy agents, carrying the causing agent's ID
	/// when there is one.
	/// </summary>
	public void AddStatusEffect(string statusEffectName, bool showText, Agent causingAgent, NetworkInstanceId cameFromClient, bool dontPrevent, int specificTime)
	{
		if (this.gc.multiplayerMode && !this.agent.isDummy)
		{
			NetworkInstanceId networkInstanceId = NetworkInstanceId.Invalid;
			if (causingAgent != null)
			{
				networkInstanceId = causingAgent.objectNetID;
			}
			// A client forwards only its own player's effects that carry a valid origin ID, then
			// returns; other client-side calls send nothing.
			if (!this.gc.serverPlayer && this.agent.isLocalPlayer && cameFromClient != NetworkInstanceId.Invalid)
			{
				this.agent.objectMult.CallCmdAddStatusEffect(statusEffectName, networkInstanceId, showText, dontPrevent, specificTime);
				Debug.Log("CmdAddStatusEffect: " + statusEffectName);
				return;
			}
			// The server broadcasts every effect it applies, with the original cameFromClient ID.
			if (this.gc.serverPlayer)
			{
				this.CallRpcAddStatusEffect(statusEffectName, networkInstanceId, showText, cameFromClient, dontPrevent, specificTime);
				Debug.Log("RpcAddStatusEffect: " + statusEffectName);
			}
		}
	}

	/// <summary>
	/// Each k field holds the integer ID that its CallRpc, CallCmd or TargetRpc method uses to name
	/// the message, so the receiver can dispatch it to the matching handler.
	/// </summary>
	private static int kTargetRpcTargetRetrieveTraits;
	private static int kRpcRpcUnequipArmorHead;
	private static int kRpcRpcUnequipArmor;
	private static int kRpcRpcRemoveTrait;
	private static int kRpcRpcHideGun;
	private static int kRpcRpcEquipItemWithContent;
	private static int kRpcRpcEquipItem;
	private static int kRpcRpcDestroyInvItemByName;
	private static int kRpcRpcDestroyInvItem;
	private static int kRpcRpcDamageSimpleObject;
	private static int kRpcRpcChangePlayerHealthBar;
	private static int kRpcRpcChangeHealthMax;
	private static int kRpcRpcChangeHealthFromServer;
	private static int kRpcRpcChangeHealth;
	private static int kRpcRpcAddTrait;
	private static int kCmdCmdUnequipArmorHead;
	private static int kCmdCmdUnequipArmor;
	private static int kCmdCmdSpillMultipleItems;
	private static int kCmdCmdSpillItem;
	private static int kCmdCmdRetrieveTraits;
	private static int kCmdCmdRemoveTrait;
	private static int kCmdCmdHideGun;
	private static int kCmdCmdEquipTossItem;
	private static int kCmdCmdEquipItemWithContent;
	private static int kCmdCmdEquipItem;
	private static int kCmdCmdDropItem;
	private static int kCmdCmdDestroyInvItemByName;
	private static int kCmdCmdDestroyInvItem;
	private static int kCmdCmdDamageSimpleObject;
	private static int kCmdCmdDamageObject;
	private static int kCmdCmdChangePlayerHealthBar;
	private static int kCmdCmdChangeHealthNPC;
	private static int kCmdCmdChangeHealthMax;
	private static int kCmdCmdChangeHealth;
	private static int kCmdCmdAddTrait;
	private static int kCmdCmdAddSpecialAbility;

	/// <summary>
	/// Every CallRpc method follows this shape. It refuses to run unless the server is active,
	/// writes a message, and sends it on channel 0 to match the ClientRpc attribute.
	/// </summary>
	public void CallRpcAddTrait(string traitName)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcAddTrait called on client.");
			return;
		}
		// The layout is two short header values, the message ID, this object's netId, and then the
		// arguments in parameter order.
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcAddTrait);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(traitName);
		SendRPCInternal(networkWriter, 0, "RpcAddTrait");
	}

	/// <summary>
	/// Every Invoke handler refuses to run unless a client is active, and it must read the
	/// arguments in exactly the order the CallRpc method wrote them.
	/// </summary>
	protected static void InvokeRpcRpcAddTrait(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAddTrait called on server.");
			return;
		}
		((ObjectMult)obj).RpcAddTrait(reader.ReadString());
	}

	public void CallRpcChangeHealth(float healthMax)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcChangeHealth called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcChangeHealth);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(healthMax);
		SendRPCInternal(networkWriter, 0, "RpcChangeHealth");
	}

	protected static void InvokeRpcRpcChangeHealth(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChangeHealth called on server.");
			return;
		}
		((ObjectMult)obj).RpcChangeHealth(reader.ReadSingle());
	}

	public void CallRpcChangeHealthFromServer(int healthNum)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcChangeHealthFromServer called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcChangeHealthFromServer);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// Ints travel as packed uint and are cast back. For example, -5 goes on the wire as
		// 4294967291 and is read back as -5.
		networkWriter.WritePackedUInt32((uint)healthNum);
		SendRPCInternal(networkWriter, 0, "RpcChangeHealthFromServer");
	}

	protected static void InvokeRpcRpcChangeHealthFromServer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChangeHealthFromServer called on server.");
			return;
		}
		((ObjectMult)obj).RpcChangeHealthFromServer((int)reader.ReadPackedUInt32());
	}

	public void CallRpcChangeHealthMax(int healthMax)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcChangeHealthMax called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcChangeHealthMax);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The value is already an int because ChangeHealthMax and CmdChangeHealthMax truncated it.
		networkWriter.WritePackedUInt32((uint)healthMax);
		SendRPCInternal(networkWriter, 0, "RpcChangeHealthMax");
	}

	protected static void InvokeRpcRpcChangeHealthMax(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChangeHealthMax called on server.");
			return;
		}
		((ObjectMult)obj).RpcChangeHealthMax((int)reader.ReadPackedUInt32());
	}

	public void CallRpcChangePlayerHealthBar(float myHealth)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcChangePlayerHealthBar called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcChangePlayerHealthBar);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(myHealth);
		SendRPCInternal(networkWriter, 0, "RpcChangePlayerHealthBar");
	}

	protected static void InvokeRpcRpcChangePlayerHealthBar(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChangePlayerHealthBar called on server.");
			return;
		}
		((ObjectMult)obj).RpcChangePlayerHealthBar(reader.ReadSingle());
	}

	public void CallRpcDamageSimpleObject(Vector2 objectPos, int damageVal)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcDamageSimpleObject called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcDamageSimpleObject);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(objectPos);
		// The Vector2 is written before the damage value, and the handler below reads them in that
		// order.
		networkWriter.WritePackedUInt32((uint)damageVal);
		SendRPCInternal(networkWriter, 0, "RpcDamageSimpleObject");
	}

	/// <summary>
	/// A reversed read order would misinterpret the bytes, so this order must stay in step with
	/// CallRpcDamageSimpleObject.
	/// </summary>
	protected static void InvokeRpcRpcDamageSimpleObject(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcDamageSimpleObject called on server.");
			return;
		}
		((ObjectMult)obj).RpcDamageSimpleObject(reader.ReadVector2(), (int)reader.ReadPackedUInt32());
	}

	public void CallRpcDestroyInvItem(int itemNetID)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcDestroyInvItem called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcDestroyInvItem);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)itemNetID);
		SendRPCInternal(networkWriter, 0, "RpcDestroyInvItem");
	}

	protected static void InvokeRpcRpcDestroyInvItem(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcDestroyInvItem called on server.");
			return;
		}
		((ObjectMult)obj).RpcDestroyInvItem((int)reader.ReadPackedUInt32());
	}

	public void CallRpcDestroyInvItemByName(string invItemName)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcDestroyInvItemByName called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcDestroyInvItemByName);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(invItemName);
		SendRPCInternal(networkWriter, 0, "RpcDestroyInvItemByName");
	}

	protected static void InvokeRpcRpcDestroyInvItemByName(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcDestroyInvItemByName called on server.");
			return;
		}
		((ObjectMult)obj).RpcDestroyInvItemByName(reader.ReadString());
	}

	public void CallRpcEquipItem(string itemName, bool sfx)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcEquipItem called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcEquipItem);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(itemName);
		networkWriter.Write(sfx);
		SendRPCInternal(networkWriter, 0, "RpcEquipItem");
	}

	protected static void InvokeRpcRpcEquipItem(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcEquipItem called on server.");
			return;
		}
		((ObjectMult)obj).RpcEquipItem(reader.ReadString(), reader.ReadBoolean());
	}

	public void CallRpcEquipItemWithContent(string itemName, string[] itemContent, bool sfx)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcEquipItemWithContent called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcEquipItemWithContent);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(itemName);
		// String arrays use the _WriteArrayString_None and _ReadArrayString_None helper pair, so
		// the null padding from EquipItemC is carried to EquipItem2.
		Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, itemContent);
		networkWriter.Write(sfx);
		SendRPCInternal(networkWriter, 0, "RpcEquipItemWithContent");
	}

	protected static void InvokeRpcRpcEquipItemWithContent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcEquipItemWithContent called on server.");
			return;
		}
		((ObjectMult)obj).RpcEquipItemWithContent(reader.ReadString(), Unity.GeneratedNetworkCode._ReadArrayString_None(reader), reader.ReadBoolean());
	}

	/// <summary>
	/// No arguments are sent; the header, the ID and the netId alone identify the call.
	/// </summary>
	public void CallRpcHideGun()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcHideGun called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcHideGun);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcHideGun");
	}

	protected static void InvokeRpcRpcHideGun(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcHideGun called on server.");
			return;
		}
		((ObjectMult)obj).RpcHideGun();
	}

	public void CallRpcRemoveTrait(string traitName)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcRemoveTrait called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcRemoveTrait);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(traitName);
		SendRPCInternal(networkWriter, 0, "RpcRemoveTrait");
	}

	protected static void InvokeRpcRpcRemoveTrait(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcRemoveTrait called on server.");
			return;
		}
		((ObjectMult)obj).RpcRemoveTrait(reader.ReadString());
	}

	public void CallRpcUnequipArmor()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcUnequipArmor called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcUnequipArmor);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcUnequipArmor");
	}

	protected static void InvokeRpcRpcUnequipArmor(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcUnequipArmor called on server.");
			return;
		}
		((ObjectMult)obj).RpcUnequipArmor();
	}

	public void CallRpcUnequipArmorHead()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcUnequipArmorHead called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcUnequipArmorHead);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcUnequipArmorHead");
	}

	protected static void InvokeRpcRpcUnequipArmorHead(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcUnequipArmorHead called on server.");
			return;
		}
		((ObjectMult)obj).RpcUnequipArmorHead();
	}

	/// <summary>
	/// The ID for RpcIdentifySyringe, declared apart from the other k fields but used the same way.
	/// </summary>
	private static int kRpcRpcIdentifySyringe;

	/// <summary>
	/// Broadcasts from the server, but only the owning client acts on it in RpcIdentifySyringe.
	/// </summary>
	public void CallRpcIdentifySyringe(string myEffect)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcIdentifySyringe called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcIdentifySyringe);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(myEffect);
		SendRPCInternal(networkWriter, 0, "RpcIdentifySyringe");
	}

	/// <summary>
	/// Reads the single effect string written by CallRpcIdentifySyringe.
	/// </summary>
	protected static void InvokeRpcRpcIdentifySyringe(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcIdentifySyringe called on server.");
			return;
		}
		((ObjectMult)obj).RpcIdentifySyringe(reader.ReadString());
	}
}
