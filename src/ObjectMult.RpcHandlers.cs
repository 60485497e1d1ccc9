/*
 * Turns incoming client RPC messages for ObjectMult into calls on its instance methods. Each
 * static stub has the (NetworkBehaviour, NetworkReader) shape UNET uses for RPC handlers. With an
 * active client, it casts obj to ObjectMult, reads the arguments from the reader in parameter
 * order, and calls the method whose name is the stub's name without the InvokeRpc prefix. Without
 * an active client, it logs an error instead. The stubs share no state: each one is tied only to
 * the byte layout it expects, which has to match what the sending side wrote. The Target stubs
 * near the end supply their connection locally rather than reading it from the payload.
 */
using System;
using Unity;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Rewired;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class ObjectMult : NetworkBehaviour
{
	/// <summary>
	/// Reads a string and then a bool, and hands both to RpcSay. C# evaluates call arguments left
	/// to right, so the reads run in parameter order. That order must match the order the sender
	/// wrote them; otherwise the bool would be decoded from string bytes.
	/// </summary>
	protected static void InvokeRpcRpcSay(NetworkBehaviour obj, NetworkReader reader)
	{
		// NetworkClient.active is true on any running client, including the local client of a
		// host, so on a host this path runs the RPC. Only a process with no active client takes
		// the error branch.
		if (!NetworkClient.active)
		{
			// The error branch logs and returns without touching the reader, so the payload stays
			// unread and RpcSay is never called.
			Debug.LogError("RPC RpcSay called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSay(reader.ReadString(), reader.ReadBoolean());
		}
	}

	/// <summary>
	/// Same payload layout as the RpcSay stub, a string followed by a bool, but dispatched to
	/// RpcSayDialogue.
	/// </summary>
	protected static void InvokeRpcRpcSayDialogue(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSayDialogue called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSayDialogue(reader.ReadString(), reader.ReadBoolean());
		}
	}

	/// <summary>
	/// Three strings come off the stream before the int, so the int must be the fourth value
	/// written. ReadPackedUInt32 decodes a variable-length unsigned value in which small numbers
	/// take fewer bytes. The (int) cast is unchecked by default: a decoded 5 stays 5, while
	/// 4294967295 arrives as -1.
	/// </summary>
	protected static void InvokeRpcRpcSendChatAnnouncement(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSendChatAnnouncement called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSendChatAnnouncement(reader.ReadString(), reader.ReadString(), reader.ReadString(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// The only value read is one string; this stub never checks whether bytes remain after it.
	/// </summary>
	protected static void InvokeRpcRpcSendChatMessage(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSendChatMessage called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSendChatMessage(reader.ReadString());
		}
	}

	/// <summary>
	/// ReadNetworkId yields a NetworkInstanceId, the network identity number of a spawned object,
	/// not a reference to it; this stub does no lookup. The int after it uses the same packed
	/// decoding and unchecked cast as the chat announcement stub.
	/// </summary>
	protected static void InvokeRpcRpcSetRel(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetRel called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSetRel(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Reads one packed int and nothing else, while the matching Off stub below reads no arguments
	/// at all.
	/// </summary>
	protected static void InvokeRpcRpcSetGangMugging(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetGangMugging called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSetGangMugging((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Takes no arguments: the reader is passed in but never read, so any bytes it holds are
	/// ignored.
	/// </summary>
	protected static void InvokeRpcRpcSetGangMuggingOff(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetGangMuggingOff called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSetGangMuggingOff();
		}
	}

	/// <summary>
	/// Like the other parameterless stubs, this one only guards and casts. The cast throws
	/// InvalidCastException if obj is another NetworkBehaviour type. A null obj passes the cast but
	/// fails with NullReferenceException at the call.
	/// </summary>
	protected static void InvokeRpcRpcSetCopBotAccosting(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetCopBotAccosting called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSetCopBotAccosting();
		}
	}

	protected static void InvokeRpcRpcSetCopBotAccostingOff(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetCopBotAccostingOff called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSetCopBotAccostingOff();
		}
	}

	/// <summary>
	/// Reads an object id and then a packed int, the same pair and order as the RpcSetRel stub, so
	/// the sender must write the id first.
	/// </summary>
	protected static void InvokeRpcRpcPlayObjectAnim(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcPlayObjectAnim called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcPlayObjectAnim(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
		}
	}

	protected static void InvokeRpcRpcAgentFlash(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAgentFlash called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcAgentFlash();
		}
	}

	/// <summary>
	/// The (byte) cast keeps only the low eight bits of the decoded value: 7 stays 7, but 300
	/// becomes 44 (300 minus 256). Only values from 0 to 255 arrive unchanged.
	/// </summary>
	protected static void InvokeRpcRpcScreenEffect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcScreenEffect called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcScreenEffect((byte)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// GeneratedNetworkCode._ReadArrayVector2_None consumes a whole Vector2 array before ReadString
	/// runs, so the string has to follow the array's last element on the wire.
	/// </summary>
	protected static void InvokeRpcRpcChangeLakeColor(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChangeLakeColor called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcChangeLakeColor(GeneratedNetworkCode._ReadArrayVector2_None(reader), reader.ReadString());
		}
	}

	/// <summary>
	/// Differs from the previous stub only in its second value. ReadBytesAndSize reads a length
	/// prefix and then that many raw bytes, in place of a string.
	/// </summary>
	protected static void InvokeRpcRpcChangeLakeColor2(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcChangeLakeColor2 called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcChangeLakeColor2(GeneratedNetworkCode._ReadArrayVector2_None(reader), reader.ReadBytesAndSize());
		}
	}

	protected static void InvokeRpcRpcAcceptQuest(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAcceptQuest called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcAcceptQuest();
		}
	}

	/// <summary>
	/// The reads come in a mixed order: string, packed int, object id, string. Each read advances
	/// the shared reader, so moving one argument on the sending side would shift every later value.
	/// </summary>
	protected static void InvokeRpcRpcPlayQuestNotification(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcPlayQuestNotification called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcPlayQuestNotification(reader.ReadString(), (int)reader.ReadPackedUInt32(), reader.ReadNetworkId(), reader.ReadString());
		}
	}

	protected static void InvokeRpcRpcUpdateQuest(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcUpdateQuest called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcUpdateQuest(reader.ReadString());
		}
	}

	/// <summary>
	/// Reads the object id first and the string second.
	/// </summary>
	protected static void InvokeRpcRpcCreateBigQuestMarker(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCreateBigQuestMarker called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcCreateBigQuestMarker(reader.ReadNetworkId(), reader.ReadString());
		}
	}

	/// <summary>
	/// RpcUnlock, RpcUnlockAll and RpcUnlockProgressAll all read two strings in the same order. The
	/// three stubs differ only in which instance method receives them.
	/// </summary>
	protected static void InvokeRpcRpcUnlock(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcUnlock called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcUnlock(reader.ReadString(), reader.ReadString());
		}
	}

	protected static void InvokeRpcRpcUnlockAll(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcUnlockAll called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcUnlockAll(reader.ReadString(), reader.ReadString());
		}
	}

	protected static void InvokeRpcRpcUnlockProgressAll(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcUnlockProgressAll called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcUnlockProgressAll(reader.ReadString(), reader.ReadString());
		}
	}

	/// <summary>
	/// The packed value is cast to int without a check, so a large decoded number reaches
	/// RpcAddNuggets as a negative count.
	/// </summary>
	protected static void InvokeRpcRpcAddNuggets(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAddNuggets called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcAddNuggets((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Reads a string and then a packed int; the int can come back negative through the unchecked
	/// cast, as in RpcAddNuggets.
	/// </summary>
	protected static void InvokeRpcRpcAddSkillPoints(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAddSkillPoints called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcAddSkillPoints(reader.ReadString(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Same string-then-int layout as RpcAddSkillPoints, dispatched to RpcAddToStatInt.
	/// </summary>
	protected static void InvokeRpcRpcAddToStatInt(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAddToStatInt called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcAddToStatInt(reader.ReadString(), (int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Reads a string followed by a bool, the bool counterpart of RpcAddToStatInt.
	/// </summary>
	protected static void InvokeRpcRpcAddToStatBool(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAddToStatBool called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcAddToStatBool(reader.ReadString(), reader.ReadBoolean());
		}
	}

	protected static void InvokeRpcRpcLevelFeelingEvent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcLevelFeelingEvent called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcLevelFeelingEvent((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// ReadVector3 reads one full Vector3, x then y then z, and that is the entire payload.
	/// </summary>
	protected static void InvokeRpcRpcSpawnBombFalling(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSpawnBombFalling called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSpawnBombFalling(reader.ReadVector3());
		}
	}

	protected static void InvokeRpcRpcEndLevelFeeling(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcEndLevelFeeling called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcEndLevelFeeling();
		}
	}

	protected static void InvokeRpcRpcStopClock(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcStopClock called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcStopClock();
		}
	}

	/// <summary>
	/// Takes no arguments; only the client guard and the cast run before the call.
	/// </summary>
	protected static void InvokeRpcRpcWaitForEveryoneToFinishLevelTimeout(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcWaitForEveryoneToFinishLevelTimeout called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcWaitForEveryoneToFinishLevelTimeout();
		}
	}

	protected static void InvokeRpcRpcFinishLevel(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcFinishLevel called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcFinishLevel();
		}
	}

	protected static void InvokeRpcRpcFinishLevelAll(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcFinishLevelAll called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcFinishLevelAll();
		}
	}

	/// <summary>
	/// Reads a string and then two string arrays. Each array read consumes all of its elements
	/// before the next begins, so the second array starts right after the first array's last
	/// string.
	/// </summary>
	protected static void InvokeRpcRpcLoadSavedClient(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcLoadSavedClient called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcLoadSavedClient(reader.ReadString(), GeneratedNetworkCode._ReadArrayString_None(reader), GeneratedNetworkCode._ReadArrayString_None(reader));
		}
	}

	protected static void InvokeRpcRpcCharacterSelected(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCharacterSelected called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcCharacterSelected(reader.ReadString());
		}
	}

	/// <summary>
	/// Reads 15 values: twelve strings, one bool, then two string arrays, in that order. The twelve
	/// strings are purely positional. A sender that wrote them in another order would hand each
	/// value to the wrong parameter without any read failing.
	/// </summary>
	protected static void InvokeRpcRpcCharacterSelectedCustom(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCharacterSelectedCustom called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcCharacterSelectedCustom(reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadBoolean(), GeneratedNetworkCode._ReadArrayString_None(reader), GeneratedNetworkCode._ReadArrayString_None(reader));
		}
	}

	/// <summary>
	/// Reads a single bool.
	/// </summary>
	protected static void InvokeRpcRpcCharactersExceed(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCharactersExceed called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcCharactersExceed(reader.ReadBoolean());
		}
	}

	protected static void InvokeRpcRpcForceShowCharacterSelect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcForceShowCharacterSelect called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcForceShowCharacterSelect();
		}
	}

	protected static void InvokeRpcRpcForceHideCharacterSelect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcForceHideCharacterSelect called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcForceHideCharacterSelect();
		}
	}

	protected static void InvokeRpcRpcFinalCheckBeforSceneChange(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcFinalCheckBeforSceneChange called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcFinalCheckBeforSceneChange();
		}
	}

	protected static void InvokeRpcRpcCancelFinalCheckBeforeSceneChange(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCancelFinalCheckBeforeSceneChange called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcCancelFinalCheckBeforeSceneChange();
		}
	}

	protected static void InvokeRpcRpcLevelTransition(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcLevelTransition called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcLevelTransition();
		}
	}

	protected static void InvokeRpcRpcPlayerReady(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcPlayerReady called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcPlayerReady();
		}
	}

	protected static void InvokeRpcRpcRealAwake(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcRealAwake called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcRealAwake();
		}
	}

	protected static void InvokeRpcRpcSwitchCameraAtExit(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSwitchCameraAtExit called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSwitchCameraAtExit();
		}
	}

	/// <summary>
	/// Reads a single bool, passed straight to RpcAllDead.
	/// </summary>
	protected static void InvokeRpcRpcAllDead(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAllDead called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcAllDead(reader.ReadBoolean());
		}
	}

	/// <summary>
	/// Same single-bool payload as RpcAllDead, dispatched to RpcSuicide.
	/// </summary>
	protected static void InvokeRpcRpcSuicide(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSuicide called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSuicide(reader.ReadBoolean());
		}
	}

	protected static void InvokeRpcRpcFadeOut(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcFadeOut called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcFadeOut();
		}
	}

	protected static void InvokeRpcRpcNextLevel(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcNextLevel called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcNextLevel();
		}
	}

	protected static void InvokeRpcRpcContinueGame(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcContinueGame called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcContinueGame();
		}
	}

	protected static void InvokeRpcRpcFloorComplete(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcFloorComplete called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcFloorComplete();
		}
	}

	/// <summary>
	/// Reads one packed int, which is subject to the same unchecked int cast as the other packed
	/// values.
	/// </summary>
	protected static void InvokeRpcRpcRestartGame(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcRestartGame called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcRestartGame((int)reader.ReadPackedUInt32());
		}
	}

	protected static void InvokeRpcRpcQuitToMainMenu(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcQuitToMainMenu called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcQuitToMainMenu();
		}
	}

	/// <summary>
	/// Reads the bool first and then the string, the reverse of the RpcSay layout.
	/// </summary>
	protected static void InvokeRpcRpcCantPressGameplayButtons(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcCantPressGameplayButtons called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcCantPressGameplayButtons(reader.ReadBoolean(), reader.ReadString());
		}
	}

	/// <summary>
	/// Reads a single packed int, cast to int.
	/// </summary>
	protected static void InvokeRpcRpcClearPlayerData(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcClearPlayerData called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcClearPlayerData((int)reader.ReadPackedUInt32());
		}
	}

	/// <summary>
	/// Reads a byte key and then a bool. The key goes through the same low-eight-bit truncation as
	/// the RpcScreenEffect value.
	/// </summary>
	protected static void InvokeRpcRpcSetBool(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetBool called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSetBool((byte)reader.ReadPackedUInt32(), reader.ReadBoolean());
		}
	}

	/// <summary>
	/// Reads a byte key, truncated the same way, followed by a string.
	/// </summary>
	protected static void InvokeRpcRpcSetString(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetString called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSetString((byte)reader.ReadPackedUInt32(), reader.ReadString());
		}
	}

	protected static void InvokeRpcRpcDisconnectNotify(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcDisconnectNotify called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcDisconnectNotify(reader.ReadString());
		}
	}

	protected static void InvokeRpcRpcDisconnectNotify2(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcDisconnectNotify2 called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcDisconnectNotify2(reader.ReadString());
		}
	}

	/// <summary>
	/// Reads a string followed by a packed int.
	/// </summary>
	protected static void InvokeRpcRpcSuccessfulReconnect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSuccessfulReconnect called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcSuccessfulReconnect(reader.ReadString(), (int)reader.ReadPackedUInt32());
		}
	}

	protected static void InvokeRpcRpcServerQuit(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcServerQuit called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcServerQuit();
		}
	}

	protected static void InvokeRpcRpcStartEndingCinematic(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcStartEndingCinematic called on server.");
		}
		else
		{
			((ObjectMult)obj).RpcStartEndingCinematic();
		}
	}

	/// <summary>
	/// The Target stubs start here. The target connection is not in the payload; the stub passes
	/// ClientScene.readyConnection, this client's connection to the server, as the first argument.
	/// After that it reads an object id and then an array of NetworkInstanceId values.
	/// </summary>
	protected static void InvokeRpcTargetRetrieveAllSlaveOwners(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("TargetRPC TargetRetrieveAllSlaveOwners called on server.");
		}
		else
		{
			((ObjectMult)obj).TargetRetrieveAllSlaveOwners(ClientScene.readyConnection, reader.ReadNetworkId(), GeneratedNetworkCode._ReadArrayNetworkInstanceId_None(reader));
		}
	}

	/// <summary>
	/// Supplies the connection the same way, and reads an object id followed by a string array.
	/// </summary>
	protected static void InvokeRpcTargetRetrieveTraits(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("TargetRPC TargetRetrieveTraits called on server.");
		}
		else
		{
			((ObjectMult)obj).TargetRetrieveTraits(ClientScene.readyConnection, reader.ReadNetworkId(), GeneratedNetworkCode._ReadArrayString_None(reader));
		}
	}

	/// <summary>
	/// The whole payload is one array of 16-bit integers, read by _ReadArrayInt16_None.
	/// </summary>
	protected static void InvokeRpcTargetRetrieveUsedChunks(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("TargetRPC TargetRetrieveUsedChunks called on server.");
		}
		else
		{
			((ObjectMult)obj).TargetRetrieveUsedChunks(ClientScene.readyConnection, GeneratedNetworkCode._ReadArrayInt16_None(reader));
		}
	}

	/// <summary>
	/// Reads 17 values in this order: a packed int, four Vector2 arrays, a length-prefixed byte
	/// block, six Vector2 arrays, a string array, a Vector2 array, an int array, a string array and
	/// a bool. Each read relies on the previous one ending at the right byte. Adding, dropping or
	/// reordering an argument therefore has to be done here and on the sending side together.
	/// </summary>
	protected static void InvokeRpcTargetRetrieveLoadLevelStuff(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("TargetRPC TargetRetrieveLoadLevelStuff called on server.");
		}
		else
		{
			((ObjectMult)obj).TargetRetrieveLoadLevelStuff(ClientScene.readyConnection, (int)reader.ReadPackedUInt32(), GeneratedNetworkCode._ReadArrayVector2_None(reader), GeneratedNetworkCode._ReadArrayVector2_None(reader), GeneratedNetworkCode._ReadArrayVector2_None(reader), GeneratedNetworkCode._ReadArrayVector2_None(reader), reader.ReadBytesAndSize(), GeneratedNetworkCode._ReadArrayVector2_None(reader), GeneratedNetworkCode._ReadArrayVector2_None(reader), GeneratedNetworkCode._ReadArrayVector2_None(reader), GeneratedNetworkCode._ReadArrayVector2_None(reader), GeneratedNetworkCode._ReadArrayVector2_None(reader), GeneratedNetworkCode._ReadArrayVector2_None(reader), GeneratedNetworkCode._ReadArrayString_None(reader), GeneratedNetworkCode._ReadArrayVector2_None(reader), GeneratedNetworkCode._ReadArrayInt32_None(reader), GeneratedNetworkCode._ReadArrayString_None(reader), reader.ReadBoolean());
		}
	}

	/// <summary>
	/// The only Target stub here with no payload: readyConnection alone is passed, and the reader
	/// is not read.
	/// </summary>
	protected static void InvokeRpcTargetGotAllQuests(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("TargetRPC TargetGotAllQuests called on server.");
		}
		else
		{
			((ObjectMult)obj).TargetGotAllQuests(ClientScene.readyConnection);
		}
	}
}
