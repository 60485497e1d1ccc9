/*
 * Drives one player's skill-point bar on the HUD: RealAwake finds its child UI parts and registers
 * with the agent, and SetSkillBar and UpdateSkillText show the level, points and fill from session
 * data. StartChange flashes the bar through a coroutine and marks it as changing. FixedUpdate, or
 * UpdateSkillBar when time is slowed, then eases the fill toward its target. StartAnim queues
 * floating "+N" messages with colors, and TextAnimationEnded, called through SkillBarDynamicText
 * when an animation finishes, drops the shown message and plays the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class SkillBar : MonoBehaviour {
    GameController gc;
    public GameResources gr;
    public Agent agent;
    public GameObject face;
    public Text skillText;
    public Text skillBarDynamicText;
    public Text skillBarLevelNum;
    /// <summary>
    /// Set by StartChange and cleared by SkillBarChange once the fill is within 0.001 of its
    /// target.
    /// </summary>
    public bool skillBarChanging;
    public bool skillBar2Changing;
    public Image skillBarStaticImage;

    public GameObject skillBarDynamic;
    public Image skillBarDynamicImage;

    public GameObject skillBarDynamic2;
    public Image skillBarDynamic2Image;

    public Transform dTr;
    public Transform dTr2;
    public float skillBar2ChangeTime;
    /// <summary>
    /// Captured in RealAwake so SetBarNormal can restore the colors after a white flash.
    /// </summary>
    Color skillBarStaticColor;
    Color skillBarDynamicColor;

    public Sprite skillBarYellowSprite;
    public Sprite skillBarOrangeSprite;
    public Sprite skillBarRedSprite;

    public Animator animator;
    /// <summary>
    /// Parallel queues: index 0 of each is the message on screen and its color, and both are always
    /// added to and removed from together.
    /// </summary>
    public List<string> DynamicTextQueue = new List<string>();
    public List<Color32> ColorQueue = new List<Color32>();

    public GameObject dynamicTextHolder;

    /// <summary>
    /// While true, UpdateStuff skips easing the fill; set by a level-up StartChange and cleared
    /// when its long flash ends.
    /// </summary>
    public bool noChanges;

    /// <summary>
    /// Fetches gr here because RealAwake reads sprites from it.
    /// </summary>
    void Awake()
    {
        gc = GameController.gameController;
        gr = gc.gameResources;
    }

    // Use this for initialization
    public void RealAwake()
    {
        gc = GameController.gameController;
        skillBarStaticImage = transform.Find("SkillBarStatic").GetComponent<Image>();
        skillBarStaticColor = skillBarStaticImage.color;

        skillBarDynamic = transform.Find("SkillBarDynamic").gameObject;
        skillBarDynamicImage = transform.Find("SkillBarDynamic").GetComponent<Image>();
        skillBarDynamicColor = skillBarDynamicImage.color;
        dTr = skillBarDynamic.transform;

        skillText = transform.Find("SkillBarText").GetComponent<Text>();
        // The level number text is looked up under the parent, not under this bar.
        skillBarLevelNum = transform.parent.transform.Find("SkillBarLevelNum").GetComponent<Text>();
        skillBarDynamicText = transform.Find("SkillBarDynamicTextHolder").transform.Find("SkillBarDynamicText").transform.Find("Text").GetComponent<Text>();

        agent = GetComponentInParent<NonClickableGUI>().agent;
        face = transform.GetChild(0).gameObject;
        agent.skillBar = this;

        // The sprites come from fixed gui indexes; SetBarNormal uses the red one on the static bar
        // and the yellow one on the moving fill.
        skillBarYellowSprite = gr.gui[50];
        skillBarOrangeSprite = gr.gui[1];
        skillBarRedSprite = gr.gui[49];


        dynamicTextHolder = transform.Find("SkillBarDynamicTextHolder").gameObject;
        animator = (dynamicTextHolder.transform.Find("SkillBarDynamicText")).GetComponent<Animator>();

        // Players 2 and 4 get right-aligned floating text, moved to the other side; their
        // animations use "SkillPoints2".
        if (agent.isPlayer == 2)
        {
            skillBarDynamicText.alignment = TextAnchor.UpperRight;
            skillBarDynamicText.transform.parent.transform.parent.transform.localPosition = new Vector3(
             -202.1f, skillBarDynamicText.transform.parent.transform.parent.transform.localPosition.y, skillBarDynamicText.transform.parent.transform.parent.transform.localPosition.z);

            skillBarDynamicText.transform.parent.transform.localPosition = new Vector3(245, skillBarDynamicText.transform.parent.transform.localPosition.y, skillBarDynamicText.transform.parent.transform.localPosition.z);
        }

        if (agent.isPlayer == 4)
        {
            skillBarDynamicText.alignment = TextAnchor.UpperRight;
            skillBarDynamicText.transform.parent.transform.parent.transform.localPosition = new Vector3(
                -202.1f, skillBarDynamicText.transform.parent.transform.parent.transform.localPosition.y, skillBarDynamicText.transform.parent.transform.parent.transform.localPosition.z);

            skillBarDynamicText.transform.parent.transform.localPosition = new Vector3(245, skillBarDynamicText.transform.parent.transform.localPosition.y, skillBarDynamicText.transform.parent.transform.localPosition.z);
        }

        // In four-player mode the bar and its texts are hidden by setting alpha to 0, while
        // updates keep running.
        if (gc.fourPlayerMode)
        {
            GetComponent<CanvasGroup>().alpha = 0f;
            skillBarLevelNum.GetComponent<CanvasGroup>().alpha = 0f;
            skillText.GetComponent<CanvasGroup>().alpha = 0f;
        }


    }

    public void RealAwakeB()
    {
        agent.skillBar = this;
    }

    void Start()
    {

    }

    public void RealStart()
    {
        SetSkillBar();
        UpdateSkillText();



    }

    /// <summary>
    /// SetSkillBar already puts the fill at its target, so the SkillBarChange call leaves it in
    /// place and clears skillBarChanging.
    /// </summary>
    public void RealStartB()
    {
        SetSkillBar();
        UpdateSkillText();
        SkillBarChange();
    }

    public void StartChange(bool newLevel)
    {
        if (newLevel)
        {
            noChanges = true;
        }


        skillBarChanging = true;
        // Runs on the game controller, so the flash depends on that object's lifetime, not this
        // one's.
        gc.StartCoroutine(SkillBarFlash(newLevel));
    }

    /// <summary>
    /// Shows white for one frame, then normal; a level-up adds 15 more white/normal pairs, about 31
    /// frames in all, before noChanges is cleared.
    /// </summary>
    public IEnumerator SkillBarFlash(bool newLevel)
    {
        SetBarWhite();
        yield return null;
        SetBarNormal();


        if (newLevel)
        {
            for (int i = 0; i < 15; i++)
            {
                yield return null;
                SetBarWhite();
                yield return null;
                SetBarNormal();
            }
            noChanges = false;
        }
    }

    public void SetBarWhite()
    {
        // Removing the sprites makes each Image draw a flat white rectangle.
        skillBarStaticImage.sprite = null;
        skillBarDynamicImage.sprite = null;
        skillBarStaticImage.color = Color.white;
        skillBarDynamicImage.color = Color.white;
    }

    public void SetBarNormal()
    {
        skillBarStaticImage.color = skillBarStaticColor;
        skillBarDynamicImage.color = skillBarDynamicColor;

        skillBarStaticImage.sprite = skillBarRedSprite;
        skillBarDynamicImage.sprite = skillBarYellowSprite;
    }

    /// <summary>
    /// With level 2, 150 points and findLevelThreshold(2) = 200, this shows the localized label,
    /// then ": 150/200", and "2" as the level.
    /// </summary>
    public void UpdateSkillText()
    {
        int myLevel = gc.sessionData.skillLevel[agent.isPlayer];
        int myPoints = gc.sessionData.skillPoints[agent.isPlayer];
        int levelCap = agent.skillPoints.findLevelThreshold(myLevel);
        skillText.text = gc.nameDB.GetName("SkillPoints", "Interface") + ": " + myPoints + "/" + levelCap;
        skillBarLevelNum.text = string.Empty + myLevel;

    }

    /// <summary>
    /// The sign is written explicitly for zero or more, e.g. 5 gives "Label +5" and 0 gives "Label
    /// +0"; a negative value prints its own minus, e.g. "Label -3".
    /// </summary>
    public void StartAnim(int myPoints, string pointsType, Color32 myColor)
    {
        string myText = gc.nameDB.GetName(pointsType, "Interface");
        if (myPoints >= 0)
        {
            myText = myText + " +" + myPoints;
        }
        else
        {
            myText = myText + " " + myPoints;
        }

        // Only an empty queue starts playing at once; otherwise the message waits for
        // TextAnimationEnded.
        if (DynamicTextQueue.Count == 0)
        {
            DynamicTextQueue.Add(myText);
            ColorQueue.Add((myColor));
            skillBarDynamicText.text = (DynamicTextQueue[0]);
            skillBarDynamicText.color = (ColorQueue[0]);
            animator.enabled = true;
            if (agent.isPlayer == 1 || agent.isPlayer == 3)
            {
                // Layer -1 with normalized time 0 restarts the clip from its first frame, even if
                // it was already playing.
                animator.Play("SkillPoints", -1, 0f);
            }

            else if (agent.isPlayer == 2 || agent.isPlayer == 4)
            {
                animator.Play("SkillPoints2", -1, 0f);
            }
        }
        else
        {
            DynamicTextQueue.Add(myText);
            ColorQueue.Add(myColor);
        }
    }

    /// <summary>
    /// Drops the finished message, then plays the next one or turns the animator off when none are
    /// left.
    /// </summary>
    public void TextAnimationEnded()
    {
        if (DynamicTextQueue.Count > 0)
        {
            DynamicTextQueue.RemoveAt(0);
        }
        if (ColorQueue.Count > 0)
        {
            ColorQueue.RemoveAt(0);
        }

        if (DynamicTextQueue.Count > 0)
        {
            skillBarDynamicText.text = DynamicTextQueue[0];
            skillBarDynamicText.color = ColorQueue[0];
            if (agent.isPlayer == 1 || agent.isPlayer == 3)
            {
                animator.Play("SkillPoints", -1, 0f);
            }
            else if (agent.isPlayer == 2 || agent.isPlayer == 4)
            {
                animator.Play("SkillPoints2", -1, 0f);
            }
        }
        else
        {
            animator.enabled = false;
        }
    }

    /// <summary>
    /// Fill = (points - previous threshold) / (current threshold - previous threshold); with 150
    /// points between 100 and 200 the scale is 0.5.
    /// </summary>
    public void SetSkillBar()
    {
        int myLevel = gc.sessionData.skillLevel[agent.isPlayer];
        int myPoints = gc.sessionData.skillPoints[agent.isPlayer];
        int levelCap = agent.skillPoints.findLevelThreshold(myLevel);
        int floor = agent.skillPoints.findLevelThreshold(myLevel - 1);
        float goldScaleX = (Convert.ToSingle(myPoints) - Convert.ToSingle(floor)) / (Convert.ToSingle(levelCap) - Convert.ToSingle(floor));
        dTr.localScale = new Vector3(goldScaleX, dTr.localScale.y, dTr.localScale.z);
    }

    /// <summary>
    /// Each call moves the fill 20% of the remaining gap; from 0 toward 0.5 it goes 0.1, 0.18,
    /// 0.244, and stops changing once within 0.001.
    /// </summary>
    public void SkillBarChange()
    {
        int myLevel = gc.sessionData.skillLevel[agent.isPlayer];
        int myPoints = gc.sessionData.skillPoints[agent.isPlayer];
        int levelCap = agent.skillPoints.findLevelThreshold(myLevel);
        int floor = agent.skillPoints.findLevelThreshold(myLevel - 1);
        float goldScaleX = (Convert.ToSingle(myPoints) - Convert.ToSingle(floor)) / (Convert.ToSingle(levelCap) - Convert.ToSingle(floor));
        float newScaleX = dTr.localScale.x;
        newScaleX = Mathf.Lerp(newScaleX, goldScaleX * (1), .2f);
        dTr.localScale = new Vector3(newScaleX, dTr.localScale.y, dTr.localScale.z);
        if (dTr.localScale.x <= (goldScaleX * (1) + .001f) && dTr.localScale.x >= (goldScaleX * (1) - .001f))
        {
            skillBarChanging = false;
        }
        // A negative scale, e.g. when points fall below the previous threshold, is clamped to 0.
        if (dTr.localScale.x < 0)
            dTr.localScale = new Vector3(0, dTr.localScale.y, dTr.localScale.z);
    }

    /// <summary>
    /// Easing runs only when no level-up flash is active, game events have started and a change is
    /// pending.
    /// </summary>
    public void UpdateStuff()
    {
        if ((!noChanges))
        {
            if (gc.gameEventsStarted)
            {
                if (skillBarChanging)
                {
                    SkillBarChange();
                }
            }
        }
    }


    /// <summary>
    /// When timeScale is 0.2 or less, FixedUpdate below skips the update and runs rarely or never,
    /// so the bar moves only when this is called from outside.
    /// </summary>
    public void UpdateSkillBar()
    {
        if (Time.timeScale <= .2f)
            UpdateStuff();
    }

    void FixedUpdate()
    {
        if (Time.timeScale > .2f)
            UpdateStuff();

    }


}
