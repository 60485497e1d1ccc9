/*
 * Unpacks networked command messages on the server and hands them to the matching instance methods
 * of ObjectMult. Each static invoker gets the target behaviour and a NetworkReader positioned at
 * the message payload. It first checks NetworkServer.active and, on a non-server process, logs an
 * error and stops. Otherwise it casts the target to ObjectMult and passes the decoded values
 * straight into the command method. The only state shared between the steps is the reader's
 * cursor, so every read must consume the payload in exactly the order the sender wrote it.
 */
using UnityEngine;
using UnityEngine.Networking;
using Unity;

public partial class ObjectMult : NetworkBehaviour {

	/// <summary>
	/// Reads eighteen values in a fixed order; C# evaluates call arguments left to right, so the
	/// reads happen in parameter order. If the sender's write order differs even by one field,
	/// every later value comes from the wrong bytes. Each packed uint is cast to int unchecked in
	/// the default context, so a wire value of 4294967295 arrives as -1. The cast of obj throws
	/// InvalidCastException if the behaviour is not an ObjectMult.
	/// </summary>
	protected static void InvokeCmdCmdTakeItemFromPlayer(NetworkBehaviour obj, NetworkReader reader)
	{
		// NetworkServer.active is true only while this process is acting as a server, host
		// included. Without this guard, a command that reached a client would run server-side
		// logic locally.
		if (!NetworkServer.active)
		{
			// The message names the command so a misrouted call can be traced. Because the invoker
			// logs instead of throwing, the caller sees a normal return.
			Debug.LogError ("Command CmdTakeItemFromPlayer called on client.");
			// Returning before any read leaves the reader unconsumed, which is harmless because
			// nothing else in the invoker touches it afterwards.
			return;
		}
		((ObjectMult)obj).CmdTakeItemFromPlayer((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadString(), (int)reader.ReadPackedUInt32(), GeneratedNetworkCode._ReadArrayString_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), reader.ReadBoolean(), reader.ReadString(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// The payload is a single NetworkInstanceId identifying the object the failed take refers to;
	/// no item data is sent.
	/// </summary>
	protected static void InvokeCmdCmdTakeItemFromPlayerFail(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdTakeItemFromPlayerFail called on client.");
			return;
		}
		((ObjectMult)obj).CmdTakeItemFromPlayerFail(reader.ReadNetworkId());
	}

	/// <summary>
	/// After the first four values (int, int, bool, int), the next fourteen follow the same string,
	/// int, string-array, int-array, int-array, int, bool, bool, string, bool, int, bool, int, int
	/// run used by CmdTakeItemFromPlayer and CmdSpillItem. A trailing Vector2 makes nineteen values
	/// in total. Changing that shared run means changing all three invokers and their senders
	/// together.
	/// </summary>
	protected static void InvokeCmdCmdDropItem(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdDropItem called on client.");
			return;
		}
		((ObjectMult)obj).CmdDropItem((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), reader.ReadString(), (int)reader.ReadPackedUInt32(), GeneratedNetworkCode._ReadArrayString_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), reader.ReadBoolean(), reader.ReadString(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadVector2());
	}

	/// <summary>
	/// One leading int followed by the shared fourteen-value run, fifteen reads in all, with
	/// nothing after it.
	/// </summary>
	protected static void InvokeCmdCmdSpillItem(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdSpillItem called on client.");
			return;
		}
		((ObjectMult)obj).CmdSpillItem((int)reader.ReadPackedUInt32(), reader.ReadString(), (int)reader.ReadPackedUInt32(), GeneratedNetworkCode._ReadArrayString_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), reader.ReadBoolean(), reader.ReadString(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// Fifteen reads that mirror the single-item run field by field with scalars turned into
	/// arrays. The third to fifth fields are already arrays and stay as they are, and the two
	/// booleans in positions eight and nine stay single values. The arrays are read one after
	/// another, and nothing here compares their lengths.
	/// </summary>
	protected static void InvokeCmdCmdSpillMultipleItems(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdSpillMultipleItems called on client.");
			return;
		}
		((ObjectMult)obj).CmdSpillMultipleItems(GeneratedNetworkCode._ReadArrayInt32_None(reader), GeneratedNetworkCode._ReadArrayString_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), GeneratedNetworkCode._ReadArrayString_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), reader.ReadBoolean(), reader.ReadBoolean(), GeneratedNetworkCode._ReadArrayString_None(reader), GeneratedNetworkCode._ReadArrayBoolean_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), GeneratedNetworkCode._ReadArrayBoolean_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader));
	}

	/// <summary>
	/// Identifies the inventory item by a packed int; the sibling command below identifies it by a
	/// string instead.
	/// </summary>
	protected static void InvokeCmdCmdDestroyInvItem(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdDestroyInvItem called on client.");
			return;
		}
		((ObjectMult)obj).CmdDestroyInvItem((int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// Payload is one string and nothing else.
	/// </summary>
	protected static void InvokeCmdCmdDestroyInvItemByName(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdDestroyInvItemByName called on client.");
			return;
		}
		((ObjectMult)obj).CmdDestroyInvItemByName(reader.ReadString());
	}

	/// <summary>
	/// Reads a string then a boolean; swapping the order on the sending side would misread the
	/// string's length bytes.
	/// </summary>
	protected static void InvokeCmdCmdEquipItem(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdEquipItem called on client.");
			return;
		}
		((ObjectMult)obj).CmdEquipItem(reader.ReadString(), reader.ReadBoolean());
	}

	/// <summary>
	/// Same shape as CmdEquipItem with a string array inserted between the string and the boolean,
	/// so the boolean is read only after the whole array.
	/// </summary>
	protected static void InvokeCmdCmdEquipItemWithContent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdEquipItemWithContent called on client.");
			return;
		}
		((ObjectMult)obj).CmdEquipItemWithContent(reader.ReadString(), GeneratedNetworkCode._ReadArrayString_None(reader), reader.ReadBoolean());
	}

	/// <summary>
	/// Two strings come first and a NetworkInstanceId last.
	/// </summary>
	protected static void InvokeCmdCmdEquipTossItem(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdEquipTossItem called on client.");
			return;
		}
		((ObjectMult)obj).CmdEquipTossItem(reader.ReadString(), reader.ReadString(), reader.ReadNetworkId());
	}

	/// <summary>
	/// Carries no arguments, so the reader is never read after the server check.
	/// </summary>
	protected static void InvokeCmdCmdUnequipArmor(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdUnequipArmor called on client.");
			return;
		}
		((ObjectMult)obj).CmdUnequipArmor();
	}

	/// <summary>
	/// No payload; the reader is ignored.
	/// </summary>
	protected static void InvokeCmdCmdUnequipArmorHead(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdUnequipArmorHead called on client.");
			return;
		}
		((ObjectMult)obj).CmdUnequipArmorHead();
	}

	/// <summary>
	/// No payload; only the server check and the dispatch run.
	/// </summary>
	protected static void InvokeCmdCmdHideGun(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdHideGun called on client.");
			return;
		}
		((ObjectMult)obj).CmdHideGun();
	}

	/// <summary>
	/// The last value is read as a packed uint and narrowed to byte, keeping only the low eight
	/// bits, so a wire value of 300 arrives as 44.
	/// </summary>
	protected static void InvokeCmdCmdChangeHealth(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdChangeHealth called on client.");
			return;
		}
		((ObjectMult)obj).CmdChangeHealth((int)reader.ReadPackedUInt32(), reader.ReadString(), (int)reader.ReadPackedUInt32(), (byte)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// Wraps the same int, string, int, byte sequence as CmdChangeHealth between two
	/// NetworkInstanceIds, one before and one after.
	/// </summary>
	protected static void InvokeCmdCmdChangeHealthNPC(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdChangeHealthNPC called on client.");
			return;
		}
		((ObjectMult)obj).CmdChangeHealthNPC(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32(), reader.ReadString(), (int)reader.ReadPackedUInt32(), (byte)reader.ReadPackedUInt32(), reader.ReadNetworkId());
	}

	/// <summary>
	/// ReadSingle reads a fixed four-byte float rather than a packed integer, so the sender must
	/// write a float here.
	/// </summary>
	protected static void InvokeCmdCmdChangePlayerHealthBar(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdChangePlayerHealthBar called on client.");
			return;
		}
		((ObjectMult)obj).CmdChangePlayerHealthBar((float)reader.ReadSingle());
	}

	/// <summary>
	/// Single packed int payload.
	/// </summary>
	protected static void InvokeCmdCmdChangeHealthMax(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdChangeHealthMax called on client.");
			return;
		}
		((ObjectMult)obj).CmdChangeHealthMax((int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// Targets the object by NetworkInstanceId followed by a packed int.
	/// </summary>
	protected static void InvokeCmdCmdDamageObject(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdDamageObject called on client.");
			return;
		}
		((ObjectMult)obj).CmdDamageObject(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// Targets by a Vector2 position instead of an id, followed by a packed int.
	/// </summary>
	protected static void InvokeCmdCmdDamageSimpleObject(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdDamageSimpleObject called on client.");
			return;
		}
		((ObjectMult)obj).CmdDamageSimpleObject(reader.ReadVector2(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// One string payload.
	/// </summary>
	protected static void InvokeCmdCmdAddSpecialAbility(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdAddSpecialAbility called on client.");
			return;
		}
		((ObjectMult)obj).CmdAddSpecialAbility(reader.ReadString());
	}

	/// <summary>
	/// One string payload, read the same way as CmdRemoveTrait's.
	/// </summary>
	protected static void InvokeCmdCmdAddTrait(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdAddTrait called on client.");
			return;
		}
		((ObjectMult)obj).CmdAddTrait(reader.ReadString());
	}

	/// <summary>
	/// One string payload.
	/// </summary>
	protected static void InvokeCmdCmdRemoveTrait(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdRemoveTrait called on client.");
			return;
		}
		((ObjectMult)obj).CmdRemoveTrait(reader.ReadString());
	}

	/// <summary>
	/// The NetworkInstanceId is the only value read.
	/// </summary>
	protected static void InvokeCmdCmdRetrieveTraits(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdRetrieveTraits called on client.");
			return;
		}
		((ObjectMult)obj).CmdRetrieveTraits(reader.ReadNetworkId());
	}

	/// <summary>
	/// Reads string, NetworkInstanceId, bool, bool, int, five values in all.
	/// </summary>
	protected static void InvokeCmdCmdAddStatusEffect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdAddStatusEffect called on client.");
			return;
		}
		((ObjectMult)obj).CmdAddStatusEffect(reader.ReadString(), reader.ReadNetworkId(), reader.ReadBoolean(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// The CmdAddStatusEffect payload with an extra NetworkInstanceId read in front of it, so the
	/// first id read here is that extra one.
	/// </summary>
	protected static void InvokeCmdCmdAddStatusEffectNPC(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdAddStatusEffectNPC called on client.");
			return;
		}
		((ObjectMult)obj).CmdAddStatusEffectNPC(reader.ReadNetworkId(), reader.ReadString(), reader.ReadNetworkId(), reader.ReadBoolean(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// A string followed by a boolean.
	/// </summary>
	protected static void InvokeCmdCmdRemoveStatusEffect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdRemoveStatusEffect called on client.");
			return;
		}
		((ObjectMult)obj).CmdRemoveStatusEffect(reader.ReadString(), reader.ReadBoolean());
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdEnterBox(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdEnterBox called on client.");
			return;
		}
		((ObjectMult)obj).CmdEnterBox();
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdExitBox(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdExitBox called on client.");
			return;
		}
		((ObjectMult)obj).CmdExitBox();
	}

	/// <summary>
	/// A Vector3 is read as three consecutive floats, then a boolean follows.
	/// </summary>
	protected static void InvokeCmdCmdTeleport(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdTeleport called on client.");
			return;
		}
		((ObjectMult)obj).CmdTeleport(reader.ReadVector3(), reader.ReadBoolean());
	}

	/// <summary>
	/// A single Vector3.
	/// </summary>
	protected static void InvokeCmdCmdTeleportEffects(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdTeleportEffects called on client.");
			return;
		}
		((ObjectMult)obj).CmdTeleportEffects(reader.ReadVector3());
	}

	/// <summary>
	/// A single Vector3, the same layout as CmdTeleportEffects.
	/// </summary>
	protected static void InvokeCmdCmdTeleportReturnEffects(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdTeleportReturnEffects called on client.");
			return;
		}
		((ObjectMult)obj).CmdTeleportReturnEffects(reader.ReadVector3());
	}

	/// <summary>
	/// One packed int.
	/// </summary>
	protected static void InvokeCmdCmdGib(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdGib called on client.");
			return;
		}
		((ObjectMult)obj).CmdGib((int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdDisappear(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdDisappear called on client.");
			return;
		}
		((ObjectMult)obj).CmdDisappear();
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdDisappearNoDead(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdDisappearNoDead called on client.");
			return;
		}
		((ObjectMult)obj).CmdDisappearNoDead();
	}

	/// <summary>
	/// Three booleans read in sequence; their meaning is positional only.
	/// </summary>
	protected static void InvokeCmdCmdSetupDeath(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdSetupDeath called on client.");
			return;
		}
		((ObjectMult)obj).CmdSetupDeath(reader.ReadBoolean(), reader.ReadBoolean(), reader.ReadBoolean());
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdDieAfterKnockout(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdDieAfterKnockout called on client.");
			return;
		}
		((ObjectMult)obj).CmdDieAfterKnockout();
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdRespawnAsGhost(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdRespawnAsGhost called on client.");
			return;
		}
		((ObjectMult)obj).CmdRespawnAsGhost();
	}

	/// <summary>
	/// One packed int.
	/// </summary>
	protected static void InvokeCmdCmdReturnFromGhost(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdReturnFromGhost called on client.");
			return;
		}
		((ObjectMult)obj).CmdReturnFromGhost((int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// A NetworkInstanceId followed by a packed int.
	/// </summary>
	protected static void InvokeCmdCmdReturnFromGhost2(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdReturnFromGhost2 called on client.");
			return;
		}
		((ObjectMult)obj).CmdReturnFromGhost2(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// A single NetworkInstanceId.
	/// </summary>
	protected static void InvokeCmdCmdResurrectFromKnockout(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdResurrectFromKnockout called on client.");
			return;
		}
		((ObjectMult)obj).CmdResurrectFromKnockout(reader.ReadNetworkId());
	}

	/// <summary>
	/// A boolean followed by a packed int.
	/// </summary>
	protected static void InvokeCmdCmdResurrect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdResurrect called on client.");
			return;
		}
		((ObjectMult)obj).CmdResurrect(reader.ReadBoolean(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdFellInHole(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdFellInHole called on client.");
			return;
		}
		((ObjectMult)obj).CmdFellInHole();
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdRetrieveUsedChunks(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdRetrieveUsedChunks called on client.");
			return;
		}
		((ObjectMult)obj).CmdRetrieveUsedChunks();
	}

	/// <summary>
	/// Two Vector2 arrays read back to back, then a boolean; the second array starts where the
	/// first one ends.
	/// </summary>
	protected static void InvokeCmdCmdDestroyWall(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdDestroyWall called on client.");
			return;
		}
		((ObjectMult)obj).CmdDestroyWall(GeneratedNetworkCode._ReadArrayVector2_None(reader), GeneratedNetworkCode._ReadArrayVector2_None(reader), reader.ReadBoolean());
	}

	/// <summary>
	/// Three strings and then a packed int, read in that order.
	/// </summary>
	protected static void InvokeCmdCmdSendChatAnnouncement(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdSendChatAnnouncement called on client.");
			return;
		}
		((ObjectMult)obj).CmdSendChatAnnouncement(reader.ReadString(), reader.ReadString(), reader.ReadString(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// The message text is the only value read.
	/// </summary>
	protected static void InvokeCmdCmdSendChatMessage(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdSendChatMessage called on client.");
			return;
		}
		((ObjectMult)obj).CmdSendChatMessage(reader.ReadString());
	}

	/// <summary>
	/// A Vector2 followed by one packed int.
	/// </summary>
	protected static void InvokeCmdCmdOwnCheckPosition(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdOwnCheckPosition called on client.");
			return;
		}
		((ObjectMult)obj).CmdOwnCheckPosition(reader.ReadVector2(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// A NetworkInstanceId followed by three packed ints.
	/// </summary>
	protected static void InvokeCmdCmdOwnCheck(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdOwnCheck called on client.");
			return;
		}
		((ObjectMult)obj).CmdOwnCheck(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// A Vector2 followed by three packed ints, the same integer tail as CmdOwnCheck but addressed
	/// by position.
	/// </summary>
	protected static void InvokeCmdCmdOwnCheckWall(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdOwnCheckWall called on client.");
			return;
		}
		((ObjectMult)obj).CmdOwnCheckWall(reader.ReadVector2(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// A single NetworkInstanceId.
	/// </summary>
	protected static void InvokeCmdCmdOwnCheckSlaveOwners(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdOwnCheckSlaveOwners called on client.");
			return;
		}
		((ObjectMult)obj).CmdOwnCheckSlaveOwners(reader.ReadNetworkId());
	}

	/// <summary>
	/// Seven values: Vector2, four-byte float, id, string, id, bool, id. The three
	/// NetworkInstanceIds are told apart only by position.
	/// </summary>
	protected static void InvokeCmdCmdSpawnNoise(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdSpawnNoise called on client.");
			return;
		}
		((ObjectMult)obj).CmdSpawnNoise(reader.ReadVector2(), (float)reader.ReadSingle(), reader.ReadNetworkId(), reader.ReadString(), reader.ReadNetworkId(), reader.ReadBoolean(), reader.ReadNetworkId());
	}

	/// <summary>
	/// A Vector2, a NetworkInstanceId and two strings.
	/// </summary>
	protected static void InvokeCmdCmdSpawnAgent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdSpawnAgent called on client.");
			return;
		}
		((ObjectMult)obj).CmdSpawnAgent(reader.ReadVector2(), reader.ReadNetworkId(), reader.ReadString(), reader.ReadString());
	}

	/// <summary>
	/// A NetworkInstanceId followed by a packed int.
	/// </summary>
	protected static void InvokeCmdCmdPlayObjectAnim(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdPlayObjectAnim called on client.");
			return;
		}
		((ObjectMult)obj).CmdPlayObjectAnim(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdAgentFlash(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdAgentFlash called on client.");
			return;
		}
		((ObjectMult)obj).CmdAgentFlash();
	}

	/// <summary>
	/// Packed uint narrowed to byte, as in CmdChangeHealth.
	/// </summary>
	protected static void InvokeCmdCmdScreenEffect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdScreenEffect called on client.");
			return;
		}
		((ObjectMult)obj).CmdScreenEffect((byte)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdRetrieveLoadLevelStuff(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdRetrieveLoadLevelStuff called on client.");
			return;
		}
		((ObjectMult)obj).CmdRetrieveLoadLevelStuff();
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdAcceptQuest(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdAcceptQuest called on client.");
			return;
		}
		((ObjectMult)obj).CmdAcceptQuest();
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdCompleteQuest(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdCompleteQuest called on client.");
			return;
		}
		((ObjectMult)obj).CmdCompleteQuest();
	}

	/// <summary>
	/// One string payload.
	/// </summary>
	protected static void InvokeCmdCmdAddBigQuestPoints(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdAddBigQuestPoints called on client.");
			return;
		}
		((ObjectMult)obj).CmdAddBigQuestPoints(reader.ReadString());
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdFinishLevel(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdFinishLevel called on client.");
			return;
		}
		((ObjectMult)obj).CmdFinishLevel();
	}

	/// <summary>
	/// No payload.
	/// </summary>
	protected static void InvokeCmdCmdFinishLevelRealMult(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdFinishLevelRealMult called on client.");
			return;
		}
		((ObjectMult)obj).CmdFinishLevelRealMult();
	}

	/// <summary>
	/// A string followed by two string arrays read in sequence.
	/// </summary>
	protected static void InvokeCmdCmdLoadSavedClient(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError ("Command CmdLoadSavedClient called on client.");
			return;
		}
		((ObjectMult)obj).CmdLoadSavedClient(reader.ReadString(), GeneratedNetworkCode._ReadArrayString_None(reader), GeneratedNetworkCode._ReadArrayString_None(reader));
	}

}
