/*
 * Lets the server tell other players to drop an item into a hole, and replicates a 2D position for
 * that item. Awake caches the game controller and sibling components. On the server,
 * CallRpcFallInHole packs a message under a numeric id. The static constructor registers
 * InvokeRpcRpcFallInHole under the same id, and that handler passes the call on to RpcFallInHole,
 * which runs the item's own FallInHole.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using Pathfinding;
using UnityEngine.Networking;

/// <summary>
/// The server tells everyone how to handle an item that has multiple copies for each player
/// </summary>

[NetworkSettings (channel = 4, sendInterval = 0.1f)]
public class ObjectMultItem : NetworkBehaviour {

	GameController gc;
	PlayfieldObject playfieldObject;
	Item item;

	[SyncVar]
	public Vector2 multPos;

	void Awake () {
		gc = GameController.gameController;
		playfieldObject = GetComponent<PlayfieldObject> ();
		item = GetComponent<Item>();
	}

	[ClientRpc]
	public void RpcFallInHole ()
	{
		// Instances with gc.serverPlayer set skip the call, so only the other players act on it.
		if (!gc.serverPlayer) {
			item.FallInHole (null);
		}
	}

	private static int kRpcRpcFallInHole;

	public void CallRpcFallInHole()
	{
		// Sending goes ahead only while the server is active. Anywhere else the method logs an
		// error and sends nothing.
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcFallInHole called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// This is the id registered in the static constructor, so receivers route the message to
		// InvokeRpcRpcFallInHole.
		networkWriter.WritePackedUInt32((uint)kRpcRpcFallInHole);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcFallInHole");
	}

	protected static void InvokeRpcRpcFallInHole(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcFallInHole called on server.");
			return;
		}
		((ObjectMultItem)obj).RpcFallInHole();
	}

	static ObjectMultItem()
	{
		kRpcRpcFallInHole = 1355674370;
		// Registration happens once, before the type is first used, so the handler is in place
		// before any message for it can be dispatched.
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMultItem), kRpcRpcFallInHole, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcFallInHole));
	}

	public Vector2 NetworkmultPos
	{
		get
		{
			return this.multPos;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Vector2>(value, ref this.multPos, 1U);
		}
	}
}
