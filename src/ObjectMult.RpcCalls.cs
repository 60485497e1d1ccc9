/*
 * Server-side senders for the remote calls of ObjectMult: each Call method serializes one named
 * call and hands it to the networking layer, which either broadcasts it to clients (the Rpc
 * methods) or delivers it to one connection (the Target methods). Every method builds the same
 * layout in a fresh NetworkWriter: two shorts, then a packed uint32 constant identifying the call,
 * then this object's netId, then the arguments in parameter order. The receiving side reads these
 * fields sequentially, so the field order here and the order it reads in must stay identical. No
 * state survives between calls; each writer is built, sent on channel argument 0 and dropped.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;

public partial class ObjectMult : NetworkBehaviour
{
	/// <summary>
	/// Broadcasts RpcPlayerReady with no arguments; the message holds only the header, the call
	/// constant and this object's netId.
	/// </summary>
	public void CallRpcPlayerReady()
	{
		// Only a running server may send; on a client the call logs an error and returns before
		// anything is written, so the caller gets no exception and nothing goes out.
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcPlayerReady called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		// These two header shorts are written before the call constant in every method of this
		// class; the Rpc and Target methods use the same pair of values.
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// The constant selects which handler runs on the receiver; its value must match the one
		// the receiving side uses for the same call, or the message will reach the wrong handler
		// or none.
		networkWriter.WritePackedUInt32((uint)kRpcRpcPlayerReady);
		// The netId lets receivers find this object's instance. It is fetched again on every send,
		// so the object must still carry a NetworkIdentity.
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The string name is passed alongside the writer and does not appear in the written
		// payload.
		SendRPCInternal(networkWriter, 0, "RpcPlayerReady");
	}

	public void CallRpcRealAwake()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcRealAwake called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcRealAwake);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcRealAwake");
	}

	/// <summary>
	/// Same header-only shape as the other argument-less broadcasts; only the call constant and
	/// name differ.
	/// </summary>
	public void CallRpcSwitchCameraAtExit()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSwitchCameraAtExit called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSwitchCameraAtExit);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcSwitchCameraAtExit");
	}

	/// <summary>
	/// Adds one bool after the netId, so this message is one field longer than the header-only
	/// calls.
	/// </summary>
	public void CallRpcAllDead(bool suicided)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcAllDead called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcAllDead);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The bool comes after the netId, which fixes where the receiver must read it.
		networkWriter.Write(suicided);
		SendRPCInternal(networkWriter, 0, "RpcAllDead");
	}

	/// <summary>
	/// Same shape as CallRpcAllDead: header, constant, netId, then a single bool.
	/// </summary>
	public void CallRpcSuicide(bool demoOver)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSuicide called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSuicide);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(demoOver);
		SendRPCInternal(networkWriter, 0, "RpcSuicide");
	}

	public void CallRpcFadeOut()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcFadeOut called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcFadeOut);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcFadeOut");
	}

	public void CallRpcNextLevel()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcNextLevel called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcNextLevel);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcNextLevel");
	}

	public void CallRpcContinueGame()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcContinueGame called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcContinueGame);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcContinueGame");
	}

	public void CallRpcFloorComplete()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcFloorComplete called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcFloorComplete);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcFloorComplete");
	}

	/// <summary>
	/// The level number is sent as a packed unsigned value rather than a fixed-width int.
	/// </summary>
	public void CallRpcRestartGame(int myLevel)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcRestartGame called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcRestartGame);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The cast is unchecked, so a negative level survives only if the receiver casts back to
		// int. For example, -1 becomes 4294967295, which takes the widest packed form, while a
		// small value such as 3 takes the narrowest.
		networkWriter.WritePackedUInt32((uint)myLevel);
		SendRPCInternal(networkWriter, 0, "RpcRestartGame");
	}

	public void CallRpcQuitToMainMenu()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcQuitToMainMenu called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcQuitToMainMenu);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcQuitToMainMenu");
	}

	/// <summary>
	/// Sends a bool followed by a string; the receiver must read them in that order.
	/// </summary>
	public void CallRpcCantPressGameplayButtons(bool cantPress, string myType)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcCantPressGameplayButtons called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCantPressGameplayButtons);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(cantPress);
		// The string follows the bool; changing the order of these two writes would break decoding
		// on clients.
		networkWriter.Write(myType);
		SendRPCInternal(networkWriter, 0, "RpcCantPressGameplayButtons");
	}

	/// <summary>
	/// The player colour goes through the same unchecked int-to-uint cast as the level in
	/// CallRpcRestartGame, so negative values round-trip only when they are cast back.
	/// </summary>
	public void CallRpcClearPlayerData(int playerColor)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcClearPlayerData called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcClearPlayerData);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)playerColor);
		SendRPCInternal(networkWriter, 0, "RpcClearPlayerData");
	}

	/// <summary>
	/// Carries a selector byte and the value to apply.
	/// </summary>
	public void CallRpcSetBool(byte boolType, bool setting)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetBool called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetBool);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The byte is widened and written packed, not as a raw byte, so the receiver must read a
		// packed uint32 here. A selector of 5, for instance, goes out as packed 5.
		networkWriter.WritePackedUInt32(boolType);
		networkWriter.Write(setting);
		SendRPCInternal(networkWriter, 0, "RpcSetBool");
	}

	/// <summary>
	/// Mirrors CallRpcSetBool but carries a string value instead of a bool.
	/// </summary>
	public void CallRpcSetString(byte stringType, string setting)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetString called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetString);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// As in CallRpcSetBool, the selector byte is written packed, and the string follows it.
		networkWriter.WritePackedUInt32(stringType);
		networkWriter.Write(setting);
		SendRPCInternal(networkWriter, 0, "RpcSetString");
	}

	/// <summary>
	/// Sends the player's unique ID string after the netId.
	/// </summary>
	public void CallRpcDisconnectNotify(string playerUniqueID)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcDisconnectNotify called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcDisconnectNotify);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(playerUniqueID);
		SendRPCInternal(networkWriter, 0, "RpcDisconnectNotify");
	}

	/// <summary>
	/// Its payload is identical to CallRpcDisconnectNotify's; only the call constant and name tell
	/// the two apart on the receiver.
	/// </summary>
	public void CallRpcDisconnectNotify2(string playerUniqueID)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcDisconnectNotify2 called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcDisconnectNotify2);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(playerUniqueID);
		SendRPCInternal(networkWriter, 0, "RpcDisconnectNotify2");
	}

	/// <summary>
	/// Writes the ID string first and then the method number, packed through the same unchecked
	/// int-to-uint cast as the other int arguments.
	/// </summary>
	public void CallRpcSuccessfulReconnect(string playerUniqueID, int methodUsed)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSuccessfulReconnect called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSuccessfulReconnect);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(playerUniqueID);
		networkWriter.WritePackedUInt32((uint)methodUsed);
		SendRPCInternal(networkWriter, 0, "RpcSuccessfulReconnect");
	}

	/// <summary>
	/// A header-only broadcast, with nothing written after the netId.
	/// </summary>
	public void CallRpcServerQuit()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcServerQuit called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcServerQuit);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcServerQuit");
	}

	/// <summary>
	/// Another header-only broadcast; the receiver acts only on which call this is.
	/// </summary>
	public void CallRpcStartEndingCinematic()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcStartEndingCinematic called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcStartEndingCinematic);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcStartEndingCinematic");
	}

	/// <summary>
	/// Targeted call: the message is sent only to targetConnection instead of to every client. It
	/// carries one agent's netId followed by an array of instance ids.
	/// </summary>
	public void CallTargetRetrieveAllSlaveOwners(NetworkConnection targetConnection, NetworkInstanceId myAgentID, NetworkInstanceId[] slaveOwnerArray)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveAllSlaveOwners called on client.");
			return;
		}
		// Also rejects a target connection of type ULocalConnectionToServer, logging and returning
		// before a writer is created. This check runs only after the server-active check.
		if (targetConnection is ULocalConnectionToServer)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveAllSlaveOwners called on connection to server");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kTargetRpcTargetRetrieveAllSlaveOwners);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The agent id is written as a NetworkInstanceId, directly after this object's own netId,
		// so the message carries two ids in a row.
		networkWriter.Write(myAgentID);
		// The array is written through a helper on Unity.GeneratedNetworkCode with the same
		// writer, after the agent id.
		Unity.GeneratedNetworkCode._WriteArrayNetworkInstanceId_None(networkWriter, slaveOwnerArray);
		SendTargetRPCInternal(targetConnection, networkWriter, 0, "TargetRetrieveAllSlaveOwners");
	}

	/// <summary>
	/// Same shape as CallTargetRetrieveAllSlaveOwners, but the payload after the agent id is a
	/// string array.
	/// </summary>
	public void CallTargetRetrieveTraits(NetworkConnection targetConnection, NetworkInstanceId myAgentID, string[] traitArray)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveTraits called on client.");
			return;
		}
		if (targetConnection is ULocalConnectionToServer)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveTraits called on connection to server");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kTargetRpcTargetRetrieveTraits);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(myAgentID);
		// The string array goes through gtv on Unity.GeneratedNetworkCode, sharing this writer.
		Unity.GeneratedNetworkCode.gtv(networkWriter, traitArray);
		SendTargetRPCInternal(targetConnection, networkWriter, 0, "TargetRetrieveTraits");
	}

	/// <summary>
	/// Sends an array of shorts to one connection, with no other argument after the netId.
	/// </summary>
	public void CallTargetRetrieveUsedChunks(NetworkConnection targetConnection, short[] usedChunksArray)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveUsedChunks called on client.");
			return;
		}
		if (targetConnection is ULocalConnectionToServer)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveUsedChunks called on connection to server");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kTargetRpcTargetRetrieveUsedChunks);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		Unity.GeneratedNetworkCode._WriteArrayInt16_None(networkWriter, usedChunksArray);
		SendTargetRPCInternal(targetConnection, networkWriter, 0, "TargetRetrieveUsedChunks");
	}

	/// <summary>
	/// Sends one connection a large batch of level data in a single message. After the gameState
	/// value come fifteen arrays in a fixed order, then one bool. The receiver has to read them in
	/// exactly this sequence, so adding, removing or reordering a parameter means changing both
	/// sides together.
	/// </summary>
	public void CallTargetRetrieveLoadLevelStuff(NetworkConnection targetConnection, int gameState, Vector2[] destroyedWallArray, Vector2[] lakeArray, Vector2[] lakeLightArray, Vector2[] changedLakeColorArray, byte[] changedLakeColorByteArray, Vector2[] waterArray, Vector2[] oilArray, Vector2[] oozeArray, Vector2[] doorPositionsArray, Vector2[] windowPositionsNSArray, Vector2[] windowPositionsEWArray, string[] simpleObjectArray, Vector2[] simpleObjectPositionArray, int[] lightsOffArray, string[] challengesArray, bool charactersExceed)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveLoadLevelStuff called on client.");
			return;
		}
		if (targetConnection is ULocalConnectionToServer)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveLoadLevelStuff called on connection to server");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kTargetRpcTargetRetrieveLoadLevelStuff);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// gameState uses the same unchecked int-to-uint packed cast as the other int arguments.
		networkWriter.WritePackedUInt32((uint)gameState);
		// Each Vector2 array is passed to its own helper on Unity.GeneratedNetworkCode. Each write
		// appends to the same writer, so position in the list is all that separates one array from
		// the next.
		Unity.GeneratedNetworkCode.grq(networkWriter, destroyedWallArray);
		Unity.GeneratedNetworkCode.grr(networkWriter, lakeArray);
		Unity.GeneratedNetworkCode.grs(networkWriter, lakeLightArray);
		Unity.GeneratedNetworkCode.grt(networkWriter, changedLakeColorArray);
		// The byte array is the only array written directly with WriteBytesFull instead of a
		// helper. It sits between changedLakeColorArray and waterArray in the stream.
		networkWriter.WriteBytesFull(changedLakeColorByteArray);
		Unity.GeneratedNetworkCode.gru(networkWriter, waterArray);
		Unity.GeneratedNetworkCode.grv(networkWriter, oilArray);
		Unity.GeneratedNetworkCode.grw(networkWriter, oozeArray);
		Unity.GeneratedNetworkCode.grx(networkWriter, doorPositionsArray);
		Unity.GeneratedNetworkCode.gry(networkWriter, windowPositionsNSArray);
		Unity.GeneratedNetworkCode.grz(networkWriter, windowPositionsEWArray);
		Unity.GeneratedNetworkCode.gtw(networkWriter, simpleObjectArray);
		Unity.GeneratedNetworkCode.gsa(networkWriter, simpleObjectPositionArray);
		// The int array of light data comes after the object names and positions and before the
		// challenges strings.
		Unity.GeneratedNetworkCode.gtc(networkWriter, lightsOffArray);
		Unity.GeneratedNetworkCode.gtx(networkWriter, challengesArray);
		// The trailing bool is the last field; the receiver reads it only after consuming every
		// array.
		networkWriter.Write(charactersExceed);
		SendTargetRPCInternal(targetConnection, networkWriter, 0, "TargetRetrieveLoadLevelStuff");
	}

	/// <summary>
	/// A targeted call with no payload: only the header, the constant and the netId.
	/// </summary>
	public void CallTargetGotAllQuests(NetworkConnection targetConnection)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("TargetRPC Function TargetGotAllQuests called on client.");
			return;
		}
		if (targetConnection is ULocalConnectionToServer)
		{
			Debug.LogError("TargetRPC Function TargetGotAllQuests called on connection to server");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kTargetRpcTargetGotAllQuests);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendTargetRPCInternal(targetConnection, networkWriter, 0, "TargetGotAllQuests");
	}

	/// <summary>
	/// Sends one quest description to one connection: a count, a type string, five instance ids,
	/// six strings and seven packed ints, in that fixed order.
	/// </summary>
	public void CallTargetRetrieveQuests(NetworkConnection targetConnection, int totalNumQuests, string questType, NetworkInstanceId questGiverID, NetworkInstanceId questEnderID, NetworkInstanceId questTarget1ID, NetworkInstanceId questTarget2ID, NetworkInstanceId questTarget3ID, string questTargetName1, string questTargetName2, string questTargetName3, string startingItemName, string rewardItemName, string targetItemName, int questSlotNum, int startingItemCount, int rewardItemCount, int chunkTarget, int chosenChunkID, int triggerPoint, int extraVar)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveQuests called on client.");
			return;
		}
		if (targetConnection is ULocalConnectionToServer)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveQuests called on connection to server");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kTargetRpcTargetRetrieveQuests);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// totalNumQuests comes first, before the quest type string.
		networkWriter.WritePackedUInt32((uint)totalNumQuests);
		networkWriter.Write(questType);
		// The five NetworkInstanceId fields follow the type string in giver, ender, target 1, 2, 3
		// order.
		networkWriter.Write(questGiverID);
		networkWriter.Write(questEnderID);
		networkWriter.Write(questTarget1ID);
		networkWriter.Write(questTarget2ID);
		networkWriter.Write(questTarget3ID);
		networkWriter.Write(questTargetName1);
		networkWriter.Write(questTargetName2);
		networkWriter.Write(questTargetName3);
		networkWriter.Write(startingItemName);
		networkWriter.Write(rewardItemName);
		networkWriter.Write(targetItemName);
		// From here every int goes through the unchecked uint cast, so negative values come back
		// only if the receiver casts them back to int.
		networkWriter.WritePackedUInt32((uint)questSlotNum);
		networkWriter.WritePackedUInt32((uint)startingItemCount);
		networkWriter.WritePackedUInt32((uint)rewardItemCount);
		networkWriter.WritePackedUInt32((uint)chunkTarget);
		networkWriter.WritePackedUInt32((uint)chosenChunkID);
		networkWriter.WritePackedUInt32((uint)triggerPoint);
		// extraVar is the last field written before the send.
		networkWriter.WritePackedUInt32((uint)extraVar);
		SendTargetRPCInternal(targetConnection, networkWriter, 0, "TargetRetrieveQuests");
	}

	/// <summary>
	/// A targeted call with no payload beyond the netId.
	/// </summary>
	public void CallTargetCheckIfOnHomeBaseCharacterSelect(NetworkConnection targetConnection)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("TargetRPC Function TargetCheckIfOnHomeBaseCharacterSelect called on client.");
			return;
		}
		if (targetConnection is ULocalConnectionToServer)
		{
			Debug.LogError("TargetRPC Function TargetCheckIfOnHomeBaseCharacterSelect called on connection to server");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kTargetRpcTargetCheckIfOnHomeBaseCharacterSelect);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendTargetRPCInternal(targetConnection, networkWriter, 0, "TargetCheckIfOnHomeBaseCharacterSelect");
	}

	/// <summary>
	/// Sends four strings to one connection, ordered player 1 through player 4.
	/// </summary>
	public void CallTargetSetNewCharacterEveryLevel(NetworkConnection targetConnection, string player1Char, string player2Char, string player3Char, string player4Char)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("TargetRPC Function TargetSetNewCharacterEveryLevel called on client.");
			return;
		}
		if (targetConnection is ULocalConnectionToServer)
		{
			Debug.LogError("TargetRPC Function TargetSetNewCharacterEveryLevel called on connection to server");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kTargetRpcTargetSetNewCharacterEveryLevel);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The receiver tells the players apart only by position, so this order must match the
		// order in which it reads them.
		networkWriter.Write(player1Char);
		networkWriter.Write(player2Char);
		networkWriter.Write(player3Char);
		networkWriter.Write(player4Char);
		SendTargetRPCInternal(targetConnection, networkWriter, 0, "TargetSetNewCharacterEveryLevel");
	}

	/// <summary>
	/// Sends two string arrays to one connection, colours first and then effects.
	/// </summary>
	public void CallTargetRetrieveSyringes(NetworkConnection targetConnection, string[] colorArray, string[] effectArray)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveSyringes called on client.");
			return;
		}
		if (targetConnection is ULocalConnectionToServer)
		{
			Debug.LogError("TargetRPC Function TargetRetrieveSyringes called on connection to server");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kTargetRpcTargetRetrieveSyringes);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The two arrays are written by different helpers, guh and then guj, into the same writer,
		// and the receiver must read them in that order.
		Unity.GeneratedNetworkCode.guh(networkWriter, colorArray);
		Unity.GeneratedNetworkCode.guj(networkWriter, effectArray);
		SendTargetRPCInternal(targetConnection, networkWriter, 0, "TargetRetrieveSyringes");
	}
}
