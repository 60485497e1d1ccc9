/*
 * Relays visual and dialogue changes on an object from the server to the other players. Most
 * changes come in pairs. A public method calls its Rpc counterpart only when gc.multiplayerMode
 * and gc.serverPlayer are both set, and the Rpc method repeats the change on ObjectReal only where
 * gc.serverPlayer is false. Two RPCs also have CallRpc senders, which serialize their arguments by
 * hand, and InvokeRpc receivers, which the static constructor registers by id. hasParticleEffect
 * and onFire are SyncVars with their own change bits.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using Pathfinding;

using UnityEngine.Networking;

/// <summary>
/// The server tells everyone how to handle an object
/// </summary>

[NetworkSettings (channel = 4, sendInterval = 0.1f)]
public class ObjectMultObject : NetworkBehaviour {

	GameController gc;
	PlayfieldObject playfieldObject;
	ObjectReal objectReal;
	[SyncVar]
	public bool hasParticleEffect;
	[SyncVar]
	public bool onFire;

	void Awake () {
		gc = GameController.gameController;
		playfieldObject = GetComponent<PlayfieldObject> ();
		objectReal = GetComponent<ObjectReal>();
	}

	public void RevertAllVars ()
	{
		hasParticleEffect = false;
		onFire = false;
	}

	[ClientRpc]
	public void RpcDestroyLightReal ()
	{
		// objectReal is null when the object has no ObjectReal component, and this check stops the
		// call in that case.
		if (!gc.serverPlayer && objectReal != null) {
			objectReal.DestroyLightReal ();
		}
	}

	public void PlayObjectSpriteEffect (string effectType)
	{
		int num = 0;
		// Effect names travel as small integers. "FlashingRepeatedly" becomes 0, and any other
		// name also leaves num at 0.
		switch (effectType) {
		case "FlashingRepeatedly":
			num = 0;
			break;
		}
		if (gc.multiplayerMode && gc.serverPlayer) {
			RpcPlayObjectSpriteEffect (num);
		}
	}
		
	[ClientRpc]
	public void RpcPlayObjectSpriteEffect (int effectNum)
	{
		bool effectNotComplete = false;
		string effectType = string.Empty;
		// Reverses the mapping above. Index 0 becomes "FlashingRepeatedly", and any other index
		// leaves effectType empty.
		switch (effectNum) {
		case 0:
			effectType = "FlashingRepeatedly";
			break;
		}

		if (!gc.serverPlayer && effectNotComplete == false && objectReal != null) {
			objectReal.PlayObjectSpriteEffect (effectType);
		}
	}

	public void SetObjectSprite (string newSprite)
	{
		// Unlike the other senders, this one also requires gc.loadComplete, so sprite changes made
		// before loading finishes are not sent.
		if (gc.multiplayerMode && gc.serverPlayer && gc.loadComplete) {
			RpcSetObjectSprite (newSprite);
		}
	}

	[ClientRpc]
	public void RpcSetObjectSprite (string newSprite)
	{
		if (!gc.serverPlayer && objectReal != null) {
			objectReal.SetObjectSprite (newSprite);
		}
	}

	public void AddAttachmentImage (string newSprite, Vector3 pos)
	{
		if (gc.multiplayerMode && gc.serverPlayer) {
			RpcAddAttachmentImage (newSprite, pos);
		}
	}

	[ClientRpc]
	public void RpcAddAttachmentImage (string newSprite, Vector3 pos)
	{
		if (!gc.serverPlayer && objectReal != null) {
			objectReal.AddAttachmentImage (newSprite, pos);
		}
	}

	public void RemoveAttachmentImage ()
	{
		if (gc.multiplayerMode && gc.serverPlayer) {
			RpcRemoveAttachmentImage ();
		}
	}

	[ClientRpc]
	public void RpcRemoveAttachmentImage ()
	{
		if (!gc.serverPlayer && objectReal != null) {
			objectReal.RemoveAttachmentImage ();
		}
	}

	[ClientRpc]
	public void RpcSayDialogueObject (string type, bool importantText)
	{
		if (!gc.serverPlayer) {
			// The type key is looked up in nameDB under the "Dialogue" category, so each client
			// resolves the text itself instead of receiving it.
			gc.spawnerMain.SpawnTalkText (objectReal, gc.nameDB.GetName (type, "Dialogue"), importantText);
		}
	}

	private static int kRpcRpcSayDialogueObject;
	private static int kRpcRpcDestroyLightReal;

	public void CallRpcDestroyLightReal()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcDestroyLightReal called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcDestroyLightReal);
		// The netId identifies which networked object the receiver should run the RPC on.
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcDestroyLightReal");
	}

	protected static void InvokeRpcRpcDestroyLightReal(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcDestroyLightReal called on server.");
			return;
		}
		((ObjectMultObject)obj).RpcDestroyLightReal();
	}

	public void CallRpcSayDialogueObject(string type, bool importantText)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSayDialogueObject called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSayDialogueObject);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// Arguments follow the netId in the order type, then importantText.
		// InvokeRpcRpcSayDialogueObject reads them back in that same order, because C# evaluates
		// ReadString before ReadBoolean when it passes them as arguments.
		networkWriter.Write(type);
		networkWriter.Write(importantText);
		SendRPCInternal(networkWriter, 0, "RpcSayDialogueObject");
	}

	protected static void InvokeRpcRpcSayDialogueObject(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			// Receiving works only where a client is active. Anywhere else the handler logs an
			// error and ignores the message.
			Debug.LogError("RPC RpcSayDialogueObject called on server.");
			return;
		}
		((ObjectMultObject)obj).RpcSayDialogueObject(reader.ReadString(), reader.ReadBoolean());
	}

	static ObjectMultObject()
	{
		// Each id is paired with its Invoke delegate here. The CallRpc methods write the same ids,
		// so incoming messages reach the matching handler.
		kRpcRpcDestroyLightReal = -3869368;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMultObject), kRpcRpcDestroyLightReal, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcDestroyLightReal));
		kRpcRpcSayDialogueObject = 196576596;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMultObject), kRpcRpcSayDialogueObject, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSayDialogueObject));
	}

	public bool NetworkhasParticleEffect
	{
		get
		{
			return this.hasParticleEffect;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.hasParticleEffect, 1U);
		}
	}

	public bool NetworkonFire
	{
		get
		{
			return this.onFire;
		}
		[param: In]
		set
		{
			// onFire is the second SyncVar here, so it takes bit 2, after hasParticleEffect's bit
			// 1.
			base.SetSyncVar<bool>(value, ref this.onFire, 2U);
		}
	}
}
