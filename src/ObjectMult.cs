/*
 * Keeps one networked game object in step between host and clients through UNet. Synced fields
 * carry equipment, appearance, agent links, status flags and quest data from the server to
 * clients. Command methods carry a local player's input to the server, and client RPCs send the
 * results back out. Agent input follows a fixed path: a local client notices a change and sends a
 * Cmd, the server applies it, and for attacks the server rebroadcasts an Rpc that the other
 * clients replay. Non-player agents on a client send their commands through the local player's own
 * ObjectMult. The static constructor gives each command and RPC a numeric ID and a dispatcher, and
 * Awake caches the controller and sibling components that every other method reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Pathfinding;
using Rewired;



[NetworkSettings(channel = 0, sendInterval = 0.1f)]

public partial class ObjectMult : NetworkBehaviour {
	
	/// <summary>
	/// A SyncVar is written on the server and copied to clients. The NetworkSettings attribute on
	/// the class sets sendInterval to 0.1 seconds on channel 0, so changes to these fields go out
	/// at most about ten times per second, not on every assignment.
	/// </summary>
	[SyncVar]
	public bool hostPlayer;
	
	//item equipment
	[SyncVar]
	public string equippedWeapon;
	/// <summary>
	/// Equipment is sent by name as a plain string with no previous partner. RevertAllVars sets all
	/// three slots back to the empty string.
	/// </summary>
	[SyncVar]
	public string equippedArmor;
	[SyncVar]
	public string equippedArmorHead;

	//stuff for agents meleeing another agent
	[SyncVar]
	public NetworkInstanceId employerID;
	/// <summary>
	/// A previous* field is a plain, unsynced copy kept next to its synced partner, so each peer
	/// holds its own value. RevertAllVars always clears both members of a pair together, so right
	/// after a reset the two compare equal.
	/// </summary>
	public NetworkInstanceId previousEmployerID;
	
	/// <summary>
	/// Links to other agents are stored as NetworkInstanceId values, not object references, because
	/// only IDs can be sent over the network. A receiver turns an ID back into an object with
	/// ClientScene.FindLocalObject, as AttackMeleeObject does. The cleared value is
	/// NetworkInstanceId.Invalid.
	/// </summary>
	[SyncVar]
	public NetworkInstanceId followingID;
	public NetworkInstanceId previousFollowingID;
	
	[SyncVar]
	public NetworkInstanceId opponentID;
	public NetworkInstanceId previousOpponentID;

	/// <summary>
	/// Unlike the agent links above, the owner is a plain int, and its cleared value is 0 rather
	/// than an invalid net ID.
	/// </summary>
	[SyncVar]
	public int ownerID;
	public int previousOwnerID;
	
	/// <summary>
	/// Four boolean status flags, each with an unsynced previous partner. RevertAllVars sets every
	/// one of them, and every partner, to false.
	/// </summary>
	[SyncVar]
	public bool ghost;
	public bool previousGhost;
	[SyncVar]
	public bool frozen;
	public bool previousFrozen;
	[SyncVar]
	public bool burnt;
	public bool previousBurnt;
	[SyncVar]
	public bool shrunk;
	public bool previousShrunk;
	/// <summary>
	/// job is a string that clears to the empty string, and prisoner is an int that clears to 0.
	/// Both have previous partners like the flags above.
	/// </summary>
	[SyncVar]
	public string job;
	public string previousJob;
	[SyncVar]
	public int prisoner;
	public int previousPrisoner;
	/// <summary>
	/// Appearance strings are synced but have no previous partner, so nothing here keeps a
	/// last-seen copy of them.
	/// </summary>
	[SyncVar]
	public string skinColor;
	[SyncVar]
	public string hairColor;
	[SyncVar]
	public string hairType;
	/// <summary>
	/// "None" is the default facial hair in three places: this initializer, Awake, and
	/// RevertAllVars. The other appearance strings clear to the empty string instead, so change all
	/// three places together if the default changes.
	/// </summary>
	[SyncVar]
	public string facialHairType = "None";

	//Stuff for quests
	[SyncVar]
	public string questStatus1;
	public string previousQuestStatus1;
	[SyncVar]
	public string questStatus2;
	public string previousQuestStatus2;
	[SyncVar]
	public string questStatus3;
	public string previousQuestStatus3;
	[SyncVar]
	public string questStatus4;
	public string previousQuestStatus4;
	/// <summary>
	/// These quest-related flags and the int modProtectsProperty are synced without previous
	/// partners. A reset sets the flags to false and the int to 0.
	/// </summary>
	[SyncVar]
	public bool hasKey;
	[SyncVar]
	public bool hasSafeCombination;
	[SyncVar]
	public bool hasQuestItem;
	[SyncVar]
	public bool hasAttacked;
	[SyncVar]
	public bool rescuingForQuest;
	[SyncVar]
	public int modProtectsProperty;
	[SyncVar]
	public bool mustBeGuilty;
	[SyncVar]
	public bool mustBeInnocent;
	[SyncVar]
	public bool rioter;
	
	/// <summary>
	/// These previous* fields have no synced partner in this class. They are local booleans that
	/// RevertAllVars sets to false along with the rest.
	/// </summary>
	public bool previousKnockedOut;
	public bool previousArrested;
	
	public bool previousChargingSpecialLunge;
	/// <summary>
	/// chargingSpecialLunge and chargingSpecialCharge are not SyncVars. Each peer holds its own
	/// value, and RevertAllVars clears both of them together with their previous partners.
	/// </summary>
	public bool chargingSpecialLunge;
	
	public bool previousChargingSpecialCharge;
	public bool chargingSpecialCharge;
	
	/// <summary>
	/// A direct Agent reference, so it only means something on the local peer. RevertAllVars sets
	/// it to null, which drops the reference.
	/// </summary>
	public Agent gettingBitByAgent;
	
	public bool previousTripped;
	
	public bool previousJumped;
	
	public bool previousFellInHole;
	
	/// <summary>
	/// A float that RevertAllVars sets to 0, unlike the boolean previous fields around it, which go
	/// to false.
	/// </summary>
	public float previousHealth;
	
	public bool previousHidden;
	
	/// <summary>
	/// Filled once in Awake from the static GameController.gameController. Almost every method
	/// reads it, for example to check multiplayerMode and serverPlayer.
	/// </summary>
	private GameController gc;
	
	private GameResources gr;
	
	/// <summary>
	/// The sibling components are fetched once in Awake. GetComponent returns null for any that the
	/// object lacks. The methods in this file use agent without checking it for null, so they
	/// assume an Agent is present.
	/// </summary>
	private PlayfieldObject playfieldObject;
	
	private Agent agent;
	
	private ObjectReal objectReal;
	
	private Item item;
	
	private ObjectMultExtra objectMultExtra;
	
	private ObjectMultPlayfield objectMultPlayfield;
	
	/// <summary>
	/// These hold no initializer, so each starts as null and equipSfx starts as false.
	/// </summary>
	private InvItem endOfFrameWeapon;
	private InvItem endOfFrameArmor;
	private InvItem endOfFrameArmorHead;
	private bool equipSfx;
	
	/// <summary>
	/// Both position lists are created with their fields, so they start empty and are never null at
	/// construction.
	/// </summary>
	private bool destroyingWallsEndOfFrame;
	private bool destroyingWallsBurntDown;
	private List<Vector2> destroyingWallsPos = new List<Vector2>();
	private List<Vector2> destroyingWallsObjectPos = new List<Vector2>();
	
	private bool gotGameState;
	
	/// <summary>
	/// The quest retrieval counters start at 0. The five bool arrays have no initializer, so they
	/// start as null until something assigns them.
	/// </summary>
	private int totalQuests;
	private int questsRetrieved;
	private int questsRetrievedStarting;
	public bool gotAllQuests;
	private bool[] retrievedQuestGiver;
	private bool[] retrievedQuestEnder;
	private bool[] retrievedQuestTarget1;
	private bool[] retrievedQuestTarget2;
	private bool[] retrievedQuestTarget3;
	
	/// <summary>
	/// Level-end and character-selection state is not synced and is not touched by RevertAllVars.
	/// pauseEndLevelCountdowns starts as an empty list.
	/// </summary>
	private bool startedWaitForEveryoneToFinishLevelTimeout;
	public bool finishedLevelAll;
	public bool waitingForClientCharacterSelection;
	public List<Agent> pauseEndLevelCountdowns = new List<Agent>();
	public string firstCharacter;
	public bool doingFinalCheckBeforeSceneChange;
	private bool waitingForEveryoneToDie;
	public bool allDead;
	
	/// <summary>
	/// The four character name strings start as null, since they have no initializer.
	/// </summary>
	public string setNewChar1;
	public string setNewChar2;
	public string setNewChar3;
	public string setNewChar4;
	
	/// <summary>
	/// A private int that starts at 30. Nothing in this file reads it.
	/// </summary>
	private int timeLimitForPing = 30;

	/// <summary>
	/// Returns every synced field and its tracking copy to its starting value. The synced fields
	/// are assigned through their Network-prefixed properties, and the unsynced copies are assigned
	/// directly. Quest-retrieval and level-end fields keep their values.
	/// </summary>
	public void RevertAllVars()
	{
		//equippables
		NetworkhostPlayer = false;
		// The three equipment slots become empty strings, while hostPlayer becomes false.
		NetworkequippedWeapon = "";
		NetworkequippedArmor = "";
		NetworkequippedArmorHead = "";
		
		// Each link and its previous copy both become NetworkInstanceId.Invalid.
		NetworkemployerID = NetworkInstanceId.Invalid;
		previousEmployerID = NetworkInstanceId.Invalid;
		
		NetworkfollowingID = NetworkInstanceId.Invalid;
		previousFollowingID = NetworkInstanceId.Invalid;
		
		NetworkopponentID = NetworkInstanceId.Invalid;
		previousOpponentID = NetworkInstanceId.Invalid;

	
		// The owner and its copy both go to 0.
		NetworkownerID = 0;
		previousOwnerID = 0;
		
		// Each status flag and its copy go back to false, job and previousJob become empty
		// strings, and prisoner and previousPrisoner become 0.
		Networkghost = false;
		previousGhost = false;
		Networkfrozen = false;
		previousFrozen = false;
		Networkburnt = false;
		previousBurnt = false;
		Networkshrunk = false;
		previousShrunk = false;
		Networkjob = "";
		previousJob = "";
		Networkprisoner = 0;
		previousPrisoner = 0;
		
		
		// Skin, hair colour and hair type clear to empty strings, but facial hair goes back to
		// "None" to match its field initializer and Awake.
		NetworkskinColor = "";
		NetworkhairColor = "";
		NetworkhairType = "";
		NetworkfacialHairType = "None";
		

		// All four quest status slots and their previous copies become empty strings.
		NetworkquestStatus1 = "";
		previousQuestStatus1 = "";
		NetworkquestStatus2 = "";
		previousQuestStatus2 = "";
		NetworkquestStatus3 = "";
		previousQuestStatus3 = "";
		NetworkquestStatus4 = "";
		previousQuestStatus4 = "";
		
		
		// The quest flags go to false and modProtectsProperty goes to 0. None of these has a
		// previous copy to clear.
		NetworkhasKey = false;
		NetworkhasSafeCombination = false;
		NetworkhasQuestItem = false;
		NetworkhasAttacked = false;
		NetworkrescuingForQuest = false;
		NetworkmodProtectsProperty = 0;
		NetworkmustBeGuilty = false;
		NetworkmustBeInnocent = false;
		Networkrioter = false;
		

		
		// The charge and lunge states themselves are cleared here too, not only their previous
		// copies.
		previousKnockedOut = false;
		previousArrested = false;
		previousChargingSpecialLunge = false;
		chargingSpecialLunge = false;
		previousChargingSpecialCharge = false;
		chargingSpecialCharge = false;
		gettingBitByAgent = null;

		previousTripped = false;

		previousJumped = false;
		
		previousFellInHole = false;
		
		// The health and hidden tracking values go back to 0 and false.
		previousHealth = 0;
		
		previousHidden = false;
	}
	
	
	// Use this for initialization
	void Awake () {
		
		
		
		// The GameController singleton must already exist when this Awake runs. Otherwise the next
		// line, which reads gc.gameResources, throws a NullReferenceException.
		gc = GameController.gameController;
		
		
		gr = gc.gameResources;
		
		// Components are looked up once here and never again, so a component added to the object
		// later is not seen by this class.
		playfieldObject = GetComponent<PlayfieldObject>();
		agent = GetComponent<Agent>();
		objectReal = GetComponent<ObjectReal>();
		item = GetComponent<Item>();
		objectMultExtra = GetComponent<ObjectMultExtra>();
		objectMultPlayfield = GetComponent<ObjectMultPlayfield>();
		
		// Sets facial hair through its property on every Awake, so the default is also applied on
		// objects whose field has already been given a value.
		NetworkfacialHairType = "None";

	}
	
	
	
	
	/// <summary>
	/// Returns the agent's objectNetID only when the game is multiplayer, this peer is not the
	/// server, and the agent is the local player. In every other case it returns
	/// NetworkInstanceId.Invalid.
	/// </summary>
	public NetworkInstanceId IsFromClient()
	{
		bool isFromClient = false;
		// The && chain stops early, so in single player or on the server agent is never read. Only
		// a client that reaches the third test needs a non-null agent.
		if (gc.multiplayerMode && !gc.serverPlayer && agent.localPlayer)
		{
			isFromClient = true;
		}
		
		if (isFromClient)
		{
			return agent.objectNetID;
		}
		else
		{
			return NetworkInstanceId.Invalid;
		}
	}

	
	//ProvideMovementDataToServer
	void ProvideWalkingToServer()
	{
		// Only a non-server peer sends walking changes, and only for its own local player agent.
		// The host and remote agents skip this entirely.
		if (!gc.serverPlayer && agent.localPlayer)
		{
			// Sends on change only. If walking goes from false to true, one command with true is
			// sent and previousWalking becomes true. Later calls send nothing until walking turns
			// false again, and then exactly one command with false goes out.
			if (agent.walking && !agent.previousWalking)
			{
				CallCmdProvideWalkingToServer(true);
				// previousWalking is updated right after the send. Without it, the same value
				// would be sent again on every call.
				agent.previousWalking = true;
			}
			else if (!agent.walking && agent.previousWalking)
			{
				CallCmdProvideWalkingToServer(false);
				agent.previousWalking = false;
			}
		}
	}
	
	[Command(channel = 0)]
	void CmdProvideWalkingToServer(bool isWalking)
	{
		// Runs on the server. It writes agent.walking only when the incoming value differs, so a
		// repeated message leaves the field alone.
		if (isWalking != agent.walking)
		{
			agent.walking = isWalking;
		}
	}

	
	/// <summary>
	/// Sends the player's facing to the server as a byte, and separately sends the influence angle.
	/// Both are sent only when the value differs from the last one recorded in the agent's previous
	/// fields.
	/// </summary>
	void ProvideRotationToServer()
	{
		
		//only care about the player dir changing
		if (agent.previousPlayerDir != agent.playerDir)
		{
			//player will send his directions to server
			if (!gc.serverPlayer && agent.localPlayer)
			{
				// previousPlayerDir is updated before the command is sent. The direction is packed
				// into one byte with FindByteFromPlayerDir, the same encoding the server path
				// writes into syncAngle.
				agent.previousPlayerDir = agent.playerDir;
				CallCmdProvideRotationToServer(agent.movement.FindByteFromPlayerDir(agent.playerDir));
			}
			//non player observers on the server
			else if (gc.serverPlayer)
			{
				
				// On the server, syncAngle is written directly only for the host's own player or
				// for a non-player agent (isPlayer == 0) whose brain colliders are enabled. Other
				// agents' angles arrive through CmdProvideRotationToServer, and their
				// previousPlayerDir is left unchanged here.
				if (agent.localPlayer || (agent.isPlayer == 0 && agent.brainUpdate.collidersEnabled))
				{
					agent.NetworksyncAngle = agent.movement.FindByteFromPlayerDir(agent.playerDir);
					agent.previousPlayerDir = agent.playerDir;
				}
				
			}
		}
		
		//only care about influence angle
		if (agent.previousInfluenceAngle != agent.influenceAngle && !gc.serverPlayer && agent.localPlayer)
		{
			
			// Only a client's local player sends the influence angle. It is already a byte, so it
			// is passed to the command unchanged.
			agent.previousInfluenceAngle = agent.influenceAngle;
			CallCmdProvideInfluenceAngleToServer(agent.influenceAngle);
		}
	}
	
	
	[Command(channel = 0)]
	void CmdProvideRotationToServer(byte myRotation)
	{
		// Runs on the server. It stores the client's byte in the synced angle property, from which
		// it is copied out to the other clients.
		agent.NetworksyncAngle = myRotation;
	}
	
	[Command(channel = 0)]
	void CmdProvideInfluenceAngleToServer(byte myInfluence)
	{
		// Also runs on the server, storing the client's influence byte through the synced
		// property.
		agent.NetworkinfluenceAngle = myInfluence;
	}
	
	//attacking other agents in melee combat or fighting over an item
	public void MultAttackMelee(PlayfieldObject aimObject, bool specialAbility)
	{
		// Does nothing outside multiplayer. Otherwise it picks one of three routes. The server
		// broadcasts an Rpc directly. A local player on a client sends a Cmd. Any other agent on a
		// client sends an NPC command through the local player's ObjectMult, because UNet only
		// lets a client send commands from its own player object.
		if (gc.multiplayerMode)
		{
			//attacking an object
			if (aimObject != null)
			{

				// A target object is sent as its net ID so every peer can look it up with
				// FindLocalObject.
				if (gc.serverPlayer)
				{
					CallRpcAttackMeleeObject(aimObject.objectNetID, specialAbility);
				}
				else if (agent.localPlayer)
				{
					CallCmdAttackMeleeObject(aimObject.objectNetID, specialAbility);
				}
				else
				{
					// The agent's own net ID goes along with the command, so the server can find
					// the agent that attacks even though the command arrives on the player's
					// object. Special attacks are never sent on this route.
					gc.playerAgent.objectMult.CallCmdNPCAttackMeleeObject(agent.objectNetID, aimObject.objectNetID);
				}
			}
			//attacking a position
			else
			{
				// The aim point is found by shifting the melee container 10 units along its local
				// x axis, reading its world position, and then restoring it. For example, a local
				// position of (2, 0, 0) becomes (12, 0, 0), the world point is read, and the
				// position goes back to (2, 0, 0). The point therefore follows the container's
				// rotation and scale.
				Vector2 attackPos = Vector2.zero;
				Vector3 tempPos = agent.melee.meleeContainer2Tr.localPosition;
				agent.melee.meleeContainer2Tr.localPosition = new Vector3(tempPos.x + 10, tempPos.y, tempPos.z);
				attackPos = agent.melee.meleeContainer2Tr.position;
				// Restoring the saved local position keeps the probe invisible. Without it, the
				// melee container would stay displaced by 10 units.
				agent.melee.meleeContainer2Tr.localPosition = tempPos;

				if (gc.serverPlayer)
				{
					CallRpcAttackMeleePos(attackPos, specialAbility);
				}
				else if (agent.localPlayer)
				{
					CallCmdAttackMeleePos(attackPos, specialAbility);
				}
				else
				{
					gc.playerAgent.objectMult.CallCmdNPCAttackMeleePos(agent.objectNetID, attackPos);
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Runs one melee attack at a networked object on whichever peer calls it. If the ID resolves
	/// to no local object, the call does nothing.
	/// </summary>
	public void AttackMeleeObject(NetworkInstanceId attackObjectID, bool specialAbility)
	{
		// Looks the ID up only among objects spawned on this peer, so an object not yet spawned
		// here gives null.
		GameObject attackObject = ClientScene.FindLocalObject(attackObjectID);
		
		if (attackObject != null)
		{
			PlayfieldObject attackObjectPlayfieldObject = attackObject.GetComponent<PlayfieldObject>();
			// The target is set before either branch, so an attack that has to wait is still aimed
			// at this object. If the object has no PlayfieldObject, the target becomes null.
			agent.melee.attackObject = attackObjectPlayfieldObject;
			
			// While an attack animation is playing, the new attack is queued through the
			// didAttackAgain flags, which also remember whether it was special. Only an idle melee
			// calls Attack at once.
			if (agent.melee.attackAnimPlaying)
			{
				agent.melee.didAttackAgain = true;
				agent.melee.didAttackAgainSpecial = specialAbility;
			}
			else
			{
				agent.melee.Attack(specialAbility);
			}
		}
	}
	
	
	/// <summary>
	/// Runs on the server for a client's own player. It plays the attack on the server first and
	/// then broadcasts it, so the server's state is updated before the other clients replay it.
	/// </summary>
	[Command(channel = 0)]
	public void CmdAttackMeleeObject(NetworkInstanceId attackObjectID, bool specialAbility)
	{
		AttackMeleeObject(attackObjectID, specialAbility);
		
		//send out to the other clients including the owner
		CallRpcAttackMeleeObject(attackObjectID, specialAbility);
	}
	
	/// <summary>
	/// Runs on the server, arriving on the sending player's ObjectMult but acting on the agent
	/// named by myAgentID. An ID that no longer resolves is ignored.
	/// </summary>
	[Command(channel = 0)]
	public void CmdNPCAttackMeleeObject(NetworkInstanceId myAgentID, NetworkInstanceId attackObjectID)
	{
		GameObject myAgentObj = ClientScene.FindLocalObject(myAgentID);
		if (myAgentObj != null)
		{
			Agent myAgent = myAgentObj.GetComponent<Agent>();
			
			// A dead agent's attack is dropped on the server and is not broadcast either.
			if (!myAgent.dead)
			{
				// The attack is played and broadcast on the agent's own ObjectMult, so receivers
				// replay it on that agent, and specialAbility is always false on this route.
				myAgent.objectMult.AttackMeleeObject(attackObjectID, false);
				myAgent.objectMult.CallRpcAttackMeleeObject(attackObjectID, false);
			}
		}
		
	}
	
	
	/// <summary>
	/// Replays a server-approved attack on clients. The host is skipped, because gc.serverPlayer is
	/// true there and the server has already run the attack. The client's own player object is
	/// skipped through isLocalPlayer, and an agent whose combat.clientMelee is set is also skipped.
	/// </summary>
	[ClientRpc(channel = 0)]
	public void RpcAttackMeleeObject(NetworkInstanceId attackObjectID, bool specialAbility)
	{
		if (!isLocalPlayer && !gc.serverPlayer && !agent.combat.clientMelee)
		{
			AttackMeleeObject(attackObjectID, specialAbility);
		}
	}
	
	
	
	
	
	/// <summary>
	/// Like AttackMeleeObject, but aimed at a world point. attackObject is cleared so that only
	/// attackPosition drives the attack, and the same queue-or-attack rule applies.
	/// </summary>
	public void AttackMeleePos(Vector2 aimPosition, bool specialAbility)
	{
		agent.melee.attackObject = null;
		agent.melee.attackPosition = aimPosition;
		
		if (agent.melee.attackAnimPlaying)
		{
			agent.melee.didAttackAgain = true;
			agent.melee.didAttackAgainSpecial = specialAbility;
		}
		else
		{
			agent.melee.Attack(specialAbility);
		}
	}
	
	/// <summary>
	/// The server applies the position attack itself and then sends the same point and special flag
	/// to clients through RpcAttackMeleePos.
	/// </summary>
	[Command(channel = 0)]
	public void CmdAttackMeleePos(Vector2 aimPosition, bool specialAbility)
	{
		AttackMeleePos(aimPosition, specialAbility);
		
		//send out to the other clients including the owner
		CallRpcAttackMeleePos(aimPosition, specialAbility);
	}
	
	/// <summary>
	/// The NPC version of the position attack. It drops unknown or dead agents and always plays a
	/// non-special attack, both on the server and in the broadcast.
	/// </summary>
	[Command(channel = 0)]
	public void CmdNPCAttackMeleePos(NetworkInstanceId myAgentID, Vector2 aimPosition)
	{
		GameObject myAgentObj = ClientScene.FindLocalObject(myAgentID);
		if (myAgentObj != null)
		{
			Agent myAgent = myAgentObj.GetComponent<Agent>();
			
			if (!myAgent.dead)
			{
				myAgent.objectMult.AttackMeleePos(aimPosition, false);
				myAgent.objectMult.CallRpcAttackMeleePos(aimPosition, false);
			}
		}
		
	}
	
	/// <summary>
	/// Uses the same three-part guard as RpcAttackMeleeObject, so the host, the local player
	/// object, and agents with clientMelee set do not replay the attack.
	/// </summary>
	[ClientRpc(channel = 0)]
	public void RpcAttackMeleePos(Vector2 aimPosition, bool specialAbility)
	{
		if (!isLocalPlayer && !gc.serverPlayer && !agent.combat.clientMelee)
		{
			AttackMeleePos(aimPosition, specialAbility);
		}
	}

	/// <summary>
	/// Each static int holds the ID of one command or RPC. The static constructor assigns it, and
	/// the same value tags outgoing RPC messages and selects the handler on arrival.
	/// </summary>
	private static int kRpcRpcAttackMeleePos;
	private static int kRpcRpcAttackMeleeObject;
	private static int kCmdCmdProvideWalkingToServer;
	private static int kCmdCmdProvideRotationToServer;
	private static int kCmdCmdProvideInfluenceAngleToServer;
	private static int kCmdCmdNPCAttackMeleePos;
	private static int kCmdCmdNPCAttackMeleeObject;
	private static int kCmdCmdAttackMeleePos;
	private static int kCmdCmdAttackMeleeObject;

	/// <summary>
	/// The server calls this dispatcher when a CmdAttackMeleeObject message arrives. Outside an
	/// active server it logs an error and returns without acting. Otherwise it reads the net ID and
	/// then the bool, the same order the arguments are written in.
	/// </summary>
	protected static void InvokeCmdCmdAttackMeleeObject(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdAttackMeleeObject called on client.");
			return;
		}
		((ObjectMult)obj).CmdAttackMeleeObject(reader.ReadNetworkId(), reader.ReadBoolean());
	}

	/// <summary>
	/// Same guard as the object version. It reads a Vector2 and then a bool before calling
	/// CmdAttackMeleePos.
	/// </summary>
	protected static void InvokeCmdCmdAttackMeleePos(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdAttackMeleePos called on client.");
			return;
		}
		((ObjectMult)obj).CmdAttackMeleePos(reader.ReadVector2(), reader.ReadBoolean());
	}

	/// <summary>
	/// Reads two net IDs in order: the attacking agent first, then the target. Swapping the reads
	/// would make the wrong object attack.
	/// </summary>
	protected static void InvokeCmdCmdNPCAttackMeleeObject(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdNPCAttackMeleeObject called on client.");
			return;
		}
		((ObjectMult)obj).CmdNPCAttackMeleeObject(reader.ReadNetworkId(), reader.ReadNetworkId());
	}

	/// <summary>
	/// Reads the agent's net ID, then the aim point. Unlike the player commands, no bool follows,
	/// so the special flag is not on the wire.
	/// </summary>
	protected static void InvokeCmdCmdNPCAttackMeleePos(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdNPCAttackMeleePos called on client.");
			return;
		}
		((ObjectMult)obj).CmdNPCAttackMeleePos(reader.ReadNetworkId(), reader.ReadVector2());
	}

	/// <summary>
	/// Builds and sends the RpcAttackMeleeObject message. It must run on an active server. On a
	/// client it only logs an error and sends nothing.
	/// </summary>
	public void CallRpcAttackMeleeObject(NetworkInstanceId attackObjectID, bool specialAbility)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcAttackMeleeObject called on client.");
			return;
		}
		// The message holds two short header values, the packed RPC ID from the static
		// constructor, this object's netId so receivers find the right instance, and then the
		// arguments in the order the invoke method reads them.
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		// The signed ID is cast to uint before packing. The bits are kept and a negative ID
		// becomes a large unsigned number, so -1 would go out as 4294967295.
		networkWriter.WritePackedUInt32((uint)kRpcRpcAttackMeleeObject);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(attackObjectID);
		networkWriter.Write(specialAbility);
		// Sent on channel 0 to match the ClientRpc attribute. The name string is passed along with
		// the writer.
		SendRPCInternal(networkWriter, 0, "RpcAttackMeleeObject");
	}

	/// <summary>
	/// Client-side dispatcher. It refuses to run unless a client is active, then reads the net ID
	/// and the bool in the order CallRpcAttackMeleeObject wrote them.
	/// </summary>
	protected static void InvokeRpcRpcAttackMeleeObject(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAttackMeleeObject called on server.");
			return;
		}
		((ObjectMult)obj).RpcAttackMeleeObject(reader.ReadNetworkId(), reader.ReadBoolean());
	}

	/// <summary>
	/// Same layout as CallRpcAttackMeleeObject, with a Vector2 aim point in place of the target's
	/// net ID. Changing the write order without changing InvokeRpcRpcAttackMeleePos would break the
	/// receiving side.
	/// </summary>
	public void CallRpcAttackMeleePos(Vector2 aimPosition, bool specialAbility)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcAttackMeleePos called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcAttackMeleePos);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(aimPosition);
		networkWriter.Write(specialAbility);
		SendRPCInternal(networkWriter, 0, "RpcAttackMeleePos");
	}

	/// <summary>
	/// Reads the Vector2 and then the bool, matching the writer, and only while a client is active.
	/// </summary>
	protected static void InvokeRpcRpcAttackMeleePos(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAttackMeleePos called on server.");
			return;
		}
		((ObjectMult)obj).RpcAttackMeleePos(reader.ReadVector2(), reader.ReadBoolean());
	}

	/// <summary>
	/// Runs once, before the type is first used. It gives each command and RPC its ID and registers
	/// the ID with a dispatcher, so incoming messages reach the right Invoke method. Every ID is
	/// stored in its static field before registration, and the senders write those same fields.
	/// </summary>
	static ObjectMult()
	{
		// Targeted RPCs are registered with RegisterRpcDelegate, the same call as ordinary client
		// RPCs, but under their own IDs.
		kTargetRpcTargetRetrieveQuests = 940827160;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kTargetRpcTargetRetrieveQuests, new NetworkBehaviour.CmdDelegate(InvokeRpcTargetRetrieveQuests));
		kRpcRpcAgentSpillOil = -617726592;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAgentSpillOil, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAgentSpillOil));
		kRpcRpcSubtractFromItemCount = 2040998837;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSubtractFromItemCount, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSubtractFromItemCount));
		// Commands are registered with RegisterCommandDelegate. Their dispatchers check
		// NetworkServer.active, as the melee dispatchers in this file do.
		kCmdCmdAcceptQuest = 1634861996;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAcceptQuest, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAcceptQuest));
		kCmdCmdCompleteQuest = 469687921;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdCompleteQuest, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCompleteQuest));
		kCmdCmdRetrieveLoadLevelStuff = 247086210;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdRetrieveLoadLevelStuff, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdRetrieveLoadLevelStuff));
		kRpcRpcAcceptQuest = 804673149;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAcceptQuest, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAcceptQuest));
		kRpcRpcIdentifySyringe = -337558158;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcIdentifySyringe, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcIdentifySyringe));
		kTargetRpcTargetGotAllQuests = -1253811739;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kTargetRpcTargetGotAllQuests, new NetworkBehaviour.CmdDelegate(InvokeRpcTargetGotAllQuests));
		kTargetRpcTargetRetrieveLoadLevelStuff = -392358325;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kTargetRpcTargetRetrieveLoadLevelStuff, new NetworkBehaviour.CmdDelegate(InvokeRpcTargetRetrieveLoadLevelStuff));
		kCmdCmdAddBigQuestPoints = -1155426682;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAddBigQuestPoints, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAddBigQuestPoints));
		kCmdCmdAddItem = -1465259518;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAddItem, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAddItem));
		kCmdCmdAddItemsPlayerStart = 101020010;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAddItemsPlayerStart, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAddItemsPlayerStart));
		kCmdCmdAddSpecialAbility = 1696711450;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAddSpecialAbility, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAddSpecialAbility));
		kCmdCmdAddStatusEffect = 1942793646;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAddStatusEffect, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAddStatusEffect));
		kCmdCmdAddStatusEffectNPC = 630223209;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAddStatusEffectNPC, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAddStatusEffectNPC));
		kCmdCmdAddTrait = -1078530025;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAddTrait, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAddTrait));
		kCmdCmdAddTraitsPlayerStart = -126689709;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAddTraitsPlayerStart, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAddTraitsPlayerStart));
		kCmdCmdAgentAttack = 347091503;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAgentAttack, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAgentAttack));
		kCmdCmdAgentFlash = -1567637305;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAgentFlash, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAgentFlash));
		kCmdCmdAgentGoHere = 23960115;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAgentGoHere, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAgentGoHere));
		kCmdCmdAgentJump = 718321171;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAgentJump, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAgentJump));
		kCmdCmdAgentJumpBattle = -1520842943;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAgentJumpBattle, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAgentJumpBattle));
		kCmdCmdAgentTouchAgent = -1795806821;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAgentTouchAgent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAgentTouchAgent));
		kCmdCmdAgentTouchAgent2 = 679712011;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAgentTouchAgent2, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAgentTouchAgent2));
		kCmdCmdAgentTouchAgent3 = 662934392;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAgentTouchAgent3, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAgentTouchAgent3));
		// These two entries connect the player melee commands defined above to
		// InvokeCmdCmdAttackMeleeObject and InvokeCmdCmdAttackMeleePos.
		kCmdCmdAttackMeleeObject = -1203422043;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAttackMeleeObject, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAttackMeleeObject));
		kCmdCmdAttackMeleePos = 273332140;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAttackMeleePos, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAttackMeleePos));
		kCmdCmdAttackProjectileObject = 1387605394;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAttackProjectileObject, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAttackProjectileObject));
		kCmdCmdAttackProjectilePos = 443207105;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAttackProjectilePos, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAttackProjectilePos));
		kCmdCmdAttackProjectilePosMore = -837328332;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdAttackProjectilePosMore, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdAttackProjectilePosMore));
		kCmdCmdBecomeHidden = 1495597987;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdBecomeHidden, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdBecomeHidden));
		kCmdCmdBecomeNotHidden = -44589448;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdBecomeNotHidden, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdBecomeNotHidden));
		kCmdCmdBulletHitAgent = -1329849292;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdBulletHitAgent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdBulletHitAgent));
		kCmdCmdBulletHitAgentTickEnd = 470756974;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdBulletHitAgentTickEnd, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdBulletHitAgentTickEnd));
		kCmdCmdBulletHitFire = -41544293;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdBulletHitFire, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdBulletHitFire));
		kCmdCmdBulletHitItem = -208677304;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdBulletHitItem, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdBulletHitItem));
		kCmdCmdBulletHitObjectReal = -765140168;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdBulletHitObjectReal, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdBulletHitObjectReal));
		kCmdCmdBulletHitWall = -1403302741;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdBulletHitWall, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdBulletHitWall));
		kCmdCmdChangeHealth = 957052948;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdChangeHealth, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChangeHealth));
		kCmdCmdChangeHealthMax = -328954430;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdChangeHealthMax, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChangeHealthMax));
		kCmdCmdChangeHealthNPC = 1210387163;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdChangeHealthNPC, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChangeHealthNPC));
		kCmdCmdChangePlayerHealthBar = 1191579654;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdChangePlayerHealthBar, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdChangePlayerHealthBar));
		kCmdCmdCharacterSelected = -948573644;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdCharacterSelected, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCharacterSelected));
		kCmdCmdCharacterSelectedCustom = 491807087;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdCharacterSelectedCustom, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCharacterSelectedCustom));
		kCmdCmdCharacterSelectedInitial = -275579720;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdCharacterSelectedInitial, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCharacterSelectedInitial));
		kCmdCmdCharacterSelectedInitialCustom = -150949357;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdCharacterSelectedInitialCustom, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCharacterSelectedInitialCustom));
		kCmdCmdCheckIfOnHomeBaseCharacterSelect = 272240405;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdCheckIfOnHomeBaseCharacterSelect, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCheckIfOnHomeBaseCharacterSelect));
		kCmdCmdClientUseItem = -1559529225;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdClientUseItem, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdClientUseItem));
		kCmdCmdCloseQuestSheet = -1535476725;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdCloseQuestSheet, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdCloseQuestSheet));
		kCmdCmdDamageObject = 1390871260;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDamageObject, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDamageObject));
		kCmdCmdDamageSimpleObject = 1611763194;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDamageSimpleObject, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDamageSimpleObject));
		kCmdCmdDemoOver = -1441584417;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDemoOver, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDemoOver));
		kCmdCmdDestroyInvItem = -1130125160;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDestroyInvItem, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDestroyInvItem));
		kCmdCmdDestroyInvItemByName = -421231370;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDestroyInvItemByName, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDestroyInvItemByName));
		kCmdCmdDestroyItemFromClient = -611556192;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDestroyItemFromClient, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDestroyItemFromClient));
		kCmdCmdDestroyObjectSimple = -1277339895;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDestroyObjectSimple, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDestroyObjectSimple));
		kCmdCmdDestroyWall = -708949912;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDestroyWall, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDestroyWall));
		kCmdCmdDieAfterKnockout = 2115629302;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDieAfterKnockout, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDieAfterKnockout));
		kCmdCmdDisappear = -901922389;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDisappear, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDisappear));
		kCmdCmdDisappearNoDead = -783986498;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDisappearNoDead, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDisappearNoDead));
		kCmdCmdDontDisconnectMe = 551361661;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDontDisconnectMe, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDontDisconnectMe));
		kCmdCmdDropItem = -1016564224;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdDropItem, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdDropItem));
		kCmdCmdEnterBox = -1522531539;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdEnterBox, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdEnterBox));
		kCmdCmdEquipItem = -1274300439;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdEquipItem, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdEquipItem));
		kCmdCmdEquipItemWithContent = 657916282;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdEquipItemWithContent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdEquipItemWithContent));
		kCmdCmdEquipTossItem = -1941543906;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdEquipTossItem, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdEquipTossItem));
		kCmdCmdExitBox = 1773931671;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdExitBox, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdExitBox));
		kCmdCmdExitLevel = 1382475304;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdExitLevel, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdExitLevel));
		kCmdCmdExplosionHitObject = 265505137;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdExplosionHitObject, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdExplosionHitObject));
		kCmdCmdExplosionHitObject2 = 748442745;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdExplosionHitObject2, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdExplosionHitObject2));
		kCmdCmdFellInHole = -1906021934;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdFellInHole, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdFellInHole));
		kCmdCmdFinalCheckBeforSceneChange = 1413256626;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdFinalCheckBeforSceneChange, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdFinalCheckBeforSceneChange));
		kCmdCmdFinishLevel = -1773173947;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdFinishLevel, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdFinishLevel));
		kCmdCmdFinishLevelRealMult = -1260187481;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdFinishLevelRealMult, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdFinishLevelRealMult));
		kCmdCmdFireAddTimesDamaged = -1517478420;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdFireAddTimesDamaged, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdFireAddTimesDamaged));
		kCmdCmdForceHideCharacterSelect = -1287953796;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdForceHideCharacterSelect, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdForceHideCharacterSelect));
		kCmdCmdForceShowCharacterSelect = 1575980399;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdForceShowCharacterSelect, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdForceShowCharacterSelect));
		kCmdCmdGib = 1109906128;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdGib, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdGib));
		kCmdCmdGiveItem = 1736996748;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdGiveItem, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdGiveItem));
		kCmdCmdHideGun = -889003472;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdHideGun, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdHideGun));
		kCmdCmdInteract = 2026931012;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdInteract, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdInteract));
		kCmdCmdInteractFar = 953055509;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdInteractFar, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdInteractFar));
		kCmdCmdInteractSimpleObject = -1479428411;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdInteractSimpleObject, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdInteractSimpleObject));
		kCmdCmdKnockBack = -2097384891;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdKnockBack, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdKnockBack));
		kCmdCmdLoadSavedClient = -588193950;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdLoadSavedClient, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdLoadSavedClient));
		kCmdCmdMeleeHitAftermath = -786954139;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdMeleeHitAftermath, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdMeleeHitAftermath));
		kCmdCmdMeleeHitAgent = 600008200;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdMeleeHitAgent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdMeleeHitAgent));
		kCmdCmdMeleeHitItem = -1986069284;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdMeleeHitItem, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdMeleeHitItem));
		kCmdCmdMeleeHitMelee = 378379741;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdMeleeHitMelee, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdMeleeHitMelee));
		kCmdCmdMeleeHitObjectReal = -1287068244;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdMeleeHitObjectReal, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdMeleeHitObjectReal));
		kCmdCmdMeleeHitWall = -1048452033;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdMeleeHitWall, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdMeleeHitWall));
		// The NPC melee commands are registered here, matching the routing through the local
		// player's ObjectMult in MultAttackMelee.
		kCmdCmdNPCAttackMeleeObject = 299572016;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdNPCAttackMeleeObject, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdNPCAttackMeleeObject));
		kCmdCmdNPCAttackMeleePos = 526888107;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdNPCAttackMeleePos, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdNPCAttackMeleePos));
		kCmdCmdNPCPickUp = -2003875715;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdNPCPickUp, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdNPCPickUp));
		kCmdCmdObjectAction = 354290411;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdObjectAction, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdObjectAction));
		kCmdCmdObjectActionExtraFloat = -1005858397;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdObjectActionExtraFloat, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdObjectActionExtraFloat));
		kCmdCmdObjectActionExtraObjectID = -257370167;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdObjectActionExtraObjectID, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdObjectActionExtraObjectID));
		kCmdCmdObjectActionExtraString = -342600910;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdObjectActionExtraString, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdObjectActionExtraString));
		kCmdCmdOpenQuestSheet = 1292901415;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdOpenQuestSheet, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOpenQuestSheet));
		kCmdCmdOwnCheck = 1871913514;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdOwnCheck, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOwnCheck));
		kCmdCmdOwnCheckPosition = -1677195947;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdOwnCheckPosition, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOwnCheckPosition));
		kCmdCmdOwnCheckSlaveOwners = 1801755233;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdOwnCheckSlaveOwners, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOwnCheckSlaveOwners));
		kCmdCmdOwnCheckWall = -472911550;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdOwnCheckWall, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdOwnCheckWall));
		kCmdCmdPingServer = -661704323;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdPingServer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdPingServer));
		kCmdCmdPlayObjectAnim = 1116344098;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdPlayObjectAnim, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdPlayObjectAnim));
		kCmdCmdPlayerReady = 579516530;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdPlayerReady, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdPlayerReady));
		// The rotation, influence-angle and walking commands sent by ProvideRotationToServer and
		// ProvideWalkingToServer are registered here under their own IDs.
		kCmdCmdProvideInfluenceAngleToServer = -335388449;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdProvideInfluenceAngleToServer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdProvideInfluenceAngleToServer));
		kCmdCmdProvideRotationToServer = 1129394211;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdProvideRotationToServer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdProvideRotationToServer));
		kCmdCmdProvideWalkingToServer = -1351817376;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdProvideWalkingToServer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdProvideWalkingToServer));
		kCmdCmdQuitToMainMenu = 1688245210;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdQuitToMainMenu, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdQuitToMainMenu));
		kCmdCmdReadyForObjects = 24102952;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdReadyForObjects, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdReadyForObjects));
		kCmdCmdRemoveStatusEffect = 1303594153;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdRemoveStatusEffect, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdRemoveStatusEffect));
		kCmdCmdRemoveTrait = -641266918;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdRemoveTrait, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdRemoveTrait));
		kCmdCmdRespawnAsGhost = 2094918477;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdRespawnAsGhost, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdRespawnAsGhost));
		kCmdCmdResurrect = -313499083;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdResurrect, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdResurrect));
		kCmdCmdResurrectFromKnockout = -906750863;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdResurrectFromKnockout, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdResurrectFromKnockout));
		kCmdCmdRetrieveSyringes = -873779096;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdRetrieveSyringes, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdRetrieveSyringes));
		kCmdCmdRetrieveTraits = -1291622913;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdRetrieveTraits, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdRetrieveTraits));
		kCmdCmdRetrieveUsedChunks = 817038721;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdRetrieveUsedChunks, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdRetrieveUsedChunks));
		kCmdCmdReturnFromGhost = 501513651;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdReturnFromGhost, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdReturnFromGhost));
		kCmdCmdReturnFromGhost2 = -1884188141;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdReturnFromGhost2, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdReturnFromGhost2));
		kCmdCmdScreenEffect = -580051997;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdScreenEffect, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdScreenEffect));
		kCmdCmdSendChatAnnouncement = 1283987949;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSendChatAnnouncement, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSendChatAnnouncement));
		kCmdCmdSendChatMessage = -492919243;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSendChatMessage, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSendChatMessage));
		kCmdCmdSendHoldAttackAimPoint = 2050215800;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSendHoldAttackAimPoint, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSendHoldAttackAimPoint));
		kCmdCmdSetBool = 666557774;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSetBool, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetBool));
		kCmdCmdSetString = -100065125;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSetString, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetString));
		kCmdCmdSetupDeath = 2091364259;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSetupDeath, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetupDeath));
		kCmdCmdSpawnAgent = 2047588818;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSpawnAgent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSpawnAgent));
		kCmdCmdSpawnExplosion = -1716301164;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSpawnExplosion, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSpawnExplosion));
		kCmdCmdSpawnFire = 766355789;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSpawnFire, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSpawnFire));
		kCmdCmdSpawnFireSimple = 1213489047;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSpawnFireSimple, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSpawnFireSimple));
		kCmdCmdSpawnGas = 1641692854;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSpawnGas, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSpawnGas));
		kCmdCmdSpawnNoise = -153620187;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSpawnNoise, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSpawnNoise));
		kCmdCmdSpecialAbility = 1838125645;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSpecialAbility, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSpecialAbility));
		kCmdCmdSpillItem = -1613081193;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSpillItem, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSpillItem));
		kCmdCmdSpillMultipleItems = -1831837424;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSpillMultipleItems, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSpillMultipleItems));
		kCmdCmdStartOperating = 1582504909;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdStartOperating, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdStartOperating));
		kCmdCmdStartWithFollowers = -1374222519;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdStartWithFollowers, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdStartWithFollowers));
		kCmdCmdStopHoldAttack = -1484268149;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdStopHoldAttack, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdStopHoldAttack));
		kCmdCmdStopInteract = -272634148;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdStopInteract, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdStopInteract));
		kCmdCmdStopInteractSimpleObject = -1935424787;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdStopInteractSimpleObject, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdStopInteractSimpleObject));
		kCmdCmdStopOperating = 739283757;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdStopOperating, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdStopOperating));
		kCmdCmdSwitchCameraAtExit = -1639363564;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSwitchCameraAtExit, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSwitchCameraAtExit));
		kCmdCmdSwitchCameraForNetworkVisibility = -202689174;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdSwitchCameraForNetworkVisibility, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSwitchCameraForNetworkVisibility));
		kCmdCmdTakeItemFromAgent = 984246499;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdTakeItemFromAgent, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdTakeItemFromAgent));
		kCmdCmdTakeItemFromChest = -1845933593;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdTakeItemFromChest, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdTakeItemFromChest));
		kCmdCmdTakeItemFromPlayer = -1989702785;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdTakeItemFromPlayer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdTakeItemFromPlayer));
		kCmdCmdTakeItemFromPlayerFail = -1860385781;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdTakeItemFromPlayerFail, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdTakeItemFromPlayerFail));
		kCmdCmdTakeItemFromShop = 1562835514;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdTakeItemFromShop, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdTakeItemFromShop));
		kCmdCmdTeleport = 1146725013;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdTeleport, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdTeleport));
		kCmdCmdTeleportEffects = 1710228661;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdTeleportEffects, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdTeleportEffects));
		kCmdCmdTeleportReturnEffects = -154572869;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdTeleportReturnEffects, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdTeleportReturnEffects));
		kCmdCmdThrowItem = 1884199129;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdThrowItem, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdThrowItem));
		kCmdCmdUnequipArmor = -864964578;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdUnequipArmor, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdUnequipArmor));
		kCmdCmdUnequipArmorHead = 396555160;
		NetworkBehaviour.RegisterCommandDelegate(typeof(ObjectMult), kCmdCmdUnequipArmorHead, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdUnequipArmorHead));
		kRpcRpcAddNuggets = -1514570413;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAddNuggets, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAddNuggets));
		kRpcRpcAddSkillPoints = -1907977242;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAddSkillPoints, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAddSkillPoints));
		kRpcRpcAddStatusEffect = 308285959;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAddStatusEffect, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAddStatusEffect));
		kRpcRpcAddStatusEffectSpecial = 2057349030;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAddStatusEffectSpecial, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAddStatusEffectSpecial));
		kRpcRpcAddToStatBool = 177869895;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAddToStatBool, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAddToStatBool));
		kRpcRpcAddToStatInt = 1060446588;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAddToStatInt, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAddToStatInt));
		kRpcRpcAddTrait = -624187124;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAddTrait, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAddTrait));
		kRpcRpcAgentFlash = 2129277312;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAgentFlash, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAgentFlash));
		kRpcRpcAgentJump = 1084143570;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAgentJump, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAgentJump));
		kRpcRpcAllDead = 1372813894;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAllDead, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAllDead));
		// The two melee RPCs register the same static fields that CallRpcAttackMeleeObject and
		// CallRpcAttackMeleePos write. Any value change therefore reaches sender and receiver
		// together.
		kRpcRpcAttackMeleeObject = -1915693556;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAttackMeleeObject, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAttackMeleeObject));
		kRpcRpcAttackMeleePos = 50799535;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcAttackMeleePos, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcAttackMeleePos));
		kRpcRpcBecomeHidden = 2015672024;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcBecomeHidden, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcBecomeHidden));
		kRpcRpcCancelFinalCheckBeforeSceneChange = -2039855424;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcCancelFinalCheckBeforeSceneChange, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCancelFinalCheckBeforeSceneChange));
		kRpcRpcCantPressGameplayButtons = 1373871535;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcCantPressGameplayButtons, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCantPressGameplayButtons));
		kRpcRpcChangeHealth = -1172995789;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcChangeHealth, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChangeHealth));
		kRpcRpcChangeHealthFromServer = -542791868;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcChangeHealthFromServer, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChangeHealthFromServer));
		kRpcRpcChangeHealthMax = -2034317861;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcChangeHealthMax, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChangeHealthMax));
		kRpcRpcChangeLakeColor = 462461213;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcChangeLakeColor, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChangeLakeColor));
		kRpcRpcChangeLakeColor2 = -1818155779;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcChangeLakeColor2, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChangeLakeColor2));
		kRpcRpcChangePlayerHealthBar = -1987560181;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcChangePlayerHealthBar, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChangePlayerHealthBar));
		kRpcRpcChangeSlaveOwners = 2022612232;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcChangeSlaveOwners, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcChangeSlaveOwners));
		kRpcRpcCharacterSelected = 271142205;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcCharacterSelected, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCharacterSelected));
		kRpcRpcCharacterSelectedCustom = 1219194022;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcCharacterSelectedCustom, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCharacterSelectedCustom));
		kRpcRpcCharactersExceed = 1123372749;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcCharactersExceed, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCharactersExceed));
		kRpcRpcClearPlayerData = -2115040217;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcClearPlayerData, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcClearPlayerData));
		kRpcRpcContinueGame = -1099580926;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcContinueGame, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcContinueGame));
		kRpcRpcCreateBigQuestMarker = 1634175471;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcCreateBigQuestMarker, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcCreateBigQuestMarker));
		kRpcRpcDamageSimpleObject = 804509629;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcDamageSimpleObject, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcDamageSimpleObject));
		kRpcRpcDestroyInvItem = -1144658389;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcDestroyInvItem, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcDestroyInvItem));
		kRpcRpcDestroyInvItemByName = 107103733;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcDestroyInvItemByName, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcDestroyInvItemByName));
		kRpcRpcDestroyQuestMarker = 436565539;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcDestroyQuestMarker, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcDestroyQuestMarker));
		kRpcRpcDestroyWall = 1314852513;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcDestroyWall, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcDestroyWall));
		kRpcRpcDestroyWindow = -1433243751;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcDestroyWindow, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcDestroyWindow));
		kRpcRpcDisappear = 1495511806;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcDisappear, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcDisappear));
		kRpcRpcDisappearNoDead = -1377716945;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcDisappearNoDead, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcDisappearNoDead));
		kRpcRpcDisconnectNotify = -227607278;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcDisconnectNotify, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcDisconnectNotify));
		kRpcRpcDisconnectNotify2 = -994543264;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcDisconnectNotify2, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcDisconnectNotify2));
		kRpcRpcEndLevelFeeling = -141416016;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcEndLevelFeeling, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcEndLevelFeeling));
		kRpcRpcEnterBox = -1868497042;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcEnterBox, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcEnterBox));
		kRpcRpcEquipItem = 1671467712;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcEquipItem, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcEquipItem));
		kRpcRpcEquipItemWithContent = -838382275;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcEquipItemWithContent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcEquipItemWithContent));
		kRpcRpcExitBox = -517274898;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcExitBox, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcExitBox));
		kRpcRpcFadeOut = -104303975;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcFadeOut, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcFadeOut));
		kRpcRpcFellInHole = -648570975;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcFellInHole, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcFellInHole));
		kRpcRpcFinalCheckBeforSceneChange = -1779668715;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcFinalCheckBeforSceneChange, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcFinalCheckBeforSceneChange));
		kRpcRpcFinishLevel = -645174196;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcFinishLevel, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcFinishLevel));
		kRpcRpcFinishLevelAll = 892365591;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcFinishLevelAll, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcFinishLevelAll));
		kRpcRpcFloorComplete = -109911602;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcFloorComplete, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcFloorComplete));
		kRpcRpcForceHideCharacterSelect = -979278385;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcForceHideCharacterSelect, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcForceHideCharacterSelect));
		kRpcRpcForceShowCharacterSelect = 2141930772;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcForceShowCharacterSelect, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcForceShowCharacterSelect));
		kRpcRpcGib = 1763093273;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcGib, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcGib));
		kRpcRpcHideGun = -1553061399;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcHideGun, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcHideGun));
		kRpcRpcInteractFail = 96976183;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcInteractFail, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcInteractFail));
		kRpcRpcInteractFar = 599130528;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcInteractFar, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcInteractFar));
		kRpcRpcInteractSuccess = -1694214394;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcInteractSuccess, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcInteractSuccess));
		kRpcRpcInteractSuccessLoadItemsFromChest = 943739895;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcInteractSuccessLoadItemsFromChest, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcInteractSuccessLoadItemsFromChest));
		kRpcRpcInteractSuccessLoadItemsFromChestAndInventory = -122296540;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcInteractSuccessLoadItemsFromChestAndInventory, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcInteractSuccessLoadItemsFromChestAndInventory));
		kRpcRpcInteractSuccessLoadItemsFromInventory = 1707892690;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcInteractSuccessLoadItemsFromInventory, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcInteractSuccessLoadItemsFromInventory));
		kRpcRpcInteractSuccessSimpleObject = 977359403;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcInteractSuccessSimpleObject, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcInteractSuccessSimpleObject));
		kRpcRpcLevelFeelingEvent = -1460596195;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcLevelFeelingEvent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcLevelFeelingEvent));
		kRpcRpcLevelTransition = -1166327570;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcLevelTransition, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcLevelTransition));
		kRpcRpcLoadSavedClient = 1330674443;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcLoadSavedClient, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcLoadSavedClient));
		kRpcRpcMeleeHitAftermath = 532919864;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcMeleeHitAftermath, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcMeleeHitAftermath));
		kRpcRpcMeleeHitObjectFake = -431650530;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcMeleeHitObjectFake, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcMeleeHitObjectFake));
		kRpcRpcNextLevel = -869230254;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcNextLevel, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcNextLevel));
		kRpcRpcObjectAction = 253504852;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcObjectAction, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcObjectAction));
		kRpcRpcObjectActionExtraFloat = -234784560;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcObjectActionExtraFloat, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcObjectActionExtraFloat));
		kRpcRpcObjectActionExtraObjectID = 245566316;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcObjectActionExtraObjectID, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcObjectActionExtraObjectID));
		kRpcRpcObjectActionExtraString = 1024141899;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcObjectActionExtraString, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcObjectActionExtraString));
		kRpcRpcPlayObjectAnim = 1173493977;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcPlayObjectAnim, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcPlayObjectAnim));
		kRpcRpcPlayQuestNotification = -1999212328;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcPlayQuestNotification, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcPlayQuestNotification));
		kRpcRpcPlayerReady = 1269169883;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcPlayerReady, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcPlayerReady));
		kRpcRpcQuitToMainMenu = 2113160553;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcQuitToMainMenu, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcQuitToMainMenu));
		kRpcRpcRealAwake = -473790952;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcRealAwake, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcRealAwake));
		kRpcRpcRemoveStatusEffect = -894002762;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcRemoveStatusEffect, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcRemoveStatusEffect));
		kRpcRpcRemoveTrait = -1274045953;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcRemoveTrait, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcRemoveTrait));
		kRpcRpcRespawnAsGhost = 1721854002;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcRespawnAsGhost, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcRespawnAsGhost));
		kRpcRpcRestartGame = 1037897850;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcRestartGame, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcRestartGame));
		kRpcRpcResurrect = 1236674084;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcResurrect, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcResurrect));
		kRpcRpcResurrectFromKnockout = -1138517164;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcResurrectFromKnockout, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcResurrectFromKnockout));
		kRpcRpcReturnFromGhost = 1727544034;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcReturnFromGhost, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcReturnFromGhost));
		kRpcRpcSay = -1586378684;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSay, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSay));
		kRpcRpcSayDialogue = -2120908990;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSayDialogue, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSayDialogue));
		kRpcRpcScreenEffect = -645052348;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcScreenEffect, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcScreenEffect));
		kRpcRpcSendChatAnnouncement = 27885986;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSendChatAnnouncement, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSendChatAnnouncement));
		kRpcRpcSendChatMessage = -2005287860;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSendChatMessage, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSendChatMessage));
		kRpcRpcServerQuit = 1973635405;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcServerQuit, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcServerQuit));
		kRpcRpcSetBool = -1625987181;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSetBool, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetBool));
		kRpcRpcSetCopBotAccosting = 782197923;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSetCopBotAccosting, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetCopBotAccosting));
		kRpcRpcSetCopBotAccostingOff = -1087091744;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSetCopBotAccostingOff, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetCopBotAccostingOff));
		kRpcRpcSetGangMugging = -1850104740;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSetGangMugging, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetGangMugging));
		kRpcRpcSetGangMuggingOff = -2091915871;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSetGangMuggingOff, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetGangMuggingOff));
		kRpcRpcSetRel = 1590493110;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSetRel, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetRel));
		kRpcRpcSetString = -77273166;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSetString, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetString));
		kRpcRpcSetupDeath = 1362627648;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSetupDeath, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSetupDeath));
		kRpcRpcSpawnBombFalling = -1424713805;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSpawnBombFalling, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSpawnBombFalling));
		kRpcRpcSpawnExplosion = -1612540493;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSpawnExplosion, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSpawnExplosion));
		kRpcRpcSpecialAbility = -1284280878;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSpecialAbility, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSpecialAbility));
		kRpcRpcSpillLiquid = -1726585759;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSpillLiquid, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSpillLiquid));
		kRpcRpcSpillOoze = 1392536910;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSpillOoze, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSpillOoze));
		kRpcRpcStartEndingCinematic = -1058852355;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcStartEndingCinematic, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcStartEndingCinematic));
		kRpcRpcStopClock = -1215088911;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcStopClock, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcStopClock));
		kRpcRpcSuccessfulReconnect = -653970044;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSuccessfulReconnect, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSuccessfulReconnect));
		kRpcRpcSuicide = -995310517;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSuicide, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSuicide));
		kRpcRpcSwitchCameraAtExit = -8443149;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcSwitchCameraAtExit, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcSwitchCameraAtExit));
		kRpcRpcTakeItemFromAgent = -823041750;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcTakeItemFromAgent, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcTakeItemFromAgent));
		kRpcRpcTakeItemFromChest = 1341551594;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcTakeItemFromChest, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcTakeItemFromChest));
		kRpcRpcTakeItemFromShop = -1909703043;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcTakeItemFromShop, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcTakeItemFromShop));
		kRpcRpcTeleportEffects = -1637024740;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcTeleportEffects, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcTeleportEffects));
		kRpcRpcTeleportReturnEffects = 1909510794;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcTeleportReturnEffects, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcTeleportReturnEffects));
		kRpcRpcTurnOffLights = 1187564530;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcTurnOffLights, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcTurnOffLights));
		kRpcRpcUnequipArmor = 1017275565;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcUnequipArmor, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcUnequipArmor));
		kRpcRpcUnequipArmorHead = 1426683259;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcUnequipArmorHead, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcUnequipArmorHead));
		kRpcRpcUnlock = 210851713;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcUnlock, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcUnlock));
		kRpcRpcUnlockAll = -1858193160;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcUnlockAll, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcUnlockAll));
		kRpcRpcUnlockProgressAll = 647723889;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcUnlockProgressAll, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcUnlockProgressAll));
		kRpcRpcUpdateQuest = 1079918530;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcUpdateQuest, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcUpdateQuest));
		kRpcRpcWaitForEveryoneToFinishLevelTimeout = 1279003285;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kRpcRpcWaitForEveryoneToFinishLevelTimeout, new NetworkBehaviour.CmdDelegate(InvokeRpcRpcWaitForEveryoneToFinishLevelTimeout));
		// The targeted RPCs are registered last, with the same RPC delegate call as the ordinary
		// client RPCs.
		kTargetRpcTargetCheckIfOnHomeBaseCharacterSelect = 428823428;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kTargetRpcTargetCheckIfOnHomeBaseCharacterSelect, new NetworkBehaviour.CmdDelegate(InvokeRpcTargetCheckIfOnHomeBaseCharacterSelect));
		kTargetRpcTargetRetrieveAllSlaveOwners = 1275629237;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kTargetRpcTargetRetrieveAllSlaveOwners, new NetworkBehaviour.CmdDelegate(InvokeRpcTargetRetrieveAllSlaveOwners));
		kTargetRpcTargetRetrieveSyringes = 1851683097;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kTargetRpcTargetRetrieveSyringes, new NetworkBehaviour.CmdDelegate(InvokeRpcTargetRetrieveSyringes));
		kTargetRpcTargetRetrieveTraits = 1049648766;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kTargetRpcTargetRetrieveTraits, new NetworkBehaviour.CmdDelegate(InvokeRpcTargetRetrieveTraits));
		kTargetRpcTargetRetrieveUsedChunks = 545116116;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kTargetRpcTargetRetrieveUsedChunks, new NetworkBehaviour.CmdDelegate(InvokeRpcTargetRetrieveUsedChunks));
		kTargetRpcTargetSetNewCharacterEveryLevel = 2146688467;
		NetworkBehaviour.RegisterRpcDelegate(typeof(ObjectMult), kTargetRpcTargetSetNewCharacterEveryLevel, new NetworkBehaviour.CmdDelegate(InvokeRpcTargetSetNewCharacterEveryLevel));
	}
}
