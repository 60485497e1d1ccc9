/*
 * Places a music speaker that shows a music-notes indicator once the level has finished loading
 * and turns the indicator off when the speaker stops working. When a speaker is destroyed, the
 * server checks its starting chunk. If no object named "Speaker" there is still standing, it sends
 * the chunk's dancing agents and musicians off to wander.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class Speaker : ObjectReal
{
	public void SetVars()
	{
		shiftTowardWalls = true;
		Networkinteractable = false;
		pickUppable = true;
		NetworkdamageThreshold = 15;
		customShadow = true;
		fourDirection = true;
		electronic = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		// Stopping coroutines cancels a pending StartSpeakerPlayLate, so a recycled speaker does
		// not spawn the indicator.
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
		StartCoroutine(StartSpeakerPlayLate());
	}

	/// <summary>
	/// Polls once per frame until gc.loadComplete is set, so the indicator is spawned only after
	/// loading ends.
	/// </summary>
	private IEnumerator StartSpeakerPlayLate()
	{
		while (!gc.loadComplete)
		{
			yield return null;
		}
		SpeakerPlay();
	}

	public void SpeakerPlay()
	{
		gc.spawnerMain.SpawnStateIndicator(this, "MusicNotes");
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		if (functional)
		{
			Networkfunctional = false;
			if (stateIndicator != null)
			{
				stateIndicator.StateIndicatorOff();
			}
		}
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if ((float)damageThreshold <= damageAmount)
		{
			DestroyMe(damagerObject);
		}
	}

	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		base.DestroyMe(damagerObject);
		CheckMusicOff();
	}

	/// <summary>
	/// Only the server changes goals. Objects that are destroyed, destroying or in another chunk
	/// are skipped, and the first standing Speaker in this chunk ends the check early.
	/// </summary>
	public void CheckMusicOff()
	{
		if (!gc.serverPlayer)
		{
			return;
		}
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal.startingChunk != startingChunk || objectReal.destroyed || objectReal.destroying)
			{
				continue;
			}
			if (objectReal.objectRealRealName == "Speaker")
			{
				return;
			}
		}
		for (int j = 0; j < gc.agentList.Count; j++)
		{
			Agent agent = gc.agentList[j];
			// An agent qualifies by a Dance default goal or the name "Musician", but only if it is
			// in this speaker's starting chunk.
			if (agent.defaultGoalCode != goalType.Dance && !(agent.agentName == "Musician"))
			{
				continue;
			}
			if (agent.startingChunk == startingChunk)
			{
				agent.SetDefaultGoal("WanderFar");
			}
		}
	}

	private void UNetVersion()
	{
	}

	/// <summary>
	/// No synced fields of its own, so the base serialization is used unchanged.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = base.OnSerialize(writer, forceAll);
		return result;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
