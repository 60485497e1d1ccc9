/*
 * A breakable barrel that explodes when destroyed. A single hit of at least the damage threshold
 * of 5 destroys it, and DestroyMe saves the object that did the damage. DestroyMe3 later uses that
 * saved object so the server can spawn a Normal explosion credited to it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ExplodingBarrel : ObjectReal
{
	/// <summary>
	/// Carries the damager from DestroyMe to DestroyMe3. It is cleared on revert so a pooled barrel
	/// never credits an old attacker.
	/// </summary>
	private PlayfieldObject savedDamagerObject;

	public void SetVars()
	{
		shiftTowardWalls = true;
		Networkinteractable = false;
		NetworkdamageThreshold = 5;
		noDestroySound = true;
		pickUppable = true;
		customShadow = true;
		dontDestroyImmediateOnClient = true;
		aimAtObject = true;
		attractAutoAim = true;
		breakForAthleteQuest = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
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
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}

	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		savedDamagerObject = damagerObject;
		base.DestroyMe(damagerObject);
	}

	public override void DestroyMe3()
	{
		// Only the server spawns the explosion, at the barrel's position.
		if (gc.serverPlayer)
		{
			gc.spawnerMain.SpawnExplosion(savedDamagerObject, tr.position, "Normal", false, -1, false, FindMustSpawnExplosionOnClients(savedDamagerObject));
		}
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag;
		bool result = flag = base.OnSerialize(writer, forceAll);
		return result;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
