using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Pathfinding;
using Rewired;



[NetworkSettings(channel = 0, sendInterval = 0.1f)]

public partial class ObjectMult : NetworkBehaviour {
	
	[SyncVar]
	public bool hostPlayer;
	
	//item equipment
	[SyncVar]
	public string equippedWeapon;
	[SyncVar]
	public string equippedArmor;
	[SyncVar]
	public string equippedArmorHead;

	//stuff for agents meleeing another agent
	[SyncVar]
	public NetworkInstanceId employerID;
	public NetworkInstanceId previousEmployerID;
	
	[SyncVar]
	public NetworkInstanceId followingID;
	public NetworkInstanceId previousFollowingID;
	
	[SyncVar]
	public NetworkInstanceId opponentID;
	public NetworkInstanceId previousOpponentID;

	[SyncVar]
	public int ownerID;
	public int previousOwnerID;
	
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
	[SyncVar]
	public string job;
	public string previousJob;
	[SyncVar]
	public int prisoner;
	public int previousPrisoner;
	[SyncVar]
	public string skinColor;
	[SyncVar]
	public string hairColor;
	[SyncVar]
	public string hairType;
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
	
	public bool previousKnockedOut;
	public bool previousArrested;
	
	public bool previousChargingSpecialLunge;
	public bool chargingSpecialLunge;
	
	public bool previousChargingSpecialCharge;
	public bool chargingSpecialCharge;
	
	public Agent gettingBitByAgent;
	
	public bool previousTripped;
	
	public bool previousJumped;
	
	public bool previousFellInHole;
	
	public float previousHealth;
	
	public bool previousHidden;
	
	private GameController gc;
	
	private GameResources gr;
	
	private PlayfieldObject playfieldObject;
	
	private Agent agent;
	
	private ObjectReal objectReal;
	
	private Item item;
	
	private ObjectMultExtra objectMultExtra;
	
	private ObjectMultPlayfield objectMultPlayfield;
	
	private InvItem endOfFrameWeapon;
	private InvItem endOfFrameArmor;
	private InvItem endOfFrameArmorHead;
	private bool equipSfx;
	
	private bool destroyingWallsEndOfFrame;
	private bool destroyingWallsBurntDown;
	
	private bool gotGameState;
	
	private int totalQuests;
	private int questsRetrieved;
	private int questsRetrievedStarting;
	public bool gotAllQuests;
	private bool[] retrievedQuestGiver;
	private bool[] retrievedQuestEnder;
	private bool[] retrievedQuestTarget1;
	private bool[] retrievedQuestTarget2;
	private bool[] retrievedQuestTarget3;
	
	private bool startedWaitForEveryoneToFinishLevelTimeout;
	public bool finishedLevelAll;
	public bool waitingForClientCharacterSelection;
	public List<Agent> pauseEndLevelCountdowns = new List<Agent>();
	public string firstCharacter;
	public bool doingFinalCheckBeforeSceneChange;
	private bool waitingForEveryoneToDie;
	public bool allDead;
	
	public string setNewChar1;
	public string setNewChar2;
	public string setNewChar3;
	public string setNewChar4;
	
	private int timeLimitForPing = 30;

