/*
 * Defines a small wall-hugging object with no light that agents can pick up but not interact with,
 * and that breaks from one hit of 5 or more.
 */
using UnityEngine;

public class Plant : ObjectReal
{
	public Plant ()
	{
	}

	public void SetVars ()
	{
		shiftTowardWalls = true;
		noLight = true;
		interactable = false;
		damageThreshold = 5;
		pickUppable = true;
		customShadow = true;
	}

	public override void RevertAllVars ()
	{
		base.RevertAllVars ();
	}

	protected override void Awake ()
	{
		base.Awake ();

		SetVars ();
	}

	public override void RecycleAwake ()
	{
		base.RecycleAwake ();

		SetVars ();
	}

	public override void DamagedObject (PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject (damagerObject, damageAmount);

		// Only this single hit's amount is compared with the threshold of 5.
		if (damageAmount >= damageThreshold)
		{
			DestroyMe (damagerObject);
		}
	}
}
