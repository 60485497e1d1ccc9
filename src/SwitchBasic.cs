/*
 * Runs a switch that players flip by using it, hitting it with a thrown item or damaging it, with
 * its on state and countdown flag replicated as sync vars. Only the server changes state, while a
 * client clears its highlight and forwards a ToggleSwitch object action. The server rolls once per
 * starting chunk whether its switches count down. Flipping the first countdown switch starts a
 * one-second clock on every unflipped switch in that chunk.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Pathfinding;
using UnityEngine.Networking;

public class SwitchBasic : ObjectReal
{
	[SyncVar]
	public bool switchOn;
	[SyncVar]
	public bool countdownSwitch;
	/// <summary>
	/// Set when this switch's clock starts, so ToggleSwitch never starts it twice.
	/// </summary>
	public bool countdownSwitchToggled;
	/// <summary>
	/// The first DecideCountdown to run sets this on every switch of the chunk, so the others skip
	/// the roll.
	/// </summary>
	public bool setCountdown;

	public void SetVars()
	{
		NetworkdamageThreshold = 30;
		usable = true;
		customShadow = true;
		animates = true;
		pickUppable = false;
		NetworkfireProof = true;
		attractAutoAim = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		NetworkswitchOn = false;
		NetworkcountdownSwitch = false;
		countdownSwitchToggled = false;
		setCountdown = false;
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
		if (gc.levelType != "Tutorial" && gc.levelType != "HomeBase")
		{
			StartCoroutine(RemoveUseObjectIfNoQuest());
		}
		if (gc.serverPlayer)
		{
			StartCoroutine(DecideCountdown());
		}
		StartCoroutine(WaitForQuest());
	}

	private IEnumerator DecideCountdown()
	{
		while (!gc.loadLevel.startedSetupMore)
		{
			yield return null;
		}
		if (!setCountdown)
		{
			// One-in-three roll; the result is copied to every switch in the same starting chunk,
			// this one included, and countdown switches get the countdown sprite.
			if (gc.percentChance(33))
			{
				NetworkcountdownSwitch = true;
			}
			for (int i = 0; i < gc.objectRealList.Count; i++)
			{
				ObjectReal objectReal = gc.objectRealList[i];
				if (objectReal.objectName == "SwitchBasic" && objectReal.startingChunk == startingChunk)
				{
					SwitchBasic switchBasic = (SwitchBasic)objectReal;
					switchBasic.setCountdown = true;
					switchBasic.NetworkcountdownSwitch = countdownSwitch;
					if (countdownSwitch)
					{
						switchBasic.SetObjectSprite("SwitchBasic2");
					}
				}
			}
		}
	}

	private IEnumerator WaitForQuest()
	{
		// Polls each frame until a quest claims this object or it is destroyed or inactive.
		while (useForQuest == null && !destroyed && go.activeSelf)
		{
			yield return null;
		}
		if (useForQuest != null && countdownSwitch)
		{
			useForQuest.targetObjectSprite = gr.objectDic["SwitchBasic2"];
		}
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		lastHitByAgent = interactingAgent;
		ToggleSwitch();
		StopInteraction();
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!noMoreObjectActions)
		{
			switch (myAction)
			{
			case "ToggleSwitch":
				ToggleSwitch();
				break;
			case "TurnOffAttractAutoAim":
				attractAutoAim = false;
				break;
			}
		}
		// noMoreObjectActions suppresses a single call and is always cleared afterwards.
		noMoreObjectActions = false;
	}

	public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide(collidingObject, isTrigger);
		if (collidingObject.CompareTag("Item"))
		{
			lastHitByAgent = collidingObject.GetComponent<Item>().owner;
			ToggleSwitch();
		}
	}

	/// <summary>
	/// Credits the nearest living, non-ghost player only if nobody has been credited yet; it starts
	/// from gc.playerAgent so there is a result even if no player qualifies.
	/// </summary>
	public void determineCloserAgent()
	{
		if (lastHitByAgent == null)
		{
			float num = 100000f;
			lastHitByAgent = gc.playerAgent;
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				float num2 = Vector2.Distance(gc.playerAgentList[i].tr.position, tr.position);
				if (num2 < num && !gc.playerAgentList[i].ghost && !gc.playerAgentList[i].dead)
				{
					num = num2;
					lastHitByAgent = gc.playerAgentList[i];
				}
			}
		}
	}

	public void ToggleSwitch()
	{
		attractAutoAim = false;
		if (!switchOn)
		{
			if (gc.serverPlayer)
			{
				NetworkswitchOn = true;
				if (gc.multiplayerMode)
				{
					gc.playerAgent.objectMult.ObjectAction(objectNetID, "TurnOffAttractAutoAim");
				}
				determineCloserAgent();
				UseObjectForQuest(lastHitByAgent);
				Networkinteractable = false;
				objectSprite.SetHighlight("Off");
				DestroyLightReal();
				gc.OwnCheck(lastHitByAgent, go, "Normal", 0);
				if (!destroyed || destroying)
				{
					if (countdownSwitch)
					{
						SetObjectSprite("SwitchBasic2Off");
					}
					else
					{
						SetObjectSprite("SwitchBasicOff");
					}
					gc.audioHandler.Play(this, "ClickButton");
				}
				if (countdownSwitch)
				{
					// Only the first flip in a countdown chunk starts clocks, and only on switches
					// that are neither on nor counting; this one is already on, so it gets none.
					if (!countdownSwitchToggled)
					{
						gc.spawnerMain.SpawnStatusText(this, "Countdown", gc.nameDB.GetName("SwitchCountdownStart", "Interface"));
						for (int i = 0; i < gc.objectRealList.Count; i++)
						{
							ObjectReal objectReal = gc.objectRealList[i];
							if (objectReal.objectName == "SwitchBasic" && objectReal.startingChunk == startingChunk && !objectReal.destroyed && !objectReal.destroying)
							{
								SwitchBasic switchBasic = (SwitchBasic)objectReal;
								if (!switchBasic.countdownSwitchToggled && !switchBasic.switchOn)
								{
									switchBasic.StartCountdown();
								}
							}
						}
					}
					// Also stops any clock already running on this switch, so a switch flipped in
					// time never fails.
					CancelInvoke();
				}
				return;
			}
			// Client path: blocks local reuse and sends the action as the interacting agent, or as
			// the local player if there is none.
			objectSprite.SetHighlight("Off");
			Networkinteractable = false;
			Agent senderAgent = (interactingAgent != null) ? interactingAgent : gc.playerAgent;
			senderAgent.objectMult.ObjectAction(objectNetID, "ToggleSwitch");
		}
	}

	public void StartCountdown()
	{
		// The inherited timer sets the length in whole seconds, truncated, and 20 is used when it
		// is zero or less; e.g. 12.7 gives 12.
		timeCountdownClock = (int)timer;
		if (timeCountdownClock <= 0)
		{
			timer = 20f;
			timeCountdownClock = 20;
		}
		countdownSwitchToggled = true;
		InvokeRepeating("Countdown", 0.01f, 1f);
	}

	public void Countdown()
	{
		// Ticks during cinematics are skipped, which pauses the clock.
		if (gc.cinematic)
		{
			return;
		}
		string str = timeCountdownClock + string.Empty;
		if (timeCountdownClock > 0 && !destroyed && !destroying)
		{
			gc.spawnerMain.SpawnStatusText(this, "Countdown", str);
		}
		// Starting from 20, ticks show 20 down to 1; the tick at 0 shows nothing and reaches -1,
		// which stops the repeat and marks the use failed.
		timeCountdownClock--;
		if (timeCountdownClock == -1 || destroyed)
		{
			CancelInvoke();
		}
		if (timeCountdownClock == -1)
		{
			failedUseObject = true;
			Networkinteractable = false;
			objectSprite.SetHighlight("Off");
			DestroyLightReal();
			if (!destroyed || destroying)
			{
				SetObjectSprite("SwitchBasic2Off");
			}
		}
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		// Any damage flips the switch, even damage below the destroy threshold.
		ToggleSwitch();
		if (damageAmount >= damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}


	private void UNetVersion()
	{
	}

	public bool NetworkswitchOn
	{
		get
		{
			return switchOn;
		}
		[param: In]
		set
		{
			// Bit 20 of the dirty mask; countdownSwitch uses bit 21.
			SetSyncVar(value, ref switchOn, 1048576u);
		}
	}

	public bool NetworkcountdownSwitch
	{
		get
		{
			return countdownSwitch;
		}
		[param: In]
		set
		{
			SetSyncVar(value, ref countdownSwitch, 2097152u);
		}
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		// Full writes send both flags. Delta writes send the dirty mask once, before the first
		// changed field or alone if nothing changed, then the changed flags in order.
		bool flag = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.Write(switchOn);
			writer.Write(countdownSwitch);
			return true;
		}
		bool flag2 = false;
		if ((base.syncVarDirtyBits & 1048576) != 0)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(switchOn);
		}
		if ((base.syncVarDirtyBits & 2097152) != 0)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(countdownSwitch);
		}
		if (!flag2)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return flag2 || flag;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			switchOn = reader.ReadBoolean();
			countdownSwitch = reader.ReadBoolean();
			return;
		}
		// Mirrors OnSerialize: reads the mask, then each flagged field in the same order.
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			switchOn = reader.ReadBoolean();
		}
		if ((num & 2097152) != 0)
		{
			countdownSwitch = reader.ReadBoolean();
		}
	}
}
