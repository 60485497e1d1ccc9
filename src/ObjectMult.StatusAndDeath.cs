/*
 * Keeps an agent's status effects, box hiding, teleport effects, gibbing, vanishing, death, ghost
 * and revival states in step across a UNET multiplayer session, and sends level chunk data to a
 * client that asks for it. Most actions take one route: a public wrapper returns at once outside
 * multiplayer, the host broadcasts a ClientRpc, and a client sends a Command whose server side
 * sometimes applies the change and then relays the ClientRpc. Each ClientRpc handler skips the
 * copies that have already applied the change, usually the host and the agent's local player, so
 * each effect runs once per machine. The CallRpc and InvokeRpc pairs at the end pack each call
 * into a NetworkWriter and read it back in the same field order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class ObjectMult : NetworkBehaviour
{
	/// <summary>
	/// Runs on the server for the agent this object belongs to. The causing agent is looked up by
	/// its network id. When the id is Invalid or no object is found, the effect is added with a
	/// null causer and the three hit-tracking fields keep their old values. When the causer is
	/// found, all three fields are set to it before the effect is added.
	/// </summary>
	[CommandAttribute]
	public void CmdAddStatusEffect(string statusEffectName, NetworkInstanceId causingAgentID, bool showText, bool dontPrevent, int specificTime)
	{
		Agent agent = null;
		if (causingAgentID != NetworkInstanceId.Invalid)
		{
			GameObject gameObject = NetworkServer.FindLocalObject(causingAgentID);
			if (gameObject != null)
			{
				agent = gameObject.GetComponent<Agent>();
				this.agent.SetJustHitByAgent(agent);
				this.agent.justHitByAgent2 = agent;
				this.agent.lastHitByAgent = agent;
			}
		}
		this.agent.statusEffects.AddStatusEffect(statusEffectName, showText, agent, this.agent.objectNetID, dontPrevent, specificTime);
	}

	/// <summary>
	/// Adds an effect to a different agent, which the server looks up by agentID. The hitter and
	/// causer recorded on that agent is the agent owning this object, whose client sent the
	/// Command.
	/// </summary>
	[CommandAttribute]
	public void CmdAddStatusEffectNPC(NetworkInstanceId agentID, string statusEffectName, NetworkInstanceId causingAgentID, bool showText, bool dontPrevent, int specificTime)
	{
		Agent component = NetworkServer.FindLocalObject(agentID).GetComponent<Agent>();
		Agent justHitByAgent = this.agent;
		component.SetJustHitByAgent(justHitByAgent);
		component.justHitByAgent2 = justHitByAgent;
		component.lastHitByAgent = justHitByAgent;
		component.statusEffects.AddStatusEffect(statusEffectName, showText, justHitByAgent, this.agent.objectNetID, dontPrevent, specificTime);
	}

	/// <summary>
	/// Client-side replay of an added effect. cameFromClient names the agent on whose machine the
	/// effect was first applied. If that agent is this machine's local player the effect is already
	/// there and is skipped, and the host always skips because the server applied it. Replayed
	/// effects pass false for text and Invalid as the origin.
	/// </summary>
	[ClientRpc]
	public void RpcAddStatusEffect(string statusEffectName, NetworkInstanceId causingAgentID, bool showText, NetworkInstanceId cameFromClient, bool dontPrevent, int specificTime)
	{
		Agent agent = null;
		if (cameFromClient != NetworkInstanceId.Invalid)
		{
			GameObject gameObject = ClientScene.FindLocalObject(cameFromClient);
			if (gameObject != null)
			{
				agent = gameObject.GetComponent<Agent>();
			}
		}
		bool flag = false;
		if (agent != null && agent.localPlayer)
		{
			flag = true;
		}
		// Example: on the client whose local player started the effect, cameFromClient resolves to
		// that player, flag becomes true and nothing runs. On a third client the same id resolves
		// to a non-local agent, flag stays false, and the effect is applied.
		if (!this.gc.serverPlayer && !flag)
		{
			Agent agent2 = null;
			if (causingAgentID != NetworkInstanceId.Invalid)
			{
				GameObject gameObject2 = ClientScene.FindLocalObject(causingAgentID);
				if (gameObject2 != null)
				{
					agent2 = gameObject2.GetComponent<Agent>();
				}
			}
			this.agent.statusEffects.AddStatusEffect(statusEffectName, false, agent2, NetworkInstanceId.Invalid, dontPrevent, specificTime);
		}
	}

	/// <summary>
	/// Uses the same origin filtering as RpcAddStatusEffect, but routes to AddStatusEffectSpecial
	/// with a null second argument and only the resolved causer, and has no duration to forward.
	/// </summary>
	[ClientRpc]
	public void RpcAddStatusEffectSpecial(string statusEffectName, NetworkInstanceId causingAgentID, bool showText, NetworkInstanceId cameFromClient, bool dontPrevent)
	{
		Agent agent = null;
		if (cameFromClient != NetworkInstanceId.Invalid)
		{
			GameObject gameObject = ClientScene.FindLocalObject(cameFromClient);
			if (gameObject != null)
			{
				agent = gameObject.GetComponent<Agent>();
			}
		}
		bool flag = false;
		if (agent != null && agent.localPlayer)
		{
			flag = true;
		}
		if (!this.gc.serverPlayer && !flag)
		{
			Agent agent2 = null;
			if (causingAgentID != NetworkInstanceId.Invalid)
			{
				GameObject gameObject2 = ClientScene.FindLocalObject(causingAgentID);
				if (gameObject2 != null)
				{
					agent2 = gameObject2.GetComponent<Agent>();
				}
			}
			this.agent.statusEffects.AddStatusEffectSpecial(statusEffectName, null, agent2);
		}
	}

	/// <summary>
	/// Nothing is sent outside multiplayer or for dummy agents. A client forwards a removal only
	/// for its own local player and only when cameFromClient is valid. Removals on other agents, or
	/// with an Invalid origin, send nothing from a client. The host broadcasts every removal with
	/// its origin, so the machine that started it can skip the replay.
	/// </summary>
	public void RemoveStatusEffect(string statusEffectName, bool showText, NetworkInstanceId cameFromClient)
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if (this.agent.isDummy)
		{
			return;
		}
		if (!this.gc.serverPlayer && this.agent.isLocalPlayer && cameFromClient != NetworkInstanceId.Invalid)
		{
			this.agent.objectMult.CallCmdRemoveStatusEffect(statusEffectName, showText);
		}
		else if (this.gc.serverPlayer)
		{
			this.agent.objectMult.CallRpcRemoveStatusEffect(statusEffectName, showText, cameFromClient);
		}
	}

	/// <summary>
	/// Server side of a client's removal: the effect is removed on the server copy, with this
	/// agent's net id as the origin.
	/// </summary>
	[CommandAttribute]
	public void CmdRemoveStatusEffect(string statusEffectName, bool showText)
	{
		this.agent.statusEffects.RemoveStatusEffect(statusEffectName, showText, this.agent.objectNetID);
	}

	/// <summary>
	/// Mirrors the add filter: skips on the host and on the machine whose local player is the
	/// origin, and otherwise removes without text and with an Invalid origin.
	/// </summary>
	[ClientRpc]
	public void RpcRemoveStatusEffect(string statusEffectName, bool showText, NetworkInstanceId cameFromClient)
	{
		Agent agent = null;
		if (cameFromClient != NetworkInstanceId.Invalid)
		{
			GameObject gameObject = ClientScene.FindLocalObject(cameFromClient);
			if (gameObject != null)
			{
				agent = gameObject.GetComponent<Agent>();
			}
		}
		bool flag = false;
		if (agent != null && agent.localPlayer)
		{
			flag = true;
		}
		if (!this.gc.serverPlayer && !flag)
		{
			this.agent.statusEffects.RemoveStatusEffect(statusEffectName, false, NetworkInstanceId.Invalid);
		}
	}

	/// <summary>
	/// The host broadcasts directly. A client goes through CmdEnterBox, which only relays the
	/// broadcast.
	/// </summary>
	public void EnterBox()
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if (this.gc.serverPlayer)
		{
			this.CallRpcEnterBox();
		}
		else
		{
			this.CallCmdEnterBox();
		}
	}

	[CommandAttribute]
	public void CmdEnterBox()
	{
		this.CallRpcEnterBox();
	}

	/// <summary>
	/// Unlike most handlers here, this one does not skip the host. Every machine except the one
	/// owning the agent's local player runs EnterBox, so the server's copy of a client's agent is
	/// updated through this RPC.
	/// </summary>
	[ClientRpc]
	public void RpcEnterBox()
	{
		if (!this.agent.localPlayer)
		{
			this.agent.statusEffects.EnterBox();
		}
	}

	/// <summary>
	/// Takes the same route as EnterBox, through CmdExitBox and RpcExitBox.
	/// </summary>
	public void ExitBox()
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if (this.gc.serverPlayer)
		{
			this.CallRpcExitBox();
		}
		else
		{
			this.CallCmdExitBox();
		}
	}

	[CommandAttribute]
	public void CmdExitBox()
	{
		this.CallRpcExitBox();
	}

	/// <summary>
	/// Uses the same host rule as RpcEnterBox, and every receiver passes false to ExitBox.
	/// </summary>
	[ClientRpc]
	public void RpcExitBox()
	{
		if (!this.agent.localPlayer)
		{
			this.agent.statusEffects.ExitBox(false);
		}
	}

	/// <summary>
	/// Only a client's local player sends anything here. The host and non-local agents send nothing
	/// from this method.
	/// </summary>
	public void Teleport(Vector3 pos, bool bringOthers)
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if (!this.gc.serverPlayer && this.agent.localPlayer)
		{
			Debug.Log("CmdTeleport");
			this.CallCmdTeleport(pos, bringOthers);
		}
	}

	/// <summary>
	/// Moves the server's copy of the agent, passing false as the third argument.
	/// </summary>
	[CommandAttribute]
	public void CmdTeleport(Vector3 pos, bool bringOthers)
	{
		Debug.Log("CmdTeleport");
		this.agent.Teleport(pos, bringOthers, false);
	}

	/// <summary>
	/// The host broadcasts. A client sends only for its local player, and CmdTeleportEffects plays
	/// the effects on the server copy without calling the RPC itself.
	/// </summary>
	public void TeleportEffects(Vector3 pos)
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if (this.gc.serverPlayer)
		{
			Debug.Log("RpcTeleportEffects " + pos);
			this.CallRpcTeleportEffects(pos);
		}
		else if (this.agent.localPlayer)
		{
			Debug.Log("CmdTeleportEffects " + pos);
			this.CallCmdTeleportEffects(pos);
		}
	}

	[CommandAttribute]
	public void CmdTeleportEffects(Vector3 pos)
	{
		Debug.Log("CmdTeleportEffects " + pos);
		this.agent.TeleportEffects(pos);
	}

	/// <summary>
	/// Skips the host and the local player, whose machines have already played the effects.
	/// </summary>
	[ClientRpc]
	public void RpcTeleportEffects(Vector3 pos)
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			Debug.Log("RpcTeleportEffects " + pos);
			this.agent.TeleportEffects(pos);
		}
	}

	/// <summary>
	/// Uses the same routing as TeleportEffects, for the effects played on return.
	/// </summary>
	public void TeleportReturnEffects(Vector3 pos)
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if (this.gc.serverPlayer)
		{
			Debug.Log("RpcTeleportReturnEffects " + pos);
			this.CallRpcTeleportReturnEffects(pos);
		}
		else if (this.agent.localPlayer)
		{
			Debug.Log("CmdTeleportReturnEffects " + pos);
			this.CallCmdTeleportReturnEffects(pos);
		}
	}

	[CommandAttribute]
	public void CmdTeleportReturnEffects(Vector3 pos)
	{
		Debug.Log("RpcTeleportReturnEffects " + pos);
		this.agent.TeleportReturnEffects(pos);
	}

	/// <summary>
	/// Same filter as RpcTeleportEffects: the host and the local player's machine skip.
	/// </summary>
	[ClientRpc]
	public void RpcTeleportReturnEffects(Vector3 pos)
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			Debug.Log("RpcTeleportReturnEffects " + pos);
			this.agent.TeleportReturnEffects(pos);
		}
	}

	/// <summary>
	/// gibType selects the gib: 0 is normal, 1 is ice and 2 is ghost. Any other value plays
	/// nothing, but it is still sent.
	/// </summary>
	public void Gib(int gibType)
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if (this.gc.serverPlayer)
		{
			this.CallRpcGib(gibType);
		}
		else
		{
			this.CallCmdGib(gibType);
		}
	}

	/// <summary>
	/// Applies the gib on the server, then broadcasts it. The RPC skips the host and the sender's
	/// local player, so each copy gibs once. Example: with gibType 1, IceGib runs here and then
	/// once on every other client.
	/// </summary>
	[CommandAttribute]
	public void CmdGib(int gibType)
	{
		if (gibType == 0)
		{
			this.agent.statusEffects.NormalGib();
		}
		else if (gibType == 1)
		{
			this.agent.statusEffects.IceGib();
		}
		else if (gibType == 2)
		{
			this.agent.statusEffects.GhostGib();
		}
		this.CallRpcGib(gibType);
	}

	/// <summary>
	/// Uses the same 0, 1 and 2 mapping as CmdGib, on machines that are neither the host nor the
	/// agent's local player.
	/// </summary>
	[ClientRpc]
	public void RpcGib(int gibType)
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			if (gibType == 0)
			{
				this.agent.statusEffects.NormalGib();
			}
			else if (gibType == 1)
			{
				this.agent.statusEffects.IceGib();
			}
			else if (gibType == 2)
			{
				this.agent.statusEffects.GhostGib();
			}
		}
	}

	/// <summary>
	/// The host broadcasts. A client's CmdDisappear makes the server copy vanish and then relays
	/// the RPC.
	/// </summary>
	public void Disappear()
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if (this.gc.serverPlayer)
		{
			this.CallRpcDisappear();
		}
		else
		{
			this.CallCmdDisappear();
		}
	}

	[CommandAttribute]
	public void CmdDisappear()
	{
		this.agent.statusEffects.Disappear();
		this.CallRpcDisappear();
	}

	/// <summary>
	/// Variant that passes true to Disappear and has its own RPC, with the same receiver filter.
	/// </summary>
	[CommandAttribute]
	public void CmdDisappearNoDead()
	{
		this.agent.statusEffects.Disappear(true);
		this.CallRpcDisappearNoDead();
	}

	[ClientRpc]
	public void RpcDisappear()
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.agent.statusEffects.Disappear();
		}
	}

	[ClientRpc]
	public void RpcDisappearNoDead()
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.agent.statusEffects.Disappear(true);
		}
	}

	/// <summary>
	/// Decides who may announce a death. The host announces for any NPC (isPlayer 0) and for its
	/// own player, and a client only for its own player. A host watching a remote client's player
	/// die, or a client watching any other agent die, sends nothing, so each death is announced by
	/// one machine. Example: a client's local player dies, so that client sends CmdSetupDeath and
	/// the server relays RpcSetupDeath.
	/// </summary>
	public void SetupDeath(bool knockedOut, bool arrested, bool resurrect)
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if ((this.gc.serverPlayer && (this.agent.isPlayer == 0 || this.agent.localPlayer)) || (!this.gc.serverPlayer && this.agent.localPlayer))
		{
			// Within the allowed cases, a client's local player must go through the server, while
			// the host broadcasts directly.
			if (!this.gc.serverPlayer && this.agent.localPlayer)
			{
				this.CallCmdSetupDeath(knockedOut, arrested, resurrect);
			}
			else
			{
				this.CallRpcSetupDeath(knockedOut, arrested, resurrect);
			}
		}
	}

	[CommandAttribute]
	public void CmdSetupDeath(bool knockedOut, bool arrested, bool resurrect)
	{
		this.CallRpcSetupDeath(knockedOut, arrested, resurrect);
	}

	/// <summary>
	/// Replays the death on copies that did not run it. It never runs for the local player. On the
	/// host it runs only for player agents, since NPC deaths start on the host. On clients it runs
	/// for every agent. A true killedOnClient skips the body once, and the flag is reset to false
	/// afterwards either way.
	/// </summary>
	[ClientRpc]
	public void RpcSetupDeath(bool knockedOut, bool arrested, bool resurrect)
	{
		if (!this.agent.localPlayer && ((this.gc.serverPlayer && this.agent.isPlayer != 0) || !this.gc.serverPlayer) && !this.agent.killedOnClient)
		{
			// A knockout plays the knock-out sound unless the chloroform sound is still playing.
			// Being arrested suppresses both that sound and the dizzy stars. A full death plays
			// the die sound, plus the player-death sound for player agents.
			if (knockedOut)
			{
				if (!this.gc.audioHandler.soundsPlaying.Contains("ChloroformAgent") && !arrested)
				{
					this.gc.audioHandler.Play(this.agent, "AgentKnockOut");
				}
				if (!arrested)
				{
					this.gc.spawnerMain.SpawnStateIndicator(this.agent, "DizzyStars");
				}
			}
			else
			{
				this.gc.audioHandler.Play(this.agent, "AgentDie");
				if (this.agent.isPlayer != 0)
				{
					this.gc.audioHandler.Play(this.agent, "PlayerDeath");
				}
			}
			if (resurrect)
			{
				this.agent.resurrect = true;
			}
			// Moves the agent's light slightly below it. The revival and ghost paths move it back
			// to (0, 0, 1).
			if (this.agent.lightReal != null)
			{
				this.agent.lightReal.tr.localPosition = new Vector3(0f, -0.2f, 0f);
			}
			// Clears any speech bubble, sets the dead and just-died flags, and starts the two
			// status-effect coroutines tied to the new death.
			this.agent.Say(string.Empty, true);
			this.agent.Networkdead = true;
			this.agent.justDied = true;
			this.agent.justDied2 = true;
			base.StartCoroutine(this.agent.statusEffects.JustDiedChange());
			this.gc.audioHandler.StopSoundsOnDeath(this.agent);
			base.StartCoroutine(this.agent.statusEffects.EndJustHitByAgent());
			// Makes the body inert: bullets pass through, the gun is recentred and hidden, and the
			// throw target, melee hitbox and item collider are switched off. Trip and jump state
			// are cleared and any slaves are freed.
			this.agent.bulletsCanPass = true;
			this.agent.gun.gunContainerTr.transform.Find("GunContainer2").transform.localPosition = Vector3.zero;
			this.agent.gun.HideGun();
			if (this.agent.gun.thrownItemTarget != null)
			{
				this.agent.gun.thrownItemTarget.SetActive(false);
			}
			this.agent.melee.meleeHitbox.SetDisabled();
			this.agent.agentItemColliderTr.gameObject.SetActive(false);
			this.agent.Networktripped = false;
			this.agent.jumped = false;
			this.agent.statusEffects.FreeSlavesOnDeath();
			// Only the host destroys the agent's danger object. Other machines leave it alone
			// here.
			if (this.gc.serverPlayer && this.agent.danger != null)
			{
				this.agent.danger.DestroyLate();
			}
		}
		this.agent.killedOnClient = false;
		// Runs after every death RPC, even when the body above was skipped, and restarts RefreshMe
		// on each active interaction helper of a local player on this machine.
		for (int i = 0; i < this.gc.playerAgentList.Count; i++)
		{
			Agent agent = this.gc.playerAgentList[i];
			if (agent.localPlayer && agent.interactionHelper.isActiveAndEnabled)
			{
				agent.interactionHelper.StartCoroutine(agent.interactionHelper.RefreshMe());
			}
		}
	}

	/// <summary>
	/// Uses the same announcer rule as SetupDeath. A client's own player relays through
	/// CmdRespawnAsGhost.
	/// </summary>
	public void RespawnAsGhost()
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if ((this.gc.serverPlayer && (this.agent.isPlayer == 0 || this.agent.localPlayer)) || (!this.gc.serverPlayer && this.agent.localPlayer))
		{
			if (!this.gc.serverPlayer && this.agent.localPlayer)
			{
				this.CallCmdRespawnAsGhost();
			}
			else
			{
				this.CallRpcRespawnAsGhost();
			}
		}
	}

	/// <summary>
	/// Clears the knockout and sleep flags on the server copy and resets the state indicator, eyes
	/// and whole-body sprites. It sends no RPC from here.
	/// </summary>
	[CommandAttribute]
	public void CmdDieAfterKnockout()
	{
		this.agent.NetworkknockedOut = false;
		this.agent.sleepKnockedOut = false;
		this.gc.spawnerMain.SpawnStateIndicator(this.agent, "NoAnim");
		this.agent.agentHitboxScript.eyesWBGO.SetActive(true);
		this.agent.agentHitboxScript.wholeBodyMode = 0;
		this.agent.agentHitboxScript.SetWBSprites();
	}

	[CommandAttribute]
	public void CmdRespawnAsGhost()
	{
		this.CallRpcRespawnAsGhost();
	}

	/// <summary>
	/// Uses the same receiver filter as RpcResurrect and RpcReturnFromGhost. Turns the dead body
	/// into a ghost: the agent is no longer dead, health is 0, shots and melee pass through, and
	/// hole, burn and water state are cleared. The layer is set to 17, and RpcReturnFromGhost later
	/// sets it to 20. Body colliders, sprite and light come back on, and the fist is equipped.
	/// </summary>
	[ClientRpc]
	public void RpcRespawnAsGhost()
	{
		if (!this.agent.localPlayer && ((this.gc.serverPlayer && this.agent.isPlayer != 0) || !this.gc.serverPlayer))
		{
			this.agent.Networkdead = false;
			this.agent.bodyVanished = false;
			this.agent.bulletsCanPass = true;
			this.agent.meleeCanPass = true;
			this.agent.NetworkknockedOut = false;
			this.agent.gun.enabled = true;
			this.agent.melee.enabled = true;
			this.agent.SetOverHole(false);
			this.agent.NetworkfellInHole = false;
			this.agent.agentHitboxScript.dontHitItems = true;
			this.agent.burnt = false;
			this.agent.ghost = true;
			this.agent.objectSprite.agentColorDirty = true;
			this.agent.health = 0f;
			this.agent.agentHitboxScript.ExitWater();
			if (!this.gc.challenges.Contains("RogueVision") || !this.agent.rogueVisionInvisible)
			{
				this.agent.agentHitboxScript.shadowGO.SetActive(true);
			}
			this.agent.objectSprite.SetRenderer("Off");
			if (this.agent.lightReal != null)
			{
				this.agent.lightReal.tr.localPosition = new Vector3(0f, 0f, 1f);
			}
			this.agent.go.layer = 17;
			this.agent.agentItemColliderTr.gameObject.SetActive(false);
			this.agent.GetComponent<Rigidbody2D>().isKinematic = false;
			this.agent.EnableColliderIfPossible();
			this.agent.spr.GetComponent<BoxCollider2D>().enabled = true;
			this.agent.agentItemColliderTr.GetComponent<BoxCollider2D>().enabled = true;
			this.agent.agentMouseBox.GetComponent<BoxCollider2D>().enabled = true;
			this.agent.Networkdisappeared = false;
			this.agent.agentSprite.gameObject.SetActive(true);
			// Player identifiers are shown only for player agents (isPlayer above 0) that have
			// one.
			if (this.gc.coopMode || this.gc.fourPlayerMode || this.gc.multiplayerMode)
			{
				if (this.agent.isPlayer > 0 && this.agent.playerIdentifier != null)
				{
					this.agent.playerIdentifier.gameObject.SetActive(true);
				}
			}
			this.agent.agentHitboxScript.shadowGO.SetActive(true);
			if (this.agent.lightReal != null)
			{
				this.agent.lightReal.gameObject.SetActive(true);
			}
			this.agent.agentHitboxScript.UpdateAnim();
			this.agent.inventory.equippedWeapon = this.agent.inventory.fist;
		}
	}

	/// <summary>
	/// There are three routes. The host broadcasts, and a client's own player sends its own
	/// Command. For any other agent, a client sends CmdReturnFromGhost2 through its own player's
	/// object and names the target by net id, because UNET accepts Commands only from an object the
	/// client has authority over, such as its player.
	/// </summary>
	public void ReturnFromGhost(int myHealth)
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if (this.gc.serverPlayer)
		{
			this.CallRpcReturnFromGhost(myHealth);
		}
		else if (!this.gc.serverPlayer && this.agent.localPlayer)
		{
			this.CallCmdReturnFromGhost(myHealth);
		}
		else if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.gc.playerAgent.objectMult.CallCmdReturnFromGhost2(this.agent.objectNetID, myHealth);
		}
	}

	[CommandAttribute]
	public void CmdReturnFromGhost(int myHealth)
	{
		this.CallRpcReturnFromGhost(myHealth);
	}

	/// <summary>
	/// Looks the target up on the server and broadcasts from that agent's own object, so the RPC
	/// runs for the right agent. An id with no object is ignored.
	/// </summary>
	[CommandAttribute]
	public void CmdReturnFromGhost2(NetworkInstanceId myAgentID, int myHealth)
	{
		GameObject gameObject = NetworkServer.FindLocalObject(myAgentID);
		Agent agent = null;
		if (gameObject != null)
		{
			agent = gameObject.GetComponent<Agent>();
			agent.objectMult.CallRpcReturnFromGhost(myHealth);
		}
	}

	/// <summary>
	/// Has two parts. Remote copies, filtered as in RpcResurrect, become solid and visible on layer
	/// 20 and play the revive sound, and only the host respawns the danger object. Separately, the
	/// machine whose local player this agent is runs the full ReturnFromGhost with myHealth, and
	/// this includes the host's own player.
	/// </summary>
	[ClientRpc]
	public void RpcReturnFromGhost(int myHealth)
	{
		if (!this.agent.localPlayer && ((this.gc.serverPlayer && this.agent.isPlayer != 0) || !this.gc.serverPlayer))
		{
			this.agent.bulletsCanPass = false;
			this.agent.meleeCanPass = false;
			this.agent.ghost = false;
			this.agent.objectSprite.agentColorDirty = true;
			this.gc.audioHandler.Play(this.agent, "AgentRevive");
			this.agent.objectSprite.SetRenderer("Off");
			this.agent.go.layer = 20;
			this.agent.agentItemColliderTr.gameObject.SetActive(true);
			if (this.gc.serverPlayer && this.agent.hasDangerMajorMinor)
			{
				this.gc.spawnerMain.SpawnDanger(this.agent, "MajorMinor", "Huge");
			}
		}
		if (this.agent.localPlayer)
		{
			this.agent.statusEffects.ReturnFromGhost(myHealth);
		}
	}

	/// <summary>
	/// Uses the same announcer rule as SetupDeath. Health is sent as an int, which drops the
	/// fraction, so 12.7 becomes 12. This wrapper always sends false for the knocked-out flag.
	/// </summary>
	public void Resurrect()
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if ((this.gc.serverPlayer && (this.agent.isPlayer == 0 || this.agent.localPlayer)) || (!this.gc.serverPlayer && this.agent.localPlayer))
		{
			if (!this.gc.serverPlayer && this.agent.localPlayer)
			{
				this.CallCmdResurrect(false, (int)this.agent.health);
			}
			else
			{
				this.CallRpcResurrect(false, (int)this.agent.health);
			}
		}
	}

	/// <summary>
	/// Names the revived agent by net id, so this object carries the message for myAgent. The host
	/// broadcasts, and any client sends the Command.
	/// </summary>
	public void ResurrectFromKnockout(Agent myAgent)
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if (this.gc.serverPlayer)
		{
			this.CallRpcResurrectFromKnockout(myAgent.objectNetID);
		}
		else if (!this.gc.serverPlayer)
		{
			Debug.Log("CmdResurrectFromKnockout");
			this.CallCmdResurrectFromKnockout(myAgent.objectNetID);
		}
	}

	/// <summary>
	/// Runs Resurrect(true) on the server's copy of the named agent. An unknown id does nothing.
	/// </summary>
	[CommandAttribute]
	public void CmdResurrectFromKnockout(NetworkInstanceId myAgentID)
	{
		GameObject gameObject = NetworkServer.FindLocalObject(myAgentID);
		if (gameObject != null)
		{
			Agent agent = gameObject.GetComponent<Agent>();
			Debug.Log("CmdResurrectFromKnockout " + agent);
			agent.statusEffects.Resurrect(true);
		}
	}

	/// <summary>
	/// Only a non-host client whose local player is the named agent runs Resurrect(true). Other
	/// clients and the host ignore the message.
	/// </summary>
	[ClientRpc]
	public void RpcResurrectFromKnockout(NetworkInstanceId myAgentID)
	{
		GameObject gameObject = ClientScene.FindLocalObject(myAgentID);
		if (gameObject != null)
		{
			Agent component = gameObject.GetComponent<Agent>();
			if (!this.gc.serverPlayer && component.localPlayer)
			{
				component.statusEffects.Resurrect(true);
				Debug.Log("RpcResurrectFromKnockout - " + component);
			}
		}
	}

	/// <summary>
	/// Relays a client's resurrection to every machine without changing server state itself.
	/// </summary>
	[CommandAttribute]
	public void CmdResurrect(bool wasKnockedOut, int agentHealth)
	{
		this.CallRpcResurrect(wasKnockedOut, agentHealth);
	}

	/// <summary>
	/// Rebuilds a living agent on every copy except the local player, and on the host only for
	/// player agents. It clears death, timers and pass-through flags, registers the agent for fixed
	/// updates, and restores colliders, sprite, shadow and light. The hit tracker is reset to the
	/// game's dummy agent.
	/// </summary>
	[ClientRpc]
	public void RpcResurrect(bool wasKnockedOut, int agentHealth)
	{
		if (!this.agent.localPlayer && ((this.gc.serverPlayer && this.agent.isPlayer != 0) || !this.gc.serverPlayer))
		{
			this.agent.Networkdead = false;
			this.agent.bodyVanished = false;
			this.agent.resurrect = false;
			this.agent.knockedOutTime = 0f;
			this.agent.deadTime = 0f;
			this.agent.gun.enabled = true;
			this.agent.melee.enabled = true;
			this.agent.bulletsCanPass = false;
			this.agent.meleeCanPass = false;
			// The Contains check keeps the agent from being added a second time while it is still
			// listed.
			if (!this.gc.agentFixedUpdateList.Contains(this.agent))
			{
				this.gc.agentFixedUpdateList.Add(this.agent);
			}
			// An agent revived after falling into a hole leaves the hole state, plays the Dead
			// whole-body animation and has its whole-body container scale reset to one.
			if (this.agent.fellInHole)
			{
				this.agent.SetOverHole(false);
				this.agent.NetworkfellInHole = false;
				this.agent.agentHitboxScript.PlayWholeBodyAnim("Dead");
				this.agent.wholeBody.transform.Find("WholeBodyContainer").transform.localScale = Vector3.one;
			}
			// Zombified agents get the zombie revive sound and a colour refresh instead of the
			// normal revive sound.
			if (this.agent.zombified)
			{
				this.gc.audioHandler.Play(this.agent, "AgentReviveZombie");
				this.agent.objectSprite.agentColorDirty = true;
			}
			else
			{
				this.gc.audioHandler.Play(this.agent, "AgentRevive");
			}
			this.agent.objectSprite.SetRenderer("Off");
			this.agent.pathfindingAI.DoMustChangeDirection();
			this.gc.spawnerMain.SpawnStateIndicator(this.agent, "NoAnim");
			if (this.agent.lightReal != null)
			{
				this.agent.lightReal.tr.localPosition = new Vector3(0f, 0f, 1f);
			}
			// Only the host respawns the danger object.
			if (this.gc.serverPlayer && this.agent.hasDangerMajorMinor)
			{
				this.gc.spawnerMain.SpawnDanger(this.agent, "MajorMinor", "Huge");
			}
			this.agent.EnableColliderIfPossible();
			this.agent.spr.GetComponent<BoxCollider2D>().enabled = true;
			this.agent.agentItemColliderTr.GetComponent<BoxCollider2D>().enabled = true;
			this.agent.agentMouseBox.GetComponent<BoxCollider2D>().enabled = true;
			this.agent.Networkdisappeared = false;
			this.agent.agentSprite.gameObject.SetActive(true);
			this.agent.agentHitboxScript.shadowGO.SetActive(true);
			if (this.agent.lightReal != null)
			{
				this.agent.lightReal.gameObject.SetActive(true);
			}
			this.agent.SetJustHitByAgent(this.gc.dummyAgent);
			// If a Sleep indicator is still showing at this point, it is replaced with NoAnim.
			if (this.agent.stateIndicator != null && this.agent.stateIndicator.curAnim == "Sleep")
			{
				this.gc.spawnerMain.SpawnStateIndicator(this.agent, "NoAnim");
			}
			this.agent.NetworkknockedOut = false;
			// Marks walls dirty and refreshes local players' interaction helpers, as after a
			// death.
			this.gc.tileInfo.DirtyWalls();
			for (int i = 0; i < this.gc.playerAgentList.Count; i++)
			{
				Agent agent = this.gc.playerAgentList[i];
				if (agent.localPlayer && agent.interactionHelper.isActiveAndEnabled)
				{
					agent.interactionHelper.StartCoroutine(agent.interactionHelper.RefreshMe());
				}
			}
		}
	}

	/// <summary>
	/// The host broadcasts. A client sends CmdFellInHole, which only fades the agent's
	/// flamethrower, ghost gibber, leaf blower and fire extinguisher sounds on the server and sends
	/// no RPC.
	/// </summary>
	public void FellInHole()
	{
		if (!this.gc.multiplayerMode)
		{
			return;
		}
		if (this.gc.serverPlayer)
		{
			this.CallRpcFellInHole();
		}
		else
		{
			this.CallCmdFellInHole();
		}
	}

	[CommandAttribute]
	public void CmdFellInHole()
	{
		this.gc.audioHandler.Fade(this.agent, "FlamethrowerFire");
		this.gc.audioHandler.Fade(this.agent, "FlamethrowerLoop");
		this.gc.audioHandler.Fade(this.agent, "GhostGibberFire");
		this.gc.audioHandler.Fade(this.agent, "GhostGibberLoop");
		this.gc.audioHandler.Fade(this.agent, "LeafBlowerFire");
		this.gc.audioHandler.Fade(this.agent, "LeafBlowerLoop");
		this.gc.audioHandler.Fade(this.agent, "FireExtinguisherFire");
		this.gc.audioHandler.Fade(this.agent, "FireExtinguisherLoop");
	}

	/// <summary>
	/// Clients other than the host fade the same eight sounds and hide the agent's shadow and
	/// light. This RPC does nothing on the host.
	/// </summary>
	[ClientRpc]
	public void RpcFellInHole()
	{
		if (!this.gc.serverPlayer)
		{
			this.gc.audioHandler.Fade(this.agent, "FlamethrowerFire");
			this.gc.audioHandler.Fade(this.agent, "FlamethrowerLoop");
			this.gc.audioHandler.Fade(this.agent, "GhostGibberFire");
			this.gc.audioHandler.Fade(this.agent, "GhostGibberLoop");
			this.gc.audioHandler.Fade(this.agent, "LeafBlowerFire");
			this.gc.audioHandler.Fade(this.agent, "LeafBlowerLoop");
			this.gc.audioHandler.Fade(this.agent, "FireExtinguisherFire");
			this.gc.audioHandler.Fade(this.agent, "FireExtinguisherLoop");
			this.agent.agentHitboxScript.shadowGO.SetActive(false);
			if (this.agent.lightReal != null)
			{
				this.agent.lightReal.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Answers one client's request for the chunk list recorded before level load. Each int is
	/// narrowed to short, so a value above 32767 wraps: 40000 becomes -25536. The reply goes only
	/// to the requesting connection through a TargetRpc.
	/// </summary>
	[CommandAttribute]
	public void CmdRetrieveUsedChunks()
	{
		Debug.Log("CmdRetrieveUsedChunks: " + this.agent + " - " + this.agent.playerUniqueID);
		short[] array = new short[this.gc.loadLevel.usedChunksBeforeLevelLoad.Count];
		for (int i = 0; i < this.gc.loadLevel.usedChunksBeforeLevelLoad.Count; i++)
		{
			array[i] = (short)this.gc.loadLevel.usedChunksBeforeLevelLoad[i];
		}
		this.CallTargetRetrieveUsedChunks(base.connectionToClient, array);
	}

	/// <summary>
	/// The host keeps its own list and returns. A client replaces its session's used chunks with
	/// the received values, widened back to int, and starts loadStuff2 only after the list is full.
	/// </summary>
	[TargetRpc]
	public void TargetRetrieveUsedChunks(NetworkConnection targetConnection, short[] usedChunksArray)
	{
		Debug.Log("TargetRetrieveUsedChunks - " + usedChunksArray.Length);
		if (this.gc.serverPlayer)
		{
			return;
		}
		this.gc.sessionData.usedChunks.Clear();
		for (int i = 0; i < usedChunksArray.Length; i++)
		{
			this.gc.sessionData.usedChunks.Add((int)usedChunksArray[i]);
		}
		this.gc.loadLevel.StartCoroutine(this.gc.loadLevel.loadStuff2());
	}

	/// <summary>
	/// Checks once per frame until gotGameState and readyForSetupMore2 are both true, in either
	/// order, then calls SetupMore2 once.
	/// </summary>
	private IEnumerator WaitToSetupMore2()
	{
		while (!this.gotGameState || !this.gc.loadLevel.readyForSetupMore2)
		{
			yield return null;
		}
		this.gc.loadLevel.SetupMore2();
		yield break;
	}

	/// <summary>
	/// Collects wall removals into one batch. The first call sets destroyingWallsEndOfFrame and
	/// starts DestroyWallsEndOfFrame, so later calls only append until the flag is cleared. The two
	/// position lists grow together, so index i of one matches index i of the other. burntDown is a
	/// single flag and holds whatever the latest call passed.
	/// </summary>
	public void DestroyWall(Vector2 wallPos, Vector3 objectPos, bool burntDown)
	{
		if (!this.destroyingWallsEndOfFrame)
		{
			this.destroyingWallsEndOfFrame = true;
			base.StartCoroutine(this.DestroyWallsEndOfFrame());
		}
		this.destroyingWallsPos.Add(wallPos);
		this.destroyingWallsObjectPos.Add(objectPos);
		this.destroyingWallsBurntDown = burntDown;
	}

	/// <summary>
	/// Identifiers written at the head of each RPC or Command message to select its handler. A
	/// sender's value must match the one its receiver dispatches on.
	/// </summary>
	private static int kTargetRpcTargetRetrieveUsedChunks;
	private static int kRpcRpcTeleportReturnEffects;
	private static int kRpcRpcTeleportEffects;
	private static int kRpcRpcSetupDeath;
	private static int kRpcRpcReturnFromGhost;
	private static int kRpcRpcResurrectFromKnockout;
	private static int kRpcRpcResurrect;
	private static int kRpcRpcRespawnAsGhost;
	private static int kRpcRpcRemoveStatusEffect;
	private static int kRpcRpcGib;
	private static int kRpcRpcFellInHole;
	private static int kRpcRpcExitBox;
	private static int kRpcRpcEnterBox;
	private static int kRpcRpcDisappearNoDead;
	private static int kRpcRpcDisappear;
	private static int kRpcRpcAddStatusEffectSpecial;
	private static int kRpcRpcAddStatusEffect;
	private static int kCmdCmdTeleportReturnEffects;
	private static int kCmdCmdTeleportEffects;
	private static int kCmdCmdTeleport;
	private static int kCmdCmdSetupDeath;
	private static int kCmdCmdReturnFromGhost2;
	private static int kCmdCmdReturnFromGhost;
	private static int kCmdCmdRetrieveUsedChunks;
	private static int kCmdCmdResurrectFromKnockout;
	private static int kCmdCmdResurrect;
	private static int kCmdCmdRespawnAsGhost;
	private static int kCmdCmdRemoveStatusEffect;
	private static int kCmdCmdGib;
	private static int kCmdCmdFellInHole;
	private static int kCmdCmdExitBox;
	private static int kCmdCmdEnterBox;
	private static int kCmdCmdDisappearNoDead;
	private static int kCmdCmdDisappear;
	private static int kCmdCmdDieAfterKnockout;
	private static int kCmdCmdAddStatusEffectNPC;
	private static int kCmdCmdAddStatusEffect;

	/// <summary>
	/// Host-only sender: without an active server it logs an error and sends nothing. The message
	/// holds two header shorts, the RPC identifier as a packed uint, this object's netId, and then
	/// the arguments in parameter order, and it goes out on channel 0. specificTime travels as a
	/// packed uint, so -1 becomes 4294967295 and is cast back to -1 on receipt.
	/// </summary>
	public void CallRpcAddStatusEffect(string statusEffectName, NetworkInstanceId causingAgentID, bool showText, NetworkInstanceId cameFromClient, bool dontPrevent, int specificTime)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcAddStatusEffect called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcAddStatusEffect);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(statusEffectName);
		networkWriter.Write(causingAgentID);
		networkWriter.Write(showText);
		networkWriter.Write(cameFromClient);
		networkWriter.Write(dontPrevent);
		networkWriter.WritePackedUInt32((uint)specificTime);
		SendRPCInternal(networkWriter, 0, "RpcAddStatusEffect");
	}

	/// <summary>
	/// Receiver: it refuses to run without an active client, then reads the arguments in exactly
	/// the order the sender wrote them. Changing the order or type on one side alone misreads every
	/// later field.
	/// </summary>
	protected static void InvokeRpcRpcAddStatusEffect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAddStatusEffect called on server.");
			return;
		}
		((ObjectMult)obj).RpcAddStatusEffect(reader.ReadString(), reader.ReadNetworkId(), reader.ReadBoolean(), reader.ReadNetworkId(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// Same layout as CallRpcAddStatusEffect, without specificTime.
	/// </summary>
	public void CallRpcAddStatusEffectSpecial(string statusEffectName, NetworkInstanceId causingAgentID, bool showText, NetworkInstanceId cameFromClient, bool dontPrevent)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcAddStatusEffectSpecial called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcAddStatusEffectSpecial);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(statusEffectName);
		networkWriter.Write(causingAgentID);
		networkWriter.Write(showText);
		networkWriter.Write(cameFromClient);
		networkWriter.Write(dontPrevent);
		SendRPCInternal(networkWriter, 0, "RpcAddStatusEffectSpecial");
	}

	/// <summary>
	/// Reads string, id, bool, id and bool, matching the writer above.
	/// </summary>
	protected static void InvokeRpcRpcAddStatusEffectSpecial(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAddStatusEffectSpecial called on server.");
			return;
		}
		((ObjectMult)obj).RpcAddStatusEffectSpecial(reader.ReadString(), reader.ReadNetworkId(), reader.ReadBoolean(), reader.ReadNetworkId(), reader.ReadBoolean());
	}

	/// <summary>
	/// Carries only the header, identifier and netId, since the receiver takes no arguments.
	/// </summary>
	public void CallRpcDisappear()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcDisappear called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcDisappear);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcDisappear");
	}

	/// <summary>
	/// Forwards straight to RpcDisappear, whose own filter decides whether anything happens.
	/// </summary>
	protected static void InvokeRpcRpcDisappear(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcDisappear called on server.");
			return;
		}
		((ObjectMult)obj).RpcDisappear();
	}

	/// <summary>
	/// Header, identifier and netId only, like CallRpcDisappear.
	/// </summary>
	public void CallRpcDisappearNoDead()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcDisappearNoDead called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcDisappearNoDead);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcDisappearNoDead");
	}

	protected static void InvokeRpcRpcDisappearNoDead(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcDisappearNoDead called on server.");
			return;
		}
		((ObjectMult)obj).RpcDisappearNoDead();
	}

	/// <summary>
	/// No arguments. Every client, including the host, receives it, and RpcEnterBox filters.
	/// </summary>
	public void CallRpcEnterBox()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcEnterBox called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcEnterBox);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcEnterBox");
	}

	protected static void InvokeRpcRpcEnterBox(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcEnterBox called on server.");
			return;
		}
		((ObjectMult)obj).RpcEnterBox();
	}

	/// <summary>
	/// No arguments, as in CallRpcEnterBox.
	/// </summary>
	public void CallRpcExitBox()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcExitBox called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcExitBox);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcExitBox");
	}

	protected static void InvokeRpcRpcExitBox(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcExitBox called on server.");
			return;
		}
		((ObjectMult)obj).RpcExitBox();
	}

	/// <summary>
	/// No arguments. The sounds to fade are fixed in RpcFellInHole.
	/// </summary>
	public void CallRpcFellInHole()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcFellInHole called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcFellInHole);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcFellInHole");
	}

	protected static void InvokeRpcRpcFellInHole(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcFellInHole called on server.");
			return;
		}
		((ObjectMult)obj).RpcFellInHole();
	}

	/// <summary>
	/// gibType goes out as a packed uint, so 0, 1 and 2 each take a single byte.
	/// </summary>
	public void CallRpcGib(int gibType)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcGib called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcGib);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)gibType);
		SendRPCInternal(networkWriter, 0, "RpcGib");
	}

	/// <summary>
	/// Casts the packed value back to int before dispatching on it.
	/// </summary>
	protected static void InvokeRpcRpcGib(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcGib called on server.");
			return;
		}
		((ObjectMult)obj).RpcGib((int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// Writes the effect name, the text flag and the origin id in that order, so the origin travels
	/// to clients for their skip check.
	/// </summary>
	public void CallRpcRemoveStatusEffect(string statusEffectName, bool showText, NetworkInstanceId cameFromClient)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcRemoveStatusEffect called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcRemoveStatusEffect);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(statusEffectName);
		networkWriter.Write(showText);
		networkWriter.Write(cameFromClient);
		SendRPCInternal(networkWriter, 0, "RpcRemoveStatusEffect");
	}

	/// <summary>
	/// Reads string, bool and id, in the order CallRpcRemoveStatusEffect wrote them.
	/// </summary>
	protected static void InvokeRpcRpcRemoveStatusEffect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcRemoveStatusEffect called on server.");
			return;
		}
		((ObjectMult)obj).RpcRemoveStatusEffect(reader.ReadString(), reader.ReadBoolean(), reader.ReadNetworkId());
	}

	/// <summary>
	/// No arguments. The ghost state is rebuilt entirely from the receiver's own data.
	/// </summary>
	public void CallRpcRespawnAsGhost()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcRespawnAsGhost called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcRespawnAsGhost);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcRespawnAsGhost");
	}

	protected static void InvokeRpcRpcRespawnAsGhost(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcRespawnAsGhost called on server.");
			return;
		}
		((ObjectMult)obj).RpcRespawnAsGhost();
	}

	/// <summary>
	/// Health is written as a packed uint after the knocked-out flag. A negative value such as -3
	/// survives the uint cast and is restored by the int cast on receipt.
	/// </summary>
	public void CallRpcResurrect(bool wasKnockedOut, int agentHealth)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcResurrect called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcResurrect);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(wasKnockedOut);
		networkWriter.WritePackedUInt32((uint)agentHealth);
		SendRPCInternal(networkWriter, 0, "RpcResurrect");
	}

	protected static void InvokeRpcRpcResurrect(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcResurrect called on server.");
			return;
		}
		((ObjectMult)obj).RpcResurrect(reader.ReadBoolean(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// The id written here is the revived agent, which can differ from the netId in the header that
	/// names the carrying object.
	/// </summary>
	public void CallRpcResurrectFromKnockout(NetworkInstanceId myAgentID)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcResurrectFromKnockout called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcResurrectFromKnockout);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(myAgentID);
		SendRPCInternal(networkWriter, 0, "RpcResurrectFromKnockout");
	}

	protected static void InvokeRpcRpcResurrectFromKnockout(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcResurrectFromKnockout called on server.");
			return;
		}
		((ObjectMult)obj).RpcResurrectFromKnockout(reader.ReadNetworkId());
	}

	/// <summary>
	/// myHealth travels as a packed uint and is cast back to int by the receiver.
	/// </summary>
	public void CallRpcReturnFromGhost(int myHealth)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcReturnFromGhost called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcReturnFromGhost);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)myHealth);
		SendRPCInternal(networkWriter, 0, "RpcReturnFromGhost");
	}

	protected static void InvokeRpcRpcReturnFromGhost(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcReturnFromGhost called on server.");
			return;
		}
		((ObjectMult)obj).RpcReturnFromGhost((int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// Writes the three flags in the order knockedOut, arrested, resurrect, and the reader must
	/// keep that order.
	/// </summary>
	public void CallRpcSetupDeath(bool knockedOut, bool arrested, bool resurrect)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetupDeath called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetupDeath);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(knockedOut);
		networkWriter.Write(arrested);
		networkWriter.Write(resurrect);
		SendRPCInternal(networkWriter, 0, "RpcSetupDeath");
	}

	protected static void InvokeRpcRpcSetupDeath(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSetupDeath called on server.");
			return;
		}
		((ObjectMult)obj).RpcSetupDeath(reader.ReadBoolean(), reader.ReadBoolean(), reader.ReadBoolean());
	}

	/// <summary>
	/// pos is written as a full Vector3 after the netId.
	/// </summary>
	public void CallRpcTeleportEffects(Vector3 pos)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcTeleportEffects called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcTeleportEffects);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(pos);
		SendRPCInternal(networkWriter, 0, "RpcTeleportEffects");
	}

	protected static void InvokeRpcRpcTeleportEffects(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcTeleportEffects called on server.");
			return;
		}
		((ObjectMult)obj).RpcTeleportEffects(reader.ReadVector3());
	}

	/// <summary>
	/// Same layout as CallRpcTeleportEffects, for the return effects.
	/// </summary>
	public void CallRpcTeleportReturnEffects(Vector3 pos)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcTeleportReturnEffects called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcTeleportReturnEffects);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(pos);
		SendRPCInternal(networkWriter, 0, "RpcTeleportReturnEffects");
	}

	protected static void InvokeRpcRpcTeleportReturnEffects(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcTeleportReturnEffects called on server.");
			return;
		}
		((ObjectMult)obj).RpcTeleportReturnEffects(reader.ReadVector3());
	}
}
