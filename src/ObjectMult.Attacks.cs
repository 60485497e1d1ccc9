/*
 * Relays a networked agent's attacks between the host and clients over Unity's legacy networking
 * (UNET). It covers projectile shots, hold-attack state, throws, melee and bullet hits, body
 * touches and simple object destruction. Public entry points usually check gc.multiplayerMode and
 * then branch on gc.serverPlayer: the host sends a ClientRpc directly, and a client sends a
 * Command. Most Commands run the effect on the server and then rebroadcast the matching Rpc, whose
 * handlers skip the host and usually the owning player, who already acted locally. Hit Commands
 * resolve network ids on the server and find bullets by bulletNetID in gc.bulletList before
 * letting the server's hitbox apply the hit.
 */
using UnityEngine.Networking;
using UnityEngine;
using System.Collections.Generic;
using System;
#pragma warning disable 0618



public partial class ObjectMult : NetworkBehaviour {

	//##########HELD OBJECTS#########
	//Bullet
	public void MultAttackProjectile(PlayfieldObject aimObject, Bullet bullet, bool specialAbility, int NPCAngle){
		// Single-player shots need no relay, so nothing is sent outside multiplayer mode.
		if(gc.multiplayerMode){
			// Random.Range with int bounds returns 0..9999. The id travels with every later hit
			// message so the server can find this same bullet in gc.bulletList.
			bullet.bulletNetID = UnityEngine.Random.Range (0, 10000);
			//Attack projectile object
			if (aimObject != null && bullet.bulletType != bulletStatus.Rocket) {
				// Only the host can pass NPCAngle. The Command carries no angle, so the server
				// replays a client's shot with angle 0.
				if (gc.serverPlayer) {
					RpcAttackProjectileObject (aimObject.objectNetID, specialAbility, bullet.bulletNetID, NPCAngle);
				} else {
					CmdAttackProjectileObject (aimObject.objectNetID, specialAbility, bullet.bulletNetID);
				}
				//Attack projectile Position
			} else {

				// Rockets, and shots with no target object, are sent as a world aim point instead
				// of an object id.
				Vector2 aimPosition = Vector2.zero;
				Vector3 helperOriginalPos = bullet.dirHelper.localPosition;
				// Pushes dirHelper 10 local units along its local y axis so its world position
				// becomes a point on the firing line. For example, if the helper's local y points
				// right in world space at unit scale, the aim point lands 10 units to its right.
				bullet.dirHelper.localPosition = new Vector3(helperOriginalPos.x, helperOriginalPos.y+10, helperOriginalPos.z);
				aimPosition = (Vector2) bullet.dirHelper.position;
				// Restores the helper's offset straight away so the bullet's own direction logic
				// still sees its original position.
				bullet.dirHelper.localPosition = helperOriginalPos;

				if (gc.serverPlayer) {
					RpcAttackProjectilePos (aimPosition, specialAbility, bullet.bulletNetID);
				} else {
					CmdAttackProjectilePos (aimPosition, specialAbility, bullet.bulletNetID);
				}


			}

		}
	}
	public void MultAttackProjectileMore(PlayfieldObject aimObject, List<Bullet> bulletList, bool specialAbility){
		if(gc.multiplayerMode){
			// The count is fixed at 3, so bulletList must hold at least three bullets, and any
			// bullets after the third are not synced.
			int amountOfBullets = 3;
			int[] bulletNetIDArray = null;
			bulletNetIDArray = new int[amountOfBullets];
			Vector2[] aimPositionArray = null;
			aimPositionArray = new Vector2[amountOfBullets];

			// Each of the three bullets gets its own random id, copied into the array that is
			// sent.
			for (int i = 0; i < amountOfBullets; i++) {
				bulletList [i].bulletNetID = UnityEngine.Random.Range (0, 10000);
				bulletNetIDArray [i] = bulletList [i].bulletNetID;
			}


			//Attack projectile Position
			for(int i = 0; i < amountOfBullets; i++){



				// Uses the same 10-unit dirHelper probe as the single shot, once per bullet, so
				// each bullet keeps its own spread direction.
				Vector3 helperOriginalPos = bulletList[i].dirHelper.localPosition;
				bulletList[i].dirHelper.localPosition = new Vector3(helperOriginalPos.x, helperOriginalPos.y+10, helperOriginalPos.z);
				aimPositionArray[i] = (Vector2) bulletList[i].dirHelper.position;
				bulletList[i].dirHelper.localPosition = helperOriginalPos;
			}	

			// The arrays stay index-aligned: aimPositionArray[i] belongs to bulletNetIDArray[i].
			if (gc.serverPlayer) {
				RpcAttackProjectilePosMore (aimPositionArray, specialAbility, bulletNetIDArray);
			} else {
				CmdAttackProjectilePosMore (aimPositionArray, specialAbility, bulletNetIDArray);
			}


		}
	}
	//OBJECTS
	public void AttackProjectileObject(NetworkInstanceId attackObjectID, bool specialAbility, int bulletNetID, int NPCAngle){
		// Looks up the target by network instance id in this client's scene. If it is not spawned
		// here, the whole shot is skipped.
		GameObject aimObject = ClientScene.FindLocalObject (attackObjectID);
		if (aimObject != null) {
			PlayfieldObject pfObject = aimObject.GetComponent<PlayfieldObject>();
			agent.melee.attackObject = pfObject;
			// NPCAngle is set only for the duration of Shoot and reset to 0 afterwards, so later
			// shots from this agent are not bent by a stale angle.
			agent.gun.clientNPCAngle = NPCAngle;
			agent.gun.Shoot (specialAbility, bulletNetID);
			// The hold-attack aim point follows the target's position at the moment of firing.
			agent.gun.holdAttackAimPoint = pfObject.tr.position;
			agent.gun.clientNPCAngle = 0;
		}
	}

