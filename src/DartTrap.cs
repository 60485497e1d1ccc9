/*
 * Wall-mounted trap that spawns a dart bullet facing its wall direction whenever Operate or Trap
 * runs, or from a coroutine that waits for loading to finish and then calls Operate every second
 * while the trap stays functional. SetVars configures the object on both first Awake and pool
 * reuse. In multiplayer, the machine that fires first picks a bullet id and relays a "FireDart"
 * object action carrying that id, and ObjectAction on the receiving side calls FireDart with it so
 * both darts share the id. An RPC path does the same from server to clients, resolving the agent
 * from its network id.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class DartTrap : ObjectReal
{
	/// <summary>
	/// Message id for RpcFireDart, set in the static constructor and written into each RPC packet.
	/// </summary>
	private static int kRpcRpcFireDart;

	public DartTrap()
	{
	}

	/// <summary>
	/// Sets fixed per-instance settings; both Awake and RecycleAwake call it, so a recycled trap
	/// returns to the same state.
	/// </summary>
	public void SetVars()
	{
		this.shiftTowardWalls = true;
		this.faceAwayFromWalls = true;
		this.fourDirection = true;
		this.shiftAmountEW = 0.2f;
		this.shiftAmountN = 0.36f;
		this.noInterest = true;
		this.attachedToWall = true;
		this.noWreckage = true;
		this.NetworkfireProof = true;
		this.mouseable = false;
		this.bulletsCanPass = true;
		this.meleeCanPass = true;
		this.OnFloor = true;
		this.NetworknoLight = true;
		this.NetworkfireProof = true;
		this.Networkinteractable = false;
		this.NetworkdamageThreshold = 15;
		this.NetworkcantMakeFollowersAttack = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		// Stops any running firing loop so a recycled trap doesn't keep shooting.
		base.StopAllCoroutines();
	}

	protected override void Awake()
	{
		base.Awake();
		this.SetVars();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		this.SetVars();
	}

	protected override void Start()
	{
		base.Start();
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		// noMoreObjectActions suppresses one action only; the flag is cleared after this check
		// either way, so the next call runs normally.
		if (!this.noMoreObjectActions && myAction != null)
		{
			if (myAction == "FireDart")
			{
				// The bullet id travels in extraFloat, e.g. 4821f becomes 4821; canSendCmd is
				// false so a relayed shot is not relayed again by a client.
				this.FireDart((int)extraFloat, causerAgent, false);
			}
		}
		this.noMoreObjectActions = false;
	}

	public override void Trap(Agent myAgent)
	{
		base.Trap(myAgent);
		this.Operate(myAgent);
	}

	private IEnumerator FireAtIntervals()
	{
		while (!this.gc.loadComplete)
		{
			yield return null;
		}
		// Loops until functional is cleared; Operate itself also skips firing once the trap is
		// destroyed.
		while (this.functional)
		{
			this.Operate(null);
			yield return new WaitForSeconds(1f);
		}
		yield break;
	}

	[ClientRpc]
	public void RpcFireDart(int bulletNetID, NetworkInstanceId playerAgentID)
	{
		UnityEngine.Debug.Log("RpcFireDart");
		// The server fired its own dart already, so only clients spawn one here; if the agent's
		// object isn't found, agent stays null.
		if (!this.gc.serverPlayer)
		{
			GameObject gameObject = ClientScene.FindLocalObject(playerAgentID);
			Agent agent = null;
			if (gameObject != null)
			{
				agent = gameObject.GetComponent<Agent>();
			}
			this.FireDart(bulletNetID, agent, false);
		}
	}

	public void FireDart(int bulletNetID, Agent myAgent, bool canSendCmd)
	{
		// Skips firing when the named agent is this machine's own player in multiplayer, so a
		// relayed action naming the local player spawns nothing here; Operate passes null and is
		// never skipped.
		if (this.gc.multiplayerMode && this.gc.playerAgent == myAgent && myAgent != null)
		{
			return;
		}
		UnityEngine.Debug.Log("FireDart");
		Bullet bullet = this.gc.spawnerMain.SpawnBullet(this.tr.position, bulletStatus.Dart, this);
		string direction = this.direction;
		// Directions map to Z rotation: N 0, W 90, S 180, E 270; any other value leaves the
		// spawned rotation unchanged.
		if (direction != null)
		{
			if (direction == "N")
			{
				bullet.tr.eulerAngles = new Vector3(0f, 0f, 0f);
			}
			else if (direction == "S")
			{
				bullet.tr.eulerAngles = new Vector3(0f, 0f, 180f);
			}
			else if (direction == "E")
			{
				bullet.tr.eulerAngles = new Vector3(0f, 0f, 270f);
			}
			else if (direction == "W")
			{
				bullet.tr.eulerAngles = new Vector3(0f, 0f, 90f);
			}
		}
		// Runs after the rotation is set, so the -0.16 offset is applied along the dart's new
		// facing.
		bullet.movement.MoveForwardTransform(-0.16f);
		this.gc.audioHandler.Play(this, "TranquilizerFire");
		if (this.gc.multiplayerMode)
		{
			if (this.gc.serverPlayer)
			{
				UnityEngine.Debug.Log("Do RpcFireDart");
				// -1 means the shot started locally, so the server picks an id in 0..9999; an id
				// passed in from a relay is copied onto the bullet.
				if (bulletNetID == -1)
				{
					bullet.bulletNetID = Random.Range(0, 10000);
				}
				else
				{
					bullet.bulletNetID = bulletNetID;
				}
				// Relays through the causing agent's objectMult when one was given, otherwise
				// through the local player's.
				if (myAgent != null)
				{
					myAgent.objectMult.ObjectAction(this.objectNetID, "FireDart", string.Empty, (float)bullet.bulletNetID, NetworkInstanceId.Invalid);
				}
				else
				{
					this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "FireDart", string.Empty, (float)bullet.bulletNetID, NetworkInstanceId.Invalid);
				}
			}
			else if (canSendCmd)
			{
				// A client only starts a relay for a shot it began itself; a relayed id (anything
				// but -1) is just copied onto the bullet.
				if (bulletNetID == -1)
				{
					UnityEngine.Debug.Log("Do CmdFireDart");
					bullet.bulletNetID = Random.Range(0, 10000);
					this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "FireDart", string.Empty, (float)bullet.bulletNetID, NetworkInstanceId.Invalid);
				}
				else
				{
					bullet.bulletNetID = bulletNetID;
				}
			}
		}
	}

	public void Operate(Agent myAgent)
	{
		// Every trigger comes through here with id -1 and no agent, which makes it a locally
		// started shot that may be relayed.
		if (!this.destroyed)
		{
			this.FireDart(-1, null, true);
		}
	}

	private void UNetVersion()
	{
	}

	protected static void InvokeRpcRpcFireDart(NetworkBehaviour obj, NetworkReader reader)
	{
		// Reads the packed bullet id, then the agent's network id, in the same order
		// CallRpcFireDart writes them.
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError("RPC RpcFireDart called on server.");
			return;
		}
		((DartTrap)obj).RpcFireDart((int)reader.ReadPackedUInt32(), reader.ReadNetworkId());
	}

	public void CallRpcFireDart(int bulletNetID, NetworkInstanceId playerAgentID)
	{
		if (!NetworkServer.active)
		{
			UnityEngine.Debug.LogError("RPC Function RpcFireDart called on client.");
			return;
		}
		// Packet layout: two short header values, the message id, this object's netId, then the
		// bullet id and agent id.
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)DartTrap.kRpcRpcFireDart);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)bulletNetID);
		networkWriter.Write(playerAgentID);
		this.SendRPCInternal(networkWriter, 0, "RpcFireDart");
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = default(bool);
		bool result = base.OnSerialize(writer, forceAll);
		// flag stays false, so the result is whatever the base class reports.
		return flag || result;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}

	static DartTrap()
	{
		DartTrap.kRpcRpcFireDart = 2147281271;
		// Registers InvokeRpcRpcFireDart as the handler for this message id when the type is first
		// used.
		NetworkBehaviour.RegisterRpcDelegate(typeof(DartTrap), DartTrap.kRpcRpcFireDart, new NetworkBehaviour.CmdDelegate(DartTrap.InvokeRpcRpcFireDart));
		NetworkCRC.RegisterBehaviour("DartTrap", 0);
	}
}
