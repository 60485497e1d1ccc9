/*
 * A fireplace that keeps itself only when facing south and can be lit or put out. The server
 * creates or stops particles itself and broadcasts "CreateFireParticles" or "StopFireParticles".
 * Clients forward start and stop requests to the server as object actions. The replicated
 * hasParticleEffect flag records whether it is lit; Start uses it to relight or silence the fire,
 * and DestroyMe3 uses it to leave fire behind when a lit fireplace is destroyed.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Fireplace : ObjectReal
{
	public void SetVars()
	{
		this.NetworkdamageThreshold = 30;
		this.NetworkdamageAccumulates = false;
		this.Networkinteractable = false;
		this.canStartFireInObject = true;
		this.pickUppable = false;
		this.customShadow = true;
		this.faceAwayFromWalls = true;
		this.fireDoesntDamage = true;
		this.ambientAudio = "FlamingBarrelCrackle";
		this.noMetallicSound = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		this.savedDamagerObject = null;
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

	protected override void Start()
	{
		base.Start();
		// Non-south fireplaces are removed. South ones are moved up 0.4 on the server and given a
		// thin 0.64 by 0.24 collider raised 0.04.
		if (this.direction != "S")
		{
			this.RemoveMe();
		}
		else
		{
			if (this.gc.serverPlayer)
			{
				base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + 0.4f, base.transform.position.z);
			}
			this.objectCollider.size = new Vector2(0.64f, 0.24f);
			this.objectCollider.offset = new Vector2(0f, 0.04f);
		}
		// Without a lit flag, the crackle set as ambient audio is stopped.
		if (!this.objectMultObject.hasParticleEffect)
		{
			this.gc.audioHandler.Stop(this, "FlamingBarrelCrackle");
		}
		else
		{
			this.CreateFireParticles();
		}
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		// Clients apply particle actions themselves, since the server already did so locally;
		// start and stop requests run the methods that broadcast.
		if (!this.noMoreObjectActions && myAction != null)
		{
			if (!(myAction == "StartFireInObject"))
			{
				if (!(myAction == "StopFireInObject"))
				{
					if (myAction == "CreateFireParticles")
					{
						if (!this.gc.serverPlayer)
						{
							this.CreateFireParticles();
						}
					}
					else if (myAction == "StopFireParticles" && !this.gc.serverPlayer)
					{
						this.StopFireParticles();
					}
				}
				else
				{
					this.StopFireInObject();
				}
			}
			else
			{
				this.StartFireInObject();
			}
		}
		this.noMoreObjectActions = false;
	}

	public override void StartFireInObject()
	{
		base.StartFireInObject();
		if (this.gc.serverPlayer)
		{
			// An already-lit fireplace skips this, so no second light or broadcast is made.
			if (!this.objectMultObject.hasParticleEffect)
			{
				this.CreateFireParticles();
				this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "CreateFireParticles");
			}
		}
		else
		{
			this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "StartFireInObject");
		}
	}

	public void CreateFireParticles()
	{
		// Reuses an existing particle effect or spawns "FireBarrel" 0.32 below the centre, scales
		// it to 0.4, enables emission and marks the object lit for every peer.
		this.gc.spawnerMain.SpawnLightTemp(this.tr.position, this, "Fire");
		Vector3 vector = this.tr.position;
		Vector3 position = new Vector3(vector.x, this.tr.position.y - 0.32f, this.tr.position.z);
		if (this.attachedParticleEffect == null)
		{
			this.attachedParticleEffect = this.gc.spawnerMain.SpawnParticleEffect("FireBarrel", position, 0f).GetComponent<ParticleEffect>();
		}
		else
		{
			this.attachedParticleEffect.tr.position = position;
		}
		this.attachedParticleEffect.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		this.myParticleSystem = this.attachedParticleEffect.GetComponent<ParticleSystem>();
		ParticleSystem.EmissionModule emission = this.myParticleSystem.emission;
		emission.enabled = true;
		base.StartCoroutine(this.WaitToStartAmbientAudio());
		this.objectMultObject.NetworkhasParticleEffect = true;
	}

	public override void StopFireInObject()
	{
		base.StopFireInObject();
		if (this.gc.serverPlayer)
		{
			this.StopFireParticles();
			this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "StopFireParticles");
		}
		else
		{
			this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "StopFireInObject");
		}
	}

	public override void StopFireParticles()
	{
		base.StopFireParticles();
		this.gc.audioHandler.Stop(this, "FlamingBarrelCrackle");
		// lightTemp is recycled only if one exists, so stopping an unlit fireplace is harmless
		// here.
		if (this.lightTemp != null)
		{
			this.lightTemp.RecycleMe();
		}
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= this.damageThreshold)
		{
			this.DestroyMe(damagerObject);
		}
	}

	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		// The damager is kept until RevertAllVars clears it.
		this.savedDamagerObject = damagerObject;
		base.DestroyMe(damagerObject);
	}

	public override void DestroyMe3()
	{
		// A lit fireplace with an attached effect leaves fire at its position; clients skip this
		// while the object is being thrown.
		if (this.gc.serverPlayer || !this.objectBeingThrown)
		{
			if (this.attachedParticleEffect != null && this.objectMultObject.hasParticleEffect)
			{
				this.gc.spawnerMain.SpawnFire(this.tossedBy, this.tr.position);
			}
		}
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = base.OnSerialize(writer, forceAll);
		return flag;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}

	private PlayfieldObject savedDamagerObject;
}
