using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Dying and coming back: the flags right after a death, vanishing and reappearing, ghosts,
/// revival and gibbing.
/// </summary>
public partial class StatusEffects : MonoBehaviour
{
	/// <summary>
	/// justDied2 marks only the frame of death; justDied lasts a moment longer so the hit that
	/// killed can still be told from later hits on the body.
	/// </summary>
	public IEnumerator JustDiedChange()
	{
		yield return null;
		agent.justDied2 = false;
		yield return new WaitForSeconds(0.2f);
		agent.justDied = false;
	}

	/// <summary>
	/// A while after death the killer no longer counts as having just hit the body, so witnesses
	/// coming later do not blame them on sight.
	/// </summary>
	public IEnumerator EndJustHitByAgent()
	{
		yield return new WaitForSeconds(3f);
		if (agent.dead)
		{
			agent.SetJustHitByAgent(null);
		}
	}

	/// <summary>
	/// Ends everything this agent is doing to others or having done to it: biting, eating,
	/// arresting, carrying, charging and operating.
	/// </summary>
	public void StopInteractionsDead()
	{
		if (agent.bitingAgent != null)
		{
			Agent victim = agent.bitingAgent;
			if (victim.dead)
			{
				StopCannibalizing(victim, false);
			}
			else
			{
				StopBiting(victim);
			}
		}
		if (agent.hasGettingBitByAgent && agent.objectMult.gettingBitByAgent != null)
		{
			Agent biter = agent.objectMult.gettingBitByAgent;
			if (biter.bitingAgent == agent)
			{
				biter.SetBitingAgent(null);
			}
			agent.SetGettingBitByAgent(null);
		}
		if (agent.arrestingAgent != null)
		{
			Agent target = agent.arrestingAgent;
			if (target.gettingArrestedByAgent == agent)
			{
				target.SetGettingArrestedByAgent(null);
			}
			agent.SetArrestingAgent(null);
		}
		if (agent.hasGettingArrestedByAgent && agent.gettingArrestedByAgent != null)
		{
			if (agent.gettingArrestedByAgent.arrestingAgent == agent)
			{
				agent.gettingArrestedByAgent.SetArrestingAgent(null);
			}
			agent.SetGettingArrestedByAgent(null);
		}
		if (agent.hoistingObject != null)
		{
			ObjectReal carried = agent.hoistingObject;
			agent.hoistingObject = null;
			agent.isHoisting = false;
			carried.tr.position = new Vector3(agent.tr.position.x, agent.tr.position.y, carried.tr.position.z);
			carried.objectSprite.meshRenderer.enabled = true;
			if (carried.objectCollider != null)
			{
				carried.objectCollider.enabled = true;
			}
			if (carried.objectSprite.objectHitbox != null)
			{
				carried.objectSprite.objectHitbox.enabled = true;
			}
			if (agent.inventory != null)
			{
				InvItem tossItem = agent.inventory.FindItem("TossItem");
				if (tossItem != null)
				{
					agent.inventory.DestroyItem(tossItem);
				}
			}
		}
		CancelCharging();
		if (agent.listeningToAgentsJoke != null)
		{
			agent.listeningToAgentsJoke = null;
		}
		if (agent.isPlayer > 0 && agent.localPlayer && agent.specialAbilityIndicator != null)
		{
			agent.specialAbilityIndicator.Revert();
		}
		if (agent.interactingAgent != null || agent.isOperating)
		{
			agent.StopInteraction();
		}
	}

