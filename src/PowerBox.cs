/*
 * Models an electronic power box whose shutdown cuts power around it: it turns off lights,
 * disables electronic or power-box-dependent objects, and stops conveyor belts in its own chunk
 * and in the chunks at eight offset points around it. Shutdown can come from a 2-second
 * "ShuttingDown" operating bar used up close, from the HackPowerBox button after a far hacking
 * bar, or from the box being destroyed. Clients do not shut the box down themselves: they send
 * "ShutDown" through objectMult.ObjectAction, and ObjectAction routes it to ShutDown. While active
 * and on camera, ObjectUpdate alternates between two sprites.
 */
using System;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using Rewired;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;

[Serializable]
public class PowerBox : ObjectReal
{
	//local vars
	public int animateSpriteID;
	/// <summary>
	/// Both sprite IDs are resolved in Start, and AnimationSequence switches between them.
	/// </summary>
	public int animateSpriteID2;
	private PlayfieldObject savedDamagerObject;
	private float animationCountdown;
	/// <summary>
	/// A value of 0 means the first sprite is showing and 1 means the second is showing.
	/// </summary>
	private int animationFrame;
	/// <summary>
	/// Holds the chunk IDs that ShutDown affects, with no duplicates and never 0.
	/// </summary>
	private List<int> chunksAffected = new List<int>();



	public PowerBox()
	{
	}

	public void SetVars()
	{
		Networkinteractable = true;
		Networkhackable = true;
		NetworkdamageThreshold = 30;
		customShadow = true;
		electronic = true;
		animates = true;
		hasUpdate = true;
		pickUppable = false;
		noStrikesIfHit = true;
		noStrikesIfDestroyed = true;
		breakForAthleteQuest = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		// A fresh list keeps a recycled box from reusing the chunks collected during an earlier
		// shutdown.
		chunksAffected = new List<int>();
		animateSpriteID = 0;
		animateSpriteID2 = 0;
		savedDamagerObject = null;
	}

	protected override void Awake()
	{
		base.Awake();
		SetVars();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		SetVars();
	}

	protected override void Start()
	{
		base.Start();
		//local
		animateSpriteID = spr.GetSpriteIdByName("PowerBox");
		animateSpriteID2 = spr.GetSpriteIdByName("PowerBox2");
	}

