using UnityEngine;
using UnityEngine.Networking;

public class CornStalk : ObjectReal
{
	public CornStalk()
	{
	}

	// Sets vars that need to be right at the beginning of the objects life (to allow rigidbody errors to be avoided etc)
	public void SetVars()
	{
		lightAlpha = 64;
		Networkinteractable = false;
		chestMoneyTier = 1;
		bulletsCanPass = true;
		NetworkdamageThreshold = 5;
		canSpill = false;
		pickUppable = true;
		simpleObject = true;
		mouseable = false;
		noDestroyEffects = true;
		noDamageSound = true;
		specialDestroySound = "BushDestroy";
		noDamageNoise = true;
		noInterest = true;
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

	// Awake usually happens before anything else, but for instantiated objects, this seems sometimes not to be the case. Think of this as a second Awake
	protected override void Start()
	{
		base.Start();
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		// One hit of at least 5 is needed; weaker hits never add up to destroy it.
		if (damageAmount >= damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}

	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		base.DestroyMe(damagerObject);
	}

	private void UNetVersion()
	{
	}

	/// <summary>
	/// CornStalk has no sync vars of its own, so it serializes only the base state.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = false;
		return flag | base.OnSerialize(writer, forceAll);
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
