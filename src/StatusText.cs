/*
 * Floating status text that follows a playfield object. Pooled copies are switched on and off
 * through FakeSetActive and FakeSetInactive rather than by activating the GameObject. Each
 * LateUpdate while fake-active places the text above the object's sprite, stacked by textOffset.
 * DestroyMe clears the text, removes it from the controller's statusTextList and recycles it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusText : MonoBehaviour {
	
	public GameController gc;	
	public Transform tr;
	public GameObject go;
	public Text myText;
	public PlayfieldObject playfieldObject;
    /// <summary>
    /// Stacks several texts over one object: each step of textOffset raises the text by 0.52 units.
    /// </summary>
    public int textOffset;
    public Animator animator;
    public Canvas canvas;
    public bool fakeActive;
    public bool hasSetParent;

    void OnEnable () {
		gc = GameController.gameController;
		myText = GetComponentInChildren<Text>();
		tr = transform;
		go = gameObject;
        animator = GetComponent<Animator>();
        canvas = GetComponent<Canvas>();
        // The animator is switched on here and off again in Start, which runs only once per
        // instance, so later re-enables leave it on.
        animator.enabled = true;
    }

    void OnDisable () {
        // Undoes the 0.8 split-screen scale set in LateUpdate, so a reused text starts at full
        // size.
        tr.localScale = new Vector3(1, 1, 1);
    }

    public void FakeSetActive() {
        fakeActive = true;
        // Runs the enable setup by hand, because the GameObject itself is not reactivated.
        OnEnable();
    }

    public void FakeSetInactive() {
        fakeActive = false;
        OnDisable();
    }

    void Start () {
        if (gc.changeFont) {
            gc.SetFont(myText);
        }
        animator.enabled = false;
    }

	public void DestroyMe () {
        // Only a fake-active text is cleared and recycled; otherwise the call does nothing.
        if (fakeActive) {
            animator.enabled = false;
            myText.text = string.Empty;
            gc.statusTextList.Remove(this);
            if (gameObject) {
                FakeSetInactive();
                gameObject.Recycle();
            }
        }
    }
	
	void LateUpdate () {
        if (fakeActive) {
            if (playfieldObject == null) {
                return;
            }

            if (playfieldObject.tr == null) {
                return;
            }
            // Height above the sprite is 0.12, plus 0.52 per textOffset, plus a scale term that is
            // zero at sprite scale 1 (1/1.6 - 0.625). Example: textOffset 1 and scale 1.6 give
            // 0.12 + 0.52 + 0.375 = 1.015.
            Vector3 pos = new Vector3(playfieldObject.tr.position.x, playfieldObject.objectSprite.tr.position.y + 0.12f + 0.52f * textOffset + ((playfieldObject.objectSprite.tr.localScale.x / 1.6f) - 0.625f), playfieldObject.tr.position.z);
            if (gc.finishedLevel) {
                if (gc.coopMode || gc.fourPlayerMode) {
                    if (playfieldObject.playfieldObjectAgent != null) {
                        // On a finished co-op or four-player level, players 1 to 4 are spread into
                        // a 2x2 layout. Players 1 and 3 move left by 3, players 2 and 4 move right
                        // by 3, and players 3 and 4 also move down by 6.
                        if (playfieldObject.playfieldObjectAgent.isPlayer > 0) {
                            if (playfieldObject.playfieldObjectAgent.isPlayer == 1) {
                                pos = new Vector3(pos.x - 3, pos.y, pos.z);
                            } else if (playfieldObject.playfieldObjectAgent.isPlayer == 2) {
                                pos = new Vector3(pos.x + 3, pos.y, pos.z);
                            } else if (playfieldObject.playfieldObjectAgent.isPlayer == 3) {
                                pos = new Vector3(pos.x - 3, pos.y - 6, pos.z);
                            } else if (playfieldObject.playfieldObjectAgent.isPlayer == 4) {
                                pos = new Vector3(pos.x + 3, pos.y - 6, pos.z);
                            }
                        }
                    }
                }
            }
            tr.position = pos;
            if (gc.fourPlayerMode && gc.splitScreen) {
                tr.localScale = new Vector3(0.8f, 0.8f, 1);
            }
        }
	}
}