	/// <summary>
	/// Runs on the server. The server fires its own copy with angle 0 and then rebroadcasts so the
	/// other clients fire too.
	/// </summary>
	[Command]
	public void CmdAttackProjectileObject(NetworkInstanceId attackObjectID, bool specialAbility, int bulletNetID)
	{
		Debug.Log ("CmdAttackProjectileObject " + bulletNetID);
		AttackProjectileObject(attackObjectID, specialAbility, bulletNetID, 0);
		RpcAttackProjectileObject (attackObjectID, specialAbility, bulletNetID, 0);
	}

	[ClientRpc]
	public void RpcAttackProjectileObject(NetworkInstanceId attackObjectID, bool specialAbility, int bulletNetID, int NPCAngle){
		// The owning player fired locally already, and the host fired in the Command or in its own
		// call, so only the remaining clients replay the shot.
		if (!isLocalPlayer && !gc.serverPlayer) {
			AttackProjectileObject(attackObjectID, specialAbility, bulletNetID, NPCAngle);
		}
	}	
	//POSITION
	public void AttackProjectilePos(Vector2 aimPosition, bool specialAbility, int bulletNetID){		
		if(gc.debugMode){
			Debug.Log ("AimPosition: " + aimPosition);
		}
		// Clearing attackObject makes the shot use attackPosition rather than a stale target
		// object.
		agent.melee.attackObject = null;
		agent.melee.attackPosition = aimPosition;
		// With specialAbility set, only a zombie spit is spawned, and only when the agent is named
		// "Zombie" or has the ZombieSpit ability. Any other special ability fires nothing here.
		if(specialAbility){
			if(agent.agentName == "Zombie" || agent.statusEffects.hasSpecialAbility("ZombieSpit")){
				agent.gun.spawnBullet(bulletStatus.ZombieSpit, null, bulletNetID, true);
			}
		}else{
			// Shoot receives the shared bulletNetID so every machine's bullet carries the same id.
			agent.gun.Shoot(specialAbility, bulletNetID);
		}

		agent.gun.holdAttackAimPoint = aimPosition;
	}	
	/// <summary>
	/// Server-side handler for a client's positional shot: it applies the shot locally, then
	/// forwards it to the other clients.
	/// </summary>
	[Command]
	public void CmdAttackProjectilePos(Vector2 aimPosition, bool specialAbility, int bulletNetID)
	{
		Debug.Log ("CmdAttackProjectilePos " + bulletNetID);
		AttackProjectilePos(aimPosition, specialAbility, bulletNetID);
		RpcAttackProjectilePos (aimPosition, specialAbility, bulletNetID);
	}	
	[ClientRpc]
	public void RpcAttackProjectilePos(Vector2 aimPosition, bool specialAbility, int bulletNetID){
		// Uses the same skip rule as the object shot, so each machine fires this shot once.
		if (!isLocalPlayer && !gc.serverPlayer) {
			AttackProjectilePos(aimPosition, specialAbility, bulletNetID);
		}
	}	
	//POSITION MORE
	public void AttackProjectilePosMore(Vector2[] aimPosition, bool specialAbility, int[] bulletNetID){		
		// Only the first position is logged, which assumes a non-empty array.
		if(gc.debugMode){
			Debug.Log ("AimPosition: " + aimPosition[0]);
		}
		agent.melee.attackObject = null;
		// Fills the melee position list and the gun id list pairwise, so bulletNetID must be at
		// least as long as aimPosition.
		for (int i = 0; i < aimPosition.Length; i++) {
			agent.melee.attackPositionList.Add (aimPosition [i]);
			agent.gun.bulletNetIDList.Add (bulletNetID [i]);
		}
		if(specialAbility){
		}else{
			// Shoot is called without an id. Positions and ids are available only through the two
			// lists filled just above.
			agent.gun.Shoot(specialAbility);
		}

		// The lists are cleared right after the volley so the next volley does not reuse these
		// entries.
		agent.gun.bulletNetIDList.Clear ();
		agent.melee.attackPositionList.Clear ();
	}	
	[Command]
	public void CmdAttackProjectilePosMore(Vector2[] aimPosition, bool specialAbility, int[] bulletNetID)
	{
		// Logs only the first id of the volley.
		Debug.Log ("CmdAttackProjectilePosMore " + bulletNetID[0]);
		AttackProjectilePosMore(aimPosition, specialAbility, bulletNetID);
		RpcAttackProjectilePosMore (aimPosition, specialAbility, bulletNetID);
	}	
	[ClientRpc]
	public void RpcAttackProjectilePosMore(Vector2[] aimPosition, bool specialAbility, int[] bulletNetID){
		if (!isLocalPlayer && !gc.serverPlayer) {
			AttackProjectilePosMore(aimPosition, specialAbility, bulletNetID);
		}
	}	
	//StopHoldAttack
	public void StopHoldAttack(){
		// Tells the other machines to stop this agent's hold attack. Nothing is sent in single
		// player.
		if(gc.multiplayerMode){
			if (gc.serverPlayer) {
				RpcStopHoldAttack ();
			} else {
				CmdStopHoldAttack ();
			}
		}
	}

	[Command]
	public void CmdStopHoldAttack(){
		RpcStopHoldAttack ();
		// The server sets its own flag after queuing the Rpc, because the Rpc handler skips the
		// host.
		agent.gun.stopHoldAttack = true;

	}

