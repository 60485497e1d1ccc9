/*
 * Initializes an agent when it enters play and supplies the helpers that finish setup once level
 * data, a network ID or the local player exist. StartReal runs in a fixed order: it records
 * position, then in multiplayer handles host and player registration, two-way relationships,
 * visibility and colliders. It then loads dialogue once per session, sets identifiers, clears
 * targets, builds stats, creates a health or operating bar, and starts network polling and the AI
 * brain. Most steps sit in their own try/catch that logs a numbered error and carries on, so one
 * failed step does not stop the rest. Several coroutines poll each frame on gc flags or fields
 * before acting, and RecycleStart reruns the start path a frame later for a reused agent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;

public partial class Agent : PlayfieldObject {

	/// <summary>
	/// Sets currentlySettingUpStats for its whole run and clears it just before setting
	/// didStartReal. Anything reading those two flags can tell an agent that is mid-setup from one
	/// that has finished.
	/// </summary>
	public void StartReal () {

		originalLocation = tr.position;
		curPosition = tr.position;

		currentlySettingUpStats = true;

		// CLIENT DETAILS
		if (gc.multiplayerMode){

			// The same netId is read again further down for every non-player agent, on server and
			// clients alike.
			objectNetID = GetComponent<NetworkIdentity>().netId;
		
			if (objectMult.hostPlayer){
				gc.hostPlayer = this;
			}

			// SERVER START STUFF
			if (gc.serverPlayer && gc.multiplayerMode && localPlayer){
				
				// The coroutine runs on objectMult rather than on this agent. Only the server's
				// own local player starts these waits, so they run once per session host.
				try {
					objectMult.StartCoroutine(objectMult.WaitForEveryoneToFinishLevel());
					objectMult.WaitForEveryoneToDie();
				} catch {
					Debug.LogError("Agent Initialization Error 1");
				}

			}
		
			if (!gc.serverPlayer){

				// A nonzero playerColor marks a networked player. The Contains check keeps a
				// client from adding the same agent twice when it is set up again.
				if (playerColor != 0){
					if (!gc.playerAgentList.Contains(this)){
						gc.playerAgentList.Add(this);
					}
				}
			
				// Derives the player slot from the colour; for example, playerColor 1 gives
				// isPlayer 3. This runs only while isPlayer is still 0, so a slot that is already
				// assigned is not overwritten.
				if (playerUniqueID.Contains("Playerr") && isPlayer == 0){
					isPlayer = playerColor + 2;
					name = playerUniqueID;
				}
			
				// Remember - relationships are both ways, so by doing each relationship twice - once for agentlist - and once for specific agent lists - both sides are made
				
				if (name != "DummyAgent"){
				
					// Each relationship step has its own try, so a failure in the first list setup
					// still lets the second list and the per-agent pairs be built.
					try {
						relationships.SetupRelationshipList();
					} catch {
						Debug.LogError("Agent Initialization Error 2a " + this);
					}
				
					try {
						relationships.SetupRelationshipList2();
					} catch {
						Debug.LogError("Agent Initialization Error 2b " + this);
					}
				
					try {
					
						int i;
						// Pairs this agent with every other agent in gc.agentList in both
						// directions and skips itself. Each direction has its own try, so one bad
						// pair only logs 2d or 2e. The outer 2c catch covers failures outside
						// those calls.
						for (i = 0; i < gc.agentList.Count; i++){
						
							Agent agentCur = gc.agentList[i];
						
							if (this != agentCur){
								try {
									relationships.SetupRelationshipOriginal(agentCur);
								} catch {
									Debug.LogError("Agent Initialization Error 2d " + this + " - " + agentCur);
								}
								try {
									agentCur.relationships.SetupRelationshipOriginal(this);
								} catch {
									Debug.LogError("Agent Initialization Error 2e " + this + " - " + agentCur);
								}
							}

						}
					
					} catch {
						Debug.LogError("Agent Initialization Error 2c " + this);
					}

				}
				
				
				// Invisible/Intangible if waiting for everyone to arrive before starting level
				if (objectMultExtra.notReadyToEnterLevel){
				
					// Agents still waiting for everyone to arrive are both hidden and given the
					// disappear effect until the level starts.
					try {
						SetInvisible(true);
						statusEffects.Disappear(true);
					} catch {
						Debug.LogError("Agent Initialization Error 3");
					}
				
				}
				
				// Dead Agents can't obstruct bullets
				if (dead && !teleporting && fellInHole == false){
					// A dead agent that is neither teleporting nor fell into a hole lets bullets
					// through.
					bulletsCanPass = true;
				}

				// Hidden Bodies - old method
				if (objectMultExtra.hidden){
					agentHitboxScript.shadow.GetComponent<MeshRenderer>().enabled = false;
				}
			
				// Spawn Effects
				if (objectMultExtra.effectsOnSpawn){
					// The spawn particle and sound play only for non-player agents, those with
					// playerColor 0.
					if (playerColor == 0){
						SpawnParticleEffect("Spawn", tr.position);
						gc.audioHandler.Play(this, "Spawn");
					}
				}

				if (dead){

					gun.HideGun();
					melee.HideMelee();

				}
			
			}
			
			// Server can handle the disappear for people waiting to die in a hole (just arrived in level), but clients need to be told to do it in this manner
			if (disappeared && dead){
				try {
					StartCoroutine(statusEffects.DisappearOnClient());
				} catch {
					Debug.LogError("Agent Initialization Error 4");
				}
			}
		
		}

		// CLIENT DETAILS - ALL MULTIPLAYER AGENTS AS SERVER AND CLIENT
		if (gc.multiplayerMode && isPlayer == 0){

			// Non-player agents have localPlayerAuthority turned off, so their NetworkIdentity
			// does not take authority from a client.
			try {
				objectNetID = GetComponent<NetworkIdentity>().netId;
				GetComponent<NetworkIdentity>().localPlayerAuthority = false;
			} catch {
				Debug.LogError("Agent Initialization Error 5");
			}

		}
	
		// PLAYERS: CLIENTS DON'T SEND THOSE BASTARDS TO THE SERVER, SERVER DOESN'T SEND HIS OWN
		if (gc.multiplayerMode){

			try {

				// On the server, only remote players lose their collider. On a client, every agent
				// except the local player loses it, NPCs included.
				if (gc.serverPlayer && !localPlayer && isPlayer != 0){

					agentCollider.enabled = false;

				} else if (!gc.serverPlayer && !localPlayer){

					agentCollider.enabled = false;

				}
		
			} catch {
				Debug.LogError("Agent Initialization Error 6");
			}

		}
	
		if (gc.multiplayerMode){

			// An unnamed or default-named clone gets an identity and a slot of player count plus
			// 2; for example, two listed players give 4.
			if (name == "Agent(Clone)" || name == string.Empty){
				try {
					SetIdentity ();
					gc.AddMultPlayerDetails(gameObject, gc.playerAgentList.Count + 2);
				} catch {
					Debug.LogError("Agent Initialization Error 7");
				}
			}
		
		}

		// DIALOGUE       -       Sets up ALL dialogue objects - used for quests, bios, and dialogue text
		if (!gc.sessionDataBig.loadedDialogue && agentID != 0){
			// The session-wide flag is set only after LoadDialogue returns without throwing. If it
			// fails, the next agent with a nonzero agentID tries again.
			try {
				LoadDialogue ();
				gc.sessionDataBig.loadedDialogue = true;
			} catch {
				Debug.LogError("Agent Initialization Error 8");
			}
		}
	
		// Lets this item have all the assets it needs / like name and description
		try {
			description = gc.nameDB.GetName(agentName, "Description");
		} catch {
			Debug.LogError("Agent Initialization Error 9");
		}
		
		// Object agents skip identifier sprites, the just-hit wait and the reset of the arrest,
		// bite and employer links.
		if (!objectAgent){
		
			// Player Identifier
			try {

				tk2dSprite identifierSpr = playerIdentifier.GetComponent<tk2dSprite>();

				// Players
				if (isPlayer > 0){
					if (gc.coopMode || gc.fourPlayerMode){
						if (isPlayer == 1){
							identifierSpr.SetSprite (identifierSpr.GetSpriteIdByName ("PlayerIdentifier1"));
						} else if (isPlayer == 2){
							identifierSpr.SetSprite (identifierSpr.GetSpriteIdByName ("PlayerIdentifier2"));
						} else if (isPlayer == 3){
							identifierSpr.SetSprite (identifierSpr.GetSpriteIdByName ("PlayerIdentifier3"));
						} else if (isPlayer == 4){
							identifierSpr.SetSprite (identifierSpr.GetSpriteIdByName ("PlayerIdentifier4"));
						} else if (isPlayer == 5){
							identifierSpr.SetSprite (identifierSpr.GetSpriteIdByName ("PlayerIdentifier4"));
						}
					} else if (gc.multiplayerMode){
						StartCoroutine(WaitToSetPlayerIdentifier());
					} else {

						if (gc.sessionDataBig.showPlayerIdentifier){
							identifierSpr.SetSprite (identifierSpr.GetSpriteIdByName ("PlayerIdentifier1"));
						} else {
							identifierSpr.gameObject.SetActive(false);
						}

					}
				// Enemies
				} else {

					identifierSpr.gameObject.SetActive(false);

				}

			} catch {
				Debug.LogError("Agent Initialization Error 10");
			}
		
			try {
				// The coroutine waits until gc.dummyAgent exists before setting it as the last
				// agent to hit this one.
				StartCoroutine(GetJustHitByAgentWhenPossible());
			} catch {
				Debug.LogError("Agent Initialization Error 11");
			}
		
			try {
				SetGettingArrestedByAgent(null);
				SetGettingBitByAgent(null);
				SetEmployer(null);
				SetPreviousEmployer(null);
				SetFormerEmployer(null);
			} catch {
				Debug.LogError("Agent Initialization Error 12");
			}
		
		}

		// QUEST OBJECT / Starts quest object tracking and sets up quests in StartQuestStatus
		if (isPlayer != 0){
			// Quest status is set only for players, and only after the level's early load has
			// finished.
			StartCoroutine(SetBigQuestStatus());
		}
					
		// RESETS
		interest = null;
		patrolPointInterest = null;
		danger = null;
		curQuest = null;
		questGiverQuest = null;
		questEnderQuest = null;
		killForQuest = null;
		rescueForQuest = null;
		
		// OBJECT AGENT - base agent for objects - has inactive/removed rigidbodies and colliders
		if (agentName == "ObjectAgent" || agentName == "Hologram"){
		
			if (!objectAgent){
				GetComponent<Rigidbody2D>().isKinematic = true;
				spr.GetComponent<BoxCollider2D>().enabled = false;
				agentItemColliderTr.GetComponent<BoxCollider2D>().enabled = false;
				melee.meleeHitbox.GetComponent<BoxCollider2D>().enabled = false;
			}
		
			bulletsCanPass = true;
			meleeCanPass = true;
		}
	
		// Sets up all Agent stats (doesn't always have to set up stats - for example LoadAgent sets them up later)
		if (!setupStats && !objectAgent){
			SetupAgentStats (string.Empty);
		}

		// AGENT HEALTH BAR -            Prefab always exists on an agent no matter what, but only has a capable health bar if local and not playeragent (playeragents can't have health bars or they wouldn't be invisible)
		if (isPlayer == 0 || !localPlayer){
			GameObject newHealthBar = Instantiate(gc.spawnerMain.agentHealthBarPrefab, tr.position, Quaternion.Euler(0,0,0), gc.agentHealthBarNest.transform);
			AgentHealthBar healthBarScript = newHealthBar.GetComponent<AgentHealthBar>();
			healthBarScript.agent = this;
			healthBarScript.playfieldObject = this;
			agentHealthBar = healthBarScript;
		} else {
			GameObject newHealthBar = Instantiate(gc.spawnerMain.operatingBarPrefab, tr.position, Quaternion.Euler (0, 0, 0));
			OperatingBar healthBarScript = newHealthBar.GetComponent<OperatingBar>();

			// Player Health Bars - Unity Maintains the Scale impact from Parents - so "0.12" scale parent as "Scaler" will make all children bars 0.12 scale - this allows us to fix the rotation and whatnot to faciliate an IsLocalPlayer rotation
			// Also - sets parent to the player 1's canvas
			if (!gc.coopMode && !gc.fourPlayerMode){
				newHealthBar.transform.SetParent(gc.operatingBarNest.transform);
			} else if (isPlayer == 1){
				newHealthBar.transform.SetParent(gc.worldSpaceGUIP1Tr.transform.Find("Scaler").transform.Find("OperatingBarNest"));
				newHealthBar.layer = 1;
			} else if (isPlayer == 2){
				newHealthBar.transform.SetParent(gc.worldSpaceGUIP2Tr.transform.Find("Scaler").transform.Find("OperatingBarNest"));
				newHealthBar.layer = 2;
			} else if (gc.fourPlayerMode){
				if (isPlayer == 3){
					newHealthBar.transform.SetParent(gc.worldSpaceGUIP3Tr.transform.Find("Scaler").transform.Find("OperatingBarNest"));
					newHealthBar.layer = 2;
				} else if (isPlayer == 4){
					newHealthBar.transform.SetParent(gc.worldSpaceGUIP4Tr.transform.Find("Scaler").transform.Find("OperatingBarNest"));
					newHealthBar.layer = 2;
				}
			}
			
			// Both references point back to this agent. The agent keeps the bar in operatingBar,
			// not agentHealthBar, so the later health bar step skips local players.
			healthBarScript.agent = this;
			healthBarScript.playfieldObject = this;
			operatingBar = healthBarScript;


			// PLAYER INDICATOR
			GameObject newPlayerIndicator = Instantiate(gc.spawnerMain.playerIndicatorPrefab, tr.position, Quaternion.Euler(0,0,0), gc.playerIndicatorNest.transform);
			PlayerIndicator playerIndicatorScript = newPlayerIndicator.GetComponent<PlayerIndicator>();
			playerIndicatorScript.agent = this;
			playerIndicatorScript.playfieldObject = this;
			playerIndicator = playerIndicatorScript;


			// Online, the indicator is styled by playerColor and shows playerUniqueID. Offline, it
			// is styled by isPlayer and shows a localized name. Any slot other than 2 to 4 falls
			// back to the player 1 style.
			if (gc.multiplayerMode){
			
				if (playerColor == 1){

					playerIndicator.transform.Find("Text").GetComponent<Text>().color = Color.cyan;
					playerIndicator.transform.Find("Text").GetComponent<Text>().text = playerUniqueID;
					playerIndicator.transform.Find("Image").GetComponent<Image>().sprite = gr.minimapImages[8];

				} else if (playerColor == 2){

					playerIndicator.transform.Find("Text").GetComponent<Text>().color = Color.green;
					playerIndicator.transform.Find("Text").GetComponent<Text>().text = playerUniqueID;
					playerIndicator.transform.Find("Image").GetComponent<Image>().sprite = gr.minimapImages[10];

				} else if (playerColor == 3){

					playerIndicator.transform.Find("Text").GetComponent<Text>().color = Color.magenta;
					playerIndicator.transform.Find("Text").GetComponent<Text>().text = playerUniqueID;
					playerIndicator.transform.Find("Image").GetComponent<Image>().sprite = gr.minimapImages[9];

				} else if (playerColor == 4){

					playerIndicator.transform.Find("Text").GetComponent<Text>().color = Color.yellow;
					playerIndicator.transform.Find("Text").GetComponent<Text>().text = playerUniqueID;
					playerIndicator.transform.Find("Image").GetComponent<Image>().sprite = gr.minimapImages[7];

				}
							
			// STANDARD / COOP	
			} else {
				if (isPlayer == 2){
				
					playerIndicator.transform.Find("Text").GetComponent<Text>().color = Color.green;
					playerIndicator.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Player2", "Interface");
					playerIndicator.transform.Find("Image").GetComponent<Image>().sprite = gr.minimapImages[10];
				
				} else if (isPlayer == 3){
				
					playerIndicator.transform.Find("Text").GetComponent<Text>().color = Color.magenta;
					playerIndicator.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Player3", "Interface");
					playerIndicator.transform.Find("Image").GetComponent<Image>().sprite = gr.minimapImages[9];
				
				} else if (isPlayer == 4){
				
					playerIndicator.transform.Find("Text").GetComponent<Text>().color = Color.yellow;
					playerIndicator.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Player4", "Interface");
					playerIndicator.transform.Find("Image").GetComponent<Image>().sprite = gr.minimapImages[7];
				
				} else {
				
					playerIndicator.transform.Find("Text").GetComponent<Text>().color = Color.cyan;
					playerIndicator.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Player1", "Interface");
					playerIndicator.transform.Find("Image").GetComponent<Image>().sprite = gr.minimapImages[8];
				}
			}
			
			
		}

		// CLIENT DETAILS - SETS ACTIVE AND INCLUDES RPCS
		if (gc.multiplayerMode){

			// The local player sends rotation every 0.1 s after a 0.01 s delay, and only clients
			// also send walking. The server repeats the rotation call for agents that are not
			// local to it.
			if (isLocalPlayer) {
				objectMult.InvokeRepeating("ProvideRotationToServer", 0.01f, 0.1f);
				
				if (!gc.serverPlayer){
					objectMult.InvokeRepeating("ProvideWalkingToServer", 0.01f, 0.1f);
				}

				Debug.Log ("UNIQUEID: " + playerUniqueID + " - " + playerColor);
				objectMult.SendChatAnnouncement ("JoinedGame", playerUniqueID, string.Empty);
			} else {
				if (gc.serverPlayer){
					objectMult.InvokeRepeating("ProvideRotationToServer", 0.01f, 0.1f);
				}
			}
		}

		// LIGHTING
		gc.spawnerMain.SetLighting (this);

		// Brains
		if (gc.multiplayerMode && !brainUpdate.startedBrain){
		
			// Because && binds tighter than ||, this reads as (server and remote player) or any
			// client. Clients run brains for all agents, while the server starts them here only
			// for remote players.
			if (gc.serverPlayer && !localPlayer && isPlayer != 0 || !gc.serverPlayer) {

				SetBrainActive(true);
				if (!brainUpdate.startedBrain){
					StartCoroutine(brainUpdate.StartBrain(gc.loadLevel.totalAISpeedOffset));
				}

			}
		}

		// On clients only, an ordinary NPC gets its health bar seeded from currentHealth. It is
		// also renamed from agentName plus its network ID; for example, agentName X with netId 12
		// becomes "X (12)".
		if (!transforming && !possessing && !wasPossessing && !gc.serverPlayer && !localPlayer){
			if (agentHealthBar != null){
				if (playerColor == 0){
					if (!isDummy){
					
						if (!name.Contains("Backup")){

							cantShowHealthBar = 1;
							health = currentHealth;  // To get the right health without the + / - display
							agentHealthBar.ChangeHealth();
						
							name = agentName + " (" + objectNetID + ")";  // To differentiate all enemies (network ID doesn't always reflect an agent, however, unique to them)
							
						}
					
					}
				}
			}
		}

		// Knocked out takes priority over sleeping, and arrested or disappeared agents get no
		// dizzy stars.
		if (knockedOut && !arrested && !disappeared){
			gc.spawnerMain.SpawnStateIndicator (this, "DizzyStars");
		} else if (sleeping){
			gc.spawnerMain.SpawnStateIndicator (this, "Sleep");
		}
		
		// Security Beams
		if (agentName == "CopBot"){
			// Only this agent type turns on the beam child and its particles. Other non-object
			// agents just disable the component.
			tr.Find("AgentSecurityBeams").gameObject.SetActive(true);
			agentSecurityBeams.SetupParticleStuff();
		} else if (!objectAgent){
		
			agentSecurityBeams.enabled = false;
		}
		
		// Incase agent color 
		if (!objectAgent){
			// Marks the sprite colour for refresh once stats and identity are set.
			objectSprite.agentColorDirty = true;
		}

		if (!gc.serverPlayer){
			// Clients only: once loading completes, an agent standing on a water tile enters
			// water.
			StartCoroutine(EnterWaterWhenLoaded());
		}

		currentlySettingUpStats = false;
		didStartReal = true;

		if (gc.multiplayerMode && playerColor != 0){
			Debug.Log ("DIDSTARTREAL: " + this + " - " + playerUniqueID + " - " + playerColor + " - " + isPlayer);
		}


	}
	
	/// <summary>
	/// The restart is deferred by one frame before the coroutine calls Start and then each
	/// component's RecycleStart in a fixed order.
	/// </summary>
	public void RecycleStart () {
		
		StartCoroutine(RecycleStart2());
		
	}
	
	IEnumerator RecycleStart2 () {
		
		yield return null;
		
		// Apparently normal agents already pass all these themselves
		Start ();
		objectSprite.RecycleStart ();
		brain.RecycleStart ();
		brainUpdate.RecycleStart ();
		pathfindingAI.RecycleStart ();
		combat.RecycleStart ();
		
		
	}
	
	IEnumerator EnterWaterWhenLoaded () {
		
		while (!gc.loadComplete){
			yield return null;
		}
		
		if (curTileData.water){
			agentHitboxScript.EnterWater();
		}
		
	}
	
	/// <summary>
	/// Waits for the full load before disabling the sprite animator.
	/// </summary>
	IEnumerator TurnOffAnimatorLate () {		// Frame delay needed to off alpha monster
	
		while (!gc.loadComplete){
			yield return null;
		}
	
		agentSpriteAnimator.enabled = false;
	}
	
	IEnumerator GetJustHitByAgentWhenPossible () {
		
		while (gc.dummyAgent == null){
			yield return null;
		}
		
		SetJustHitByAgent (gc.dummyAgent);
	}
	
	/// <summary>
	/// Only waits 0.1 s and does nothing more.
	/// </summary>
	IEnumerator TestStatusEffect () {
			
		yield return new WaitForSeconds(0.1f);
		
	}

	IEnumerator WaitToGetNewClientInfo () {
		
		// The wait ends as soon as either playerUniqueNum is nonzero or playerUniqueID has text.
		// The agent is then listed once, given slot playerColor + 2, renamed and given its
		// identifier.
		while (playerUniqueNum == 0 && (playerUniqueID == string.Empty || playerUniqueID == null)){
			yield return null;
		}
		
		if (!gc.playerAgentList.Contains(this)){
			gc.playerAgentList.Add(this);
		}
		
		isPlayer = playerColor + 2;
		name = playerUniqueID;
		
		SetPlayerIdentifier ();
		
	}
	
	IEnumerator WaitToSetPlayerIdentifier () {
		
		// Uses the same wait as WaitToGetNewClientInfo but only sets the identifier, without
		// listing or renaming the agent.
		while (playerUniqueNum == 0 && (playerUniqueID == string.Empty || playerUniqueID == null)){
			yield return null;
		}
		
		SetPlayerIdentifier ();
		
	}
	
	/// <summary>
	/// Activates the identifier child under spr and picks its sprite from playerColor 1 to 4; other
	/// colours keep the current sprite. It then enables both minimap markers, starts trait
	/// retrieval and polls ping once a second.
	/// </summary>
	public void SetPlayerIdentifier () {
		
		Debug.Log ("SetPlayerIdentifier " + this + " - " + playerColor);

		tk2dSprite identifierSpr = spr.transform.Find("PlayerIdentifier").GetComponent<tk2dSprite>();
		identifierSpr.gameObject.SetActive(true);
		
		if (playerColor == 1){
			identifierSpr.SetSprite (identifierSpr.GetSpriteIdByName ("PlayerIdentifier1"));
		} else if (playerColor == 2){
			identifierSpr.SetSprite (identifierSpr.GetSpriteIdByName ("PlayerIdentifier2"));
		} else if (playerColor == 3){
			identifierSpr.SetSprite (identifierSpr.GetSpriteIdByName ("PlayerIdentifier3"));
		} else if (playerColor == 4){
			identifierSpr.SetSprite (identifierSpr.GetSpriteIdByName ("PlayerIdentifier4"));
		}
		
		gc.minimap.SetPlayerMarkerActive (this, playerColor);
		gc.minimapBig.SetPlayerMarkerActive (this, playerColor);
		
		StartCoroutine(WaitToRetrieveTraits());
		
		InvokeRepeating("GetPing", -0.1f, 1); // Gets Ping Slowly
	
	}

	/// <summary>
	/// Waits for the early load, then updates the theme and game quest status in the session arrays
	/// at index isPlayer - 1, so player 1 uses slot 0. Theme quests start on levels 1, 4, 7, 10 and
	/// 13, or on levels 1, 3, 5, 7 and 9 in a quick game.
	/// </summary>
	IEnumerator SetBigQuestStatus () {
	
		while (!gc.loadCompleteEarly){
			yield return null;
		}
	
		bool quickGame = gc.challenges.Contains("QuickGame");
	
		// THEME QUESTS	
		if (!quickGame && !gc.serverPlayer && (
	    gc.sessionData.bigQuestStatusTheme[isPlayer - 1] == string.Empty || gc.sessionData.bigQuestStatusTheme[isPlayer - 1] == null || gc.sessionDataBig.curLevel != quitOnLevel && quitOnLevel != 0) && (
	    gc.sessionDataBig.curLevel != 1 && gc.sessionDataBig.curLevel != 4 && gc.sessionDataBig.curLevel != 7 && gc.sessionDataBig.curLevel != 10 && gc.sessionDataBig.curLevel != 13) ||
	    quickGame && !gc.serverPlayer && (
	    gc.sessionData.bigQuestStatusTheme[isPlayer - 1] == string.Empty || gc.sessionData.bigQuestStatusTheme[isPlayer - 1] == null || gc.sessionDataBig.curLevel != quitOnLevel && quitOnLevel != 0) && (
	    gc.sessionDataBig.curLevel != 1 && gc.sessionDataBig.curLevel != 3 && gc.sessionDataBig.curLevel != 5 && gc.sessionDataBig.curLevel != 7 && gc.sessionDataBig.curLevel != 9)){
	    	
	    	// Not finishing first level, but still picking up theme quest
	    	gc.sessionData.bigQuestStatusTheme[isPlayer - 1] = "QuestWaitForNextArea";
	    	
		} else if (!quickGame && gc.sessionData.bigQuestStatusTheme[isPlayer - 1] != "QuestCompleted" && (
			gc.sessionDataBig.curLevel == 1 || gc.sessionDataBig.curLevel == 4 || gc.sessionDataBig.curLevel == 7 || gc.sessionDataBig.curLevel == 10 || gc.sessionDataBig.curLevel == 13) ||
			
			quickGame && gc.sessionData.bigQuestStatusTheme[isPlayer - 1] != "QuestCompleted" && (
			gc.sessionDataBig.curLevel == 1 || gc.sessionDataBig.curLevel == 3 || gc.sessionDataBig.curLevel == 5 || gc.sessionDataBig.curLevel == 7 || gc.sessionDataBig.curLevel == 9)) {

			// For example, in a normal game on level 4 with quitOnLevel 0 and status in progress,
			// the first branch fails and this branch resets the status, with its count set to 0.
			gc.sessionData.bigQuestStatusTheme[isPlayer - 1] = "QuestInProgress";
			gc.sessionData.bigQuestCountTheme[isPlayer - 1] = 0;
		}
			

		// GAME QUESTS

		if (!gc.serverPlayer || gc.loadLevel.didComeFromElevator) {	
		
			// Not finishing first level, but still picking up game quest
			if (gc.sessionData.bigQuestStatusGame[isPlayer - 1] == string.Empty || gc.sessionData.bigQuestStatusGame[isPlayer - 1] == null || gc.sessionDataBig.curLevel != quitOnLevel && quitOnLevel != 0) {
				// When the game status is empty, or quitOnLevel is nonzero and differs from
				// curLevel, any level other than 1 parks the quest. Arriving by elevator sets it
				// to start from the beginning, otherwise it waits for the next game. The yield
				// break then skips the level-1 reset.
				if (gc.sessionDataBig.curLevel != 1) {
					if (gc.loadLevel.didComeFromElevator){
						gc.sessionData.bigQuestStatusGame[isPlayer - 1] = "QuestStartFromBeginning";
					} else {
						gc.sessionData.bigQuestStatusGame[isPlayer - 1] = "QuestWaitForNextGame";
					}
					yield break;
				}
			}
			
		}
	
		// On level 1, any status other than completed is reset to in progress with count 0. The
		// server reaches this even when the block above is skipped.
		if (gc.sessionData.bigQuestStatusGame[isPlayer - 1] != "QuestCompleted" && gc.sessionDataBig.curLevel == 1) {
			gc.sessionData.bigQuestStatusGame[isPlayer - 1] = "QuestInProgress";
			gc.sessionData.bigQuestCountGame[isPlayer - 1] = 0;
		}
	
	}
	
	public void GetPing () {
		
		if (gc.serverPlayer){
		
			// Each connection overwrites clientPing, so the last non-null connection's RTT is the
			// value kept. The error byte is not checked.
			foreach (NetworkConnection conn in NetworkServer.connections){
				if (conn != null){
					byte er;
					clientPing = NetworkTransport.GetCurrentRtt(NetworkServer.serverHostId, conn.connectionId, out er);
				}
			}
			
		} else {
			
			clientPing = gc.networkManagerExtra.client.GetRTT();
			
		}
		
	}
	
	IEnumerator WaitToRetrieveTraits () {
		// Waits until the local player agent exists. On a client, for a remote agent, it asks the
		// server for this agent's traits through the local player's objectMult, using this agent's
		// netId.
		while (gc.playerAgent == null){
			yield return null;
		}
		
		if (!gc.serverPlayer && !localPlayer){
			gc.playerAgent.objectMult.CallCmdRetrieveTraits(objectNetID);
		}
	}

}
