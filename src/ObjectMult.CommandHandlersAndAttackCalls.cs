/*
 * Carries commands for ObjectMult between clients and the server in both directions. The static
 * Invoke methods run on the server: each one refuses to act unless the server is active, then
 * reads its arguments from the incoming NetworkReader in a fixed order and calls the matching Cmd
 * method on the ObjectMult instance. The CallCmd methods run on the sending side. On a host they
 * call the Cmd method directly. On a remote client they serialize a header, a command identifier,
 * this object's netId and the arguments, then pass the message to SendCommandInternal on channel
 * 0. For each command, the order in which values are written and read must match field for field,
 * or every value after the first mismatch is misread.
 */
using Rewired;
using Unity;
using UnityEngine;
using UnityEngine.Networking;

public partial class ObjectMult : NetworkBehaviour
{
	/// <summary>
	/// Server-side dispatch for one command. It casts the receiving behaviour to ObjectMult and
	/// forwards the single string read from the message, so the object must actually be an
	/// ObjectMult or the cast throws.
	/// </summary>
	protected static void InvokeCmdCmdCharacterSelected(NetworkBehaviour obj, NetworkReader reader)
	{
		// This guard stops a client from running server-side handlers. It logs an error and drops
		// the message, so no game state changes when no server is active in this process.
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdCharacterSelected called on client.");
			return;
		}
		((ObjectMult)obj).CmdCharacterSelected(reader.ReadString());
	}

	/// <summary>
	/// Reads twelve strings, then one boolean, then two string arrays. This sequence matches the
	/// parameter list of CmdCharacterSelectedCustom, and the sender must write the values in
	/// exactly this order and with exactly these types.
	/// </summary>
	protected static void InvokeCmdCmdCharacterSelectedCustom(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdCharacterSelectedCustom called on client.");
			return;
		}
		((ObjectMult)obj).CmdCharacterSelectedCustom(reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadBoolean(), GeneratedNetworkCode._ReadArrayString_None(reader), GeneratedNetworkCode._ReadArrayString_None(reader));
	}

	protected static void InvokeCmdCmdCharacterSelectedInitial(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdCharacterSelectedInitial called on client.");
			return;
		}
		((ObjectMult)obj).CmdCharacterSelectedInitial(reader.ReadString());
	}

	/// <summary>
	/// Uses the same layout as the custom selection command except that it ends with one string
	/// array instead of two. Reading this message with the other layout would consume bytes that
	/// are not there.
	/// </summary>
	protected static void InvokeCmdCmdCharacterSelectedInitialCustom(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdCharacterSelectedInitialCustom called on client.");
			return;
		}
		((ObjectMult)obj).CmdCharacterSelectedInitialCustom(reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadBoolean(), GeneratedNetworkCode._ReadArrayString_None(reader));
	}

	/// <summary>
	/// Takes one string argument, unlike its hide counterpart below, which reads nothing from the
	/// message.
	/// </summary>
	protected static void InvokeCmdCmdForceShowCharacterSelect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdForceShowCharacterSelect called on client.");
			return;
		}
		((ObjectMult)obj).CmdForceShowCharacterSelect(reader.ReadString());
	}

	/// <summary>
	/// Has no arguments, so the reader is left unread and only the active-server check stands
	/// between the message and the handler.
	/// </summary>
	protected static void InvokeCmdCmdForceHideCharacterSelect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdForceHideCharacterSelect called on client.");
			return;
		}
		((ObjectMult)obj).CmdForceHideCharacterSelect();
	}

	protected static void InvokeCmdCmdCheckIfOnHomeBaseCharacterSelect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdCheckIfOnHomeBaseCharacterSelect called on client.");
			return;
		}
		((ObjectMult)obj).CmdCheckIfOnHomeBaseCharacterSelect();
	}

	/// <summary>
	/// Like the other argument-free handlers here, it depends entirely on which ObjectMult instance
	/// the message was addressed to.
	/// </summary>
	protected static void InvokeCmdCmdFinalCheckBeforSceneChange(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdFinalCheckBeforSceneChange called on client.");
			return;
		}
		((ObjectMult)obj).CmdFinalCheckBeforSceneChange();
	}

	protected static void InvokeCmdCmdPlayerReady(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdPlayerReady called on client.");
			return;
		}
		((ObjectMult)obj).CmdPlayerReady();
	}

	protected static void InvokeCmdCmdReadyForObjects(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdReadyForObjects called on client.");
			return;
		}
		((ObjectMult)obj).CmdReadyForObjects();
	}

	protected static void InvokeCmdCmdSwitchCameraAtExit(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdSwitchCameraAtExit called on client.");
			return;
		}
		((ObjectMult)obj).CmdSwitchCameraAtExit();
	}

	/// <summary>
	/// The value travels as a packed unsigned integer and is cast back to int. A negative value
	/// survives the round trip: -1 is sent as 4294967295 and the cast turns it back into -1.
	/// </summary>
	protected static void InvokeCmdCmdSwitchCameraForNetworkVisibility(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdSwitchCameraForNetworkVisibility called on client.");
			return;
		}
		((ObjectMult)obj).CmdSwitchCameraForNetworkVisibility((int)reader.ReadPackedUInt32());
	}

	protected static void InvokeCmdCmdDemoOver(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdDemoOver called on client.");
			return;
		}
		((ObjectMult)obj).CmdDemoOver();
	}

	protected static void InvokeCmdCmdQuitToMainMenu(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdQuitToMainMenu called on client.");
			return;
		}
		((ObjectMult)obj).CmdQuitToMainMenu();
	}

	protected static void InvokeCmdCmdExitLevel(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdExitLevel called on client.");
			return;
		}
		((ObjectMult)obj).CmdExitLevel();
	}

	protected static void InvokeCmdCmdStartWithFollowers(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdStartWithFollowers called on client.");
			return;
		}
		((ObjectMult)obj).CmdStartWithFollowers();
	}

	protected static void InvokeCmdCmdRetrieveSyringes(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdRetrieveSyringes called on client.");
			return;
		}
		((ObjectMult)obj).CmdRetrieveSyringes();
	}

	protected static void InvokeCmdCmdOpenQuestSheet(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdOpenQuestSheet called on client.");
			return;
		}
		((ObjectMult)obj).CmdOpenQuestSheet();
	}

	protected static void InvokeCmdCmdCloseQuestSheet(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdCloseQuestSheet called on client.");
			return;
		}
		((ObjectMult)obj).CmdCloseQuestSheet();
	}

	/// <summary>
	/// The packed value is narrowed to byte, so only its low eight bits reach CmdSetBool. For
	/// example, 300 arrives as 44. Senders are expected to stay within 0 to 255.
	/// </summary>
	protected static void InvokeCmdCmdSetBool(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdSetBool called on client.");
			return;
		}
		((ObjectMult)obj).CmdSetBool((byte)reader.ReadPackedUInt32(), reader.ReadBoolean());
	}

	/// <summary>
	/// Uses the same byte-key narrowing as CmdSetBool, followed by one string read in the same
	/// position as the sender wrote it.
	/// </summary>
	protected static void InvokeCmdCmdSetString(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdSetString called on client.");
			return;
		}
		((ObjectMult)obj).CmdSetString((byte)reader.ReadPackedUInt32(), reader.ReadString());
	}

	/// <summary>
	/// Reads one string and hands it unchanged to CmdDontDisconnectMe.
	/// </summary>
	protected static void InvokeCmdCmdDontDisconnectMe(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdDontDisconnectMe called on client.");
			return;
		}
		((ObjectMult)obj).CmdDontDisconnectMe(reader.ReadString());
	}

	/// <summary>
	/// Carries no payload. The handler receives only the call itself on the addressed object.
	/// </summary>
	protected static void InvokeCmdCmdPingServer(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdPingServer called on client.");
			return;
		}
		((ObjectMult)obj).CmdPingServer();
	}

	/// <summary>
	/// Sender for the walking flag. When client and server share one process it calls the handler
	/// locally; otherwise it builds the message by hand and sends it to the server.
	/// </summary>
	public void CallCmdProvideWalkingToServer(bool isWalking)
	{
		// Without an active client there is no connection to send on, so the call logs an error
		// and returns without running the handler or sending anything.
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdProvideWalkingToServer called on server.");
			return;
		}
		// On a host the server handler runs immediately in this process, with the arguments passed
		// as they are and no serialization.
		if (isServer)
		{
			CmdProvideWalkingToServer(isWalking);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		// These two shorts form the message header. Every command built in this file writes the
		// same pair first, ahead of the command identifier.
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		// The command identifier lets the server pick the matching handler. It must be written
		// right after the header and before the netId.
		networkWriter.WritePackedUInt32((uint)kCmdCmdProvideWalkingToServer);
		// The netId names which object instance the server should run the command on, so commands
		// from different objects do not collide.
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(isWalking);
		// Sends the finished buffer on channel 0. The name string identifies the command to
		// SendCommandInternal.
		base.SendCommandInternal(networkWriter, 0, "CmdProvideWalkingToServer");
	}

	/// <summary>
	/// The rotation fits in a byte but is widened and sent as a packed unsigned integer, so small
	/// values take fewer bytes on the wire.
	/// </summary>
	public void CallCmdProvideRotationToServer(byte myRotation)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdProvideRotationToServer called on server.");
			return;
		}
		if (isServer)
		{
			CmdProvideRotationToServer(myRotation);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdProvideRotationToServer);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The byte is widened to uint only for writing. The server side has to narrow it back to
		// byte.
		networkWriter.WritePackedUInt32((uint)myRotation);
		base.SendCommandInternal(networkWriter, 0, "CmdProvideRotationToServer");
	}

	/// <summary>
	/// Uses the same byte-as-packed-integer encoding as the rotation command, just under its own
	/// command identifier.
	/// </summary>
	public void CallCmdProvideInfluenceAngleToServer(byte myInfluence)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdProvideInfluenceAngleToServer called on server.");
			return;
		}
		if (isServer)
		{
			CmdProvideInfluenceAngleToServer(myInfluence);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdProvideInfluenceAngleToServer);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)myInfluence);
		base.SendCommandInternal(networkWriter, 0, "CmdProvideInfluenceAngleToServer");
	}

	/// <summary>
	/// Melee attack aimed at a networked object, identified by its NetworkInstanceId, along with a
	/// flag for the special ability.
	/// </summary>
	public void CallCmdAttackMeleeObject(NetworkInstanceId attackObjectID, bool specialAbility)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdAttackMeleeObject called on server.");
			return;
		}
		if (isServer)
		{
			CmdAttackMeleeObject(attackObjectID, specialAbility);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdAttackMeleeObject);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(attackObjectID);
		networkWriter.Write(specialAbility);
		base.SendCommandInternal(networkWriter, 0, "CmdAttackMeleeObject");
	}

	/// <summary>
	/// Unlike the player version, this carries two ids: the acting agent's id comes before the
	/// target's id, and the server relies on that order.
	/// </summary>
	public void CallCmdNPCAttackMeleeObject(NetworkInstanceId myAgentID, NetworkInstanceId attackObjectID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdNPCAttackMeleeObject called on server.");
			return;
		}
		if (isServer)
		{
			CmdNPCAttackMeleeObject(myAgentID, attackObjectID);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdNPCAttackMeleeObject);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(myAgentID);
		networkWriter.Write(attackObjectID);
		base.SendCommandInternal(networkWriter, 0, "CmdNPCAttackMeleeObject");
	}

	/// <summary>
	/// Position-aimed melee. The Vector2 is written directly, not packed, and the flag follows it.
	/// </summary>
	public void CallCmdAttackMeleePos(Vector2 aimPosition, bool specialAbility)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdAttackMeleePos called on server.");
			return;
		}
		if (isServer)
		{
			CmdAttackMeleePos(aimPosition, specialAbility);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdAttackMeleePos);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(aimPosition);
		networkWriter.Write(specialAbility);
		base.SendCommandInternal(networkWriter, 0, "CmdAttackMeleePos");
	}

	/// <summary>
	/// Writes the agent id before the aim position. Swapping the two writes would break the
	/// server's reading of both values.
	/// </summary>
	public void CallCmdNPCAttackMeleePos(NetworkInstanceId myAgentID, Vector2 aimPosition)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdNPCAttackMeleePos called on server.");
			return;
		}
		if (isServer)
		{
			CmdNPCAttackMeleePos(myAgentID, aimPosition);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdNPCAttackMeleePos);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(myAgentID);
		networkWriter.Write(aimPosition);
		base.SendCommandInternal(networkWriter, 0, "CmdNPCAttackMeleePos");
	}

	/// <summary>
	/// The bullet id is a signed int sent as a packed unsigned integer, so negative ids still
	/// round-trip through the uint cast.
	/// </summary>
	public void CallCmdAttackProjectileObject(NetworkInstanceId attackObjectID, bool specialAbility, int bulletNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdAttackProjectileObject called on server.");
			return;
		}
		if (isServer)
		{
			CmdAttackProjectileObject(attackObjectID, specialAbility, bulletNetID);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdAttackProjectileObject);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(attackObjectID);
		networkWriter.Write(specialAbility);
		// Placed after the boolean. The packed format makes small positive ids compact, while a
		// negative id expands to the full width.
		networkWriter.WritePackedUInt32((uint)bulletNetID);
		base.SendCommandInternal(networkWriter, 0, "CmdAttackProjectileObject");
	}

	/// <summary>
	/// Mirrors the object-targeted projectile command, with a position in place of the target id
	/// and the same trailing flag and bullet id.
	/// </summary>
	public void CallCmdAttackProjectilePos(Vector2 aimPosition, bool specialAbility, int bulletNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdAttackProjectilePos called on server.");
			return;
		}
		if (isServer)
		{
			CmdAttackProjectilePos(aimPosition, specialAbility, bulletNetID);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdAttackProjectilePos);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(aimPosition);
		networkWriter.Write(specialAbility);
		networkWriter.WritePackedUInt32((uint)bulletNetID);
		base.SendCommandInternal(networkWriter, 0, "CmdAttackProjectilePos");
	}

	/// <summary>
	/// Multi-shot variant that takes parallel arrays of aim positions and bullet ids. The arrays
	/// are written by the GeneratedNetworkCode helpers on either side of the boolean flag.
	/// </summary>
	public void CallCmdAttackProjectilePosMore(Vector2[] aimPosition, bool specialAbility, int[] bulletNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdAttackProjectilePosMore called on server.");
			return;
		}
		if (isServer)
		{
			CmdAttackProjectilePosMore(aimPosition, specialAbility, bulletNetID);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdAttackProjectilePosMore);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// This array write sits between the netId and the flag, so it must match the array read
		// order on the server.
		GeneratedNetworkCode._WriteArrayVector2_None(networkWriter, aimPosition);
		networkWriter.Write(specialAbility);
		GeneratedNetworkCode._WriteArrayInt32_None(networkWriter, bulletNetID);
		base.SendCommandInternal(networkWriter, 0, "CmdAttackProjectilePosMore");
	}

	/// <summary>
	/// Carries only the header, the command identifier and the netId. The server acts purely on
	/// which object sent it.
	/// </summary>
	public void CallCmdStopHoldAttack()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdStopHoldAttack called on server.");
			return;
		}
		if (isServer)
		{
			CmdStopHoldAttack();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdStopHoldAttack);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		base.SendCommandInternal(networkWriter, 0, "CmdStopHoldAttack");
	}

	/// <summary>
	/// Sends the current aim point of an ongoing hold attack as a raw Vector2.
	/// </summary>
	public void CallCmdSendHoldAttackAimPoint(Vector2 myAimPoint)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdSendHoldAttackAimPoint called on server.");
			return;
		}
		if (isServer)
		{
			CmdSendHoldAttackAimPoint(myAimPoint);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdSendHoldAttackAimPoint);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(myAimPoint);
		base.SendCommandInternal(networkWriter, 0, "CmdSendHoldAttackAimPoint");
	}

	/// <summary>
	/// Writes five arguments in parameter order. The item name is a string, the item id is packed,
	/// and the throw distance is written as a float.
	/// </summary>
	public void CallCmdThrowItem(string itemName, Vector2 aimPosition, int itemNetID, bool noMoreLeft, float throwDist)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdThrowItem called on server.");
			return;
		}
		if (isServer)
		{
			CmdThrowItem(itemName, aimPosition, itemNetID, noMoreLeft, throwDist);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdThrowItem);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The string is written first after the netId, so a null or changed name does not shift
		// the fields that follow it.
		networkWriter.Write(itemName);
		networkWriter.Write(aimPosition);
		networkWriter.WritePackedUInt32((uint)itemNetID);
		networkWriter.Write(noMoreLeft);
		// The float is written as is, with no packing, so the server reads the exact value the
		// sender passed.
		networkWriter.Write(throwDist);
		base.SendCommandInternal(networkWriter, 0, "CmdThrowItem");
	}

	/// <summary>
	/// Reports a melee hit on another agent. The target id comes first, then the knockback
	/// destination and strength, and finally the target's own position.
	/// </summary>
	public void CallCmdMeleeHitAgent(NetworkInstanceId otherAgentNetID, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdMeleeHitAgent called on server.");
			return;
		}
		if (isServer)
		{
			CmdMeleeHitAgent(otherAgentNetID, knockToPosition, knockBackStrength, otherAgentPos);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdMeleeHitAgent);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(otherAgentNetID);
		networkWriter.Write(knockToPosition);
		// The knockback strength is a signed int packed as uint. A negative strength comes back
		// unchanged after the server casts it to int.
		networkWriter.WritePackedUInt32((uint)knockBackStrength);
		networkWriter.Write(otherAgentPos);
		base.SendCommandInternal(networkWriter, 0, "CmdMeleeHitAgent");
	}

	/// <summary>
	/// Same wire layout as the agent-hit command, but it is sent under a different command
	/// identifier, so the server routes it to its own handler.
	/// </summary>
	public void CallCmdMeleeHitMelee(NetworkInstanceId otherAgentNetID, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdMeleeHitMelee called on server.");
			return;
		}
		if (isServer)
		{
			CmdMeleeHitMelee(otherAgentNetID, knockToPosition, knockBackStrength, otherAgentPos);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdMeleeHitMelee);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(otherAgentNetID);
		networkWriter.Write(knockToPosition);
		networkWriter.WritePackedUInt32((uint)knockBackStrength);
		networkWriter.Write(otherAgentPos);
		base.SendCommandInternal(networkWriter, 0, "CmdMeleeHitMelee");
	}

	/// <summary>
	/// Reports a melee hit on a networked object, sending only that object's id.
	/// </summary>
	public void CallCmdMeleeHitObjectReal(NetworkInstanceId otherObjectNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdMeleeHitObjectReal called on server.");
			return;
		}
		if (isServer)
		{
			CmdMeleeHitObjectReal(otherObjectNetID);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdMeleeHitObjectReal);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(otherObjectNetID);
		base.SendCommandInternal(networkWriter, 0, "CmdMeleeHitObjectReal");
	}

	/// <summary>
	/// Same field order as the agent hit, but the id and position describe an item rather than an
	/// agent.
	/// </summary>
	public void CallCmdMeleeHitItem(NetworkInstanceId itemNetID, Vector2 knockToPosition, int knockBackStrength, Vector2 itemPos)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdMeleeHitItem called on server.");
			return;
		}
		if (isServer)
		{
			CmdMeleeHitItem(itemNetID, knockToPosition, knockBackStrength, itemPos);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdMeleeHitItem);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(itemNetID);
		networkWriter.Write(knockToPosition);
		networkWriter.WritePackedUInt32((uint)knockBackStrength);
		networkWriter.Write(itemPos);
		base.SendCommandInternal(networkWriter, 0, "CmdMeleeHitItem");
	}

	/// <summary>
	/// A wall hit is identified only by position, since it carries no network id.
	/// </summary>
	public void CallCmdMeleeHitWall(Vector2 wallPos)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdMeleeHitWall called on server.");
			return;
		}
		if (isServer)
		{
			CmdMeleeHitWall(wallPos);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdMeleeHitWall);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(wallPos);
		base.SendCommandInternal(networkWriter, 0, "CmdMeleeHitWall");
	}

	/// <summary>
	/// Sends the hit agent's id followed by a melee type string, which the server handler receives
	/// as sent.
	/// </summary>
	public void CallCmdMeleeHitAftermath(NetworkInstanceId otherAgentNetID, string meleeType)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdMeleeHitAftermath called on server.");
			return;
		}
		if (isServer)
		{
			CmdMeleeHitAftermath(otherAgentNetID, meleeType);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdMeleeHitAftermath);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(otherAgentNetID);
		networkWriter.Write(meleeType);
		base.SendCommandInternal(networkWriter, 0, "CmdMeleeHitAftermath");
	}

	/// <summary>
	/// Bullet hit on an agent. The bullet id is placed between the target id and the knockback
	/// fields.
	/// </summary>
	public void CallCmdBulletHitAgent(NetworkInstanceId otherAgentNetID, int bulletNetID, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdBulletHitAgent called on server.");
			return;
		}
		if (isServer)
		{
			CmdBulletHitAgent(otherAgentNetID, bulletNetID, knockToPosition, knockBackStrength, otherAgentPos);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdBulletHitAgent);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(otherAgentNetID);
		networkWriter.WritePackedUInt32((uint)bulletNetID);
		networkWriter.Write(knockToPosition);
		networkWriter.WritePackedUInt32((uint)knockBackStrength);
		networkWriter.Write(otherAgentPos);
		base.SendCommandInternal(networkWriter, 0, "CmdBulletHitAgent");
	}

	/// <summary>
	/// Extends the bullet hit with a tick-end damage value, written right after the bullet id. On a
	/// host the direct call passes all six arguments without packing.
	/// </summary>
	public void CallCmdBulletHitAgentTickEnd(NetworkInstanceId otherAgentNetID, int bulletNetID, int tickEndDamage, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdBulletHitAgentTickEnd called on server.");
			return;
		}
		if (isServer)
		{
			CmdBulletHitAgentTickEnd(otherAgentNetID, bulletNetID, tickEndDamage, knockToPosition, knockBackStrength, otherAgentPos);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdBulletHitAgentTickEnd);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(otherAgentNetID);
		networkWriter.WritePackedUInt32((uint)bulletNetID);
		// Damage is packed as uint like the other ints here, so a negative amount is restored
		// exactly when the server casts it back.
		networkWriter.WritePackedUInt32((uint)tickEndDamage);
		networkWriter.Write(knockToPosition);
		networkWriter.WritePackedUInt32((uint)knockBackStrength);
		networkWriter.Write(otherAgentPos);
		base.SendCommandInternal(networkWriter, 0, "CmdBulletHitAgentTickEnd");
	}
}
