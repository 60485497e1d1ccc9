/*
 * A larger generator that ends in a huge explosion after a timed fuse. A heavy hit calls
 * AboutToExplode, which sets a seven-second timer and passes the damager to MakeNonFunctional.
 * Wrench tampering first sets a ten-second timer and then makes the same call. MakeNonFunctional
 * keeps whichever timer is set, starts the per-second Countdown text and stores the damager.
 * ObjectUpdate runs the timer down and calls DestroyMe, after which DestroyMe3 spawns the
 * explosion on the server, credited to savedDamagerObject.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Generator2 : ObjectReal
{
	private bool mustSpawnExplosionOnClients;

	public int animateSpriteID;

	public int animateSpriteID2;

	private PlayfieldObject savedDamagerObject;

	private float animationCountdown;

	private int animationFrame;

	/// <summary>
	/// Re-applied on pool reuse through RecycleAwake. The threshold here is 50.
	/// </summary>
	public void SetVars()
	{
		NetworkdamageThreshold = 50;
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
		// Smoke puffs start 0.36 units above the generator as soon as it appears.
		Vector3 pos = new Vector3(tr.position.x, tr.position.y + 0.36f, tr.position.z);
		SpawnParticleEffect("SmokePuffs", pos);
		animateSpriteID = spr.GetSpriteIdByName("Generator2");
		animateSpriteID2 = spr.GetSpriteIdByName("Generator2B");
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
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
		if (damagerObject != null)
		{
			base.MakeNonFunctional(damagerObject);
			// The displayed seconds come from the caller's timer: 7 from AboutToExplode or 10 from
			// tampering, and an unset timer falls back to 10. A null damager skips all of this,
			// but a timer already set by the caller still ends in ObjectUpdate, just without
			// countdown text.
			timeCountdownClock = (int)timer;
			if (timeCountdownClock <= 0)
			{
				timer = 10f;
				timeCountdownClock = 10;
			}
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
				// The label shows the wrench count and the 30 that UseWrenchToDetonate subtracts.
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
			// Two seconds of operating, then FinishedOperating calls UseWrenchToDetonate.
			StartCoroutine(Operating(interactingAgent, interactingAgent.inventory.FindItem("Wrench"), 2f, true, "Tampering"));
			break;
		}
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		// This handles the action a client sends from UseWrenchToDetonate. The flag is cleared
		// afterward either way.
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
		if (gc.serverPlayer)
		{
			// The timer is set before MakeNonFunctional so that the clock it derives reads 10.
			timer = 10f;
			MakeNonFunctional(interactingAgent);
			interactingAgent.inventory.SubtractFromItemCount(interactingAgent.inventory.FindItem("Wrench"), 30);
			interactingAgent.skillPoints.AddPoints("TamperGeneratorPoints");
			gc.playerAgent.SetCheckUseWithItemsAgain(this);
		}
		else
		{
			// A client only marks the generator non-functional locally and forwards the action.
			Networkfunctional = false;
			gc.playerAgent.SetCheckUseWithItemsAgain(this);
			interactingAgent.objectMult.ObjectAction(objectNetID, "UseWrenchToDetonate");
		}
	}

	public void Countdown()
	{
		if (!gc.cinematic)
		{
			// With the clock at 7, the calls show 7 down to 1, and the one showing 1 leaves 0 and
			// cancels the repeat.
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
		// Only a hit of 30 or more on a generator that is still interactable and not flashing
		// lights the fuse. AboutToExplode clears interactable, so later hits do not relight it.
		// This override has no damageThreshold check of its own.
		if (damageAmount >= 30f && !startedFlashing && interactable)
		{
			savedDamagerObject = damagerObject;
			AboutToExplode(damagerObject);
		}
	}

	public override void DestroyMe3()
	{
		if (gc.serverPlayer)
		{
			Debug.Log("Spawn Generator2 Explosion");
			// The last argument is always true here, whereas Generator computes it with
			// FindMustSpawnExplosionOnClients.
			gc.spawnerMain.SpawnExplosion(savedDamagerObject, tr.position, "Huge", false, -1, false, true);
		}
	}

	public override bool playerHasUsableItem(InvItem myItem)
	{
		if (myItem.invItemName == "Wrench" && timer == 0f && !startedFlashing)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// This is not a coroutine. It starts the flashing, noise, 1.5-speed animation and shortened
	/// particle burst at once, then leaves the waiting to the seven-second timer that ObjectUpdate
	/// reads.
	/// </summary>
	public void AboutToExplode(PlayfieldObject damagerObject)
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
		PlayAnim("MachineGoingToExplode", gc.playerAgent);
		animator.speed = 1.5f;
		RemoveObjectAgent();
		NetworkcantMakeFollowersAttack = true;
		timer = 7f;
		MakeNonFunctional(damagerObject);
	}

	public void AnimationSequence()
	{
		// The generator animates only when active, in place, shadowed and on camera, and switches
		// sprites every 0.5 seconds.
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
		if (timer > 0f)
		{
			timer -= Time.deltaTime;
			if (timer <= 0f)
			{
				// DestroyMe always gets null, yet the explosion is still credited through
				// savedDamagerObject in DestroyMe3.
				DestroyMe(null);
			}
		}
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		// Without its own sync vars, this returns the base serialization's result.
		bool result = default(bool);
		bool result2 = base.OnSerialize(writer, forceAll);
		return result || result2;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