	[ClientRpc]
	public void RpcStopHoldAttack(){
		// Uses agent.localPlayer rather than isLocalPlayer to skip the owner, who already stopped
		// locally.
		if (!gc.serverPlayer && !agent.localPlayer) {
			agent.gun.stopHoldAttack = true;
		}

	}
	//SEND HOLD ATTACK POINT
	public void SendHoldAttackAimPoint(Vector2 myAimPoint){
		// Shares where a held attack is aimed so remote copies of the agent point the same way.
		if(gc.multiplayerMode){
			if (gc.serverPlayer) {
				RpcSendHoldAttackAimPoint (myAimPoint);
			} else {
				CmdSendHoldAttackAimPoint (myAimPoint);
			}
		}
	}

	[Command]
	public void CmdSendHoldAttackAimPoint(Vector2 myAimPoint){
		RpcSendHoldAttackAimPoint (myAimPoint);
		// The server stores the point itself, because the Rpc handler skips the host.
		agent.gun.holdAttackAimPoint = myAimPoint;

	}

	[ClientRpc]
	public void RpcSendHoldAttackAimPoint(Vector2 myAimPoint){
		// Only the host is excluded here, so the owning client also receives its own point back
		// and overwrites it with the same value.
		if (!gc.serverPlayer) {
			agent.gun.holdAttackAimPoint = myAimPoint;
		}

	}

	//##########THROW ITEM#########
	//THROW
	public void ThrowItem(PlayfieldObject aimObject, bool noMoreLeft, InvItem myItem){
		if(gc.multiplayerMode){
			//Attack projectile object
			if (aimObject != null) {
				// Only the host relays a throw at an object. A client aiming at an object sends
				// nothing from this branch.
				if (gc.serverPlayer) {
					RpcThrowItemAtObject (aimObject.objectNetID);
				}
				//Attack projectile Position
			} else {
				Vector2 aimPosition = Vector2.zero;
				Vector3 helperOriginalPos = agent.melee.meleeContainer2Tr.localPosition;
				// Unlike the bullet probe, this pushes meleeContainer2Tr 10 units along local x,
				// then restores it after reading the world point.
				agent.melee.meleeContainer2Tr.localPosition = new Vector3(helperOriginalPos.x+10, helperOriginalPos.y, helperOriginalPos.z);
				aimPosition = (Vector2) agent.melee.meleeContainer2Tr.position;
				agent.melee.meleeContainer2Tr.localPosition = helperOriginalPos;
				// Throw distance depends on the controls. A keyboard player uses the mouse
				// distance. Otherwise, when the target is attacked toward, the distance is
				// measured to the target image, and failing that the item's own throwDistance is
				// used.
				float myThrowDistance = 0f;
				if (agent.controllerType == "Keyboard") {
					myThrowDistance = agent.movement.GetDistanceMouse (agent.go, agent.agentCamera.actualCamera);
				} else {
					if (agent.target.AttackTowardTarget ()) {
						myThrowDistance = Vector2.Distance (agent.tr.position, agent.targetImage.transform.position);
					} else {
						myThrowDistance = myItem.throwDistance;
					}
				}
				// The host sends only the aim point. A client's Command also carries the item
				// name, id, distance and whether the stack is used up, because the server performs
				// the throw.
				if (gc.serverPlayer) {
					RpcThrowItemAtPos (aimPosition);
				} else {
					CmdThrowItem (myItem.invItemName, aimPosition, myItem.itemNetID, noMoreLeft, myThrowDistance);
				}
			}

		}
	}
	//THROW AT OBJECT
	[ClientRpc]
	public void RpcThrowItemAtObject(NetworkInstanceId attackObjectID){
		if (!isLocalPlayer && !gc.serverPlayer) {
			// Resolves the target on this client and throws at it. The throw is skipped if the
			// target is not spawned here.
			GameObject aimObject = ClientScene.FindLocalObject (attackObjectID);
			if (aimObject != null) {
				PlayfieldObject pfObject = aimObject.GetComponent<PlayfieldObject> ();
				agent.melee.attackObject = pfObject;
				agent.melee.Throw ();
			}
		}
	}	
	//THROW AT POSITION

	[ClientRpc]
	public void RpcThrowItemAtPos(Vector2 aimPosition){
		if (!isLocalPlayer && !gc.serverPlayer) {
			// attackObject is cleared first so Throw aims at attackPosition.
			agent.melee.attackObject = null;
			agent.melee.attackPosition = aimPosition;
			agent.melee.Throw ();
		}
	}	
	//DO THE THROW
	[Command]
	public void CmdThrowItem(string itemName, Vector2 aimPosition, int itemNetID, bool noMoreLeft, float throwDist){
		// The aim point is set before ThrowWeapon so the server-side throw heads toward the
		// client's chosen spot.
		agent.melee.attackPosition = aimPosition;
		Item localItem = agent.inventory.ThrowWeapon(true, false, throwDist, itemName);
		// When the client threw its last one, itemNetID is passed to DestroyItem so that inventory
		// entry goes away on the server.
		if(noMoreLeft){
			DestroyItem(itemNetID);
		}
	}




