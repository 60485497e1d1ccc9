/*
 * A breakable barrel that bursts into a slime explosion when destroyed. At Start, the server
 * removes it outside level themes 1 and 2 unless the MixedUpLevels challenge is on.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SlimeBarrel : ObjectReal {
	PlayfieldObject savedDamagerObject;

	public SlimeBarrel ()
	{
	}

	public void SetVars () {
		shiftTowardWalls = true;
		NetworkdamageThreshold = 5;
		Networkinteractable = false;
		pickUppable = true;
		customShadow = true;
		aimAtObject = true;
		attractAutoAim = true;
		breakForAthleteQuest = true;
	}

	public override void RevertAllVars () {
		base.RevertAllVars ();
		savedDamagerObject = null;
	}

	protected override void Awake () {
		base.Awake ();
		SetVars ();
	}

	public override void RecycleAwake () {
		base.RecycleAwake ();
		SetVars ();
	}

	protected override void Start () {
		base.Start (); // Object Real Base
		if (gc.levelTheme != 1 
			&& gc.levelTheme != 2 
			&& !gc.challenges.Contains ("MixedUpLevels") && gc.serverPlayer) {
			// The name is set before RemoveMe, and this whole path runs only on the server.
			NetworkobjectName = "SlimeBarrel";
			RemoveMe ();
			return;
		}
	}

	public override void DamagedObject (PlayfieldObject damagerObject, float damageAmount) {
		base.DamagedObject (damagerObject, damageAmount);
		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
		}
	}

	public override void DestroyMe (PlayfieldObject damagerObject) {
		// Keeps the damager, which RevertAllVars clears. Only the server spawns the explosion,
		// passing along whether clients must spawn it too, and the base destroy runs afterwards.
		savedDamagerObject = damagerObject;
		if (gc.serverPlayer) {
			gc.spawnerMain.SpawnExplosion (damagerObject, tr.position, "Slime", false, -1, false, FindMustSpawnExplosionOnClients (damagerObject));
		}
		base.DestroyMe (damagerObject);
	}

	void UNetVersion () {}
}
