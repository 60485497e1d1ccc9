/*
 * Gas cloud that puts each status effect named in contents on agents inside its trigger, both when
 * they enter and again every 0.3 seconds. On the server UpdateGas counts timeLeft down from 10
 * seconds, StopGas then stops the particles, and ParticlesFaded destroys the gas a second later.
 * Clients spawn their own particles and fade them once the synced particlesFading turns true.
 * UpdateGas and LateUpdateGas are not Unity messages, so they run only when something calls them
 * each frame. OnEnable and OnDisable keep the gas in gc.gasesList while it is enabled.
 */
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Pathfinding;

public class Gas : PlayfieldObject
{
	public Agent agent;
	public int gasID;
	public int damage;

	public TileInfo tileInfo;

	public float timeLeft;

	public List<GameObject> objectList = new List<GameObject>();

	public GameObject particles;

	public InvItem syringe;
	public List<string> contents = new List<string>();

	public bool canCheck;
	public float timeUntilCheck;

	public List<Agent> agentsInGas = new List<Agent>();

	public ObjectReal sourceObject;

	[SyncVar]
	public bool destroying;
	public bool clientDestroyed;

	[SyncVar]
	public string gasEffect;

	[SyncVar]
	public bool particlesFading;

	[SyncVar]
	public Vector3 gasParticlesPosition;

	public bool neverGoAway;

	void OnEnable()
	{
		timeLeft = 10f;
		gc.gasesList.Add(this);
		agent = null;
		gasID = 0;
		damage = 0;
		objectList.Clear();
		contents.Clear();
		agentsInGas.Clear();
		syringe = null;
		canCheck = false;
		timeUntilCheck = 0.3f;
		destroying = false;
		clientDestroyed = false;
		particlesFading = false;
		sourceObject = null;
		gasEffect = string.Empty;
		startingChunk = 0;
		startingChunkReal = null;
		hasStartingChunkReal = false;
		neverGoAway = false;
		// Clients spawn their own particles
		if (!gc.serverPlayer)
		{
			SetParticles();
		}
	}

	void OnDisable()
	{
		gc.gasesList.Remove(this);
	}

	void Start()
	{
		originalLocation = tr.position;
		curPosition = tr.position;
		tileInfo = gc.scriptObject.GetComponent<TileInfo>();
		objectName = "Gas";
		if (gc.multiplayerMode)
		{
			objectNetID = GetComponent<NetworkIdentity>().netId;
			if (!gc.serverPlayer)
			{
				contents.Add(gasEffect);
			}
		}
		// For playerClick
		playfieldObjectGas = this;
		isGas = true;
	}

	public void SetParticles()
	{
		GameObject go = gc.spawnerMain.SpawnParticleEffect("Gas", gasParticlesPosition);
		go.transform.parent = tr;
		go.transform.localPosition = Vector3.zero;
		particles = go;
		particles.GetComponent<ParticleSystem>().Play();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		GameObject otherObject = other.gameObject;
		EnterRange(otherObject);
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		GameObject otherObject = other.gameObject;
		if (otherObject.CompareTag("Agent"))
		{
			Agent agent = otherObject.GetComponent<Agent>();
			agentsInGas.Remove(agent);
		}
	}

	/// <summary>
	/// Agents that enter before gc.loadComplete are not added to agentsInGas, so the periodic check
	/// skips them until they leave and enter again. The server handles NPCs and its own player,
	/// while a client handles only its local player.
	/// </summary>
	public void EnterRange(GameObject myObject)
	{
		if (myObject.CompareTag("Agent"))
		{
			Agent agent = myObject.GetComponent<Agent>();
			// Don't gas agents unless the game is ready
			if (!gc.loadComplete)
			{
				return;
			}
			// Only gas players on the machine that controls them
			if (gc.serverPlayer)
			{
				if (agent.isPlayer > 0 && !agent.localPlayer)
				{
					return;
				}
			}
			else
			{
				if (!agent.localPlayer)
				{
					return;
				}
			}
			// Gas the agent
			agentsInGas.Add(agent);
			GasAgent(agent);
		}
	}

