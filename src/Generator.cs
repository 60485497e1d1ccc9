/*
 * A destructible generator that explodes after a delay. Two routes lead to that. A hit of 15 or
 * more starts the AboutToExplode coroutine, which flashes and destroys the generator three seconds
 * later. A player with a wrench can also tamper through the button menu, and MakeNonFunctional
 * then starts a ten-second timer that ObjectUpdate counts down before calling DestroyMe. The
 * blamed agent or object is kept in savedDamagerObject so DestroyMe3 can credit the explosion to
 * it. Clients forward tampering as an object action, and DestroyMe3 spawns the explosion only on
 * the server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Generator : ObjectReal
{
	private bool mustSpawnExplosionOnClients;

	public int animateSpriteID;

	public int animateSpriteID2;

	private PlayfieldObject savedDamagerObject;

	private float animationCountdown;

	private int animationFrame;

	/// <summary>
	/// Applied from both Awake and RecycleAwake, so a pooled generator gets the same settings when
	/// reused. The threshold of 30 is the hit size that DamagedObject treats as instant
	/// destruction. In the HomeBase level the generator cannot be interacted with.
	/// </summary>
	public void SetVars()
	{
		NetworkdamageThreshold = 30;
		noDestroySound = true;
		customShadow = true;
		NetworkfireProof = true;
		electronic = true;
		dontDestroyImmediateOnClient = true;
		animates = true;
		if (gc.levelType == "HomeBase")
		{
			Networkinteractable = false;
		}
		aimAtObject = true;
		hasUpdate = true;
	}

	/// <summary>
	/// Clears per-instance state so a recycled generator does not keep the previous damager or
	/// sprite IDs.
	/// </summary>
	public override void RevertAllVars()
	{
		base.RevertAllVars();
		mustSpawnExplosionOnClients = false;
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
		// These are the two frames AnimationSequence alternates between.
		animateSpriteID = spr.GetSpriteIdByName("Generator");
		animateSpriteID2 = spr.GetSpriteIdByName("GeneratorB");
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		// A running tamper timer or a started flash means the generator is already on its way to
		// exploding, so no menu is shown.
		if (timer > 0f || startedFlashing)
		{
			StopInteraction();
		}
		else
		{
			ShowObjectButtons();
		}
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		// A null damager does nothing, so this override never starts a countdown for one.
		// Otherwise the ten-second timer is run down by ObjectUpdate. Countdown shows the
		// remaining whole seconds about once a second, and the generator stops being interactable.
		if (damagerObject != null)
		{
			base.MakeNonFunctional(damagerObject);
			timer = 10f;
			timeCountdownClock = (int)timer;
			InvokeRepeating("Countdown", 0.01f, 1f);
			Networkinteractable = false;
			savedDamagerObject = damagerObject;
		}
	}

	public override void DetermineButtons()
	{
		base.DetermineButtons();
		if (interactingAgent.inventory.HasItem("Wrench"))
		{
			if (!startedFlashing)
			{
				buttons.Add("UseWrenchToDetonate");
				// The label shows the current wrench count and the 30 that UseWrenchToDetonate
				// subtracts. Without a wrench the agent only speaks a line, and no tamper button
				// is added.
				buttonsExtra.Add(" (" + interactingAgent.inventory.FindItem("Wrench").invItemCount + ") -30");
			}
		}
		else
		{
			interactingAgent.SayDialogue("CantOperateGenerator");
		}
	}

	public override void PressedButton(string buttonText, int buttonPrice)
	{
		base.PressedButton(buttonText, buttonPrice);
		switch (buttonText)
		{
		default:
			StopInteraction();
			break;
		case "UseWrenchToDetonate":
			// Tampering takes two seconds of operating. When it ends, FinishedOperating calls
			// UseWrenchToDetonate.
			StartCoroutine(Operating(interactingAgent, interactingAgent.inventory.FindItem("Wrench"), 2f, true, "Tampering"));
			break;
		}
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		// This receives the UseWrenchToDetonate action that a client sends from
		// UseWrenchToDetonate. noMoreObjectActions is cleared afterward, so it only suppresses
		// this one dispatch.
		if (!noMoreObjectActions)
		{
			switch (myAction)
			{
			case "UseWrenchToDetonate":
				UseWrenchToDetonate();
				break;
			}
		}
		noMoreObjectActions = false;
	}

	public override void FinishedOperating()
	{
		switch (operatingItem.invItemName)
		{
		case "Wrench":
			UseWrenchToDetonate();
			StopInteraction();
			break;
		}
	}

	public void UseWrenchToDetonate()
	{
		// The server starts the countdown with the tampering agent as damager, takes 30 from the
		// wrench and awards points. A client only marks the generator non-functional locally and
		// sends the action on to ObjectAction.
		if (gc.serverPlayer)
		{
			MakeNonFunctional(interactingAgent);
			interactingAgent.inventory.SubtractFromItemCount(interactingAgent.inventory.FindItem("Wrench"), 30);
			interactingAgent.skillPoints.AddPoints("TamperGeneratorPoints");
			gc.playerAgent.SetCheckUseWithItemsAgain(this);
		}
		else
		{
			Networkfunctional = false;
			gc.playerAgent.SetCheckUseWithItemsAgain(this);
			interactingAgent.objectMult.ObjectAction(objectNetID, "UseWrenchToDetonate");
		}
	}

	public void Countdown()
	{
		if (!gc.cinematic)
		{
			// With the clock at 10, the first call shows 10 and leaves 9. The call that shows 1
			// drops the clock to 0 and cancels the repeat, so 10 down to 1 are shown. During a
			// cinematic nothing changes and the repeat keeps running.
			string text = timeCountdownClock + string.Empty;
			if (timeCountdownClock > 0 && !destroyed && !destroying)
			{
				gc.spawnerMain.SpawnStatusText(this, "Countdown", text);
			}
			timeCountdownClock--;
			if (timeCountdownClock == 0 || destroyed)
			{
				CancelInvoke();
			}
		}
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		// These are two independent checks. A hit of 20 only lights the three-second fuse. A hit
		// of 35 lights it and also reaches damageThreshold, so the generator is destroyed at once.
		if (damageAmount >= 15f && !startedFlashing)
		{
			savedDamagerObject = damagerObject;
			StartCoroutine(AboutToExplode());
		}
		if (damageAmount >= (float)damageThreshold)
		{
			savedDamagerObject = damagerObject;
			DestroyMe(damagerObject);
		}
	}

	public override void DestroyMe3()
	{
		if (gc.serverPlayer)
		{
			Debug.Log("Spawn Generator Explosion");
			// The big explosion is credited to whichever damager was saved last.
			gc.spawnerMain.SpawnExplosion(savedDamagerObject, tr.position, "Big", false, -1, false, FindMustSpawnExplosionOnClients(savedDamagerObject));
		}
	}

	public override bool playerHasUsableItem(InvItem myItem)
	{
		// A wrench counts as usable only while no timer runs and the fuse has not started.
		if (myItem.invItemName == "Wrench" && timer == 0f && !startedFlashing)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The coroutine makes the generator non-interactable, flashes it and raises noise for the last
	/// hitting agent. It shortens the attached particle system to 0.2 seconds by pausing, changing
	/// the main module and replaying. After three seconds it destroys the generator, unless
	/// destruction is already under way.
	/// </summary>
	public IEnumerator AboutToExplode()
	{
		Networkinteractable = false;
		PlayObjectSpriteEffect("FlashingRepeatedly");
		if (lastHitByAgent != null)
		{
			gc.spawnerMain.SpawnNoise(tr.position, 1f, null, null, lastHitByAgent);
			gc.OwnCheck(lastHitByAgent, go, "Normal");
		}
		ParticleSystem component = attachedParticleEffect.GetComponent<ParticleSystem>();
		ParticleSystem.MainModule main = component.main;
		component.Pause();
		main.duration = 0.2f;
		component.Play();
		if (gc.levelType == "Tutorial")
		{
			gc.tutorial.noTeleport = true;
		}
		// The smoke appears 0.36 units above the generator's position.
		Vector3 pos = new Vector3(tr.position.x, tr.position.y + 0.36f, tr.position.z);
		SpawnParticleEffect("Smoke", pos);
		PlayAnim("MachineGoingToExplode", gc.playerAgent);
		RemoveObjectAgent();
		NetworkcantMakeFollowersAttack = true;
		yield return new WaitForSeconds(3f);
		if (!destroying)
		{
			DestroyMe(savedDamagerObject);
		}
	}

	public void AnimationSequence()
	{
		// The generator animates only while active, in its original place, with its shadow spawned
		// and on camera. It swaps sprites every 0.5 seconds.
		if (!destroying && activeObject && !notInOriginalLocation && spawnedShadow && onCamera)
		{
			animationCountdown -= Time.deltaTime;
			if (animationCountdown <= 0f)
			{
				if (animationFrame == 0)
				{
					ChangeSpriteByID(this.animateSpriteID2);
					animationFrame = 1;
				}
				else
				{
					ChangeSpriteByID(this.animateSpriteID);
					animationFrame = 0;
				}
				animationCountdown = 0.5f;
			}
		}
	}

	public override void ObjectUpdate()
	{
		AnimationSequence();
		// When the tamper timer runs out, a generator whose fuse was lit is destroyed with the
		// saved damager. Otherwise DestroyMe gets null.
		if (timer > 0f)
		{
			timer -= Time.deltaTime;
			if (timer <= 0f)
			{
				if (startedFlashing)
				{
					DestroyMe(savedDamagerObject);
				}
				else
				{
					DestroyMe(null);
				}
			}
		}
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		// There are no sync vars of its own, so the result is whatever the base serialization
		// reports.
		bool result = default(bool);
		bool result2 = base.OnSerialize(writer, forceAll);
		return result || result2;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
