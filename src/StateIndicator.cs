/*
 * Shows a small animated icon above a playfield object and removes it again. PlayAnim picks a
 * sprite cached from GameResources and plays an Animator state, or spawns two dizzy-star children;
 * StateIndicatorOff hides it, clears the owner's reference to it and recycles the object.
 * LateUpdate keeps the icon over its owner each frame and switches the image and animator on or
 * off only when the owner enters or leaves the camera. In multiplayer the server forwards changes
 * through the owner's objectMultPlayfield, while a client treats "NoAnim" as a request to turn
 * off. SetupStateIndicator, run from RealAwake, must happen before PlayAnim, because it caches gc,
 * the animator and the image.
 */
using UnityEngine;
using System.Collections;

public class StateIndicator : MonoBehaviour {
    /// <summary>
    /// Null until SetupStateIndicator runs; TempAwake, PlayAnim and StateIndicatorOff all read it.
    /// </summary>
    GameController gc;
    public GameObject go;
    public GameResources gr;
    public PlayfieldObject playfieldObject;
    public tk2dSprite spr;
    public SpriteRenderer spriteRenderer;
	public MeshRenderer meshRenderer;
    /// <summary>
    /// "NoAnim" means nothing is showing; StateIndicatorOff copies this into prevAnim before
    /// resetting it.
    /// </summary>
    public string curAnim = "NoAnim";
    public Sprite startBattleSpr;
    public Sprite searchSpr;
    public Sprite fleeSpr;
    public Sprite sleepSpr;
    public Sprite musicNotesSpr;
    public Sprite highVolumeSpr;
    public Sprite werewolfAwarenessSpr;
    public string prevAnim;
    /// <summary>
    /// While set, any PlayAnim call made while "Search" is showing turns into "NoAnim" (see
    /// PlayAnim).
    /// </summary>
    public bool setSearchToNoAnim;
    public bool setupStateIndicator;
    public UnityEngine.UI.Image image;
    public Animator animator;
    public Animation myAnimation;
	public Transform tr;
    public Canvas canvas;

    public GameObject dizzyStars1;
    public GameObject dizzyStars2;

    public bool fakeActive;
    /// <summary>
    /// Lets LateUpdate act only on camera transitions instead of every frame; OnEnable resets it so
    /// the first on-camera frame enables the image again.
    /// </summary>
    public bool previouslyOnCamera;
    public bool hasSetParent;
    /// <summary>
    /// awoken makes RealAwake run once; doTempAwake is true only during the one-frame activation
    /// that TempAwake starts.
    /// </summary>
    bool awoken;
    bool doTempAwake;

    void Awake () {
        if (awoken == false) {
            RealAwake();
        }
    }

    /// <summary>
    /// Can be called before Unity's Awake; the awoken flag then turns the later Awake into a no-op.
    /// go and gc must be set first, because TempAwake reads both.
    /// </summary>
    public void RealAwake() {
        if (awoken) {
            return;
        }
        awoken = true;
        
        go = gameObject;
        SetupStateIndicator();
        TempAwake();
    }

    /// <summary>
    /// Runs only while gc.loadComplete is false. The object is activated before StartCoroutine
    /// because Unity cannot start a coroutine on an inactive GameObject.
    /// </summary>
    public void TempAwake() {
        if (!gc.loadComplete) {
            doTempAwake = true;
            go.SetActive(true);
            StartCoroutine(TempAwake2());
        }
    }

    /// <summary>
    /// Waits exactly one frame, then deactivates the object again.
    /// </summary>
    IEnumerator TempAwake2() {
        yield return null;
        go.SetActive(false);
        doTempAwake = false;
    }

    /// <summary>
    /// Resetting previouslyOnCamera makes LateUpdate enable the image and animator on the next
    /// frame the owner is on camera.
    /// </summary>
    void OnEnable() {
        previouslyOnCamera = false;
        if (doTempAwake) {
            return;
        }
    }

    void OnDisable() {
             
    }