	//##########MELEE#########
	//MELEE
	//AGENT
	[Command]
	public void CmdMeleeHitAgent(NetworkInstanceId otherAgentNetID, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos){
		// Applies a client-reported melee hit on another agent on the server, with knockback.
		GameObject otherAgentObject = NetworkServer.FindLocalObject (otherAgentNetID);
		if (otherAgentObject != null) {
			Agent otherAgent = otherAgentObject.GetComponent<Agent> ();
			Debug.Log (agent + " - " + otherAgent + " - ");
			// Records this agent as the attacker in three fields before the hit is applied, so
			// damage and kill credit can read it.
			otherAgent.SetJustHitByAgent (agent);
			otherAgent.justHitByAgent2 = agent;
			otherAgent.lastHitByAgent = agent;
			// The target is snapped to the position the client saw, so knockback starts from the
			// same place on the server.
			otherAgent.tr.position = otherAgentPos;
			Vector2 direction = knockToPosition - new Vector2 (otherAgent.tr.position.x, otherAgent.tr.position.y);
			direction.Normalize ();
			// Direction to knockToPosition becomes an angle in degrees, offset by -90 for the
			// rotation. For example, target at (5,0) and knock point (5,5) gives direction (0,1),
			// an angle of 90 and a rotation of z=0.
			float bulletHitBoxAngle = Mathf.Atan2 (direction.y, direction.x) * (180 / Mathf.PI);
			Quaternion rotation = Quaternion.Euler(0f, 0f, bulletHitBoxAngle-90);
			Debug.Log ("Agent KnockToPosition: " + knockToPosition + " - " + knockBackStrength + " - " +otherAgent.tr.position);
			agent.melee.meleeHitbox.HitObject (otherAgent.agentSprite.gameObject, true);
			otherAgent.movement.KnockBackBullet (rotation, knockBackStrength, true, agent);
		}
	}
	//MELEE
	//MELEE
	[Command]
	public void CmdMeleeHitMelee(NetworkInstanceId otherAgentNetID, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos){
		// Same flow as CmdMeleeHitAgent, but the hit lands on the other agent's melee hitbox
		// object, for weapon-against-weapon contact.
		GameObject otherAgentObject = NetworkServer.FindLocalObject (otherAgentNetID);
		if (otherAgentObject != null) {
			Agent otherAgent = otherAgentObject.GetComponent<Agent> ();
			Debug.Log (agent + " - " + otherAgent + " - ");
			otherAgent.SetJustHitByAgent (agent);
			otherAgent.justHitByAgent2 = agent;
			otherAgent.lastHitByAgent = agent;
			otherAgent.tr.position = otherAgentPos;
			Vector2 direction = knockToPosition - new Vector2 (otherAgent.tr.position.x, otherAgent.tr.position.y);
			direction.Normalize ();
			float hitAngle =  Mathf.Atan2 (direction.y, direction.x) * (180 / Mathf.PI);
			Quaternion rotation = Quaternion.Euler(0f, 0f, hitAngle-90);
			Debug.Log ("CmdMeleeHitMelee KnockToPosition: " + knockToPosition + " - " + otherAgent.tr.position);
			agent.melee.meleeHitbox.HitObject (otherAgent.melee.meleeHitbox.gameObject, true);
			otherAgent.movement.KnockBackBullet (rotation, knockBackStrength, true, agent);
		}
	}
	//MELEE
	//MELEE OBJECT REAL
	[Command]
	public void CmdMeleeHitObjectReal(NetworkInstanceId otherObjectNetID){
		// The object is only hit and credited to this agent; objects get no knockback here.
		GameObject otherObjectObject = NetworkServer.FindLocalObject (otherObjectNetID);
		if (otherObjectObject != null) {
			ObjectReal otherObject = otherObjectObject.GetComponent<ObjectReal> ();
			otherObject.lastHitByAgent = agent;
			Debug.Log ("Server CmdMeleeHitObjectReal " + otherObject);
			agent.melee.meleeHitbox.HitObject (otherObject.objectSprite.go, true);
		}
	}
	//MELEE
	//ITEM
	[Command]
	public void CmdMeleeHitItem(NetworkInstanceId itemNetID, Vector2 knockToPosition, int knockBackStrength, Vector2 itemPos){
		// Items get the same snap-to-reported-position, angle and knockback treatment as agents,
		// without attacker tracking.
		GameObject itemObject = NetworkServer.FindLocalObject (itemNetID);
		if (itemObject != null) {
			Item item = itemObject.GetComponent<Item> ();
			item.tr.position = itemPos;
			Vector2 direction = knockToPosition - new Vector2 (item.tr.position.x, item.tr.position.y);
			direction.Normalize ();
			float hitAngle = Mathf.Atan2 (direction.y, direction.x) * (180 / Mathf.PI);
			Quaternion rotation = Quaternion.Euler(0f, 0f, hitAngle-90);
			Debug.Log ("Item KnockToPosition: " + knockToPosition + " - " + item.tr.position);
			agent.melee.meleeHitbox.HitObject (item.objectSprite.go, true);
			item.movement.KnockBackBullet (rotation, knockBackStrength, true, agent);
		}
	}
	//MELEE
	//WALL
	[Command]
	public void CmdMeleeHitWall(Vector2 wallPos){
		// Walls are found by position through tileInfo rather than by network id. If nothing
		// marked "Wall" overlaps the point, nothing happens.
		GameObject wallObject = gc.tileInfo.IsOverlapping (wallPos, "Wall");
		if (wallObject != null) {
			agent.melee.meleeHitbox.HitObject(wallObject, true);
		}
	}
	//MELEE
	//HIT OBJECT FAKE
	[ClientRpc]
	public void RpcMeleeHitObjectFake(NetworkInstanceId objectID){
		// Plays only the visual FakeHit on remote clients. The host and the attacking player are
		// skipped.
		if (!gc.serverPlayer) {
			if (!agent.localPlayer) {
				GameObject meleeObject = ClientScene.FindLocalObject (objectID);
				if (meleeObject != null) {
					PlayfieldObject pfObject = meleeObject.GetComponent<PlayfieldObject> ();

					agent.melee.meleeHitbox.FakeHit (pfObject.objectSprite.go);
				}
			}
		}
	}
	//MELEE
	//AFTERMATH
	[Command]
	public void CmdMeleeHitAftermath(NetworkInstanceId otherAgentNetID, string meleeType){
		// Resolves the victim on the server and runs the hitbox aftermath for the given melee
		// type.
		GameObject otherAgentObject = NetworkServer.FindLocalObject (otherAgentNetID);
		if (otherAgentObject != null) {
			Agent otherAgent = otherAgentObject.GetComponent<Agent> ();
			agent.melee.meleeHitbox.HitAftermath(otherAgent.objectSprite.go, true, otherAgent, meleeType);	
		}
	}
	[ClientRpc]
	public void RpcMeleeHitAftermath(NetworkInstanceId otherAgentNetID, string meleeType){		
		// Unlike the other Rpcs here, this runs only on the attacking player's own non-host
		// client.
		if (!gc.serverPlayer) {
			if (agent.localPlayer) {
				GameObject otherAgentObject = ClientScene.FindLocalObject (otherAgentNetID);
				if (otherAgentObject != null) {
					Agent otherAgent = otherAgentObject.GetComponent<Agent> ();
					agent.melee.meleeHitbox.HitAftermath (otherAgent.objectSprite.go, true, otherAgent, meleeType);	
				}
			}
		}
	}

