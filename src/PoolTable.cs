/*
 * Defines a pool table prop that players can pick up but not interact with, that has no light and
 * lets bullets pass through, and that is destroyed by any single hit at or above its damage
 * threshold of 30; it adds no synced state of its own.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using Rewired;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.SocialPlatforms.Impl;

[Serializable]
public class PoolTable : ObjectReal
{
	public PoolTable()
	{
	}

	public void SetVars()
	{
		// Every flag is reapplied from both Awake and RecycleAwake, so a reused table gets the
		// same settings as a new one.
		NetworknoLight = true;
		bulletsCanPass = true;
		Networkinteractable = false;
		NetworkdamageThreshold = 30;
		pickUppable = true;
		customShadow = true;
		breakForAthleteQuest = true;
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
		//Called from ObjectMasterBase
		base.DamagedObject(damagerObject, damageAmount);
		//regular code
		if (damageAmount >= damageThreshold)
		{
			// Damage is compared against the threshold set in SetVars: a 30-damage hit destroys
			// the table, while a 29-damage hit is left to the base handling alone.
			DestroyMe(damagerObject);
		}
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		//Called on Server
		bool flag = false;
		// No fields are synced here, so the result is whatever the base class reports as written.
		bool flag2 = base.OnSerialize(writer, forceAll);
		return flag || flag2;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		//Called on Client
		base.OnDeserialize(reader, initialState);
	}

}
