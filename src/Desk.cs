/// <summary>
/// Four-direction desk that can be picked up and that bullets pass through; SetVars configures it
/// on both first Awake and pool reuse, and a single hit whose damage reaches damageThreshold (30
/// from SetVars) destroys it.
/// </summary>
public class Desk : ObjectReal
{
	public Desk()
	{
	}

	public void SetVars()
	{
		this.NetworknoLight = true;
		this.bulletsCanPass = true;
		this.Networkinteractable = false;
		this.pickUppable = true;
		this.NetworkdamageThreshold = 30;
		this.customShadow = true;
		this.fourDirection = true;
		this.breakForAthleteQuest = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
	}

	protected override void Awake()
	{
		base.Awake();
		this.SetVars();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		this.SetVars();
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		// Each hit is compared on its own: a hit of 30 destroys the desk here, while a hit of 29
		// is left to the base class's damage handling.
		if (damageAmount >= this.damageThreshold)
		{
			this.DestroyMe(damagerObject);
		}
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(UnityEngine.Networking.NetworkWriter writer, bool forceAll)
	{
		bool flag = default(bool);
		bool result = base.OnSerialize(writer, forceAll);
		return flag || result;
	}

	public override void OnDeserialize(UnityEngine.Networking.NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