	/// <summary>
	/// A slave owner has died: slaves held by no one else go free.
	/// </summary>
	public void FreeSlavesOnDeath()
	{
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent slave = gc.agentList[i];
			if (slave == agent || !slave.slaveOwners.Contains(agent))
			{
				continue;
			}
			if (slave.slaveOwners.Count == 1 && !slave.dead && (gc.serverPlayer || !gc.multiplayerMode))
			{
				slave.agentInteractions.FreeSlave(slave);
			}
			else
			{
				slave.slaveOwners.Remove(agent);
				if (!slave.formerSlaveOwners.Contains(agent))
				{
					slave.formerSlaveOwners.Add(agent);
				}
			}
		}
	}

	public void Disappear()
	{
		Disappear(false);
	}

	/// <summary>
	/// Takes the agent out of sight and reach: no sprite, shadow, light or colliders. Unless
	/// stillActive is set (an agent waiting to enter, or kept hidden for later), its weapons are
	/// put away as well.
	/// </summary>
	public void Disappear(bool stillActive)
	{
		agent.Networkdisappeared = true;
		if (!agent.objectAgent)
		{
			agent.agentSprite.gameObject.SetActive(false);
			agent.agentHitboxScript.shadowGO.SetActive(false);
			agent.spr.GetComponent<BoxCollider2D>().enabled = false;
			agent.agentItemColliderTr.GetComponent<BoxCollider2D>().enabled = false;
			if (agent.agentMouseBox != null)
			{
				agent.agentMouseBox.GetComponent<BoxCollider2D>().enabled = false;
			}
			if (agent.playerIdentifier != null)
			{
				agent.playerIdentifier.SetActive(false);
			}
		}
		if (agent.lightReal != null)
		{
			agent.lightReal.gameObject.SetActive(false);
		}
		agent.agentCollider.enabled = false;
		agent.bulletsCanPass = true;
		agent.meleeCanPass = true;
		if (!stillActive)
		{
			agent.gun.HideGun();
			agent.gun.enabled = false;
			agent.melee.enabled = false;
		}
		if (agent.isPlayer > 0 && agent.localPlayer && agent.specialAbilityIndicator != null)
		{
			agent.specialAbilityIndicator.Revert();
		}
		gc.tileInfo.DirtyWalls();
	}

	/// <summary>
	/// On a client, an agent that arrived dead and already gone is hidden once it is set up.
	/// </summary>
	public IEnumerator DisappearOnClient()
	{
		while (!gc.loadComplete)
		{
			yield return null;
		}
		yield return null;
		if (agent.disappeared)
		{
			Disappear();
		}
	}

	/// <summary>
	/// Brings a vanished agent back into sight and reach.
	/// </summary>
	public void Reappear()
	{
		agent.Networkdisappeared = false;
		if (!agent.objectAgent)
		{
			agent.agentSprite.gameObject.SetActive(true);
			if (!gc.challenges.Contains("RogueVision") || !agent.rogueVisionInvisible)
			{
				agent.agentHitboxScript.shadowGO.SetActive(true);
			}
			agent.spr.GetComponent<BoxCollider2D>().enabled = true;
			agent.agentItemColliderTr.GetComponent<BoxCollider2D>().enabled = true;
			if (agent.agentMouseBox != null)
			{
				agent.agentMouseBox.GetComponent<BoxCollider2D>().enabled = true;
			}
			if ((gc.coopMode || gc.fourPlayerMode || gc.multiplayerMode) && agent.isPlayer > 0 && agent.playerIdentifier != null)
			{
				agent.playerIdentifier.SetActive(true);
			}
		}
		if (agent.lightReal != null && !agent.objectMultExtra.hidden)
		{
			agent.lightReal.gameObject.SetActive(true);
		}
		if (!agent.dead)
		{
			agent.EnableColliderIfPossible();
			agent.bulletsCanPass = false;
			agent.meleeCanPass = false;
		}
		agent.gun.enabled = true;
		agent.melee.enabled = true;
		gc.tileInfo.DirtyWalls();
	}

	/// <summary>
	/// The agent leaves the level at once in a puff (gang members called off, for instance).
	/// </summary>
	public void Vanish()
	{
		if (!gc.serverPlayer)
		{
			return;
		}
		StopInteractionsDead();
		agent.SpawnParticleEffect("Spawn", agent.tr.position);
		gc.audioHandler.Play(agent, "SpawnOnClients");
		Disappear();
		if (gc.multiplayerMode)
		{
			agent.objectMult.Disappear();
		}
		agent.DestroyMe();
	}

	/// <summary>
	/// A dead player comes back as a ghost beside the living. fromLevelStart is set when the
	/// player was already a ghost when the level began.
	/// </summary>
	public void RespawnAsGhost(bool immediate, bool fromLevelStart)
	{
		if (agent.ghost && !fromLevelStart)
		{
			return;
		}
		if (gc.multiplayerMode && !immediate)
		{
			agent.objectMult.RespawnAsGhost();
		}
		agent.Networkdead = false;
		agent.NetworkknockedOut = false;
		agent.resurrect = false;
		agent.bodyVanished = false;
		agent.bulletsCanPass = true;
		agent.meleeCanPass = true;
		agent.gun.enabled = true;
		agent.melee.enabled = true;
		agent.SetOverHole(false);
		agent.NetworkfellInHole = false;
		agent.burnt = false;
		agent.ghost = true;
		agent.health = 0f;
		if (!agent.objectAgent)
		{
			agent.agentHitboxScript.dontHitItems = true;
			agent.agentHitboxScript.ExitWater();
			agent.objectSprite.agentColorDirty = true;
			agent.objectSprite.SetRenderer("Off");
		}
		if (agent.lightReal != null)
		{
			agent.lightReal.tr.localPosition = new Vector3(0f, 0f, 1f);
		}
		agent.go.layer = 17;
		agent.agentItemColliderTr.gameObject.SetActive(false);
		agent.GetComponent<Rigidbody2D>().isKinematic = false;
		Reappear();
		// Ghosts pass through bullets and fists.
		agent.bulletsCanPass = true;
		agent.meleeCanPass = true;
		agent.agentHitboxScript.UpdateAnim();
		if (agent.inventory != null)
		{
			agent.inventory.equippedWeapon = agent.inventory.fist;
		}
		agent.gun.HideGun();
		if (!hasStatusEffect("Ghost"))
		{
			AddStatusEffect("Ghost", false, null, NetworkInstanceId.Invalid, true, -1);
		}
		if (!fromLevelStart)
		{
			gc.audioHandler.Play(agent, "Spawn");
			agent.SpawnParticleEffect("Spawn", agent.tr.position);
		}
		gc.tileInfo.DirtyWalls();
	}

	/// <summary>
	/// A ghost is revived into its body with myHealth health.
	/// </summary>
	public void ReturnFromGhost(int myHealth)
	{
		if (!agent.ghost)
		{
			return;
		}
		agent.ghost = false;
		RemoveStatusEffect("Ghost", false, NetworkInstanceId.Invalid);
		agent.bulletsCanPass = false;
		agent.meleeCanPass = false;
		agent.go.layer = 20;
		agent.agentItemColliderTr.gameObject.SetActive(true);
		agent.health = Mathf.Clamp(myHealth, 1, agent.healthMax);
		if (!agent.objectAgent)
		{
			agent.agentHitboxScript.dontHitItems = false;
			agent.objectSprite.agentColorDirty = true;
			agent.objectSprite.SetRenderer("Off");
			agent.agentHitboxScript.UpdateAnim();
		}
		agent.EnableColliderIfPossible();
		gc.audioHandler.Play(agent, "AgentRevive");
		agent.SpawnParticleEffect("Spawn", agent.tr.position);
		if (gc.serverPlayer && agent.hasDangerMajorMinor)
		{
			gc.spawnerMain.SpawnDanger(agent, "MajorMinor", "Huge");
		}
		if (agent.isPlayer > 0 && agent.localPlayer && agent.healthBar != null)
		{
			agent.healthBar.StartChange();
		}
		justRevived = true;
		StartCoroutine(EndJustRevived());
		gc.tileInfo.DirtyWalls();
	}

	/// <summary>
	/// Run on the one who revived a ghost, once the revival has gone through: the reviver's bar
	/// shows the health given up, and the things around it can be used again.
	/// </summary>
	public IEnumerator ReturnFromGhost2()
	{
		yield return null;
		if (agent.isPlayer > 0 && agent.localPlayer)
		{
			if (agent.healthBar != null)
			{
				agent.healthBar.StartChange();
			}
			if (agent.interactionHelper.isActiveAndEnabled)
			{
				agent.interactionHelper.StartCoroutine(agent.interactionHelper.RefreshMe());
			}
		}
		if (agent.health <= 0f && !agent.dead)
		{
			// Giving all one had left kills the reviver.
			agent.deathMethod = "Revival";
			ChangeHealth(-1f);
		}
	}

	IEnumerator EndJustRevived()
	{
		yield return new WaitForSeconds(3f);
		justRevived = false;
	}

	/// <summary>
	/// Gets up from a knockout (wasKnockedOut) or comes back from the dead through a resurrection
	/// or as a zombie.
	/// </summary>
	public void Resurrect(bool wasKnockedOut)
	{
		if (!agent.dead)
		{
			return;
		}
		bool becomingZombie = !wasKnockedOut && agent.zombieWhenDead && !agent.zombified && agent.isPlayer == 0;
		agent.Networkdead = false;
		agent.NetworkknockedOut = false;
		agent.sleepKnockedOut = false;
		agent.bodyVanished = false;
		agent.resurrect = false;
		agent.knockedOutTime = 0f;
		agent.deadTime = 0f;
		agent.deadFiveSeconds = false;
		agent.gun.enabled = true;
		agent.melee.enabled = true;
		agent.bulletsCanPass = false;
		agent.meleeCanPass = false;
		if (!gc.agentFixedUpdateList.Contains(agent))
		{
			gc.agentFixedUpdateList.Add(agent);
		}
		if (agent.fellInHole)
		{
			agent.SetOverHole(false);
			agent.NetworkfellInHole = false;
		}

		if (wasKnockedOut)
		{
			agent.health = agent.healthBeforeKnockout > 0f ? agent.healthBeforeKnockout : Mathf.Max(1f, agent.healthMax / 4f);
		}
		else if (becomingZombie)
		{
			agent.zombified = true;
			agent.zombieWhenDead = false;
			agent.health = agent.healthMax;
		}
		else
		{
			agent.health = agent.healthMax;
			// One resurrection is used up.
			if (hasStatusEffect("Resurrection"))
			{
				RemoveStatusEffect("Resurrection", false, NetworkInstanceId.Invalid);
			}
			else if (hasStatusEffect("ExtraLife"))
			{
				RemoveStatusEffect("ExtraLife", false, NetworkInstanceId.Invalid);
			}
		}
		agent.healthBeforeKnockout = 0f;
		agent.deathMethod = string.Empty;
		agent.deathKiller = string.Empty;

		if (agent.zombified)
		{
			gc.audioHandler.Play(agent, "AgentReviveZombie");
		}
		else
		{
			gc.audioHandler.Play(agent, "AgentRevive");
		}
		if (!agent.objectAgent)
		{
			agent.objectSprite.agentColorDirty = true;
			agent.objectSprite.SetRenderer("Off");
			agent.agentHitboxScript.wholeBodyMode = 1;
			agent.agentHitboxScript.UpdateAnim();
		}
		agent.pathfindingAI.DoMustChangeDirection();
		gc.spawnerMain.SpawnStateIndicator(agent, "NoAnim");
		if (agent.lightReal != null)
		{
			agent.lightReal.tr.localPosition = new Vector3(0f, 0f, 1f);
		}
		if (gc.serverPlayer && agent.hasDangerMajorMinor)
		{
			gc.spawnerMain.SpawnDanger(agent, "MajorMinor", "Huge");
		}
		Reappear();
		agent.SetJustHitByAgent(gc.dummyAgent);

		if (agent.isPlayer == 0 && gc.serverPlayer)
		{
			agent.SetBrainActive(true);
			if (becomingZombie && agent.zombifiedByAgent != null && !agent.zombifiedByAgent.dead)
			{
				agent.relationships.SetRel(agent.zombifiedByAgent, "Aligned");
			}
		}
		if (agent.isPlayer > 0 && agent.localPlayer && agent.healthBar != null)
		{
			agent.healthBar.StartChange();
		}
		justRevived = true;
		StartCoroutine(EndJustRevived());
		gc.tileInfo.DirtyWalls();
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent playerAgent = gc.playerAgentList[i];
			if (playerAgent.localPlayer && playerAgent.interactionHelper.isActiveAndEnabled)
			{
				playerAgent.interactionHelper.StartCoroutine(playerAgent.interactionHelper.RefreshMe());
			}
		}
	}

	/// <summary>
	/// The body bursts apart and is gone.
	/// </summary>
	public void NormalGib()
	{
		Gib("BloodExplosion", "AgentGib");
	}

	/// <summary>
	/// A frozen body shatters.
	/// </summary>
	public void IceGib()
	{
		if (agent.frozen)
		{
			RemoveStatusEffect("Frozen", false, NetworkInstanceId.Invalid);
			agent.frozen = false;
		}
		Gib("ObjectDestroyed", "IceBreak");
	}

	/// <summary>
	/// A ghost is blown apart: that player is out for good.
	/// </summary>
	public void GhostGib()
	{
		if (!agent.ghost && agent.bodyVanished)
		{
			return;
		}
		agent.ghost = false;
		RemoveStatusEffect("Ghost", false, NetworkInstanceId.Invalid);
		agent.Networkdead = true;
		agent.health = 0f;
		agent.go.layer = 20;
		agent.bodyVanished = true;
		agent.SpawnParticleEffect("BloodExplosionGhost", agent.tr.position);
		gc.audioHandler.Play(agent, "GhostGibberEnd");
		Disappear();
	}

	void Gib(string particleEffect, string sound)
	{
		if (agent.bodyVanished)
		{
			return;
		}
		if (!agent.dead && OwnsAgent())
		{
			agent.deathMethod = "Gib";
			ignoreInvincible = true;
			ChangeHealth(-200f);
			ignoreInvincible = false;
		}
		agent.bodyVanished = true;
		agent.cantCannibalize = true;
		agent.SpawnParticleEffect(particleEffect, agent.tr.position);
		gc.audioHandler.Play(agent, sound);
		gc.spawnerMain.SpawnStateIndicator(agent, "NoAnim");
		if (agent.isPlayer == 0 || !agent.localPlayer)
		{
			gc.ScreenShake(0.2f, 80f, agent.tr.position, null);
		}
		Disappear();
	}
}