	//##########BULLET#########
	//BULLET
	[Command]
	public void CmdBulletHitAgent(NetworkInstanceId otherAgentNetID, int bulletNetID, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos){
		// Applies a bullet hit on an agent on the server using the server's copy of the bullet.
		GameObject otherAgentObject = NetworkServer.FindLocalObject (otherAgentNetID);
		if (otherAgentObject != null) {
			Agent otherAgent = otherAgentObject.GetComponent<Agent> ();
			//find proper bullet
			Bullet myBullet = null;
			// Linear search by bulletNetID. The first match wins.
			for(int i=0; i < gc.bulletList.Count; i++){
				if (gc.bulletList[i].bulletNetID == bulletNetID){
					myBullet = gc.bulletList[i];
					break;
				}
			}
			Debug.Log ("CmdBulletHitAgent " + bulletNetID + " - " + myBullet);
			// When no bullet matches, the hit is logged and dropped, with no damage and no
			// knockback.
			if (myBullet != null) {
				otherAgent.SetJustHitByAgent (agent);
				otherAgent.justHitByAgent2 = agent;
				otherAgent.lastHitByAgent = agent;
				otherAgent.tr.position = otherAgentPos;
				Vector3 direction = (Vector3)knockToPosition - new Vector3 (otherAgent.tr.position.x, otherAgent.tr.position.y);
				direction.Normalize ();
				float hitAngle = Mathf.Atan2 (direction.y, direction.x) * (180 / Mathf.PI);
				// The bullet knockback angle is not offset by 90 as the melee one is. For example,
				// direction (1,0) gives 0, so the rotation is z=0.
				Quaternion bulletHitBoxAngle = Quaternion.Euler (0f, 0f, hitAngle);
				myBullet.bulletHitboxScript.HitObject (otherAgent.agentSprite.gameObject, true);
				// A knockBackStrength of 0 skips knockback while the hit still applies.
				if (knockBackStrength != 0) {
					otherAgent.movement.KnockBackBullet (bulletHitBoxAngle, knockBackStrength, true, agent);
				}
			} else {
				Debug.Log("Couldn't find bullet");
			}
		}
	}

	[Command]
	public void CmdBulletHitAgentTickEnd(NetworkInstanceId otherAgentNetID, int bulletNetID, int tickEndDamage, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos){
		// Settles damage at the end of a ticking effect. It runs even when no bullet matches, in
		// which case myBullet is passed on as null.
		GameObject otherAgentObject = NetworkServer.FindLocalObject (otherAgentNetID);
		if (otherAgentObject != null) {
			Agent otherAgent = otherAgentObject.GetComponent<Agent> ();
			//find proper bullet
			Bullet myBullet = null;
			for(int i=0; i < gc.bulletList.Count; i++){
				if (gc.bulletList[i].bulletNetID == bulletNetID){
					myBullet = gc.bulletList[i];
					break;
				}
			}
			Debug.Log ("CmdBulletHitAgentTickEnd " + bulletNetID + " - " + myBullet);
			otherAgent.SetJustHitByAgent (agent);
			otherAgent.justHitByAgent2 = agent;
			otherAgent.lastHitByAgent = agent;
			otherAgent.tr.position = otherAgentPos;
			Vector2 direction = knockToPosition - new Vector2 (otherAgent.tr.position.x, otherAgent.tr.position.y);
			direction.Normalize ();
			float hitAngle = Mathf.Atan2(direction.y, direction.x) * (180/Mathf.PI);
			Quaternion toRotation = Quaternion.Euler(0f, 0f, hitAngle-90);
			// The flag is cleared before TickEndAftermath runs on the server.
			otherAgent.tickEndDamageFromClient = false;
			otherAgent.TickEndAftermath (otherAgent, tickEndDamage, agent, myBullet, toRotation);
		}
	}

