/*
 * Keeps a laser beam segment that belongs to two LaserEmitter objects in step between server and
 * clients, and passes anything that crosses it on to the first emitter. The server publishes the
 * emitters' network IDs, along with the color and scale, through four SyncVars. A client resolves
 * those IDs by polling ClientScene, then applies the color and scale itself. Once the first
 * emitter is known, coroutines orient the collider, hitbox and light by the emitter's direction.
 * Trigger contacts from agents, thrown items and melee hitboxes go through an ownership filter and
 * then to laserEmitter.TripLaser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using UnityEngine.Networking;
using Pathfinding;
using Rewired;
using tk2dRuntime.TileMap;

public class Laser : ObjectReal
{
	//============================
	// Shared Variables with server
	//============================
	public LaserEmitter laserEmitter;
	public LaserEmitter laserEmitter2;

	public Sprite lineLight;
	
	/// <summary>
	/// These SyncVars must be assigned through the matching Network* properties so that a dirty bit
	/// is set and the change gets sent.
	/// </summary>
	[SyncVar]
	public NetworkInstanceId laserEmitterID; //laserEmitter
	[SyncVar]
	public NetworkInstanceId laserEmitter2ID;
	[SyncVar]
	public Color laserColor;
	[SyncVar]
	public Vector3 laserScale;

	public bool clientFoundLaserEmitters;

	/// <summary>
	/// Each property sets its own bit mask, 2^20 through 2^23. OnSerialize and OnDeserialize test
	/// these same masks, so changing one means changing all three places.
	/// </summary>
	public NetworkInstanceId NetworklaserEmitterID
	{
		get
		{
			return laserEmitterID;
		}
		[param: In]
		set
		{
			SetSyncVar(value, ref laserEmitterID, 1048576u);
		}
	}

	public NetworkInstanceId NetworklaserEmitter2ID
	{
		get
		{
			return laserEmitter2ID;
		}
		[param: In]
		set
		{
			SetSyncVar(value, ref laserEmitter2ID, 2097152u);
		}
	}
	public Color NetworklaserColor
	{
		get
		{
			return laserColor;
		}
		[param: In]
		set
		{
			SetSyncVar(value, ref laserColor, 4194304u);
		}
	}

	public Vector3 NetworklaserScale
	{
		get
		{
			return laserScale;
		}
		[param: In]
		set
		{
			SetSyncVar(value, ref laserScale, 8388608u);
		}
	}

	//============================
	// Set Vars
	//============================
	public void SetVars()
	{
		//we cant do what we want to the content of the sync lists on the networked objectreal here, because those all get gobbled up by the sync lists
		//syncList doesn't send updates when content is loaded before the list is set

		OnFloor = true;
		Networkinteractable = false;
		bulletsCanPass = true;
		mouseable = false;
		noInterest = true;
		NetworknoLight = true;
		noWreckage = true;
		NetworkdamageAccumulates = false;
		NetworkfireProof = true;
		noDestroySound = true;
		collidersDontDisappear = true;
	}

	/// <summary>
	/// Clearing the emitters and resetting clientFoundLaserEmitters means a recycled laser waits
	/// for fresh emitters instead of sizing itself from old ones.
	/// </summary>
	public override void RevertAllVars()
	{
		base.RevertAllVars();
		
		laserEmitter = null;
		laserEmitter2 = null;
		NetworklaserEmitterID = NetworkInstanceId.Invalid;
		NetworklaserEmitter2ID = NetworkInstanceId.Invalid;
		NetworklaserScale = Vector3.zero;
		clientFoundLaserEmitters = false;

		StopAllCoroutines();
	}


	//============================
	// Awake
	//============================
	protected override void Awake()
	{
		base.Awake();
		
		SetVars();
		
		lightSprite = GetComponentInChildren<Light2D.LightSprite>();

		// Replaces the child LightSprite's sprite with the line-shaped lineLight.
		lightSprite.Sprite = lineLight;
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
        
        // The server sends the emitter IDs out and gives each emitter this laser's ID. A client
        // instead finds the emitters from the synced IDs and applies the synced color and scale.
        if (gc.multiplayerMode)
        {
			if (gc.serverPlayer)
            {
				NetworklaserEmitterID = laserEmitter.GetComponent<NetworkIdentity>().netId;
				NetworklaserEmitter2ID = laserEmitter2.GetComponent<NetworkIdentity>().netId;

				laserEmitter.NetworklaserID = objectNetID;
				laserEmitter2.NetworklaserID = objectNetID;
			}
            else
            {
 				StartCoroutine(FindLaserEmitters());

				SetColor();
				tr.localScale = laserScale;
				StartCoroutine(SetLaserLightDirectionScale());
			}
		}

		spr.GetComponent<Renderer>().sharedMaterial = gc.spawnerMain.normalObjectShaderMaterial;
		defaultShader = gc.normalShader;
		
		// Runs on every machine, whether single player, server or client.
		StartCoroutine(SetSizeAndShape());
		StartCoroutine(WaitForActive());
		SetTileOwner();
	}
	
	/// <summary>
	/// Checks once a second and applies the pathfinding graph update only once the object is
	/// active.
	/// </summary>
	public IEnumerator WaitForActive()
	{
		while (!activeObject)
		{
			yield return new WaitForSeconds(1f);
		}
		
		graphUpdateScene.Apply();
	}

	/// <summary>
	/// Tries both IDs every 0.1 seconds until both emitters resolve, and gives each one found a
	/// reference back to this laser. If an ID never resolves, the loop keeps running until
	/// StopAllCoroutines.
	/// </summary>
	IEnumerator FindLaserEmitters()
	{
		do
		{
			GameObject myGo = null; myGo = ClientScene.FindLocalObject(laserEmitterID);
			if (myGo != null)
			{
				laserEmitter = myGo.GetComponent<LaserEmitter>();
				laserEmitter.laser = this;
			}

			myGo = null; myGo = ClientScene.FindLocalObject(laserEmitter2ID);
			if (myGo != null)
			{
				laserEmitter2 = myGo.GetComponent<LaserEmitter>();
				laserEmitter2.laser = this;
			}

			yield return new WaitForSeconds(0.1f);
		}
		while (laserEmitter == null || laserEmitter2 == null);

		clientFoundLaserEmitters = true;
	}

	IEnumerator SetSizeAndShape()
	{
		// On the server the second condition is always false, so only a non-null laserEmitter is
		// needed. A client also waits until FindLaserEmitters has finished.
		while (laserEmitter == null || (!clientFoundLaserEmitters && !gc.serverPlayer))
		{
			yield return null;
		}

		//we have to do this in update, because the size of the wall object is set on start
		if (laserEmitter.direction == "N" || laserEmitter.direction == "S")
		{
			objectHitbox.transform.eulerAngles = new Vector3(objectHitbox.transform.eulerAngles.x, objectHitbox.transform.eulerAngles.y, 90);

			objectCollider.size = new Vector2(0.16f, 1f);
			objectCollider.offset = new Vector2(0f, 0f);

			objectHitbox.size = new Vector2(1f, 0.16f);
			objectHitbox.offset = new Vector2(0f, 0f);
		}
		else
		{
			objectHitbox.transform.eulerAngles = new Vector3(objectHitbox.transform.eulerAngles.x, objectHitbox.transform.eulerAngles.y, 0);

			objectCollider.size = new Vector2(1f, 0.16f);
			objectCollider.offset = new Vector2(0f, 0f);
			
			objectHitbox.size = new Vector2(1f, 0.16f);
			objectHitbox.offset = new Vector2(0f, 0f);
		}
	}
	
	IEnumerator SetLaserLightDirectionScale()
	{
		while (laserEmitter == null || (!clientFoundLaserEmitters && !gc.serverPlayer))
		{
			yield return null;
		}

		//we have to do this in update, because the size of the wall object is set on start
		if (laserEmitter.direction == "N" || laserEmitter.direction == "S")
		{
			// The light is rotated only for vertical beams. Its 1 by 0.4 scale is the same in both
			// orientations.
			lightSprite.transform.localEulerAngles = new Vector3(0, 0, 90);
			lightSprite.transform.localScale = new Vector3(1f, 0.4f, 1f);
		}
		else
		{
			lightSprite.transform.localEulerAngles = Vector3.zero;
			lightSprite.transform.localScale = new Vector3(1f, 0.4f, 1f);
		}
	}

	

	/// <summary>
	/// The light keeps laserColor at full alpha, while the sprite is drawn at alpha 0.6. For
	/// example, (1,0,0,1) becomes (1,0,0,0.6) on the sprite. Storing that value in defaultColor
	/// makes later color resets return to the translucent tint.
	/// </summary>
	public void SetColor()
    {
		spr.color = laserColor;
		lightSprite.Color = laserColor;
		Color myNewColor = spr.color;
		myNewColor.a = 0.6f;
		spr.color = myNewColor;
		defaultColor = spr.color;
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
	}

	/// <summary>
	/// Only entering fires this, so each entry into the beam trips it once.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		TripLaser(other);
	}

	/// <summary>
	/// Before the normal destruction, turns off every EventTriggerFloor that shares this laser's
	/// startingChunk.
	/// </summary>
	public override void DestroyMe()
	{
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal eventTriggerFloorReal = gc.objectRealList[i];
			if (eventTriggerFloorReal.objectName == "EventTriggerFloor" && eventTriggerFloorReal.startingChunk == startingChunk)
			{
				EventTriggerFloor eventTriggerFloor = (EventTriggerFloor)eventTriggerFloorReal;
				eventTriggerFloor.Networkfunctional = false;
			}
		}

		base.DestroyMe();
	}

	public void TripLaser(Collider2D other)
	{
		if (other.CompareTag("Agent"))
		{
			Agent agent = other.GetComponent<Agent>();

			//make sure its our agent
			if (gc.multiplayerMode)
			{
				if (gc.serverPlayer && agent.isPlayer != 0 && !agent.localPlayer)
				{
					return;
				}
				if (!gc.serverPlayer && !agent.localPlayer)
				{
					return;
				}
			}

			if (!agent.ghost && !agent.objectAgent && !agent.hologram && !agent.statusEffects.hasTrait("IgnoreLasers"))
			{
				laserEmitter.TripLaser(agent, false);
			}
		}
		else if (other.CompareTag("Item"))
		{
			// Thrown items are handled only by the server or in single player. The item's owner is
			// reported, and true marks an item trip.
			if (gc.multiplayerMode && !gc.serverPlayer)
			{
				return;
			}

			laserEmitter.TripLaser(other.GetComponent<Item>().owner, true);

			if (gc.levelType == "Tutorial")
			{
				gc.tutorial.ThrowItemAtTarget();
			}
		}
		else if (other.CompareTag("MeleeHitbox"))
		{
			Agent agent = other.GetComponent<MeleeHitbox>().myMelee.agent;

			//make sure its our agent
			if (gc.multiplayerMode)
			{
				if (gc.serverPlayer && agent.isPlayer != 0 && !agent.localPlayer)
				{
					return;
				}
				if (!gc.serverPlayer && !agent.localPlayer)
				{
					return;
				}
			}
			
			// A melee swipe needs line of sight from its agent to the laser. The agent reported is
			// the one on the Melee found above the hitbox's parent.
			if (!agent.ghost && !agent.statusEffects.hasTrait("IgnoreLasers") && agent.movement.HasLOSObjectNormal(this))
			{
				laserEmitter.TripLaser(other.transform.parent.GetComponentInParent<Melee>().agent, false);
			}
		}
	}

	void UNetVersion()
	{
	}
	/// <summary>
	/// A full sync writes all four values and returns true. Otherwise the dirty mask is written
	/// once, just before the first changed field. If nothing changed, the mask is still written so
	/// the reader's ReadPackedUInt32 stays aligned.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = default(bool);
		bool result = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.Write(laserEmitterID);
			writer.Write(laserEmitter2ID);
			writer.Write(laserColor);
			writer.Write(laserScale);
			return true;
		}

		flag = false;
		if ((syncVarDirtyBits & 1048576u) != 0)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(syncVarDirtyBits);
				flag = true;
			}
			writer.Write(laserEmitterID);
		}
		if ((syncVarDirtyBits & 2097152u) != 0)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(syncVarDirtyBits);
				flag = true;
			}
			writer.Write(laserEmitter2ID);
		}
		if ((syncVarDirtyBits & 4194304u) != 0)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(syncVarDirtyBits);
				flag = true;
			}
			writer.Write(laserColor);
		}
		if ((syncVarDirtyBits & 8388608u) != 0)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(syncVarDirtyBits);
				flag = true;
			}
			writer.Write(laserScale);
		}

		if (!flag)
		{
			writer.WritePackedUInt32(syncVarDirtyBits);
		}
		return flag || result;
	}

	/// <summary>
	/// Fields must be read in the same order OnSerialize writes them.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			laserEmitterID = reader.ReadNetworkId();
			laserEmitter2ID = reader.ReadNetworkId();
			laserColor = reader.ReadColor();
			laserScale = reader.ReadVector3();
			return;
		}
		// For example, if only laserColor changed, the mask has just the 4194304 bit set, so only
		// a color is read.
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			laserEmitterID = reader.ReadNetworkId();
		}
		if ((num & 2097152) != 0)
		{
			laserEmitter2ID = reader.ReadNetworkId();
		}
		if ((num & 4194304) != 0)
		{
			laserColor = reader.ReadColor();
		}
		if ((num & 8388608) != 0)
		{
			laserScale = reader.ReadVector3();
		}
	}
}
