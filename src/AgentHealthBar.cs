/*
 * Drives a floating health bar above an agent. ChangeHealth scales the dynamic bar to the health
 * fraction and restarts a visibility countdown. UpdateAgentHealthBar turns the bar on or off
 * through the canvas group's alpha. LateUpdateAgentHealthBar places the bar above the sprite and
 * runs down the countdown. The agent and playfieldObject fields are not set here, and Start reads
 * agent.
 */
using UnityEngine;
using UnityEngine.UI;

public class AgentHealthBar : MonoBehaviour
{
	private void Awake()
	{
		this.gc = GameController.gameController;
		this.tr = base.transform;
		// Find returns null when no child has this name, so a prefab without these two children
		// makes Awake throw.
		this.healthBarStatic = base.transform.Find("HealthBarStatic").gameObject;
		this.healthBarDynamic = base.transform.Find("HealthBarDynamic").gameObject;
		this.dTr = this.healthBarDynamic.transform;
		this.canvasGroup = base.GetComponent<CanvasGroup>();
		this.canvas = base.GetComponent<Canvas>();
		this.rectTransform = base.GetComponent<RectTransform>();
		this.defaultActiveTime = 5f;
		this.curScale = 0.72f;
	}

	private void Start()
	{
		// Agents from a previous level or a former possessor get the bar redrawn at once, so it
		// shows the health they already have.
		if (this.agent.npcFromPreviousLevel > 0 || this.agent.formerPossessor != null)
		{
			this.ChangeHealth();
		}
	}

	public void ChangeHealth()
	{
		this.ChangeHealth(false, true);
	}

	public void ChangeHealth(bool otherMultPlayer)
	{
		this.ChangeHealth(otherMultPlayer, true);
	}

	public void ChangeHealth(bool otherMultPlayer, bool setActiveTime)
	{
		// A player's own bar is skipped unless the call is for another multiplayer player.
		if (!otherMultPlayer && this.agent.isPlayer > 0)
		{
			return;
		}
		if (this.agent.dead || this.agent.ghost || this.agent.objectAgent || this.agent.hologram || this.agent.invisible || this.agent.rogueVisionInvisible)
		{
			return;
		}
		// A positive cantShowHealthBar only blocks calls with setActiveTime true. Passing false
		// makes the bar active without restarting the countdown.
		if (this.agent.cantShowHealthBar <= 0f || !setActiveTime)
		{
			this.isActive = true;
			this.agent.agentHealthBarIsActive = true;
			if (setActiveTime)
			{
				this.activeTime = this.defaultActiveTime;
			}
		}
		// At 30 of 40 health the bar's x scale is 0.75. Health above the maximum caps at 1, and
		// negative health gives 0.
		float value = Mathf.Clamp((float)this.agent.health / (float)this.agent.healthMax, 0f, 1000f);
		if (value > 1f)
		{
			value = 1f;
		}
		this.dTr.localScale = new Vector3(value, this.dTr.localScale.y, this.dTr.localScale.z);
	}

	public void UpdateAgentHealthBar()
	{
		if (this.agent.objectAgent || this.agent.hologram)
		{
			return;
		}
		// On a controlling client this branch is skipped, and isActive and alpha keep their last
		// values.
		if (this.gc.serverPlayer || !this.gc.clientControlling)
		{
			if (!this.agent.brain.active && !this.agent.showingObjectInfo)
			{
				this.isActive = false;
			}
			else if (this.agent.dead || this.agent.ghost || ((this.agent.invisible || this.agent.rogueVisionInvisible) && this.agent.isPlayer == 0))
			{
				this.isActive = false;
			}
			else if (this.agent.showingObjectInfo)
			{
				this.isActive = true;
			}
			else if (this.agent.showingCursorText)
			{
				this.isActive = true;
			}
			else if (this.activeTime > 0f || this.agent.mostRecentGoal == "Battle" || this.agent.mostRecentGoal == "Flee")
			{
				this.isActive = true;
			}
			else if (this.agent.objectSprite.curHighlight[0] == "Normal" && this.agent.health != this.agent.healthMax)
			{
				this.isActive = true;
			}
			else if (this.agent.objectSprite.curHighlight[1] == "Normal" && this.agent.health != this.agent.healthMax)
			{
				this.isActive = true;
			}
			else
			{
				this.isActive = false;
			}
			if (this.isActive)
			{
				this.canvasGroup.alpha = 1f;
			}
			else
			{
				this.canvasGroup.alpha = 0f;
			}
			this.agent.agentHealthBarIsActive = this.isActive;
		}
	}

	public void LateUpdateAgentHealthBar()
	{
		if (this.playfieldObject == null)
		{
			return;
		}
		Vector3 localScale = this.playfieldObject.objectSprite.tr.localScale;
		// At x scale 1.4 the added offset is 1.4/1.4-0.625 = 0.375. At 1.0 it is 1.0/1.6-0.625 =
		// 0.
		if (localScale.x > 1f)
		{
			this.tr.position = new Vector3(this.playfieldObject.tr.position.x, this.playfieldObject.objectSprite.tr.position.y + 0.56f + this.curPosY + (this.playfieldObject.objectSprite.tr.localScale.x / 1.4f - 0.625f), -8f);
		}
		else
		{
			this.tr.position = new Vector3(this.playfieldObject.tr.position.x, this.playfieldObject.objectSprite.tr.position.y + 0.56f + this.curPosY + (this.playfieldObject.objectSprite.tr.localScale.x / 1.6f - 0.625f), -8f);
		}
		this.tr.localScale = new Vector3(this.curScale, this.curScale, this.curScale);
		// Only this countdown ends the timed display that ChangeHealth starts.
		if (this.activeTime > 0f)
		{
			this.activeTime -= Time.deltaTime;
		}
	}

	public GameController gc;

	public Transform tr;

	public PlayfieldObject playfieldObject;

	public Agent agent;

	public CanvasGroup canvasGroup;

	public Canvas canvas;

	public GameObject healthBarDynamic;

	public GameObject healthBarStatic;

	public Transform dTr;

	public bool isActive;

	public float curPosY;

	public float curScale;

	public RectTransform rectTransform;

	public float activeTime;

	public float defaultActiveTime;
}
