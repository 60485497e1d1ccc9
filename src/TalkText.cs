using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class TalkText : MonoBehaviour {

	GameController gc;
	public Text myText;
	public PlayfieldObject playfieldObject;
	public Transform tr;
	public Transform tr2;
	public GameObject go;
	public float textTimer;
    public bool setTalkTextTime;
    public CanvasGroup canvasGroup;
    public CanvasGroup textCanvasGroup;
    public Canvas canvas;
    public bool isActive;
    public RectTransform rectTransform;
    public RectTransform myTextRect;
    public RectTransform panelEdgesRect;
    public RectTransform backgroundRect;
    public float curPosY;
    public float curScale;
    public bool importantText;
    public Transform panelEdgesTr;
    public GameObject backgroundGo;
    public Transform backgroundTr;
    public ContentSizeFitter contentSizeFitter;
    public bool justSpawnedNewText;
    public bool fakeActive;
    public bool hasSetParent;
    void OnEnable () {
		gc = GameController.gameController;
		tr = transform;
        tr2 = transform.GetChild(0).transform;
		go = gameObject;
		myText = GetComponentInChildren<Text>();
        contentSizeFitter = GetComponentInChildren<ContentSizeFitter>();
        rectTransform = GetComponent<RectTransform>();
        myTextRect = myText.GetComponent<RectTransform>();
		textTimer = 3.0f;
        setTalkTextTime = false;
        canvasGroup = GetComponent<CanvasGroup>();
        canvas = GetComponent<Canvas>();
        textCanvasGroup = tr2.Find("TalkTextReal").GetComponent<CanvasGroup>();
        panelEdgesTr = tr2.Find("PanelEdges").transform;
        backgroundTr = tr2.Find("Background").transform;
        backgroundGo = backgroundTr.gameObject;

        panelEdgesRect = panelEdgesTr.GetComponent<RectTransform>();
        backgroundRect = backgroundTr.GetComponent<RectTransform>();

        isActive = false;
        canvasGroup.alpha = 0;
        textCanvasGroup.alpha = 0;
        rectTransform.localScale = new Vector3(0.0072f, 0.0072f, 0.0072f);
        curPosY = -0.14f;
		curScale = 0.72f;
    }

    void OnDisable () {
    }
	
	void Start () {
        canvas.overrideSorting = true;
        canvas.sortingOrder = 0;
        if (gc.changeFont) {
            gc.SetFont(myText);
        }
    }

	public void DestroyMe() {
		playfieldObject.talkText = null;
		playfieldObject.hasTalkText = false;
		gameObject.Recycle();
    }

	void LateUpdate() {
        if (fakeActive) {
            UpdateStuff();
            if (playfieldObject != null) {
                if (playfieldObject.tr != null) {
                    tr.position = new Vector3(playfieldObject.objectSprite.tr.position.x, playfieldObject.tr.position.y + 0.9f + ((playfieldObject.objectSprite.tr.localScale.x / 1.6f) - 0.625f) + curPosY, -8);
                    tr.localScale = new Vector3(curScale, curScale, curScale);
                    if (textTimer > 0) {
#if !UNITY_5_0
                        if (Time.timeScale > 0) {
                            textTimer -= Time.deltaTime * (1 / Time.timeScale);
                        }
#else
                        if (Time.timeScale > 0) {
                            textTimer -= Time.deltaTime * (1 / Time.timeScale);
                        }
#endif
                    } else {
                        isActive = false;
                    }
                    if (justSpawnedNewText) {
                        
                        if (!contentSizeFitter.enabled) {
                            contentSizeFitter.enabled = true;
                        }
                        LayoutRebuilder.ForceRebuildLayoutImmediate(myTextRect);
                        justSpawnedNewText = false;

                        float width = myTextRect.rect.width;
                        float backTrueHeight = 55;
                        if (width > 1400) {
                            width = 1400;
                            if (contentSizeFitter.enabled) {
                                contentSizeFitter.enabled = false;
                            }
                            myTextRect.sizeDelta = new Vector2(1400, 1080);
                            LayoutRebuilder.ForceRebuildLayoutImmediate(myTextRect);
                            backgroundTr.localPosition = new Vector2(0, 27);
                            backTrueHeight = 99;
                            if (!setTalkTextTime) {
                                textTimer = 5.0f;
                                setTalkTextTime = true;
                            }
                        } else {
                            backgroundTr.localPosition = new Vector2(0, 5);
                            if (!setTalkTextTime) {
                                textTimer = 3.0f;
                                setTalkTextTime = true;
                            }
                        }
                        
						panelEdgesRect.sizeDelta = new Vector2(width * 0.5f + 50, backTrueHeight);
						backgroundRect.sizeDelta = new Vector2(width * 0.5f + 50, backTrueHeight);
                    }
                }
            }
        }
    }

	public void UpdateStuff() {
        float shrinkScale = 0.04f;
        float regScale = 1;
        if (gc.fourPlayerMode && gc.splitScreen) {
            shrinkScale = 0.03f;
            regScale = 0.8f;
        }

		if (!isActive && Time.timeScale > 0) {
			if (canvasGroup.alpha > 0) {
#if !UNITY_5_0
				canvasGroup.alpha -= (0.150f * Time.deltaTime * 60) * (1 / Time.timeScale);
				textCanvasGroup.alpha -= (0.150f * Time.deltaTime * 60) * (1 / Time.timeScale);
				curScale -= shrinkScale * Time.deltaTime * 60 * (1 / Time.timeScale);
				curPosY -= 0.02f * Time.deltaTime * 60 * (1 / Time.timeScale);
#else
                canvasGroup.alpha -= (0.150f * Time.deltaTime * 60) * (1 / Time.timeScale);
				textCanvasGroup.alpha -= (0.150f * Time.deltaTime * 60) * (1 / Time.timeScale);
				curScale -= shrinkScale * Time.deltaTime * 60 * (1 / Time.timeScale);
				curPosY -= 0.02f * Time.deltaTime * 60 * (1 / Time.timeScale);
#endif
            }
            if (canvasGroup.alpha <= 0) {
                canvasGroup.alpha = 0;
				textCanvasGroup.alpha = 0;
				curScale = curScale;
				curPosY = -0.14f;
				DestroyMe();
            }
        } else {
            if (Time.timeScale > 0) {
                if (canvasGroup.alpha < 1) {
#if !UNITY_5_0
                    canvasGroup.alpha += (0.25f * Time.deltaTime * 60) * (1 / Time.timeScale);
					textCanvasGroup.alpha += (0.25f * Time.deltaTime * 60) * (1 / Time.timeScale);
					curScale += shrinkScale * Time.deltaTime * 60 * (1 / Time.timeScale);
					curPosY += 0.02f * Time.deltaTime * 60 * (1 / Time.timeScale);
#else
                    canvasGroup.alpha += (0.25f * Time.deltaTime * 60) * (1 / Time.timeScale);
					textCanvasGroup.alpha += (0.25f * Time.deltaTime * 60) * (1 / Time.timeScale);
					curScale += shrinkScale * Time.deltaTime * 60 * (1 / Time.timeScale);
					curPosY += 0.02f * Time.deltaTime * 60 * (1 / Time.timeScale);
#endif
                }
                if (canvasGroup.alpha >= 1) {
                    canvasGroup.alpha = 1;
					textCanvasGroup.alpha = 1;
					curScale = regScale;
					curPosY = 0;
				}
            }
        }
    }
}