	/// <summary>
	/// Each name in contents is added only if the agent has no status effect of that name yet and
	/// has 360-degree line of sight to the gas center. Because of this, later calls re-apply an
	/// effect once it has ended.
	/// </summary>
	public void GasAgent(Agent myAgent)
	{
		if (myAgent.statusEffects.hasTrait("ResistGas") || myAgent.dead || myAgent.ghost || myAgent.objectAgent || myAgent.hologram || gc.cinematic)
		{
			return;
		}
		foreach (string gas in contents)
		{
			// Check to see if agent already has the status effect before adding
			bool hasStatus = false;
			foreach (StatusEffect se in myAgent.statusEffects.StatusEffectList)
			{
				if (se.statusEffectName == gas)
				{
					hasStatus = true;
				}
			}
			if (!hasStatus && myAgent.movement.HasLOSPosition360(tr.position))
			{
				myAgent.statusEffects.AddStatusEffectSpecial(gas, null, agent);
				if (syringe != null)
				{
					agent.statusEffects.IdentifySyringe(syringe.contents[0]);
				}
			}
		}
	}

	public void UpdateGas()
	{
		if (gc.serverPlayer)
		{
			if (timeLeft > 0f)
			{
				// With neverGoAway the countdown freezes, so the timer never reaches StopGas.
				if (!neverGoAway)
				{
					timeLeft -= Time.deltaTime;
				}
				if (timeLeft <= 0f)
				{
					StopGas();
				}
			}
		}
		else
		{
			// clientDestroyed makes this run only once, and zeroing timeLeft lets ParticlesFaded
			// pass its check and destroy the local copy.
			if (!clientDestroyed && particlesFading)
			{
				clientDestroyed = true;
				timeLeft = 0f;
				particles.GetComponent<ParticleSystem>().Stop();
				StartCoroutine(ParticlesFaded());
			}
		}
	}

	public void StopGas()
	{
		if (particles != null)
		{
			particles.GetComponent<ParticleSystem>().Stop();
			StartCoroutine(ParticlesFaded());
		}
	}

	/// <summary>
	/// particlesFading is a sync var, so setting it on the server starts the fade on clients.
	/// </summary>
	IEnumerator ParticlesFaded()
	{
		// Wait for the particles to fade
		particlesFading = true;
		yield return new WaitForSeconds(1f);

		// Check to see if the gas should be destroyed
		if (timeLeft <= 0f)
		{
			destroying = true;
			DestroyMe();
		}
	}

	public void LateUpdateGas()
	{
		Vector3 v3 = tr.position;
		// z follows y as z = -2 + y/1000, so y = 5 gives z = -1.995.
		v3 = new Vector3(v3.x, tr.position.y, -2f + (tr.position.y * 100) / 100000f);
		tr.position = v3;

		// Also damage agent here if it's an area effect like toxic chemicals
		canCheck = false;
		// canCheck is true only on the frame when the 0.3-second tick fires.
		timeUntilCheck -= Time.deltaTime;
		if (timeUntilCheck <= 0f)
		{
			timeUntilCheck = 0.3f;
			canCheck = true;
			for (int i = 0; i < agentsInGas.Count; i++)
			{
				GasAgent(agentsInGas[i]);
			}
		}
	}

	public string NetworkgasEffect
	{
		get
		{
			return this.gasEffect;
		}
		[param: In]
		set
		{
			// Assigning through these properties marks the sync var dirty (bit 4096 here, 16384
			// below) so that it is sent to clients; a direct write to the field does not do this.
			base.SetSyncVar<string>(value, ref this.gasEffect, 4096U);
		}
	}

	public Vector3 NetworkgasParticlesPosition
	{
		get
		{
			return this.gasParticlesPosition;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Vector3>(value, ref this.gasParticlesPosition, 16384U);
		}
	}
}
