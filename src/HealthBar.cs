/*
 * Draws one agent's health bar, health text and face portrait. RealAwake must run first: it finds
 * child images by name, links the agent both ways and picks sprites. RealStart then sizes the bars
 * and text and waits for loading before drawing the face. Two bars scale horizontally to the
 * health fraction: the front bar (dTr) eases toward it through the cached myLocalScale, while the
 * trailing bar (dTr2) waits out healthBar2ChangeTime after StartChange and then eases more slowly.
 * UpdateStuff is the per-tick step, run from FixedUpdate when time scale is above 0.2 and through
 * the public UpdateHealthBar at or below it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HealthBar : MonoBehaviour
{
    GameController gc;
    public GameResources gr;
    public Agent agent;
    public GameObject face;
    public Text healthText;
    public bool healthBarChanging = false;
    public bool healthBar2Changing = false;
    public Image healthBarStaticImage;
    public GameObject healthBarDynamic;
    public GameObject healthBarDynamic2;
    public Image healthBarDynamicImage;
    public Image healthBarDynamic2Image;
    public Transform dTr;
    public Transform dTr2;
    /// <summary>
    /// Original colors kept so HealthBarFlash can restore them after whitening both images.
    /// </summary>
    Color healthBarStaticColor;
    Color healthBarDynamic2Color;
    /// <summary>
    /// Cached scale of the front bar; UpdateStuff compares against this rather than the transform,
    /// so every write to dTr is followed by a resync.
    /// </summary>
    Vector3 myLocalScale;
    /// <summary>
    /// Seconds left before the trailing bar starts moving; StartChange sets it to 0.8.
    /// </summary>
    public float healthBar2ChangeTime = 0f;
    public bool healthBarFlashingPeriodic = false;
    public Sprite healthBarYellowSprite;
    public Sprite healthBarOrangeSprite;
    public Sprite healthBarRedSprite;
    public Sprite healthBarYellow_P1Sprite;
    public Sprite healthBarOrange_P1Sprite;
    public Sprite healthBarRed_P1Sprite;
    public Sprite healthBarYellow_P2Sprite;
    public Sprite healthBarOrange_P2Sprite;
    public Sprite healthBarRed_P2Sprite;
    public Sprite healthBarYellow_P3Sprite;
    public Sprite healthBarOrange_P3Sprite;
    public Sprite healthBarRed_P3Sprite;
    public Sprite healthBarYellow_P4Sprite;
    public Sprite healthBarOrange_P4Sprite;
    public Sprite healthBarRed_P4Sprite;
    string healthName;

    /// <summary>
    /// RealAwake reads gc and gr, so this must have run before it.
    /// </summary>
    void Awake()
    {
        gc = GameController.gameController;
        gr = gc.gameResources;
    }

    public void RealAwake()
    {
        // Each Find matches an exact child name; if one is renamed, Find returns null and the
        // chained GetComponent throws.
        healthBarStaticImage = transform.Find("HealthBarStatic").GetComponent<Image>();
        healthBarStaticColor = healthBarStaticImage.color;
        healthBarDynamic = transform.Find("HealthBarDynamic").gameObject;
        healthBarDynamicImage = transform.Find("HealthBarDynamic").GetComponent<Image>();
        dTr = healthBarDynamic.transform;
        healthBarDynamic2 = transform.Find("HealthBarDynamic2").gameObject;
        healthBarDynamic2Image = transform.Find("HealthBarDynamic2").GetComponent<Image>();
        healthBarDynamic2Color = healthBarDynamic2Image.color;
        dTr2 = healthBarDynamic2.transform;
        healthText = transform.Find("HealthBarText").GetComponent<Text>();
        agent = transform.GetComponentInParent<NonClickableGUI>().agent;
        face = transform.parent.transform.Find("HealthBarFace").gameObject;
        agent.healthBar = this;
        healthBarYellowSprite = gr.gui[3];
        healthBarOrangeSprite = gr.gui[1];
        healthBarRedSprite = gr.gui[2];
        // The per-player sprites are loaded only in four-player mode; otherwise they stay null and
        // SetHealthBarSprite never reads them.
        if (gc.fourPlayerMode)
        {
            healthBarYellow_P1Sprite = gr.gui[6];
            healthBarOrange_P1Sprite = gr.gui[4];
            healthBarRed_P1Sprite = gr.gui[5];
            healthBarYellow_P2Sprite = gr.gui[9];
            healthBarOrange_P2Sprite = gr.gui[7];
            healthBarRed_P2Sprite = gr.gui[8];
            healthBarYellow_P3Sprite = gr.gui[12];
            healthBarOrange_P3Sprite = gr.gui[10];
            healthBarRed_P3Sprite = gr.gui[11];
            healthBarYellow_P4Sprite = gr.gui[15];
            healthBarOrange_P4Sprite = gr.gui[13];
            healthBarRed_P4Sprite = gr.gui[14];
        }
        SetHealthBarSprite();
        healthName = gc.nameDB.GetName("Health", "Interface");
    }

    /// <summary>
    /// Re-links the agent only, without re-finding children or reloading sprites.
    /// </summary>
    public void RealAwakeB()
    {
        agent.healthBar = this;
    }

    void Start()
    {
    }

    public void RealStart()
    {
        SetHealthBar();
        UpdateHealthText();
        StartCoroutine(WaitToSetupFace());
    }

    /// <summary>
    /// Redraws the face only; bar widths and text are left as they are.
    /// </summary>
    public void RealStartB()
    {
        StartCoroutine(WaitToSetupFace());
    }

    /// <summary>
    /// Also restores sprites after HealthBarFlash blanks them. In single-player mode the front
    /// bar's sprite is not touched here. In four-player mode an isPlayer outside 1 to 4 leaves all
    /// sprites unchanged.
    /// </summary>
    public void SetHealthBarSprite()
    {
        if (!gc.fourPlayerMode)
        {
            healthBarStaticImage.sprite = healthBarRedSprite;
            healthBarDynamic2Image.sprite = healthBarOrangeSprite;
        }
        else
        {
            if (agent.isPlayer == 1)
            {
                healthBarStaticImage.sprite = healthBarRed_P1Sprite;
                healthBarDynamicImage.sprite = healthBarYellow_P1Sprite;
                healthBarDynamic2Image.sprite = healthBarOrange_P1Sprite;
            }
            else if (agent.isPlayer == 2)
            {
                healthBarStaticImage.sprite = healthBarRed_P2Sprite;
                healthBarDynamicImage.sprite = healthBarYellow_P2Sprite;
                healthBarDynamic2Image.sprite = healthBarOrange_P2Sprite;
            }
            else if (agent.isPlayer == 3)
            {
                healthBarStaticImage.sprite = healthBarRed_P3Sprite;
                healthBarDynamicImage.sprite = healthBarYellow_P3Sprite;
                healthBarDynamic2Image.sprite = healthBarOrange_P3Sprite;
            }
            else if (agent.isPlayer == 4)
            {
                healthBarStaticImage.sprite = healthBarRed_P4Sprite;
                healthBarDynamicImage.sprite = healthBarYellow_P4Sprite;
                healthBarDynamic2Image.sprite = healthBarOrange_P4Sprite;
            }

        }
    }

    /// <summary>
    /// Polls once per frame until loadComplete, so the face is drawn from finished agent data.
    /// </summary>
    public IEnumerator WaitToSetupFace()
    {
        while (!gc.loadComplete)
        {
            yield return null;
        }
        SetupFace();
    }

    /// <summary>
    /// Skips one frame, then waits until a hair type has been assigned before drawing.
    /// </summary>
    public IEnumerator SetupFaceAfterTick()
    {
        yield return null;
        while (agent.agentHitboxScript.hairType == string.Empty || agent.agentHitboxScript.hairType == null)
        {
            yield return null;
        }
        SetupFace();
    }

    public void SetupFace()
    {
        if (agent.usesNewHead)
        {
            face.transform.Find("Head").GetComponent<Image>().color = AgentHitbox.skinClear;
        }
        else
        {
            face.transform.Find("Head").GetComponent<Image>().color = agent.agentHitboxScript.skinColor;
        }
        // Sprite keys are the type name plus "S", so hair type "X" uses key "XS"; a missing key
        // throws.
        face.transform.Find("Hair").GetComponent<Image>().sprite = gr.hairDic[agent.agentHitboxScript.hairType + "S"];
        face.transform.Find("Hair").GetComponent<Image>().color = agent.agentHitboxScript.hairColor;
        if (agent.agentHitboxScript.hairType != null)
        {
            // Sprite bounds are in world units and are multiplied by 100 to get UI size, e.g.
            // bounds 0.32 by 0.24 give a sizeDelta of 32 by 24.
            Vector2 newSizeDelta = new Vector2(gr.hairDic[agent.agentHitboxScript.hairType + "S"].bounds.size.x * 100f, gr.hairDic[agent.agentHitboxScript.hairType + "S"].bounds.size.y * 100f);
            face.transform.Find("Hair").GetComponent<RectTransform>().sizeDelta = newSizeDelta;
        }
        // An empty type or "None" hides the facial hair; its color is still set below.
        if (agent.agentHitboxScript.facialHairType == string.Empty || agent.agentHitboxScript.facialHairType == "None")
        {
            face.transform.Find("FacialHair").gameObject.SetActive(false);
        }
        else
        {
            face.transform.Find("FacialHair").gameObject.SetActive(true);
            face.transform.Find("FacialHair").GetComponent<Image>().sprite = gr.facialHairDic[agent.agentHitboxScript.facialHairType + "S"];
        }
        face.transform.Find("FacialHair").GetComponent<Image>().color = agent.agentHitboxScript.facialHairColor;
        // New heads get a clear color, the "ShapeShifter" agent gets red eyes and all others
        // white.
        if (agent.usesNewHead)
        {
            face.transform.Find("Eyes").GetComponent<Image>().color = AgentHitbox.skinClear;
        }
        else if (agent.agentName == "ShapeShifter")
        {
            face.transform.Find("Eyes").GetComponent<Image>().color = Color.red;
        }
        else
        {
            face.transform.Find("Eyes").GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// Starts a change: the front bar begins easing at once, while the trailing bar is held for 0.8
    /// seconds.
    /// </summary>
    public void StartChange()
    {
        healthBarChanging = true;
        healthBar2Changing = false;
        healthBar2ChangeTime = 0.8f;
        UpdateHealthText();
        // Coroutines cannot start on an inactive object, so the flash is skipped when this bar or
        // the GUI root is hidden.
        if (gameObject.activeSelf && gc.nonClickableGUI.gameObject.activeSelf)
        {
            StartCoroutine(HealthBarFlash());
        }
    }

    /// <summary>
    /// Whitens both images with no sprite for one frame, then restores the stored colors and
    /// sprites.
    /// </summary>
    public IEnumerator HealthBarFlash()
    {
        healthBarStaticImage.sprite = null;
        healthBarDynamic2Image.sprite = null;
        healthBarStaticImage.color = Color.white;
        healthBarDynamic2Image.color = Color.white;
        yield return null;
        healthBarStaticImage.color = healthBarStaticColor;
        healthBarDynamic2Image.color = healthBarDynamic2Color;
        SetHealthBarSprite();
    }

    public IEnumerator HealthBarFlashPeriodic()
    {
        // The flag is checked before each wait, so clearing it still lets one more flash fire.
        while (healthBarFlashingPeriodic)
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(HealthBarFlash());
        }
    }

    public void UpdateHealthText()
    {
        // The shown value is clamped to 0 to 500 and truncated, e.g. health 37.8 with max 100
        // gives "<healthName>: 37/100"; the max is shown as is.
        float shownHealth = Mathf.Clamp(agent.health, 0f, 500f);
        healthText.text = healthName + ": " + (int)shownHealth + "/" + agent.healthMax;
    }

    /// <summary>
    /// Snaps both bars without easing; this fraction is not clamped, so health above healthMax
    /// gives a scale above 1.
    /// </summary>
    public void SetHealthBar()
    {
        float healthFraction = agent.health / agent.healthMax;
        dTr.localScale = new Vector3(healthFraction, dTr.localScale.y, dTr.localScale.z);
        dTr2.localScale = new Vector3(healthFraction, dTr2.localScale.y, dTr2.localScale.z);
        // SuperchargeHealth always shows full bars regardless of health.
        if (agent.GetComponent<StatusEffects>().hasTrait("SuperchargeHealth"))
        {
            dTr.localScale = new Vector3(1f, dTr.localScale.y, dTr.localScale.z);
            dTr2.localScale = new Vector3(1f, dTr2.localScale.y, dTr2.localScale.z);
        }
        // Syncs the cache so UpdateStuff sees no gap and starts no easing.
        myLocalScale = dTr.localScale;
    }

    /// <summary>
    /// Moves the front bar 20% of the remaining gap per call, e.g. from 1 toward 0.5: 0.9, 0.82,
    /// 0.756, until within 0.001.
    /// </summary>
    public void HealthBarChange()
    {
        float healthFraction = Mathf.Clamp(agent.health / agent.healthMax, 0f, 1f);
        float x = Mathf.Lerp(myLocalScale.x, healthFraction * 1f, 0.2f);
        dTr.localScale = new Vector3(x, myLocalScale.y, myLocalScale.z);
        myLocalScale = dTr.localScale;
        // Exact equality is unlikely with lerping, so a 0.001 tolerance ends the change.
        if (myLocalScale.x <= healthFraction * 1f + 0.001f && myLocalScale.x >= healthFraction * 1f - 0.001f)
        {
            healthBarChanging = false;
        }
        if (myLocalScale.x < 0f)
        {
            dTr.localScale = new Vector3(0f, myLocalScale.y, myLocalScale.z);
        }
        if (agent.statusEffects.hasTrait("SuperchargeHealth"))
        {
            dTr.localScale = new Vector3(1f, myLocalScale.y, myLocalScale.z);
        }
        myLocalScale = dTr.localScale;
    }

    /// <summary>
    /// Moves 10% of the gap per call, e.g. from 1 toward 0.5: 0.95, 0.905, so the trailing bar lags
    /// the front bar.
    /// </summary>
    public void HealthBar2Change()
    {
        float healthFraction = Mathf.Clamp(agent.health / agent.healthMax, 0f, 1f);
        float x;
        x = Mathf.Lerp(dTr2.localScale.x, healthFraction * 1f, 0.1f);
        dTr2.localScale = new Vector3(x, dTr2.localScale.y, dTr2.localScale.z);
        if (dTr2.localScale.x <= healthFraction * 1f + 0.001f && dTr2.localScale.x >= healthFraction * 1f - 0.001f)
        {
            healthBar2Changing = false;
        }
        if (dTr2.localScale.x < 0f)
        {
            dTr2.localScale = new Vector3(0f, dTr2.localScale.y, dTr2.localScale.z);
        }
        if (agent.statusEffects.hasTrait("SuperchargeHealth"))
        {
            dTr2.localScale = new Vector3(1f, dTr2.localScale.y, dTr2.localScale.z);
        }
    }

    /// <summary>
    /// Snaps the trailing bar to the fraction; UpdateStuff uses this while loading.
    /// </summary>
    public void HealthBar2Set()
    {
        float healthFraction = Mathf.Clamp(agent.health / agent.healthMax, 0f, 1f);
        float x = healthFraction;
        dTr2.localScale = new Vector3(x, dTr2.localScale.y, dTr2.localScale.z);
        if (dTr2.localScale.x <= healthFraction * 1f + 0.001f && dTr2.localScale.x >= healthFraction * 1f - 0.001f)
        {
            healthBar2Changing = false;
        }
        if (dTr2.localScale.x < 0f)
        {
            dTr2.localScale = new Vector3(0f, dTr2.localScale.y, dTr2.localScale.z);
        }
        if (agent.statusEffects.hasTrait("SuperchargeHealth"))
        {
            dTr2.localScale = new Vector3(1f, dTr2.localScale.y, dTr2.localScale.z);
        }
    }

    public void UpdateStuff()
    {
        // Nothing moves until game events have started.
        if (!gc.gameEventsStarted)
        {
            return;
        }
        float healthFraction = Mathf.Clamp(agent.health / agent.healthMax, 0f, 1f);
        // The front bar is eased only while the cache is more than 0.001 away from the fraction.
        if (myLocalScale.x <= healthFraction * 1f + 0.001f && myLocalScale.x >= healthFraction * 1f - 0.001f)
        {
        }
        else
        {
            HealthBarChange();
        }
        if (!gc.loadComplete)
        {
            HealthBar2Set();
        }
        if (healthBar2Changing)
        {
            HealthBar2Change();
        }
        else
        {
            // The countdown runs only while the trailing bar is idle and ends by starting it;
            // StartChange re-arms it.
            if (healthBar2ChangeTime > 0f)
            {
                if (Time.timeScale > 0.2f)
                {
                    healthBar2ChangeTime -= Time.deltaTime;
                }
                else
                {
                    // Time.deltaTime shrinks with time scale, so it is multiplied by 5: at scale
                    // 0.2 and 60 frames per second each frame removes about 0.0167, reaching 0.8
                    // in about 48 frames.
                    healthBar2ChangeTime -= Time.deltaTime * 5f;
                }
                if (healthBar2ChangeTime <= 0f)
                {
                    healthBar2Changing = true;
                }
            }
        }
    }

    /// <summary>
    /// Runs only at time scale 0.2 or below, the complement of FixedUpdate's test, so one path
    /// handles each time scale.
    /// </summary>
    public void UpdateHealthBar()
    {
        if (Time.timeScale <= 0.2f)
        {
            UpdateStuff();
        }
    }

    /// <summary>
    /// Fixed steps come rarely at low time scale, which is why UpdateHealthBar covers that range
    /// instead.
    /// </summary>
    void FixedUpdate()
    {
        if (Time.timeScale > 0.2f)
        {
            UpdateStuff();
        }
    }
}
