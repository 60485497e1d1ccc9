/*
 * Sends this object's commands to the server. Each CallCmd method either runs the matching Cmd
 * method itself or serializes its arguments into a command message. Every sender follows the same
 * three-way path. With no active client it logs an error and stops. On a host (isServer) it calls
 * the Cmd body in-process. Otherwise it builds a NetworkWriter holding a length slot, message type
 * 5, the command's kCmd identifier, this object's netId and then the arguments in parameter order,
 * and passes it to SendCommandInternal on channel 0. WriteVector2Array frames the two position
 * arrays of CallCmdDestroyWall with a count prefix, and the receiving side has to read fields in
 * exactly the order written here.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class ObjectMult : NetworkBehaviour
{
	/// <summary>
	/// Writes a ushort element count followed by each Vector2, so a reader learns how many values
	/// follow before reading them. A null array is sent as count 0, which looks the same as an
	/// empty array to the receiver, and the ushort count limits the format to 65535 elements.
	/// </summary>
	private static void WriteVector2Array(NetworkWriter networkWriter, Vector2[] values)
	{
		if (values == null)
		{
			networkWriter.Write((ushort)0);
			return;
		}

		// Example: an array of three positions writes the count 3 and then three Vector2 values in
		// index order.
		networkWriter.Write((ushort)values.Length);
		for (int i = 0; i < values.Length; i++)
		{
			networkWriter.Write(values[i]);
		}
	}


	/// <summary>
	/// Asks the server to damage a simple object located by its 2D position rather than by a netId.
	/// After the header, the payload is the Vector2 followed by damageVal as a packed unsigned int.
	/// </summary>
	public void CallCmdDamageSimpleObject(Vector2 objectPos, int damageVal)

	{
		// NetworkClient.active is false when no client runs in this process, as on a dedicated
		// server, so there is no client connection to send a command over and the call is dropped
		// after logging.
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdDamageSimpleObject called on server.");
			return;
		}

		// On a host, server and client share this process, so the command body runs inside this
		// call instead of crossing the network. A host caller sees the effects at once, while a
		// remote client sees them only after the server handles the message.
		if (isServer)
		{
			CmdDamageSimpleObject(objectPos, damageVal);
			return;
		}

		// Header layout: a two-byte zero that reserves the message-length slot of UNet's message
		// framing, then message type 5, which is UNet's command message type.
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		// The kCmd value tells the receiving side which command this is, so it must equal the
		// identifier the server uses to find the CmdDamageSimpleObject handler.
		networkWriter.WritePackedUInt32((uint)kCmdCmdDamageSimpleObject);
        // netId names this object on the server, so the command is applied to the server's
        // instance of the same networked object.
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(objectPos);
		// The cast to uint keeps all 32 bits. A damage of -5 travels as 4294967291 and becomes -5
		// again when cast back to int, and small non-negative values pack into fewer bytes than a
		// plain int.
		networkWriter.WritePackedUInt32((uint)damageVal);
		SendCommandInternal(networkWriter, 0, "CmdDamageSimpleObject");
	}


	/// <summary>
	/// Asks the server to give this object a special ability. The ability is named by a single
	/// string after the header, so the server resolves it by text.
	/// </summary>
	public void CallCmdAddSpecialAbility(string abilityName)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdAddSpecialAbility called on server.");
			return;
		}

		if (isServer)
		{
			CmdAddSpecialAbility(abilityName);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdAddSpecialAbility);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(abilityName);
		SendCommandInternal(networkWriter, 0, "CmdAddSpecialAbility");
	}


	/// <summary>
	/// Sends a trait name for the server to add. CallCmdRemoveTrait uses the same one-string
	/// payload, so only the kCmd value written below tells an add from a remove.
	/// </summary>
	public void CallCmdAddTrait(string traitName)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdAddTrait called on server.");
			return;
		}

		if (isServer)
		{
			CmdAddTrait(traitName);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdAddTrait);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(traitName);
		SendCommandInternal(networkWriter, 0, "CmdAddTrait");
	}


	/// <summary>
	/// Counterpart of CallCmdAddTrait with an identical payload shape. Only its kCmd identifier
	/// differs, so mixing up the two constants would reverse the operation.
	/// </summary>
	public void CallCmdRemoveTrait(string traitName)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdRemoveTrait called on server.");
			return;
		}

		if (isServer)
		{
			CmdRemoveTrait(traitName);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdRemoveTrait);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(traitName);
		SendCommandInternal(networkWriter, 0, "CmdRemoveTrait");
	}


	/// <summary>
	/// Sends an agent's NetworkInstanceId instead of a name. That id can refer to a different agent
	/// from the object whose netId heads the message.
	/// </summary>
	public void CallCmdRetrieveTraits(NetworkInstanceId myAgentID)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdRetrieveTraits called on server.");
			return;
		}

		if (isServer)
		{
			CmdRetrieveTraits(myAgentID);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdRetrieveTraits);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(myAgentID);
		SendCommandInternal(networkWriter, 0, "CmdRetrieveTraits");
	}


	/// <summary>
	/// Sends five arguments after the header, in this order: effect name, causing agent id,
	/// showText, dontPrevent, then specificTime. All of them refer to this object as the one
	/// receiving the effect.
	/// </summary>
	public void CallCmdAddStatusEffect(string statusEffectName, NetworkInstanceId causingAgentID, bool showText, bool dontPrevent, int specificTime)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdAddStatusEffect called on server.");
			return;
		}

		if (isServer)
		{
			CmdAddStatusEffect(statusEffectName, causingAgentID, showText, dontPrevent, specificTime);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdAddStatusEffect);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(statusEffectName);
		networkWriter.Write(causingAgentID);
		networkWriter.Write(showText);
		networkWriter.Write(dontPrevent);
		// specificTime goes last as a packed uint. A value of -1 becomes 4294967295 on the wire
		// and returns to -1 when cast back to int.
		networkWriter.WritePackedUInt32((uint)specificTime);
		SendCommandInternal(networkWriter, 0, "CmdAddStatusEffect");
	}


	/// <summary>
	/// Same payload as CallCmdAddStatusEffect plus one leading field, agentID, naming the agent
	/// that receives the effect. The netId in the header still identifies this sending object, not
	/// the target.
	/// </summary>
	public void CallCmdAddStatusEffectNPC(NetworkInstanceId agentID, string statusEffectName, NetworkInstanceId causingAgentID, bool showText, bool dontPrevent, int specificTime)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdAddStatusEffectNPC called on server.");
			return;
		}

		if (isServer)
		{
			CmdAddStatusEffectNPC(agentID, statusEffectName, causingAgentID, showText, dontPrevent, specificTime);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdAddStatusEffectNPC);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		// agentID must stay first. Moving it after the name would shift every later field for the
		// reader.
		networkWriter.Write(agentID);
		networkWriter.Write(statusEffectName);
		networkWriter.Write(causingAgentID);
		networkWriter.Write(showText);
		networkWriter.Write(dontPrevent);
		networkWriter.WritePackedUInt32((uint)specificTime);
		SendCommandInternal(networkWriter, 0, "CmdAddStatusEffectNPC");
	}


	/// <summary>
	/// Sends only the effect name and the showText flag; this message has no causing agent or
	/// duration.
	/// </summary>
	public void CallCmdRemoveStatusEffect(string statusEffectName, bool showText)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdRemoveStatusEffect called on server.");
			return;
		}

		if (isServer)
		{
			CmdRemoveStatusEffect(statusEffectName, showText);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdRemoveStatusEffect);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(statusEffectName);
		networkWriter.Write(showText);
		SendCommandInternal(networkWriter, 0, "CmdRemoveStatusEffect");
	}


	/// <summary>
	/// Parameterless command: the payload ends after the kCmd value and netId, so the object's
	/// identity is all the server receives.
	/// </summary>
	public void CallCmdEnterBox()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdEnterBox called on server.");
			return;
		}

		if (isServer)
		{
			CmdEnterBox();
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdEnterBox);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		SendCommandInternal(networkWriter, 0, "CmdEnterBox");
	}


	/// <summary>
	/// Mirror of CallCmdEnterBox with its own kCmd value and the same empty argument list.
	/// </summary>
	public void CallCmdExitBox()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdExitBox called on server.");
			return;
		}

		if (isServer)
		{
			CmdExitBox();
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdExitBox);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		SendCommandInternal(networkWriter, 0, "CmdExitBox");
	}


	/// <summary>
	/// Sends the destination as a full Vector3, z included, followed by the bringOthers flag.
	/// </summary>
	public void CallCmdTeleport(Vector3 pos, bool bringOthers)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdTeleport called on server.");
			return;
		}

		if (isServer)
		{
			CmdTeleport(pos, bringOthers);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdTeleport);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(pos);
		networkWriter.Write(bringOthers);
		SendCommandInternal(networkWriter, 0, "CmdTeleport");
	}


	/// <summary>
	/// Sends only a Vector3 position; the effect is tied to a place, while the header's netId still
	/// names this object.
	/// </summary>
	public void CallCmdTeleportEffects(Vector3 pos)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdTeleportEffects called on server.");
			return;
		}

		if (isServer)
		{
			CmdTeleportEffects(pos);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdTeleportEffects);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(pos);
		SendCommandInternal(networkWriter, 0, "CmdTeleportEffects");
	}


	/// <summary>
	/// Same single-Vector3 payload as CallCmdTeleportEffects, told apart from it only by
	/// kCmdCmdTeleportReturnEffects.
	/// </summary>
	public void CallCmdTeleportReturnEffects(Vector3 pos)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdTeleportReturnEffects called on server.");
			return;
		}

		if (isServer)
		{
			CmdTeleportReturnEffects(pos);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdTeleportReturnEffects);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(pos);
		SendCommandInternal(networkWriter, 0, "CmdTeleportReturnEffects");
	}


	/// <summary>
	/// Sends gibType as a packed unsigned int. The cast keeps all 32 bits, so the server can cast
	/// it back to the same int.
	/// </summary>
	public void CallCmdGib(int gibType)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdGib called on server.");
			return;
		}

		if (isServer)
		{
			CmdGib(gibType);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdGib);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.WritePackedUInt32((uint)gibType);
		SendCommandInternal(networkWriter, 0, "CmdGib");
	}


	/// <summary>
	/// Header-only command: the server learns which object to act on from the netId alone.
	/// </summary>
	public void CallCmdDisappear()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdDisappear called on server.");
			return;
		}

		if (isServer)
		{
			CmdDisappear();
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdDisappear);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		SendCommandInternal(networkWriter, 0, "CmdDisappear");
	}


	/// <summary>
	/// A separate header-only command, told apart from CallCmdDisappear only by its kCmd value.
	/// </summary>
	public void CallCmdDisappearNoDead()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdDisappearNoDead called on server.");
			return;
		}

		if (isServer)
		{
			CmdDisappearNoDead();
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdDisappearNoDead);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		SendCommandInternal(networkWriter, 0, "CmdDisappearNoDead");
	}


	/// <summary>
	/// Sends three flags in the fixed order knockedOut, arrested, resurrect. Each is a single bool
	/// value, so swapping two Write calls would swap their meanings rather than break the message
	/// length.
	/// </summary>
	public void CallCmdSetupDeath(bool knockedOut, bool arrested, bool resurrect)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdSetupDeath called on server.");
			return;
		}

		if (isServer)
		{
			CmdSetupDeath(knockedOut, arrested, resurrect);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdSetupDeath);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(knockedOut);
		networkWriter.Write(arrested);
		networkWriter.Write(resurrect);
		SendCommandInternal(networkWriter, 0, "CmdSetupDeath");
	}


    /// <summary>
    /// Header-only command; no health or cause is sent, only the object's netId.
    /// </summary>
    public void CallCmdDieAfterKnockout()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdDieAfterKnockout called on server.");
			return;
		}

		if (isServer)
		{
			CmdDieAfterKnockout();
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdDieAfterKnockout);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		SendCommandInternal(networkWriter, 0, "CmdDieAfterKnockout");
	}


	/// <summary>
	/// Header-only command; the server acts on the object named by the netId.
	/// </summary>
	public void CallCmdRespawnAsGhost()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdRespawnAsGhost called on server.");
			return;
		}

		if (isServer)
		{
			CmdRespawnAsGhost();
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdRespawnAsGhost);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		SendCommandInternal(networkWriter, 0, "CmdRespawnAsGhost");
	}

	/// <summary>
	/// Sends the health value as a packed uint. Small non-negative values use fewer bytes, and a
	/// negative one still round-trips through the uint cast.
	/// </summary>
	public void CallCmdReturnFromGhost(int myHealth)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdReturnFromGhost called on server.");
			return;
		}

		if (isServer)
		{
			CmdReturnFromGhost(myHealth);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdReturnFromGhost);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.WritePackedUInt32((uint)myHealth);
		SendCommandInternal(networkWriter, 0, "CmdReturnFromGhost");
	}


	/// <summary>
	/// Like CallCmdReturnFromGhost, but an explicit agent id comes ahead of the health value. The
	/// id and the header netId can name different objects.
	/// </summary>
	public void CallCmdReturnFromGhost2(NetworkInstanceId myAgentID, int myHealth)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdReturnFromGhost2 called on server.");
			return;
		}

		if (isServer)
		{
			CmdReturnFromGhost2(myAgentID, myHealth);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdReturnFromGhost2);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(myAgentID);
		networkWriter.WritePackedUInt32((uint)myHealth);
		SendCommandInternal(networkWriter, 0, "CmdReturnFromGhost2");
	}


	/// <summary>
	/// Sends just the agent id to revive. No health is sent here, unlike CallCmdResurrect.
	/// </summary>
	public void CallCmdResurrectFromKnockout(NetworkInstanceId myAgentID)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdResurrectFromKnockout called on server.");
			return;
		}

		if (isServer)
		{
			CmdResurrectFromKnockout(myAgentID);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdResurrectFromKnockout);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(myAgentID);
		SendCommandInternal(networkWriter, 0, "CmdResurrectFromKnockout");
	}


	/// <summary>
	/// Sends the wasKnockedOut flag followed by agentHealth as a packed uint. For example, health
	/// 100 becomes the uint 100 on the wire.
	/// </summary>
	public void CallCmdResurrect(bool wasKnockedOut, int agentHealth)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdResurrect called on server.");
			return;
		}

		if (isServer)
		{
			CmdResurrect(wasKnockedOut, agentHealth);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdResurrect);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(wasKnockedOut);
		networkWriter.WritePackedUInt32((uint)agentHealth);
		SendCommandInternal(networkWriter, 0, "CmdResurrect");
	}


	/// <summary>
	/// Header-only command; the netId identifies the object that fell.
	/// </summary>
	public void CallCmdFellInHole()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdFellInHole called on server.");
			return;
		}

		if (isServer)
		{
			CmdFellInHole();
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdFellInHole);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		SendCommandInternal(networkWriter, 0, "CmdFellInHole");
	}


	/// <summary>
	/// Header-only request. This method returns nothing, so any data the server sends back has to
	/// arrive through some other message.
	/// </summary>
	public void CallCmdRetrieveUsedChunks()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdRetrieveUsedChunks called on server.");
			return;
		}

		if (isServer)
		{
			CmdRetrieveUsedChunks();
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdRetrieveUsedChunks);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		SendCommandInternal(networkWriter, 0, "CmdRetrieveUsedChunks");
	}


	/// <summary>
	/// Carries two separately sized position lists and a flag. Each list gets its own count from
	/// WriteVector2Array, so wallPos and objectPos may differ in length, and a null list arrives as
	/// an empty one.
	/// </summary>
	public void CallCmdDestroyWall(Vector2[] wallPos, Vector2[] objectPos, bool burntDown)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdDestroyWall called on server.");
			return;
		}

		if (isServer)
		{
			CmdDestroyWall(wallPos, objectPos, burntDown);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdDestroyWall);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		// Example: two wall positions and no object positions write count 2, two Vector2 values
		// and count 0, then the burntDown value.
		WriteVector2Array(networkWriter, wallPos);
		WriteVector2Array(networkWriter, objectPos);
		networkWriter.Write(burntDown);
		SendCommandInternal(networkWriter, 0, "CmdDestroyWall");
	}


	/// <summary>
	/// Sends three strings followed by myMessage4 as a packed uint. The reader must take the
	/// strings in the same order to keep the three message parts apart.
	/// </summary>
	public void CallCmdSendChatAnnouncement(string myMessage, string myMessage2, string myMessage3, int myMessage4)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdSendChatAnnouncement called on server.");
			return;
		}

		if (isServer)
		{
			CmdSendChatAnnouncement(myMessage, myMessage2, myMessage3, myMessage4);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdSendChatAnnouncement);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(myMessage);
		networkWriter.Write(myMessage2);
		networkWriter.Write(myMessage3);
		networkWriter.WritePackedUInt32((uint)myMessage4);
		SendCommandInternal(networkWriter, 0, "CmdSendChatAnnouncement");
	}


	/// <summary>
	/// Sends one string after the header; the sender's identity comes from the netId, not from the
	/// text.
	/// </summary>
	public void CallCmdSendChatMessage(string myMessage)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdSendChatMessage called on server.");
			return;
		}

		if (isServer)
		{
			CmdSendChatMessage(myMessage);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdSendChatMessage);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(myMessage);
		SendCommandInternal(networkWriter, 0, "CmdSendChatMessage");
	}


	/// <summary>
	/// Sends a 2D position and a strikes count. strikes is packed, so small counts stay compact.
	/// </summary>
	public void CallCmdOwnCheckPosition(Vector2 myPosition, int strikes)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdOwnCheckPosition called on server.");
			return;
		}

		if (isServer)
		{
			CmdOwnCheckPosition(myPosition, strikes);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdOwnCheckPosition);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(myPosition);
		networkWriter.WritePackedUInt32((uint)strikes);
		SendCommandInternal(networkWriter, 0, "CmdOwnCheckPosition");
	}


	/// <summary>
	/// Identifies the affected object by netId, then sends three ints packed in the order
	/// ownCheckNum, strikes, fireID.
	/// </summary>
	public void CallCmdOwnCheck(NetworkInstanceId affectedGameObjectID, int ownCheckNum, int strikes, int fireID)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdOwnCheck called on server.");
			return;
		}

		if (isServer)
		{
			CmdOwnCheck(affectedGameObjectID, ownCheckNum, strikes, fireID);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdOwnCheck);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(affectedGameObjectID);
		networkWriter.WritePackedUInt32((uint)ownCheckNum);
		networkWriter.WritePackedUInt32((uint)strikes);
		networkWriter.WritePackedUInt32((uint)fireID);
		SendCommandInternal(networkWriter, 0, "CmdOwnCheck");
	}


	/// <summary>
	/// Same integer tail as CallCmdOwnCheck, but the target is located by a Vector2 wall position
	/// instead of a netId.
	/// </summary>
	public void CallCmdOwnCheckWall(Vector2 wallPos, int ownCheckNum, int strikes, int fireID)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdOwnCheckWall called on server.");
			return;
		}

		if (isServer)
		{
			CmdOwnCheckWall(wallPos, ownCheckNum, strikes, fireID);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdOwnCheckWall);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(wallPos);
		networkWriter.WritePackedUInt32((uint)ownCheckNum);
		networkWriter.WritePackedUInt32((uint)strikes);
		networkWriter.WritePackedUInt32((uint)fireID);
		SendCommandInternal(networkWriter, 0, "CmdOwnCheckWall");
	}


	/// <summary>
	/// Sends only the id of the agent passed as slaveID; the header netId separately names this
	/// sending object.
	/// </summary>
	public void CallCmdOwnCheckSlaveOwners(NetworkInstanceId slaveID)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdOwnCheckSlaveOwners called on server.");
			return;
		}

		if (isServer)
		{
			CmdOwnCheckSlaveOwners(slaveID);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdOwnCheckSlaveOwners);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(slaveID);
		SendCommandInternal(networkWriter, 0, "CmdOwnCheckSlaveOwners");
	}


	/// <summary>
	/// Longest payload in this file: seven fields after the header. Three of them are
	/// NetworkInstanceIds, so their relative order decides which id the reader treats as source,
	/// search source and target.
	/// </summary>
	public void CallCmdSpawnNoise(Vector2 noisePos, float noiseVolume, NetworkInstanceId sourceObjectID, string noiseType, NetworkInstanceId searchAgentSourceID, bool dontAttract, NetworkInstanceId targetAgentID)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdSpawnNoise called on server.");
			return;
		}

		if (isServer)
		{
			CmdSpawnNoise(noisePos, noiseVolume, sourceObjectID, noiseType, searchAgentSourceID, dontAttract, targetAgentID);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdSpawnNoise);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(noisePos);
		// noiseVolume is written as a plain float, not packed, so fractional volumes arrive
		// unchanged.
		networkWriter.Write(noiseVolume);
		networkWriter.Write(sourceObjectID);
		networkWriter.Write(noiseType);
		networkWriter.Write(searchAgentSourceID);
		networkWriter.Write(dontAttract);
		networkWriter.Write(targetAgentID);
		SendCommandInternal(networkWriter, 0, "CmdSpawnNoise");
	}


	/// <summary>
	/// Sends the spawn position, the originating agent id, then two strings, agentType before
	/// spawnType. Swapping the string Writes would swap their meanings without changing the byte
	/// layout.
	/// </summary>
	public void CallCmdSpawnAgent(Vector2 spawnLocation, NetworkInstanceId cameFromAgentID, string agentType, string spawnType)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdSpawnAgent called on server.");
			return;
		}

		if (isServer)
		{
			CmdSpawnAgent(spawnLocation, cameFromAgentID, agentType, spawnType);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdSpawnAgent);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(spawnLocation);
		networkWriter.Write(cameFromAgentID);
		networkWriter.Write(agentType);
		networkWriter.Write(spawnType);
		SendCommandInternal(networkWriter, 0, "CmdSpawnAgent");
	}


	/// <summary>
	/// Sends the target object's id and the animation number as a packed uint; the object animated
	/// can differ from this sender.
	/// </summary>
	public void CallCmdPlayObjectAnim(NetworkInstanceId objectID, int animNum)
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdPlayObjectAnim called on server.");
			return;
		}

		if (isServer)
		{
			CmdPlayObjectAnim(objectID, animNum);
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdPlayObjectAnim);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		networkWriter.Write(objectID);
		networkWriter.WritePackedUInt32((uint)animNum);
		SendCommandInternal(networkWriter, 0, "CmdPlayObjectAnim");
	}


	/// <summary>
	/// Header-only command; the server gets nothing beyond this object's netId.
	/// </summary>
	public void CallCmdAgentFlash()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogError((object)"Command function CmdAgentFlash called on server.");
			return;
		}

		if (isServer)
		{
			CmdAgentFlash();
			return;
		}

		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);

		networkWriter.WritePackedUInt32((uint)kCmdCmdAgentFlash);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        

		SendCommandInternal(networkWriter, 0, "CmdAgentFlash");
	}
}
