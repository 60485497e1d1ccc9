using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ObjectInfo : MonoBehaviour {
	GameController gc;
	public Text myText;
	public Text myText2;
	public Text myText3; // if others text isn't enough (for if you're hostile towards someone AND have a status effect)
	public Text myText4; // if others text isn't enough (for guilty and two others)
	public PlayfieldObject playfieldObject;
	public Agent myAgent;
	public Agent otherAgent; // For agents
	public ObjectReal objectReal; // For objects
	public Transform tr;
	public Transform tr2;
	public GameObject go;
	public CanvasGroup canvasGroup;
	public CanvasGroup textCanvasGroup;
	public CanvasGroup textCanvasGroup2;
	public CanvasGroup textCanvasGroup3;
	public CanvasGroup textCanvasGroup4;
	public Canvas canvas;
	public bool isActive;
	public RectTransform rectTransform;
	public RectTransform myTextRect;
	public RectTransform myTextRect2;
	public RectTransform myTextRect3;
	public RectTransform myTextRect4;
	public RectTransform backgroundRect;
	public RectTransform backgroundRect2;
	public RectTransform backgroundRect3;
	public RectTransform backgroundRect4;
	public RectTransform myBackgroundRect;
	public float curPosY;
	public float curScale;
	public bool importantText;
	public GameObject backgroundGo;
	public GameObject backgroundGo2;
	public GameObject backgroundGo3;
	public GameObject backgroundGo4;

	public relStatus previousRel;
	public bool previousInnocence;

	/// <summary>
	/// Static so the localized player markers are looked up once and shared by every label.
	/// </summary>
	public static bool gotPlayerText;
	public static string playerText;
	public static string player1Text;
	public static string player2Text;
	public static string player3Text;
	public static string player4Text;
	/// <summary>
	/// Always reset to 1 on enable and not read again here.
	/// </summary>
	public int currentlyOnPlayer;

	/// <summary>
	/// LateUpdate does nothing until this is set from outside, so a pooled label stays idle until
	/// set up.
	/// </summary>
	public bool fakeActive;
	public bool hasSetParent;

	// Use this for initialization
	void OnEnable() {
		gc = GameController.gameController;
		tr = transform;
		tr2 = transform.GetChild(0).transform;
		go = gameObject;
		myText = tr2.Find("ObjectInfoText").GetComponent<Text>();
		myText2 = tr2.Find("ObjectInfoText2").GetComponent<Text>();
		myText3 = tr2.Find("ObjectInfoText3").GetComponent<Text>();
		myText4 = tr2.Find("ObjectInfoText4").GetComponent<Text>();
		rectTransform = gameObject.GetComponent<RectTransform>();
		myTextRect = myText.GetComponent<RectTransform>();
		myTextRect2 = myText2.GetComponent<RectTransform>();
		myTextRect3 = myText3.GetComponent<RectTransform>();
		myTextRect4 = myText4.GetComponent<RectTransform>();
		canvasGroup = gameObject.GetComponent<CanvasGroup>();
		canvas = gameObject.GetComponent<Canvas>();
		textCanvasGroup = tr2.Find("ObjectInfoText").GetComponent<CanvasGroup>();
		textCanvasGroup2 = tr2.Find("ObjectInfoText2").GetComponent<CanvasGroup>();
		textCanvasGroup3 = tr2.Find("ObjectInfoText3").GetComponent<CanvasGroup>();
		textCanvasGroup4 = tr2.Find("ObjectInfoText4").GetComponent<CanvasGroup>();

		backgroundGo = tr2.Find("Background").gameObject;
		backgroundRect = backgroundGo.GetComponent<RectTransform>();
		backgroundGo2 = tr2.Find("Background2").gameObject;
		backgroundRect2 = backgroundGo2.GetComponent<RectTransform>();
		backgroundGo3 = tr2.Find("Background3").gameObject;
		backgroundRect3 = backgroundGo3.GetComponent<RectTransform>();
		backgroundGo4 = tr2.Find("Background4").gameObject;
		backgroundRect4 = backgroundGo4.GetComponent<RectTransform>();

		myBackgroundRect = null;

		isActive = false;
		currentlyOnPlayer = 1;

		// Starts invisible so UpdateStuff can fade it in. The third and fourth text groups keep
		// whatever alpha they already have.
		canvasGroup.alpha = 0;
		textCanvasGroup.alpha = 0;
		textCanvasGroup2.alpha = 0;

		otherAgent = null;
		objectReal = null;

		previousRel = relStatus.Neutral;
		previousInnocence = false;
		// Starts at a tiny scale, but LateUpdate overwrites it with curScale every frame.
		rectTransform.localScale = new Vector3(0.0072f, 0.0072f, 0.0072f);
		// Starting below and at 0.72 scale means the label rises and grows to full size as it
		// fades in.
		curPosY = -0.14f;
		curScale = 0.72f;

		// isActive was just set false, so this loop exits at once unless it has already become
		// true by then.
		StartCoroutine(CheckDistance());

		if(!gotPlayerText){
			playerText = gc.nameDB.GetName("PlayerMarker", "Interface");
			player1Text = gc.nameDB.GetName("PlayerMarker1", "Interface");
			player2Text = gc.nameDB.GetName("PlayerMarker2", "Interface");
			player3Text = gc.nameDB.GetName("PlayerMarker3", "Interface");
			player4Text = gc.nameDB.GetName("PlayerMarker4", "Interface");
			gotPlayerText = true;
		}
	}

	void OnDisable(){
	}

	void Start () {
		if(gc.changeFont){
			Text[] allChildTexts = tr.GetComponentsInChildren<Text>(true);
			foreach(Text child in allChildTexts){
				gc.SetFont(child);
			}
		}
		// Override sorting makes the label use its own fixed order instead of its parent canvas's.
		canvas.overrideSorting = true;
		canvas.sortingOrder = -3;
		// This list holds every label ever created. objectInfoList holds only the ones in use.
		gc.objectInfoListAll.Add(this);
	}

	IEnumerator CheckDistance(){
		//Deactivate once the object is off camera
		while(isActive){
			yield return new WaitForSeconds(0.1f);
			if(playfieldObject.onCamera == false){
				isActive = false;
			}
		}
	}

	public void SetupForDestroy(){
		canvasGroup.alpha = 0;
		textCanvasGroup.alpha = 0;
		textCanvasGroup2.alpha = 0;
		// Scale is left as is so a recycled label keeps the size it shrank to.
		curScale = curScale; //Keeps the current scale
		curPosY = -0.14f;
	}

	public void DestroyMe(){ // For pooling + recycling
		try{
			// Slots are indexed by player number minus one, so player 1 uses slot 0. Exceptions
			// here, such as a missing object or a non-player owner, are swallowed so recycling
			// still happens.
			playfieldObject.objectInfo[myAgent.isPlayer - 1] = null;
			// The object stops showing info only when none of the four players' labels remain.
			if(playfieldObject.objectInfo[0] == null && playfieldObject.objectInfo[1] == null && playfieldObject.objectInfo[2] == null && playfieldObject.objectInfo[3] == null){
				playfieldObject.showingObjectInfo = false;
			}
		} catch {
		}

		gc.objectInfoList.Remove(this);
		// Returned to the pool rather than destroyed, so OnEnable must rebuild the state.
		gameObject.Recycle();
	}

	void OnDestroy(){
		gc.objectInfoListAll.Remove(this);
	}

	void LateUpdate(){

		if(fakeActive == false){
			return;
		}

		UpdateStuff();

		bool showBackground = false;
		bool showBackground2 = false;
		bool showBackground3 = false;
		bool showBackground4 = false;
		//If the object is an agent, show player marker or name plus relationship, status and guilt. Otherwise, show the object's name.
		if(otherAgent != null){
			if(otherAgent.isPlayer != 0){
				myText.color = Color.white;
				myText2.color = Color.white;
				myBackgroundRect = backgroundRect2; // Setting the background to be used for later

				// Player labels always use the two-line background: a marker on top and the real
				// name below.
				if(backgroundGo.activeSelf){ // Don't want to listen for key presses when this is inactive
					backgroundGo.SetActive(false);
				}
				if(!backgroundGo2.activeSelf){ // But want it to listen again when this activates back up
					backgroundGo2.SetActive(true);
				}
				if(backgroundGo3.activeSelf){
					backgroundGo3.SetActive(false);
				}
				if(backgroundGo4.activeSelf){
					backgroundGo4.SetActive(false);
				}
				showBackground = false;
				showBackground2 = true;
				if(!gc.multiplayerMode){ //Not multiplayer, use "Player" and/or "Player1" + number, otherwise use their userid/playerUniqueID
					if(!gc.coopMode && !gc.fourPlayerMode){
						myText.text = playerText;
					} else {
						if(otherAgent.isPlayer == 1){
							myText.text = player1Text;
						} else if(otherAgent.isPlayer == 2){
							myText.text = player2Text;
						} else if(otherAgent.isPlayer == 3){
							myText.text = player3Text;
						} else if(otherAgent.isPlayer == 4){
							myText.text = player4Text;
						}
					}
				} else {
					myText.text = otherAgent.playerUniqueID;
				}
				myText2.text = "(" + otherAgent.agentRealName + ")";
			} else {
				myText.text = otherAgent.agentRealName;
				if(otherAgent.ownerID > 0){
					myText.color = new Color32(255, 225, 0, 255);
				} else {
					myText.color = Color.white;
				}

				// Attitude is read from the viewing agent's side, so each player's label can
				// differ for the same target.
				relStatus otherRelStatus = otherAgent.relationships.GetRelCode(myAgent);
				bool innocence = false;
				// Innocence is only checked for enforcers. For anyone else it stays false but is
				// never read.
				if(myAgent.enforcer){
					innocence = otherAgent.statusEffects.IsInnocent(myAgent);
				}
					
				// Cleared every frame so lines from the last target or state don't linger.
				myText2.text = string.Empty;
				myText3.text = string.Empty;
				myText4.text = string.Empty;
				if(otherRelStatus == relStatus.Hostile){

					myText2.color = Color.red;
					myText2.text = "(" + InvInterface.hatefulName + ")";
					myBackgroundRect = backgroundRect2; // Setting the background to be used for later
					showBackground = false;
					showBackground2 = true;
					showBackground3 = false;
					showBackground4 = false;
				} else if(otherRelStatus == relStatus.Annoyed){
					myText2.color = new Color32(255, 155, 0, 255); //Orange'ish
					myText2.text = "(" + InvInterface.annoyedName + ")";
					myBackgroundRect = backgroundRect2; // Setting the background to be used for later
					showBackground = false;
					showBackground2 = true;
					showBackground3 = false;
					showBackground4 = false;
				} else if(otherRelStatus == relStatus.Friendly){
					myText2.color = Color.cyan;
					myText2.text = "(" + InvInterface.friendlyName + ")";
					myBackgroundRect = backgroundRect2; // Setting the background to be used for later
					showBackground = false;
					showBackground2 = true;
					showBackground3 = false;
					showBackground4 = false;
				} else if(otherRelStatus == relStatus.Loyal){
					myText2.color = Color.cyan;
					myText2.text = "(" + InvInterface.loyalName + ")";
					myBackgroundRect = backgroundRect2; // Setting the background to be used for later
					showBackground = false;
					showBackground2 = true;
					showBackground3 = false;
					showBackground4 = false;
				} else if(otherRelStatus == relStatus.Aligned){
					myText2.color = Color.green;
					myText2.text = "(" + InvInterface.alignedName + ")";
					myBackgroundRect = backgroundRect2; // Setting the background to be used for later
					showBackground = false;
					showBackground2 = true;
					showBackground3 = false;
					showBackground4 = false;
				} else if(otherRelStatus == relStatus.Submissive){
					myText2.color = Color.green;
					myText2.text = "(" + InvInterface.submissiveName + ")";
					myBackgroundRect = backgroundRect2; // Setting the background to be used for later
					showBackground = false;
					showBackground2 = true;
					showBackground3 = false;
					showBackground4 = false;
				} else {
					myText2.text = string.Empty;
					myBackgroundRect = backgroundRect; // Setting the background to be used for later
					showBackground = true;
					showBackground2 = false;
					showBackground3 = false;
					showBackground4 = false;
				}

				if(otherAgent.statusEffects.StatusEffectList.Count > 0){
					// Lines stack: the attitude takes line 2, so the status effect moves down to
					// line 3. With no attitude line it takes line 2.
					if(showBackground2){
						myText3.color = Color.magenta;
						if(otherAgent.statusEffects.StatusEffectList.Count > 1){
							myText3.text = "(" + gc.nameDB.GetName(otherAgent.statusEffects.StatusEffectList[0].statusEffectName, "StatusEffect") + "...)";
						} else {
							myText3.text = "(" + gc.nameDB.GetName(otherAgent.statusEffects.StatusEffectList[0].statusEffectName, "StatusEffect") + ")";
						}
						myBackgroundRect = backgroundRect3; // Setting the background to be used for later
						showBackground = false;
						showBackground2 = false;
						showBackground3 = true;
						showBackground4 = false;
					} else {
						myText2.color = Color.magenta;
						//Only the first status effect is named; "..." marks that there are more.
						if(otherAgent.statusEffects.StatusEffectList.Count > 1){
							myText2.text = "(" + gc.nameDB.GetName(otherAgent.statusEffects.StatusEffectList[0].statusEffectName, "StatusEffect") + "...)";
						} else {
							myText2.text = "(" + gc.nameDB.GetName(otherAgent.statusEffects.StatusEffectList[0].statusEffectName, "StatusEffect") + ")";
						}
						myBackgroundRect = backgroundRect2; // Setting the background to be used for later
						showBackground = false;
						showBackground2 = true;
						showBackground3 = false;
						showBackground4 = false;
					}
				}
					
				if(myAgent.enforcer && !innocence){
					// Guilt goes on the first free line after attitude and status, so up to four
					// lines can show.
					if(showBackground3){
						myText4.color = new Color32(255, 155, 0, 255); //Orange'ish
						myText4.text = "(" + InvInterface.guiltyName + ")";
						myBackgroundRect = backgroundRect4; // Setting the background to be used for later
						showBackground = false;
						showBackground2 = false;
						showBackground3 = false;
						showBackground4 = true;
					} else if(showBackground2){
						myText3.color = new Color32(255, 155, 0, 255); //Orange'ish
						myText3.text = "(" + InvInterface.guiltyName + ")";
						myBackgroundRect = backgroundRect3; // Setting the background to be used for later
						showBackground = false;
						showBackground2 = false;
						showBackground3 = true;
						showBackground4 = false;
					} else {
						myText2.color = new Color32(255, 155, 0, 255); //Orange'ish
						myText2.text = "(" + InvInterface.guiltyName + ")";
						myBackgroundRect = backgroundRect2; // Setting the background to be used for later
						showBackground = false;
						showBackground2 = true;
						showBackground3 = false;
						showBackground4 = false;
					}
				}

				// Each background is only toggled when its state must change, to avoid SetActive
				// calls every frame.
				if(backgroundGo.activeSelf && !showBackground){ // Don't want to listen for key presses when this is inactive
					backgroundGo.SetActive(false);
				} else if(!backgroundGo.activeSelf){ // But want it to listen again when this activates back up
					if(showBackground){
						backgroundGo.SetActive(true);
					}
				}
				if(backgroundGo2.activeSelf && !showBackground2){ // Don't want to listen for key presses when this is inactive
					backgroundGo2.SetActive(false);
				} else if(!backgroundGo2.activeSelf){ // But want it to listen again when this activates back up
					if(showBackground2){
						backgroundGo2.SetActive(true);
					}
				}
				if(backgroundGo3.activeSelf && !showBackground3){ // Don't want to listen for key presses when this is inactive
					backgroundGo3.SetActive(false);
				} else if(!backgroundGo3.activeSelf){ // But want it to listen again when this activates back up
					if(showBackground3){
						backgroundGo3.SetActive(true);
					}
				}
				if(backgroundGo4.activeSelf && !showBackground4){ // Don't want to listen for key presses when this is inactive
					backgroundGo4.SetActive(false);
				} else if(!backgroundGo4.activeSelf){ // But want it to listen again when this activates back up
					if(showBackground4){
						backgroundGo4.SetActive(true);
					}
				}
			}
		} else if(objectReal != null){
			myText.text = objectReal.objectRealRealName;
			myBackgroundRect = backgroundRect; // Setting the background to be used for later
		}


		// Follows the sprite horizontally and the object's base vertically. curPosY adds the rise
		// or drop of the fade, and z -8 keeps it in front.
		tr.position = new Vector3(playfieldObject.objectSprite.tr.position.x, playfieldObject.tr.position.y + -0.72f + curPosY, -8f);
		tr.localScale = new Vector3(curScale, curScale, curScale);
		// The background is sized to the widest line that is actually shown. A line must also be
		// wider than every line above it to count.
		float averageWidth = myTextRect.rect.width;

		if(myTextRect2.rect.width > myTextRect.rect.width){
			if(showBackground2 || showBackground3 || showBackground4){
				averageWidth = myTextRect2.rect.width;
			}
		} 
		if(myTextRect3.rect.width > myTextRect.rect.width){
			if(myTextRect3.rect.width > myTextRect2.rect.width){
				if(showBackground3 || showBackground4){
					averageWidth = myTextRect3.rect.width;
				}
			}
		} 
		if(myTextRect4.rect.width > myTextRect.rect.width){
			if(myTextRect4.rect.width > myTextRect2.rect.width){
				if(myTextRect4.rect.width > myTextRect3.rect.width){
					if(showBackground4){
						averageWidth = myTextRect4.rect.width;
					}
				}
			}
		}

		// Text width is halved before padding, which assumes the text sits at half the
		// background's scale. For example, 200 wide gives 130.
		myBackgroundRect.sizeDelta = new Vector2((averageWidth * 0.5f) + 30,myBackgroundRect.sizeDelta.y);

		//Fade out if the target is gone or hidden
		if(otherAgent != null){
			// Only sets isActive false, so the label fades and recycles through UpdateStuff
			// instead of vanishing at once.
			if((otherAgent.dead && !otherAgent.resurrect) || otherAgent.invisible || otherAgent.rogueVisionInvisible){
				isActive = false;
			}
		}
		if(objectReal != null){
			if(objectReal.destroyed){
				isActive = false;
			}
		}

	}

	public void UpdateStuff(){
		float scaleBy = 0.04f;
		float holdScaleAt = 1;
		// In four-way split screen, labels grow more slowly and stop at 0.8 scale to fit the
		// smaller views.
		if(gc.fourPlayerMode && gc.splitScreen){
			scaleBy = 0.03f;
			holdScaleAt = 0.8f;
		}
		// Nothing animates while paused, which also avoids dividing by a zero timeScale.
		if(!isActive && Time.timeScale > 0){
			if(canvasGroup.alpha > 0){
				// The rate is set per 60 fps frame, and dividing by timeScale keeps it in real
				// time. At 60 fps and scale 1, alpha drops 0.15 a frame, about 7 frames to vanish.
				canvasGroup.alpha -= 0.15f * Time.deltaTime * 60 * (1 / Time.timeScale);
				textCanvasGroup.alpha -= 0.15f * Time.deltaTime * 60 * (1 / Time.timeScale);
				textCanvasGroup2.alpha -= 0.15f * Time.deltaTime * 60 * (1 / Time.timeScale);
				curScale -= scaleBy * Time.deltaTime * 60 * (1/Time.timeScale);
				curPosY -= 0.02f * Time.deltaTime * 60 * (1/Time.timeScale);
			} 
			// Checked after the decrement, so the label is recycled on the same frame it reaches
			// zero.
			if(canvasGroup.alpha <= 0){
				SetupForDestroy();
				DestroyMe();
			}
		} else if(Time.timeScale > 0){
			if(canvasGroup.alpha < 1){
				// Fades in faster than it fades out: 0.25 per frame at 60 fps, about 4 frames.
				canvasGroup.alpha += 0.25f * Time.deltaTime * 60 * (1/Time.timeScale);
				textCanvasGroup.alpha += 0.25f * Time.deltaTime * 60 * (1/Time.timeScale);
				textCanvasGroup2.alpha += 0.25f * Time.deltaTime * 60 * (1/Time.timeScale);
				curScale += scaleBy * Time.deltaTime * 60 * (1/Time.timeScale);
				curPosY += 0.02f * Time.deltaTime * 60 * (1/Time.timeScale);
			} 
			// Snaps everything to its final value so overshoot from frame steps doesn't build up.
			if(canvasGroup.alpha >= 1){
				canvasGroup.alpha = 1;
				textCanvasGroup.alpha = 1;
				textCanvasGroup2.alpha = 1;
				curScale = holdScaleAt;
				curPosY = 0f;
			}
		}
	}
}
