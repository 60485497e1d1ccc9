/*
 * Each CallCmd method in this class decides where its matching Cmd method runs. It logs an error
 * when no network client is active. When this instance is also the server, it calls the Cmd method
 * directly. Otherwise it serializes a command message and passes it to SendCommandInternal for
 * delivery to the server. Every message has the same layout: a reserved length slot, the command
 * message type, a packed number naming the command, this object's network id, then the arguments
 * in parameter order. The receiving side must read the arguments back in that exact order and with
 * matching types, so any change to a signature here needs the same change where the command is
 * read.
 */
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine.Assertions;
using TwitchChatter;
using Object = UnityEngine.Object;

public partial class ObjectMult : NetworkBehaviour
{
	/// <summary>
	/// Routes CmdBulletHitObjectReal with the other object's network id and the bullet's int id. A
	/// host runs it in place, and a pure client sends it to the server.
	/// </summary>
	public void CallCmdBulletHitObjectReal(NetworkInstanceId otherObjectNetID, int bulletNetID)
	{
		// With no client running, the command is neither run nor sent, and only an error is
		// logged. Callers get no return value or exception, so the log is the only trace.
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdBulletHitObjectReal called on server.");
		}
		else if (isServer)
		{
			// Host path: this process is both client and server, so the command runs at once with
			// the live arguments and no bytes are written.
			CmdBulletHitObjectReal(otherObjectNetID, bulletNetID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			// The first two bytes reserve room for the message length, which the library's message
			// framing fills in when the message is finished. Writing anything before this slot
			// would shift the whole layout.
			networkWriter.Write((short) 0);
			// 5 is the command message type in UnityEngine.Networking, which sends these bytes
			// down the server's command handling path.
			networkWriter.Write((short) 5);
			// The server reads this packed number to choose the command handler. It must be the
			// constant paired with CmdBulletHitObjectReal, or another handler would try to parse
			// these bytes.
			networkWriter.WritePackedUInt32((uint) kCmdCmdBulletHitObjectReal);
			// Identity of the object the command belongs to, so the server runs the handler on its
			// own instance of this same object.
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(otherObjectNetID);
			// The int is sent as a packed unsigned value. The cast keeps the bit pattern, so an id
			// of -1 goes out as 4294967295 in the longest packed form, while small positive ids
			// take fewer bytes.
			networkWriter.WritePackedUInt32((uint) bulletNetID);
			// Channel 0 is used. Finishing the message, including the length slot, and sending it
			// both happen inside SendCommandInternal.
			SendCommandInternal(networkWriter, 0, "CmdBulletHitObjectReal");
		}
	}

	/// <summary>
	/// Same dispatch as the other CallCmd methods, for CmdBulletHitItem. The target is identified
	/// by itemNetID, and the bullet id travels as a packed int.
	/// </summary>
	public void CallCmdBulletHitItem(NetworkInstanceId itemNetID, int bulletNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdBulletHitItem called on server.");
		}
		else if (isServer)
		{
			CmdBulletHitItem(itemNetID, bulletNetID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			// Only this constant tells the server the payload is for CmdBulletHitItem. The payload
			// shape alone is identical to the other bullet hit messages.
			networkWriter.WritePackedUInt32((uint) kCmdCmdBulletHitItem);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(itemNetID);
			networkWriter.WritePackedUInt32((uint) bulletNetID);
			SendCommandInternal(networkWriter, 0, "CmdBulletHitItem");
		}
	}

