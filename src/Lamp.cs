using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using Pathfinding;
using Rewired;
using tk2dRuntime.TileMap;

/// <summary>
/// A light-casting lamp that goes dark when made non-functional and can scatter money when
/// destroyed.
/// </summary>
public class Lamp : ObjectReal
{
	//============================
	// Set Vars
	//============================
	public void SetVars()
	{
		//we cant do what we want to the content of the sync lists on the networked objectreal here, because those all get gobbled up by the sync lists
		//syncList doesn't send updates when content is loaded before the list is set

		NetworknoLight = true;

		Networkinteractable = false;

		chestMoneyTier = 1;
		NetworkdamageThreshold = 30;

		// DestroyMe turns this on when the breaker or thrower holds CubeOfLampey.
		canSpill = false;

		colliderSize = "Long";

		pickUppable = (true);
		customShadow = (true);

		electronic = true;

		specialDestroySoundAddition = "LampDestroy";

		breakForAthleteQuest = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();

		// The empty catch absorbs the exception when the lamp never spawned this light child.
		try
		{
			GameObject myLightTemp2 = tr.Find("LightTemp2(Clone)").gameObject;
			myLightTemp2.Recycle();
			myLightTemp2.transform.position = new Vector2(-100, -100);
		}
		catch
		{

		}
	}


	//============================
	// Awake
	//============================
	protected override void Awake()
	{
		base.Awake();


		SetVars();
	}

	//this is called when objects are recycled on both client and server
	//since we cant network Awake into recycling, both server and client must call the recycle functions immediately
	public override void RecycleAwake()
	{
		base.RecycleAwake();
		SetVars();
	}

	protected override void Start()
	{
		base.Start();

		// A non-functional lamp gets no light on a client. The server spawns one regardless.
		if (!gc.serverPlayer && !functional)
		{
			return;
		}

		if (gc.lightingType == "Full" || gc.lightingType == "Med")
		{
			LightTemp lightTemp = gc.spawnerMain.SpawnLightTemp(transform.position, this, "Lamp");
			// Lifts the light 0.24 units above the lamp and keeps the light's own z.
			lightTemp.transform.position = new Vector3(transform.position.x, transform.position.y + 0.24f, lightTemp.transform.position.z);
		}
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);

		// Guarded so the light removal and sprite change happen only once.
		if (functional)
		{
			Networkfunctional = false;
			try
			{
				tr.Find("LightTemp(Clone)").gameObject.Recycle();
			}
			catch
			{

			}

			try
			{
				tr.Find("LightTemp2(Clone)").gameObject.Recycle();
			}
			catch
			{

			}
			
			SetObjectSprite("LampOff");
		}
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
		if (lastHitByAgent != null && lastHitByAgent.inventory.HasItem("CubeOfLampey"))
		{
			canSpill = true;
		}
		
		// Must be decided before base.DestroyMe, which handles the destruction.
		if (objectBeingThrown && tossedBy != null && tossedBy.inventory.HasItem("CubeOfLampey"))
		{
			canSpill = true;
		}

		base.DestroyMe(damagerObject);
	}

	void UNetVersion()
	{
	}
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
		bool m_DirtyObject = false;
		bool rv = base.OnSerialize(writer, forceAll);
		return false || m_DirtyObject || rv;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
