/*
 * Runs the loading overlay shown between levels. It builds a "generating floor" heading, a
 * progress percentage and a randomly drawn tip, keeps them in the shared session data, and then
 * starts the level change. Awake picks the tip list: early tips are used until they are marked
 * finished. Start fills that list from the name database when it is empty. SetProTipLevelEnd
 * writes the text before leaving a level, and SetProTipLevelStart reads it back in the next level,
 * with IncreaseLoadAmount advancing the percentage. In multiplayer, pressing Escape or the menu
 * button while the overlay shows quits to the main menu a few frames later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ProTip : MonoBehaviour{
	GameController gc;
	Transform tr;
	public Text myText;

	public float textTimer;
	public Animator animator;
	public bool messageOnScreen;

	public Text protipEscText;
	public Text protipEscTextJ;
	public Image protipEscImage;
	public bool protipOnScreen;

	public float loadTotal;
	public float loadAmount;

	public List<string> proTips= new List<string>();
	public List<string> earlyProTips= new List<string>();

	void Awake (){
		gc = GameController.gameController;
		tr = transform;
		animator = tr.GetChild(0).GetComponent<Animator>();
		myText = tr.GetChild(0).transform.GetChild(0).GetComponent<Text>();

		proTips = gc.sessionDataBig.proTips;

		protipEscText = tr.GetChild(0).Find("ProTipEscText").GetComponent<Text>();
		protipEscTextJ = tr.GetChild(0).Find("ProTipEscTextJ").GetComponent<Text>();
		protipEscImage = tr.GetChild(0).Find("ProTipEscImage").GetComponent<Image>();

		// The chosen list is the session's own list object, so tips removed later stay removed
		// across scenes. Early tips are used until finishedEarlyProTips is set, or never in debug
		// mode.
		if(!gc.sessionDataBig.finishedEarlyProTips && !gc.debugMode){
			proTips = gc.sessionDataBig.earlyProTips;
		}else{
			proTips = gc.sessionDataBig.proTips;
		}

		// A null session list is replaced with a new empty earlyProTips list, which SetupProtips
		// then fills.
		if(proTips == null){
			gc.sessionDataBig.earlyProTips = new List<string>();
			proTips = gc.sessionDataBig.earlyProTips;
		}

	}
	
	void Start (){
		StartCoroutine(SetProTipLevelStart());
	}
	
	public IEnumerator SetProTipLevelStart (){

		//Wait for fan translations
		if(gc.sessionDataBig.fanTranslationsOn && proTips.Count == 0){
			while(NameDB.gotFanTranslations == false){
				yield return null;
			}

			yield return null;
		}

		protipOnScreen = true;

		SetupProtips();

		// && binds tighter than ||, so debug mode alone shows the overlay whatever the stored text
		// is.
		if(gc.sessionDataBig.generatingFloorText != string.Empty && gc.sessionDataBig.generatingFloorText != null && gc.sessionDataBig.startedGame || gc.debugMode){
			gameObject.SetActive(true);
			myText.text = gc.sessionDataBig.generatingFloorText;

			// Progress restarts at 1 of 8, and IncreaseLoadAmount raises it to 2, showing 25%
			// (2/8*100). Otherwise the stored tip is appended with no percentage.
			if((gc.multiplayerMode && gc.levelType != "HomeBase") || (gc.sessionDataBig.proTipText != string.Empty && gc.sessionDataBig.proTipText != null)){
				loadTotal = 8;
				loadAmount = 1;
				IncreaseLoadAmount();
			}else{
				myText.text = myText.text + "\n\n" + gc.sessionDataBig.proTipText;
			}
		}else{
			if(!gc.debugMode){
				gameObject.SetActive(false);
			}
		}

		if(gc.multiplayerMode){
			SetupEscText();
		}
	}

	public void SetupProtips(){
		// Refills only when empty. Keys 1 to 999 are probed, and a key is kept only when its
		// looked-up dialogue does not contain "E_".
		if(proTips.Count == 0){
			if(!gc.sessionDataBig.finishedEarlyProTips && !gc.debugMode){
				for(int i = 1; i < 1000; i++){
					string protip = "Protip_Early_" + i;
					string protipDialogue = gc.nameDB.GetName(protip, "Dialogue");

					if(!protipDialogue.Contains("E_")){
						proTips.Add(protip);
					}
				}
			}

			// Regular tips are used when the early tips are finished or none were found.
			if(proTips.Count == 0){
				for(int i = 1; i < 1000; i++){
					string protip = "Protip_" + i;
					string protipDialogue = gc.nameDB.GetName(protip, "Dialogue");

					if(!protipDialogue.Contains("E_")){
						proTips.Add(protip);
					}
				}
			}
		}
	}

	public void ClearProTip(){
		gameObject.SetActive(false);
		gc.sessionDataBig.proTipText = string.Empty;
		protipEscText.gameObject.SetActive(false);
		protipEscTextJ.gameObject.SetActive(false);
		protipEscImage.gameObject.SetActive(false);
		protipOnScreen = false;

		gc.sessionDataBig.generatingFloorText = string.Empty;
		gc.sessionDataBig.proTipText = string.Empty;
	}

	/// <summary>
	/// Only builds the hint into session data. SetupEscText displays whatever this last stored, so
	/// this must run first.
	/// </summary>
	public void SetProTipEscText(){
		if(gc.sessionDataBig.player1Controller == "Keyboard"){
			gc.sessionDataBig.proTipEscText = gc.nameDB.GetName("Esc", "Interface") + " - " + gc.nameDB.GetName("Menu", "Interface");
		}else{
			gc.sessionDataBig.proTipEscText = gc.nameDB.GetName("Menu", "Interface");
		}
	}

	public void SetupEscText(){
		// Keyboard and gamepad use separate text objects. The gamepad one also shows an image,
		// except in debug mode.
		if(gc.sessionDataBig.player1Controller == "Keyboard"){
			protipEscText.text = gc.sessionDataBig.proTipEscText;
			protipEscText.gameObject.SetActive(true);
		}else{
			protipEscTextJ.text = gc.sessionDataBig.proTipEscText;
			protipEscTextJ.gameObject.SetActive(true);

			if(!gc.debugMode){
				protipEscImage.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Uses the same condition as SetProTipLevelStart. Each call adds one step and rebuilds the
	/// text from the stored heading.
	/// </summary>
	public void IncreaseLoadAmount(){
		if((gc.multiplayerMode && gc.levelType != "HomeBase") || (gc.sessionDataBig.proTipText != string.Empty && gc.sessionDataBig.proTipText != null)){
			loadAmount++;
			myText.text = gc.sessionDataBig.generatingFloorText;

			if(gc.sessionDataBig.gameLanguage == "schinese" || gc.sessionDataBig.gameLanguage == "koreana" || gc.sessionDataBig.specialCharacterSizeFitting){
				myText.text = myText.text + "\n";
			}

			// Guards against dividing by zero. With loadAmount 3 of 8, the int cast truncates 37.5
			// and shows 37%.
			if(loadTotal == 0){
				loadTotal = 8;
			}

			myText.text = myText.text + "\n" + ((int)((loadAmount/loadTotal)*100)) + "%";

			if(gc.sessionDataBig.proTipText != string.Empty && gc.sessionDataBig.proTipText != null){
				myText.text = myText.text + "\n\n" + gc.sessionDataBig.proTipText;
			}
		}
	}
	
	public IEnumerator SetProTipLevelEnd(){
		Debug.Log("SetProTipLevelEnd");

		gameObject.SetActive(true);
		protipOnScreen = true;

		string generatingFloorText;
		string proTipText;
		
		// Going home shows no tip. The heading depends on demo mode first, then the level-switch
		// message, then whether the current level is the tutorial.
		if(gc.sessionDataBig.nextLevelType == "HomeBase"){
			if(gc.demoMode){
				generatingFloorText = "Get Psyched!";
			}else if(gc.loadLevel.switchLevelMessage == "CoopMode"){
				generatingFloorText = gc.nameDB.GetName("GeneratingHomeCoop", "Interface");
			}else if(gc.loadLevel.switchLevelMessage == "NoCoop"){
				generatingFloorText = gc.nameDB.GetName("GeneratingHomeNoCoop", "Interface");
			}else if(gc.loadLevel.switchLevelMessage == "SwitchedToKeyboard"){
				generatingFloorText = gc.nameDB.GetName("GeneratingHomeKeyboard", "Interface");
			}else if(gc.loadLevel.switchLevelMessage == "SwitchedToGamepad"){
				generatingFloorText = gc.nameDB.GetName("GeneratingHomeGamepad", "Interface");
			}else if(gc.levelType == "Tutorial"){
				generatingFloorText = gc.nameDB.GetName("GeneratingHomeFromTutorial", "Interface");
			}else{
				generatingFloorText = gc.nameDB.GetName("GeneratingHome", "Interface");
			}

			proTipText = string.Empty;
		}else if(gc.sessionDataBig.nextLevelType == "Attract"){
			generatingFloorText = "Get Psyched!";
			proTipText = string.Empty;
		}else if(gc.sessionDataBig.nextLevelType == "Tutorial"){
			generatingFloorText = string.Empty;
			proTipText = string.Empty;
		}else if(!gc.sessionDataBig.startedGame && !gc.debugMode){
			generatingFloorText = string.Empty;
			proTipText = string.Empty;
		}else{
			// In this mode Start does not run again, so the list may be empty and is refilled
			// here.
			if(gc.noSceneChanges){
				SetupProtips();
			}

			// The upper bound is exclusive. With an empty list this returns 0, the index below
			// throws, and the catch blanks the tip and clears the list.
			int protipInt = Random.Range(0, proTips.Count);

			gc.findFloorName();
			generatingFloorText = gc.nameDB.GetName("GeneratingFloor", "Interface");
			string protipName = gc.nameDB.GetName("Protip", "Interface");

			// The floor number is appended unless it is "0".
			if(gc.floorNameNum != "0"){
				generatingFloorText = generatingFloorText + " " + gc.floorNameNum;
			}

			if(gc.debugMode){
				proTipText = " ";
			}else{
				try{
					proTipText = protipName + ": " + gc.nameDB.GetName(proTips[protipInt], "Dialogue");
				}catch{
					proTipText = " ";
					proTips.Clear();
				}
			}

			// Removes the drawn tip so it does not repeat until the list runs out. An empty list
			// throws, and the empty catch ignores it.
			try{
				proTips.Remove(proTips[protipInt]);
			}catch{}

			// Emptying the list marks early tips finished, so the next Awake switches to the
			// regular list.
			if(proTips.Count == 0 && !gc.sessionDataBig.finishedEarlyProTips && !gc.demoMode && !gc.debugMode){
				gc.sessionDataBig.finishedEarlyProTips = true;
			}
		}

		myText.text = generatingFloorText;

		// The home base and tutorial overlays get no percentage line.
		if(gc.sessionDataBig.nextLevelType != "HomeBase" && gc.sessionDataBig.nextLevelType != "Tutorial"){
			if(gc.sessionDataBig.gameLanguage == "schinese" || gc.sessionDataBig.gameLanguage == "koreana" || gc.sessionDataBig.specialCharacterSizeFitting){
				myText.text = myText.text + "\n";
			}

			myText.text = myText.text + "\n" + "0%";
		}

		myText.text = myText.text + "\n\n" + proTipText;

		// Stored so SetProTipLevelStart in the next scene can rebuild the same overlay.
		gc.sessionDataBig.generatingFloorText = generatingFloorText;
		gc.sessionDataBig.proTipText = proTipText;

		// A higher sorting order draws this canvas above canvases with lower values.
		GetComponent<Canvas>().sortingOrder = 9;
		
		if(gc.multiplayerMode){
			SetupEscText();
		}
		
		Resources.UnloadUnusedAssets();

		// Yields one frame so the updated overlay can be drawn before the level change starts.
		yield return null;
		
		if(gc.multiplayerMode == false){
			// The current scene is reused only when nothing forces a real scene change. Otherwise
			// MainGame loads asynchronously.
			if(gc.noSceneChanges && gc.awakenedObjects && gc.mustDoSceneChange == false){
				gc.levelTransition.ChangeLevel();
			}else{
				SceneManager.LoadSceneAsync("MainGame");
			}
		}else{
			Debug.Log("Multiplayer Scene Change");

			// Both sides record multiplayer mode in session data. The server waits for clients to
			// leave, while a client sends its exit command.
			if(gc.serverPlayer){
				gc.sessionDataBig.multiplayerMode = true;
				gc.networkManagerExtra.WaitForClientsToExitLevel();
			}else{
				gc.sessionDataBig.multiplayerMode = true;
				gc.playerAgent.objectMult.CallCmdExitLevel();
			}
		}
	}

	/// <summary>
	/// Waits four frames, then quits with a reason chosen by LAN, host or join.
	/// </summary>
	IEnumerator QuitLate(){
		yield return null;
		yield return null;
		yield return null;
		yield return null;

		if(gc.sessionDataBig.multGameType == "LAN"){
			gc.loadLevel.QuitToMainMenu("CancelFromCharacterSelectMultLAN");
		}else{
			if(gc.serverPlayer){
				gc.loadLevel.QuitToMainMenu("CancelFromCharacterSelectMultHost");
			}else{
				gc.loadLevel.QuitToMainMenu("CancelFromCharacterSelectMultJoin");
			}
		}
	}

	void Update () {
		// A positive timer counts down by frame time and hides the overlay at zero or below.
		if(textTimer > 0){
			textTimer -= Time.deltaTime;

			if(textTimer <= 0){
				gameObject.SetActive(false);
			}
		}

		// Quitting is offered only while the overlay is shown in multiplayer.
		if(protipOnScreen && gc.multiplayerMode){
			if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Joystick1Button6)){
				StartCoroutine(QuitLate());
			}
		}
	}
}