	[Command]
	public void CmdBulletHitObjectReal(NetworkInstanceId otherObjectNetID, int bulletNetID){
		// Credits this agent and applies the bullet hit to the object, only when the bullet is
		// found.
		GameObject otherObjectObject = NetworkServer.FindLocalObject (otherObjectNetID);
		if (otherObjectObject != null) {
			ObjectReal otherObject = otherObjectObject.GetComponent<ObjectReal> ();
			Bullet myBullet = null;
			for(int i=0; i < gc.bulletList.Count; i++){
				if (gc.bulletList[i].bulletNetID == bulletNetID){
					myBullet = gc.bulletList[i];
					break;
				}
			}
			Debug.Log ("CmdBulletHitObjectReal " + bulletNetID + " - " + myBullet);
			if(myBullet != null){
				otherObject.lastHitByAgent = agent;
				myBullet.bulletHitboxScript.HitObject (otherObject.objectSprite.go, true);
			}
		}
	}
	//BULLET ITEMS
	[Command]
	public void CmdBulletHitItem(NetworkInstanceId itemNetID, int bulletNetID){
		// Bullet hit on an item. It is silently skipped if either the item or the bullet is
		// missing.
		GameObject itemObject = NetworkServer.FindLocalObject (itemNetID);
		if (itemObject != null) {
			Item item = itemObject.GetComponent<Item> ();
			Bullet myBullet = null;
			for(int i=0; i < gc.bulletList.Count; i++){
				if (gc.bulletList[i].bulletNetID == bulletNetID){
					myBullet = gc.bulletList[i];
					break;
				}
			}
			if(myBullet != null){
				myBullet.bulletHitboxScript.HitObject (item.objectSprite.go, true);
			}
		}
	}
	//BULLET FIRE
	[Command]
	public void CmdBulletHitFire(NetworkInstanceId fireNetID, int bulletNetID){
		// Bullet hit on a fire. When the bullet is already gone, the fire is still put out
		// directly.
		GameObject fireObject = NetworkServer.FindLocalObject (fireNetID);
		if (fireObject != null) {
			Fire fire = fireObject.GetComponent<Fire> ();
			Bullet myBullet = null;
			for(int i=0; i < gc.bulletList.Count; i++){
				if (gc.bulletList[i].bulletNetID == bulletNetID){
					myBullet = gc.bulletList[i];
					break;
				}
			}
			Debug.Log ("CmdBulletHitFire " + bulletNetID + " - " + myBullet + " - " + fireNetID + " - " + fire);
			if(myBullet != null){
				myBullet.bulletHitboxScript.HitObject (fire.go, true);
			}else if(fire != null){
				// puttingOutFire is set before DestroyMe so the fire's removal is treated as being
				// put out.
				fire.puttingOutFire = true;
				fire.DestroyMe ();
			}
		}
	}
	//BULLET WALL

	[Command]
	public void CmdBulletHitWall(NetworkInstanceId wallNetID, int bulletNetID){
		// Bullet walls are resolved by network id, whereas melee walls are resolved by position.
		GameObject wallObject = NetworkServer.FindLocalObject (wallNetID);
		if (wallObject != null) {
			//find proper bullet
			Bullet myBullet = null;
			for(int i=0; i < gc.bulletList.Count; i++){
				if (gc.bulletList[i].bulletNetID == bulletNetID){
					myBullet = gc.bulletList[i];
					break;
				}
			}
			if(myBullet != null){
				myBullet.bulletHitboxScript.HitObject (wallObject, true);
			}
		}
	}
	//AGENT
	[Command]
	public void CmdAgentTouchAgent(NetworkInstanceId otherAgentID){
		// Plain body contact between agents, with no knockback.
		GameObject otherAgentObject = NetworkServer.FindLocalObject (otherAgentID);
		if (otherAgentObject != null) {
			Agent otherAgent = otherAgentObject.GetComponent<Agent> ();
			agent.agentHitboxScript.HitAgent(otherAgent.objectSprite.go, true);
		}
	}
	[Command]
	public void CmdAgentTouchAgent2(NetworkInstanceId otherAgentID, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos){
		GameObject otherAgentObject = NetworkServer.FindLocalObject (otherAgentID);
		if (otherAgentObject != null) {
			Agent otherAgent = otherAgentObject.GetComponent<Agent> ();
			otherAgent.tr.position = otherAgentPos;
			Vector3 direction = knockToPosition - new Vector2 (otherAgent.tr.position.x, otherAgent.tr.position.y);
			direction.Normalize ();
			float hitAngle = Mathf.Atan2 (direction.y, direction.x) * (180 / Mathf.PI);
			Quaternion toRotation = Quaternion.Euler(0f, 0f, hitAngle-90);
			agent.agentHitboxScript.HitAgent(otherAgent.objectSprite.go, true);
			otherAgent.movement.KnockBackBullet(toRotation, knockBackStrength, true, agent);
		}
	}
	[Command]
	public void CmdAgentTouchAgent3(NetworkInstanceId otherAgentID, Vector2 knockToPosition, int knockBackStrength, Vector2 otherAgentPos, float specificAngle){
		GameObject otherAgentObject = NetworkServer.FindLocalObject (otherAgentID);
		if (otherAgentObject != null) {
			Agent otherAgent = otherAgentObject.GetComponent<Agent> ();
			otherAgent.tr.position = otherAgentPos;
			Vector3 direction = knockToPosition - new Vector2 (otherAgent.tr.position.x, otherAgent.tr.position.y);
			direction.Normalize ();
			float hitAngle = Mathf.Atan2 (direction.y, direction.x) * (180 / Mathf.PI);
			Quaternion toRotation = Quaternion.Euler(0f, 0f, hitAngle-90);
			agent.agentHitboxScript.HitAgent(otherAgent.objectSprite.go, true);
			otherAgent.movement.KnockBackSpecificAngleFromPoint(toRotation, knockBackStrength, specificAngle, agent);
		}
	}

	//##########MELEE OBJECT SPECIAL ABILITIES#########
	//DESTROYING SIMPLE OBJECT
	//Simple Object
	public void DestroyObjectSimple(ObjectReal myObjectReal){
		// Identifies the object by its position rather than by a network id. No multiplayerMode
		// check is done here.
		if (gc.serverPlayer) {
			RpcDestroyObjectSimple ((Vector2)myObjectReal.tr.position);
		} else {
			CmdDestroyObjectSimple ((Vector2)myObjectReal.tr.position);
		}
	}
	//Simple Object
	[Command]
	public void CmdDestroyObjectSimple(Vector2 objectPos){
		// Every object at that position is destroyed, not just the first. Unity's Vector2 ==
		// tolerates tiny float differences.
		for(int i = 0; i < gc.objectRealList.Count; i++){
			if (new Vector2 (gc.objectRealList [i].tr.position.x, gc.objectRealList [i].tr.position.y) == objectPos) {
				gc.objectRealList [i].DestroyMe ();
			}
		}
	}	
	//Simple Object
	[ClientRpc]
	public void RpcDestroyObjectSimple(Vector2 objectPos){		
		if (!gc.serverPlayer) {
			for(int i = 0; i < gc.objectRealList.Count; i++){
				// Already destroyed objects are skipped, so a repeated message does not destroy an
				// object twice.
				if (new Vector2 (gc.objectRealList [i].tr.position.x, gc.objectRealList [i].tr.position.y) == objectPos && !gc.objectRealList[i].destroyed) {
					// The flag is set before DestroyMe so the destruction is marked as a
					// simple-object one.
					gc.objectRealList [i].destroyedSimpleObject = true;
					gc.objectRealList [i].DestroyMe ();
				}
			}
		}
	}	 	
//##########MELEE OBJECT SPECIAL ABILITIES END#########

