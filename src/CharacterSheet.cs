/*
 * Builds a scrollable text panel for one agent, with an embedded stats screen beside it. The panel
 * shows level, skill points, the four stat ratings, status effects, the equipped special ability
 * and traits. RealStart finds the child UI parts, takes the agent from the parent MainGUI, clones
 * the stats screen and adjusts the layout for four-player mode. Update, UpdateStats and DoScroll
 * all use the references that RealStart sets. RealStartB later rebinds to the parent's current
 * agent. Update rebuilds the text every 30th frame while the canvas is enabled, and OnScroll moves
 * the text within clamped bounds.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CharacterSheet : MonoBehaviour, IScrollHandler 
{
	private GameController gc;
	private Agent agent;

	private Text charText;
	private StatusEffects statusEffects;
	public StatsScreen statsScreen;
	public GameObject statsScreenGO;

	public Scrollbar scrollBar;
	public ScrollRect scrollRect;
	public RectTransform rectTransform;
	private Image backgroundImage;
	private Image panelEdges;
	private RectTransform TransRef;
	private ScrollRect ScrollRef;
	private RectTransform ContentRef;
	private float ScrollSpeed;
	private GameObject instructionText;
	private Text instructionText1;
	private Image instructionTextImage1;
	public Canvas canvas;

	private float MaxScroll;
	/// <summary>
	/// Lowest anchored y that DoScroll allows for the text content; the four-player layout lowers
	/// it to 185.
	/// </summary>
	private float MinScroll = 395;

	private void Awake()
	{
		canvas = GetComponent<Canvas>();
	}

	private void Start()
	{
		gc = GameController.gameController;
	}

	public void RealStart()
	{
		// gc is fetched again here, so this works even if it is called before Start.
		gc = GameController.gameController;
		charText = gameObject.transform.Find("ScrollView").transform.Find("Text").GetComponent<Text>();
		rectTransform = gameObject.transform.Find("ScrollView").GetComponent<RectTransform>();
		agent = transform.GetComponentInParent<MainGUI>().agent;
		statusEffects = agent.GetComponent<StatusEffects>();

		// This local variable hides the field of the same name: the field holds the prefab, and
		// the local holds the clone parented to this transform.
		GameObject statsScreenGO = (GameObject)Instantiate(this.statsScreenGO, transform.position, transform.rotation, transform);
		// With its own Canvas and GraphicRaycaster removed, the clone's graphics are handled by
		// the enclosing canvas.
		Destroy(statsScreenGO.GetComponent<GraphicRaycaster>());
		Destroy(statsScreenGO.GetComponent<Canvas>());
		statsScreen = statsScreenGO.GetComponent<StatsScreen>();
		statsScreen.agent = agent;
		statsScreen.transform.localScale = Vector3.one;
		statsScreen.transform.localPosition = new Vector3(407, 0, 0);
		
		scrollBar = transform.Find("Scrollbar").GetComponent<Scrollbar>();
		scrollRect = transform.Find("ScrollView").GetComponent<ScrollRect>();
		backgroundImage = transform.Find("Image").GetComponent<Image>();
		panelEdges = transform.Find("PanelEdges").GetComponent<Image>();
		TransRef = scrollBar.GetComponent<RectTransform>();
		ContentRef = charText.GetComponent<RectTransform>();

		instructionText = transform.Find("InstructionText").gameObject;
		instructionText1 = transform.Find("InstructionText").transform.Find("InstructionText1").GetComponent<Text>();
		instructionTextImage1 = transform.Find("InstructionText").transform.Find("InstructionTextImage1").GetComponent<Image>();
		// The instruction line and the left-analog button icon appear for any controller type
		// other than "Keyboard".
		if (agent.controllerTypeSpecific != "Keyboard")
		{
			instructionText.SetActive(true);
			instructionText1.gameObject.SetActive(true);
			instructionTextImage1.gameObject.SetActive(true);
			instructionText1.text = gc.nameDB.GetName("CharacterSheetInstr", "Interface");
			instructionTextImage1.sprite = gc.playerControl.buttonAnalogL;
		}
		else
		{
			instructionText.SetActive(false);
			instructionText1.gameObject.SetActive(false);
			instructionTextImage1.gameObject.SetActive(false);
		}
		

		ScrollSpeed = 100;

		// Four-player mode shrinks and moves the panel, scroll view and scrollbar; arcade mode
		// also hides the stats screen.
		if (gc.fourPlayerMode)
		{
			if (gc.arcadeMode)
			{
				statsScreen.gameObject.SetActive(false);
			}
            backgroundImage.GetComponent<RectTransform>().sizeDelta = new Vector2(405, 432);
            panelEdges.GetComponent<RectTransform>().sizeDelta = new Vector2(405, 432);
            rectTransform.sizeDelta = new Vector2(365, 370);
			rectTransform.localPosition = new Vector2(0, 255);
            rectTransform.Find("Text").GetComponent<RectTransform>().localPosition = new Vector2(0, 185);

            // Matches the y of 185 given to the Text above, so the lower scroll bound is the
            // text's starting position.
            MinScroll = 185;

			Vector3 transLocPos = TransRef.localPosition;
            TransRef.localPosition = new Vector2(transLocPos.x, 244);
            Vector2 transRefSize = TransRef.sizeDelta;
            TransRef.sizeDelta = new Vector2(transRefSize.x, 430);
			// The scrollbar's Background and PanelEdges children are centred and sized 40x430 to
			// match its new 430 height.
			RectTransform bg = TransRef.Find("Background").GetComponent<RectTransform>();
			RectTransform pe = TransRef.Find("PanelEdges").GetComponent<RectTransform>();
			
			bg.localPosition = Vector2.zero;
			bg.sizeDelta = new Vector2(40, 430);
			pe.localPosition = Vector2.zero;
			pe.sizeDelta = new Vector2(40, 430);

			backgroundImage.rectTransform.localPosition = new Vector2(20, 246);
            panelEdges.rectTransform.localPosition = new Vector2(20, 246);
			
			
			instructionText.transform.localPosition = new Vector2(681.5f, -72);
        }
	}

	public void RealStartB()
	{
		agent = transform.GetComponentInParent<MainGUI>().agent;
		statusEffects = agent.GetComponent<StatusEffects>();
		// statsScreen must already exist from RealStart; only the agent it shows is replaced here.
		statsScreen.agent = agent;
		ResetScrollBar();
	}

	public void UpdateStats()
	{

		// Until game events start, the text keeps whatever it last held.
		if (gc.gameEventsStarted == false)
		{
			return;
		}

		// Both session arrays are indexed by agent.isPlayer, which therefore works as the player
		// slot.
		int curLevel = gc.sessionData.skillLevel[agent.isPlayer];
		int curPoints = gc.sessionData.skillPoints[agent.isPlayer];
		int nextLevelThreshold = agent.skillPoints.findLevelThreshold(curLevel);

		string realName = agent.agentRealName;
		if (agent.possessing)
			realName = gc.nameDB.GetName("ShapeShifter", "Agent");
		// The text is rebuilt from scratch on every call, using rich-text colour tags for section
		// headings and entries.
		charText.text = string.Empty;
		charText.text += "<color=yellow>- " + gc.nameDB.GetName("Stats", "Interface") + " - </color>\n";
		charText.text += realName + '\n' + gc.nameDB.GetName("Level", "Interface") + " " + curLevel + "\n" + gc.nameDB.GetName("SkillPoints", "Interface") + ": " + curPoints + "/" + nextLevelThreshold + "\n\n";
		// Each stat mod is shown plus one out of 4; for example, a strengthStatMod of 1 reads as
		// 2/4.
		charText.text += gc.nameDB.GetName("Endurance", "Interface") + ": " + (agent.enduranceStatMod + 1) + "/4" + "\n" + gc.nameDB.GetName("Speed", "Interface") + ": " + (agent.speedStatMod + 1) + "/4" + "\n" + gc.nameDB.GetName("Strength", "Interface") + ": " + (agent.strengthStatMod + 1) + "/4" + "\n" + gc.nameDB.GetName("Accuracy", "Interface") + ": " + (agent.accuracyStatMod + 1) + "/4" + "\n";
        
		// With no traits and no special ability, only the stats block is shown; status effects are
		// listed only past this check.
		if (statusEffects.TraitList.Count == 0 && agent.inventory.equippedSpecialAbility == null)
		{
			return;
		}
		else
		{
            if (statusEffects.StatusEffectList.Count == 0)
            {
            }
            else
            {
                charText.text += "\n<color=yellow>- " + gc.nameDB.GetName("StatusEffects", "Interface") + " - </color>\n";
                foreach (StatusEffect statusEffect in statusEffects.StatusEffectList)
                {
                    // The name comes from the "StatusEffect" category and the description from the
                    // "Description" category, both keyed by the effect name.
                    charText.text += "<color=cyan>" + gc.nameDB.GetName(statusEffect.statusEffectName, "StatusEffect") + "</color>\n<color=white>" + gc.nameDB.GetName(statusEffect.statusEffectName, "Description") + "</color>\n";
                }
            }
			if (agent.inventory.equippedSpecialAbility != null)
			{
				charText.text += "\n<color=yellow>- " + gc.nameDB.GetName("SpecialAbility", "Interface") + " - </color>\n";
				charText.text += "<color=cyan>" + gc.nameDB.GetName(agent.inventory.equippedSpecialAbility.invItemName, "Item") + "</color>\n<color=white>" + gc.nameDB.GetName(agent.inventory.equippedSpecialAbility.invItemName, "Description") + "</color>\n";
			}

			
			// A first pass decides whether the ExtraTraits heading is needed: a trait counts only
			// if it was added in game and hasStatusEffect is false for its name.
			bool hasExtras = false;
			foreach (Trait trait in statusEffects.TraitList)
			{
				if (trait.addedInGame && !statusEffects.hasStatusEffect(trait.traitName))
				{
                    hasExtras = true;
                    break;
				}
			}
			if(hasExtras)
			{
				charText.text += "\n<color=yellow>- " + gc.nameDB.GetName("ExtraTraits", "Interface") + " - </color>\n";
				foreach(Trait t in statusEffects.TraitList)
				{
					bool skip = false;
					if(t.addedInGame == false)
					{
						skip = true;
					}
					// Traits for which hasStatusEffect returns true are left out of both trait
					// sections.
					if(statusEffects.hasStatusEffect(t.traitName))
					{
						skip = true;
					}
					if(skip == false)
                    charText.text += "<color=cyan>" + gc.nameDB.GetName(t.traitName, "StatusEffect") + "</color>\n<color=white>" + gc.nameDB.GetName(t.traitName, "Description") + "</color>\n";
				}
			}

			// Starting traits are the ones not added in game, and they are listed only while the
			// agent is neither possessing nor transforming.
			if(agent.possessing == false && agent.transforming == false)
			{
				charText.text += "\n<color=yellow>- " + gc.nameDB.GetName("StartingTraits", "Interface") + " - </color>\n";
				foreach (Trait t in statusEffects.TraitList)
				{
					bool skip = false;
					if (t.addedInGame == true)
					{
						skip = true;
						hasExtras = true;
					}
					if (statusEffects.hasStatusEffect(t.traitName))
					{
						skip = true;
					}
					if (skip == false)
						charText.text += "<color=cyan>" + gc.nameDB.GetName(t.traitName, "StatusEffect") + "</color>\n<color=white>" + gc.nameDB.GetName(t.traitName, "Description") + "</color>\n";
				}
			}
		}
	}

	public void OnScroll(PointerEventData eventData)
	{
		DoScroll(eventData.scrollDelta.y);
	}

	public void DoScroll(float scrollDelta)
	{
		// Recomputed on every scroll because the text height changes each time UpdateStats
		// rebuilds it.
		MaxScroll = ContentRef.rect.height - TransRef.rect.height;

		// Scrolling with a negative delta is ignored once the scrollbar value is at or below 0.
		if (scrollBar.value <= 0 && scrollDelta < 0)
		{
			return;
		}

		// A positive delta lowers y; for example, a delta of 1 at ScrollSpeed 100 moves the
		// content down by 100.
		ContentRef.anchoredPosition += new Vector2(0, -scrollDelta * ScrollSpeed);

		// The lower bound is checked first; for example, with MinScroll 395, a y of 300 is reset
		// to 395.
		if (ContentRef.anchoredPosition.y < MinScroll)
		{
			ContentRef.anchoredPosition = new Vector2(0, MinScroll);
		}
		else if (ContentRef.anchoredPosition.y > MaxScroll)
        {
            ContentRef.anchoredPosition = new Vector2(0, MaxScroll);
        }
    }

    public void ResetScrollBar()
	{
		scrollBar.value = 1;
    }

    private void Update()
    {
        // Runs on frames 30, 60, 90 and so on, and only while this canvas is shown.
        if(Time.frameCount % 30 == 0 && canvas.enabled)
		{
            UpdateStats();
		}
    }
}