	/// <summary>
	/// Routes CmdBulletHitFire with the fire's network id and the bullet's int id.
	/// </summary>
	public void CallCmdBulletHitFire(NetworkInstanceId fireNetID, int bulletNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdBulletHitFire called on server.");
		}
		else if (isServer)
		{
			CmdBulletHitFire(fireNetID, bulletNetID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdBulletHitFire);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			// The network id is written before the bullet id; the handler reads them in that
			// order.
			networkWriter.Write(fireNetID);
			networkWriter.WritePackedUInt32((uint) bulletNetID);
			SendCommandInternal(networkWriter, 0, "CmdBulletHitFire");
		}
	}

	/// <summary>
	/// Routes CmdBulletHitWall. The payload is a network id followed by a packed int, the same
	/// shape as the other three bullet hit messages.
	/// </summary>
	public void CallCmdBulletHitWall(NetworkInstanceId wallNetID, int bulletNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdBulletHitWall called on server.");
		}
		else if (isServer)
		{
			CmdBulletHitWall(wallNetID, bulletNetID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdBulletHitWall);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(wallNetID);
			networkWriter.WritePackedUInt32((uint) bulletNetID);
			SendCommandInternal(networkWriter, 0, "CmdBulletHitWall");
		}
	}

	/// <summary>
	/// Routes CmdAgentTouchAgent with just the other agent's network id, so the payload ends after
	/// that one id.
	/// </summary>
	public void CallCmdAgentTouchAgent(NetworkInstanceId otherAgentID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdAgentTouchAgent called on server.");
		}
		else if (isServer)
		{
			CmdAgentTouchAgent(otherAgentID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdAgentTouchAgent);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(otherAgentID);
			SendCommandInternal(networkWriter, 0, "CmdAgentTouchAgent");
		}
	}

	/// <summary>
	/// Routes CmdAgentTouchAgent2, which adds a knock-to position, a strength and the other agent's
	/// position to the plain touch message.
	/// </summary>
	public void CallCmdAgentTouchAgent2(NetworkInstanceId otherAgentID, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdAgentTouchAgent2 called on server.");
		}
		else if (isServer)
		{
			CmdAgentTouchAgent2(otherAgentID, knockToPosition, knockBackStrength, otherAgentPos);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdAgentTouchAgent2);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(otherAgentID);
			// Order here is id, Vector2, packed int, Vector2. Swapping the two Vector2 writes
			// would still parse on the server but would swap the meaning of the positions.
			networkWriter.Write(knockToPosition);
			// knockBackStrength is cast to uint for packing. A strength of 10 fits in a single
			// packed byte, while a negative strength becomes a large unsigned value.
			networkWriter.WritePackedUInt32((uint) knockBackStrength);
			networkWriter.Write(otherAgentPos);
			SendCommandInternal(networkWriter, 0, "CmdAgentTouchAgent2");
		}
	}

	/// <summary>
	/// Routes CmdAgentTouchAgent3, which has the same payload as CmdAgentTouchAgent2 plus a float
	/// angle at the end.
	/// </summary>
	public void CallCmdAgentTouchAgent3(NetworkInstanceId otherAgentID, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos, float specificAngle)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdAgentTouchAgent3 called on server.");
		}
		else if (isServer)
		{
			CmdAgentTouchAgent3(otherAgentID, knockToPosition, knockBackStrength, otherAgentPos, specificAngle);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdAgentTouchAgent3);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(otherAgentID);
			networkWriter.Write(knockToPosition);
			networkWriter.WritePackedUInt32((uint) knockBackStrength);
			networkWriter.Write(otherAgentPos);
			// The float is written last, after the second position, so the shared prefix stays in
			// the same layout as CmdAgentTouchAgent2.
			networkWriter.Write(specificAngle);
			SendCommandInternal(networkWriter, 0, "CmdAgentTouchAgent3");
		}
	}

	/// <summary>
	/// Routes CmdDestroyObjectSimple using only a world position. No network id for the target is
	/// sent, so the server side must locate the object from objectPos.
	/// </summary>
	public void CallCmdDestroyObjectSimple(Vector2 objectPos)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdDestroyObjectSimple called on server.");
		}
		else if (isServer)
		{
			CmdDestroyObjectSimple(objectPos);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdDestroyObjectSimple);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			// A Vector2 is written as its two float components.
			networkWriter.Write(objectPos);
			SendCommandInternal(networkWriter, 0, "CmdDestroyObjectSimple");
		}
	}

	/// <summary>
	/// Routes CmdAgentJump, which has no arguments. The message ends right after this object's
	/// network id.
	/// </summary>
	public void CallCmdAgentJump()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdAgentJump called on server.");
		}
		else if (isServer)
		{
			CmdAgentJump();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdAgentJump);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			// Even with no arguments, the type, command number and network id are still required
			// so the server can dispatch the call.
			SendCommandInternal(networkWriter, 0, "CmdAgentJump");
		}
	}

	/// <summary>
	/// Routes CmdAgentJumpBattle. It carries myAgentID as an explicit argument in addition to the
	/// network id of the object that sends the command.
	/// </summary>
	public void CallCmdAgentJumpBattle(NetworkInstanceId myAgentID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdAgentJumpBattle called on server.");
		}
		else if (isServer)
		{
			CmdAgentJumpBattle(myAgentID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdAgentJumpBattle);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(myAgentID);
			SendCommandInternal(networkWriter, 0, "CmdAgentJumpBattle");
		}
	}

	/// <summary>
	/// Routes CmdKnockBack with the other agent's id, a rotation and an int damage amount.
	/// </summary>
	public void CallCmdKnockBack(NetworkInstanceId otherAgentNetID, Quaternion myAngle, int damageAmount)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdKnockBack called on server.");
		}
		else if (isServer)
		{
			CmdKnockBack(otherAgentNetID, myAngle, damageAmount);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdKnockBack);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(otherAgentNetID);
			// The Quaternion is written as its float components in a fixed order, so the server
			// rebuilds the same rotation.
			networkWriter.Write(myAngle);
			// damageAmount goes out as a packed unsigned value. For example, 25 stays small, while
			// -5 becomes 4294967291.
			networkWriter.WritePackedUInt32((uint) damageAmount);
			SendCommandInternal(networkWriter, 0, "CmdKnockBack");
		}
	}

	/// <summary>
	/// Routes CmdInteract with an explicit myNetID argument. That id is sent even though the
	/// message header already carries this object's network id.
	/// </summary>
	public void CallCmdInteract(NetworkInstanceId myNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdInteract called on server.");
		}
		else if (isServer)
		{
			CmdInteract(myNetID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdInteract);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(myNetID);
			SendCommandInternal(networkWriter, 0, "CmdInteract");
		}
	}

	/// <summary>
	/// Routes CmdInteractSimpleObject, which identifies its target by position rather than by
	/// network id, like CmdDestroyObjectSimple.
	/// </summary>
	public void CallCmdInteractSimpleObject(Vector2 objectPos)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdInteractSimpleObject called on server.");
		}
		else if (isServer)
		{
			CmdInteractSimpleObject(objectPos);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdInteractSimpleObject);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(objectPos);
			SendCommandInternal(networkWriter, 0, "CmdInteractSimpleObject");
		}
	}

	/// <summary>
	/// Routes CmdInteractFar. Its payload shape is the same as CmdInteract, so only the command
	/// number tells the two apart.
	/// </summary>
	public void CallCmdInteractFar(NetworkInstanceId myNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdInteractFar called on server.");
		}
		else if (isServer)
		{
			CmdInteractFar(myNetID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			// Using the CmdInteract constant here by mistake would send a far interaction through
			// the near interaction handler without any parse error.
			networkWriter.WritePackedUInt32((uint) kCmdCmdInteractFar);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(myNetID);
			SendCommandInternal(networkWriter, 0, "CmdInteractFar");
		}
	}

	/// <summary>
	/// Routes CmdStopInteract with an explicit network id argument.
	/// </summary>
	public void CallCmdStopInteract(NetworkInstanceId myNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdStopInteract called on server.");
		}
		else if (isServer)
		{
			CmdStopInteract(myNetID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdStopInteract);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(myNetID);
			SendCommandInternal(networkWriter, 0, "CmdStopInteract");
		}
	}

	/// <summary>
	/// Routes CmdStopInteractSimpleObject by position. It is the position-based counterpart of
	/// CmdStopInteract.
	/// </summary>
	public void CallCmdStopInteractSimpleObject(Vector2 objectPos)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdStopInteractSimpleObject called on server.");
		}
		else if (isServer)
		{
			CmdStopInteractSimpleObject(objectPos);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdStopInteractSimpleObject);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(objectPos);
			SendCommandInternal(networkWriter, 0, "CmdStopInteractSimpleObject");
		}
	}

	/// <summary>
	/// Routes CmdBecomeHidden. It has no arguments, so the message carries only the header and this
	/// object's network id.
	/// </summary>
	public void CallCmdBecomeHidden()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdBecomeHidden called on server.");
		}
		else if (isServer)
		{
			CmdBecomeHidden();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdBecomeHidden);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			SendCommandInternal(networkWriter, 0, "CmdBecomeHidden");
		}
	}

	/// <summary>
	/// Routes CmdBecomeNotHidden. Its empty payload is the same as CmdBecomeHidden, so the command
	/// number alone decides which state is requested.
	/// </summary>
	public void CallCmdBecomeNotHidden()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdBecomeNotHidden called on server.");
		}
		else if (isServer)
		{
			CmdBecomeNotHidden();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdBecomeNotHidden);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			SendCommandInternal(networkWriter, 0, "CmdBecomeNotHidden");
		}
	}

	/// <summary>
	/// Routes CmdNPCPickUp with two network ids, the agent first and the item second.
	/// </summary>
	public void CallCmdNPCPickUp(NetworkInstanceId agentID, NetworkInstanceId itemID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdNPCPickUp called on server.");
		}
		else if (isServer)
		{
			CmdNPCPickUp(agentID, itemID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdNPCPickUp);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(agentID);
			// Both ids are the same type, so the handler cannot detect a swapped order; the agent
			// id must stay first.
			networkWriter.Write(itemID);
			SendCommandInternal(networkWriter, 0, "CmdNPCPickUp");
		}
	}

	/// <summary>
	/// Routes CmdStartOperating, with no arguments.
	/// </summary>
	public void CallCmdStartOperating()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdStartOperating called on server.");
		}
		else if (isServer)
		{
			CmdStartOperating();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdStartOperating);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			SendCommandInternal(networkWriter, 0, "CmdStartOperating");
		}
	}

	/// <summary>
	/// Routes CmdStopOperating, with no arguments. It mirrors CmdStartOperating and has an
	/// identical empty payload.
	/// </summary>
	public void CallCmdStopOperating()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdStopOperating called on server.");
		}
		else if (isServer)
		{
			CmdStopOperating();
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdStopOperating);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			SendCommandInternal(networkWriter, 0, "CmdStopOperating");
		}
	}

	/// <summary>
	/// Routes CmdObjectAction. The target object's id is followed by an action string.
	/// </summary>
	public void CallCmdObjectAction(NetworkInstanceId objectID, string myAction)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdObjectAction called on server.");
		}
		else if (isServer)
		{
			CmdObjectAction(objectID, myAction);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdObjectAction);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(objectID);
			// The string is written with NetworkWriter's string encoding, so its length travels
			// with it and a longer action name makes a longer message.
			networkWriter.Write(myAction);
			SendCommandInternal(networkWriter, 0, "CmdObjectAction");
		}
	}

	/// <summary>
	/// Routes CmdObjectActionExtraString, which adds a second string after the action name.
	/// </summary>
	public void CallCmdObjectActionExtraString(NetworkInstanceId objectID, string myAction, string extraString)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdObjectActionExtraString called on server.");
		}
		else if (isServer)
		{
			CmdObjectActionExtraString(objectID, myAction, extraString);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdObjectActionExtraString);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(objectID);
			networkWriter.Write(myAction);
			// The two strings follow each other directly. Their order, action then extra, is what
			// separates the two fields.
			networkWriter.Write(extraString);
			SendCommandInternal(networkWriter, 0, "CmdObjectActionExtraString");
		}
	}

	/// <summary>
	/// Routes CmdObjectActionExtraFloat, which has the same prefix as CmdObjectAction followed by a
	/// float.
	/// </summary>
	public void CallCmdObjectActionExtraFloat(NetworkInstanceId objectID, string myAction, float extraFloat)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdObjectActionExtraFloat called on server.");
		}
		else if (isServer)
		{
			CmdObjectActionExtraFloat(objectID, myAction, extraFloat);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdObjectActionExtraFloat);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(objectID);
			networkWriter.Write(myAction);
			// The float is written as a plain four-byte value, not packed.
			networkWriter.Write(extraFloat);
			SendCommandInternal(networkWriter, 0, "CmdObjectActionExtraFloat");
		}
	}

	/// <summary>
	/// Routes CmdObjectActionExtraObjectID, which adds a second network id after the action name.
	/// </summary>
	public void CallCmdObjectActionExtraObjectID(NetworkInstanceId objectID, string myAction, NetworkInstanceId extraObjectID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdObjectActionExtraObjectID called on server.");
		}
		else if (isServer)
		{
			CmdObjectActionExtraObjectID(objectID, myAction, extraObjectID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdObjectActionExtraObjectID);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(objectID);
			networkWriter.Write(myAction);
			networkWriter.Write(extraObjectID);
			SendCommandInternal(networkWriter, 0, "CmdObjectActionExtraObjectID");
		}
	}

	/// <summary>
	/// Routes CmdSpecialAbility. Unlike the object action commands, the action string comes first
	/// and the affected object's id second.
	/// </summary>
	public void CallCmdSpecialAbility(string myAction, NetworkInstanceId affectedObjectID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdSpecialAbility called on server.");
		}
		else if (isServer)
		{
			CmdSpecialAbility(myAction, affectedObjectID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdSpecialAbility);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			// This order differs from the CmdObjectAction family, so copying that layout here
			// would break parsing on the server.
			networkWriter.Write(myAction);
			networkWriter.Write(affectedObjectID);
			SendCommandInternal(networkWriter, 0, "CmdSpecialAbility");
		}
	}

	/// <summary>
	/// Routes CmdClientUseItem. The item is identified by a plain int rather than a
	/// NetworkInstanceId, and its name follows.
	/// </summary>
	public void CallCmdClientUseItem(int itemNetID, string itemName)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdClientUseItem called on server.");
		}
		else if (isServer)
		{
			CmdClientUseItem(itemNetID, itemName);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdClientUseItem);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			// The int id is packed as unsigned before the name string is written.
			networkWriter.WritePackedUInt32((uint) itemNetID);
			networkWriter.Write(itemName);
			SendCommandInternal(networkWriter, 0, "CmdClientUseItem");
		}
	}

	/// <summary>
	/// Routes CmdAgentGoHere with an agent id, a target position and a job type string, in that
	/// order.
	/// </summary>
	public void CallCmdAgentGoHere(NetworkInstanceId agentID, Vector2 goPos, string jobType)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdAgentGoHere called on server.");
		}
		else if (isServer)
		{
			CmdAgentGoHere(agentID, goPos, jobType);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdAgentGoHere);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(agentID);
			networkWriter.Write(goPos);
			networkWriter.Write(jobType);
			SendCommandInternal(networkWriter, 0, "CmdAgentGoHere");
		}
	}

	/// <summary>
	/// Routes CmdAgentAttack with two network ids, the agent first and the enemy second.
	/// </summary>
	public void CallCmdAgentAttack(NetworkInstanceId agentID, NetworkInstanceId enemyID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdAgentAttack called on server.");
		}
		else if (isServer)
		{
			CmdAgentAttack(agentID, enemyID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdAgentAttack);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(agentID);
			networkWriter.Write(enemyID);
			SendCommandInternal(networkWriter, 0, "CmdAgentAttack");
		}
	}

	/// <summary>
	/// Routes CmdTakeItemFromChest. The chest's id is followed by the item name.
	/// </summary>
	public void CallCmdTakeItemFromChest(NetworkInstanceId chestID, string itemName)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdTakeItemFromChest called on server.");
		}
		else if (isServer)
		{
			CmdTakeItemFromChest(chestID, itemName);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdTakeItemFromChest);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(chestID);
			networkWriter.Write(itemName);
			SendCommandInternal(networkWriter, 0, "CmdTakeItemFromChest");
		}
	}

	/// <summary>
	/// Routes CmdTakeItemFromShop with an agent id, an item name and a bool.
	/// </summary>
	public void CallCmdTakeItemFromShop(NetworkInstanceId agentID, string itemName, bool specialDatabase)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdTakeItemFromShop called on server.");
		}
		else if (isServer)
		{
			CmdTakeItemFromShop(agentID, itemName, specialDatabase);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdTakeItemFromShop);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(agentID);
			networkWriter.Write(itemName);
			// The bool is written last, so the name string ends right before it in the payload.
			networkWriter.Write(specialDatabase);
			SendCommandInternal(networkWriter, 0, "CmdTakeItemFromShop");
		}
	}

	/// <summary>
	/// Routes CmdTakeItemFromAgent, which has the same payload shape as CmdTakeItemFromChest: a
	/// network id, then a string.
	/// </summary>
	public void CallCmdTakeItemFromAgent(NetworkInstanceId agentID, string itemName)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdTakeItemFromAgent called on server.");
		}
		else if (isServer)
		{
			CmdTakeItemFromAgent(agentID, itemName);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdTakeItemFromAgent);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(agentID);
			networkWriter.Write(itemName);
			SendCommandInternal(networkWriter, 0, "CmdTakeItemFromAgent");
		}
	}

	/// <summary>
	/// Routes CmdSpawnExplosion. It has the longest payload in this class: an id, a position, a
	/// type byte, two bools and an int id.
	/// </summary>
	public void CallCmdSpawnExplosion(NetworkInstanceId agentID, Vector2 explosionPos, byte explosionTypeByte, bool immediateHit, int explosionNetID, bool mustHitOnServer)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdSpawnExplosion called on server.");
		}
		else if (isServer)
		{
			CmdSpawnExplosion(agentID, explosionPos, explosionTypeByte, immediateHit, explosionNetID, mustHitOnServer);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdSpawnExplosion);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(agentID);
			networkWriter.Write(explosionPos);
			// The byte is widened to uint and packed, so values 0 through 255 all keep their exact
			// value.
			networkWriter.WritePackedUInt32((uint) explosionTypeByte);
			networkWriter.Write(immediateHit);
			// explosionNetID is packed after the first bool and before the second. The order of
			// the two bools must match on the reading side.
			networkWriter.WritePackedUInt32((uint) explosionNetID);
			networkWriter.Write(mustHitOnServer);
			SendCommandInternal(networkWriter, 0, "CmdSpawnExplosion");
		}
	}

	/// <summary>
	/// Routes CmdExplosionHitObject with the hit object's id and the explosion's int id, the same
	/// shape as the bullet hit messages.
	/// </summary>
	public void CallCmdExplosionHitObject(NetworkInstanceId objectID, int explosionNetID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdExplosionHitObject called on server.");
		}
		else if (isServer)
		{
			CmdExplosionHitObject(objectID, explosionNetID);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdExplosionHitObject);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(objectID);
			networkWriter.WritePackedUInt32((uint) explosionNetID);
			SendCommandInternal(networkWriter, 0, "CmdExplosionHitObject");
		}
	}

	/// <summary>
	/// Routes CmdExplosionHitObject2. It extends CmdExplosionHitObject with a knock-to position, a
	/// strength and the other object's position, all sent as Vector3.
	/// </summary>
	public void CallCmdExplosionHitObject2(NetworkInstanceId objectID, int explosionNetID, Vector3 knockToPosition, int knockBackStrength, Vector3 otherObjectPos)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError((object) "Command function CmdExplosionHitObject2 called on server.");
		}
		else if (isServer)
		{
			CmdExplosionHitObject2(objectID, explosionNetID, knockToPosition, knockBackStrength, otherObjectPos);
		}
		else
		{
			NetworkWriter networkWriter = new NetworkWriter();
			networkWriter.Write((short) 0);
			networkWriter.Write((short) 5);
			networkWriter.WritePackedUInt32((uint) kCmdCmdExplosionHitObject2);
			networkWriter.Write(GetComponent<NetworkIdentity>().netId);
	    
			networkWriter.Write(objectID);
			networkWriter.WritePackedUInt32((uint) explosionNetID);
			// These positions are Vector3, so each one writes three floats. That differs from the
			// Vector2 positions in CmdAgentTouchAgent2, and the two layouts are not
			// interchangeable.
			networkWriter.Write(knockToPosition);
			networkWriter.WritePackedUInt32((uint) knockBackStrength);
			networkWriter.Write(otherObjectPos);
			SendCommandInternal(networkWriter, 0, "CmdExplosionHitObject2");
		}
	}
}