	public override void Interact(Agent agent)
	{
		//Called from ObjectMasterBase
		base.Interact(agent);
		// A broken box offers no buttons.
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
			// Runs a 2-second hacking bar, after which FinishedOperating shows the buttons that
			// DetermineButtons fills for a far interaction.
			StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
		}
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		//Called from ObjectMasterBase
		base.MakeNonFunctional(damagerObject);
		// ShutDown is reached only while the box is still functional, and ShutDown itself clears
		// functional before it calls back into MakeNonFunctional, so the two methods do not loop.
		if (functional)
		{
			ShutDown();
		}
	}

	public override void DetermineButtons()
	{
		//Called from ObjectReal
		base.DetermineButtons();
		//local
		if (interactingAgent.interactionHelper.interactingFar)
		{
			buttons.Add("HackPowerBox");
		}
		else
		{
			// Only one action is offered at a time: hacking from afar or shutting down up close.
			buttons.Add("ShutDownPowerBox");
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
			case "ShutDownPowerBox":
				{
					//place in this client's operate function
					//the actual server version is in FinishedOperating
					StartCoroutine(Operating(interactingAgent, null, 2f, true, "ShuttingDown"));
					break;
				}

			case "HackPowerBox":
				{
					// A hack acts at once, without an operating bar.
					if (gc.serverPlayer)
					{
						ShutDown();
					}
					else
					{
						interactingAgent.objectMult.ObjectAction(objectNetID, "ShutDown");
					}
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
		// If the base call has set noMoreObjectActions, the action is skipped, and the flag is
		// cleared afterwards so that it only affects this call.
		if (!noMoreObjectActions)
		{
			switch (myAction)
			{

				case "ShutDown":
					{
						ShutDown();
						break;
					}
			}
		}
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
			// Only the close-range shutdown bar leads to a shutdown here.
			if (operatingBarType == "ShuttingDown")
			{
				if (gc.serverPlayer)
				{
					ShutDown();
				}
				else
				{
					interactingAgent.objectMult.ObjectAction(objectNetID, "ShutDown");
				}
				StopInteraction();
			}
		}
	}

	public void ShutDown()
	{
		if (functional)
		{
			// Clearing functional first makes any later ShutDown, such as the one in DestroyMe, do
			// nothing. It also stops MakeNonFunctional(null) below from calling ShutDown again.
			Networkfunctional = false;
			DestroyLightReal();

			gc.audioHandler.Play(this, "SecurityShutdown");
			MakeNonFunctional(null);
			// Samples the centre plus eight points at ±range; for example, cameraSize 5 gives
			// range 10 and points offset by 0 or 10 on each axis.
			float range = gc.cameraScript.cameraSize * 2f;
			// AddAffectedChunk drops duplicates, so points that land in the same chunk count once.
			AddAffectedChunk(new Vector2(tr.position.x, tr.position.y));
			AddAffectedChunk(new Vector2(tr.position.x + range, tr.position.y + range));
			AddAffectedChunk(new Vector2(tr.position.x + range, tr.position.y - range));
			AddAffectedChunk(new Vector2(tr.position.x + range, tr.position.y));
			AddAffectedChunk(new Vector2(tr.position.x - range, tr.position.y + range));
			AddAffectedChunk(new Vector2(tr.position.x - range, tr.position.y - range));
			AddAffectedChunk(new Vector2(tr.position.x - range, tr.position.y));
			AddAffectedChunk(new Vector2(tr.position.x, tr.position.y + range));
			AddAffectedChunk(new Vector2(tr.position.x, tr.position.y - range));

			for (int i = 0; i < chunksAffected.Count; i++)
			{
				gc.tileInfo.TurnOffLights(chunksAffected[i]);

				//objects
				List<ObjectReal> objectRealList = gc.objectRealList;
				for (int j = 0; j < objectRealList.Count; j++)
				{
					ObjectReal objectReal = objectRealList[j];
					// Only objects whose startingChunk matches and that are still functional are
					// affected, so this already non-functional box is skipped.
					if (objectReal.startingChunk == chunksAffected[i] && objectReal.functional)
					{
						if (objectReal.electronic || objectReal.powerBoxShutDown)
						{
							// An exception from one object is swallowed, so the loop continues
							// with the remaining objects.
							try
							{
								objectReal.MakeNonFunctional(null);
							}
							catch
							{

							}
						}
					}
				}

				//conveyor belts
				List<ConveyorBelt> conveyorBeltList = gc.conveyorBeltList;
				for (int i2 = 0; i2 < conveyorBeltList.Count; i2++)
				{
					ConveyorBelt conveyorBelt = conveyorBeltList[i2];
					if (conveyorBelt.startingChunk == chunksAffected[i] && conveyorBelt.functional)
					{
						// Conveyor belts are tracked in their own list and are stopped with
						// TurnOff instead of being made non-functional.
						conveyorBelt.TurnOff();
					}
				}
			}
		}
	}

	public void AddAffectedChunk(Vector2 myPos)
	{
		int tileID = gc.tileInfo.GetTileData(new Vector2(myPos.x, myPos.y)).chunkID;
		// A chunk ID of 0 is never added.
		if (!chunksAffected.Contains(tileID) && tileID != 0)
		{
			chunksAffected.Add(tileID);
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

	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		//Called from ObjectMasterBase
		ShutDown();
		// Destroying the box also cuts the power first; if the box was already shut down, ShutDown
		// returns without doing anything.
		base.DestroyMe(damagerObject);
	}

	public void AnimationSequence()
	{
		if (!destroying && activeObject && !notInOriginalLocation && spawnedShadow && onCamera)
		{
			animationCountdown -= Time.deltaTime;
			if (animationCountdown <= 0f)
			{
				// While the box is functional, the sprites swap every 0.2 s. Once it is shut down,
				// the box moves to or stays on the second sprite, because switching back requires
				// functional to be true.
				if (animationFrame == 0)
				{
					ChangeSpriteByID(animateSpriteID2);
					animationFrame = 1;
				}
				else
				{
					if (functional)
					{
						ChangeSpriteByID(animateSpriteID);
						animationFrame = 0;
					}
				}
				animationCountdown = 0.2f;
			}
		}
	}

	public override void ObjectUpdate()
	{
		AnimationSequence();
		// When the inherited timer passes zero, the box is destroyed with savedDamagerObject as
		// the damager.
		if (timer > 0f)
		{
			timer -= Time.deltaTime;
			if (timer <= 0f)
			{
				DestroyMe(savedDamagerObject);
			}
		}
	}

	//Server Functions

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
