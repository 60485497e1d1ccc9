/*
 * Keeps a label hovering above an agent. In co-op without split screen it eases each frame toward
 * a point 0.64 above the agent's sprite, then is clamped inside the agent's camera view with a
 * 2.5-unit margin. The easing rate starts low and grows every frame until it reaches 1. In any
 * other mode the label snaps above the agent's root transform. Update does nothing until agent is
 * assigned.
 */
using UnityEngine;

public class PlayerIndicator : MonoBehaviour
{
    public GameController gc;
    public GameObject go;
    public Transform tr;
    public PlayfieldObject playfieldObject;

    public Agent agent;

    public CanvasGroup canvasGroup;
    public Canvas canvas;

    public Transform dTr;

    public bool isActive;

    public float curPosY;
    public float curScale;

    public RectTransform rectTransform;
    public float activeTime;
    public float defaultActiveTime;
    public UnityEngine.UI.Text myText;

    public float standardLerp;
    public float lerpAmount;

    float myWidth;
    float myHeight;

    float cameraRight;
    float cameraLeft;
    float cameraUp;
    float cameraDown;
    public Animator animator;

    void Awake()
    {
         
        go = gameObject;

        animator = GetComponent<Animator>();
        animator.enabled = false; //disable so it doesn't do that weird default animation thing at startup
    }

    // Start is called before the first frame update
    void Start()
    {
        gc = GameController.gameController;

        tr = transform;

        canvasGroup = GetComponent<CanvasGroup>();

        canvas = GetComponent<Canvas>();

        rectTransform = GetComponent<RectTransform>();

        myText = transform.Find("Text").GetComponent<UnityEngine.UI.Text>();

        defaultActiveTime = 5.0f;

        curScale = 0.72f;

        tr.localScale = Vector3.one;

        standardLerp = 0.02f;
        // Easing starts at 0.02 per frame; Update adds 0.01 per frame, so after roughly 98 frames
        // the label stops trailing and jumps straight to its target.
        lerpAmount = standardLerp;

        canvas.overrideSorting = true;
        canvas.sortingOrder = 3; //be behind stuff like subtitles, I guess
    }

    // Update is called once per frame
    void Update()
    {
        if (agent == null)
        {
            return;
        }

        if (gc.coopMode == true && gc.splitScreen == false)
        {
            //Position the agent indicator
            tr.position = Vector3.Lerp(tr.position, new Vector3(agent.tr.position.x, (agent.objectSprite.tr.position.y + 0.64f), -9f), lerpAmount);

            // Orthographic size is half the visible height. For example, a size of 5 with aspect
            // 16/9 gives a height of 10 and a width of about 17.78, so with the camera at x 0 the
            // right bound is 8.89 - 2.5 = 6.39.
            myHeight = 2f * agent.agentCamera.originalCamera.orthographicSize;
            myWidth = myHeight * agent.agentCamera.originalCamera.aspect;
            cameraRight = agent.agentCamera.originalCamera.transform.position.x + (myWidth / 2) - 2.5f;
            cameraLeft = agent.agentCamera.originalCamera.transform.position.x - (myWidth / 2) + 2.5f;
            cameraUp = agent.agentCamera.originalCamera.transform.position.y + (myHeight / 2) - 2.5f;
            cameraDown = agent.agentCamera.originalCamera.transform.position.y - (myHeight / 2) + 2.5f;
            //if it would be offscreen, lock it back inside
            if (agent.playerIndicator.tr.position.x > cameraRight)
            {
                // A horizontal clamp also lowers the label by 0.48 on that frame.
                agent.playerIndicator.tr.position = new Vector3(cameraRight, agent.playerIndicator.tr.position.y - 0.48f, -9f);
            }
            else if (agent.playerIndicator.tr.position.x < cameraLeft)
            {
                agent.playerIndicator.tr.position = new Vector3(cameraLeft, agent.playerIndicator.tr.position.y - 0.48f, -9f);
            }

            // The upper limit sits 1.44 above cameraUp, which is looser than the other three
            // margins.
            if (agent.playerIndicator.tr.position.y > cameraUp - 0.48f + 1.92f) //don't let it cover the HUD
            {
                agent.playerIndicator.tr.position = new Vector3(agent.playerIndicator.tr.position.x, cameraUp - 0.48f + 1.92f, -9f);
            }
            else if (agent.playerIndicator.tr.position.y < cameraDown - 0.48f)
            {
                agent.playerIndicator.tr.position = new Vector3(agent.playerIndicator.tr.position.x, cameraDown - 0.48f, -9f);
            }

            // The rate is reset to standardLerp only in Start, so it keeps its ramped value for
            // this object's lifetime.
            if (lerpAmount < 1)
            {
                lerpAmount += 0.01f;
            }
        }
        else
        {
            // This path has no easing or screen clamping and uses the agent's root transform
            // rather than its sprite.
            tr.position = new Vector3(agent.tr.position.x, (agent.tr.position.y + 0.64f), -9f);
        }
    }
}
