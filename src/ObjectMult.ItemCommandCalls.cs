/*
 * Sends item, fire, gas, equipment, health and damage requests from a client to the server, one
 * CallCmd method per Cmd method of the same name on ObjectMult. Each sender takes the same path:
 * it drops the call if no network client is active, runs the Cmd method directly when this
 * instance is also the server, and otherwise packs its arguments into a NetworkWriter and passes
 * it to SendCommandInternal on channel 0. The byte layout each sender writes is a contract with
 * the server-side reader for the same command id, so field order and encoding must stay in step
 * with that reader. No state is kept between calls, since each call builds its own writer.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class ObjectMult : NetworkBehaviour
{
	public void CallCmdFireAddTimesDamaged(NetworkInstanceId fireID)
	{
		// Without an active NetworkClient there is no connection to send on, so the request is
		// logged as an error and dropped, and the handler is not run locally either.
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdFireAddTimesDamaged called on server.");
			return;
		}
		// On a host the server runs in this same process, so the handler is called directly with
		// the caller's own argument objects, skipping serialization and the network round trip.
		if (isServer)
		{
			CmdFireAddTimesDamaged(fireID);
			return;
		}
		// A fresh writer per call means no bytes from an earlier command can end up in this
		// message.
		NetworkWriter writer = new NetworkWriter();
		// The leading short 0 holds the place of the message length, and the Command message type
		// follows it; every sender in this class writes these two shorts first.
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		// The command id tells the receiver which handler should decode the payload; pairing it
		// with the wrong constant would make the server read these bytes with another command's
		// layout.
		writer.WritePackedUInt32((uint)kCmdCmdFireAddTimesDamaged);
		// This object's own netId comes right after the header so the server can locate the
		// matching ObjectMult instance before reading the arguments; the NetworkIdentity is looked
		// up again on each send.
		writer.Write(GetComponent<NetworkIdentity>().netId);
		// The fire's id is the whole payload, written as a NetworkInstanceId so the server can
		// resolve it to its own object.
		writer.Write(fireID);
		// Channel 0 is used by every sender here; the name passed along is the same one used in
		// the error message above.
		SendCommandInternal(writer, 0, "CmdFireAddTimesDamaged");
	}

	/// <summary>
	/// Sends the full fire spawn request; burningObjectID is written even when noObject is true, so
	/// the server always reads the same fixed layout whatever the flags say.
	/// </summary>
	public void CallCmdSpawnFire(Vector2 firePos, NetworkInstanceId burningObjectID, bool noObject, int fireNetID, bool oilFire, bool neverGoOut)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdSpawnFire called on server.");
			return;
		}
		if (isServer)
		{
			CmdSpawnFire(firePos, burningObjectID, noObject, fireNetID, oilFire, neverGoOut);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdSpawnFire);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(firePos);
		writer.Write(burningObjectID);
		writer.Write(noObject);
		// The int id is cast to uint and packed, so small non-negative ids take few bytes, while
		// -1 becomes 4294967295 and takes the longest packed form; the reader has to cast back to
		// int to get -1 again.
		writer.WritePackedUInt32((uint)fireNetID);
		writer.Write(oilFire);
		writer.Write(neverGoOut);
		SendCommandInternal(writer, 0, "CmdSpawnFire");
	}

	/// <summary>
	/// A shorter fire request carrying only the position and the id, with none of the object or
	/// flag fields of CmdSpawnFire.
	/// </summary>
	public void CallCmdSpawnFireSimple(Vector2 firePos, int fireNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdSpawnFireSimple called on server.");
			return;
		}
		if (isServer)
		{
			CmdSpawnFireSimple(firePos, fireNetID);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdSpawnFireSimple);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(firePos);
		writer.WritePackedUInt32((uint)fireNetID);
		SendCommandInternal(writer, 0, "CmdSpawnFireSimple");
	}

	/// <summary>
	/// Layout is header, netId, the gas object's id, the position, then the contents array written
	/// by its own generated helper, in that order.
	/// </summary>
	public void CallCmdSpawnGas(NetworkInstanceId gasObjectID, Vector2 gasPos, string[] gasContentsArray)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdSpawnGas called on server.");
			return;
		}
		if (isServer)
		{
			CmdSpawnGas(gasObjectID, gasPos, gasContentsArray);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdSpawnGas);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(gasObjectID);
		writer.Write(gasPos);
		Unity.GeneratedNetworkCode.WriteSpawnGasContents(writer, gasContentsArray);
		SendCommandInternal(writer, 0, "CmdSpawnGas");
	}

	/// <summary>
	/// Asks the server to destroy a networked item, identified by its NetworkInstanceId rather than
	/// by an inventory id.
	/// </summary>
	public void CallCmdDestroyItemFromClient(NetworkInstanceId itemID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdDestroyItemFromClient called on server.");
			return;
		}
		if (isServer)
		{
			CmdDestroyItemFromClient(itemID);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdDestroyItemFromClient);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(itemID);
		SendCommandInternal(writer, 0, "CmdDestroyItemFromClient");
	}

	/// <summary>
	/// Sends two parallel arrays, item names first and their net ids second, each as its own block;
	/// on the host path both arrays go to the handler unchanged.
	/// </summary>
	public void CallCmdAddItemsPlayerStart(string[] itemArray, int[] itemNetIDArray)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdAddItemsPlayerStart called on server.");
			return;
		}
		if (isServer)
		{
			CmdAddItemsPlayerStart(itemArray, itemNetIDArray);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdAddItemsPlayerStart);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		// The names block must come before the ids block because the reader decodes them in that
		// order.
		Unity.GeneratedNetworkCode.WriteAddItemsPlayerStartItems(writer, itemArray);
		Unity.GeneratedNetworkCode.WriteAddItemsPlayerStartNetIds(writer, itemNetIDArray);
		SendCommandInternal(writer, 0, "CmdAddItemsPlayerStart");
	}

	/// <summary>
	/// Sends the starting trait names as a single array block after the netId.
	/// </summary>
	public void CallCmdAddTraitsPlayerStart(string[] traitArray)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdAddTraitsPlayerStart called on server.");
			return;
		}
		if (isServer)
		{
			CmdAddTraitsPlayerStart(traitArray);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdAddTraitsPlayerStart);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		Unity.GeneratedNetworkCode.WriteAddTraitsPlayerStartTraits(writer, traitArray);
		SendCommandInternal(writer, 0, "CmdAddTraitsPlayerStart");
	}

	/// <summary>
	/// Sends one inventory item's full description, fifteen values in the order of the parameter
	/// list.
	/// </summary>
	public void CallCmdAddItem(int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdAddItem called on server.");
			return;
		}
		if (isServer)
		{
			CmdAddItem(itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdAddItem);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		// Ids, counts, slots and codes in this method are ints cast to uint and packed, so each
		// negative value is carried as its two's-complement uint and needs the reverse cast on the
		// receiving side.
		writer.WritePackedUInt32((uint)itemNetID);
		writer.Write(itemName);
		writer.WritePackedUInt32((uint)itemCount);
		// The three array blocks sit between itemCount and slotNumber, in contents, chunks,
		// sectors order, each written by a helper named for this command.
		Unity.GeneratedNetworkCode.WriteAddItemContents(writer, contentsArray);
		Unity.GeneratedNetworkCode.WriteAddItemChunks(writer, chunksArray);
		Unity.GeneratedNetworkCode.WriteAddItemSectors(writer, sectorsArray);
		writer.WritePackedUInt32((uint)slotNumber);
		// Booleans and strings are written unpacked, in place between the packed ints; moving any
		// one of them shifts every field after it.
		writer.Write(notNew);
		writer.Write(puttingBack);
		writer.Write(itemType);
		writer.Write(isWeapon);
		writer.WritePackedUInt32((uint)tiedToItemCode);
		writer.Write(identifiedContents);
		writer.WritePackedUInt32((uint)specificChunk);
		writer.WritePackedUInt32((uint)specificSector);
		SendCommandInternal(writer, 0, "CmdAddItem");
	}

	/// <summary>
	/// Uses the same item fields as CmdAddItem, prefixed by amountAfterDrop and followed by the
	/// other agent's id as the last field.
	/// </summary>
	public void CallCmdGiveItem(int amountAfterDrop, int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector, NetworkInstanceId otherAgentID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdGiveItem called on server.");
			return;
		}
		if (isServer)
		{
			CmdGiveItem(amountAfterDrop, itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector, otherAgentID);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdGiveItem);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		// amountAfterDrop is written before itemNetID, so it is the first value after the netId.
		writer.WritePackedUInt32((uint)amountAfterDrop);
		writer.WritePackedUInt32((uint)itemNetID);
		writer.Write(itemName);
		writer.WritePackedUInt32((uint)itemCount);
		Unity.GeneratedNetworkCode.WriteGiveItemContents(writer, contentsArray);
		Unity.GeneratedNetworkCode.WriteGiveItemChunks(writer, chunksArray);
		Unity.GeneratedNetworkCode.WriteGiveItemSectors(writer, sectorsArray);
		writer.WritePackedUInt32((uint)slotNumber);
		writer.Write(notNew);
		writer.Write(puttingBack);
		writer.Write(itemType);
		writer.Write(isWeapon);
		writer.WritePackedUInt32((uint)tiedToItemCode);
		writer.Write(identifiedContents);
		writer.WritePackedUInt32((uint)specificChunk);
		writer.WritePackedUInt32((uint)specificSector);
		// The other agent is sent as a NetworkInstanceId so the server can resolve it to its own
		// object.
		writer.Write(otherAgentID);
		SendCommandInternal(writer, 0, "CmdGiveItem");
	}

	/// <summary>
	/// Matches CmdGiveItem's layout field for field and appends stoleItemCount as the final packed
	/// int.
	/// </summary>
	public void CallCmdTakeItemFromPlayer(int amountAfterDrop, int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector, NetworkInstanceId otherAgentID, int stoleItemCount)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdTakeItemFromPlayer called on server.");
			return;
		}
		if (isServer)
		{
			CmdTakeItemFromPlayer(amountAfterDrop, itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector, otherAgentID, stoleItemCount);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdTakeItemFromPlayer);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.WritePackedUInt32((uint)amountAfterDrop);
		writer.WritePackedUInt32((uint)itemNetID);
		writer.Write(itemName);
		writer.WritePackedUInt32((uint)itemCount);
		Unity.GeneratedNetworkCode.WriteTakeItemFromPlayerContents(writer, contentsArray);
		Unity.GeneratedNetworkCode.WriteTakeItemFromPlayerChunks(writer, chunksArray);
		Unity.GeneratedNetworkCode.WriteTakeItemFromPlayerSectors(writer, sectorsArray);
		writer.WritePackedUInt32((uint)slotNumber);
		writer.Write(notNew);
		writer.Write(puttingBack);
		writer.Write(itemType);
		writer.Write(isWeapon);
		writer.WritePackedUInt32((uint)tiedToItemCode);
		writer.Write(identifiedContents);
		writer.WritePackedUInt32((uint)specificChunk);
		writer.WritePackedUInt32((uint)specificSector);
		writer.Write(otherAgentID);
		// stoleItemCount comes after otherAgentID; it is the last field the reader takes.
		writer.WritePackedUInt32((uint)stoleItemCount);
		SendCommandInternal(writer, 0, "CmdTakeItemFromPlayer");
	}

	/// <summary>
	/// Carries only the other agent's id, reporting a failed take with no item data.
	/// </summary>
	public void CallCmdTakeItemFromPlayerFail(NetworkInstanceId otherAgentID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdTakeItemFromPlayerFail called on server.");
			return;
		}
		if (isServer)
		{
			CmdTakeItemFromPlayerFail(otherAgentID);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdTakeItemFromPlayerFail);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(otherAgentID);
		SendCommandInternal(writer, 0, "CmdTakeItemFromPlayerFail");
	}

	/// <summary>
	/// Adds three drop fields in front of the shared item fields (amountToDrop, amountAfterDrop,
	/// actionsAfterDrop) and a position at the end.
	/// </summary>
	public void CallCmdDropItem(int amountToDrop, int amountAfterDrop, bool actionsAfterDrop, int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector, Vector2 teleportingItemLocation)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdDropItem called on server.");
			return;
		}
		if (isServer)
		{
			CmdDropItem(amountToDrop, amountAfterDrop, actionsAfterDrop, itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector, teleportingItemLocation);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdDropItem);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		// amountToDrop precedes amountAfterDrop; swapping them would give the server the two
		// counts reversed.
		writer.WritePackedUInt32((uint)amountToDrop);
		writer.WritePackedUInt32((uint)amountAfterDrop);
		writer.Write(actionsAfterDrop);
		writer.WritePackedUInt32((uint)itemNetID);
		writer.Write(itemName);
		writer.WritePackedUInt32((uint)itemCount);
		Unity.GeneratedNetworkCode.WriteDropItemContents(writer, contentsArray);
		Unity.GeneratedNetworkCode.WriteDropItemChunks(writer, chunksArray);
		Unity.GeneratedNetworkCode.WriteDropItemSectors(writer, sectorsArray);
		writer.WritePackedUInt32((uint)slotNumber);
		writer.Write(notNew);
		writer.Write(puttingBack);
		writer.Write(itemType);
		writer.Write(isWeapon);
		writer.WritePackedUInt32((uint)tiedToItemCode);
		writer.Write(identifiedContents);
		writer.WritePackedUInt32((uint)specificChunk);
		writer.WritePackedUInt32((uint)specificSector);
		// The Vector2 goes last, written as its two floats.
		writer.Write(teleportingItemLocation);
		SendCommandInternal(writer, 0, "CmdDropItem");
	}

	/// <summary>
	/// Its layout is the same as CmdAddItem's, field for field, under a different command id.
	/// </summary>
	public void CallCmdSpillItem(int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdSpillItem called on server.");
			return;
		}
		if (isServer)
		{
			CmdSpillItem(itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdSpillItem);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.WritePackedUInt32((uint)itemNetID);
		writer.Write(itemName);
		writer.WritePackedUInt32((uint)itemCount);
		Unity.GeneratedNetworkCode.WriteSpillItemContents(writer, contentsArray);
		Unity.GeneratedNetworkCode.WriteSpillItemChunks(writer, chunksArray);
		Unity.GeneratedNetworkCode.WriteSpillItemSectors(writer, sectorsArray);
		writer.WritePackedUInt32((uint)slotNumber);
		writer.Write(notNew);
		writer.Write(puttingBack);
		writer.Write(itemType);
		writer.Write(isWeapon);
		writer.WritePackedUInt32((uint)tiedToItemCode);
		writer.Write(identifiedContents);
		writer.WritePackedUInt32((uint)specificChunk);
		writer.WritePackedUInt32((uint)specificSector);
		SendCommandInternal(writer, 0, "CmdSpillItem");
	}

	/// <summary>
	/// Sends several items as parallel arrays, one block per field, so entry i of each array
	/// describes the same item.
	/// </summary>
	public void CallCmdSpillMultipleItems(int[] itemNetID, string[] itemName, int[] itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int[] slotNumber, bool notNew, bool puttingBack, string[] itemType, bool[] isWeapon, int[] tiedToItemCode, bool[] identifiedContents, int[] specificChunk, int[] specificSector)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdSpillMultipleItems called on server.");
			return;
		}
		if (isServer)
		{
			CmdSpillMultipleItems(itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdSpillMultipleItems);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		// Each field gets its own generated helper, so there are thirteen array blocks in all.
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsNetIds(writer, itemNetID);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsNames(writer, itemName);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsCounts(writer, itemCount);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsContents(writer, contentsArray);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsChunks(writer, chunksArray);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsSectors(writer, sectorsArray);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsSlotNumbers(writer, slotNumber);
		// notNew and puttingBack are single booleans shared by every item and sit between the slot
		// numbers block and the item types block.
		writer.Write(notNew);
		writer.Write(puttingBack);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsTypes(writer, itemType);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsIsWeapon(writer, isWeapon);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsTiedToItemCodes(writer, tiedToItemCode);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsIdentifiedContents(writer, identifiedContents);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsSpecificChunks(writer, specificChunk);
		Unity.GeneratedNetworkCode.WriteSpillMultipleItemsSpecificSectors(writer, specificSector);
		SendCommandInternal(writer, 0, "CmdSpillMultipleItems");
	}

	/// <summary>
	/// Removes an inventory item by its int net id, packed as uint.
	/// </summary>
	public void CallCmdDestroyInvItem(int itemNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdDestroyInvItem called on server.");
			return;
		}
		if (isServer)
		{
			CmdDestroyInvItem(itemNetID);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdDestroyInvItem);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.WritePackedUInt32((uint)itemNetID);
		SendCommandInternal(writer, 0, "CmdDestroyInvItem");
	}

	/// <summary>
	/// Removes an inventory item by its name string instead of by id.
	/// </summary>
	public void CallCmdDestroyInvItemByName(string invItemName)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdDestroyInvItemByName called on server.");
			return;
		}
		if (isServer)
		{
			CmdDestroyInvItemByName(invItemName);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdDestroyInvItemByName);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(invItemName);
		SendCommandInternal(writer, 0, "CmdDestroyInvItemByName");
	}

	/// <summary>
	/// Sends the item name and the sound flag, in that order.
	/// </summary>
	public void CallCmdEquipItem(string itemName, bool sfx)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdEquipItem called on server.");
			return;
		}
		if (isServer)
		{
			CmdEquipItem(itemName, sfx);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdEquipItem);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(itemName);
		writer.Write(sfx);
		SendCommandInternal(writer, 0, "CmdEquipItem");
	}

	/// <summary>
	/// The content array block is written between the item name and the sound flag, matching the
	/// parameter order.
	/// </summary>
	public void CallCmdEquipItemWithContent(string itemName, string[] itemContent, bool sfx)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdEquipItemWithContent called on server.");
			return;
		}
		if (isServer)
		{
			CmdEquipItemWithContent(itemName, itemContent, sfx);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdEquipItemWithContent);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(itemName);
		Unity.GeneratedNetworkCode.WriteEquipItemWithContentContents(writer, itemContent);
		writer.Write(sfx);
		SendCommandInternal(writer, 0, "CmdEquipItemWithContent");
	}

	/// <summary>
	/// Sends two strings and then the hoisting object's id, in that order.
	/// </summary>
	public void CallCmdEquipTossItem(string itemName, string spriteName, NetworkInstanceId hoistingObjectID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdEquipTossItem called on server.");
			return;
		}
		if (isServer)
		{
			CmdEquipTossItem(itemName, spriteName, hoistingObjectID);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdEquipTossItem);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(itemName);
		writer.Write(spriteName);
		writer.Write(hoistingObjectID);
		SendCommandInternal(writer, 0, "CmdEquipTossItem");
	}

	/// <summary>
	/// Has no payload, so the message is only the header and this object's netId.
	/// </summary>
	public void CallCmdUnequipArmor()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdUnequipArmor called on server.");
			return;
		}
		if (isServer)
		{
			CmdUnequipArmor();
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdUnequipArmor);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(writer, 0, "CmdUnequipArmor");
	}

	/// <summary>
	/// Also carries no arguments; the command id alone tells it apart from CmdUnequipArmor.
	/// </summary>
	public void CallCmdUnequipArmorHead()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdUnequipArmorHead called on server.");
			return;
		}
		if (isServer)
		{
			CmdUnequipArmorHead();
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdUnequipArmorHead);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(writer, 0, "CmdUnequipArmorHead");
	}

	/// <summary>
	/// Another request without arguments, made up of the header and netId only.
	/// </summary>
	public void CallCmdHideGun()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdHideGun called on server.");
			return;
		}
		if (isServer)
		{
			CmdHideGun();
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdHideGun);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(writer, 0, "CmdHideGun");
	}

	/// <summary>
	/// Sends a health change for this object, with the damager named by a string.
	/// </summary>
	public void CallCmdChangeHealth(int healthNum, string damagerObjectName, int finalHealthNum, byte extraVar)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdChangeHealth called on server.");
			return;
		}
		if (isServer)
		{
			CmdChangeHealth(healthNum, damagerObjectName, finalHealthNum, extraVar);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdChangeHealth);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		// healthNum is cast to uint and packed; a negative change such as -10 is sent as
		// 4294967286 and comes back as -10 only after a cast to int.
		writer.WritePackedUInt32((uint)healthNum);
		writer.Write(damagerObjectName);
		writer.WritePackedUInt32((uint)finalHealthNum);
		// extraVar is a byte widened to uint without a cast, so only values 0 to 255 can occur and
		// each fits in a short packed form.
		writer.WritePackedUInt32(extraVar);
		SendCommandInternal(writer, 0, "CmdChangeHealth");
	}

	/// <summary>
	/// Same fields as CmdChangeHealth, preceded by the target agent's id and followed by the id of
	/// whoever just hit it.
	/// </summary>
	public void CallCmdChangeHealthNPC(NetworkInstanceId agentID, int healthNum, string damagerObjectName, int finalHealthNum, byte extraVar, NetworkInstanceId justHitByID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdChangeHealthNPC called on server.");
			return;
		}
		if (isServer)
		{
			CmdChangeHealthNPC(agentID, healthNum, damagerObjectName, finalHealthNum, extraVar, justHitByID);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdChangeHealthNPC);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(agentID);
		writer.WritePackedUInt32((uint)healthNum);
		writer.Write(damagerObjectName);
		writer.WritePackedUInt32((uint)finalHealthNum);
		writer.WritePackedUInt32(extraVar);
		// justHitByID is the final field, after extraVar.
		writer.Write(justHitByID);
		SendCommandInternal(writer, 0, "CmdChangeHealthNPC");
	}

	/// <summary>
	/// The health value is written as a raw four-byte float, not packed, so fractional values
	/// survive the trip.
	/// </summary>
	public void CallCmdChangePlayerHealthBar(float myHealth)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdChangePlayerHealthBar called on server.");
			return;
		}
		if (isServer)
		{
			CmdChangePlayerHealthBar(myHealth);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdChangePlayerHealthBar);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(myHealth);
		SendCommandInternal(writer, 0, "CmdChangePlayerHealthBar");
	}

	/// <summary>
	/// Sends a new maximum health as a packed int.
	/// </summary>
	public void CallCmdChangeHealthMax(int healthMax)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdChangeHealthMax called on server.");
			return;
		}
		if (isServer)
		{
			CmdChangeHealthMax(healthMax);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdChangeHealthMax);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.WritePackedUInt32((uint)healthMax);
		SendCommandInternal(writer, 0, "CmdChangeHealthMax");
	}

	/// <summary>
	/// Sends the object to damage and the amount, in that order.
	/// </summary>
	public void CallCmdDamageObject(NetworkInstanceId objectID, int damageVal)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdDamageObject called on server.");
			return;
		}
		if (isServer)
		{
			CmdDamageObject(objectID, damageVal);
			return;
		}
		NetworkWriter writer = new NetworkWriter();
		writer.Write((short)0);
		writer.Write((short)MsgType.Command);
		writer.WritePackedUInt32((uint)kCmdCmdDamageObject);
		writer.Write(GetComponent<NetworkIdentity>().netId);
		writer.Write(objectID);
		// damageVal is cast to uint before packing, so a negative value such as -5 travels as
		// 4294967291 and must be cast back to int on the server.
		writer.WritePackedUInt32((uint)damageVal);
		SendCommandInternal(writer, 0, "CmdDamageObject");
	}
}
