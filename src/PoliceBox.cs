using System;
using UnityEngine;
using UnityEngine.Networking;
using Rewired;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.SocialPlatforms.Impl;

/// <summary>
/// Police box prop: a wrench disables it up close, and hacking from afar marks its parameters
/// hacked. It is electronic, so a nearby power box shutdown also disables it.
/// </summary>
[Serializable]
public class PoliceBox : ObjectReal
{
	//local vars
	
	public bool hackedParameters;

	public PoliceBox()
	{
	}

	/// <summary>
	/// Applied on Awake and again on RecycleAwake, so a pooled instance gets the same setup as a
	/// fresh one.
	/// </summary>
	public void SetVars()
	{
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		shiftAmountEW = 0.2f;
		shiftAmountN = 0.36f;
		// A single hit must deal at least 50 to destroy it, because damage does not accumulate.
		NetworkdamageThreshold = 50;
		NetworkdamageAccumulates = false;
		Networkhackable = true;
		pickUppable = false;
		customShadow = true;
		electronic = true;
		NetworkfireProof = true;
		NetworkcantMakeFollowersAttack = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
	}

	protected override void Awake()
	{
		base.Awake();
		SetVars();
		// Set only in Awake and not in RecycleAwake, so a recycled box keeps the flag from its
		// last use.
		hackedParameters = false;
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		SetVars();
	}

	protected override void Start()
	{
		base.Start();
	}

	public override void Interact(Agent agent)
	{
		//Called from ObjectMasterBase
		base.Interact(agent);
		if (!isBroken())
		{
			ShowObjectButtons();
		}
	}

	public override void InteractFar(Agent agent)
	{
		//Called from ObjectMasterBase
		base.InteractFar(agent);
		if (!isBroken())
		{
			// The hacking bar runs for 2 seconds. When it completes, FinishedOperating opens the
			// remote buttons.
			StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
		}
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		//Called from ObjectMasterBase
		base.MakeNonFunctional(damagerObject);
		// The check stops a second call from turning off the light again.
		if (functional)
		{
			Networkfunctional = false;
			DestroyLightReal();
		}
	}

	public override void DetermineButtons()
	{
		//Called from ObjectReal
		base.DetermineButtons();
		//local
		if (interactingAgent.interactionHelper.interactingFar)
		{
			buttons.Add("HackTeleporterParameters");
		}
		else
		{
			if (interactingAgent.inventory.HasItem("Wrench"))
			{
				buttons.Add("UseWrenchToDeactivate");
				// The extra text shows the current wrench count and the 20 that using it will
				// cost.
				buttonsExtra.Add(" (" + interactingAgent.inventory.FindItem("Wrench").invItemCount + ") -20");
			}
			else
			{
				// With no wrench, no close button is added. The agent only speaks a line.
				interactingAgent.SayDialogue("CantOperatePoliceBox");
			}
		}
	}

	public override void PressedButton(string buttonText, int buttonPrice)
	{
		//Called from ObjectReal
		//cancel button
		base.PressedButton(buttonText, buttonPrice);
		//regular buttons
		switch (buttonText)
		{
			case "UseWrenchToDeactivate":
			{	
				//place in this client's operate function
				//the actual server version is in FinishedOperating
				StartCoroutine(Operating(interactingAgent, interactingAgent.inventory.FindItem("Wrench"), 2f, true, "Tampering"));
				break;
			} 
			
			case "HackTeleporterParameters":
			{
				HackTeleporterParameters(interactingAgent);
				StopInteraction();
				break;
			}	
			
			default:
			{
				StopInteraction();
				break;
			}	
		}
	}

	//Server Functions

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		//Networking function that is called for the server and/or local player after ObjectMultiplayer.ObjectAction is called (for online games)
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!noMoreObjectActions)
		{
			switch (myAction)
			{

				case "UseWrenchToDeactivate":
				{
					UseWrenchToDeactivate();
					break;
				}

				case "HackTeleporterParameters":
				{
					HackTeleporterParameters(causerAgent);
					break;
				}
			}
		}
		// The flag is reset whether or not an action ran, so only one call is skipped.
		noMoreObjectActions = false;
	}

	public override void FinishedOperating()
	{
		//Finished the operating bar, for the server and the local player
		if (interactingAgent.interactionHelper.interactingFar)
		{
			ShowObjectButtons();
		}
		else
		{
			// Close operating is only started with the wrench, so that item name is the only case.
			switch (operatingItem.invItemName)
			{
				case "Wrench":
					UseWrenchToDeactivate();
					StopInteraction();
					break;
			}
		}
	}

	public void UseWrenchToDeactivate()
	{
		//The structural part of using a wrench to deactivate, used by both client and server parts of a function
		if (gc.serverPlayer)
		{
			MakeNonFunctional(interactingAgent);
			// The server disables the box, then charges 20 wrench uses and awards tamper points.
			interactingAgent.inventory.SubtractFromItemCount(interactingAgent.inventory.FindItem("Wrench"), 20);
			interactingAgent.skillPoints.AddPoints("TamperPoliceBoxPoints");
			gc.playerAgent.SetCheckUseWithItemsAgain(this);
		}
		else
		{
			//local save
			Networkfunctional = false;
			gc.playerAgent.SetCheckUseWithItemsAgain(this);
			interactingAgent.objectMult.ObjectAction(objectNetID, "UseWrenchToDeactivate");
		}
	}

	public void HackTeleporterParameters(Agent causerAgent)
	{
		//The structural part of hacking, used by both client and server parts of a function
		if (gc.serverPlayer)
		{
			//server save
			Networkhackable = false;
			// The remote hack can be done only once, because hackable is cleared.
			hackedParameters = true;
		}
		else
		{
			//local save
			interactingAgent.objectMult.ObjectAction(objectNetID, "HackTeleporterParameters");
		}
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		//Called from ObjectMasterBase
		base.DamagedObject(damagerObject, damageAmount);
		//regular code
		if (damageAmount >= damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		//Called on Server
		bool flag = false;
		bool flag2 = base.OnSerialize(writer, forceAll);
		return flag || flag2;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		//Called on Client
		base.OnDeserialize(reader, initialState);
	}

}
