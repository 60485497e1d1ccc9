/*
 * Shows a floating marker above a networked playfield object, with two minimap images and an
 * optional text label. The marker's sprite and colors follow either the state of a quest or, for
 * non-quest markers, the kind of object it sits on. Awake registers the marker with the game
 * controller, and Start waits for the player agent. The server and local path then waits for a
 * parent, while a client holding a server-controlled marker first resolves the synced network IDs
 * into components; both paths end in StartReal. StartReal caches sprite IDs and colors, publishes
 * IDs on the server and starts the seen check. LateUpdate then repositions the marker each frame
 * and refreshes or destroys it, and the synced fields travel through OnSerialize and OnDeserialize
 * under one bit each.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

[NetworkSettings(channel = 3, sendInterval = .1f)]
public partial class QuestMarker : NetworkBehaviour {
	public GameController gc;
	public GameResources gr;
	public Transform tr;
	public GameObject go;
	public Quest quest;
	/// <summary>
	/// Set once any player comes within visDistance, has the MapFilled trait, or (with RogueVision)
	/// the object is rogue-vision seen; CheckIfSeen2 stops polling once it is true.
	/// </summary>
	public bool playerSeen;
	/// <summary>
	/// Index of the quest; the server writes its position in mainQuestList, and clients look it up
	/// in unchangingQuestList. -1 means no quest.
	/// </summary>
	[SyncVar]
	public int questNum = -1;
	/// <summary>
	/// Roles within the quest: giver offers it, ender receives the completion, target is the
	/// objective; QuestUpdate picks icons from these flags.
	/// </summary>
	[SyncVar]
	public bool giver;
	[SyncVar]
	public bool ender;
	[SyncVar]
	public bool target;
	/// <summary>
	/// Non-quest markers skip QuestUpdate and are drawn by CheckIfSeen2 instead; they start
	/// invisible in StartReal.
	/// </summary>
	[SyncVar]
	public bool nonQuestObject;
	[SyncVar]
	public bool nonQuestAgent;
	/// <summary>
	/// A non-empty value marks a home-base marker, drawn yellow at once and left alone by
	/// QuestUpdate.
	/// </summary>
	[SyncVar]
	public string homeBaseMarkerType;
	public QuestMarkerSmall questMarkerSmall;
	public QuestMarkerSmall questMarkerSmall2;
	public QuestMarkerText questMarkerText;
	public tk2dSprite mySprite;
	public Image smallImage;
	public Image smallImage2;
	public PlayfieldObject myObject;
	/// <summary>
	/// Network ID of the parent object, used by clients to find and reparent to it; Invalid when
	/// the server had no object.
	/// </summary>
	[SyncVar]
	public NetworkInstanceId myObjectID;
	/// <summary>
	/// Kept only on clients that started locally, from the parent's NetworkIdentity.
	/// </summary>
	public NetworkInstanceId myObjectIDSaved;
	[SyncVar]
	NetworkInstanceId questMarkerSmallID;
	[SyncVar]
	NetworkInstanceId questMarkerSmall2ID;
	[SyncVar]
	NetworkInstanceId questMarkerTextID;
	public NetworkInstanceId objectNetID;
	/// <summary>
	/// Guards LateUpdate and WaitToStart; becomes true when StartReal begins.
	/// </summary>
	public bool reallyStarted;
	/// <summary>
	/// When true on a client, the marker is built from server-synced IDs, and LateUpdate's
	/// client-side self-destruction checks are skipped.
	/// </summary>
	[SyncVar]
	public bool controlledByServer;
	public Animator animator;
	/// <summary>
	/// Edge flag so the animator is switched only when on-camera status changes, not every frame.
	/// </summary>
	public bool previouslyOnCamera;
	/// <summary>
	/// Sprite IDs looked up by name in the tk2d sprite's collection during StartReal.
	/// </summary>
	public int missionMarker;
	public int missionComplete;
	public int targetSprite;
	public int targetSpriteYellow;
	public int targetSpriteBlue;
	public int targetSpriteMagenta;
	public int targetSpriteOrange;
	public Sprite missionMarkerSmall;
	public Sprite missionCompleteSmall;
	public Sprite targetSmall;
	public Sprite targetSmallYellow;
	public Sprite targetSmallBlue;
	public Sprite targetSmallMagenta;
	public Sprite nonQuestSprite;
	public Sprite nonQuestAgentSprite;
	public Sprite nonQuestObjectSprite;
	/// <summary>
	/// Radius in world units for revealing the marker: 11 in the Tutorial level, 13.44 elsewhere.
	/// </summary>
	public float visDistance;
	/// <summary>
	/// Ensures the Rescue hand-over in LateUpdate runs only once per marker.
	/// </summary>
	public bool rescuePart2;
	/// <summary>
	/// These three fields are a snapshot of the last drawn state; QuestUpdate redraws only when the
	/// quest differs from them, unless forced.
	/// </summary>
	public questStatusType curQuestStatusCode;
	public bool previousPlayerSeen;
	public bool previousDiscovered;
	/// <summary>
	/// Set by the Rescue branch so QuestUpdate re-evaluates every frame, since the distance check
	/// there changes without any status change.
	/// </summary>
	public bool specialQuestCheck;
	/// <summary>
	/// Both false means the marker is drawn semi-transparent; colorVis gates whether the text label
	/// is shown.
	/// </summary>
	public bool colorVis;
	public bool colorInvis;
	public bool isHomeBaseMarker;
	public bool hasRogueVision;
	/// <summary>
	/// Cached quest-involvement result: 0 not yet checked, 1 partial, 2 full (minimap icon hidden).
	/// </summary>
	public int hasQuestInvolvement;
	public Color32 vis;
	public Color32 invis;
	public Color32 transparent;
	public Color32 transparentMore;
	public Color32 orangeish;
	public Color32 orange;
	/// <summary>
	/// Last known position of the parent, held by a client when it loses its object reference.
	/// </summary>
	public Vector2 objectPos;

	/// <summary>
	/// Requires child 0 to carry a tk2dSprite. The animator stays off until the object is on camera
	/// (see LateUpdate), and the list entry added here is removed in OnDestroy.
	/// </summary>
	void Awake () {
		gc = GameController.gameController;
		gr = gc.gameResources;
		tr = transform;
		go = gameObject;
		animator = GetComponent<Animator>();
		animator.enabled = false;
		mySprite = tr.GetChild(0).GetComponent<tk2dSprite>();
		gc.questMarkerList.Add (this);
		curQuestStatusCode = questStatusType.None;
		if (gc.challenges.Contains ("RogueVision")) {
			hasRogueVision = true;
		}
	}
	// Use this for initialization
	void Start () {
		// Startup is deferred to a coroutine because the player agent and the parent may not exist
		// yet.
		StartCoroutine (WaitToStart());
	}

	IEnumerator WaitToStart () {
		while (gc.playerAgent == null) {
			yield return null;
		}
		// A client cannot rely on its own parenting for server-controlled markers, so it resolves
		// everything from the synced IDs instead.
		if (!gc.serverPlayer && controlledByServer) {
			StartCoroutine (ClientWaitToStart());
		} else if (!reallyStarted) {
			// StartReal reads tr.parent at once, so it must not run before the marker has been
			// parented.
			while (tr.parent == null) {
				yield return null;
			}
			StartReal ();
		}
	}

	/// <summary>
	/// Polls every 0.1 s until every referenced object exists locally. An ID equal to Invalid means
	/// the server had no such piece, so that piece counts as found from the start.
	/// </summary>
	IEnumerator ClientWaitToStart () {
		bool foundMyObject = false;
		bool foundQuestMarkerSmall = false;
		bool foundQuestMarkerSmall2 = false;
		bool foundQuestMarkerText = false;
		if (myObjectID == NetworkInstanceId.Invalid) {
			foundMyObject = true;
		}
		if (questMarkerSmallID == NetworkInstanceId.Invalid) {
			foundQuestMarkerSmall = true;
		}
		if (questMarkerSmall2ID == NetworkInstanceId.Invalid) {
			foundQuestMarkerSmall2 = true;
		}
		if (questMarkerTextID == NetworkInstanceId.Invalid) {
			foundQuestMarkerText = true;
		}
		GameObject myGo;
		do {
			if (!foundMyObject) {
				myGo = ClientScene.FindLocalObject (myObjectID);
				if (myGo != null) {
					myObject = myGo.GetComponent<PlayfieldObject>();
					foundMyObject = true;
					// Reparenting here lets StartReal find the PlayfieldObject through tr.parent
					// just as on the server.
					tr.SetParent(myObject.transform);
				}
			}
			if (!foundQuestMarkerSmall) {
				myGo = ClientScene.FindLocalObject (questMarkerSmallID);
				if (myGo != null) {
					questMarkerSmall = myGo.GetComponent<QuestMarkerSmall>();
					foundQuestMarkerSmall = true;
					smallImage = questMarkerSmall.GetComponent<Image>();
				}
			}
			if (!foundQuestMarkerSmall2) {
				myGo = ClientScene.FindLocalObject (questMarkerSmall2ID);
				if (myGo != null) {
					questMarkerSmall2 = myGo.GetComponent<QuestMarkerSmall>();
					foundQuestMarkerSmall2 = true;
					smallImage2 = questMarkerSmall2.GetComponent<Image>();
				}
			}
			if (!foundQuestMarkerText) {
				myGo = ClientScene.FindLocalObject (questMarkerTextID);
				if (myGo != null) {
					questMarkerText = myGo.GetComponent<QuestMarkerText>();
					foundQuestMarkerText = true;
				}
			}
			yield return new WaitForSeconds(.1f);
		} while (!foundMyObject || !foundQuestMarkerSmall || !foundQuestMarkerSmall2 || !foundQuestMarkerText);
		while (gc.playerAgent == null) {
			yield return null;
		}
		// questNum indexes unchangingQuestList, which is only usable after all quests have
		// arrived.
		while (!gc.playerAgent.objectMult.gotAllQuests) {
			yield return null;
		}
		if (questNum != -1) {
			quest = gc.quests.unchangingQuestList[questNum];
		}
		Debug.Log ("Created QuestMarker: " + this);
		StartReal ();
	}

	/// <summary>
	/// Completes setup on every peer; the parent must already carry a PlayfieldObject with an
	/// objectSprite.
	/// </summary>
	public void StartReal () {
		reallyStarted = true;
		myObject = tr.parent.GetComponent<PlayfieldObject>();
		Vector3 pos;
		// Height grows with the sprite's x scale: at scale 1 the offset is .85 + (0.625 - .625) =
		// .85; at scale 1.6 it is .85 + (1 - .625) = 1.225. The z of -6 is fixed.
		pos = new Vector3(tr.parent.transform.position.x, tr.parent.transform.position.y + .85f + (myObject.objectSprite.tr.localScale.x / 1.6f - .625f), -6f);
		tr.position = pos;
		if (gc.multiplayerMode) {
			if (gc.serverPlayer) {
				objectNetID = GetComponent<NetworkIdentity>().netId;
				if (quest != null) {
					// Linear search; the last matching index wins, and questNum stays -1 if the
					// quest is not in the list.
					for (int i = 0; i < gc.quests.mainQuestList.Count; i++) {
						if (gc.quests.mainQuestList[i] == quest) {
							NetworkquestNum = i;
						}
					}
				}
				if (myObject != null) {
					// Writing through the Network properties marks each field dirty so it is sent;
					// Invalid tells clients to skip that lookup.
					NetworkmyObjectID = myObject.GetComponent<NetworkIdentity>().netId;
				} else {
					NetworkmyObjectID = NetworkInstanceId.Invalid;
				}
				if (questMarkerSmall != null) {
					NetworkquestMarkerSmallID = questMarkerSmall.GetComponent<NetworkIdentity>().netId;
				} else {
					NetworkquestMarkerSmallID = NetworkInstanceId.Invalid;
				}
				if (questMarkerSmall2 != null) {
					NetworkquestMarkerSmall2ID = questMarkerSmall2.GetComponent<NetworkIdentity>().netId;
				} else {
					NetworkquestMarkerSmall2ID = NetworkInstanceId.Invalid;
				}
				if (questMarkerText != null) {
					NetworkquestMarkerTextID = questMarkerText.GetComponent<NetworkIdentity>().netId;
				} else {
					NetworkquestMarkerTextID = NetworkInstanceId.Invalid;
				}

			} else if (!gc.serverPlayer && myObject != null) {
				myObjectIDSaved = myObject.GetComponent<NetworkIdentity>().netId;
			}
		}
		// Cached once because the ID lookups are by name; QuestUpdate and CheckIfSeen2 switch
		// between these IDs.
		missionMarker = mySprite.GetSpriteIdByName("MissionMarker");
		missionComplete = mySprite.GetSpriteIdByName("MissionCompleteMarker");
		targetSprite = mySprite.GetSpriteIdByName("Arrow");
		targetSpriteYellow = mySprite.GetSpriteIdByName("ArrowYellow");
		targetSpriteBlue = mySprite.GetSpriteIdByName("ArrowBlue");
		targetSpriteMagenta = mySprite.GetSpriteIdByName("ArrowMagenta");
		targetSpriteOrange = mySprite.GetSpriteIdByName("ArrowOrange");

		// Fixed slots in gr.minimapImages; CheckIfSeen2 also reads slots 11 to 15 directly.
		missionMarkerSmall = gr.minimapImages[4];
		missionCompleteSmall = gr.minimapImages[5];
		targetSmall = gr.minimapImages[6];
		targetSmallYellow = gr.minimapImages[7];
		targetSmallBlue = gr.minimapImages[8];
		targetSmallMagenta = gr.minimapImages[9];
		//info
		try {
			if (tr.parent.GetComponent<PlayfieldObject>().objectName == "EventTriggerFloor") {
				EventTriggerFloor trigger = tr.parent.GetComponent<EventTriggerFloor>();
				if (trigger.triggerType == "DeportationCenter") {
					nonQuestSprite = gr.objectDic["DeportationCenter"];
				} else if (trigger.triggerType == "ConfiscationCenter") {
					nonQuestSprite = gr.objectDic["ConfiscationCenter"];
				}
			} else {
				nonQuestSprite = gr.objectDic[tr.parent.GetComponent<PlayfieldObject>().objectName];
			}
		} catch {}
		nonQuestAgentSprite = null;
		nonQuestObjectSprite = null;
		vis = new Color32(255, 255, 255, 255);
		invis = new Color32(255, 255, 255, 0);
		transparent = new Color32(255, 255, 255, 128);
		transparentMore = new Color32(255, 255, 255, 96);
		orangeish = new Color32(255, 207, 0, 255);
		orange = new Color32(253, 112, 0, 255);
		// Non-quest markers start hidden and are revealed by CheckIfSeen2 once seen.
		if (nonQuestObject || nonQuestAgent) {
			mySprite.color = invis;
			smallImage.color = invis;
			smallImage2.color = invis;
			colorVis = false;
			colorInvis = true;
			if (questMarkerText != null) {
				questMarkerText.canvasGroup.alpha = 0;
			}
		}
		// A home-base marker needs a text label, because its text color is set here with no null
		// check.
		if (homeBaseMarkerType != string.Empty && homeBaseMarkerType != null) {
			isHomeBaseMarker = true;
			mySprite.SetSprite(targetSpriteYellow);
			mySprite.color = vis;
			colorVis = true;
			colorInvis = false;
			smallImage.sprite = targetSmallYellow;
			smallImage2.sprite = targetSmallYellow;
			questMarkerText.myText.color = orangeish;
		}
		if (gc.levelType == "Tutorial") {
			visDistance = 11f;
		} else {
			visDistance = 13.44f;
		}
		// The seen check only begins after the sprite and color fields above are ready, since
		// CheckIfSeen2 uses them.
		StartCoroutine (CheckIfMapFilled());
	}

	/// <summary>
	/// A MapFilled trait on the local player, or on any player in co-op or four-player mode,
	/// reveals the marker from the start.
	/// </summary>
	IEnumerator CheckIfMapFilled () {
		while (gc.playerAgent == null) {
			yield return null;
		}
		if (gc.playerAgent.statusEffects.hasTrait ("MapFilled")) {
			playerSeen = true;
		} else if (gc.coopMode || gc.fourPlayerMode) {
			for (int i = 0; i < gc.playerAgentList.Count; i++) {
				if (gc.playerAgentList[i].statusEffects.hasTrait ("MapFilled")) {
					playerSeen = true;
				}
			} 
		}
		CheckIfSeen ();
	}

	//The below is all for non-quest markers, but quest markers do call it so that they can tell if their associated quest has been seen by the player
	public void CheckIfSeen () {
		StartCoroutine (CheckIfSeen2 ());
	}
	/// <summary>
	/// Checks every 0.1 s until playerSeen is true. The test is at the end of the loop, so the pass
	/// that first sets playerSeen still runs the drawing code below, which is when the
	/// playerSeen-gated branches draw their icons.
	/// </summary>
	IEnumerator CheckIfSeen2 () {
		do {
			yield return new WaitForSeconds(.1f);
			if (gc.playerAgent != null) {
				bool closeToPlayer = false;
				// With RogueVision, markers without a quest ignore distance and are revealed only
				// through the object's rogueVisionSeen flag.
				if (hasRogueVision && quest == null) {
					if (myObject.rogueVisionSeen || playerSeen) {
						closeToPlayer = true;
					}
				} else if (Vector2.Distance(gc.playerAgent.curPosition,tr.position) < visDistance || playerSeen) {
					closeToPlayer = true;
				}
				if (closeToPlayer) {
					playerSeen = true;
					if (quest != null) {
						// For a quest with a giver, only the giver's marker marks the quest
						// discovered; otherwise any of its markers does.
						if (quest.hasQuestGiver) {
							if (giver) {
								quest.discovered = true;
							}
						} else {
							quest.discovered = true;
						}
					}
				}
				// Repeats the test for every player in the list, so in co-op or four-player mode
				// any player nearby reveals the marker.
				if (gc.coopMode || gc.fourPlayerMode) {
					for (int i = 0; i < gc.playerAgentList.Count; i++) {
						closeToPlayer = false;
						if (hasRogueVision && quest == null) {
							if (myObject.rogueVisionSeen || playerSeen) {
								closeToPlayer = true;
							}
						} else if (Vector2.Distance(gc.playerAgentList[i].curPosition,tr.position) < visDistance || playerSeen) {
							closeToPlayer = true;
						}
						if (closeToPlayer) {
							playerSeen = true;
							if (quest != null) {
								quest.discovered = true;
							}
						}
					}
				}

				bool alwaysBigIconSeen = false;
				if (myObject.showBigQuestMarker) {
					alwaysBigIconSeen = true;
				}
				// Big quest objects always get their minimap sprite assigned; the image stays
				// invisible until seen and is hidden for good when the object's quest involvement
				// is full.
				if (nonQuestObject && myObject.isBigQuestObject && !myObject.noBigQuestMarker) {
					if (myObject.bigQuestMarkerAlwaysSeen) {
						playerSeen = true;
					}
					nonQuestObjectSprite = gr.minimapImages[15];
					if (alwaysBigIconSeen) {
						mySprite.SetSprite(targetSpriteOrange);
						mySprite.color = vis;
						questMarkerText.myText.color = orange;
					}
					smallImage2.sprite = nonQuestObjectSprite;
					// The involvement check runs once and is cached in hasQuestInvolvement for
					// later passes.
					if (hasQuestInvolvement == 0) {
						if (myObject.playfieldObjectReal.QuestInvolvementFull ()) {
							hasQuestInvolvement = 2;
						} else {
							hasQuestInvolvement = 1;
						}
					} 
					if (hasQuestInvolvement == 2) {
						smallImage2.color = invis;
					} else if (playerSeen) {
						smallImage2.color = vis;
					} else {
						smallImage2.color = invis;
					}
					colorVis = true;
					colorInvis = false;
					questMarkerSmall2.myText.text = tr.parent.GetComponent<ObjectReal>().objectRealRealName;
				} else if (playerSeen && nonQuestObject && (!myObject.isBigQuestObject || myObject.noBigQuestMarker)) {
					smallImage2.sprite = nonQuestSprite;
					smallImage2.color = vis;
					colorVis = true;
					colorInvis = false;
					questMarkerSmall2.myText.text = tr.parent.GetComponent<ObjectReal>().objectRealRealName;
				} else if (nonQuestAgent) {
					if (myObject.isBigQuestObject && !myObject.noBigQuestMarker) {
						if (myObject.bigQuestMarkerAlwaysSeen) {
							playerSeen = true;
						}
						nonQuestAgentSprite = gr.minimapImages[15];
						if (alwaysBigIconSeen) {
							mySprite.SetSprite(targetSpriteOrange);
							mySprite.color = vis;
							questMarkerText.myText.color = orange;
						}
						smallImage2.sprite = nonQuestAgentSprite;
						if (hasQuestInvolvement == 0) {
							if (myObject.playfieldObjectAgent.QuestInvolvementFull()) {
								hasQuestInvolvement = 2;
							} else {
								hasQuestInvolvement = 1;
							}
						}
						if (hasQuestInvolvement == 2) {
							smallImage2.color = invis;
						} else if (playerSeen) {
							smallImage2.color = vis;
						} else {
							smallImage2.color = invis;
						}
						colorVis = true;
						colorInvis = false;
						questMarkerSmall2.myText.text = tr.parent.GetComponent<Agent>().agentRealName;
					} else if (myObject.objectName == "Robot") {
						playerSeen = true;
						nonQuestAgentSprite = gr.minimapImages[14];
						smallImage.sprite = nonQuestAgentSprite;
						smallImage2.sprite = nonQuestAgentSprite;
						smallImage.color = vis;
						smallImage2.color = vis;
						colorVis = true;
						colorInvis = false;
						questMarkerSmall.myText.text = tr.parent.GetComponent<Agent>().agentRealName;
						questMarkerSmall2.myText.text = tr.parent.GetComponent<Agent>().agentRealName;
					} else if (myObject.objectName == "Shopkeeper" && playerSeen) {
						nonQuestAgentSprite = gr.minimapImages[11];
						smallImage2.sprite = nonQuestAgentSprite;
						smallImage2.color = vis;
						colorVis = true;
						colorInvis = false;
						questMarkerSmall2.myText.text = tr.parent.GetComponent<Agent>().agentRealName;
					} else if (myObject.objectName == "Bartender" && playerSeen) {
						nonQuestAgentSprite = gr.minimapImages[12];
						smallImage2.sprite = nonQuestAgentSprite;
						smallImage2.color = vis;
						colorVis = true;
						colorInvis = false;
						questMarkerSmall2.myText.text = tr.parent.GetComponent<Agent>().agentRealName;
					} else if (myObject.objectName == "DrugDealer" && playerSeen) {
						nonQuestAgentSprite = gr.minimapImages[13];
						smallImage2.sprite = nonQuestAgentSprite;
						smallImage2.color = vis;
						colorVis = true;
						colorInvis = false;
						questMarkerSmall2.myText.text = tr.parent.GetComponent<Agent>().agentRealName;
					}
				}
			}
		} while (!playerSeen);
	}

	/// <summary>
	/// Called from LateUpdate for quest markers. The first branch runs every frame; the rest
	/// redraws only when the snapshot differs or specialQuestCheck is set, while clients always
	/// redraw. Each drawing branch stores the new snapshot.
	/// </summary>
	public void QuestUpdate () {
		// An offered target of a quest with a giver is shown yellow only while
		// gc.quests.questSheet.otherAgent is set, and hidden otherwise.
		if (quest.questStatusCode == questStatusType.Offered && target && quest.hasQuestGiver) {
			if (gc.quests.questSheet.otherAgent != null) {
				mySprite.SetSprite(targetSpriteYellow);
				mySprite.color = vis;
				smallImage.sprite = targetSmallYellow;
				smallImage.color = vis;
				smallImage2.sprite = targetSmallYellow;
				smallImage2.color = vis;
				colorVis = true;
				colorInvis = false;
				curQuestStatusCode = quest.questStatusCode;
				previousDiscovered = quest.discovered;
				previousPlayerSeen = playerSeen;
			} else {
				mySprite.color = invis;
				smallImage.color = invis;
				smallImage2.color = invis;
				colorVis = false;
				colorInvis = true;
				if (questMarkerText != null) {
					questMarkerText.canvasGroup.alpha = 0;
				}
				curQuestStatusCode = quest.questStatusCode;
				previousDiscovered = quest.discovered;
				previousPlayerSeen = playerSeen;
			}
		} else if (quest.questStatusCode != curQuestStatusCode || previousDiscovered != quest.discovered || previousPlayerSeen != playerSeen || specialQuestCheck || !gc.serverPlayer) {
			// The giver shows the mission marker only after a player has seen it.
			if (quest.questStatusCode == questStatusType.Offered && giver && playerSeen) {
				mySprite.SetSprite(missionMarker);
				mySprite.color = vis;
				smallImage.sprite = missionMarkerSmall;
				smallImage.color = vis;
				smallImage2.sprite = missionMarkerSmall;
				smallImage2.color = vis;
				colorVis = true;
				colorInvis = false;
				curQuestStatusCode = quest.questStatusCode;
				previousDiscovered = quest.discovered;
				previousPlayerSeen = playerSeen;
			} else if (quest.questStatusCode == questStatusType.Completed && ender) {
				mySprite.SetSprite(missionComplete);
				mySprite.color = vis;
				smallImage.sprite = missionCompleteSmall;
				smallImage.color = vis;
				smallImage2.sprite = missionCompleteSmall;
				smallImage2.color = vis;
				colorVis = true;
				colorInvis = false;
				curQuestStatusCode = quest.questStatusCode;
				previousDiscovered = quest.discovered;
				previousPlayerSeen = playerSeen;
			} else if (quest.questStatusCode == questStatusType.Accepted && quest.questType == "Deliver" && ender) {
				mySprite.SetSprite(missionComplete);
				mySprite.color = vis;
				smallImage.sprite = missionCompleteSmall;
				smallImage.color = vis;
				smallImage2.sprite = missionCompleteSmall;
				smallImage2.color = vis;
				colorVis = true;
				colorInvis = false;
				curQuestStatusCode = quest.questStatusCode;
				previousDiscovered = quest.discovered;
				previousPlayerSeen = playerSeen;
			} else if (quest.questStatusCode == questStatusType.Accepted && quest.questType == "Escort" && ender) {
				mySprite.SetSprite(missionComplete);
				mySprite.color = vis;
				smallImage.sprite = missionCompleteSmall;
				smallImage.color = vis;
				smallImage2.sprite = missionCompleteSmall;
				smallImage2.color = vis;
				colorVis = true;
				colorInvis = false;
				curQuestStatusCode = quest.questStatusCode;
				previousDiscovered = quest.discovered;
				previousPlayerSeen = playerSeen;
			} else if (quest.questStatusCode == questStatusType.Accepted && quest.questType == "Rescue" && quest.tookRetrieveTarget && ender) {
				specialQuestCheck = true;
				// The ender is fully visible only when the rescue target is within halfChunkSize
				// of it; otherwise it is drawn at alpha 128.
				if (Vector2.Distance(quest.questTarget1.transform.position, quest.questEnder.transform.position) < gc.loadLevel.halfChunkSize) {
					mySprite.SetSprite(missionComplete);
					mySprite.color = vis;
					smallImage.sprite = missionCompleteSmall;
					smallImage.color = vis;
					smallImage2.sprite = missionCompleteSmall;
					smallImage2.color = vis;
					colorVis = true;
					colorInvis = false;
				} else {
					mySprite.SetSprite(missionComplete);
					mySprite.color = transparent;
					smallImage.sprite = missionCompleteSmall;
					smallImage.color = transparent;
					smallImage2.sprite = missionCompleteSmall;
					smallImage2.color = transparent;
					colorVis = false;
					colorInvis = false;
				}
				curQuestStatusCode = quest.questStatusCode;
				previousDiscovered = quest.discovered;
				previousPlayerSeen = playerSeen;
			} else if (quest.questStatusCode == questStatusType.Accepted && target) {
				// Color follows the quest's slot on the quest sheet: slot 0 uses the plain arrow
				// without changing the text color, slot 1 blue with cyan text, slot 2 magenta,
				// anything else yellow.
				if (gc.quests.questSheet.questSlot.Length > 0) {
					if (quest == gc.quests.questSheet.questSlot[0].myQuest) {
						mySprite.SetSprite(targetSprite);
						smallImage.sprite = targetSmall;
						smallImage2.sprite = targetSmall;
					} else if (quest == gc.quests.questSheet.questSlot[1].myQuest) {
						mySprite.SetSprite(targetSpriteBlue);
						smallImage.sprite = targetSmallBlue;
						smallImage2.sprite = targetSmallBlue;
						questMarkerText.myText.color = Color.cyan;
					} else if (quest == gc.quests.questSheet.questSlot[2].myQuest) {
						mySprite.SetSprite(targetSpriteMagenta);
						smallImage.sprite = targetSmallMagenta;
						smallImage2.sprite = targetSmallMagenta;
						questMarkerText.myText.color = Color.magenta;
					} else {
						mySprite.SetSprite(targetSpriteYellow);
						smallImage.sprite = targetSmallYellow;
						smallImage2.sprite = targetSmallYellow;
						questMarkerText.myText.color = Color.yellow;
					}
					// Undiscovered targets are dimmed to alpha 96; on clients, a marker the player
					// has seen is shown in full.
					if (quest.discovered || (!gc.serverPlayer && playerSeen)) {
						mySprite.color = vis;
						smallImage.color = vis;
						smallImage2.color = vis;
						colorVis = true;
						colorInvis = false;
					} else {
						mySprite.color = transparentMore;
						smallImage.color = transparentMore;
						smallImage2.color = transparentMore;
						colorVis = false;
						colorInvis = false;
					}
					if (questMarkerText != null) {
						questMarkerText.canvasGroup.alpha = 1;
					}
				}
				curQuestStatusCode = quest.questStatusCode;
				previousDiscovered = quest.discovered;
				previousPlayerSeen = playerSeen;
			} else if (quest.questStatusCode == questStatusType.Accepted) {
				// Accepted-quest markers that are neither ender nor target show the mission marker
				// at alpha 128.
				mySprite.SetSprite(missionMarker);
				mySprite.color = transparent;
				smallImage.sprite = missionMarkerSmall;
				smallImage.color = transparent;
				smallImage2.sprite = missionMarkerSmall;
				smallImage2.color = transparent;
				colorVis = false;
				colorInvis = false;
				curQuestStatusCode = quest.questStatusCode;
				previousDiscovered = quest.discovered;
				previousPlayerSeen = playerSeen;
			} else if (quest.questStatusCode == questStatusType.Failed) {
				// Before the marker is removed, a living agent gets a fresh map marker through
				// SpawnNewMapMarker; OnDestroy then removes the attached pieces.
				if (myObject.playfieldObjectType == "Agent") {
					Agent myAgent = (Agent)myObject;
					if (!myAgent.dead) {
						myObject.SpawnNewMapMarker();
					}
				}
				Destroy (gameObject);
			} else if (quest.questStatusCode == questStatusType.Completed && target) {
				if (myObject.playfieldObjectType == "Agent") {
					Agent myAgent = (Agent)myObject;
					if (!myAgent.dead) {
						myObject.SpawnNewMapMarker();
					}
				}
				Destroy (gameObject);
			} else if (quest.questStatusCode == questStatusType.Done) {
				if (myObject.playfieldObjectType == "Agent") {
					Agent myAgent = (Agent)myObject;
					if (!myAgent.dead) {
						myObject.SpawnNewMapMarker();
					}
				}
				Destroy (gameObject);
			} else {
				// Remaining cases, such as an offered quest whose giver is not yet seen, hide the
				// marker and its label.
				mySprite.color = invis;
				smallImage.color = invis;
				smallImage2.color = invis;
				colorVis = false;
				colorInvis = true;
				if (questMarkerText != null) {
					questMarkerText.canvasGroup.alpha = 0;
				}
				curQuestStatusCode = quest.questStatusCode;
				previousDiscovered = quest.discovered;
				previousPlayerSeen = playerSeen;
			}
		}
		// Label handling runs only while the quest's player is not interacting with an object; a
		// visible marker shows its text unless the quest is the one on that player's quest sheet
		// or is still offered.
		if (quest.player != null && quest.player.interactionHelper.interactionObject == null) {
			if (quest.player.mainGUI.questSheetScript.myQuest == quest && colorVis) {

			} else if (quest.questStatusCode == questStatusType.Offered && colorVis) {
			} else if (colorVis && questMarkerText != null) {
				questMarkerText.canvasGroup.alpha = 1;
			}
		}
	} // end of QuestUpdate();

	public void NonQuestUpdate () {
		
	} // end of NonQuestUpdate();
	
	/// <summary>
	/// Destroys the sprite child and the separately held minimap and text objects, then removes the
	/// marker from the controller's list.
	/// </summary>
	void OnDestroy () {
		if (mySprite != null) {
			Destroy (mySprite.gameObject);
		}
		if (questMarkerSmall != null) {
			Destroy (questMarkerSmall.gameObject);
		}
		if (questMarkerSmall2 != null) {
			Destroy (questMarkerSmall2.gameObject);
		}
		if (questMarkerText != null) {
			Destroy (questMarkerText.gameObject);
		}
		gc.questMarkerList.Remove (this);
	}

	/// <summary>
	/// Only the server destroys the minimap and text objects here; mySprite is left in place.
	/// </summary>
	void OnDisable () {
		if (gc.serverPlayer) {
			if (questMarkerSmall != null) {
				Destroy (questMarkerSmall.gameObject);
			}
			if (questMarkerSmall2 != null) {
				Destroy (questMarkerSmall2.gameObject);
			}
			if (questMarkerText != null) {
				Destroy (questMarkerText.gameObject);
			}
		}
	}

	/// <summary>
	/// Does nothing until StartReal has run.
	/// </summary>
	public void LateUpdate () {
		if (reallyStarted) {
		// The marker follows its object only while a PlayfieldObject is linked.
		bool moveToSelf = false;
		if (myObject != null) {
			moveToSelf = true;
		}
		if (moveToSelf) {
			if (myObject.onCamera) {
				// Keeps the marker upright while visible, whatever the parent's rotation.
				tr.rotation = Quaternion.identity;
			}
		}
		Vector3 pos = tr.position;
		// A client that lost its object keeps the marker at the last objectPos and tries to relink
		// by matching myObjectID against the network IDs in objectRealList.
		if (gc.multiplayerMode && !gc.serverPlayer && !moveToSelf && !controlledByServer) {				
				pos = objectPos;
				for (int i = 0; i < gc.objectRealList.Count; i++) {
					if (gc.objectRealList[i].objectNetID == myObjectID && gc.multiplayerMode) {
						myObject = gc.objectRealList[i];
					}
				}
		} else {
			// Markers parented to questMarkerNest keep their position.
			if (tr.parent != gc.questMarkerNest) {
				bool setPosition = false;
				// Agents are tracked through their sprite transform and other objects through the
				// parent, both using the height offset from StartReal.
				if (moveToSelf && myObject.isAgent) {
					pos = new Vector3(myObject.objectSprite.tr.position.x, myObject.objectSprite.tr.position.y + .85f + (myObject.objectSprite.tr.localScale.x / 1.6f - .625f), -6f); 
					setPosition = true;
				}
				if (!setPosition) {
					pos = new Vector3(tr.parent.transform.position.x, tr.parent.transform.position.y + .85f + (myObject.objectSprite.tr.localScale.x / 1.6f - .625f), -6f); 
				}
				objectPos = myObject.curPosition;
			}
		}
		tr.position = pos;
		if (moveToSelf) {
				// The animator runs only while the object is on camera, switched on each change.
				if (myObject.onCamera && !previouslyOnCamera) {
				animator.enabled = true;
				previouslyOnCamera = true;
			} else if (!myObject.onCamera && previouslyOnCamera) {
				animator.enabled = false;
				previouslyOnCamera = false;
				}
		}
		if (!nonQuestObject && !nonQuestAgent && !isHomeBaseMarker) {
			QuestUpdate();
			} else if (nonQuestAgent) {
				Agent myAgent = myObject.playfieldObjectAgent;
				// A dead agent that is neither teleporting nor resurrecting loses its marker; the
				// server also sends an RPC by object ID when that agent's marker is not
				// server-controlled.
				if (myAgent.dead && !myAgent.teleporting && !myAgent.resurrect) {
					if (gc.multiplayerMode && gc.serverPlayer && myAgent.nonQuestObjectMarker != null && !myAgent.nonQuestObjectMarker.controlledByServer) {
						gc.playerAgent.objectMult.CallRpcDestroyQuestMarker(myObjectID);
					}
					Destroy (gameObject);
				}
			}
			// Clients run their own removal checks for markers they own, that is those not
			// controlled by the server.
			if (gc.multiplayerMode && !gc.serverPlayer) {
				if (moveToSelf && !controlledByServer) {
					if (myObject.playfieldObjectType == "Agent") {
						Agent myAgent = myObject.playfieldObjectAgent;
						if (myAgent.dead && !myAgent.teleporting && !myAgent.resurrect) {
							gc.playerAgent.objectMult.CheckForQuestMarkerTransition (quest);
							Destroy (gameObject);
						} else if (quest != null) {
							// Once the prisoner is freed (prisoner 0), a PrisonBreak target marker
							// is removed.
							if (quest.questType == "PrisonBreak" && myAgent.prisoner == 0 && !giver && !ender) {
								Destroy (gameObject);
							} else if (quest.questType == "Rescue" && myAgent.prisoner == 0 && !rescuePart2 && !giver && !ender) {
								rescuePart2 = true;
								if (quest.questGiver == null) {
									if (quest.extraVar == 0) {
										myAgent.questObjectMarker.questMarkerText.SetText("RescueMarker2");
										gc.quests.CreateQuestMarker (gc.elevatorDown, quest, "QuestTarget");
									} else {
										myAgent.questObjectMarker.questMarkerText.SetText("RescueMarker4");
										gc.quests.CreateQuestMarker (gc.elevatorUp, quest, "QuestTarget");
									}
								} else if (myAgent.questObjectMarker.questMarkerText != null) {
									myAgent.questObjectMarker.questMarkerText.SetText("RescueMarker3");
								}
							}
						} 
					} else if (myObject.playfieldObjectType == "ObjectReal") {
						ObjectReal myObjectReal = myObject.playfieldObjectReal;
						// A destroyed or used object ends the marker, and the quest-marker
						// transition is checked first.
						if (myObjectReal.destroyed || myObjectReal.usedObject) {
							gc.playerAgent.objectMult.CheckForQuestMarkerTransition (quest);
							Destroy (gameObject);
						}
					} else if (myObject.playfieldObjectType == "Item") {
						Item myItem = myObject.playfieldObjectItem;
						if (myItem == null) {
							Destroy (gameObject);
						}
					}
					if (quest != null && quest.questStatus == "Done") {
						Destroy (gameObject);
					}
				}
			}
		}
	}

	void UNetVersion () {}
	/// <summary>
	/// Each Network property writes through SetSyncVar with its own bit, from 1 to 2048 in field
	/// order; OnSerialize and OnDeserialize use the same bits, so the three must change together.
	/// </summary>
	public int NetworkquestNum {
		get {
			return questNum;
		}
		[param: In]
		set {
			SetSyncVar(value, ref questNum, 1);
		}
	}
	public bool Networkgiver {
		get {
			return giver;
		}
		[param: In]
		set {
			SetSyncVar(value, ref giver, 2);
		}
	}
	public bool Networkender {
		get {
			return ender;
		}
		[param: In]
		set {
			SetSyncVar(value, ref ender, 4);
		}
	}
	public bool Networktarget {
		get {
			return target;
		}
		[param: In]
		set {
			SetSyncVar(value, ref target, 8);
		}
	}
	public bool NetworknonQuestObject {
		get {
			return nonQuestObject;
		}
		[param: In]
		set {
			SetSyncVar(value, ref nonQuestObject, 16);
		}
	}
	public bool NetworknonQuestAgent {
		get {
			return nonQuestAgent;
		}
		[param: In]
		set {
			SetSyncVar(value, ref nonQuestAgent, 32);
		}
	}
	public string NetworkhomeBaseMarkerType {
		get {
			return homeBaseMarkerType;
		}
		[param: In]
		set {
			SetSyncVar(value, ref homeBaseMarkerType, 64);
		}
	}
	public NetworkInstanceId NetworkmyObjectID {
		get {
			return myObjectID;
		}
		[param: In]
		set {
			SetSyncVar(value, ref myObjectID, 128);
		}
	}
	public NetworkInstanceId NetworkquestMarkerSmallID {
		get {
			return questMarkerSmallID;
		}
		[param: In]
		set {
			SetSyncVar(value, ref questMarkerSmallID, 256);
		}
	}
	public NetworkInstanceId NetworkquestMarkerSmall2ID {
		get {
			return questMarkerSmall2ID;
		}
		[param: In]
		set {
			SetSyncVar(value, ref questMarkerSmall2ID, 512);
		}
	}
	public NetworkInstanceId NetworkquestMarkerTextID {
		get {
			return questMarkerTextID;
		}
		[param: In]
		set {
			SetSyncVar(value, ref questMarkerTextID, 1024);
		}
	}
	public bool NetworkcontrolledByServer {
		get {
			return controlledByServer;
		}
		[param: In]
		set {
			SetSyncVar(value, ref controlledByServer, 2048);
		}
	}
	/// <summary>
	/// Matches the channel given in the NetworkSettings attribute on the class.
	/// </summary>
	public override int GetNetworkChannel () {
		return 3;
	}
	/// <summary>
	/// With forceAll, every field is written in a fixed order without a mask. Otherwise the dirty
	/// mask is written once, before the first changed value, followed by the changed values in bit
	/// order. For example, giver and myObjectID dirty gives mask 2 | 128 = 130, then giver, then
	/// myObjectID. With nothing dirty, only the mask is written and false is returned.
	/// </summary>
	public override bool OnSerialize (NetworkWriter writer, bool forceAll) {
		if (forceAll) {
			// -1 is sent as the unsigned value 4294967295; the (int) cast in OnDeserialize turns
			// it back into -1.
			writer.WritePackedUInt32((uint) questNum);
			writer.Write(giver);
			writer.Write(ender);
			writer.Write(target);
			writer.Write(nonQuestObject);
			writer.Write(nonQuestAgent);
			writer.Write(homeBaseMarkerType);
			writer.Write(myObjectID);
			writer.Write(questMarkerSmallID);
			writer.Write(questMarkerSmall2ID);
			writer.Write(questMarkerTextID);
			writer.Write(controlledByServer);
			return true;
		}
		bool flag = false;
		if ((base.syncVarDirtyBits & 1u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.WritePackedUInt32((uint) questNum);
		}
		if ((base.syncVarDirtyBits & 2u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(giver);
		}
		if ((base.syncVarDirtyBits & 4u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(ender);
		}
		if ((base.syncVarDirtyBits & 8u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(target);
		}
		if ((base.syncVarDirtyBits & 16u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(nonQuestObject);
		}
		if ((base.syncVarDirtyBits & 32u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(nonQuestAgent);
		}
		if ((base.syncVarDirtyBits & 64u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(homeBaseMarkerType);
		}
		if ((base.syncVarDirtyBits & 128u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(myObjectID);
		}
		if ((base.syncVarDirtyBits & 256u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(questMarkerSmallID);
		}
		if ((base.syncVarDirtyBits & 512u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(questMarkerSmall2ID);
		}
		if ((base.syncVarDirtyBits & 1024u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(questMarkerTextID);
		}
		if ((base.syncVarDirtyBits & 2048u) != 0u) {
			if (!flag) {
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(controlledByServer);
		}
		if (!flag) {
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return flag;
	}
	/// <summary>
	/// Must read in exactly the order OnSerialize writes. Fields are assigned directly, so the
	/// Network property setters do not run on receipt.
	/// </summary>
	public override void OnDeserialize (NetworkReader reader, bool initialState) {
		if (initialState) {
			questNum = (int)reader.ReadPackedUInt32();
			giver = reader.ReadBoolean();
			ender = reader.ReadBoolean();
			target = reader.ReadBoolean();
			nonQuestObject = reader.ReadBoolean();
			nonQuestAgent = reader.ReadBoolean();
			homeBaseMarkerType = reader.ReadString();
			myObjectID = reader.ReadNetworkId();
			questMarkerSmallID = reader.ReadNetworkId();
			questMarkerSmall2ID = reader.ReadNetworkId();
			questMarkerTextID = reader.ReadNetworkId();
			controlledByServer = reader.ReadBoolean();
			return;
		}
		// The mask is the sender's syncVarDirtyBits; only fields whose bit is set follow in the
		// stream.
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1) != 0) {
			questNum = (int)reader.ReadPackedUInt32();
		}
		if ((num & 2) != 0) {
			giver = reader.ReadBoolean();
		}
		if ((num & 4) != 0) {
			ender = reader.ReadBoolean();
		}
		if ((num & 8) != 0) {
			target = reader.ReadBoolean();
		}
		if ((num & 16) != 0) {
			nonQuestObject = reader.ReadBoolean();
		}
		if ((num & 32) != 0) {
			nonQuestAgent = reader.ReadBoolean();
		}
		if ((num & 64) != 0) {
			homeBaseMarkerType = reader.ReadString();
		}
		if ((num & 128) != 0) {
			myObjectID = reader.ReadNetworkId();
		}
		if ((num & 256) != 0) {
			questMarkerSmallID = reader.ReadNetworkId();
		}
		if ((num & 512) != 0) {
			questMarkerSmall2ID = reader.ReadNetworkId();
		}
		if ((num & 1024) != 0) {
			questMarkerTextID = reader.ReadNetworkId();
		}
		if ((num & 2048) != 0) {
			controlledByServer = reader.ReadBoolean();
		}
	}
}