    /// <summary>
    /// Runs the enable logic by calling OnEnable directly, without changing the GameObject's active
    /// state.
    /// </summary>
    public void FakeSetActive() {
        fakeActive = true;
        OnEnable();
    }

    public void FakeSetInactive() {
        fakeActive = false;
        OnDisable();
    }

    /// <summary>
    /// Runs once, guarded by setupStateIndicator. The sprites come from fixed indices of
    /// gr.stateIndicators, so that array needs at least ten entries (highest index 9). The image is
    /// the first child's UI Image and stays hidden until PlayAnim.
    /// </summary>
    public void SetupStateIndicator() {
        if (!setupStateIndicator) {
            gc = GameController.gameController;
            gr = gc.gameResources;
            animator = GetComponent<Animator>();
            startBattleSpr = gr.stateIndicators[1];
            searchSpr = gr.stateIndicators[4];
            fleeSpr = gr.stateIndicators[5];
            sleepSpr = gr.stateIndicators[6];
            musicNotesSpr = gr.stateIndicators[8];
            highVolumeSpr = gr.stateIndicators[7];
            werewolfAwarenessSpr = gr.stateIndicators[9];
            tr = transform;
            image = transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
            image.enabled = false;
            setupStateIndicator = true;
        }
    }

    public void PlayAnim(string myAnim) {
        // When the flag is set, a request for anything other than "Search" clears it. Whatever was
        // asked for becomes "NoAnim" if "Search" is current: with Search showing, PlayAnim("Flee")
        // clears the flag and plays nothing.
        if (setSearchToNoAnim) {
            if (myAnim != "Search") {
                setSearchToNoAnim = false;
            }
            if (curAnim == "Search") {
                myAnim = "NoAnim";
            }
        }

        // Visibility follows the owner's onCamera; an indicator with no owner is always shown.
        if (playfieldObject != null) {
            if (playfieldObject.onCamera) {
                image.enabled = true;
            } else {
                image.enabled = false;
            }
        } else {
            image.enabled = true;
        }

        // Resetting to NoAnim first makes every call restart its clip from time 0.
        animator.Play("NoAnim", -1, 0f);
        curAnim = myAnim;

        // The server forwards every animation except WerewolfAwareness and dereferences
        // playfieldObject, so it needs an owner. A client given "NoAnim" turns off and returns
        // before the switch.
        if (gc.multiplayerMode) {
            if (gc.serverPlayer) {
                if (myAnim != "WerewolfAwareness") {
                    playfieldObject.objectMultPlayfield.SpawnStateIndicator(myAnim);
                }
            } else {
                if (myAnim == "NoAnim") {
                    StateIndicatorOff();
                    return;
                }
            }
        }

        // Names with no case leave the image enabled and the animator on NoAnim. Speeds differ by
        // state: Sleep 1, Flee 4, others 2. MusicNotes reuses the SleepZAnim clip and
        // WerewolfAwareness reuses HighVolume.
        switch (myAnim) {
            case "NoAnim":
                animator.Play("NoAnim", -1, 0f);
                break;
            case "StartBattle":
                image.sprite = startBattleSpr;
                image.color = Color.white;
                animator.speed = 2;
                animator.Play("StartBattle", -1, 0f);
                break;
            case "Flee":
                image.sprite = fleeSpr;
                image.color = Color.white;
                animator.speed = 4;
                animator.Play("Flee", -1, 0f);
                break;
            case "MusicNotes":
                image.sprite = musicNotesSpr;
                image.color = Color.white;
                animator.speed = 2;
                animator.Play("SleepZAnim", -1, 0f);
                break;
            case "HighVolume":
                image.sprite = highVolumeSpr;
                image.color = Color.white;
                animator.speed = 2;
                animator.Play("HighVolume", -1, 0f);
                break;
            case "HighVolumeRepeating":
                image.sprite = highVolumeSpr;
                image.color = Color.white;
                animator.speed = 2;
                animator.Play("HighVolumeRepeating", -1, 0f);
                break;
            case "Search":
                image.sprite = searchSpr;
                image.color = Color.white;
                animator.speed = 2;
                animator.Play("Search", -1, 0f);
                break;
            case "SearchStatic":
                image.sprite = searchSpr;
                image.color = Color.white;
                animator.speed = 2;
                animator.Play("SearchStatic", -1, 0f);
                break;
            case "Sleep":
                image.sprite = sleepSpr;
                image.color = Color.white;
                animator.speed = 1;
                animator.Play("SleepZAnim", -1, 0f);
                break;
            case "WerewolfAwareness":
                image.sprite = werewolfAwarenessSpr;
                image.color = Color.white;
                animator.speed = 2;
                animator.Play("HighVolume", -1, 0f);
                break;
            // Two prefab copies are parented to tr and then moved to local (0, -40, 0), overriding
            // the world position passed to Instantiate. The second starts at normalized time 0.25,
            // so the pair runs a quarter cycle apart. The "High" variants use -10 instead.
            case "DizzyStars":
                dizzyStars1 = Instantiate(gc.spawnerMain.dizzyStarsPrefab, tr.position, Quaternion.Euler(0, 0, 0), tr) as GameObject;
                dizzyStars1.transform.localScale = Vector3.one;
                dizzyStars1.transform.localPosition = new Vector3(0, -40, 0);
                dizzyStars1.GetComponent<Animator>().Play("DizzyStars", -1, 0f);

                dizzyStars2 = Instantiate(gc.spawnerMain.dizzyStarsPrefab, tr.position, Quaternion.Euler(0, 0, 0), tr) as GameObject;
                dizzyStars2.transform.localScale = Vector3.one;
                dizzyStars2.transform.localPosition = new Vector3(0, -40, 0);
                dizzyStars2.GetComponent<Animator>().Play("DizzyStars", -1, 0.25f);
                break;
            case "DizzyStarsHigh":
                dizzyStars1 = Instantiate(gc.spawnerMain.dizzyStarsPrefab, tr.position, Quaternion.Euler(0, 0, 0), tr) as GameObject;
                dizzyStars1.transform.localScale = Vector3.one;
                dizzyStars1.transform.localPosition = new Vector3(0, -10, 0);
                dizzyStars1.GetComponent<Animator>().Play("DizzyStars", -1, 0f);

                dizzyStars2 = Instantiate(gc.spawnerMain.dizzyStarsPrefab, tr.position, Quaternion.Euler(0, 0, 0), tr) as GameObject;
                dizzyStars2.transform.localScale = Vector3.one;
                dizzyStars2.transform.localPosition = new Vector3(0, -10, 0);
                dizzyStars2.GetComponent<Animator>().Play("DizzyStars", -1, 0.25f);
                break;
            case "DizzyBStars":
                dizzyStars1 = Instantiate(gc.spawnerMain.dizzyBStarsPrefab, tr.position, Quaternion.Euler(0, 0, 0), tr) as GameObject;
                dizzyStars1.transform.localScale = Vector3.one;
                dizzyStars1.transform.localPosition = new Vector3(0, -40, 0);
                dizzyStars1.GetComponent<Animator>().Play("DizzyStars", -1, 0f);

                dizzyStars2 = Instantiate(gc.spawnerMain.dizzyBStarsPrefab, tr.position, Quaternion.Euler(0, 0, 0), tr) as GameObject;
                dizzyStars2.transform.localScale = Vector3.one;
                dizzyStars2.transform.localPosition = new Vector3(0, -40, 0);
                dizzyStars2.GetComponent<Animator>().Play("DizzyStars", -1, 0.25f);
                break;
            case "DizzyBStarsHigh":
                dizzyStars1 = Instantiate(gc.spawnerMain.dizzyBStarsPrefab, tr.position, Quaternion.Euler(0, 0, 0), tr) as GameObject;
                dizzyStars1.transform.localScale = Vector3.one;
                dizzyStars1.transform.localPosition = new Vector3(0, -10, 0);
                dizzyStars1.GetComponent<Animator>().Play("DizzyStars", -1, 0f);

                dizzyStars2 = Instantiate(gc.spawnerMain.dizzyBStarsPrefab, tr.position, Quaternion.Euler(0, 0, 0), tr) as GameObject;
                dizzyStars2.transform.localScale = Vector3.one;
                dizzyStars2.transform.localPosition = new Vector3(0, -10, 0);
                dizzyStars2.GetComponent<Animator>().Play("DizzyStars", -1, 0.25f);
                break;
        }
        
    }

