/*
 * Sets up a statue that cannot be picked up and raises its sprite and light after spawning. It
 * narrows its collider and destroys itself when a single hit reaches the damage threshold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using UnityEngine.Networking;

public class Statue : ObjectReal
{

	public void SetVars()
	{
		Networkinteractable = false;
		NetworkdamageThreshold = 30;
		colliderSize = "Long";
		pickUppable = false;
		customShadow = true;
		lightAlpha = 64;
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

	protected override void Start()
	{
		base.Start();
		// Lifts only the sprite by 0.24 units, leaving the object's own position unchanged.
		spr.transform.position = new Vector3(spr.transform.position.x, spr.transform.position.y + 0.24f, spr.transform.position.z);
		// Narrows the collider width to 0.64 while keeping its current height.
		objectCollider.size = new Vector2(0.64f, objectCollider.size.y);
		StartCoroutine(SetLightExtras());
	}

	private IEnumerator SetLightExtras()
	{
		// lightReal may still be null at Start, so this polls once per frame until it is set, then
		// raises it 0.16 units.
		while (lightReal == null)
		{
			yield return null;
		}
		lightReal.tr.position = new Vector3(lightReal.tr.position.x, lightReal.tr.position.y + 0.16f, lightReal.tr.position.z);
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}


	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = default(bool);
		bool result = base.OnSerialize(writer, forceAll);
		return flag || result;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
