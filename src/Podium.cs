/*
 * Defines an interactable podium whose one menu option, MakeSpeech, starts the game's ending
 * cinematics. Interacting with an unbroken podium shows its buttons. Pressing MakeSpeech runs
 * MakeSpeech: on the server it enables gc.ending and starts cinematics for the interacting agent,
 * while a client sends the action to the server, where ObjectAction runs MakeSpeech there.
 */
using Rewired;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Stopwatch = System.Diagnostics.Stopwatch;
public class Podium : ObjectReal
{
	//Status
	public Transform cameraFocus;

	public Podium()
	{
	}

	/// <summary>
	/// Called from both Awake and RecycleAwake, so a recycled instance gets the same flags as a
	/// fresh one.
	/// </summary>
	public void SetVars()
	{
		damageThreshold = 30;
		damageAccumulates = false;
		damageThreshold = 100;
		cantBeDestroyed = true;
		fireProof = true;
		customShadow = true;
		importantToClient = true;
		noMetallicSound = true;
	}

	public override void RevertAllVars ()
	{
		base.RevertAllVars ();
		StopAllCoroutines ();
	}

	protected override void Awake ()
	{
		base.Awake ();
		SetVars ();

		cameraFocus = tr.Find("CameraFocus");
	}

	public override void RecycleAwake ()
	{
		base.RecycleAwake ();
		SetVars ();
	}






	protected override void Start ()
	{
		base.Start ();
		MinimapDisplay ();
	}




	public override void Interact (Agent agent)
	{
		base.Interact (agent);

		if (!isBroken())
		{
			ShowObjectButtons();
		}
	}






	public override void FinishedOperating ()
	{
		// Buttons reopen only when the agent interacts from afar; otherwise the menu stays closed
		// after operating.
		if (interactingAgent.interactionHelper.interactingFar)
		{
			ShowObjectButtons();
		}
	}

	public override void DetermineButtons ()
	{
		base.DetermineButtons ();
		bool atLeastOneButton = false;

		buttons.Add("MakeSpeech");
		atLeastOneButton = true;

		
		if (!atLeastOneButton)
		{
			interactingAgent.SayDialogue("CantMakeSpeech");
		}
	}
		

	public override void PressedButton (string buttonText, int buttonPrice)
	{
		base.PressedButton (buttonText, buttonPrice);

		// Any button other than MakeSpeech ends the interaction.
		if (buttonText == "MakeSpeech")
		{
			MakeSpeech ();
		}
		else
			StopInteraction();
	}






	public override void ObjectAction (string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction (myAction, extraString, extraFloat, causerAgent, extraObject);

		if (!noMoreObjectActions)
		{
			if (myAction == "MakeSpeech")
			{
				MakeSpeech();
			}


		}

		// Reset after every call, so a suppressed action skips only that one call.
		noMoreObjectActions = false;
	}


	public void MakeSpeech()
	{
		// Only the local player's instance sends the win announcement, and only in multiplayer.
		if (interactingAgent.localPlayer && gc.multiplayerMode)
			interactingAgent.objectMult.SendChatAnnouncement ("WonGame", interactingAgent.playerUniqueID, string.Empty);

		if (gc.serverPlayer)
		{
			var agent = interactingAgent;

			gc.ending.enabled = true;
			gc.ending.StartCinematics(agent);
		}
		else
			interactingAgent.objectMult.ObjectAction(objectNetID, "MakeSpeech");
	}







	void UNetVersion ()
	{

	}


	public override bool OnSerialize (NetworkWriter writer, bool forceAll)
	{
		bool writtenSomething = base.OnSerialize (writer, forceAll);

		return writtenSomething;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState)
	{
		base.OnDeserialize (reader, initialState);
	}


}