    /// <summary>
    /// Hides only the dizzy stars, through their CanvasGroup alpha, without destroying them; the
    /// prefab must carry a CanvasGroup. The main image is untouched.
    /// </summary>
    public void StateIndicatorDisappear() {
        if (dizzyStars1 != null) {
            dizzyStars1.GetComponent<CanvasGroup>().alpha = 0;
        }
        if (dizzyStars2 != null) {
            dizzyStars2.GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    /// <summary>
    /// Restores full alpha on whichever dizzy-star objects still exist.
    /// </summary>
    public void StateIndicatorReappear() {
        if (dizzyStars1 != null) {
            dizzyStars1.GetComponent<CanvasGroup>().alpha = 1;
        }
        if (dizzyStars2 != null) {
            dizzyStars2.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    /// <summary>
    /// Only has an effect if the caller starts it with StartCoroutine.
    /// </summary>
    public IEnumerator Wait1Second() {
        yield return new WaitForSeconds(1);
        StateIndicatorOff();
    }

    /// <summary>
    /// curAnim is copied into prevAnim before it is reset, because the multiplayer check below
    /// reads prevAnim. Only dizzyStars1 is checked before both are destroyed, since PlayAnim always
    /// creates the pair together.
    /// </summary>
    public void StateIndicatorOff() {
        image.enabled = false;
        animator.Play("NoAnim", -1, 0f);
        if (playfieldObject != null) {
            playfieldObject.stateIndicator = null;
        }
        prevAnim = curAnim;
        curAnim = "NoAnim";

        if (dizzyStars1 != null) {
            Destroy(dizzyStars1);
            Destroy(dizzyStars2);
        }

        if (gc.multiplayerMode) {
            if (gc.serverPlayer) {
                // The server forwards the turn-off only for animations other than empty, NoAnim,
                // StartBattle, Flee, HighVolume and WerewolfAwareness. Search or Sleep are
                // forwarded; Flee is not.
                if (prevAnim != string.Empty && prevAnim != "NoAnim" && prevAnim != "StartBattle" && prevAnim != "Flee" && prevAnim != "HighVolume" && prevAnim != "WerewolfAwareness") {
                    playfieldObject.objectMultPlayfield.StateIndicatorOff();
                }
            }
        }
               
        DestroyMe();
    }

    /// <summary>
    /// Calls the Recycle extension instead of Destroy.
    /// </summary>
    public void DestroyMe() {
        gameObject.Recycle();
    }

    /// <summary>
    /// Runs after Update, so the icon follows the owner's position for the current frame.
    /// </summary>
    void LateUpdate() {
        if (playfieldObject == null) {
            return;
        }
        if (playfieldObject.onCamera) {
            if (!previouslyOnCamera) {
                image.enabled = true;
                animator.enabled =  true;
                previouslyOnCamera = true;
            }
            // x comes from the owner's sprite and y from the owner plus 0.64 times the sprite's x
            // scale. A scale of 1 gives 0.64 above; 1.5 gives 0.96.
            tr.position = new Vector3 (playfieldObject.objectSprite.tr.position.x, playfieldObject.tr.position.y + (playfieldObject.objectSprite.tr.localScale.x * 0.64f), playfieldObject.tr.position.z);
            // Drawn at 0.8 scale only when four-player mode and split screen are both on.
            if (gc.fourPlayerMode && gc.splitScreen) {
                tr.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            } else {
                tr.localScale = new Vector3(1f, 1f, 1f);
            }
        } else {
            if (previouslyOnCamera) {
                image.enabled = false;
                animator.enabled = false;
                previouslyOnCamera = false;
            }
        }
    }
}
