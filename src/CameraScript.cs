/*
 * Runs one gameplay camera out of a set of cameras. The shared "Camera" frames every local player,
 * and the split cameras "CameraS1" to "CameraS4" each follow one player. RealAwake binds the
 * instance by its object name to its helper objects, player agent, target transform, zoom and
 * viewport rect, and RealStart then caches the sibling camera scripts and reads the bumpHelper
 * that RealAwake looked up. Each Update chooses where the cameraHelper object should sit from the
 * player's state, drives gamepad aiming through Targeter and, in co-op or four-player mode,
 * switches between shared and split screen by how far apart the players are. The parent container
 * then lerps toward the chosen point, an optional bump offsets it, and the zoom factor eases
 * toward zoomLevel, which also sets the orthographic size. Screen shake moves only this camera's
 * own local position under the container, so it adds to the follow motion instead of fighting it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CameraScript : MonoBehaviour {
	/// <summary>
	/// Game-wide state, taken from GameController.gameController in both Awake and RealAwake;
	/// almost every method reads mode flags, session settings and the player agents through it.
	/// </summary>
	GameController gc;
	public Movement movement;

	public MainGUI mainGUI;
	public WorldSpaceGUI worldSpaceGUI;

	/// <summary>
	/// The shared camera and the four split cameras, found by RealStart as the first child of the
	/// containers named CameraContainer and CameraContainerS1 to S4; the split ones are looked up
	/// only in co-op or four-player mode.
	/// </summary>
	public CameraScript cameraScript;
	public CameraScript cameraScriptS1;
	public CameraScript cameraScriptS2;
	public CameraScript cameraScriptS3;
	public CameraScript cameraScriptS4;

	/// <summary>
	/// cameraHelper is the point the container follows whenever Update takes the helper-following
	/// path; RealAwake finds it by name (CameraHelper, CameraHelperS1 and so on) under the
	/// grandparent transform.
	/// </summary>
	public GameObject cameraHelper;
	public GameObject cameraHelperS1;
	public GameObject cameraHelperS2;
	public GameObject cameraHelperS3;
	public GameObject cameraHelperS4;
	/// <summary>
	/// bumpHelper is placed on the container and pushed backwards along an aim direction while
	/// bumping, and the container then jumps to its position.
	/// </summary>
	public GameObject bumpHelper;
	public GameObject bumpHelperS1;
	public GameObject bumpHelperS2;
	public GameObject bumpHelperS3;
	public GameObject bumpHelperS4;

	/// <summary>
	/// The agent whose state decides where this camera looks; Update returns at once while it is
	/// null. The shared camera and CameraS1 both take player one's agent, and each other split
	/// camera takes its own player.
	/// </summary>
	public Agent playerAgent;

	public GameObject otherObject;

	/// <summary>
	/// Movement on cameraHelper, used each frame to snap the helper onto an object, turn it and
	/// push it forward by a clamped distance.
	/// </summary>
	public Movement cameraHelperMovement;
	public Movement bumpHelperMovement;

	/// <summary>
	/// originalCamera is the Unity camera whose orthographic size Update derives from the zoom,
	/// actualCamera is the 2D Toolkit camera on this object, and worldSpaceCamera is the 2D Toolkit
	/// camera on the second child, which copies the zoom factor and viewport rect of actualCamera.
	/// </summary>
	public Camera originalCamera;
	public tk2dCamera actualCamera;
	public tk2dCamera worldSpaceCamera;

	/// <summary>
	/// containerTr is the parent transform that actually travels through the level, and tr is this
	/// camera's own transform, whose local position carries only shake offsets.
	/// </summary>
	public Transform containerTr;
	public Transform tr;
	/// <summary>
	/// A sibling of this camera under the container, reset and spun each shake frame to produce a
	/// random unit-length offset.
	/// </summary>
	public Transform shakeHelper;
	public GameObject go;

	/// <summary>
	/// Full-screen separators that are shown only while split screen is on; player4Blocker also
	/// covers the empty quarter when a four-player session has only three players.
	/// </summary>
	public Image dividerImage;
	public Image dividerImage2;
	public Image player4Blocker;

	public Transform targetTr;
	public Movement targetMovement;
	/// <summary>
	/// Set true by Targeter whenever a gamepad player is being steered and cleared by RevertTarget;
	/// while it is false, Update makes the container follow cameraHelper rather than the player's
	/// target.
	/// </summary>
	public bool followTarget;

	public Light2D.LightingSystem lightingSystem;

	public AudioListener audioListener;

	/// <summary>
	/// Seconds of quick following. While it is positive Update lerps the container at a fixed 0.1
	/// per sixtieth of a second, and it counts down by deltaTime at the end of each Update.
	/// </summary>
	public float fastLerpTime;

	/// <summary>
	/// Set when the stick has moved the target while a targeting prompt is showing. On the first
	/// frame the stick is back inside the dead zone with no prompt, Targeter reverts the target
	/// once and clears this flag.
	/// </summary>
	public bool justTargetedWithGamepad;

	/// <summary>
	/// One flag per player, true once that player's reticle has come back within 1 unit of the
	/// player. While a flag is false the reticle stays visible and fades with distance; once it is
	/// true and the stick is idle, the reticle is hidden.
	/// </summary>
	public bool targetHome1;
	public bool targetHome2;
	public bool targetHome3;
	public bool targetHome4;

	/// <summary>
	/// Target zoom factor for actualCamera. Update eases the real factor toward it at zoomSpeed per
	/// sixtieth of a second.
	/// </summary>
	public float zoomLevel;
	public float cameraOffset;
	/// <summary>
	/// Copy of originalCamera.orthographicSize, refreshed at the end of every Update.
	/// </summary>
	public float cameraSize;

	/// <summary>
	/// World position of this camera, recorded at the end of every Update after follow, bump and
	/// zoom have been applied.
	/// </summary>
	public Vector2 curPosition;
	/// <summary>
	/// A point that the container follows while a gamepad player has a targeting prompt up. Its
	/// distance from the player becomes curTargetDistanceItem, which is where the next frame's
	/// thrown-item lerp starts.
	/// </summary>
	Vector3 targetHelperItemPos;

	/// <summary>
	/// Upper bound on how far cameraHelper is pushed from its anchor toward the mouse or an
	/// interaction object; RealAwake sets it to 2, and split cameras use twice that when framing a
	/// far interaction.
	/// </summary>
	int cameraMaxDist;

	public float cameraSpeed;
	/// <summary>
	/// Per-frame lerp rate of the zoom, normalised to 60 frames per second; RealAwake starts it at
	/// 0.05 or 0.1, and the shared camera's co-op zoom code rewrites it every frame.
	/// </summary>
	public float zoomSpeed;

	/// <summary>
	/// Counts started shakes so that each ScreenShake coroutine can see when a newer one has begun
	/// and stop.
	/// </summary>
	public int shakeNum;
	public float decreaseFactor = 1f;

	bool realStarted;
	/// <summary>
	/// Remaining shake time in seconds. It also scales the shake amplitude, so the offset shrinks
	/// linearly to zero, and StartScreenShake reads it to decide whether a new shake may replace
	/// the running one.
	/// </summary>
	public float shakeTime;

	/// <summary>
	/// Bump state set by StartScreenBump and used by Update: bumpTime is in seconds, bumpAmount is
	/// in hundredths of a world unit, and bumpAgent decides the bump direction.
	/// </summary>
	float bumpTime;
	bool bumping;
	int bumpAmount;
	Agent bumpAgent;

	/// <summary>
	/// HUD positions saved by ChangeInterfaceSizes the first time it runs, which it detects by
	/// originalHealthBarPos1 still being Vector3.zero. The restore branch returns each HUD to these
	/// values after four-player split screen has moved it.
	/// </summary>
	public Vector3 originalHealthBarPos1 = Vector3.zero;
	public Vector3 originalHealthBarPos2 = Vector3.zero;
	public Vector3 originalHealthBarPos3 = Vector3.zero;
	public Vector3 originalHealthBarPos4 = Vector3.zero;
	public Vector3 originalBuffDisplayPos1 = Vector3.zero;
	public Vector3 originalBuffDisplayPos2 = Vector3.zero;
	public Vector3 originalBuffDisplayPos3 = Vector3.zero;
	public Vector3 originalBuffDisplayPos4 = Vector3.zero;

	public float followSpeed = 1f;

	public float minZoomSpeed = 20f;
	public float maxZoomSpeed = 40f;
	public float maxZoomFactor = 0.6f;

	/// <summary>
	/// Caches the game controller early so ChangeLayers can test it for null even before RealAwake
	/// has run.
	/// </summary>
	void Awake(){
		gc = GameController.gameController;
	}

	/// <summary>
	/// Configures this camera according to its object name: it finds its helpers and target under
	/// the grandparent transform, claims its player agent, sets the starting zoom and, in
	/// four-player mode, sets a quarter-screen viewport. It must run before RealStart and Update,
	/// which use the fields it fills.
	/// </summary>
	public void RealAwake () {
		gc = GameController.gameController;

		// The hierarchy assumed throughout is: camera, then its container, then a shared root that
		// holds every helper, target and container by name.
		containerTr = transform.parent.transform;

		movement = GetComponent<Movement> ();
		actualCamera = GetComponent<tk2dCamera> ();
		// The second child carries a second 2D Toolkit camera; every later zoom or viewport change
		// is copied onto it.
		worldSpaceCamera = transform.GetChild (1).GetComponent<tk2dCamera> ();
		originalCamera = GetComponent<Camera> ();

		shakeHelper = containerTr.Find ("ShakeHelper").transform;

		// These are scene-wide lookups by object name, so the three images must exist in the
		// loaded scene. They start hidden and are shown only when Update switches into split
		// screen.
		dividerImage = GameObject.Find ("Divider").GetComponent<Image> ();
		dividerImage2 = GameObject.Find ("Divider2").GetComponent<Image> ();
		player4Blocker = GameObject.Find ("Player4Blocker").GetComponent<Image> ();

		audioListener = GetComponent<AudioListener> ();

		dividerImage.enabled = false;
		dividerImage2.enabled = false;
		player4Blocker.enabled = false;

		targetHome1 = true;
		targetHome2 = true;
		targetHome3 = true;
		targetHome4 = true;

		zoomLevel = 1f;
		cameraOffset = 0f;
		cameraMaxDist = 2;

		cameraSpeed = 0.1f;

		// The shared camera zooms at 0.05 per frame in co-op or four-player mode; split cameras
		// and single-player use 0.1.
		if (gc.coopMode || gc.fourPlayerMode) {
			if (name != "CameraS1" && name != "CameraS2" && name != "CameraS3" && name != "CameraS4") {
				zoomSpeed = 0.05f;
			} else {
				zoomSpeed = 0.1f;
			}
		} else {
			zoomSpeed = 0.1f;
		}

		// The shared camera becomes agentCamera for every player present: players 1 and 2 in
		// co-op, and players 1 to 3 in four-player mode, plus player 4 unless the session is
		// three-player.
		if (name == "Camera") {
			cameraHelper = transform.parent.transform.parent.transform.Find ("CameraHelper").gameObject;
			bumpHelper = transform.parent.transform.parent.transform.Find ("CameraBumpHelper").gameObject;

			playerAgent = gc.playerAgent;
			gc.playerAgent.agentCamera = this;
			if (gc.coopMode || gc.fourPlayerMode) {
				gc.playerAgent2.agentCamera = this;
				if(gc.fourPlayerMode){
					gc.playerAgent3.agentCamera = this;
					if (!gc.sessionDataBig.threePlayer) {
						gc.playerAgent4.agentCamera = this;
					}
				}
			}

			targetTr = transform.parent.transform.parent.transform.Find ("Target1").transform;
			targetMovement = targetTr.GetComponent<Movement> ();
		}else if (name == "CameraS1") {
			cameraHelper = transform.parent.transform.parent.transform.Find ("CameraHelperS1").gameObject;
			bumpHelper = transform.parent.transform.parent.transform.Find ("CameraBumpHelperS1").gameObject;

			playerAgent = gc.playerAgent;
			// Only an active split camera claims its player, so an inactive split camera built at
			// load does not take the agent away from the shared camera.
			if (gameObject.activeSelf) {
				playerAgent.agentCamera = this;
			}
			// The nested test comes down to this: unless the current mode is set to always split
			// ("Split"), the split camera starts at zoom 0.8 in co-op or 0.6 in four-player mode,
			// ready for an automatic split.
			if (!gc.coopMode || (gc.coopMode && gc.sessionDataBig.splitScreenMode != "Split")) {
				if (!gc.fourPlayerMode || (gc.fourPlayerMode && gc.sessionDataBig.splitScreenModeFourPlayer != "Split")) {
					if (gc.coopMode) {
						zoomLevel = 0.8f;
						actualCamera.ZoomFactor = 0.8f;
					} else if (gc.fourPlayerMode) {
						zoomLevel = 0.6f;
						actualCamera.ZoomFactor = 0.6f;
					}
				}
			}

			targetTr = transform.parent.transform.parent.transform.Find ("Target1").transform;
			targetMovement = targetTr.GetComponent<Movement> ();

			// Viewport rects are normalised with y measured from the bottom. A quarter is 0.495
			// wide and tall, so a 0.01 gap runs between quarters; S1 starts at (0, 0.505), which
			// is the top-left quarter.
			if (gc.fourPlayerMode) {
				Rect newRect = actualCamera.CameraSettings.rect;
				newRect.x = 0f;
				newRect.y = 0.505f;
				newRect.width = 0.495f;
				newRect.height = 0.495f;

				actualCamera.CameraSettings.rect = newRect;
				worldSpaceCamera.CameraSettings.rect = newRect;
			}
		}else if(name == "CameraS2"){
			// CameraS2 is configured only in co-op or four-player mode. It gets player 2 and the
			// top-right quarter starting at (0.505, 0.505).
			if (gc.coopMode || gc.fourPlayerMode) {
				cameraHelper = transform.parent.transform.parent.transform.Find ("CameraHelperS2").gameObject;
				bumpHelper = transform.parent.transform.parent.transform.Find ("CameraBumpHelperS2").gameObject;

				playerAgent = gc.playerAgent2;
				if (gameObject.activeSelf) {
					playerAgent.agentCamera = this;
				}

				if (!gc.coopMode || (gc.coopMode && gc.sessionDataBig.splitScreenMode != "Split")) {
					if (!gc.fourPlayerMode || (gc.fourPlayerMode && gc.sessionDataBig.splitScreenModeFourPlayer != "Split")) {
						if (gc.coopMode) {
							zoomLevel = 0.8f;
							actualCamera.ZoomFactor = 0.8f;
						} else if (gc.fourPlayerMode) {
							zoomLevel = 0.6f;
							actualCamera.ZoomFactor = 0.6f;
						}
					}
				}

				targetTr = transform.parent.transform.parent.transform.Find ("Target2").transform;
				targetMovement = targetTr.GetComponent<Movement> ();

				if (gc.fourPlayerMode) {
					Rect newRect = actualCamera.CameraSettings.rect;
					newRect.x = 0.505f;
					newRect.y = 0.505f;
					newRect.width = 0.495f;
					newRect.height = 0.495f;

					actualCamera.CameraSettings.rect = newRect;
					worldSpaceCamera.CameraSettings.rect = newRect;
				}
			}
		}else if(name =="CameraS3" && gc.fourPlayerMode){
			cameraHelper = transform.parent.transform.parent.transform.Find ("CameraHelperS3").gameObject;
			bumpHelper = transform.parent.transform.parent.transform.Find ("CameraBumpHelperS3").gameObject;

			playerAgent = gc.playerAgent3;
			if (gameObject.activeSelf) {
				playerAgent.agentCamera = this;
			}

			if (!gc.coopMode || (gc.coopMode && gc.sessionDataBig.splitScreenMode != "Split")) {
				if (!gc.fourPlayerMode || (gc.fourPlayerMode && gc.sessionDataBig.splitScreenModeFourPlayer != "Split")) {
					if (gc.coopMode) {
						zoomLevel = 0.8f;
						actualCamera.ZoomFactor = 0.8f;
					} else if (gc.fourPlayerMode) {
						zoomLevel = 0.6f;
						actualCamera.ZoomFactor = 0.6f;
					}
				}
			}

			targetTr = transform.parent.transform.parent.transform.Find ("Target3").transform;
			targetMovement = targetTr.GetComponent<Movement> ();

			Rect newRect = actualCamera.CameraSettings.rect;
			newRect.x = 0f;
			newRect.y = 0f;
			newRect.width = 0.495f;
			newRect.height = 0.495f;

			actualCamera.CameraSettings.rect = newRect;
			worldSpaceCamera.CameraSettings.rect = newRect;
		}else if(name == "CameraS4" && gc.fourPlayerMode){
			cameraHelper = transform.parent.transform.parent.transform.Find ("CameraHelperS4").gameObject;
			bumpHelper = transform.parent.transform.parent.transform.Find ("CameraBumpHelperS4").gameObject;

			playerAgent = gc.playerAgent4;
			if (gameObject.activeSelf) {
				playerAgent.agentCamera = this;
			}

			if (!gc.coopMode || (gc.coopMode && gc.sessionDataBig.splitScreenMode != "Split")) {
				if (!gc.fourPlayerMode || (gc.fourPlayerMode && gc.sessionDataBig.splitScreenModeFourPlayer != "Split")) {
					if (gc.coopMode) {
						zoomLevel = 0.8f;
						actualCamera.ZoomFactor = 0.8f;
					} else if (gc.fourPlayerMode) {
						zoomLevel = 0.6f;
						actualCamera.ZoomFactor = 0.6f;
					}
				}
			}

			targetTr = transform.parent.transform.parent.transform.Find ("Target4").transform;
			targetMovement = targetTr.GetComponent<Movement> ();

			Rect newRect = actualCamera.CameraSettings.rect;
			newRect.x = 0.505f;
			newRect.y = 0f;
			newRect.width = 0.495f;
			newRect.height = 0.495f;

			actualCamera.CameraSettings.rect = newRect;
			worldSpaceCamera.CameraSettings.rect = newRect;
		}

		// Every named branch above assigns cameraHelper before this line uses it.
		cameraHelperMovement = cameraHelper.GetComponent<Movement> ();

		lightingSystem = GetComponent<Light2D.LightingSystem> ();
		// Applies the current lighting setting to this camera's lighting system right after the
		// component is found.
		SetLighting ();
	}

	/// <summary>
	/// Repeats only the agent-binding part of RealAwake, choosing by object name, and leaves
	/// helpers, viewports and zoom as they are. As in RealAwake, a split camera claims its player
	/// only while its object is active.
	/// </summary>
	public void RealAwakeB () {
		if (name == "Camera") {
			playerAgent = gc.playerAgent;
			gc.playerAgent.agentCamera = this;
			if (gc.coopMode || gc.fourPlayerMode) {
				gc.playerAgent2.agentCamera = this;
				if(gc.fourPlayerMode){
					gc.playerAgent3.agentCamera = this;
					if (!gc.sessionDataBig.threePlayer) {
						gc.playerAgent4.agentCamera = this;
					}
				}
			}
		}else if (name == "CameraS1") {
			playerAgent = gc.playerAgent;
			if (gameObject.activeSelf) {
				playerAgent.agentCamera = this;
			}
		}else if(name == "CameraS2"){
			if (gc.coopMode || gc.fourPlayerMode) {
				playerAgent = gc.playerAgent2;
				if (gameObject.activeSelf) {
					playerAgent.agentCamera = this;
				}
			}
		}else if(name =="CameraS3" && gc.fourPlayerMode){
			playerAgent = gc.playerAgent3;
			if (gameObject.activeSelf) {
				playerAgent.agentCamera = this;
			}
		}else if(name == "CameraS4" && gc.fourPlayerMode){
			playerAgent = gc.playerAgent4;
			if (gameObject.activeSelf) {
				playerAgent.agentCamera = this;
			}
		}
	}

	/// <summary>
	/// Shrinks the HUD of players 1 to 3 (and player 4 unless the session is three-player) for
	/// four-player split screen, or restores full-size HUDs for however many players the mode has.
	/// Elements are scaled to 0.8, faces to 0.9, and face canvases are hidden while split.
	/// </summary>
	public void ChangeInterfaceSizes(){
		// Original positions are captured only while originalHealthBarPos1 is still zero. This
		// happens at most once, unless player one's health bar really sits at the local origin, in
		// which case it is captured again on every call.
		if (originalHealthBarPos1 == Vector3.zero) {
			originalHealthBarPos1 = gc.playerAgent.healthBar.GetComponent<RectTransform> ().localPosition;
			originalBuffDisplayPos1 = gc.playerAgent.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition;
			if (gc.coopMode || gc.fourPlayerMode) {
				originalHealthBarPos2 = gc.playerAgent2.healthBar.GetComponent<RectTransform> ().localPosition;
				originalBuffDisplayPos2 = gc.playerAgent2.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition;
				if (gc.fourPlayerMode) {
					originalHealthBarPos3 = gc.playerAgent3.healthBar.GetComponent<RectTransform> ().localPosition;
					originalBuffDisplayPos3 = gc.playerAgent3.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition;
					if(!gc.sessionDataBig.threePlayer){
						originalHealthBarPos4 = gc.playerAgent4.healthBar.GetComponent<RectTransform> ().localPosition;
						originalBuffDisplayPos4 = gc.playerAgent4.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition;
					}
				}
			}
		}

		if (gc.fourPlayerMode && gc.splitScreen) {
			Vector3 newVal = new Vector3 (0.8f, 0.8f, 1f);
			Vector3 faceVal = new Vector3 (0.9f, 0.9f, 1f);

			gc.minimap.SetMinimapPosition ();

			gc.playerAgent.mainGUI.invInterface.cursorTextHolder.localScale = newVal;
			gc.playerAgent2.mainGUI.invInterface.cursorTextHolder.localScale = newVal;
			gc.playerAgent3.mainGUI.invInterface.cursorTextHolder.localScale = newVal;

			gc.playerAgent.inventory.weaponSelectionGO.GetComponent<RectTransform> ().localScale = newVal;
			gc.playerAgent2.inventory.weaponSelectionGO.GetComponent<RectTransform> ().localScale = newVal;
			gc.playerAgent3.inventory.weaponSelectionGO.GetComponent<RectTransform> ().localScale = newVal;

			gc.playerAgent.healthBar.GetComponent<RectTransform> ().localScale = newVal;
			gc.playerAgent2.healthBar.GetComponent<RectTransform> ().localScale = newVal;
			gc.playerAgent3.healthBar.GetComponent<RectTransform> ().localScale = newVal;

			// Health bars move relative to where they are now: 70 units left for players 1 and 3
			// and 120 right for players 2 and 4. A second call in split mode therefore moves them
			// again, whereas the restore branch uses the absolute saved positions.
			Vector3 pos = gc.playerAgent.healthBar.GetComponent<RectTransform> ().localPosition;
			gc.playerAgent.healthBar.GetComponent<RectTransform> ().localPosition = new Vector3 (pos.x - 70f, pos.y, pos.z);
			pos = gc.playerAgent2.healthBar.GetComponent<RectTransform> ().localPosition;
			gc.playerAgent2.healthBar.GetComponent<RectTransform> ().localPosition = new Vector3 (pos.x + 120f, pos.y, pos.z);
			pos = gc.playerAgent3.healthBar.GetComponent<RectTransform> ().localPosition;
			gc.playerAgent3.healthBar.GetComponent<RectTransform> ().localPosition = new Vector3 (pos.x - 70f, pos.y, pos.z);

			gc.playerAgent.statusEffects.myStatusEffectDisplay.GetComponent<RectTransform> ().localScale = newVal;
			gc.playerAgent2.statusEffects.myStatusEffectDisplay.GetComponent<RectTransform> ().localScale = newVal;
			gc.playerAgent3.statusEffects.myStatusEffectDisplay.GetComponent<RectTransform> ().localScale = newVal;

			gc.playerAgent.statusEffects.myStatusEffectDisplay.SetupPosition ();
			gc.playerAgent2.statusEffects.myStatusEffectDisplay.SetupPosition ();
			gc.playerAgent3.statusEffects.myStatusEffectDisplay.SetupPosition ();

			gc.playerAgent.inventory.buffDisplay.GetComponent<RectTransform> ().localScale = newVal;
			gc.playerAgent2.inventory.buffDisplay.GetComponent<RectTransform> ().localScale = newVal;
			gc.playerAgent3.inventory.buffDisplay.GetComponent<RectTransform> ().localScale = newVal;

			// Buff displays get fixed positions in a grid: x of -260 for the left column and 640
			// for the right, y of 100 for the top row and -760 for the bottom.
			gc.playerAgent.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition = new Vector3 (-260f, 100f, 0f);
			gc.playerAgent2.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition = new Vector3 (640f, 100f, 0f);
			gc.playerAgent3.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition = new Vector3 (-260f, -760f, 0f);

			gc.playerAgent.healthBar.face.GetComponent<RectTransform> ().localScale = faceVal;
			gc.playerAgent2.healthBar.face.GetComponent<RectTransform> ().localScale = faceVal;
			gc.playerAgent3.healthBar.face.GetComponent<RectTransform> ().localScale = faceVal;

			gc.playerAgent.healthBar.face.GetComponent<Canvas> ().enabled = false;
			gc.playerAgent2.healthBar.face.GetComponent<Canvas> ().enabled = false;
			gc.playerAgent3.healthBar.face.GetComponent<Canvas> ().enabled = false;

			if (!gc.sessionDataBig.threePlayer) {
				gc.playerAgent4.mainGUI.invInterface.cursorTextHolder.localScale = newVal;
				gc.playerAgent4.inventory.weaponSelectionGO.GetComponent<RectTransform> ().localScale = newVal;
				gc.playerAgent4.healthBar.GetComponent<RectTransform> ().localScale = newVal;
				pos = gc.playerAgent4.healthBar.GetComponent<RectTransform> ().localPosition;
				gc.playerAgent4.healthBar.GetComponent<RectTransform> ().localPosition = new Vector3 (pos.x + 120f, pos.y, pos.z);
				gc.playerAgent4.statusEffects.myStatusEffectDisplay.GetComponent<RectTransform> ().localScale = newVal;
				gc.playerAgent4.statusEffects.myStatusEffectDisplay.SetupPosition ();
				gc.playerAgent4.inventory.buffDisplay.GetComponent<RectTransform> ().localScale = newVal;
				gc.playerAgent4.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition = new Vector3 (640f, -760f, 0f);
				gc.playerAgent4.healthBar.face.GetComponent<RectTransform> ().localScale = faceVal;
				gc.playerAgent4.healthBar.face.GetComponent<Canvas> ().enabled = false;
			}

		} else {
			gc.minimap.SetMinimapPosition ();

			// In the full-screen layout the health bar returns to 0.9 scale, not 1, and every
			// element goes back to its saved position.
			gc.playerAgent.mainGUI.invInterface.cursorTextHolder.localScale = new Vector3 (1f, 1f, 1f);
			gc.playerAgent.inventory.weaponSelectionGO.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
			gc.playerAgent.healthBar.GetComponent<RectTransform> ().localScale = new Vector3 (0.9f, 0.9f, 1f);
			Vector3 pos = gc.playerAgent.healthBar.GetComponent<RectTransform> ().localPosition;
			gc.playerAgent.healthBar.GetComponent<RectTransform> ().localPosition = new Vector3 (originalHealthBarPos1.x, originalHealthBarPos1.y, originalHealthBarPos1.z);

			gc.playerAgent.statusEffects.myStatusEffectDisplay.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);

			gc.playerAgent.statusEffects.myStatusEffectDisplay.SetupPosition ();

			gc.playerAgent.inventory.buffDisplay.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);

			gc.playerAgent.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition = originalBuffDisplayPos1;

			gc.playerAgent.healthBar.face.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);

			gc.playerAgent.healthBar.face.GetComponent<Canvas> ().enabled = true;

			if (gc.coopMode || gc.fourPlayerMode) {
				gc.playerAgent2.mainGUI.invInterface.cursorTextHolder.localScale = new Vector3 (1f, 1f, 1f);
				gc.playerAgent2.inventory.weaponSelectionGO.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
				gc.playerAgent2.healthBar.GetComponent<RectTransform> ().localScale = new Vector3 (0.9f, 0.9f, 1f);
				pos = gc.playerAgent2.healthBar.GetComponent<RectTransform> ().localPosition;
				gc.playerAgent2.healthBar.GetComponent<RectTransform> ().localPosition = new Vector3 (originalHealthBarPos2.x, originalHealthBarPos2.y, originalHealthBarPos2.z);

				gc.playerAgent2.statusEffects.myStatusEffectDisplay.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
				gc.playerAgent2.statusEffects.myStatusEffectDisplay.SetupPosition ();

				gc.playerAgent2.inventory.buffDisplay.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);

				gc.playerAgent2.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition = originalBuffDisplayPos2;

				gc.playerAgent2.healthBar.face.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);

				gc.playerAgent2.healthBar.face.GetComponent<Canvas> ().enabled = true;

				if (gc.fourPlayerMode) {
					gc.playerAgent3.mainGUI.invInterface.cursorTextHolder.localScale = new Vector3 (1f, 1f, 1f);
					gc.playerAgent3.inventory.weaponSelectionGO.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
					gc.playerAgent3.healthBar.GetComponent<RectTransform> ().localScale = new Vector3 (0.9f, 0.9f, 1f);
					pos = gc.playerAgent3.healthBar.GetComponent<RectTransform> ().localPosition;
					gc.playerAgent3.healthBar.GetComponent<RectTransform> ().localPosition = new Vector3 (originalHealthBarPos3.x, originalHealthBarPos3.y, originalHealthBarPos3.z);

					gc.playerAgent3.statusEffects.myStatusEffectDisplay.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
					gc.playerAgent3.statusEffects.myStatusEffectDisplay.SetupPosition ();

					gc.playerAgent3.inventory.buffDisplay.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);

					gc.playerAgent3.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition = originalBuffDisplayPos3;

					gc.playerAgent3.healthBar.face.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);

					gc.playerAgent3.healthBar.face.GetComponent<Canvas> ().enabled = true;

					if(!gc.sessionDataBig.threePlayer){
						gc.playerAgent4.mainGUI.invInterface.cursorTextHolder.localScale = new Vector3 (1f, 1f, 1f);
						gc.playerAgent4.inventory.weaponSelectionGO.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
						gc.playerAgent4.healthBar.GetComponent<RectTransform> ().localScale = new Vector3 (0.9f, 0.9f, 1f);
						pos = gc.playerAgent4.healthBar.GetComponent<RectTransform> ().localPosition;
						gc.playerAgent4.healthBar.GetComponent<RectTransform> ().localPosition = new Vector3 (originalHealthBarPos4.x, originalHealthBarPos4.y, originalHealthBarPos4.z);

						gc.playerAgent4.statusEffects.myStatusEffectDisplay.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);
						gc.playerAgent4.statusEffects.myStatusEffectDisplay.SetupPosition ();

						gc.playerAgent4.inventory.buffDisplay.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);

						gc.playerAgent4.inventory.buffDisplay.GetComponent<RectTransform> ().localPosition = originalBuffDisplayPos4;

						gc.playerAgent4.healthBar.face.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);

						gc.playerAgent4.healthBar.face.GetComponent<Canvas> ().enabled = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts the layer update on the camera that is visible in the current mode: CameraS1 while
	/// split, otherwise the shared camera. Unity cannot start a coroutine on an inactive object,
	/// and Update deactivates the shared camera before it sets splitScreen and calls this method.
	/// </summary>
	public void ChangeLayers (bool doChangeInterfaceSizes) {
		if (gc == null) {
			return;
		}
		if (gc.splitScreen) {
			gc.cameraScriptS1.StartCoroutine (gc.cameraScriptS1.ChangeLayers2 (doChangeInterfaceSizes));
		} else {
			gc.cameraScript.StartCoroutine (gc.cameraScript.ChangeLayers2 (doChangeInterfaceSizes));
		}
	}

	/// <summary>
	/// Moves every world-space GUI element and reticle sprite onto a layer. While split, player N's
	/// items go to layer 13 plus N (14 to 17); otherwise they all go to layer 5, Unity's built-in
	/// UI layer. In co-op or four-player mode it first waits, frame by frame, until loading is
	/// complete.
	/// </summary>
	IEnumerator ChangeLayers2 (bool doChangeInterfaceSizes) {
		if (gc.coopMode || gc.fourPlayerMode) {
			while (!gc.loadComplete) {
				yield return null;
			}
			if (gc.splitScreen) {
				// Passing true to GetComponentsInChildren includes inactive children, so hidden
				// GUI elements also get the right layer before they are shown.
				RectTransform[] allChildren = gc.worldSpaceGUIP1Tr.GetComponentsInChildren<RectTransform>(true);
				foreach (RectTransform child in allChildren) {
					child.gameObject.layer = 14;
				}

				allChildren = gc.worldSpaceGUIP2Tr.GetComponentsInChildren<RectTransform>(true);
				foreach (RectTransform child in allChildren) {
					child.gameObject.layer = 15;
				}

				allChildren = gc.worldSpaceGUIP3Tr.GetComponentsInChildren<RectTransform>(true);
				foreach (RectTransform child in allChildren) {
					child.gameObject.layer = 16;
				}

				allChildren = gc.worldSpaceGUIP4Tr.GetComponentsInChildren<RectTransform>(true);
				foreach (RectTransform child in allChildren) {
					child.gameObject.layer = 17;
				}

				gc.playerAgent.targetImage.spr.gameObject.layer = 14;
				gc.playerAgent.targetImageThrow.spr.gameObject.layer = 14;
				gc.playerAgent2.targetImage.spr.gameObject.layer = 15;
				gc.playerAgent2.targetImageThrow.spr.gameObject.layer = 15;
				if (gc.fourPlayerMode) {
					gc.playerAgent3.targetImage.spr.gameObject.layer = 16;
					gc.playerAgent3.targetImageThrow.spr.gameObject.layer = 16;
					if(!gc.sessionDataBig.threePlayer){
						gc.playerAgent4.targetImage.spr.gameObject.layer = 17;
						gc.playerAgent4.targetImageThrow.spr.gameObject.layer = 17;
					}
				}
			} else {
				RectTransform[] allChildren = gc.worldSpaceGUIP1Tr.GetComponentsInChildren<RectTransform>(true);
				foreach (RectTransform child in allChildren) {
					child.gameObject.layer = 5;
				}

				allChildren = gc.worldSpaceGUIP2Tr.GetComponentsInChildren<RectTransform>(true);
				foreach (RectTransform child in allChildren) {
					child.gameObject.layer = 5;
				}

				allChildren = gc.worldSpaceGUIP3Tr.GetComponentsInChildren<RectTransform>(true);
				foreach (RectTransform child in allChildren) {
					child.gameObject.layer = 5;
				}

				allChildren = gc.worldSpaceGUIP4Tr.GetComponentsInChildren<RectTransform>(true);
				foreach (RectTransform child in allChildren) {
					child.gameObject.layer = 5;
				}

				gc.playerAgent.targetImage.spr.gameObject.layer = 5;
				gc.playerAgent.targetImageThrow.spr.gameObject.layer = 5;
				gc.playerAgent2.targetImage.spr.gameObject.layer = 5;
				gc.playerAgent2.targetImageThrow.spr.gameObject.layer = 5;
				if (gc.fourPlayerMode) {
					gc.playerAgent3.targetImage.spr.gameObject.layer = 5;
					gc.playerAgent3.targetImageThrow.spr.gameObject.layer = 5;
					if(!gc.sessionDataBig.threePlayer){
						gc.playerAgent4.targetImage.spr.gameObject.layer = 5;
						gc.playerAgent4.targetImageThrow.spr.gameObject.layer = 5;
					}
				}
			}
		}

		// The HUD resize always runs on the shared camera script, which holds the saved original
		// positions, whichever camera ran this coroutine.
		if (doChangeInterfaceSizes) {
			gc.cameraScript.ChangeInterfaceSizes ();
		}
	}

	void Start () {
		
	}

	/// <summary>
	/// Caches references that Update needs, including the bump helper's Movement. It relies on
	/// bumpHelper, which RealAwake looks up, and on gc.
	/// </summary>
	public void RealStart () {
		realStarted = true;

		go = gameObject;
		tr = transform;
		bumpHelperMovement = bumpHelper.GetComponent<Movement> ();

		otherObject = gc.playerAgent.gameObject;

		// Each container is found by name as a child of this camera's grandparent, and the camera
		// is that container's first child. The four split scripts are looked up only in co-op or
		// four-player mode.
		cameraScript = transform.parent.transform.parent.transform.Find ("CameraContainer").transform.GetChild (0).GetComponent<CameraScript> ();

		if (gc.coopMode || gc.fourPlayerMode) {
			cameraScriptS1 = transform.parent.transform.parent.transform.Find ("CameraContainerS1").transform.GetChild (0).GetComponent<CameraScript> ();
			cameraScriptS2 = transform.parent.transform.parent.transform.Find ("CameraContainerS2").transform.GetChild (0).GetComponent<CameraScript> ();
			cameraScriptS3 = transform.parent.transform.parent.transform.Find ("CameraContainerS3").transform.GetChild (0).GetComponent<CameraScript> ();
			cameraScriptS4 = transform.parent.transform.parent.transform.Find ("CameraContainerS4").transform.GetChild (0).GetComponent<CameraScript> ();
		}
	}

	/// <summary>
	/// Starts a new shake only if less than 0.2 s remains on the current one or the new one lasts
	/// more than 0.3 s. For example, with 0.4 s left, a 0.2 s request is ignored, but a 0.5 s
	/// request starts and replaces the running shake.
	/// </summary>
	public void StartScreenShake (float time, float offset) {
		if (shakeTime < 0.2 || time > 0.3) {
			StartCoroutine (ScreenShake (time, offset));
		}
	}

	/// <summary>
	/// Each frame this spins shakeHelper to a random whole-degree angle from 0 to 359 and moves it
	/// 1 unit along its own up, which gives a random unit direction. The camera's local offset is
	/// that direction times offset times shakeTime times 0.01; for example, offset 20 with 0.5 s
	/// left gives 0.1 units.
	/// </summary>
	IEnumerator ScreenShake (float time, float offset) {
		if (!gc.screenShakeDisabled) {
			shakeTime = time;
			shakeNum += 1;
			int myShakeNum = shakeNum;

			// Taking a shake number makes older coroutines end as soon as a newer ScreenShake
			// raises shakeNum, so only one shake writes the offset at a time.
			while (shakeTime > 0 && shakeNum == myShakeNum) {
				// Frames with timeScale 0 are skipped, which keeps the countdown below from
				// dividing by zero and freezes the shake while paused.
				if (Time.timeScale != 0f) {
					shakeHelper.localPosition = Vector2.zero;
					shakeHelper.rotation = Quaternion.Euler (0, 0, Random.Range (0, 360));
					shakeHelper.Translate (Vector2.up * 1f, Space.Self);
					tr.localPosition = shakeHelper.localPosition * offset * shakeTime * 0.01f;
					// World z is pinned to -10 so the random offset only moves the camera in x and
					// y.
					tr.position = new Vector3(tr.position.x, tr.position.y, -10f);
					// Multiplying by 1 / timeScale makes the countdown follow real time, so slow
					// motion does not lengthen the shake.
					shakeTime -= Time.deltaTime * decreaseFactor * (1f / Time.timeScale);
				}
				yield return null;
			}
		}
		yield break;
	}

	/// <summary>
	/// Lighting settings "Full" and "Med" turn on the 2D lighting system and call
	/// LoopAmbientLight(1); any other value turns the system off and sets Unity's ambient light to
	/// white.
	/// </summary>
	public void SetLighting () {
		if (gc.lightingType == "Full" || gc.lightingType == "Med") {
			lightingSystem.enabled = true;
			lightingSystem.LoopAmbientLight (1);
		} else {
			lightingSystem.enabled = false;
			RenderSettings.ambientLight = Color.white;
		}
	}

	/// <summary>
	/// Records a bump for Update to apply. The total time is given in 60ths of a second, so 6
	/// becomes 0.1 s, and the offset is in hundredths of a unit. Nothing is recorded while screen
	/// shake is disabled in settings.
	/// </summary>
	public void StartScreenBump (float bumpTimeTotal, int bumpOffset, Agent myAgent) {
		if (!gc.screenShakeDisabled) {
			bumping = true;
			bumpAgent = myAgent;
			bumpTime = bumpTimeTotal / 60f;
			bumpAmount = bumpOffset;
		}
	}

	IEnumerator ScreenBump (int bumpTime, int bumpOffset, int angle) {
		bumpAmount = bumpOffset;

		yield return new WaitForSeconds (0.0001f);

		yield return new WaitForSeconds (bumpTime / 60);
	}

	/// <summary>
	/// Steers one gamepad player's aim each frame: it picks the reticle sprite, finds an object
	/// under the reticle while a targeting prompt is up, moves the target transform from the right
	/// stick, fades the reticle and throw marker, and stores the distances used by the next frame.
	/// Agents with any other controller type are left untouched.
	/// </summary>
	public void Targeter (Agent myAgent) {
		bool cameThroughMouse = false;

		myAgent.targetImage.tr.localScale = Vector3.one;

		// The sprite choice runs in order: a thrown item shows its own sprite; a targeting prompt
		// shows the red or highlighted target and searches for an object; otherwise the plain
		// reticle is shown, tinted per player in co-op or four-player mode.
		if (myAgent.controllerType == "Gamepad") {
			if (myAgent.mainGUI.invInterface.thrownItem != null) {
				myAgent.targetImage.spr.SetSprite (myAgent.targetImage.spr.GetSpriteIdByName (myAgent.mainGUI.invInterface.thrownItem.spriteName));
				myAgent.target.targetOffset = 1f;
			} else if (myAgent.mainGUI.showingTarget) {
				if (myAgent.mainGUI.invInterface.cursorHighlight == false) {
					myAgent.targetImage.spr.SetSprite (myAgent.targetImage.spr.GetSpriteIdByName ("Target2"));
					myAgent.mainGUI.invInterface.cursorTextBackgroundImage2.color = myAgent.mainGUI.invInterface.backgroundColorRed;
				} else {
					myAgent.targetImage.spr.SetSprite (myAgent.targetImage.spr.GetSpriteIdByName ("TargetHighlight"));
					myAgent.mainGUI.invInterface.cursorTextBackgroundImage2.color = myAgent.mainGUI.invInterface.backgroundColorGreen;
				}

				myAgent.target.targetOffset = 1f;

				bool weaponTarget = false;
				bool itemTarget = false;

				if (myAgent.mainGUI.targetObject != null) {
					weaponTarget = true;
					if (myAgent.mainGUI.invInterface.cursorHighlightTargetObjects) {
						myAgent.targetImage.tr.localScale = new Vector3 (2f, 2f, 1f);
					}
				} else if (myAgent.mainGUI.targetItem != null) {
					itemTarget = true;
					if (myAgent.mainGUI.invInterface.cursorHighlightTargetObjects) {
						myAgent.targetImage.tr.localScale = new Vector3 (2f, 2f, 1f);
					}
				}

				// The agent, object and item lists are scanned in turn with one shared
				// closestDistance. Each scan stops at its first targetable thing within 0.64 units
				// of the reticle, and a later list replaces the choice only if it is closer.
				// Targetable things that are not chosen have their highlight turned off for this
				// player.
				float closestDistance = 100000f;
				for (int i = 0; i < gc.agentList.Count; i++) {
					Agent myPutativeAgent = gc.agentList [i];

					bool targetable = false;
					if (weaponTarget) {
						if (myAgent.mainGUI.targetObject.TargetObject (myPutativeAgent, string.Empty)) {
							targetable = true;
						}
					} else if (itemTarget) {
						if (myAgent.mainGUI.targetItem.TargetObject (myPutativeAgent, string.Empty)) {
							targetable = true;
						}
					}

					if (myAgent.targetImage == null) {
						targetable = false;
					}
					if (myPutativeAgent == null) {
						targetable = false;
					}

					if (targetable) {
						float distance = Vector2.Distance (myAgent.targetImage.tr.position, myPutativeAgent.tr.position);
						//part one, check for objects immediately around the target. plan is simple - if the targeted character is touching the object, target it.
						if (distance < 0.64f && distance < closestDistance) {
							myAgent.target.playfieldObject = myPutativeAgent;

							cameThroughMouse = true;
							closestDistance = distance;

							break;
						} else {
							if (!myPutativeAgent.objectAgent) {
								myPutativeAgent.objectSprite.SetHighlight ("Off", myAgent);
							}
						}
					}
				}

				for (int i = 0; i < gc.objectRealList.Count; i++) {
					ObjectReal myObject = gc.objectRealList [i];

					bool targetable = false;
					if (weaponTarget) {
						if (myAgent.mainGUI.targetObject.TargetObject (myObject, string.Empty)) {
							targetable = true;
						}
					} else if (itemTarget) {
						if (myAgent.mainGUI.targetItem.TargetObject (myObject, string.Empty)) {
							targetable = true;
						}
					}

					if (myAgent.targetImage == null) {
						targetable = false;
					}
					if (myObject == null) {
						targetable = false;
					}

					if (targetable) {
						float distance = Vector2.Distance (myAgent.targetImage.tr.position, myObject.tr.position);
						//part one, check for objects immediately around the target. plan is simple - if the targeted character is touching the object, target it.
						if (distance < 0.64f && distance < closestDistance) {
							myAgent.target.playfieldObject = myObject;

							cameThroughMouse = true;
							closestDistance = distance;

							break;
						} else {
							if (myObject.objectSprite != null) {
								myObject.objectSprite.SetHighlight ("Off", myAgent);
							}
						}
					}
				}

				for (int i = 0; i < gc.itemList.Count; i++) {
					Item myObject = gc.itemList [i];

					bool targetable = false;
					if (weaponTarget) {
						if (myAgent.mainGUI.targetObject.TargetObject (myObject, string.Empty)) {
							targetable = true;
						}
					} else if (itemTarget) {
						if (myAgent.mainGUI.targetItem.TargetObject (myObject, string.Empty)) {
							targetable = true;
						}
					}

					if (myAgent.targetImage == null) {
						targetable = false;
					}
					if (myObject == null) {
						targetable = false;
					}

					if (targetable) {
						float distance = Vector2.Distance (myAgent.targetImage.tr.position, myObject.tr.position);
						//part one, check for objects immediately around the target. plan is simple - if the targeted character is touching the object, target it.
						if (distance < 0.64f && distance < closestDistance) {
							myAgent.target.playfieldObject = myObject;

							cameThroughMouse = true;
							closestDistance = distance;

							break;
						} else {
							myObject.objectSprite.SetHighlight ("Off", myAgent);
						}
					}
				}
			} else {
				if (gc.coopMode || gc.fourPlayerMode) {
					if (myAgent.isPlayer == 1) {
						myAgent.targetImage.spr.SetSprite (myAgent.targetImage.spr.GetSpriteIdByName ("TargetP1"));
					} else if (myAgent.isPlayer == 2) {
						myAgent.targetImage.spr.SetSprite (myAgent.targetImage.spr.GetSpriteIdByName ("TargetP2"));
					} else if (myAgent.isPlayer == 3) {
						myAgent.targetImage.spr.SetSprite (myAgent.targetImage.spr.GetSpriteIdByName ("TargetP3"));
					} else if (myAgent.isPlayer == 4) {
						myAgent.targetImage.spr.SetSprite (myAgent.targetImage.spr.GetSpriteIdByName ("TargetP4"));
					}
				} else {
					myAgent.targetImage.spr.SetSprite (myAgent.targetImage.spr.GetSpriteIdByName ("Target"));
				} 
				myAgent.target.targetOffset = 0f;
			}

			// A found object stays selected only while the reticle shows the TargetHighlight
			// sprite; with any other sprite, the selection is cleared every frame.
			if (myAgent.targetImage.spr.CurrentSprite.name != "TargetHighlight") {
				myAgent.target.playfieldObject = null;
			}

			string xAxis = string.Empty;
			string yAxis = string.Empty;

			if (myAgent.isPlayer == 1) {
				xAxis = "Joy1 Axis 4";
				yAxis = "Joy1 Axis 5";
			} else if (myAgent.isPlayer == 2) {
				if (gc.playerAgent.controllerType == "Keyboard") {
					xAxis = "Joy1 Axis 4";
					yAxis = "Joy1 Axis 5";
				} else {
					xAxis = "Joy2 Axis 4";
					yAxis = "Joy2 Axis 5";
				}
			} else if (myAgent.isPlayer == 3) {
				if (gc.playerAgent.controllerType == "Keyboard") {
					xAxis = "Joy2 Axis 4";
					yAxis = "Joy2 Axis 5";
				} else {
					xAxis = "Joy3 Axis 4";
					yAxis = "Joy3 Axis 5";
				}
			} else if (myAgent.isPlayer == 4) {
				if (gc.playerAgent.controllerType == "Keyboard") {
					xAxis = "Joy3 Axis 4";
					yAxis = "Joy3 Axis 5";
				} else {
					xAxis = "Joy4 Axis 4";
					yAxis = "Joy4 Axis 5";
				}
			}

			// The camera helper starts at the player and is pushed 2 units per full stick
			// deflection on each axis, so it leads in the aiming direction.
			cameraHelperMovement.SetPositionToObject (myAgent.gameObject);

			// Rewired player slots are numbered from zero, so player N reads slot N - 1.
			float rightAxisX = gc.playerControl.rewiredPlayer[myAgent.isPlayer - 1].GetAxis ("AimXJ");
			float rightAxisY = gc.playerControl.rewiredPlayer [myAgent.isPlayer - 1].GetAxis ("AimYJ");

			Vector3 pos = cameraHelper.transform.position;
			cameraHelper.transform.position = new Vector3(pos.x + rightAxisX * 2f, pos.y + rightAxisY * 2f, pos.z);

			Vector2 rightAxis = new Vector2 (rightAxisX, rightAxisY);

			followTarget = true;

			float deadZone = 0.19f;

			float magnitudeUnbound = rightAxis.magnitude;

			// Radial dead zone. Stick lengths under 0.19 count as zero, and longer ones are
			// rescaled so 0.19 to 1 maps to 0 to 1; for example, a length of 0.6 becomes (0.6 -
			// 0.19) / 0.81, about 0.51. magnitudeUnbound keeps the raw length, and the later
			// threshold checks use it.
			if (magnitudeUnbound < deadZone || gc.playerControl.cantPressButtons) {
				rightAxis = Vector2.zero;
			} else {
				rightAxis = rightAxis.normalized * ((magnitudeUnbound - deadZone) / (1 - deadZone));
			}

			// Atan2 is called with x first, so the angle is measured clockwise from straight up.
			// Negating it makes the target's up axis point along the stick: a stick pushed right
			// gives 90 degrees and a rotation of -90, which turns up toward +x.
			float angleXYNormalized = Mathf.Atan2 (rightAxis.x, rightAxis.y);
			Vector3 playerPos = myAgent.tr.position;
			Vector3 tempTarget = myAgent.target.tr.position;

			float zPos = tempTarget.z;

			// Without a prompt, the target is reset onto the player every frame and then pushed
			// forward along its facing, so its distance is rebuilt from the lerp below each time.
			if (!myAgent.mainGUI.showingTarget) {
				myAgent.target.tr.position = new Vector3 (playerPos.x, playerPos.y, zPos);
			}
			targetHelperItemPos = new Vector3 (playerPos.x, playerPos.y, zPos);

			if (magnitudeUnbound >= deadZone) {
				myAgent.target.tr.rotation = Quaternion.Euler (0, 0, -angleXYNormalized * Mathf.Rad2Deg);
			}

			if (magnitudeUnbound >= deadZone) {
				myAgent.target.magnitude = magnitudeUnbound;
			} else {
				myAgent.target.magnitude = 0f;
			}

			tempTarget = myAgent.target.tr.position;
			// With a prompt up, the camera aims at a point pulled back toward the player: 30% of
			// the way to the target in x and 42% in y, or 55% and 34% in split screen.
			if (myAgent.mainGUI.showingTarget) {
				Vector3 oldTarget = myAgent.target.tr.localPosition;
				float xOffset = (tempTarget.x - playerPos.x) * 0.7f;
				float yOffset = (tempTarget.y - playerPos.y) * 0.58f;
				if (gc.splitScreen) {
					xOffset = (tempTarget.x - playerPos.x) * 0.45f;
					yOffset = (tempTarget.y - playerPos.y) * 0.66f;
				}

				targetHelperItemPos = new Vector3 (tempTarget.x - xOffset, tempTarget.y - yOffset, tempTarget.z);

				// Time is scaled by 1 / timeScale so the cursor keeps moving at the same real
				// speed in slow motion; a zero deltaTime skips that division.
				float deltaTime = Time.deltaTime;
				if (deltaTime != 0f) {
					deltaTime *= (1f / Time.timeScale);
				}

				// The stick moves the target freely at up to 1/4.5 units per sixtieth of a second,
				// and the result is clamped to 12 units horizontally and 9.5 vertically from the
				// player.
				float x = oldTarget.x + ((((rightAxis.x) / 4.5f) * deltaTime) * 60f);
				float y = oldTarget.y + ((((rightAxis.y) / 4.5f) * deltaTime) * 60f);

				float boundX = 12f;
				float boundY = 9.5f;
				if (x > playerPos.x + boundX) {
					x = playerPos.x + boundX;
				}else if (x < playerPos.x - boundX) {
					x = playerPos.x - boundX;
				}

				if (y > playerPos.y + boundY) {
					y = playerPos.y + boundY;
				}else if (y < playerPos.y - boundY) {
					y = playerPos.y - boundY;
				}

				myAgent.target.tr.position = new Vector3 (x, y, tempTarget.z);

				justTargetedWithGamepad = true;
			}

			tempTarget = myAgent.target.tr.position;

			// While aiming, the target eases 20% per frame toward targetOffset plus 4 units per
			// unit of stick. For a thrown weapon or item, the item helper point is computed that
			// way first, and then the target is rebuilt from the player using the weapon's
			// throwDistance. For example, a full stick from a resting target lands the first frame
			// at 0.8 units.
			if(magnitudeUnbound >= deadZone) {
				if (!myAgent.mainGUI.showingTarget) {
					if (myAgent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown || myAgent.mainGUI.invInterface.thrownItem != null) {
						myAgent.target.movement.MoveForwardTransform (Mathf.Lerp (myAgent.target.curTargetDistanceItem, myAgent.target.targetOffset + (magnitudeUnbound * 4f), 0.2f));
						targetHelperItemPos = myAgent.target.tr.position;
						myAgent.target.tr.position = new Vector3 (playerPos.x, playerPos.y, tempTarget.z);
						myAgent.target.movement.MoveForwardTransform (Mathf.Lerp (myAgent.target.curTargetDistance, myAgent.target.targetOffset + (magnitudeUnbound * myAgent.inventory.equippedWeapon.throwDistance), 0.2f));
					} else {
						myAgent.target.movement.MoveForwardTransform (Mathf.Lerp (myAgent.target.curTargetDistance, myAgent.target.targetOffset + (magnitudeUnbound * 4f), 0.2f));
					}
				}
			} else if (!myAgent.mainGUI.showingTarget) {
				if (myAgent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown || myAgent.mainGUI.invInterface.thrownItem != null) {
					myAgent.target.movement.MoveForwardTransform (Mathf.Lerp (myAgent.target.curTargetDistanceItem, myAgent.target.targetOffset + (magnitudeUnbound * 4f), 0.01f));
					targetHelperItemPos = myAgent.target.tr.position;
				} else {
					if (justTargetedWithGamepad) {
						justTargetedWithGamepad = false;
						RevertTarget (myAgent);
						myAgent.mainGUI.invInterface.HideCursorText ();
					} else {
						myAgent.target.movement.MoveForwardTransform (Mathf.Lerp (myAgent.target.curTargetDistance, myAgent.target.targetOffset + (magnitudeUnbound * 4f), 0.01f));
					}
				}
			}

			// These distances are where the next frame's lerps start, since the target is rebuilt
			// from the player each frame.
			tempTarget = myAgent.target.tr.position;
			myAgent.target.curTargetDistance = Vector2.Distance (playerPos, tempTarget);
			myAgent.target.curTargetDistanceItem = Vector2.Distance (playerPos, targetHelperItemPos);

			// The reticle is opaque while aiming or while a prompt is up. After release it fades
			// with distance as (distance + 0.8) * 100, clamped to 0 to 255; for example, 1.2 units
			// gives alpha 200. It becomes invisible once the home flag is set.
			if (magnitudeUnbound >= deadZone || myAgent.mainGUI.showingTarget) {
				myAgent.targetImage.alphaVal = 255;
				myAgent.targetImage.spr.color = Color.white;
		
				if (myAgent.isPlayer == 1) {
					targetHome1 = false;
				}else if (myAgent.isPlayer == 2) {
					targetHome2 = false;
				}else if (gc.fourPlayerMode) {
					if (myAgent.isPlayer == 3) {
						targetHome3 = false;
					}else if (myAgent.isPlayer == 4) {
						targetHome4 = false;
					}	
				}
			} else if ((myAgent.isPlayer == 1 && !targetHome1) || (myAgent.isPlayer == 2 && !targetHome2) || (myAgent.isPlayer == 3 && !targetHome3) || (myAgent.isPlayer == 4 && !targetHome4) || myAgent.mainGUI.invInterface.thrownItem != null) {
				myAgent.targetImage.alphaVal = Mathf.Clamp ((int)((Vector2.Distance (playerPos, tempTarget) + 0.8f) * 100f), 0, 255);
				myAgent.targetImage.spr.color = new Color32 (255, 255, 255, (byte)myAgent.targetImage.alphaVal);
			} else {
				myAgent.targetImage.alphaVal = 0;
				myAgent.targetImage.spr.color = new Color32 (255, 255, 255, 0);
			}


			if (Vector2.Distance (playerPos, myAgent.targetImage.tr.position) < 1f && Vector2.Distance (playerPos, myAgent.targetImage.tr.position) < 1f) {
				if (myAgent.isPlayer == 1) {
					targetHome1 = true;
				}else if (myAgent.isPlayer == 2) {
					targetHome2 = true;
				}else if (myAgent.isPlayer == 3) {
					targetHome3 = true;
				}else if (myAgent.isPlayer == 4) {
					targetHome4 = true;
				}
			}

			// A melee weapon aims the reticle halfway between player and target, unless an item is
			// being thrown or a prompt is up.
			float targetX = tempTarget.x;
			float targetY = tempTarget.y;
			if(myAgent.inventory.equippedWeapon.itemType == "WeaponMelee" && myAgent.mainGUI.invInterface.thrownItem == null && !myAgent.mainGUI.showingTarget){
				targetX = (tempTarget.x + playerPos.x) / 2f;
				targetY = (tempTarget.y + playerPos.y) / 2f;
			}

			// The reticle eases 35% per sixtieth of a second toward the target, or toward the
			// player when idle, at z -8. The check on timeScale keeps the 1 / timeScale factor
			// from dividing by zero.
			if (Time.timeScale > 0f) {
				if (magnitudeUnbound > deadZone || myAgent.mainGUI.showingTarget || myAgent.mainGUI.invInterface.thrownItem != null) {
					myAgent.targetImage.tr.position = Vector3.Lerp (myAgent.targetImage.transform.position, new Vector3 (targetX, targetY, -8f), 0.35f * Time.deltaTime * 60f * (1f / Time.timeScale));
				} else {
					myAgent.targetImage.tr.position = Vector3.Lerp (myAgent.targetImage.transform.position, new Vector3 (playerPos.x, playerPos.y, -8f), 0.35f * Time.deltaTime * 60f * (1f / Time.timeScale));
				}
			}

			// The throw marker sits halfway along the aim line for thrown or projectile weapons
			// and thrown items. It is hidden while the player's reticle is home, while a prompt is
			// up, or for any other weapon.
			if (myAgent.inventory.equippedWeapon.itemType == "WeaponThrown" || myAgent.mainGUI.invInterface.thrownItem != null || myAgent.inventory.equippedWeapon.itemType == "WeaponProjectile") {
				if (!myAgent.mainGUI.showingTarget) {
					myAgent.targetImageThrow.tr.position = (playerPos + tempTarget) / 2f;

					if ((myAgent.isPlayer == 1 && targetHome1) || (myAgent.isPlayer == 2 && targetHome2) || (myAgent.isPlayer == 3 && targetHome3) || myAgent.isPlayer == 4 && targetHome4) {
						myAgent.targetImageThrow.meshRenderer.enabled = false;
					} else {
						myAgent.targetImageThrow.meshRenderer.enabled = true;
					}
				} else {
					myAgent.targetImageThrow.meshRenderer.enabled = false;
				}
			} else {
				myAgent.targetImageThrow.meshRenderer.enabled = false;
			}
		}
	}

	/// <summary>
	/// Puts a gamepad player's aim back on the player: it snaps target and reticle onto the agent,
	/// makes the reticle invisible, resets the stored distance, hides the throw marker and cursor
	/// text, and clears followTarget. Agents with other controllers are left unchanged.
	/// </summary>
	public void RevertTarget (Agent myAgent) {
		if (myAgent.controllerType == "Gamepad") {
			myAgent.target.tr.position = new Vector3 (myAgent.tr.position.x, myAgent.tr.position.y, myAgent.target.tr.position.z);
			myAgent.targetImage.transform.position = new Vector3 (myAgent.target.tr.position.x, myAgent.target.tr.position.y, -8f);
			myAgent.targetImage.alphaVal = 0;
			myAgent.targetImage.spr.color = new Color32 (255, 255, 255, (byte)myAgent.targetImage.alphaVal);
			myAgent.target.curTargetDistance = 0f;

			myAgent.targetImageThrow.meshRenderer.enabled = false;

			myAgent.mainGUI.invInterface.HideCursorText ();

			followTarget = false;
		}
	}

	/// <summary>
	/// Per-frame driver. It needs RealAwake and RealStart to have run, and does nothing until game
	/// events have started and playerAgent is set. It aims for gamepad players, places cameraHelper
	/// by a priority chain of player states, manages shared and split screen, then moves the
	/// container, applies any bump and eases the zoom.
	/// </summary>
	void Update () {
		if (!gc.gameEventsStarted || playerAgent == null) {
			return;
		}

		List<Agent> sortedList = gc.playerAgentList;
		// In shared view every camera runs Targeter for every local gamepad player; in split view
		// only the camera the agent belongs to does. Ghosts in co-op and dead players in co-op,
		// four-player or multiplayer are skipped, and a dead player who has not finished the level
		// has their aim reverted instead.
		for (int i = 0; i < sortedList.Count; i++) {
			Agent myAgent = sortedList [i];

			if (myAgent.localPlayer) {
				if (myAgent.controllerType == "Gamepad" && !gc.mainGUI.menuGUI.onMenu) {

					//if this camera is attached to this agent (these are the line of logic we need to follow otherwise players will target each other
					if (!gc.splitScreen || myAgent.agentCamera == this) {
						if (!(myAgent.ghost && gc.coopMode) && !(myAgent.dead && (gc.coopMode || gc.fourPlayerMode || gc.multiplayerMode))) {
							Targeter (myAgent);
							continue;
						}
					}
				}
				if (myAgent.dead) {
					if(gc.coopMode || gc.fourPlayerMode){
						if (!myAgent.finishedLevel) {
							RevertTarget (myAgent);
						}
					}
				}
			}
		}

		if (gc.playerControl.mouseButtonDown (0)) {
		}

		// Camera focus in priority order: a cinematic focus (shared view only), a remote
		// multiplayer agent, the agent of a quest sheet this player opened, a far interaction, any
		// interaction, an open chest, a disappeared player, open menus or death, and finally free
		// play.
		if (gc.cinematic && !gc.splitScreen) {
			RevertTarget (playerAgent);

			cameraHelperMovement.transform.position = new Vector3 (gc.cinematics.cameraFocus.position.x, gc.cinematics.cameraFocus.position.y, cameraHelperMovement.transform.position.z);
			zoomLevel = 0.9f;

			if (gc.mainGUI.openedCreditsList) {
				cameraHelperMovement.transform.position = new Vector3 (cameraHelperMovement.transform.position.x - 4.5f, cameraHelperMovement.transform.position.y, cameraHelperMovement.transform.position.z);
			}
		}else if (gc.multiplayerMode && !playerAgent.localPlayer) {
			if (playerAgent == null) {
				gc.exitPoint.SwitchCameraMult (gc.playerAgent);
			}
			cameraHelperMovement.SetPositionToObject (playerAgent.gameObject);
		} else if (gc.mainGUI.questSheetScript.canvasEnabled && gc.mainGUI.questSheetScript.otherAgent != null && gc.mainGUI.questSheetScript.openedByPlayer == playerAgent) {
			RevertTarget (playerAgent);
			cameraHelperMovement.SetPositionToObject (gc.mainGUI.questSheetScript.otherAgent.gameObject);
		} else {
			// The repeated condition allows this camera to centre on one player's business in
			// single-player, in co-op while a ghost player exists, in four-player when
			// CanGiveCamera returns null, in any split screen, or once some player has finished
			// the level.
			if ((playerAgent.interactionHelper.interactionObject != null && playerAgent.interactionHelper.interactingFar && !playerAgent.interactionHelper.interactingCounter) && (((!gc.coopMode || gc.ghostPlayer != null) && (!gc.fourPlayerMode || playerAgent.mainGUI.arcadeGUIScript.CanGiveCamera() == null)) || gc.splitScreen || gc.finishedLevelPlayer != null) && !gc.mainGUI.questSheetScript.canvasEnabled && (gc.serverPlayer || playerAgent.interactionHelper.clientInteracting)) {
				RevertTarget (playerAgent);

				cameraHelperMovement.SetPositionToObject (playerAgent.interactionHelper.interactionObject);
				cameraHelperMovement.RotateToObjectOffsetTr (playerAgent.gameObject);

				if (name != "Camera" && gc.splitScreen) {
					// For a far interaction the helper starts on the object, is turned relative to
					// the player and is pushed forward by a quarter of the distance, capped at 2.
					// Split cameras push by half, capped at 4; for example, 6 units apart gives
					// 1.5, or 3 when split.
					cameraHelperMovement.MoveForwardTransform (Mathf.Clamp (cameraHelperMovement.GetDistance (playerAgent.gameObject, playerAgent.interactionHelper.interactionObject) / 2f, 0f, cameraMaxDist * 2));
				} else {
					cameraHelperMovement.MoveForwardTransform (Mathf.Clamp (cameraHelperMovement.GetDistance (playerAgent.gameObject, playerAgent.interactionHelper.interactionObject) / 4f, 0f, cameraMaxDist));
				}

				// The sideways shift is -1.5, or +1.5 for player 2. By operator precedence it
				// applies either to a split camera with no object buttons open while the player is
				// not operating, or to any camera while a big image is open.
				float offsetX = -1.5f;
				float offsetY = 0f;

				if (playerAgent.isPlayer == 2) {
					offsetX = 1.5f;
				}
				if (name != "Camera" && !playerAgent.worldSpaceGUI.openedObjectButtons && !playerAgent.isOperating || gc.mainGUI.openedBigImage) {
					cameraHelperMovement.transform.position = new Vector3 (cameraHelperMovement.transform.position.x + offsetX, cameraHelperMovement.transform.position.y + offsetY, cameraHelperMovement.transform.position.z);
				}

				// A split camera zooms in to 0.6 in co-op or about 0.4 in four-player mode while
				// framing an interaction.
				if (name != "Camera" && gc.splitScreen) {
					if (gc.coopMode) {
						zoomLevel = 0.6f;
					} else if (gc.fourPlayerMode) {
						zoomLevel = 0.40000004f;
					}
				}
			} else if(playerAgent.interactionHelper.interactionObject != null && (((!gc.coopMode || gc.ghostPlayer != null) && (!gc.fourPlayerMode || playerAgent.mainGUI.arcadeGUIScript.CanGiveCamera() == null)) || gc.splitScreen || gc.finishedLevelPlayer != null) && !gc.mainGUI.questSheetScript.canvasEnabled && (gc.serverPlayer || playerAgent.interactionHelper.clientInteracting)) {
				RevertTarget (playerAgent);

				cameraHelperMovement.SetPositionToObject (playerAgent.interactionHelper.interactionObject);

				float offsetX = -1.5f;
				float offsetY = 0f;

				if (playerAgent.isPlayer == 2) {
					offsetX = 1.5f;
				}
				if (name != "Camera" && !playerAgent.worldSpaceGUI.openedObjectButtons && !playerAgent.isOperating || gc.mainGUI.openedBigImage) {
					cameraHelperMovement.transform.position = new Vector3 (cameraHelperMovement.transform.position.x + offsetX, cameraHelperMovement.transform.position.y + offsetY, cameraHelperMovement.transform.position.z);
				}else if(gc.fourPlayerMode && playerAgent.worldSpaceGUI.openedObjectButtons){
					if (name != "Camera") {
						if (playerAgent.isPlayer == 1 || playerAgent.isPlayer == 3) {
							offsetX = -1.5f;
							offsetY = -1.5f;
						} else {
							offsetX = 1.5f;
							offsetY = -1.5f;
						}
					}else{
						offsetX = 0f;
						offsetY = 0f;
					}

					cameraHelperMovement.transform.position = new Vector3 (cameraHelperMovement.transform.position.x + offsetX, cameraHelperMovement.transform.position.y + offsetY, cameraHelperMovement.transform.position.z);
				}
			} else if ((playerAgent.worldSpaceGUI.openedChest || playerAgent.worldSpaceGUI.openedNPCChest) && (((!gc.coopMode || gc.ghostPlayer != null) && (!gc.fourPlayerMode || playerAgent.mainGUI.arcadeGUIScript.CanGiveCamera() == null)) || gc.splitScreen || gc.finishedLevelPlayer != null) && !gc.mainGUI.questSheetScript.canvasEnabled) {
				RevertTarget (playerAgent);
				cameraHelperMovement.SetPositionToObject (playerAgent.mainGUI.invInterface.chestDatabase.gameObject);
			} else if (playerAgent.disappeared && !playerAgent.finishedLevel && (((!gc.coopMode || gc.ghostPlayer != null) && (!gc.fourPlayerMode || playerAgent.mainGUI.arcadeGUIScript.CanGiveCamera() == null)) || gc.splitScreen || gc.finishedLevelPlayer != null)) {
				RevertTarget (playerAgent);
				cameraHelperMovement.SetPositionToObject (playerAgent.gameObject);
			}else if ((playerAgent.mainGUI.openedCharacterSheet || playerAgent.mainGUI.openedInventory || playerAgent.mainGUI.openedBigImage || gc.mainGUI.openedCharacterSelect || playerAgent.mainGUI.openedCharacterCreation || playerAgent.mainGUI.openedScrollingMenu || playerAgent.mainGUI.openedScrollingMenuPersonal || playerAgent.dead) && (((!gc.coopMode || gc.ghostPlayer != null) && (!gc.fourPlayerMode || playerAgent.mainGUI.arcadeGUIScript.CanGiveCamera() == null)) || gc.splitScreen || gc.finishedLevelPlayer != null) && !gc.mainGUI.questSheetScript.canvasEnabled) {
				RevertTarget (playerAgent);
				cameraHelperMovement.SetPositionToObject (playerAgent.gameObject);

				float offsetX = -1.5f;
				float offsetY = -4.5f;
				float offsetYNormal = 0f;

				if (playerAgent.isPlayer == 1 || playerAgent.isPlayer == 3) {
					if (gc.splitScreen) {
						offsetX = 0f;
						offsetY = 0f;
					}
				} else if (playerAgent.isPlayer == 2 || playerAgent.isPlayer == 4) {
					if (!gc.splitScreen) {
						offsetX = 1.5f;
						offsetY = 4.5f;
					} else {
						offsetX = 0f;
						offsetY = 0f;
					}
				}

				if (((!gc.coopMode || gc.ghostPlayer != null) && (!gc.fourPlayerMode || playerAgent.mainGUI.arcadeGUIScript.CanGiveCamera() == null)) || gc.splitScreen || gc.finishedLevelPlayer != null) {
					if (playerAgent.mainGUI.openedInventory && playerAgent.controllerType == "Gamepad") {
						cameraHelperMovement.transform.position = new Vector3 (cameraHelperMovement.transform.position.x + offsetX, cameraHelperMovement.transform.position.y + offsetYNormal, cameraHelperMovement.transform.position.z);
					} else if (playerAgent.mainGUI.openedCharacterSheet) {
						cameraHelperMovement.transform.position = new Vector3 (cameraHelperMovement.transform.position.x + offsetY, cameraHelperMovement.transform.position.y + offsetYNormal, cameraHelperMovement.transform.position.z);
					}
				} else {
					if (name != "Camera") {
						cameraHelperMovement.transform.position = new Vector3 (cameraHelperMovement.transform.position.x + offsetX, cameraHelperMovement.transform.position.y + offsetYNormal, cameraHelperMovement.transform.position.z);
					}
				}
			}else {
				// With keyboard control the helper leans toward the mouse by a quarter of the
				// mouse distance, capped at 2, unless the keyboard camera speed setting is zero
				// outside debug mode. In multiplayer with the quest sheet or menu open, the aim is
				// reverted and the helper stays on the player.
				if (playerAgent.controllerType == "Keyboard") {
					if (!gc.multiplayerMode || (!gc.mainGUI.openedQuestSheet && !gc.menuGUI.onMenu)) {
						cameraHelperMovement.SetPositionToObject (playerAgent.gameObject);
						if (gc.sessionDataBig.cameraSpeedKeyboard != 0f || gc.debugMode) {
							cameraHelperMovement.RotateToMouseTr (actualCamera);
							cameraHelperMovement.MoveForwardTransform (Mathf.Clamp (cameraHelperMovement.GetDistanceMouse (gameObject, actualCamera) / 4f, 0f, cameraMaxDist));
						}
					} else {
						RevertTarget (playerAgent);
						cameraHelperMovement.SetPositionToObject (playerAgent.gameObject);
					}
				}

				// The helper's vertical offset from the player is added a second time, doubling
				// the vertical lead: a helper 1 unit above the player ends up 2 above. This is
				// skipped while this player's menu is open.
				float yDifference = cameraHelper.transform.position.y - playerAgent.tr.position.y;
				float yOffset = (yDifference * 1.0f);

				if (!playerAgent.mainGUI.menuGUI.onMenu) {
					cameraHelper.transform.position = new Vector3 (cameraHelper.transform.position.x, cameraHelper.transform.position.y + yOffset, cameraHelper.transform.position.z);
				}

				if (gc.coopMode || gc.fourPlayerMode) {
					if (Time.timeScale > 0f) {
						// Players counted here are those neither ghosted nor finished; in
						// four-player non-arcade play, unfinished ghosts count as well. Everything
						// below runs only while the game is not paused and more than one player
						// counts.
						int numOnScreen = 0;
						for (int i = 0; i < gc.playerAgentList.Count; i++) {
							Agent myAgent = gc.playerAgentList [i];
							if (myAgent.ghost == false && myAgent.finishedLevel == false || (gc.fourPlayerMode == true && gc.arcadeMode == false && myAgent.finishedLevel == false)) {
								numOnScreen++;
							}
						}

						if (numOnScreen > 1) {
							// The split thresholds (24 by 13.5) are larger than the merge
							// thresholds (20 by 11.5), so spreads in between keep whichever view
							// is active and the view does not flicker at the edge.
							float offsetXBig = 24f;
							float offsetYBig = 13.5f;
							float offsetXSmall = 20f;
							float offsetYSmall = 11.5f;

							float offsetXTotal = 0f;
							float offsetYTotal = 0f;

							Vector2 topRight = Vector2.zero;
							float zoomXFactor = 0f;
							// Spread in co-op is the gap between the two players on each axis. In
							// four-player mode it is the size of the bounding box around active
							// players, and topRight holds that box's centre.
							if (gc.coopMode) {
								offsetXTotal = Mathf.Abs (gc.playerAgent.tr.position.x - gc.playerAgent2.tr.position.x);
								offsetYTotal = Mathf.Abs (gc.playerAgent.tr.position.y - gc.playerAgent2.tr.position.y);
							} else if (gc.fourPlayerMode) {
								float minX = 10000f;
								float minY = 10000f;
								float maxX = 0f;
								float maxY = 0f;
								for (int i = 0; i < gc.playerAgentList.Count; i++) {
									Agent myAgent = gc.playerAgentList [i];
									if (myAgent.ghost == false && myAgent.finishedLevel == false && myAgent.disappearedArcade == false) {
										if (myAgent.tr.position.x < minX) {
											minX = myAgent.tr.position.x;
										}
										if(myAgent.tr.position.y < minY){
											minY = myAgent.tr.position.y;
										}
										if(myAgent.tr.position.x > maxX){
											maxX = gc.playerAgentList [i].tr.position.x;
										}
										if (myAgent.tr.position.y > maxY) {
											maxY = myAgent.tr.position.y;
										}
									}
								}
								topRight = new Vector2 ((maxX + minX) / 2f, (maxY + minY) / 2f);
								offsetXTotal = Mathf.Abs (minX - maxX);
								offsetYTotal = Mathf.Abs (minY - maxY);
							}

							// A co-op split happens outside the HomeBase level when the spread
							// exceeds the big thresholds in FullAndSplit mode, or at once in Split
							// mode, and only when not restarting or in a cinematic. Split cameras
							// start on their players so they do not sweep across the level.
							if (!gc.fourPlayerMode && gc.levelType != "HomeBase") {
							if (((offsetXTotal > offsetXBig || offsetYTotal > offsetYBig) && gc.splitScreenMode == "FullAndSplit" && !gc.splitScreen) || (gc.splitScreenMode == "Split" && !gc.splitScreen)) {

								if (!gc.loadLevel.restartingGame && !gc.cinematic) {
									cameraScriptS1.GetComponent<Light2D.LightingSystem> ().enabled = false;
									cameraScript.gameObject.SetActive (false);
									if (gc.playerAgent.controllerType == "Keyboard") {
										cameraScriptS1.gameObject.SetActive (true);
										cameraScriptS2.gameObject.SetActive (true);
									} else {
										cameraScriptS2.gameObject.SetActive (true);
										cameraScriptS1.gameObject.SetActive (true);
									}
									cameraScriptS1.containerTr.position = new Vector3 (gc.playerAgent.tr.position.x, gc.playerAgent.tr.position.y, cameraScriptS1.transform.parent.transform.position.z);
									cameraScriptS2.containerTr.position = new Vector3 (gc.playerAgent2.tr.position.x, gc.playerAgent2.tr.position.y, cameraScriptS2.transform.parent.transform.position.z);
								
									cameraScriptS1.cameraHelper.transform.position = cameraScriptS1.containerTr.position;
									cameraScriptS2.cameraHelper.transform.position = cameraScriptS2.containerTr.position;

									gc.playerAgent.agentCamera = cameraScriptS1;
									gc.playerAgent2.agentCamera = cameraScriptS2;

									dividerImage.enabled = true;

									// splitScreen is set before ChangeLayers so that ChangeLayers
									// starts its coroutine on CameraS1, the active camera, since
									// the shared camera has just been deactivated.
									gc.splitScreen = true;
									ChangeLayers (true);

									cameraScriptS2.GetComponent<Light2D.LightingSystem> ().enabled = false;
									cameraScriptS1.GetComponent<Light2D.LightingSystem> ().enabled = false;

									cameraScriptS1.GetComponent<Light2D.LightingSystem> ().enabled = true;
									cameraScriptS2.GetComponent<Light2D.LightingSystem> ().enabled = true;

									// Effects run only once loading is complete: secondary time
									// scale set with 0.3 and 0.55 outside multiplayer, the split
									// fade, player indicators, the minimap position and the switch
									// sound.
									if (gc.loadComplete) {
										if (!gc.multiplayerMode) {
											gc.StartCoroutine (gc.SetSecondaryTimeScale (0.3f, 0.55f));
										}
										gc.mainGUI.fader.GetComponent<Fader> ().FadeSplit ();


										gc.playerAgent.StartCoroutine (gc.playerAgent.DisplayPlayerIndicator (0.6f));
										gc.playerAgent2.StartCoroutine (gc.playerAgent2.DisplayPlayerIndicator (0.6f));

										gc.minimap.SetMinimapPosition ();

										gc.audioHandler.Play (gc.playerAgent, "SplitScreenSwitch");
									}
								}
							}
							}

							// Four-player mode splits only when its mode is Split, never by
							// distance. All three or four split cameras activate at once, and the
							// blocker covers the unused quarter in three-player sessions.
							if (gc.fourPlayerMode && gc.levelType != "HomeBase" && gc.splitScreenModeFourPlayer == "Split" && !gc.splitScreen && !gc.loadLevel.restartingGame && !gc.cinematic) {
								cameraScriptS1.GetComponent<Light2D.LightingSystem> ().enabled = false;
								cameraScript.gameObject.SetActive (false);
								if (gc.playerAgent.controllerType == "Keyboard") {
									cameraScriptS1.gameObject.SetActive (true);
									cameraScriptS2.gameObject.SetActive (true);
									cameraScriptS3.gameObject.SetActive (true);
									if (!gc.sessionDataBig.threePlayer) {
										cameraScriptS4.gameObject.SetActive (true);
									}
								} else {
									cameraScriptS2.gameObject.SetActive (true);
									cameraScriptS1.gameObject.SetActive (true);
									cameraScriptS3.gameObject.SetActive (true);
									if (!gc.sessionDataBig.threePlayer) {
										cameraScriptS4.gameObject.SetActive (true);
									}
								}
								cameraScriptS1.containerTr.position = new Vector3 (gc.playerAgent.tr.position.x, gc.playerAgent.tr.position.y, cameraScriptS1.transform.parent.transform.position.z);
								cameraScriptS2.containerTr.position = new Vector3 (gc.playerAgent2.tr.position.x, gc.playerAgent2.tr.position.y, cameraScriptS2.transform.parent.transform.position.z);
								cameraScriptS3.containerTr.position = new Vector3 (gc.playerAgent3.tr.position.x, gc.playerAgent3.tr.position.y, cameraScriptS3.transform.parent.transform.position.z);

								cameraScriptS1.cameraHelper.transform.position = cameraScriptS1.containerTr.position;
								cameraScriptS2.cameraHelper.transform.position = cameraScriptS2.containerTr.position;
								cameraScriptS3.cameraHelper.transform.position = cameraScriptS3.containerTr.position;

								if (!gc.sessionDataBig.threePlayer) {
									cameraScriptS4.containerTr.position = new Vector3 (gc.playerAgent4.tr.position.x, gc.playerAgent4.tr.position.y, cameraScriptS4.transform.parent.transform.position.z);
									cameraScriptS4.cameraHelper.transform.position = cameraScriptS4.containerTr.position;
								}

								gc.playerAgent.agentCamera = cameraScriptS1;
								gc.playerAgent2.agentCamera = cameraScriptS2;
								gc.playerAgent3.agentCamera = cameraScriptS3;
								if (!gc.sessionDataBig.threePlayer) {
									gc.playerAgent4.agentCamera = cameraScriptS4;
								}

								dividerImage.enabled = true;
								dividerImage2.enabled = true;
								if (gc.sessionDataBig.threePlayer) {
									player4Blocker.enabled = true;
								}

								gc.splitScreen = true;
								ChangeLayers (true);

								cameraScriptS2.GetComponent<Light2D.LightingSystem> ().enabled = false;
								cameraScriptS3.GetComponent<Light2D.LightingSystem> ().enabled = false;
								cameraScriptS4.GetComponent<Light2D.LightingSystem> ().enabled = false;
								cameraScriptS1.GetComponent<Light2D.LightingSystem> ().enabled = false;

								cameraScriptS1.GetComponent<Light2D.LightingSystem> ().enabled = true;
								cameraScriptS2.GetComponent<Light2D.LightingSystem> ().enabled = true;
								cameraScriptS3.GetComponent<Light2D.LightingSystem> ().enabled = true;
								cameraScriptS4.GetComponent<Light2D.LightingSystem> ().enabled = true;

								if (gc.loadComplete) {
									if (!gc.multiplayerMode) {
										gc.StartCoroutine (gc.SetSecondaryTimeScale (0.3f, 0.55f));
									}
									gc.mainGUI.fader.GetComponent<Fader> ().FadeSplit ();


									gc.playerAgent.StartCoroutine (gc.playerAgent.DisplayPlayerIndicator (0.6f));
									gc.playerAgent2.StartCoroutine (gc.playerAgent2.DisplayPlayerIndicator (0.6f));
									gc.playerAgent3.StartCoroutine (gc.playerAgent3.DisplayPlayerIndicator (0.6f));
									if (!gc.sessionDataBig.threePlayer) {
										gc.playerAgent4.StartCoroutine (gc.playerAgent4.DisplayPlayerIndicator (0.6f));
									}

									gc.audioHandler.Play (gc.playerAgent, "SplitScreenSwitch");
								}
							} else if (gc.coopMode) {
								if (offsetXTotal > offsetXBig || offsetYTotal > offsetYBig) {
									if (gc.splitScreenMode == "Full" || gc.levelType == "HomeBase") {
										if (!gc.cinematic) {
											gc.playerAgent2.TeleportToOtherPlayer ();
											if (gc.loadComplete && !gc.playerAgent.teleporting) {
												if (!gc.multiplayerMode) {
													gc.StartCoroutine (gc.SetSecondaryTimeScale (0.3f, 0.55f));
												}
												gc.playerAgent2.StartCoroutine (gc.playerAgent2.DisplayPlayerIndicator (0.6f));
											}
										}
									}
								}
							} else if (gc.fourPlayerMode) {
								// In four-player Full mode or HomeBase, each living player whose
								// position projects outside the screen through their own camera
								// teleports to the other non-disappeared player nearest the centre
								// of the group. An exception in the projection leaves that player
								// counted as on screen.
								if ((gc.splitScreenModeFourPlayer == "Full" || gc.levelType == "HomeBase")) {
									if (!gc.cinematic) {
										for (int i = 0; i < gc.playerAgentList.Count; i++) {
											Agent myAgent = gc.playerAgentList [i];
											bool offScreen = false;
											Vector3 camPos = Vector3.zero;
											try {
												camPos = myAgent.agentCamera.originalCamera.WorldToScreenPoint (myAgent.tr.position);
												if (camPos.x < 0 || camPos.y < 0 || camPos.x > Screen.width || camPos.y > Screen.height) {
													offScreen = true;
												}
											} catch {
											}

											if(offScreen && myAgent.dead == false){
												float dist = 10000f;
												Agent closestPlayer = null;

												for (int i2 = 0; i2 < gc.playerAgentList.Count; i2++) {
													Agent otherAgent = gc.playerAgentList [i2];
													if (otherAgent != myAgent && otherAgent.disappearedArcade == false) {
														float dist2 = Vector2.Distance (otherAgent.tr.position, topRight);
														if (dist2 < dist) {
															closestPlayer = otherAgent;
															dist = dist2;
														}
													}
												}

												if (closestPlayer != null) {
													myAgent.TeleportToOtherPlayer (closestPlayer);

													if (gc.loadComplete) {
														myAgent.StartCoroutine (myAgent.DisplayPlayerIndicator (2f));
													}
												}
											}
										}
									}
								}
							}

							// Co-op returns to one shared camera when both spreads are under 20 by
							// 11.5, or during a cinematic, if the mode allows full view. The
							// shared container is placed midway between the players, and each
							// player indicator is set off by the orthographic size on both axes
							// from the container.
							if (!gc.fourPlayerMode) {
								if (offsetXTotal < offsetXSmall && offsetYTotal < offsetYSmall || gc.cinematic) {
									if (gc.splitScreen) {
										if (gc.splitScreenMode == "FullAndSplit" || gc.splitScreenMode == "Full" || gc.levelType == "HomeBase" || gc.cinematic) {
											if (!gc.loadLevel.restartingGame) {
												cameraScript.gameObject.SetActive(true);
												cameraScriptS1.gameObject.SetActive(false);
												cameraScriptS2.gameObject.SetActive(false);
												cameraScript.containerTr.position = new Vector3 ((gc.playerAgent.tr.position.x + gc.playerAgent2.tr.position.x) / 2f, (gc.playerAgent.tr.position.y + gc.playerAgent2.tr.position.y) / 2f, cameraHelper.transform.position.z);
											
												cameraScript.cameraHelper.transform.position = cameraScript.containerTr.position;

												gc.playerAgent.agentCamera = cameraScript;
												gc.playerAgent2.agentCamera = cameraScript;

												dividerImage.enabled = false;

												gc.splitScreen = false;
												ChangeLayers (true);
												cameraScript.GetComponent<Light2D.LightingSystem> ().enabled = false;
												cameraScript.GetComponent<Light2D.LightingSystem> ().enabled = true;
												if (gc.loadComplete) {
													if (!gc.multiplayerMode && !gc.cinematic) {
														gc.StartCoroutine (gc.SetSecondaryTimeScale (0.3f, 0.55f));
													}
													gc.mainGUI.fader.GetComponent<Fader> ().FadeSplit ();

													if (gc.cinematic) {
														gc.cameraScript.containerTr.position = gc.cameraScript.playerAgent.tr.position;
													} else {
														gc.playerAgent.StartCoroutine (gc.playerAgent.DisplayPlayerIndicator (2f));
														gc.playerAgent2.StartCoroutine (gc.playerAgent2.DisplayPlayerIndicator (2f));
													}

													gc.minimap.SetMinimapPosition ();

													gc.audioHandler.Play (gc.playerAgent, "SplitScreenSwitch");
												}
									
												gc.playerAgent.playerIndicator.tr.position = new Vector3 (cameraScript.containerTr.position.x - cameraScript.originalCamera.orthographicSize, cameraScript.containerTr.position.y - cameraScript.originalCamera.orthographicSize, gc.playerAgent.playerIndicator.tr.position.z);
												gc.playerAgent2.playerIndicator.tr.position = gc.playerAgent.playerIndicator.tr.position;
											}
										}
									}
								}
							}

							// Four-player split ends in Full mode, in HomeBase or in a cinematic.
							// Outside cinematics, players 2 to 4 teleport to player 1; the shared
							// container then sits at the average of three or four player
							// positions.
							if (gc.fourPlayerMode && gc.splitScreen) {
								if (gc.splitScreenModeFourPlayer == "Full" || gc.levelType == "HomeBase" || gc.cinematic) {
									if (!gc.loadLevel.restartingGame) {
										cameraScript.gameObject.SetActive (true);
										cameraScriptS1.gameObject.SetActive (false);
										cameraScriptS2.gameObject.SetActive (false);
										cameraScriptS3.gameObject.SetActive (false);
										cameraScriptS4.gameObject.SetActive (false);

										if (!gc.cinematic) {
											gc.playerAgent2.TeleportToOtherPlayer (gc.playerAgent);
											gc.playerAgent3.TeleportToOtherPlayer (gc.playerAgent);
											if (!gc.sessionDataBig.threePlayer) {
												gc.playerAgent4.TeleportToOtherPlayer (gc.playerAgent);
											}
										}

										if (gc.sessionDataBig.threePlayer) {
											cameraScript.containerTr.position = new Vector3 ((gc.playerAgent.tr.position.x + gc.playerAgent2.tr.position.x + gc.playerAgent3.tr.position.x) / 3f, (gc.playerAgent.tr.position.y + gc.playerAgent2.tr.position.y + gc.playerAgent3.tr.position.y) / 3f, cameraHelper.transform.position.z);
										} else {
											cameraScript.containerTr.position = new Vector3 ((gc.playerAgent.tr.position.x + gc.playerAgent2.tr.position.x + gc.playerAgent3.tr.position.x + gc.playerAgent4.tr.position.x) / 4f, (gc.playerAgent.tr.position.y + gc.playerAgent2.tr.position.y + gc.playerAgent3.tr.position.y + gc.playerAgent4.tr.position.y) / 4f, cameraHelper.transform.position.z);
										}

										cameraScript.cameraHelper.transform.position = cameraScript.containerTr.position;

										gc.playerAgent.agentCamera = cameraScript;
										gc.playerAgent2.agentCamera = cameraScript;
										gc.playerAgent3.agentCamera = cameraScript;
										if (!gc.sessionDataBig.threePlayer) {
											gc.playerAgent4.agentCamera = cameraScript;
										}

										dividerImage.enabled = false;
										dividerImage2.enabled = false;
										player4Blocker.enabled = false;

										gc.splitScreen = false;
										ChangeLayers (true);
										cameraScript.GetComponent<Light2D.LightingSystem> ().enabled = false;
										cameraScript.GetComponent<Light2D.LightingSystem> ().enabled = true;
										if (gc.loadComplete) {
											if (!gc.multiplayerMode && !gc.cinematic) {
												gc.StartCoroutine (gc.SetSecondaryTimeScale (0.3f, 0.55f));
											}
											gc.mainGUI.fader.GetComponent<Fader> ().FadeSplit ();

											if (gc.cinematic) {
												gc.cameraScript.containerTr.position = gc.cameraScript.playerAgent.tr.position;
											} else {
												gc.playerAgent.StartCoroutine (gc.playerAgent.DisplayPlayerIndicator (2f));
												gc.playerAgent2.StartCoroutine (gc.playerAgent2.DisplayPlayerIndicator (2f));
												gc.playerAgent3.StartCoroutine (gc.playerAgent3.DisplayPlayerIndicator (2f));
												if (!gc.sessionDataBig.threePlayer) {
													gc.playerAgent4.StartCoroutine (gc.playerAgent4.DisplayPlayerIndicator (2f));
												}
											}

											gc.audioHandler.Play (gc.playerAgent, "SplitScreenSwitch");
										}

										gc.playerAgent.playerIndicator.tr.position = new Vector3 (cameraScript.containerTr.position.x - cameraScript.originalCamera.orthographicSize, cameraScript.containerTr.position.y - cameraScript.originalCamera.orthographicSize, gc.playerAgent.playerIndicator.tr.position.z);
										gc.playerAgent2.playerIndicator.tr.position = gc.playerAgent.playerIndicator.tr.position;
										gc.playerAgent3.playerIndicator.tr.position = gc.playerAgent.playerIndicator.tr.position;
										if (!gc.sessionDataBig.threePlayer) {
											gc.playerAgent4.playerIndicator.tr.position = gc.playerAgent.playerIndicator.tr.position;
										}
									}
								}
							}

							// The shared camera zooms out as players spread apart: clamp(0.9 - (dx
							// - 2 + (dy - 0.9) * 2) / 40, 0.72, 0.9). For example, dx 6 and dy 1.9
							// give 0.9 - 6/40 = 0.75, and dx 10 and dy 4.9 fall to the 0.72 floor.
							if (name == "Camera" && !gc.splitScreen) {
								float newZoomLevel = 0f;
								if (gc.coopMode || gc.fourPlayerMode) {
									if ((offsetXTotal > 2f || offsetYTotal > 1f) && !gc.cinematic) {
										newZoomLevel = Mathf.Clamp (0.9f - (offsetXTotal - 2f + (offsetYTotal - 0.9f) * 2f) / 40f, 0.72f, 0.9f);
									} else {
										newZoomLevel = 0.9f;
									}
								}

								float helperOffsetX = 0f;
								float helperOffsetY = 0f;
								bool leftMenuOpen = false;
								bool rightMenuOpen = false;
								bool topMenuOpen = false;
								bool bottomMenuOpen = false;
								// Any number of open menus lowers the zoom by only 0.1, tracked by
								// zoomReduced. In four-player mode each menu flags its owner's
								// quarter, and the helper moves 2 units toward each flagged side
								// and 1.12 up or down; co-op shifts by 2 or 4.6 per player
								// instead.
								bool zoomReduced = false;

								if (gc.playerAgent.mainGUI.openedInventory && gc.playerAgent.controllerType == "Gamepad" || gc.playerAgent.mainGUI.openedBigImage) {
									if (gc.coopMode) {
										helperOffsetX -= 2f;
									}
									if (gc.fourPlayerMode) {
										leftMenuOpen = true;
										topMenuOpen = true;
									}
									if (!zoomReduced) {
										newZoomLevel -= 0.1f;
									}
									zoomReduced = true;
								} else if (gc.playerAgent.mainGUI.openedCharacterSheet) {
									if (gc.coopMode) {
										helperOffsetX -= 4.6f;
									}
									if (gc.fourPlayerMode) {
										leftMenuOpen = true;
										topMenuOpen = true;
									}
									if (!zoomReduced) {
										newZoomLevel -= 0.1f;
									}
									zoomReduced = true;
								} else if (gc.playerAgent.mainGUI.openedScrollingMenuPersonal) {
									if (gc.coopMode || gc.fourPlayerMode) {
										leftMenuOpen = true;
										topMenuOpen = true;
										if (!zoomReduced) {
											newZoomLevel -= 0.1f;
										}
										zoomReduced = true;
									}
								}

								if (gc.playerAgent2.mainGUI.openedInventory || gc.playerAgent2.mainGUI.openedBigImage) {
									if (gc.coopMode) {
										helperOffsetX += 2f;
									}
									if (gc.fourPlayerMode) {
										rightMenuOpen = true;
										topMenuOpen = true;
									}
									if (!zoomReduced) {
										newZoomLevel -= 0.1f;
									}
									zoomReduced = true;
								} else if (gc.playerAgent2.mainGUI.openedCharacterSheet) {
									if (gc.coopMode) {
										helperOffsetX += 4.6f;
									}
									if (gc.fourPlayerMode) {
										rightMenuOpen = true;
										topMenuOpen = true;
									}
									if (!zoomReduced) {
										newZoomLevel -= 0.1f;
									}
									zoomReduced = true;
								} else if (gc.playerAgent2.mainGUI.openedScrollingMenuPersonal) {
									if (gc.coopMode || gc.fourPlayerMode) {
										rightMenuOpen = true;
										topMenuOpen = true;
										if (!zoomReduced) {
											newZoomLevel -= 0.1f;
										}
										zoomReduced = true;
									}
								}

								if (gc.fourPlayerMode) {
									if (gc.playerAgent3.mainGUI.openedInventory || gc.playerAgent3.mainGUI.openedBigImage) {
										leftMenuOpen = true;
										bottomMenuOpen = true;
										if (!zoomReduced) {
											newZoomLevel -= 0.1f;
										}
										zoomReduced = true;
									} else if (gc.playerAgent3.mainGUI.openedCharacterSheet) {
										leftMenuOpen = true;
										bottomMenuOpen = true;
										if (!zoomReduced) {
											newZoomLevel -= 0.1f;
										}
										zoomReduced = true;
									} else if (gc.playerAgent3.mainGUI.openedScrollingMenuPersonal && gc.fourPlayerMode) {
										leftMenuOpen = true;
										bottomMenuOpen = true;
										if (!zoomReduced) {
											newZoomLevel -= 0.1f;
										}
										zoomReduced = true;
									}

									if (gc.playerAgent4.mainGUI.openedInventory || gc.playerAgent4.mainGUI.openedBigImage) {
										rightMenuOpen = true;
										bottomMenuOpen = true;
										if (!zoomReduced) {
											newZoomLevel -= 0.1f;
										}
										zoomReduced = true;
									} else if (gc.playerAgent4.mainGUI.openedCharacterSheet) {
										rightMenuOpen = true;
										bottomMenuOpen = true;
										if (!zoomReduced) {
											newZoomLevel -= 0.1f;
										}
										zoomReduced = true;
									} else if (gc.playerAgent4.mainGUI.openedScrollingMenuPersonal && gc.fourPlayerMode) {
										rightMenuOpen = true;
										bottomMenuOpen = true;
										if (!zoomReduced) {
											newZoomLevel -= 0.1f;
										}
										zoomReduced = true;
									}
								}

								if (gc.coopMode || gc.fourPlayerMode) {
									if (leftMenuOpen) {
										helperOffsetX -= 2f;
									}
									if (rightMenuOpen) {
										helperOffsetX += 2f;
									}
									if (topMenuOpen) {
										helperOffsetY += 1.12f;
									}
									if (bottomMenuOpen) {
										helperOffsetY -= 1.12f;
									}
								}

								// During the first 1.5 s after load (unless in debug mode) the
								// zoom target is left alone and eases at 0.1; after that it
								// follows the spread at 0.05.
								if (gc.timeSinceLoad > 1.5f || gc.debugMode) {
									zoomLevel = newZoomLevel;
									zoomSpeed = 0.05f;
								} else {
									zoomSpeed = 0.1f;
								}

								// This overwrites whatever the focus chain above chose, so the
								// shared camera always frames the group's midpoint or box centre
								// plus the menu offsets.
								if (gc.coopMode) {
									cameraHelper.transform.position = new Vector3 ((gc.playerAgent.tr.position.x + gc.playerAgent2.tr.position.x) / 2f + helperOffsetX, (gc.playerAgent.tr.position.y + gc.playerAgent2.tr.position.y) / 2f, cameraHelper.transform.position.z);
								} else if (gc.fourPlayerMode) {
									cameraHelper.transform.position = new Vector3 (topRight.x + helperOffsetX, topRight.y + helperOffsetY, cameraHelper.transform.position.z);
								}

								// Gamepad aim for players 1 and 2 is reverted while they interact
								// or have an interface showing, so their reticles do not linger in
								// the shared view.
								if (gc.playerAgent.controllerType == "Gamepad") {
									if ((gc.playerAgent.interactionHelper.interactionObject != null && (gc.serverPlayer || gc.playerAgent.interactionHelper.clientInteracting)) || gc.playerAgent.mainGUI.showingInterface) {
										RevertTarget (gc.playerAgent);
									}
								}
								if (gc.playerAgent2.controllerType == "Gamepad") {
									if ((gc.playerAgent2.interactionHelper.interactionObject != null && (gc.serverPlayer || gc.playerAgent2.interactionHelper.clientInteracting)) || gc.playerAgent2.mainGUI.showingInterface) {
										RevertTarget (gc.playerAgent2);
									}
								}
							}
						} else if (!(gc.fourPlayerMode && gc.levelType != "HomeBase" && gc.splitScreenModeFourPlayer == "Split" && !gc.cinematic)) {
							if (gc.splitScreen) {
								cameraScript.gameObject.SetActive(true);
								cameraScriptS1.gameObject.SetActive(false);
								cameraScriptS2.gameObject.SetActive(false);
								if(gc.playerAgent.ghost || gc.playerAgent.finishedLevel){
									cameraScript.containerTr.position = gc.playerAgent2.tr.position;
								}else if(gc.playerAgent2.ghost || gc.playerAgent2.finishedLevel){
									cameraScript.containerTr.position = gc.playerAgent.tr.position;
								}
								gc.playerAgent.agentCamera = cameraScript;
								gc.playerAgent2.agentCamera = cameraScript;

								dividerImage.enabled = false;

								player4Blocker.enabled = false;

								gc.splitScreen = false;
								ChangeLayers (true);
								gc.cameraScript.actualCamera.ZoomFactor = 0.49999997f;
		
								gc.mainGUI.fader.GetComponent<Fader> ().FadeSplit ();
								cameraScript.GetComponent<Light2D.LightingSystem> ().enabled = false;
								cameraScript.GetComponent<Light2D.LightingSystem> ().enabled = true;
							}
							if (name == "Camera") {
								cameraScript.zoomLevel = 0.9f;
							}
						}

						// Split cameras hold zoom 0.8 in co-op or 0.6 in four-player mode, unless
						// debug controls are on.
						if (gc.splitScreen && name != "Camera" && !gc.debugControls) {
							if (gc.coopMode) {
								zoomLevel = 0.8f;
							} else if (gc.fourPlayerMode) {
								zoomLevel = 0.6f;
							}
						}
					}
				}
			}
		}

		// Gamepad follow speed comes from session settings per pad. When player 1 uses the
		// keyboard, pads are counted from player 2, so player N uses pad N - 1's setting; for
		// example, player 3 uses G2. A speed of 0.025 uses velocity divisor 2 and 0.3 uses 5,
		// otherwise 3, so a velocity of 6 leads by 3, 1.2 or 2 units.
		float gamePad = 0f;
		float zoomFactor = 3f;
		if (playerAgent.controllerType == "Gamepad") {
			if (gc.debugMode) {
				gamePad = 0.025f;
			} else if (!gc.fourPlayerMode) {
				if (playerAgent.isPlayer == 1) {
					gamePad = gc.sessionDataBig.cameraSpeedG1;
				} 
				if (gc.coopMode && playerAgent.isPlayer == 2) {
					if (gc.playerAgent.controllerType == "Keyboard") {
						gamePad = gc.sessionDataBig.cameraSpeedG1;
					} else {
						gamePad = gc.sessionDataBig.cameraSpeedG2;
					}
				}
			} else if (gc.fourPlayerMode) {
				if (playerAgent.isPlayer == 1) {
					gamePad = gc.sessionDataBig.cameraSpeedG1;
				}
				if (playerAgent.isPlayer == 2) {
					if (gc.playerAgent.controllerType == "Keyboard") {
						gamePad = gc.sessionDataBig.cameraSpeedG1;
					} else {
						gamePad = gc.sessionDataBig.cameraSpeedG2;
					}
				} else if (playerAgent.isPlayer == 3) {
					if (gc.playerAgent.controllerType == "Keyboard") {
						gamePad = gc.sessionDataBig.cameraSpeedG2;
					} else {
						gamePad = gc.sessionDataBig.cameraSpeedG3;
					}
				} else if (playerAgent.isPlayer == 4) {
					if (gc.playerAgent.controllerType == "Keyboard") {
						gamePad = gc.sessionDataBig.cameraSpeedG3;
					} else {
						gamePad = gc.sessionDataBig.cameraSpeedG4;
					}
				}
			}

			if (gamePad == 0.025f) {
				zoomFactor = 2f;
			} else if (gamePad == 0.3f) {
				zoomFactor = 5f;
			}
		}

		// The container follows cameraHelper for keyboard or unset controllers, when followTarget
		// is off, or for a shared co-op or four-player camera that may not centre on one player.
		// It moves at the keyboard speed setting (0 means 0.1), or at 0.1 during fast lerp or
		// debug, per sixtieth of a second.
		if (playerAgent.controllerType == "Keyboard" || playerAgent.controllerType == string.Empty || playerAgent.controllerType == null || followTarget == false || ((gc.coopMode || gc.fourPlayerMode) && gc.splitScreen == false && (!gc.coopMode || gc.ghostPlayer == null) && (!gc.fourPlayerMode || playerAgent.mainGUI.arcadeGUIScript.CanGiveCamera() != null) && gc.finishedLevelPlayer == null)) {
			float speed = gc.sessionDataBig.cameraSpeedKeyboard;
			if (speed == 0f) {
				speed = 0.1f;
			}
			if(fastLerpTime > 0f || gc.debugMode){
				containerTr.position = Vector3.Lerp (containerTr.position, cameraHelper.transform.position, 0.1f * Time.deltaTime * 60f);
			}else{
				containerTr.position = Vector3.Lerp (containerTr.position, cameraHelper.transform.position, speed * Time.deltaTime * 60f);
			}
		} else {
			// Gamepad players pull the container toward their target plus a velocity lead. During
			// a prompt it heads to targetHelperItemPos instead, and a pad speed of 0 means follow
			// the player itself at 0.025.
			if (fastLerpTime > 0f) {
				containerTr.position = Vector3.Lerp (containerTr.position, new Vector3 (playerAgent.target.tr.position.x + playerAgent.rb.velocity.x / zoomFactor, playerAgent.target.tr.position.y + playerAgent.rb.velocity.y / zoomFactor, playerAgent.target.tr.position.z), 0.1f * Time.deltaTime * 60f);
			} else if (playerAgent.mainGUI.showingTarget) {
				containerTr.position = Vector3.Lerp (containerTr.position, new Vector3 (targetHelperItemPos.x + playerAgent.rb.velocity.x / zoomFactor, targetHelperItemPos.y + playerAgent.rb.velocity.y / zoomFactor, targetHelperItemPos.z), 0.1f * Time.deltaTime * 60f);
			}else {
				float gamepadNew = gamePad;
				Vector3 newPos = playerAgent.target.tr.position;
				if (gamepadNew == 0f) {
					gamepadNew = 0.025f;
					newPos = playerAgent.tr.position;
				}
				containerTr.position = Vector3.Lerp (containerTr.position, new Vector3 (newPos.x + playerAgent.rb.velocity.x / zoomFactor, newPos.y + playerAgent.rb.velocity.y / zoomFactor, playerAgent.target.tr.position.z), gamepadNew * Time.deltaTime * 60f);
			}
		}

		// A pending bump aims bumpHelper by the mouse for keyboard agents, or by the target's
		// angle when AttackTowardTarget returns true, otherwise by the agent's facing minus 90. It
		// moves it back by bumpAmount hundredths (20 gives 0.2 units), jumps the container there
		// and clears bumping. A bump with no time left instead zeroes this camera's local offset.
		if (bumping) {
			if (bumpTime > 0f) {
				bumpHelperMovement.SetPositionToObject (containerTr.gameObject);

				if (bumpAgent.controllerType == "Keyboard") {
					bumpHelperMovement.RotateToMouseTr (actualCamera);
				} else {
					if (bumpAgent.target.AttackTowardTarget ()) {
						bumpHelper.transform.rotation = Quaternion.Euler (0, 0, bumpAgent.target.transform.eulerAngles.z);
					} else {
						bumpHelper.transform.rotation = Quaternion.Euler (0, 0, bumpAgent.tr.eulerAngles.z - 90f);
					}
				}			

				bumpHelperMovement.MoveForwardTransform (-bumpAmount * 0.01f);

				bumpTime -= Time.deltaTime;

				containerTr.position = bumpHelper.transform.position;

				bumping = false;
			} else {
				bumping = false;
				tr.localPosition = new Vector2 (0f, 0f);
			}
		}

		if (fastLerpTime > 0f) {
			fastLerpTime -= Time.deltaTime;
		}

		// The zoom eases toward zoomLevel at zoomSpeed per sixtieth of a second, and orthographic
		// size is 5.4 divided by the factor: 1 gives 5.4, 0.9 gives 6 and 0.6 gives 9.
		actualCamera.ZoomFactor = Mathf.Lerp (actualCamera.ZoomFactor, zoomLevel, zoomSpeed * Time.deltaTime * 60f);
		worldSpaceCamera.ZoomFactor = actualCamera.ZoomFactor;
		originalCamera.orthographicSize = 5.4f / actualCamera.ZoomFactor;
		cameraSize = originalCamera.orthographicSize;

		curPosition = tr.position;
	}
}
