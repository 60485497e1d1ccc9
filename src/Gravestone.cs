/*
 * A breakable gravestone that cannot be interacted with and is destroyed by any hit of at least
 * its threshold of 30. Destroying it adds to a session count that unlocks an agent, and on the
 * server it may raise a ghost nearby.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Gravestone : ObjectReal
{
	public void SetVars()
	{
		NetworknoLight = true;
		Networkinteractable = false;
		NetworkdamageThreshold = 30;
		NetworkfireProof = true;
		pickUppable = true;
		customShadow = true;
		breakForAthleteQuest = true;
		chestMoneyTier = 1;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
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
		// This parses as (not destroyed and not destroying) or being thrown. The count and ghost
		// roll run on the first destruction, and again whenever the stone is being thrown.
		// base.DestroyMe runs in every case.
		if (!destroyed && !destroying || objectBeingThrown)
		{
			gc.sessionData.gravestonesDestroyed++;
			if (gc.sessionData.gravestonesDestroyed >= gc.unlocks.gravestoneUnlockAmount)
			{
				gc.unlocks.DoUnlock("Vampire", "Agent");
			}
			if (gc.serverPlayer)
			{
				// The ghost chance starts at 20 in 100 and is adjusted by the last hitting agent's
				// luck. Without such an agent it stays 20.
				int chanceOutOfAHundred = 20;
				if (lastHitByAgent != null)
				{
					chanceOutOfAHundred = lastHitByAgent.DetermineLuck(chanceOutOfAHundred, "DestroyGravestone");
				}
				if (gc.percentChance(chanceOutOfAHundred))
				{
					Vector3 pos = gc.tileInfo.FindLocationNearLocation(tr.position);
					Agent agent = gc.spawnerMain.SpawnAgent(pos, this, "Ghost", "Gravestone", lastHitByAgent);
				}
			}
		}
		base.DestroyMe(damagerObject);
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = default(bool);
		bool result2 = base.OnSerialize(writer, forceAll);
		return result || result2;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