	private static int kRpcRpcMeleeHitObjectFake;
	/// <summary>
	/// Message id written into the header by CallRpcMeleeHitAftermath to name that Rpc.
	/// </summary>
	private static int kRpcRpcMeleeHitAftermath;
	/// <summary>
	/// Each Command in this file has one id field named after it. Together with
	/// kRpcRpcMeleeHitObjectFake these are the message ids for this partial class.
	/// </summary>
	private static int kCmdCmdThrowItem;
	private static int kCmdCmdStopHoldAttack;
	private static int kCmdCmdSendHoldAttackAimPoint;
	private static int kCmdCmdMeleeHitWall;
	private static int kCmdCmdMeleeHitObjectReal;
	private static int kCmdCmdMeleeHitMelee;
	private static int kCmdCmdMeleeHitItem;
	private static int kCmdCmdMeleeHitAgent;
	private static int kCmdCmdMeleeHitAftermath;
	private static int kCmdCmdDestroyObjectSimple;
	private static int kCmdCmdBulletHitWall;
	private static int kCmdCmdBulletHitObjectReal;
	private static int kCmdCmdBulletHitItem;
	private static int kCmdCmdBulletHitFire;
	private static int kCmdCmdBulletHitAgentTickEnd;
	private static int kCmdCmdBulletHitAgent;
	private static int kCmdCmdAttackProjectilePosMore;
	private static int kCmdCmdAttackProjectilePos;
	private static int kCmdCmdAttackProjectileObject;
	private static int kCmdCmdAgentTouchAgent3;
	private static int kCmdCmdAgentTouchAgent2;
	private static int kCmdCmdAgentTouchAgent;