	public void RevertAllVars()
	{
		//equippables
		NetworkhostPlayer = false;
		NetworkequippedWeapon = "";
		NetworkequippedArmor = "";
		NetworkequippedArmorHead = "";
		
		NetworkemployerID = NetworkInstanceId.Invalid;
		previousEmployerID = NetworkInstanceId.Invalid;
		
		NetworkfollowingID = NetworkInstanceId.Invalid;
		previousFollowingID = NetworkInstanceId.Invalid;
		
		NetworkopponentID = NetworkInstanceId.Invalid;
		previousOpponentID = NetworkInstanceId.Invalid;

	
		NetworkownerID = 0;
		previousOwnerID = 0;
		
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
		
		
		NetworkskinColor = "";
		NetworkhairColor = "";
		NetworkhairType = "";
		NetworkfacialHairType = "None";
		

		NetworkquestStatus1 = "";
		previousQuestStatus1 = "";
		NetworkquestStatus2 = "";
		previousQuestStatus2 = "";
		NetworkquestStatus3 = "";
		previousQuestStatus3 = "";
		NetworkquestStatus4 = "";
		previousQuestStatus4 = "";
		
		
		NetworkhasKey = false;
		NetworkhasSafeCombination = false;
		NetworkhasQuestItem = false;
		NetworkhasAttacked = false;
		NetworkrescuingForQuest = false;
		NetworkmodProtectsProperty = 0;
		NetworkmustBeGuilty = false;
		NetworkmustBeInnocent = false;
		Networkrioter = false;
		

		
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
		
		previousHealth = 0;
		
		previousHidden = false;
	}
	
	
	// Use this for initialization
	void Awake () {
		
		
		
		gc = GameController.gameController;
		
		
		gr = gc.gameResources;
		
		playfieldObject = GetComponent<PlayfieldObject>();
		agent = GetComponent<Agent>();
		objectReal = GetComponent<ObjectReal>();
		item = GetComponent<Item>();
		objectMultExtra = GetComponent<ObjectMultExtra>();
		objectMultPlayfield = GetComponent<ObjectMultPlayfield>();
		
		NetworkfacialHairType = "None";

	}
	
	
	
	
	public NetworkInstanceId IsFromClient()
	{
		bool isFromClient = false;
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
		if (!gc.serverPlayer && agent.localPlayer)
		{
			if (agent.walking && !agent.previousWalking)
			{
				CallCmdProvideWalkingToServer(true);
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
		if (isWalking != agent.walking)
		{
			agent.walking = isWalking;
		}
	}

	
	void ProvideRotationToServer()
	{
		
		//only care about the player dir changing
		if (agent.previousPlayerDir != agent.playerDir)
		{
			//player will send his directions to server
			if (!gc.serverPlayer && agent.localPlayer)
			{
				agent.previousPlayerDir = agent.playerDir;
				CallCmdProvideRotationToServer(agent.movement.FindByteFromPlayerDir(agent.playerDir));
			}
			//non player observers on the server
			else if (gc.serverPlayer)
			{
				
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
			
			agent.previousInfluenceAngle = agent.influenceAngle;
			CallCmdProvideInfluenceAngleToServer(agent.influenceAngle);
		}
	}
	
	
	[Command(channel = 0)]
	void CmdProvideRotationToServer(byte myRotation)
	{
		agent.NetworksyncAngle = myRotation;
	}
	
	[Command(channel = 0)]
	void CmdProvideInfluenceAngleToServer(byte myInfluence)
	{
		agent.NetworkinfluenceAngle = myInfluence;
	}
	
	//attacking other agents in melee combat or fighting over an item
	public void MultAttackMelee(PlayfieldObject aimObject, bool specialAbility)
	{
		if (gc.multiplayerMode)
		{
			//attacking an object
			if (aimObject != null)
			{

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
					gc.playerAgent.objectMult.CallCmdNPCAttackMeleeObject(agent.objectNetID, aimObject.objectNetID);
				}
			}
			//attacking a position
			else
			{
				Vector2 attackPos = Vector2.zero;
				Vector3 tempPos = agent.melee.meleeContainer2Tr.localPosition;
				agent.melee.meleeContainer2Tr.localPosition = new Vector3(tempPos.x + 10, tempPos.y, tempPos.z);
				attackPos = agent.melee.meleeContainer2Tr.position;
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
	
	
	
	public void AttackMeleeObject(NetworkInstanceId attackObjectID, bool specialAbility)
	{
		GameObject attackObject = ClientScene.FindLocalObject(attackObjectID);
		
		if (attackObject != null)
		{
			PlayfieldObject attackObjectPlayfieldObject = attackObject.GetComponent<PlayfieldObject>();
			agent.melee.attackObject = attackObjectPlayfieldObject;
			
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
	
	
	[Command(channel = 0)]
	public void CmdAttackMeleeObject(NetworkInstanceId attackObjectID, bool specialAbility)
	{
		AttackMeleeObject(attackObjectID, specialAbility);
		
		//send out to the other clients including the owner
		CallRpcAttackMeleeObject(attackObjectID, specialAbility);
	}
	
	[Command(channel = 0)]
	public void CmdNPCAttackMeleeObject(NetworkInstanceId myAgentID, NetworkInstanceId attackObjectID)
	{
		GameObject myAgentObj = ClientScene.FindLocalObject(myAgentID);
		if (myAgentObj != null)
		{
			Agent myAgent = myAgentObj.GetComponent<Agent>();
			
			if (!myAgent.dead)
			{
				myAgent.objectMult.AttackMeleeObject(attackObjectID, false);
				myAgent.objectMult.CallRpcAttackMeleeObject(attackObjectID, false);
			}
		}
		
	}
	
	
	[ClientRpc(channel = 0)]
	public void RpcAttackMeleeObject(NetworkInstanceId attackObjectID, bool specialAbility)
	{
		if (!isLocalPlayer && !gc.serverPlayer && !agent.combat.clientMelee)
		{
			AttackMeleeObject(attackObjectID, specialAbility);
		}
	}
	
	
	
	
	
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
	
	[Command(channel = 0)]
	public void CmdAttackMeleePos(Vector2 aimPosition, bool specialAbility)
	{
		AttackMeleePos(aimPosition, specialAbility);
		
		//send out to the other clients including the owner
		CallRpcAttackMeleePos(aimPosition, specialAbility);
	}
	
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
	
	[ClientRpc(channel = 0)]
	public void RpcAttackMeleePos(Vector2 aimPosition, bool specialAbility)
	{
		if (!isLocalPlayer && !gc.serverPlayer && !agent.combat.clientMelee)
		{
			AttackMeleePos(aimPosition, specialAbility);
		}
	}
}
