/*
 * Runs a hackable arcade cabinet that does nothing up close but, once hacked from afar, can be
 * turned up to emit distracting noises. A far interaction runs a two-second hacking operation and
 * then shows an `IncreaseVolume` button while the cabinet is not already loud. On the server,
 * `HighVolume` spawns four attracting noise pulses one second apart, offset toward the direction
 * the cabinet faces, then switches off its state indicator. Clients forward the request as an
 * object action instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ArcadeGame : ObjectReal
{
	/// <summary>
	/// True while `HighVolume` is running, which hides the `IncreaseVolume` button so bursts cannot
	/// overlap.
	/// </summary>
	private bool isHighVolume;

	public void SetVars()
	{
		this.shiftTowardWalls = true;
		this.faceAwayFromWalls = true;
		this.fourDirection = true;
		this.NetworkdamageThreshold = 30;
		this.Networkinteractable = false;
		this.Networkhackable = true;
		this.pickUppable = true;
		this.customShadow = true;
		this.electronic = true;
		this.breakForAthleteQuest = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		// Stops any running `HighVolume`, so the flag is cleared here because the coroutine will
		// not reach its own reset.
		base.StopAllCoroutines();
		this.isHighVolume = false;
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

	public override void InteractFar(Agent agent)
	{
		base.InteractFar(agent);
		if (!this.isBroken())
		{
			base.StartCoroutine(this.Operating(this.interactingAgent, this.interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
		}
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		if (this.functional)
		{
			this.Networkfunctional = false;
			this.DestroyLightReal();
		}
	}

	public override void FinishedOperating()
	{
		if (this.interactingAgent.interactionHelper.interactingFar)
		{
			this.ShowObjectButtons();
		}
	}

	public override void DetermineButtons()
	{
		base.DetermineButtons();
		if (!this.isHighVolume)
		{
			this.buttons.Add("IncreaseVolume");
		}
	}

	public override void PressedButton(string buttonText)
	{
		base.PressedButton(buttonText);
		if (buttonText != null && buttonText == "IncreaseVolume")
		{
			this.IncreaseVolume();
			this.StopInteraction();
		}
		else
		{
			this.StopInteraction();
		}
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!this.noMoreObjectActions && myAction != null && myAction == "IncreaseVolume")
		{
			this.IncreaseVolume();
		}
		this.noMoreObjectActions = false;
	}

	public void IncreaseVolume()
	{
		if (this.gc.serverPlayer)
		{
			base.StartCoroutine(this.HighVolume());
			this.gc.spawnerMain.SpawnStateIndicator(this, "HighVolumeRepeating");
		}
		else
		{
			this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "IncreaseVolume");
		}
	}

	private IEnumerator HighVolume()
	{
		this.isHighVolume = true;
		this.gc.audioHandler.Play(this, "HighVolume");
		// Makes four passes one second apart, about four seconds in all. A broken or destroyed
		// cabinet skips the noise but still waits.
		for (int i = 0; i < 4; i++)
		{
			if (this.functional && !this.destroyed)
			{
				float num = 0f;
				float num2 = 0f;
				// Moves the noise 0.32 toward the facing side, for example "E" gives x+0.32. A
				// null or unknown direction leaves it centred.
				string text = this.direction;
				if (text != null)
				{
					if (!(text == "N"))
					{
						if (!(text == "S"))
						{
							if (!(text == "E"))
							{
								if (text == "W")
								{
									num = -0.32f;
								}
							}
							else
							{
								num = 0.32f;
							}
						}
						else
						{
							num2 = -0.32f;
						}
					}
					else
					{
						num2 = 0.32f;
					}
				}
				// Spawns a noise with radius 3 of type "Attract", flagged as a distraction.
				Noise noise = this.gc.spawnerMain.SpawnNoise(new Vector3(this.tr.position.x + num, this.tr.position.y + num2, this.tr.position.z), 3f, this, "Attract");
				noise.distraction = true;
			}
			yield return new WaitForSeconds(1f);
		}
		// The indicator may be absent, so it is checked before being switched off.
		if (this.stateIndicator != null)
		{
			this.stateIndicator.StateIndicatorOff();
		}
		this.isHighVolume = false;
		yield break;
	}

	/// <summary>
	/// A close interaction ends at once, so only the far hacking route does anything.
	/// </summary>
	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		this.StopInteraction();
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		// A single hit at or above the threshold of 30 destroys the cabinet.
		if (damageAmount >= this.damageThreshold)
		{
			this.DestroyMe(damagerObject);
		}
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		return base.OnSerialize(writer, forceAll);
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