	/// <summary>
	/// Each Invoke handler refuses to run unless the server is active. It then casts to ObjectMult
	/// and reads the arguments in the exact order of the Command's parameters.
	/// </summary>
	protected static void InvokeCmdCmdAgentTouchAgent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdAgentTouchAgent called on client.");
			return;
		}
		((ObjectMult)obj).CmdAgentTouchAgent(reader.ReadNetworkId());
	}

	/// <summary>
	/// Ints arrive as packed unsigned values and are cast back to int, and the two Vector2 reads
	/// are the knock point and then the target position.
	/// </summary>
	protected static void InvokeCmdCmdAgentTouchAgent2(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdAgentTouchAgent2 called on client.");
			return;
		}
		((ObjectMult)obj).CmdAgentTouchAgent2(reader.ReadNetworkId(), reader.ReadVector2(), (int)reader.ReadPackedUInt32(), reader.ReadVector2());
	}

	/// <summary>
	/// The trailing float is specificAngle.
	/// </summary>
	protected static void InvokeCmdCmdAgentTouchAgent3(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdAgentTouchAgent3 called on client.");
			return;
		}
		((ObjectMult)obj).CmdAgentTouchAgent3(reader.ReadNetworkId(), reader.ReadVector2(), (int)reader.ReadPackedUInt32(), reader.ReadVector2(), reader.ReadSingle());
	}

	/// <summary>
	/// Reads three arguments, with no NPCAngle, matching the Command.
	/// </summary>
	protected static void InvokeCmdCmdAttackProjectileObject(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdAttackProjectileObject called on client.");
			return;
		}
		((ObjectMult)obj).CmdAttackProjectileObject(reader.ReadNetworkId(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32());
	}

	protected static void InvokeCmdCmdAttackProjectilePos(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdAttackProjectilePos called on client.");
			return;
		}
		((ObjectMult)obj).CmdAttackProjectilePos(reader.ReadVector2(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// Both arrays are read with array reader helpers, in the order positions, flag, ids.
	/// </summary>
	protected static void InvokeCmdCmdAttackProjectilePosMore(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdAttackProjectilePosMore called on client.");
			return;
		}
		((ObjectMult)obj).CmdAttackProjectilePosMore(Unity.GeneratedNetworkCode._ReadArrayVector2_None(reader), reader.ReadBoolean(), Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader));
	}

	/// <summary>
	/// Read order: target id, bullet id, knock point, strength, target position.
	/// </summary>
	protected static void InvokeCmdCmdBulletHitAgent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdBulletHitAgent called on client.");
			return;
		}
		((ObjectMult)obj).CmdBulletHitAgent(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32(), reader.ReadVector2(), (int)reader.ReadPackedUInt32(), reader.ReadVector2());
	}

	/// <summary>
	/// The second packed value is tickEndDamage, read before the knock data.
	/// </summary>
	protected static void InvokeCmdCmdBulletHitAgentTickEnd(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdBulletHitAgentTickEnd called on client.");
			return;
		}
		((ObjectMult)obj).CmdBulletHitAgentTickEnd(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadVector2(), (int)reader.ReadPackedUInt32(), reader.ReadVector2());
	}

	/// <summary>
	/// Target id, then bullet id. The item, object and wall handlers below share this layout.
	/// </summary>
	protected static void InvokeCmdCmdBulletHitFire(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdBulletHitFire called on client.");
			return;
		}
		((ObjectMult)obj).CmdBulletHitFire(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
	}

	protected static void InvokeCmdCmdBulletHitItem(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdBulletHitItem called on client.");
			return;
		}
		((ObjectMult)obj).CmdBulletHitItem(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
	}

	protected static void InvokeCmdCmdBulletHitObjectReal(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdBulletHitObjectReal called on client.");
			return;
		}
		((ObjectMult)obj).CmdBulletHitObjectReal(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
	}

	protected static void InvokeCmdCmdBulletHitWall(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdBulletHitWall called on client.");
			return;
		}
		((ObjectMult)obj).CmdBulletHitWall(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// Only the object's position is sent.
	/// </summary>
	protected static void InvokeCmdCmdDestroyObjectSimple(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdDestroyObjectSimple called on client.");
			return;
		}
		((ObjectMult)obj).CmdDestroyObjectSimple(reader.ReadVector2());
	}

	/// <summary>
	/// The melee type is sent as a string.
	/// </summary>
	protected static void InvokeCmdCmdMeleeHitAftermath(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdMeleeHitAftermath called on client.");
			return;
		}
		((ObjectMult)obj).CmdMeleeHitAftermath(reader.ReadNetworkId(), reader.ReadString());
	}

	/// <summary>
	/// The melee agent, item and melee-on-melee handlers share one layout: id, knock point,
	/// strength, position.
	/// </summary>
	protected static void InvokeCmdCmdMeleeHitAgent(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdMeleeHitAgent called on client.");
			return;
		}
		((ObjectMult)obj).CmdMeleeHitAgent(reader.ReadNetworkId(), reader.ReadVector2(), (int)reader.ReadPackedUInt32(), reader.ReadVector2());
	}

	protected static void InvokeCmdCmdMeleeHitItem(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdMeleeHitItem called on client.");
			return;
		}
		((ObjectMult)obj).CmdMeleeHitItem(reader.ReadNetworkId(), reader.ReadVector2(), (int)reader.ReadPackedUInt32(), reader.ReadVector2());
	}

	protected static void InvokeCmdCmdMeleeHitMelee(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdMeleeHitMelee called on client.");
			return;
		}
		((ObjectMult)obj).CmdMeleeHitMelee(reader.ReadNetworkId(), reader.ReadVector2(), (int)reader.ReadPackedUInt32(), reader.ReadVector2());
	}

	/// <summary>
	/// Only the object id is sent.
	/// </summary>
	protected static void InvokeCmdCmdMeleeHitObjectReal(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdMeleeHitObjectReal called on client.");
			return;
		}
		((ObjectMult)obj).CmdMeleeHitObjectReal(reader.ReadNetworkId());
	}

	/// <summary>
	/// Only the wall position is sent.
	/// </summary>
	protected static void InvokeCmdCmdMeleeHitWall(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdMeleeHitWall called on client.");
			return;
		}
		((ObjectMult)obj).CmdMeleeHitWall(reader.ReadVector2());
	}

	/// <summary>
	/// Only the aim point is sent.
	/// </summary>
	protected static void InvokeCmdCmdSendHoldAttackAimPoint(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdSendHoldAttackAimPoint called on client.");
			return;
		}
		((ObjectMult)obj).CmdSendHoldAttackAimPoint(reader.ReadVector2());
	}

	/// <summary>
	/// Carries no arguments.
	/// </summary>
	protected static void InvokeCmdCmdStopHoldAttack(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdStopHoldAttack called on client.");
			return;
		}
		((ObjectMult)obj).CmdStopHoldAttack();
	}

	/// <summary>
	/// Read order matches CmdThrowItem: name, aim point, item id, used-up flag, distance.
	/// </summary>
	protected static void InvokeCmdCmdThrowItem(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdThrowItem called on client.");
			return;
		}
		((ObjectMult)obj).CmdThrowItem(reader.ReadString(), reader.ReadVector2(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), reader.ReadSingle());
	}

	/// <summary>
	/// Builds and sends the Rpc from the server only. It refuses to run when no server is active.
	/// </summary>
	public void CallRpcMeleeHitAftermath(NetworkInstanceId otherAgentNetID, string meleeType)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcMeleeHitAftermath called on client.");
			return;
		}
		// Writes two fixed header values, the Rpc's id, this object's netId, and then the
		// arguments in parameter order before sending on channel 0.
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcMeleeHitAftermath);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(otherAgentNetID);
		networkWriter.Write(meleeType);
		SendRPCInternal(networkWriter, 0, "RpcMeleeHitAftermath");
	}

	/// <summary>
	/// Client-side entry that unpacks the id and melee type and runs the Rpc. It refuses to run
	/// when no client is active.
	/// </summary>
	protected static void InvokeRpcRpcMeleeHitAftermath(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcMeleeHitAftermath called on server.");
			return;
		}
		((ObjectMult)obj).RpcMeleeHitAftermath(reader.ReadNetworkId(), reader.ReadString());
	}

	/// <summary>
	/// Same layout as CallRpcMeleeHitAftermath, with the object id as the only argument.
	/// </summary>
	public void CallRpcMeleeHitObjectFake(NetworkInstanceId objectID)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcMeleeHitObjectFake called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcMeleeHitObjectFake);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(objectID);
		SendRPCInternal(networkWriter, 0, "RpcMeleeHitObjectFake");
	}

	/// <summary>
	/// Unpacks the object id and runs the fake-hit Rpc on a client.
	/// </summary>
	protected static void InvokeRpcRpcMeleeHitObjectFake(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcMeleeHitObjectFake called on server.");
			return;
		}
		((ObjectMult)obj).RpcMeleeHitObjectFake(reader.ReadNetworkId());
	}
}
