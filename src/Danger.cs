/*
 * Tracks a pooled hazard zone. Its trigger collider adds agents and slow physics objects entering
 * it to each agent's danger lists and to its own object and collider lists, and removes them on
 * exit. OnEnable resets the type, size, owner references, timer and lists for reuse. DestroyMe
 * unregisters the zone from the game-wide lists and from every agent, then recycles the object.
 * Before loading completes, TempAwake turns the object on for one frame. DestroyLate clears the
 * zone's pathfinding penalty before destroying it, and UpdateDanger counts down an optional
 * lifetime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

/// <summary>
/// One of these is added to an agent's dangerRels on its first registration with a danger.
/// </summary>
[Serializable]
public class DangerRel
{
	public Danger myDanger;

	public bool seen;
}

public class Danger : MonoBehaviour
{
	private void Awake()
	{
		if (!this.awoken)
		{
			this.RealAwake();
		}
	}

	/// <summary>
	/// The awoken flag makes repeat calls return at once, whether they come from Awake or from
	/// outside.
	/// </summary>
	public void RealAwake()
	{
		if (this.awoken)
		{
			return;
		}
		this.awoken = true;
		this.gc = GameController.gameController;
		this.tr = base.transform;
		this.go = base.gameObject;
		this.dangerCollider = base.GetComponent<Collider2D>();
		// With active pooling the collider starts off. FakeSetActive or OnEnable turns it back on.
		if (this.gc.activePooling)
		{
			this.dangerCollider.enabled = false;
		}
		this.TempAwake();
	}

	public void TempAwake()
	{
		if (!this.gc.loadComplete)
		{
			// doTempAwake makes OnEnable return early, so this forced activation neither registers
			// nor resets the danger.
			this.doTempAwake = true;
			this.go.SetActive(true);
			base.StartCoroutine(this.TempAwake2());
		}
	}

	private IEnumerator TempAwake2()
	{
		yield return null;
		// After one frame, any size other than "HoleSize" turns the object off again. A hole stays
		// active with doTempAwake still set.
		if (this.dangerSize != "HoleSize")
		{
			this.go.SetActive(false);
			this.doTempAwake = false;
		}
		yield break;
	}

	private void OnEnable()
	{
		if (this.doTempAwake)
		{
			return;
		}
		// Without active pooling the danger is registered here. With pooling, FakeSetActive
		// registers it.
		if (!this.gc.activePooling)
		{
			this.gc.dangerList.Add(this);
		}
		this.dangerCollider.enabled = true;
		this.dangerType = string.Empty;
		this.dangerTypeCode = dangerStatus.None;
		this.dangerSize = string.Empty;
		this.dangerSizeCode = dangerSizeType.None;
		this.noFlee = false;
		this.avoidInCombat = true;
		this.dangerHate = 0;
		this.prison = 0;
		this.startingChunk = 0;
		// -1 means no lifetime, because UpdateDanger only counts down a positive timer.
		this.timer = -1f;
		this.objectList.Clear();
		this.playfieldObject = null;
		this.objectReal = null;
		this.agent = null;
		this.item = null;
		this.dangerTargets.Clear();
		this.colliderList.Clear();
		this.destroying = false;
		this.destroyingLate = false;
		this.dangerRadius = 0f;
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// Stands in for enabling while pooled: it registers the danger, turns the collider on and runs
	/// the OnEnable resets.
	/// </summary>
	public void FakeSetActive()
	{
		this.fakeActive = true;
		this.gc.dangerList.Add(this);
		this.dangerCollider.enabled = true;
		this.OnEnable();
	}

	public void FakeSetInactive()
	{
		this.fakeActive = false;
		// Setting destroying makes a later DestroyMe skip Recycle.
		this.destroying = true;
		this.OnDisable();
	}

	private void Start()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		this.EnterRange(other);
	}

	public void EnterRange(Collider2D objectCollider)
	{
		if (objectCollider.CompareTag("AgentSprite"))
		{
			// The Agent sits two levels above the sprite collider.
			Agent component = objectCollider.transform.parent.transform.parent.GetComponent<Agent>();
			// In multiplayer, only the server player records dangers.
			if (this.gc.multiplayerMode && !this.gc.serverPlayer)
			{
				return;
			}
			// Registration happens only on an agent's first entry, so a second overlapping
			// collider adds nothing.
			if (!component.dangers.Contains(this))
			{
				component.dangers.Add(this);
				this.colliderList.Add(objectCollider);
				DangerRel dangerRel = new DangerRel();
				dangerRel.myDanger = this;
				component.dangerRels.Add(dangerRel);
				if ((this.dangerType == "Major" || this.dangerType == "Hole") && !component.dangersAvoid.Contains(this))
				{
					component.dangersAvoid.Add(this);
				}
				if ((this.dangerType == "Major" || this.dangerType == "Hole") && !this.objectList.Contains(objectCollider.gameObject))
				{
					this.objectList.Add(objectCollider.gameObject);
				}
				if (this.dangerType == "FireSpewer")
				{
					// A fire spewer sets the agent running for as long as it stays inside. The
					// exit handler clears that.
					component.SetTempRun(true, 0f);
				}
			}
		}
		else if (objectCollider.CompareTag("ObjectReal"))
		{
			GameObject gameObject = objectCollider.gameObject;
			if (this.gc.multiplayerMode && !this.gc.serverPlayer)
			{
				return;
			}
			// Objects count only if this danger belongs to a playfield object with a rigidbody
			// moving at speed 10 or less. For example, at speed 12 the object is ignored.
			if (this.playfieldObject != null && this.playfieldObject.rb != null && !this.objectList.Contains(gameObject) && this.playfieldObject.rb.velocity.magnitude <= 10f)
			{
				this.objectList.Add(gameObject);
				this.colliderList.Add(objectCollider);
				if (this.agent != null && this.dangerType == "Major")
				{
					this.gc.OwnCheck(this.agent, gameObject, "Normal", 0);
				}
			}
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.CompareTag("AgentSprite"))
		{
			Agent component = other.transform.parent.transform.parent.GetComponent<Agent>();
			if (component.dangers.Contains(this))
			{
				component.dangers.Remove(this);
			}
			if (component.dangersAvoid.Contains(this))
			{
				component.dangersAvoid.Remove(this);
			}
			// The agent's DangerRel entry is not removed here. DestroyMe removes it.
			this.colliderList.Remove(other);
			if (this.dangerType == "FireSpewer")
			{
				component.SetTempDontMove(false);
				component.SetTempRun(false, 0f);
			}
		}
		else if (other.CompareTag("ObjectReal"))
		{
			this.colliderList.Remove(other);
		}
	}

	/// <summary>
	/// Registers an agent by code, without a collider, and without adding it to the avoid list.
	/// </summary>
	public void EnterRangeAgent(Agent otherAgent)
	{
		if (!otherAgent.dangers.Contains(this))
		{
			otherAgent.dangers.Add(this);
			DangerRel dangerRel = new DangerRel();
			dangerRel.myDanger = this;
			otherAgent.dangerRels.Add(dangerRel);
		}
	}

	public void ExitRangeAgent(Agent otherAgent)
	{
		if (otherAgent.dangers.Contains(this))
		{
			otherAgent.dangers.Remove(this);
		}
	}

	/// <summary>
	/// A coroutine can only start on an active object, so an inactive danger is just reparented.
	/// </summary>
	public void DestroyLate()
	{
		this.tr.SetParent(this.gc.dangersNest.transform);
		if (this.go.activeSelf)
		{
			base.StartCoroutine(this.DestroyLate2());
		}
	}

	private IEnumerator DestroyLate2()
	{
		// destroyingLate stops repeated calls from queueing a second teardown.
		if (!this.destroyingLate)
		{
			this.destroyingLate = true;
			yield return new WaitForSeconds(0.1f);
			// Setting the penalty delta to 0 and applying it clears this zone's pathfinding
			// penalty. Tile penalties at the spot are then rebuilt.
			base.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
			base.GetComponent<GraphUpdateScene>().Apply();
			this.gc.tileInfo.RefreshPenalties(this.tr.position);
			this.DestroyMe(false);
		}
		yield break;
	}

	public void DestroyMe(bool noRecycle)
	{
		this.gc.dangerList.Remove(this);
		this.gc.dangerListNoCollider.Remove(this);
		for (int i = 0; i < this.gc.agentList.Count; i++)
		{
			Agent agent = this.gc.agentList[i];
			if (agent.dangers.Contains(this))
			{
				agent.dangers.Remove(this);
			}
			if (agent.dangersAvoid.Contains(this))
			{
				agent.dangersAvoid.Remove(this);
			}
			foreach (DangerRel dangerRel in agent.dangerRels)
			{
				if (dangerRel.myDanger == this)
				{
					// The loop breaks right after the removal, because changing the list would
					// break further enumeration.
					agent.dangerRels.Remove(dangerRel);
					break;
				}
			}
		}
		if (this.playfieldObject != null && this.playfieldObject.danger == this)
		{
			this.playfieldObject.danger = null;
			this.playfieldObject.hasDanger = false;
		}
		if (this.gc.activePooling)
		{
			this.dangerCollider.enabled = false;
		}
		// Recycling is skipped when the caller asks, or after FakeSetInactive has set destroying.
		if (!noRecycle && !this.destroying)
		{
			this.go.Recycle();
		}
	}

	public void UpdateDanger()
	{
		// Example: with timer 0.5 and 0.2 s frames, it reads 0.3, then 0.1, then -0.1, and the
		// danger is destroyed on the third call.
		if (this.timer > 0f)
		{
			this.timer -= Time.deltaTime;
			if (this.timer <= 0f)
			{
				this.DestroyMe(false);
			}
		}
	}

	public float timer = -1f;

	public PlayfieldObject playfieldObject;

	public string dangerType;

	public dangerStatus dangerTypeCode;

	public string dangerSize;

	public dangerSizeType dangerSizeCode;

	public bool noFlee;

	public bool avoidInCombat;

	public int dangerHate;

	public int prison;

	public int startingChunk;

	public bool fakeActive;

	public bool destroying;

	public bool destroyingLate;

	public bool usingBox;

	public GameController gc;

	public Transform tr;

	public GameObject go;

	public ObjectReal objectReal;

	public Agent agent;

	public Item item;

	public List<GameObject> objectList = new List<GameObject>();

	public List<Agent> dangerTargets = new List<Agent>();

	public List<Collider2D> colliderList = new List<Collider2D>();

	public Collider2D dangerCollider;

	public Vector2 curPosition;

	public float dangerRadius;

	public float dangerHalfWidth;

	public float dangerHalfHeight;

	private bool awoken;

	private bool doTempAwake;
}
