/*
 * A jukebox that plays music for 15 seconds, either paid for up close or hacked from afar. The
 * server owns playback: JukeboxPlay starts the sound, shows music notes, tells clients via
 * PlayMusicClient, sets the synced jukeboxPlaying flag and starts JukeboxPlayTime to stop it
 * later. Clients forward requests as object actions instead. Paid play emits a distracting noise
 * each second, while hacked play spawns a chunk-wide danger. MakeNonFunctional, which DestroyMe
 * calls first, stops everything early, and the flag is serialized by hand.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class Jukebox : ObjectReal
{
	/// <summary>
	/// Written through NetworkjukeboxPlaying so the change is marked for sending to clients.
	/// </summary>
	[SyncVar]
	public bool jukeboxPlaying;

	/// <summary>
	/// This is the danger a hacked play spawns, removed when the music stops.
	/// </summary>
	public Danger jukeboxDanger;

	public void SetVars()
	{
		Networkinteractable = true;
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		shiftAmountN = 0.36f;
		NetworkdamageThreshold = 15;
		pickUppable = true;
		customShadow = true;
		electronic = true;
		Networkhackable = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		NetworkjukeboxPlaying = false;
		jukeboxDanger = null;
		// Stopping coroutines keeps a pooled jukebox from running the previous use's stop timer or
		// noise loop.
		StopAllCoroutines();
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
		// A client that starts after playback began learns of it only from the synced flag, so it
		// starts the sound and indicator itself.
		if (jukeboxPlaying && !gc.serverPlayer)
		{
			gc.audioHandler.Play(this, "Jukebox");
			gc.spawnerMain.SpawnStateIndicator(this, "MusicNotes");
		}
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		if (!isBroken())
		{
			ShowObjectButtons();
		}
	}

	public override void InteractFar(Agent agent)
	{
		// Hacking from afar is refused while music plays. Otherwise it takes two seconds of
		// operating with the agent's current item, and FinishedOperating then opens the menu with
		// the hack button.
		if (jukeboxPlaying)
		{
			agent.SayDialogue("JukeboxAlreadyPlaying");
			gc.audioHandler.Play(this, "CantDo");
		}
		else
		{
			base.InteractFar(agent);
			if (!isBroken())
			{
				StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
			}
		}
	}

	public override void FinishedOperating()
	{
		if (interactingAgent.interactionHelper.interactingFar)
		{
			ShowObjectButtons();
		}
	}

	public override void DetermineButtons()
	{
		base.DetermineButtons();
		// Far interaction offers only the hack, while close interaction offers play at a price of
		// 15.
		if (interactingAgent.interactionHelper.interactingFar)
		{
			buttons.Add("HackJukebox");
		}
		else
		{
			buttons.Add("JukeboxPlay");
			buttonPrices.Add(15);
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
		case "JukeboxPlay":
			if (jukeboxPlaying)
			{
				interactingAgent.SayDialogue("JukeboxAlreadyPlaying");
				gc.audioHandler.Play(this, "CantDo");
				StopInteraction();
			}
			else
			{
				// Music starts only if moneySuccess accepts the price, and the menu closes either
				// way.
				if (moneySuccess(buttonPrice))
				{
					JukeboxPlay(false);
				}
				StopInteraction();
			}
			break;
		case "HackJukebox":
			HackJukebox();
			break;
		}
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!noMoreObjectActions)
		{
			// JukeboxPlay and JukeboxHack are requests forwarded by JukeboxPlay on clients.
			// PlayMusicClient and StopMusicClient are sent by the server.
			switch (myAction)
			{
			case "JukeboxPlay":
				JukeboxPlay(false);
				break;
			case "JukeboxHack":
				JukeboxPlay(true);
				break;
			case "PlayMusicClient":
				PlayMusicClient();
				break;
			case "StopMusicClient":
				StopMusicClient();
				break;
			}
		}
		noMoreObjectActions = false;
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		// The shutdown runs only while still functional. On the server it also tells clients to
		// stop the sound and clears the synced flag.
		if (functional)
		{
			Networkfunctional = false;
			if (stateIndicator != null)
			{
				stateIndicator.StateIndicatorOff();
			}
			if (jukeboxDanger != null)
			{
				jukeboxDanger.DestroyMe(false);
			}
			gc.audioHandler.Stop(this, "Jukebox");
			if (gc.serverPlayer)
			{
				gc.playerAgent.objectMult.ObjectAction(objectNetID, "StopMusicClient");
				NetworkjukeboxPlaying = false;
			}
		}
	}

	public void JukeboxPlay(bool isHacked)
	{
		if (gc.serverPlayer)
		{
			gc.audioHandler.Play(this, "Jukebox");
			gc.spawnerMain.SpawnStateIndicator(this, "MusicNotes");
			gc.playerAgent.objectMult.ObjectAction(objectNetID, "PlayMusicClient");
			NetworkjukeboxPlaying = true;
			// Both play modes stop after the 15-second JukeboxPlayTime.
			StartCoroutine(JukeboxPlayTime());
			if (!isHacked)
			{
				StartCoroutine(PlayingNoise());
			}
			else
			{
				// The hacked danger is moved to the chunk the jukebox started in, and curPosition
				// is updated to match.
				jukeboxDanger = gc.spawnerMain.SpawnDanger(this, "BadMusic2", "ChunkSize");
				jukeboxDanger.tr.position = startingChunkReal.transform.position;
				jukeboxDanger.curPosition = jukeboxDanger.tr.position;
			}
		}
		else if (isHacked)
		{
			interactingAgent.objectMult.ObjectAction(objectNetID, "JukeboxHack");
		}
		else
		{
			interactingAgent.objectMult.ObjectAction(objectNetID, "JukeboxPlay");
		}
	}

	private IEnumerator JukeboxPlayTime()
	{
		yield return new WaitForSeconds(15f);
		// If the jukebox was broken or destroyed during the 15 seconds, MakeNonFunctional has
		// already stopped everything, so nothing more happens.
		if (functional && !destroyed)
		{
			if (stateIndicator != null)
			{
				stateIndicator.StateIndicatorOff();
			}
			if (jukeboxDanger != null)
			{
				jukeboxDanger.DestroyMe(false);
			}
			gc.audioHandler.Stop(this, "Jukebox");
			if (gc.serverPlayer)
			{
				gc.playerAgent.objectMult.ObjectAction(objectNetID, "StopMusicClient");
			}
			NetworkjukeboxPlaying = false;
		}
	}

	private IEnumerator PlayingNoise()
	{
		float checkCountdown = 1f;
		// The loop checks once per frame while the flag is set. The first noise comes one second
		// after starting, then one every second, each marked as a distraction. Clearing
		// jukeboxPlaying ends the loop.
		while (jukeboxPlaying)
		{
			checkCountdown -= Time.deltaTime;
			if (checkCountdown <= 0f)
			{
				Noise noise = gc.spawnerMain.SpawnNoise(tr.position, 3f, this);
				noise.distraction = true;
				checkCountdown = 1f;
			}
			yield return null;
		}
	}

	public void PlayMusicClient()
	{
		// The server already plays the sound in JukeboxPlay, so only clients act here.
		if (!gc.serverPlayer)
		{
			gc.audioHandler.Play(this, "Jukebox");
		}
	}

	public void StopMusicClient()
	{
		if (!gc.serverPlayer)
		{
			gc.audioHandler.Stop(this, "Jukebox");
		}
	}

	public void HackJukebox()
	{
		JukeboxPlay(true);
		StopInteraction();
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= (float)damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}

	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		// Music, indicator and danger are shut down before the base destruction runs.
		MakeNonFunctional(damagerObject);
		base.DestroyMe(damagerObject);
	}

	private void UNetVersion()
	{
	}

	public bool NetworkjukeboxPlaying
	{
		get
		{
			return jukeboxPlaying;
		}
		[param: In]
		set
		{
			// This bit is the one OnSerialize and OnDeserialize test as 0x100000.
			SetSyncVar(value, ref jukeboxPlaying, 1048576u);
		}
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = default(bool);
		bool result2 = base.OnSerialize(writer, forceAll);
		// A full write sends only the flag. A delta write always puts the dirty-bit mask first and
		// then the flag if its bit is set, matching the read order in OnDeserialize.
		if (forceAll)
		{
			writer.Write(jukeboxPlaying);
			return true;
		}
		result = false;
		if ((syncVarDirtyBits & 0x100000) != 0L)
		{
			if (!result)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				result = true;
			}
			writer.Write(jukeboxPlaying);
		}
		if (!result)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return result || result2;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		// The initial state is just the flag. A delta reads the mask and then reads the flag only
		// when its bit is set.
		if (initialState)
		{
			jukeboxPlaying = reader.ReadBoolean();
			return;
		}
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 0x100000) != 0)
		{
			jukeboxPlaying = reader.ReadBoolean();
		}
	}
}
