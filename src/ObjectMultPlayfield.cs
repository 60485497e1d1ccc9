/*
 * Keeps playfield objects (agents and items) consistent between the host and remote clients.
 * Several actions are routed two ways: when the host starts one it sends a client RPC directly,
 * while a client sends a command that the server runs. Every RPC receiver here skips the host, and
 * several also skip the client whose own local player is involved. Position smoothing is state
 * shared between coroutines and UpdateObjectMultPlayfield: TempDisableNetworkTransform turns off
 * transform sync and arms a timer, UpdateObjectMultPlayfield counts it down and starts
 * StartLerpingPosition, and that coroutine's lerpingA and lerpingB weights blend the position
 * toward the synced multPos until it re-enables sync; GiveClientControl drives the same weights on
 * the host. Each Call method writes its arguments in the order the matching Invoke handler reads
 * them, the static constructor binds handlers to message ids, and questNum is the only sync var.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The channel here matches GetNetworkChannel returning 4; only questNum is replicated as a sync
/// var, and everything else travels as commands and RPCs keyed by the static ids below.
/// </summary>
[NetworkSettings (channel = 4, sendInterval = 0.1f)]
public class ObjectMultPlayfield : NetworkBehaviour {
	private GameController gc;
	private PlayfieldObject playfieldObject;
	private ObjectReal objectReal;
	private Agent agent;
	private ObjectMult objectMult;
	private ObjectMultObject objectMultObject;
	private ObjectMultItem objectMultItem;
	private ObjectMultExtra objectMultExtra;
	private ObjectMultUnreliable objectMultUnreliable;
	private Item item;
	/// <summary>
	/// Replicated through OnSerialize and OnDeserialize; on the server, assign it through
	/// NetworkquestNum so dirty bit 1 is set, since a direct write to this field is not marked for
	/// sending. The value -1 travels as a packed unsigned value and casts back to -1 on read.
	/// </summary>
	[SyncVar]
	public int questNum = -1;
	/// <summary>
	/// Chooses which transform sync component gets toggled; Awake sets this true and the Mod flag
	/// false, and every toggle checks this flag first, so the Mod component is only touched while
	/// this one is false.
	/// </summary>
	public bool usingNetworkTransform;
	public bool usingNetworkTransformMod;
	/// <summary>
	/// Seconds left before a knocked-back object starts blending back to its synced position;
	/// UpdateObjectMultPlayfield subtracts Time.deltaTime and starts StartLerpingPosition(false) on
	/// the frame it reaches zero or below.
	/// </summary>
	public float justGotKnockedBackTimer;
	/// <summary>
	/// While true on a client, UpdateObjectMultPlayfield pulls the position toward the synced
	/// multPos on each call instead of letting transform sync move it.
	/// </summary>
	public bool lerpingPosition;
	/// <summary>
	/// Blend weights: lerpingA counts down from 10 while lerpingB counts up from 0 in step, so
	/// their sum stays 10 and the weighted average divides by 10. With A=7 and B=3 the target is
	/// 70% current position and 30% multPos.
	/// </summary>
	private int lerpingA;
	private int lerpingB;
	/// <summary>
	/// Ids of lerp runs asked to stop; the matching StartLerpingPosition run removes its id when it
	/// sees it and exits without finishing.
	/// </summary>
	private List <int> stoppingLerp = new List<int>();
	/// <summary>
	/// Random id (0 to 9999) of the last run started by StartLerpingPosition or GiveClientControl;
	/// both stop methods queue this id, so a stop request always targets the newest run of either
	/// kind.
	/// </summary>
	private int currentLerp;
	/// <summary>
	/// On the host, set by GiveClientControl; it blocks the host from writing this agent's multPos
	/// and instead makes UpdateObjectMultPlayfield blend the agent toward multPos.
	/// StopGiveClientControl clears it at once.
	/// </summary>
	public bool clientHasControl;
	/// <summary>
	/// Stop requests for GiveClientControl runs, kept apart from stoppingLerp so stopping one kind
	/// of run leaves the other list alone.
	/// </summary>
	private List <int> stoppingGiveClientControl = new List<int>();
	/// <summary>
	/// Message ids for each command and RPC, set once in the static constructor; Call methods write
	/// them into outgoing messages and the receiving side finds the registered Invoke handler by
	/// the same id.
	/// </summary>
	private static int kRpcRpcDestroy;
	private static int kRpcRpcDestroyAtPosition;
	private static int kCmdCmdDestroyKeyItem;
	private static int kRpcRpcDestroyKeyItem;
	private static int kCmdCmdDestroySlaveHelmetRemote;
	private static int kRpcRpcDestroySlaveHelmetRemote;
	private static int kCmdCmdPlayAudioPlayer;
	private static int kRpcRpcPlayAudioPlayer;
	private static int kRpcRpcPlayAudioObject;
	private static int kCmdCmdStopAudio;
	private static int kRpcRpcStopAudio;
	private static int kCmdCmdFadeAudio;
	private static int kRpcRpcFadeAudio;
	private static int kCmdCmdSpawnParticleEffect;
	private static int kRpcRpcSpawnParticleEffect;
	private static int kRpcRpcSpawnStateIndicator;
	private static int kRpcRpcStateIndicatorOff;
	private static int kCmdCmdSpawnStatusText;
	private static int kRpcRpcSpawnStatusText;
	private static int kCmdCmdSetMultPos;
	private static int kCmdCmdStopCombat;

	/// <summary>
	/// Caches sibling components of this GameObject; which ones exist depends on the object, so
	/// agent, item and objectReal are null-checked before use in several methods. Awake runs before
	/// any coroutine or update here reads these fields.
	/// </summary>
	void Awake () {
		gc = GameController.gameController;
		playfieldObject = GetComponent <PlayfieldObject> ();
		objectReal = GetComponent <ObjectReal> ();
		agent = GetComponent <Agent> ();
		item = GetComponent <Item> ();
		objectMult = GetComponent <ObjectMult> ();
		objectMultObject = GetComponent <ObjectMultObject> ();
		objectMultItem = GetComponent <ObjectMultItem> ();
		objectMultExtra = GetComponent <ObjectMultExtra> ();
		objectMultUnreliable = GetComponent <ObjectMultUnreliable> ();
		usingNetworkTransform = true;
		usingNetworkTransformMod = false;
	}

	void Start () {

	}

	/// <summary>
	/// Client-side reaction to a knockback on myObject: only a non-host client in multiplayer acts,
	/// and only while this component's own agent is not in a client battle. It turns off myObject's
	/// transform sync so incoming updates stop moving it, sets its timer, and cancels any lerp it
	/// had running; UpdateObjectMultPlayfield on myObject restarts blending when that timer runs
	/// out.
	/// </summary>
	public void TempDisableNetworkTransform (PlayfieldObject myObject) {
		if (gc.multiplayerMode && !gc.serverPlayer && !agent.combat.clientBattle) {
			float myTime = 0.3f;
			if (myObject.playfieldObjectType == "Agent") {
				Agent newAgent = (Agent) myObject;
				if (newAgent.dead) {
					myTime = 0.3f;
				}
			} else if (myObject.playfieldObjectType == "Item") {
				myTime = 0.3f;
			}
			// Adds clientPing/800 to the 0.3 s base: a clientPing of 160 gives 0.3 + 0.2 = 0.5 s
			// before blending begins.
			myTime += gc.playerAgent.clientPing / 800f;
			myObject.objectMultPlayfield.justGotKnockedBackTimer = myTime;
			// The flags read here are this component's, while the component being disabled belongs
			// to myObject.
			if (usingNetworkTransform) {
				myObject.GetComponent <NetworkTransform> ().enabled = false;
			} else if (usingNetworkTransformMod) {
				myObject.GetComponent <NetworkTransformMod> ().enabled = false;
			}
			// Queues a stop for myObject's current run and clears its flag at once, so its next
			// update stops blending even before the coroutine resumes. The early-stop path does
			// not re-enable transform sync, so it stays off until a new run finishes.
			myObject.objectMultPlayfield.StopLerpingPosition ();
			myObject.objectMultPlayfield.lerpingPosition = false;
		}
	}
		/// <summary>
		/// Waits 0.3 s, then steps myObject's weights ten times with a 0.1 s wait after each, about
		/// 1.3 s in all, before turning transform sync back on. It has no stop id, so
		/// StopLerpingPosition cannot cancel it.
		/// </summary>
		private IEnumerator TempDisableNetworkTransform2 (PlayfieldObject myObject) {
			yield return new WaitForSeconds (0.3f);
			myObject.objectMultPlayfield.lerpingPosition = true;
			myObject.objectMultPlayfield.lerpingA = 10;
			myObject.objectMultPlayfield.lerpingB = 0;
			do {
				myObject.objectMultPlayfield.lerpingA--;
				myObject.objectMultPlayfield.lerpingB++;
				yield return new WaitForSeconds (0.1f);
			} while (myObject.objectMultPlayfield.lerpingA > 0);
			myObject.objectMultPlayfield.lerpingPosition = false;
			if (usingNetworkTransform) {
				myObject.GetComponent <NetworkTransform> ().enabled = true;
			} else if (usingNetworkTransformMod) {
				myObject.GetComponent <NetworkTransformMod> ().enabled = true;
			}
		}

	/// <summary>
	/// Takes effect only when the running coroutine next resumes and checks stoppingLerp, so one
	/// more blending interval can pass first.
	/// </summary>
	public void StopLerpingPosition () {
		stoppingLerp.Add (currentLerp);
	}

	/// <summary>
	/// Steps the blend weights ten times, waiting only while lerpingA is still above zero, so there
	/// are nine waits: 0.9 s normally, 0.18 s with shortTime. Must be run with StartCoroutine. On a
	/// natural finish it clears lerpingPosition and re-enables transform sync unless this agent is
	/// in a client battle; when stopped early it only removes its own id and leaves the flags and
	/// the transform as the caller set them.
	/// </summary>
	public IEnumerator StartLerpingPosition (bool shortTime) {
		lerpingPosition = true;
		lerpingA = 10;
		lerpingB = 0;
		// A fresh id per run lets StopLerpingPosition target just this run; once a newer run
		// overwrites currentLerp, this one can no longer be stopped that way.
		int myLerp = UnityEngine.Random.Range (0, 10000);
		currentLerp = myLerp;
		bool stopEarly = false;
		float myTime = 0.1f;
		if (shortTime) {
			myTime = 0.02f;
		}
		do {
			if (!stoppingLerp.Contains (myLerp)) {
				lerpingA--;
				lerpingB++;
				// No wait after the last step, so the end-of-run work happens in the same frame
				// that lerpingA reaches 0.
				if (lerpingA > 0) {
					float extraTime = 0;
					yield return new WaitForSeconds (myTime + extraTime);
				}
			} else {
				stopEarly = true;
				stoppingLerp.Remove (myLerp);
			}
		} while (lerpingA > 0 && !stopEarly);
		if (!stopEarly) {
			lerpingPosition = false;
			bool doNetworkTransform = true;
			if (agent != null && agent.combat.clientBattle) {
				doNetworkTransform = false;
			}
			if (doNetworkTransform) {
				if (usingNetworkTransform) {
					GetComponent <NetworkTransform> ().enabled = true;
				} else if (usingNetworkTransformMod) {
					GetComponent <NetworkTransformMod> ().enabled = true;
				}
			}
		}
	}

	/// <summary>
	/// Clears control at once and queues a stop for currentLerp in the give-control list; it does
	/// not reset the weights.
	/// </summary>
	public void StopGiveClientControl () {
		clientHasControl = false;
		stoppingGiveClientControl.Add (currentLerp);
	}

	/// <summary>
	/// Host-side hand-over of this agent's position to multPos. It first stops any earlier run,
	/// then waits frame by frame until multPos is within 8 units of the agent, so blending never
	/// starts across a large gap. It then sets clientHasControl and steps the weights like
	/// StartLerpingPosition, with nine 0.1 s waits. On a normal finish clientHasControl stays true
	/// with lerpingA at 0, so UpdateObjectMultPlayfield keeps easing the agent straight toward
	/// multPos at factor 0.1.
	/// </summary>
	public IEnumerator GiveClientControl (Agent myClient) {
		// Must come before currentLerp is replaced below, because it queues the stop under the
		// previous run's id.
		StopGiveClientControl ();
		// Distance is measured in x and y only, because the position converts to Vector2 and drops
		// z. Uses this component's agent.
		while (Vector2.Distance (agent.objectMultExtra.multPos, agent.tr.position) > 8) {
			yield return null; // wait for the next frame
		}
		clientHasControl = true;
		lerpingA = 10;
		lerpingB = 0;
		int myLerp = UnityEngine.Random.Range (0, 10000);
		currentLerp = myLerp;
		bool stopEarly = false;
		do {
			if (!stoppingGiveClientControl.Contains (myLerp)) {
				lerpingA--;
				lerpingB++;
				if (lerpingA > 0) {
					float extraTime = 0;
					yield return new WaitForSeconds (0.1f + extraTime);
				}
			} else {
				stopEarly = true;
				stoppingGiveClientControl.Remove (myLerp);
			}
		} while (lerpingA > 0 && !stopEarly);
	}

	/// <summary>
	/// Runs on every client, but the serverPlayer check skips the host instance, so only remote
	/// clients call DestroyMe. Sent by CallRpcDestroy.
	/// </summary>
	[ClientRpc]
	 public void RpcDestroy () {
		if (!gc.serverPlayer) {
			Debug.Log ("Destroying: " + playfieldObject);
			playfieldObject.DestroyMe ();
		}
	}

	/// <summary>
	/// Moves the client copy to the position sent by the server before DestroyMe, so DestroyMe acts
	/// at that spot. The host is skipped as in RpcDestroy.
	/// </summary>
	[ClientRpc]
	 public void RpcDestroyAtPosition (Vector3 myPos) {
		if (!gc.serverPlayer) {
			playfieldObject.tr.position = myPos;
			playfieldObject.DestroyMe ();
		}
	}

	/// <summary>
	/// Does nothing outside multiplayer. The host broadcasts RpcDestroyKeyItem directly; a client
	/// sends CmdDestroyKeyItem so the server performs it. The object travels as its objectNetID,
	/// and each receiver resolves its own copy.
	/// </summary>
	public void DestroyKeyItem (PlayfieldObject myPlayfieldObject, string myItemType) {
		if (gc.multiplayerMode) {
			if (gc.serverPlayer) {
				Debug.Log ("RpcDestroyKeyItem (Origin) " + myItemType + " - " + myPlayfieldObject);
				CallRpcDestroyKeyItem (myPlayfieldObject.objectNetID, myItemType);
			} else {
				Debug.Log ("CmdDestroyKeyItem (Origin) " + myItemType + " - " + myPlayfieldObject);
				CallCmdDestroyKeyItem (myPlayfieldObject.objectNetID, myItemType);
			}
		}
	}

	/// <summary>
	/// Server side of a client request; if the id no longer resolves to an object, the request is
	/// dropped without an error.
	/// </summary>
	[Command]
	 public void CmdDestroyKeyItem (NetworkInstanceId myPlayfieldObjectID, string myItemType) {
		GameObject newObject = NetworkServer.FindLocalObject (myPlayfieldObjectID);
		if (newObject != null) {
			PlayfieldObject myPlayfieldObject = newObject.GetComponent <PlayfieldObject> ();
			Debug.Log ("CmdDestroyKeyItem " + myItemType + " - " + myPlayfieldObject);
			myPlayfieldObject.DestroyKeyItem (myItemType, false);
		}
	}

	/// <summary>
	/// Skips the host; an id that does not resolve on this client is ignored.
	/// </summary>
	[ClientRpc]
	 public void RpcDestroyKeyItem (NetworkInstanceId myPlayfieldObjectID, string myItemType) {
		if (!gc.serverPlayer) {
			GameObject newObject = ClientScene.FindLocalObject (myPlayfieldObjectID);
			if (newObject != null) {
				PlayfieldObject myPlayfieldObject = newObject.GetComponent <PlayfieldObject> ();
				Debug.Log ("RpcDestroyKeyItem " + myItemType + " - " + myPlayfieldObject);
				myPlayfieldObject.DestroyKeyItem (myItemType, false);
			}
		}
	}

	/// <summary>
	/// Same routing as DestroyKeyItem: the host sends the RPC and a client sends the command;
	/// nothing happens outside multiplayer.
	/// </summary>
	public void DestroySlaveHelmetRemote (PlayfieldObject myPlayfieldObject, int helmetItemCode) {
		if (gc.multiplayerMode) {
			if (gc.serverPlayer) {
				Debug.Log ("RpcDestroySlaveHelmetRemote (Origin) " + helmetItemCode + " - " + myPlayfieldObject);
				CallRpcDestroySlaveHelmetRemote (myPlayfieldObject.objectNetID, helmetItemCode);
			} else {
				Debug.Log ("CmdDestroySlaveHelmetRemote (Origin) " + helmetItemCode + " - " + myPlayfieldObject);
				CallCmdDestroySlaveHelmetRemote (myPlayfieldObject.objectNetID, helmetItemCode);
			}
		}
	}

	/// <summary>
	/// The server resolves the object by id and ignores ids that do not resolve.
	/// </summary>
	[Command]
	 public void CmdDestroySlaveHelmetRemote (NetworkInstanceId myPlayfieldObjectID, int helmetItemCode) {
		GameObject newObject = NetworkServer.FindLocalObject (myPlayfieldObjectID);
		if (newObject != null) {
			PlayfieldObject myPlayfieldObject = newObject.GetComponent <PlayfieldObject> ();
			Debug.Log ("CmdDestroySlaveHelmetRemote " + helmetItemCode + " - " + myPlayfieldObject);
			myPlayfieldObject.DestroySlaveHelmetRemote (helmetItemCode, false);
		}
	}

	/// <summary>
	/// Skips the host; ids that do not resolve are ignored.
	/// </summary>
	[ClientRpc]
	 public void RpcDestroySlaveHelmetRemote (NetworkInstanceId myPlayfieldObjectID, int helmetItemCode) {
		if (!gc.serverPlayer) {
			GameObject newObject = ClientScene.FindLocalObject (myPlayfieldObjectID);
			if (newObject != null) {
				PlayfieldObject myPlayfieldObject = newObject.GetComponent <PlayfieldObject> ();
				Debug.Log ("RpcDestroySlaveHelmetRemote " + helmetItemCode + " - " + myPlayfieldObject);
				myPlayfieldObject.DestroySlaveHelmetRemote (helmetItemCode, false);
			}
		}
	}

	/// <summary>
	/// The clip travels as an int and FindClipName turns it back into a name on each side, so every
	/// peer needs the same clip numbering. Plays on this component's agent and passes the
	/// originating client id on to audioHandler.Play.
	/// </summary>
	[Command]
	 public void CmdPlayAudioPlayer (int clipNum, NetworkInstanceId cameFromClient) {
		gc.audioHandler.Play (agent, gc.audioHandler.FindClipName (clipNum), cameFromClient);
	}

	/// <summary>
	/// Plays on this component's agent on every client except the host and the client whose local
	/// player matches cameFromClient. With cameFromClient Invalid, or an id this client cannot
	/// resolve, no agent is found and the clip plays on all non-host clients.
	/// </summary>
	[ClientRpc]
	 public void RpcPlayAudioPlayer (int clipNum, NetworkInstanceId cameFromClient) {
		Agent cameFromAgent = null;
		if (cameFromClient != NetworkInstanceId.Invalid) {
			GameObject newObject = ClientScene.FindLocalObject (cameFromClient);
			if (newObject != null) {
				cameFromAgent = newObject.GetComponent <Agent> ();
			}
		}
		bool goAhead = false;
		if (cameFromAgent != null && cameFromAgent.localPlayer) {
			goAhead = true;
		}
		if (!gc.serverPlayer && !goAhead) {
			gc.audioHandler.Play (agent, gc.audioHandler.FindClipName (clipNum), NetworkInstanceId.Invalid, true);
		}
	}

	/// <summary>
	/// Same filtering as RpcPlayAudioPlayer, but the clip plays on the object named by
	/// playfieldObjectID, which is skipped if that id does not resolve here.
	/// </summary>
	[ClientRpc]
	 public void RpcPlayAudioObject (NetworkInstanceId playfieldObjectID, int clipNum, NetworkInstanceId cameFromClient) {
		Agent cameFromAgent = null;
		if (cameFromClient != NetworkInstanceId.Invalid) {
			GameObject newObject = ClientScene.FindLocalObject (cameFromClient);
			if (newObject != null) {
				cameFromAgent = newObject.GetComponent <Agent> ();
			}
		}
		bool goAhead = false;
		if (cameFromAgent != null && cameFromAgent.localPlayer) {
			goAhead = true;
		}
		if (!gc.serverPlayer && !goAhead) {
			GameObject newObject = ClientScene.FindLocalObject (playfieldObjectID);
			if (newObject != null) {
				PlayfieldObject myPlayfieldObject = newObject.GetComponent <PlayfieldObject> ();
				gc.audioHandler.Play (myPlayfieldObject, gc.audioHandler.FindClipName (clipNum), NetworkInstanceId.Invalid, true);
			}
		}
	}

	/// <summary>
	/// The server resolves the object and hands off to StopOnClients; ids that do not resolve are
	/// ignored.
	/// </summary>
	[Command]
	 public void CmdStopAudio (NetworkInstanceId playfieldObjectID, int clipNum) {
		GameObject newObject = NetworkServer.FindLocalObject (playfieldObjectID);
		if (newObject != null) {
			PlayfieldObject myPlayfieldObject = newObject.GetComponent <PlayfieldObject> ();
			gc.audioHandler.StopOnClients (myPlayfieldObject, gc.audioHandler.FindClipName (clipNum));
		}
	}

	/// <summary>
	/// Client side of a stop; skips the host and ignores ids that do not resolve.
	/// </summary>
	[ClientRpc]
	 public void RpcStopAudio (NetworkInstanceId playfieldObjectID, int clipNum) {
		if (!gc.serverPlayer) {
			GameObject newObject = ClientScene.FindLocalObject (playfieldObjectID);
			if (newObject != null) {
				PlayfieldObject myPlayfieldObject = newObject.GetComponent <PlayfieldObject> ();
				gc.audioHandler.Stop (myPlayfieldObject, gc.audioHandler.FindClipName (clipNum));
			}
		}
	}

	/// <summary>
	/// Server counterpart for fading; ids that do not resolve are ignored.
	/// </summary>
	[Command]
	 public void CmdFadeAudio (NetworkInstanceId playfieldObjectID, int clipNum) {
		GameObject newObject = NetworkServer.FindLocalObject (playfieldObjectID);
		if (newObject != null) {
			PlayfieldObject myPlayfieldObject = newObject.GetComponent <PlayfieldObject> ();
			gc.audioHandler.FadeOnClients (myPlayfieldObject, gc.audioHandler.FindClipName (clipNum));
		}
	}

	/// <summary>
	/// Skips the host; the clip number is turned back into a name before fading.
	/// </summary>
	[ClientRpc]
	 public void RpcFadeAudio (NetworkInstanceId playfieldObjectID, int clipNum) {
		if (!gc.serverPlayer) {
			GameObject newObject = ClientScene.FindLocalObject (playfieldObjectID);
			if (newObject != null) {
				PlayfieldObject myPlayfieldObject = newObject.GetComponent <PlayfieldObject> ();
				gc.audioHandler.Fade (myPlayfieldObject, gc.audioHandler.FindClipName (clipNum));
			}
		}
	}

	/// <summary>
	/// Sends an effect as a one-byte code from 1 to 8 instead of its name; a name missing from the
	/// table stays 0, which GetParticleEffect turns into an empty string that receivers drop. The
	/// int cast truncates the angle, so 45.9 is sent as 45. The host sends the RPC directly and a
	/// client sends the command; nothing happens outside multiplayer.
	/// </summary>
	public void SpawnParticleEffect (string effectType, Vector2 particlePosition, float myAngle, bool doParent) {
		if (gc.multiplayerMode) {
			byte newEffectByte = 0;
			switch (effectType) {
				case "NoAnim":
					newEffectByte = 1;
					break;
				case "Smoke":
					newEffectByte = 2;
					break;
				case "Hack":
					newEffectByte = 3;
					break;
				case "Hack2":
					newEffectByte = 4;
					break;
				case "Spawn":
					newEffectByte = 5;
					break;
				case "BloodHit":
					newEffectByte = 6;
					break;
				case "BloodHitYellow":
					newEffectByte = 7;
					break;
				case "SmokePuffs":
					newEffectByte = 8;
					break;
			}
			if (gc.serverPlayer) {
				CallRpcSpawnParticleEffect (newEffectByte, particlePosition, (int) myAngle, doParent);
			} else {
				CallCmdSpawnParticleEffect (newEffectByte, particlePosition, (int) myAngle, doParent);
			}
		}
	}

	/// <summary>
	/// Inverse of the table in SpawnParticleEffect; both switches must pair each code with the same
	/// name, or an effect arrives as a different one. Any code outside 1 to 8, including 0, returns
	/// an empty string.
	/// </summary>
	public string GetParticleEffect (byte effectTypeByte) {
		string effectType = string.Empty;
		switch (effectTypeByte) {
			case 1:
				effectType = "NoAnim";
				break;
			case 2:
				effectType = "Smoke";
				break;
			case 3:
				effectType = "Hack";
				break;
			case 4:
				effectType = "Hack2";
				break;
			case 5:
				effectType = "Spawn";
				break;
			case 6:
				effectType = "BloodHit";
				break;
			case 7:
				effectType = "BloodHitYellow";
				break;
			case 8:
				effectType = "SmokePuffs";
				break;
		}
		return effectType;
	}

	/// <summary>
	/// The server spawns the effect through this component's agent; an unknown code is dropped.
	/// </summary>
	[Command]
	 public void CmdSpawnParticleEffect (byte effectTypeByte, Vector2 particlePosition, int myAngle, bool doParent) {
		string effectType = GetParticleEffect (effectTypeByte);
		if (effectType != string.Empty) {
			agent.SpawnParticleEffect (effectType, particlePosition, myAngle, doParent);
		}
	}

	/// <summary>
	/// Skips the host and the object that is this client's own local-player agent. An objectReal
	/// takes precedence over an agent when both exist; unknown codes are dropped.
	/// </summary>
	[ClientRpc]
	 public void RpcSpawnParticleEffect (byte effectTypeByte, Vector2 particlePosition, int myAngle, bool doParent) {
		bool goAhead = false;
		if (agent != null && agent.localPlayer) {
			goAhead = true;
		}
		if (!gc.serverPlayer && !goAhead) {
			string effectType = GetParticleEffect (effectTypeByte);
			if (objectReal != null && effectType != string.Empty) {
				objectReal.SpawnParticleEffect (effectType, particlePosition);
			} else if (agent != null && effectType != string.Empty) {
				agent.SpawnParticleEffect (effectType, particlePosition, myAngle, doParent);
			}
		}
	}

	/// <summary>
	/// Host only: encodes the indicator name as a code from 1 to 14 and broadcasts it. An unknown
	/// name is sent as 0, which the receiver decodes to an empty string and still passes to
	/// SpawnStateIndicator.
	/// </summary>
	public void SpawnStateIndicator (string indicatorType) {
		if (gc.multiplayerMode && gc.serverPlayer) {
			byte newIndicatorByte = 0;
			switch (indicatorType) {
				case "NoAnim":
					newIndicatorByte = 1;
					break;
				case "StartBattle":
					newIndicatorByte = 2;
					break;
				case "Flee":
					newIndicatorByte = 3;
					break;
				case "MusicNotes":
					newIndicatorByte = 4;
					break;
				case "HighVolume":
					newIndicatorByte = 5;
					break;
				case "HighVolumeRepeating":
					newIndicatorByte = 6;
					break;
				case "Search":
					newIndicatorByte = 7;
					break;
				case "SearchStatic":
					newIndicatorByte = 8;
					break;
				case "Sleep":
					newIndicatorByte = 9;
					break;
				case "DizzyStars":
					newIndicatorByte = 10;
					break;
				case "DizzyStarsHigh":
					newIndicatorByte = 11;
					break;
				case "DizzyBStars":
					newIndicatorByte = 12;
					break;
				case "DizzyBStarsHigh":
					newIndicatorByte = 13;
					break;
				case "WerewolfAwareness":
					newIndicatorByte = 14;
					break;
			}
			CallRpcSpawnStateIndicator (newIndicatorByte);
		}
	}

	/// <summary>
	/// Ignored until gc.loadComplete is set, and skips the host and this client's own local-player
	/// agent. The switch below must stay the exact inverse of the one in SpawnStateIndicator.
	/// </summary>
	[ClientRpc]
	 public void RpcSpawnStateIndicator (byte indicatorTypeByte) {
		if (!gc.loadComplete) {
			return;
		}
		bool goAhead = false;
		if (agent != null && agent.localPlayer) {
			goAhead = true;
		}
		if (!gc.serverPlayer && !goAhead) {
			string indicatorType = string.Empty;
			switch (indicatorTypeByte) {
				case 1:
					indicatorType = "NoAnim";
					break;
				case 2:
					indicatorType = "StartBattle";
					break;
				case 3:
					indicatorType = "Flee";
					break;
				case 4:
					indicatorType = "MusicNotes";
					break;
				case 5:
					indicatorType = "HighVolume";
					break;
				case 6:
					indicatorType = "HighVolumeRepeating";
					break;
				case 7:
					indicatorType = "Search";
					break;
				case 8:
					indicatorType = "SearchStatic";
					break;
				case 9:
					indicatorType = "Sleep";
					break;
				case 10:
					indicatorType = "DizzyStars";
					break;
				case 11:
					indicatorType = "DizzyStarsHigh";
					break;
				case 12:
					indicatorType = "DizzyBStars";
					break;
				case 13:
					indicatorType = "DizzyBStarsHigh";
					break;
				case 14:
					indicatorType = "WerewolfAwareness";
					break;
			}
			gc.spawnerMain.SpawnStateIndicator (playfieldObject, indicatorType);
		}
	}

	/// <summary>
	/// Host-only broadcast; does nothing outside multiplayer or on a client.
	/// </summary>
	public void StateIndicatorOff () {
		if (gc.multiplayerMode && gc.serverPlayer) {
			CallRpcStateIndicatorOff ();
		}
	}

	/// <summary>
	/// Skips the host and this client's own local-player agent, and does nothing when there is no
	/// indicator to turn off.
	/// </summary>
	[ClientRpc]
	 public void RpcStateIndicatorOff () {
		bool goAhead = false;
		if (agent != null && agent.localPlayer) {
			goAhead = true;
		}
		if (!gc.serverPlayer && !goAhead && playfieldObject.stateIndicator != null) {
			playfieldObject.stateIndicator.StateIndicatorOff ();
		}
	}

	/// <summary>
	/// Only a non-host peer sends anything; on the host this method does nothing.
	/// </summary>
	public void SpawnStatusText (string textType, string myText, NetworkInstanceId cameFromClient) {
		if (!gc.serverPlayer) {
			CallCmdSpawnStatusText (textType, myText, cameFromClient);
		}
	}

	/// <summary>
	/// Runs on the server and passes cameFromClient on to the four-argument SpawnStatusText.
	/// </summary>
	[Command]
	 public void CmdSpawnStatusText (string textType, string myText, NetworkInstanceId cameFromClient) {
		gc.spawnerMain.SpawnStatusText (playfieldObject, textType, myText, cameFromClient);
	}

	/// <summary>
	/// Skips the host and the client whose local player matches cameFromClient, then calls the
	/// three-argument SpawnStatusText.
	/// </summary>
	[ClientRpc]
	 public void RpcSpawnStatusText (string textType, string myText, NetworkInstanceId cameFromClient) {
		Agent cameFromAgent = null;
		if (cameFromClient != NetworkInstanceId.Invalid) {
			GameObject newObject = ClientScene.FindLocalObject (cameFromClient);
			if (newObject != null) {
				cameFromAgent = newObject.GetComponent <Agent> ();
			}
		}
		bool goAhead = false;
		if (cameFromAgent != null && cameFromAgent.localPlayer) {
			goAhead = true;
		}
		if (!gc.serverPlayer && !goAhead) {
			gc.spawnerMain.SpawnStatusText (playfieldObject, textType, myText);
		}
	}

	/// <summary>
	/// Sets the agent's multPos through its NetworkmultPos setter, so the change is marked for
	/// replication; ids that do not resolve are ignored.
	/// </summary>
	[Command]
	 public void CmdSetMultPos (NetworkInstanceId myAgentID, Vector2 agentPos) {
		GameObject newObject = ClientScene.FindLocalObject (myAgentID);
		if (newObject != null) {
			Agent newAgent = newObject.GetComponent <Agent> ();
			newAgent.objectMultExtra.NetworkmultPos = agentPos;
		}
	}

	/// <summary>
	/// Sets clientSaysStop only when the agent's mostRecentGoal is "Battle"; otherwise the request
	/// has no effect.
	/// </summary>
	[Command]
	 public void CmdStopCombat (NetworkInstanceId myAgentID) {
		GameObject newObject = ClientScene.FindLocalObject (myAgentID);
		if (newObject != null) {
			Agent newAgent = newObject.GetComponent <Agent> ();
			if (newAgent.mostRecentGoal == "Battle") {
				newAgent.combat.clientSaysStop = true;
			}
		}
	}

	/// <summary>
	/// One step of position smoothing; it uses Time.deltaTime, so it expects one call per frame,
	/// and it does nothing outside multiplayer or for objects that are neither agent nor item. On
	/// the host with a transform flag set, it decides whether to publish the current position as
	/// multPos, blends toward multPos under client control, then returns. Otherwise it counts down
	/// the knockback timer and, while lerping, blends toward the synced multPos.
	/// </summary>
	public void UpdateObjectMultPlayfield () {
		if (gc.multiplayerMode) {
			if (agent != null || item != null) {
				if (gc.serverPlayer) {
					if (usingNetworkTransform || usingNetworkTransformMod) {
						bool setMultPos = false;
						if (agent != null) {
							// The host publishes the position of an agent facing a player
							// opponent, unless that agent is the local player.
							if (agent.opponent != null && agent.opponent.isPlayer != 0 && !agent.localPlayer) {
								setMultPos = true;
							}
							// The host also publishes a non-player agent that is still recovering
							// from knockback.
							if (agent.recentlyKnockedBack > 0 && agent.isPlayer == 0) {
								setMultPos = true;
							}
							// Client control overrides both agent cases, so the host stops
							// overwriting multPos while it follows it.
							if (clientHasControl) {
								setMultPos = false;
							}
						}
						if (item != null && item.recentlyKnockedBack > 0) {
							setMultPos = true;
						}
						if (setMultPos) {
							if (agent != null) {
								objectMultExtra.NetworkmultPos = playfieldObject.tr.position;
							} else if (item != null) {
								objectMultItem.NetworkmultPos = playfieldObject.tr.position;
							}
						}
						// Weighted target: lerpingA copies of the current position plus lerpingB
						// copies of multPos, divided by 10. With position (0,0), multPos (10,0),
						// A=7 and B=3: (30,0)/10 = (3,0), and the 0.3 lerp moves the agent to
						// (0.9,0). Once A reaches 0 the target is multPos itself and the step
						// drops to 0.1.
						if (clientHasControl) {
							Vector2 tempSumPos = Vector3.zero;
							for (int i = 0; i < lerpingA; i++) {
								tempSumPos += new Vector2 (playfieldObject.tr.position.x, playfieldObject.tr.position.y);
							}
							Vector2 sp = Vector2.zero;
							sp = objectMultExtra.multPos;
							for (int i = 0; i < lerpingB; i++) {
								tempSumPos += sp;
							}
							// Dividing by 10 relies on lerpingA + lerpingB being 10, which both
							// coroutines keep by starting at 10 and 0 and stepping together.
							tempSumPos /= 10;
							float myMod = 0.3f;
							if (lerpingA <= 0) {
								myMod = 0.1f;
							}
							// Keeps z; only x and y move.
							playfieldObject.tr.position = Vector3.Lerp (playfieldObject.tr.position, new Vector3 (tempSumPos.x, tempSumPos.y, playfieldObject.tr.position.z), myMod);
						}
						// While either transform flag is set, the host never reaches the client
						// blending below.
						return;
					}
				}
				// Starts the lerp only on the frame the timer crosses zero; after that the timer
				// stays at or below zero and is left alone.
				if (justGotKnockedBackTimer > 0) {
					justGotKnockedBackTimer -= Time.deltaTime;
					if (justGotKnockedBackTimer <= 0) {
						StartCoroutine (StartLerpingPosition (false));
					}
				}
				if (lerpingPosition) {
					Vector2 tempSumPos = Vector3.zero;
					for (int i = 0; i < lerpingA; i++) {
						tempSumPos += new Vector2 (playfieldObject.tr.position.x, playfieldObject.tr.position.y);
					}
					Vector2 sp = Vector2.zero;
					// Agents read multPos from objectMultExtra when using NetworkTransform and
					// from objectMultUnreliable otherwise; items read it from objectMultItem.
					if (agent != null) {
						if (usingNetworkTransform) {
							sp = objectMultExtra.multPos;
						} else {
							sp = objectMultUnreliable.multPos;
						}
					} else if (item != null) {
						sp = objectMultItem.multPos;
					}
					// If the synced position is more than 8 units away, blending is abandoned:
					// transform sync is re-enabled unless this agent is in a client battle, and
					// lerpingPosition is cleared, so later sync updates move the object directly.
					if (Vector2.Distance (sp, playfieldObject.tr.position) > 8) {
						sp = playfieldObject.tr.position;
						bool doNetworkTransform = true;
						if (agent != null && agent.combat.clientBattle) {
							doNetworkTransform = false;
						}
						if (doNetworkTransform) {
							if (usingNetworkTransform) {
								GetComponent <NetworkTransform> ().enabled = true;
							} else if (usingNetworkTransformMod) {
								GetComponent <NetworkTransformMod> ().enabled = true;
							}
						}
						StopCoroutine ("StartLerpingPosition");
						lerpingPosition = false;
					} else {
						// Same weighted average as the host branch, with a fixed 0.3 lerp step.
						for (int i = 0; i < lerpingB; i++) {
							tempSumPos += sp;
						}
						tempSumPos /= 10;
						playfieldObject.tr.position = Vector3.Lerp (playfieldObject.tr.position, new Vector3 (tempSumPos.x, tempSumPos.y, playfieldObject.tr.position.z), 0.3f);
					}
				}
			}
		}
	}
	private void UNetVersion () {
	}
	/// <summary>
	/// Accessor for the sync var; the setter goes through SetSyncVar with bit 1, which OnSerialize
	/// checks.
	/// </summary>
	public int NetworkquestNum {
		get {
			return questNum;
		}
		[param: In]
		set {
			SetSyncVar (value, ref questNum, 1u);
		}
	}
	/// <summary>
	/// Server-side dispatch for a received command: logs an error if no server is active, otherwise
	/// reads the arguments in exactly the order CallCmdDestroyKeyItem wrote them. The other command
	/// Invoke methods follow the same pattern.
	/// </summary>
	protected static void InvokeCmdCmdDestroyKeyItem (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkServer.active) {
			Debug.LogError ("Command CmdDestroyKeyItem called on client.");
		} else {
			((ObjectMultPlayfield)obj).CmdDestroyKeyItem (reader.ReadNetworkId (), reader.ReadString ());
		}
	}
	/// <summary>
	/// helmetItemCode arrives as a packed unsigned value; the int cast restores negative codes
	/// written through the matching uint cast.
	/// </summary>
	protected static void InvokeCmdCmdDestroySlaveHelmetRemote (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkServer.active) {
			Debug.LogError ("Command CmdDestroySlaveHelmetRemote called on client.");
		} else {
			((ObjectMultPlayfield)obj).CmdDestroySlaveHelmetRemote (reader.ReadNetworkId (), (int) reader.ReadPackedUInt32 ());
		}
	}
	protected static void InvokeCmdCmdPlayAudioPlayer (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkServer.active) {
			Debug.LogError ("Command CmdPlayAudioPlayer called on client.");
		} else {
			((ObjectMultPlayfield)obj).CmdPlayAudioPlayer ((int) reader.ReadPackedUInt32 (), reader.ReadNetworkId ());
		}
	}
	protected static void InvokeCmdCmdStopAudio (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkServer.active) {
			Debug.LogError ("Command CmdStopAudio called on client.");
		} else {
			((ObjectMultPlayfield)obj).CmdStopAudio (reader.ReadNetworkId (), (int) reader.ReadPackedUInt32 ());
		}
	}
	protected static void InvokeCmdCmdFadeAudio (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkServer.active) {
			Debug.LogError ("Command CmdFadeAudio called on client.");
		} else {
			((ObjectMultPlayfield)obj).CmdFadeAudio (reader.ReadNetworkId (), (int) reader.ReadPackedUInt32 ());
		}
	}
	/// <summary>
	/// Reads code, position, angle and flag in the order CallCmdSpawnParticleEffect writes them;
	/// changing only one side would misread the message.
	/// </summary>
	protected static void InvokeCmdCmdSpawnParticleEffect (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkServer.active) {
			Debug.LogError ("Command CmdSpawnParticleEffect called on client.");
		} else {
			((ObjectMultPlayfield)obj).CmdSpawnParticleEffect ((byte) reader.ReadPackedUInt32 (), reader.ReadVector2 (), (int) reader.ReadPackedUInt32 (), reader.ReadBoolean ());
		}
	}
	protected static void InvokeCmdCmdSpawnStatusText (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkServer.active) {
			Debug.LogError ("Command CmdSpawnStatusText called on client.");
		} else {
			((ObjectMultPlayfield)obj).CmdSpawnStatusText (reader.ReadString (), reader.ReadString (), reader.ReadNetworkId ());
		}
	}
	protected static void InvokeCmdCmdSetMultPos (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkServer.active) {
			Debug.LogError ("Command CmdSetMultPos called on client.");
		} else {
			((ObjectMultPlayfield)obj).CmdSetMultPos (reader.ReadNetworkId (), reader.ReadVector2 ());
		}
	}
	protected static void InvokeCmdCmdStopCombat (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkServer.active) {
			Debug.LogError ("Command CmdStopCombat called on client.");
		} else {
			((ObjectMultPlayfield)obj).CmdStopCombat (reader.ReadNetworkId ());
		}
	}

	/// <summary>
	/// Client entry point for the command. On a peer that is also the server it calls
	/// CmdDestroyKeyItem directly without a message. Otherwise it writes two header shorts, the
	/// command id, this object's netId and the arguments, then sends them. The other CallCmd
	/// methods use the same layout, with 5 in the second header short where RPC messages use 2.
	/// </summary>
	public void CallCmdDestroyKeyItem (NetworkInstanceId myPlayfieldObjectID, string myItemType) {
		if (!NetworkClient.active) {
			Debug.LogError ("Command function CmdDestroyKeyItem called on server.");
		} else if (base.isServer) {
			CmdDestroyKeyItem (myPlayfieldObjectID, myItemType);
		} else {
			NetworkWriter networkWriter = new NetworkWriter ();
			networkWriter.Write ((short)0);
			networkWriter.Write ((short)5);
			networkWriter.WritePackedUInt32 ((uint)kCmdCmdDestroyKeyItem);
			networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
			networkWriter.Write (myPlayfieldObjectID);
			networkWriter.Write (myItemType);
			// The 0 passed here is the channel used for sending.
			base.SendCommandInternal (networkWriter, 0, "CmdDestroyKeyItem");
		}
	}

	/// <summary>
	/// Same layout as CallCmdDestroyKeyItem; the int code is written packed as unsigned.
	/// </summary>
	public void CallCmdDestroySlaveHelmetRemote (NetworkInstanceId myPlayfieldObjectID, int helmetItemCode) {
		if (!NetworkClient.active) {
			Debug.LogError ("Command function CmdDestroySlaveHelmetRemote called on server.");
		} else if (base.isServer) {
			CmdDestroySlaveHelmetRemote (myPlayfieldObjectID, helmetItemCode);
		} else {
			NetworkWriter networkWriter = new NetworkWriter ();
			networkWriter.Write ((short)0);
			networkWriter.Write ((short)5);
			networkWriter.WritePackedUInt32 ((uint)kCmdCmdDestroySlaveHelmetRemote);
			networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
			networkWriter.Write (myPlayfieldObjectID);
			networkWriter.WritePackedUInt32 ((uint)helmetItemCode);
			base.SendCommandInternal (networkWriter, 0, "CmdDestroySlaveHelmetRemote");
		}
	}

	public void CallCmdPlayAudioPlayer (int clipNum, NetworkInstanceId cameFromClient) {
		if (!NetworkClient.active) {
			Debug.LogError ("Command function CmdPlayAudioPlayer called on server.");
		} else if (base.isServer) {
			CmdPlayAudioPlayer (clipNum, cameFromClient);
		} else {
			NetworkWriter networkWriter = new NetworkWriter ();
			networkWriter.Write ((short)0);
			networkWriter.Write ((short)5);
			networkWriter.WritePackedUInt32 ((uint)kCmdCmdPlayAudioPlayer);
			networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
			networkWriter.WritePackedUInt32 ((uint)clipNum);
			networkWriter.Write (cameFromClient);
			base.SendCommandInternal (networkWriter, 0, "CmdPlayAudioPlayer");
		}
	}

	public void CallCmdStopAudio (NetworkInstanceId playfieldObjectID, int clipNum) {
		if (!NetworkClient.active) {
			Debug.LogError ("Command function CmdStopAudio called on server.");
		} else if (base.isServer) {
			CmdStopAudio (playfieldObjectID, clipNum);
		} else {
			NetworkWriter networkWriter = new NetworkWriter ();
			networkWriter.Write ((short)0);
			networkWriter.Write ((short)5);
			networkWriter.WritePackedUInt32 ((uint)kCmdCmdStopAudio);
			networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
			networkWriter.Write (playfieldObjectID);
			networkWriter.WritePackedUInt32 ((uint)clipNum);
			base.SendCommandInternal (networkWriter, 0, "CmdStopAudio");
		}
	}

	public void CallCmdFadeAudio (NetworkInstanceId playfieldObjectID, int clipNum) {
		if (!NetworkClient.active) {
			Debug.LogError ("Command function CmdFadeAudio called on server.");
		} else if (base.isServer) {
			CmdFadeAudio (playfieldObjectID, clipNum);
		} else {
			NetworkWriter networkWriter = new NetworkWriter ();
			networkWriter.Write ((short)0);
			networkWriter.Write ((short)5);
			networkWriter.WritePackedUInt32 ((uint)kCmdCmdFadeAudio);
			networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
			networkWriter.Write (playfieldObjectID);
			networkWriter.WritePackedUInt32 ((uint)clipNum);
			base.SendCommandInternal (networkWriter, 0, "CmdFadeAudio");
		}
	}

	/// <summary>
	/// Writes the effect code and the angle packed as unsigned; InvokeCmdCmdSpawnParticleEffect
	/// casts them back.
	/// </summary>
	public void CallCmdSpawnParticleEffect (byte effectTypeByte, Vector2 particlePosition, int myAngle, bool doParent) {
		if (!NetworkClient.active) {
			Debug.LogError ("Command function CmdSpawnParticleEffect called on server.");
		} else if (base.isServer) {
			CmdSpawnParticleEffect (effectTypeByte, particlePosition, myAngle, doParent);
		} else {
			NetworkWriter networkWriter = new NetworkWriter ();
			networkWriter.Write ((short)0);
			networkWriter.Write ((short)5);
			networkWriter.WritePackedUInt32 ((uint)kCmdCmdSpawnParticleEffect);
			networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
			networkWriter.WritePackedUInt32 ((uint)effectTypeByte);
			networkWriter.Write (particlePosition);
			networkWriter.WritePackedUInt32 ((uint)myAngle);
			networkWriter.Write (doParent);
			base.SendCommandInternal (networkWriter, 0, "CmdSpawnParticleEffect");
		}
	}

	public void CallCmdSpawnStatusText (string textType, string myText, NetworkInstanceId cameFromClient) {
		if (!NetworkClient.active) {
			Debug.LogError ("Command function CmdSpawnStatusText called on server.");
		} else if (base.isServer) {
			CmdSpawnStatusText (textType, myText, cameFromClient);
		} else {
			NetworkWriter networkWriter = new NetworkWriter ();
			networkWriter.Write ((short)0);
			networkWriter.Write ((short)5);
			networkWriter.WritePackedUInt32 ((uint)kCmdCmdSpawnStatusText);
			networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
			networkWriter.Write (textType);
			networkWriter.Write (myText);
			networkWriter.Write (cameFromClient);
			base.SendCommandInternal (networkWriter, 0, "CmdSpawnStatusText");
		}
	}

	/// <summary>
	/// Pushes an agent position to the server; CmdSetMultPos then writes it into that agent's
	/// multPos.
	/// </summary>
	public void CallCmdSetMultPos (NetworkInstanceId myAgentID, Vector2 agentPos) {
		if (!NetworkClient.active) {
			Debug.LogError ("Command function CmdSetMultPos called on server.");
		} else if (base.isServer) {
			CmdSetMultPos (myAgentID, agentPos);
		} else {
			NetworkWriter networkWriter = new NetworkWriter ();
			networkWriter.Write ((short)0);
			networkWriter.Write ((short)5);
			networkWriter.WritePackedUInt32 ((uint)kCmdCmdSetMultPos);
			networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
			networkWriter.Write (myAgentID);
			networkWriter.Write (agentPos);
			base.SendCommandInternal (networkWriter, 0, "CmdSetMultPos");
		}
	}

	/// <summary>
	/// Asks the server to end the named agent's battle; CmdStopCombat applies this only under the
	/// "Battle" goal.
	/// </summary>
	public void CallCmdStopCombat (NetworkInstanceId myAgentID) {
		if (!NetworkClient.active) {
			Debug.LogError ("Command function CmdStopCombat called on server.");
		} else if (base.isServer) {
			CmdStopCombat (myAgentID);
		} else {
			NetworkWriter networkWriter = new NetworkWriter ();
			networkWriter.Write ((short)0);
			networkWriter.Write ((short)5);
			networkWriter.WritePackedUInt32 ((uint)kCmdCmdStopCombat);
			networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
			networkWriter.Write (myAgentID);
			base.SendCommandInternal (networkWriter, 0, "CmdStopCombat");
		}
	}
	/// <summary>
	/// Client-side dispatch for a received RPC, which logs an error if no client is active. The RPC
	/// Invoke methods below read arguments in the order their Call methods write them.
	/// </summary>
	protected static void InvokeRpcRpcDestroy (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcDestroy called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcDestroy ();
		}
	}
	protected static void InvokeRpcRpcDestroyAtPosition (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcDestroyAtPosition called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcDestroyAtPosition (reader.ReadVector3 ());
		}
	}
	protected static void InvokeRpcRpcDestroyKeyItem (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcDestroyKeyItem called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcDestroyKeyItem (reader.ReadNetworkId (), reader.ReadString ());
		}
	}
	protected static void InvokeRpcRpcDestroySlaveHelmetRemote (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcDestroySlaveHelmetRemote called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcDestroySlaveHelmetRemote (reader.ReadNetworkId (), (int) reader.ReadPackedUInt32 ());
		}
	}
	protected static void InvokeRpcRpcPlayAudioPlayer (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcPlayAudioPlayer called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcPlayAudioPlayer ((int) reader.ReadPackedUInt32 (), reader.ReadNetworkId ());
		}
	}
	protected static void InvokeRpcRpcPlayAudioObject (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcPlayAudioObject called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcPlayAudioObject (reader.ReadNetworkId (), (int) reader.ReadPackedUInt32 (), reader.ReadNetworkId ());
		}
	}
	protected static void InvokeRpcRpcStopAudio (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcStopAudio called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcStopAudio (reader.ReadNetworkId (), (int) reader.ReadPackedUInt32 ());
		}
	}
	protected static void InvokeRpcRpcFadeAudio (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcFadeAudio called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcFadeAudio (reader.ReadNetworkId (), (int) reader.ReadPackedUInt32 ());
		}
	}
	protected static void InvokeRpcRpcSpawnParticleEffect (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcSpawnParticleEffect called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcSpawnParticleEffect ((byte) reader.ReadPackedUInt32 (), reader.ReadVector2 (), (int) reader.ReadPackedUInt32 (), reader.ReadBoolean ());
		}
	}
	protected static void InvokeRpcRpcSpawnStateIndicator (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcSpawnStateIndicator called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcSpawnStateIndicator ((byte) reader.ReadPackedUInt32 ());
		}
	}
	protected static void InvokeRpcRpcStateIndicatorOff (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcStateIndicatorOff called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcStateIndicatorOff ();
		}
	}
	protected static void InvokeRpcRpcSpawnStatusText (NetworkBehaviour obj, NetworkReader reader) {
		if (!NetworkClient.active) {
			Debug.LogError ("RPC RpcSpawnStatusText called on server.");
		} else {
			((ObjectMultPlayfield)obj).RpcSpawnStatusText (reader.ReadString (), reader.ReadString (), reader.ReadNetworkId ());
		}
	}

	/// <summary>
	/// Server-only sender: on a peer without an active server it logs an error and returns. It
	/// writes the header, the RPC id and this object's netId, then sends to clients. The other
	/// CallRpc methods add their arguments after the netId, in the order their Invoke handlers read
	/// them.
	/// </summary>
	public void CallRpcDestroy () {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcDestroy called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcDestroy);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		SendRPCInternal (networkWriter, 0, "RpcDestroy");
	}

	/// <summary>
	/// Writes the position as a full Vector3, so z is kept.
	/// </summary>
	public void CallRpcDestroyAtPosition (Vector3 myPos) {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcDestroyAtPosition called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcDestroyAtPosition);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		networkWriter.Write (myPos);
		SendRPCInternal (networkWriter, 0, "RpcDestroyAtPosition");
	}

	public void CallRpcDestroyKeyItem (NetworkInstanceId myPlayfieldObjectID, string myItemType) {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcDestroyKeyItem called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcDestroyKeyItem);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		networkWriter.Write (myPlayfieldObjectID);
		networkWriter.Write (myItemType);
		SendRPCInternal (networkWriter, 0, "RpcDestroyKeyItem");
	}

	public void CallRpcDestroySlaveHelmetRemote (NetworkInstanceId myPlayfieldObjectID, int helmetItemCode) {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcDestroySlaveHelmetRemote called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcDestroySlaveHelmetRemote);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		networkWriter.Write (myPlayfieldObjectID);
		networkWriter.WritePackedUInt32 ((uint)helmetItemCode);
		SendRPCInternal (networkWriter, 0, "RpcDestroySlaveHelmetRemote");
	}

	public void CallRpcPlayAudioPlayer (int clipNum, NetworkInstanceId cameFromClient) {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcPlayAudioPlayer called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcPlayAudioPlayer);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		networkWriter.WritePackedUInt32 ((uint)clipNum);
		networkWriter.Write (cameFromClient);
		SendRPCInternal (networkWriter, 0, "RpcPlayAudioPlayer");
	}

	/// <summary>
	/// Writes the target object's id, then the clip, then the originating client, matching
	/// InvokeRpcRpcPlayAudioObject.
	/// </summary>
	public void CallRpcPlayAudioObject (NetworkInstanceId playfieldObjectID, int clipNum, NetworkInstanceId cameFromClient) {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcPlayAudioObject called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcPlayAudioObject);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		networkWriter.Write (playfieldObjectID);
		networkWriter.WritePackedUInt32 ((uint)clipNum);
		networkWriter.Write (cameFromClient);
		SendRPCInternal (networkWriter, 0, "RpcPlayAudioObject");
	}

	public void CallRpcStopAudio (NetworkInstanceId playfieldObjectID, int clipNum) {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcStopAudio called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcStopAudio);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		networkWriter.Write (playfieldObjectID);
		networkWriter.WritePackedUInt32 ((uint)clipNum);
		SendRPCInternal (networkWriter, 0, "RpcStopAudio");
	}

	public void CallRpcFadeAudio (NetworkInstanceId playfieldObjectID, int clipNum) {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcFadeAudio called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcFadeAudio);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		networkWriter.Write (playfieldObjectID);
		networkWriter.WritePackedUInt32 ((uint)clipNum);
		SendRPCInternal (networkWriter, 0, "RpcFadeAudio");
	}

	/// <summary>
	/// Uses the same packed encoding as CallCmdSpawnParticleEffect, so a negative angle round-trips
	/// through the uint and int casts.
	/// </summary>
	public void CallRpcSpawnParticleEffect (byte effectTypeByte, Vector2 particlePosition, int myAngle, bool doParent) {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcSpawnParticleEffect called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcSpawnParticleEffect);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		networkWriter.WritePackedUInt32 ((uint)effectTypeByte);
		networkWriter.Write (particlePosition);
		networkWriter.WritePackedUInt32 ((uint)myAngle);
		networkWriter.Write (doParent);
		SendRPCInternal (networkWriter, 0, "RpcSpawnParticleEffect");
	}

	/// <summary>
	/// Sends only the one-byte indicator code.
	/// </summary>
	public void CallRpcSpawnStateIndicator (byte indicatorTypeByte) {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcSpawnStateIndicator called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcSpawnStateIndicator);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		networkWriter.WritePackedUInt32 ((uint)indicatorTypeByte);
		SendRPCInternal (networkWriter, 0, "RpcSpawnStateIndicator");
	}

	public void CallRpcStateIndicatorOff () {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcStateIndicatorOff called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcStateIndicatorOff);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		SendRPCInternal (networkWriter, 0, "RpcStateIndicatorOff");
	}

	/// <summary>
	/// Carries cameFromClient so RpcSpawnStatusText can skip the originating client.
	/// </summary>
	public void CallRpcSpawnStatusText (string textType, string myText, NetworkInstanceId cameFromClient) {
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcSpawnStatusText called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcSpawnStatusText);
		networkWriter.Write (GetComponent <NetworkIdentity> ().netId);
		networkWriter.Write (textType);
		networkWriter.Write (myText);
		networkWriter.Write (cameFromClient);
		SendRPCInternal (networkWriter, 0, "RpcSpawnStatusText");
	}

	/// <summary>
	/// Matches the channel in the NetworkSettings attribute on the class.
	/// </summary>
	public override int GetNetworkChannel () {
		return 4;
	}

	/// <summary>
	/// Assigns each message id and registers its Invoke handler for this type, so an incoming
	/// message with that id reaches the right method; the ids are constants, so every peer
	/// registers the same ones. The behaviour name is registered with 4, the same value
	/// GetNetworkChannel returns.
	/// </summary>
	static ObjectMultPlayfield () {
		kCmdCmdDestroyKeyItem = -1832702801;
		NetworkBehaviour.RegisterCommandDelegate (typeof (ObjectMultPlayfield), kCmdCmdDestroyKeyItem, new NetworkBehaviour.CmdDelegate (InvokeCmdCmdDestroyKeyItem));
		kCmdCmdDestroySlaveHelmetRemote = 2144244967;
		NetworkBehaviour.RegisterCommandDelegate (typeof (ObjectMultPlayfield), kCmdCmdDestroySlaveHelmetRemote, new NetworkBehaviour.CmdDelegate (InvokeCmdCmdDestroySlaveHelmetRemote));
		kCmdCmdPlayAudioPlayer = -1813855892;
		NetworkBehaviour.RegisterCommandDelegate (typeof (ObjectMultPlayfield), kCmdCmdPlayAudioPlayer, new NetworkBehaviour.CmdDelegate (InvokeCmdCmdPlayAudioPlayer));
		kCmdCmdStopAudio = 456948381;
		NetworkBehaviour.RegisterCommandDelegate (typeof (ObjectMultPlayfield), kCmdCmdStopAudio, new NetworkBehaviour.CmdDelegate (InvokeCmdCmdStopAudio));
		kCmdCmdFadeAudio = -2057131933;
		NetworkBehaviour.RegisterCommandDelegate (typeof (ObjectMultPlayfield), kCmdCmdFadeAudio, new NetworkBehaviour.CmdDelegate (InvokeCmdCmdFadeAudio));
		kCmdCmdSpawnParticleEffect = 2076183163;
		NetworkBehaviour.RegisterCommandDelegate (typeof (ObjectMultPlayfield), kCmdCmdSpawnParticleEffect, new NetworkBehaviour.CmdDelegate (InvokeCmdCmdSpawnParticleEffect));
		kCmdCmdSpawnStatusText = 557298947;
		NetworkBehaviour.RegisterCommandDelegate (typeof (ObjectMultPlayfield), kCmdCmdSpawnStatusText, new NetworkBehaviour.CmdDelegate (InvokeCmdCmdSpawnStatusText));
		kCmdCmdSetMultPos = -1065339975;
		NetworkBehaviour.RegisterCommandDelegate (typeof (ObjectMultPlayfield), kCmdCmdSetMultPos, new NetworkBehaviour.CmdDelegate (InvokeCmdCmdSetMultPos));
		kCmdCmdStopCombat = 1332476173;
		NetworkBehaviour.RegisterCommandDelegate (typeof (ObjectMultPlayfield), kCmdCmdStopCombat, new NetworkBehaviour.CmdDelegate (InvokeCmdCmdStopCombat));
		kRpcRpcDestroy = 365697869;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcDestroy, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcDestroy));
		kRpcRpcDestroyAtPosition = -1803214423;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcDestroyAtPosition, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcDestroyAtPosition));
		kRpcRpcDestroyKeyItem = 1036182021;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcDestroyKeyItem, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcDestroyKeyItem));
		kRpcRpcDestroySlaveHelmetRemote = 1866733245;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcDestroySlaveHelmetRemote, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcDestroySlaveHelmetRemote));
		kRpcRpcPlayAudioPlayer = 1222227670;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcPlayAudioPlayer, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcPlayAudioPlayer));
		kRpcRpcPlayAudioObject = 1184612148;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcPlayAudioObject, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcPlayAudioObject));
		kRpcRpcStopAudio = -1135982713;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcStopAudio, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcStopAudio));
		kRpcRpcFadeAudio = 644904269;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcFadeAudio, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcFadeAudio));
		kRpcRpcSpawnParticleEffect = 1208629989;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcSpawnParticleEffect, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcSpawnParticleEffect));
		kRpcRpcSpawnStateIndicator = 378949548;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcSpawnStateIndicator, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcSpawnStateIndicator));
		kRpcRpcStateIndicatorOff = 1744764836;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcStateIndicatorOff, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcStateIndicatorOff));
		kRpcRpcSpawnStatusText = -701584787;
		NetworkBehaviour.RegisterRpcDelegate (typeof (ObjectMultPlayfield), kRpcRpcSpawnStatusText, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcSpawnStatusText));
		NetworkCRC.RegisterBehaviour ("ObjectMultPlayfield", 4);
	}

	/// <summary>
	/// On the initial send (forceAll) it writes questNum alone and returns true. Otherwise it
	/// writes the dirty mask, then questNum if bit 1 is set, and returns whether anything changed;
	/// with nothing dirty it still writes the mask and returns false. The layout must mirror
	/// OnDeserialize.
	/// </summary>
	public override bool OnSerialize (NetworkWriter writer, bool forceAll) {
		if (forceAll) {
			writer.WritePackedUInt32 ((uint)questNum);
			return true;
		}
		bool result = false;
		if ((syncVarDirtyBits & 1u) != 0u) {
			if (!result) {
				writer.WritePackedUInt32 (syncVarDirtyBits);
				result = true;
			}
			writer.WritePackedUInt32 ((uint)questNum);
		}
		if (!result) {
			writer.WritePackedUInt32 (syncVarDirtyBits);
		}
		return result;
	}

	/// <summary>
	/// The initial state reads questNum with no mask. Later updates read the mask first and read
	/// questNum only if bit 1 is set. A value of -1 round-trips through the uint and int casts.
	/// </summary>
	public override void OnDeserialize (NetworkReader reader, bool initialState) {
		if (initialState) {
			questNum = (int) reader.ReadPackedUInt32 ();
			return;
		}
		int num = (int) reader.ReadPackedUInt32 ();
		if ((num & 1) != 0) {
			questNum = (int) reader.ReadPackedUInt32 ();
		}
	}
}
