/*
 * Shows a player agent's status effects and traits as text pieces that slide in and out of a
 * masked panel on the HUD. RealStart must run before anything moves. It finds the agent through
 * the parent NonClickableGUI, lets SetupPosition pick positions from the player slot and screen
 * mode, and refreshes the text one frame later. AddDisplayPiece spawns a piece for a new effect or
 * trait, while RemoveDisplayPiece only flags a piece as done. Update eases live pieces toward
 * pieceXPosition2 and done ones back toward pieceXPosition, recycling them once they are near it.
 * It also moves the whole panel aside while the inventory is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class StatusEffectDisplay : MonoBehaviour
{
	GameController gc;
	public Transform tr;
	public GameObject go;
	public CanvasGroup canvasGroup;
	public Text statusEffectText;
	public Text countText;
	public Agent agent;
	public StatusEffects statusEffects;
	public List<StatusEffectDisplayPiece> textPieces = new List<StatusEffectDisplayPiece>();
	
	/// <summary>
	/// Off-screen X that pieces spawn at and slide back to when done; left-side slots use -490 and
	/// right-side slots use 535.
	/// </summary>
	public float pieceXPosition;
	public float pieceXPosition2;
	/// <summary>
	/// Y of the row above the first piece. Piece n (1-based) sits at pieceYPosition - n *
	/// pieceYSeparation, so a negative separation stacks the pieces upward.
	/// </summary>
	public float pieceYPosition;
	public float pieceYSeparation;
	/// <summary>
	/// Local position captured in RealStart; the four-player offsets in SetupPosition are applied
	/// to this rather than to the current position.
	/// </summary>
	Vector3 realOriginalPosition;
	/// <summary>
	/// Resting position that Update eases back to; modPosition is the position used while the
	/// inventory is open.
	/// </summary>
	Vector3 originalPosition;
	Vector3 modPosition;
	/// <summary>
	/// Update does nothing until RealStart sets this.
	/// </summary>
	bool realStarted;

	/// <summary>
	/// Caches components and expects a CanvasGroup on this object and a Text on its first child.
	/// </summary>
	void Awake ()
	{
		gc = GameController.gameController;
		tr = transform;
		go = gameObject;
		canvasGroup = GetComponent<CanvasGroup>();
		statusEffectText = transform.GetChild(0).GetComponent<Text>();
	}

	void Start ()
	{
		gc = GameController.gameController;
	}

	/// <summary>
	/// Requires a NonClickableGUI among the parents with its agent assigned, and a StatusEffects
	/// component on that agent.
	/// </summary>
	public void RealStart()
	{
		realStarted = true;
		agent = transform.GetComponentInParent<NonClickableGUI>().agent;
		statusEffects = agent.GetComponent<StatusEffects>();
		realOriginalPosition = tr.localPosition;
		SetupPosition();

		// The first text refresh is deferred by one frame through Start2.
		StartCoroutine(Start2());
	}

	/// <summary>
	/// Only pulls the agent from an already assigned statusEffects; it sets neither realStarted nor
	/// any positions.
	/// </summary>
	public void RealStartB()
	{
		agent = statusEffects.agent;
	}

	/// <summary>
	/// Uses player slots 1 and 3 as left-side panels and slots 2 and 4 as right-side panels, and
	/// also branches on four-player mode, split screen and whether this object is named
	/// TraitDisplay.
	/// </summary>
	public void SetupPosition()
	{
		// In four-player mode slots 1 and 2 move up and slots 3 and 4 move down; split screen also
		// places right-hand slots 100 units to the right of left-hand ones (-20 versus +80).
		if (gc.fourPlayerMode)
		{
			if (agent.isPlayer == 1 || agent.isPlayer == 2)
			{
				if (gc.splitScreenModeFourPlayer == "Split")
				{
					if (agent.isPlayer == 1)
					{
						tr.localPosition = new Vector2 (realOriginalPosition.x - 20, realOriginalPosition.y + 80);
					}
					else if (agent.isPlayer == 2)
					{
						tr.localPosition = new Vector2 (realOriginalPosition.x + 80, realOriginalPosition.y + 80);
					}
				}
				else
				{
					tr.localPosition = new Vector2 (realOriginalPosition.x, realOriginalPosition.y + 30);
				}
			}
			else if (agent.isPlayer == 3 || agent.isPlayer == 4)
			{
				if (gc.splitScreenModeFourPlayer == "Split")
				{
					if (agent.isPlayer == 3)
					{
						tr.localPosition = new Vector2 (realOriginalPosition.x - 20, realOriginalPosition.y - 50);
					}
					else if (agent.isPlayer == 4)
					{
						tr.localPosition = new Vector2 (realOriginalPosition.x + 80, realOriginalPosition.y - 50);
					}
				}
				else
				{
					tr.localPosition = new Vector2 (realOriginalPosition.x, realOriginalPosition.y - 30);
				}
			}
		}

		if (agent.isPlayer == 1 || agent.isPlayer == 3)
		{
			pieceXPosition = -490;
			pieceXPosition2 = 15;
		}
		else if (agent.isPlayer == 2 || agent.isPlayer == 4)
		{
			pieceXPosition = 535;
			pieceXPosition2 = 30;
			// Right-side panels shift their mask 60 units to the right.
			tr.Find("Mask").transform.localPosition = new Vector3 (60, 0, 0);
		}

		// TraitDisplay and four-player slots 3 and 4 start at -171 and stack upward, by 30 and 40
		// respectively; every other case starts at -101 and stacks downward by 40.
		if (name == "TraitDisplay")
		{
			pieceYPosition = -171;
			pieceYSeparation = -30;
		}
		else if (!gc.fourPlayerMode)
		{
			pieceYPosition = -101;
			pieceYSeparation = 40;
		}
		else if (agent.isPlayer == 1 || agent.isPlayer == 2)
		{
			pieceYPosition = -101;
			pieceYSeparation = 40;
		}
		else if (agent.isPlayer == 3 || agent.isPlayer == 4)
		{
			pieceYPosition = -171;
			pieceYSeparation = -40;
		}

		// Non-keyboard trait panels sit 66 units higher. This is applied before originalPosition
		// is captured, so Update returns to the raised spot.
		if (name == "TraitDisplay" && agent.controllerTypeSpecific != "Keyboard")
		{
			tr.localPosition = new Vector3 (tr.localPosition.x, tr.localPosition.y + 66, tr.localPosition.z);
		}
		originalPosition = tr.localPosition;

		// modPosition lies 380 units sideways. Slot 1 trait panels get originalPosition + (380,
		// -84) with a keyboard, or + (380, -150) with a controller, which also undoes the 66-unit
		// raise; other trait panels move 380 to the left.
		if (name == "TraitDisplay")
		{
			if (agent.isPlayer == 1)
			{
				if (agent.controllerTypeSpecific != "Keyboard")
				{
					modPosition = new Vector3 (originalPosition.x + 380, originalPosition.y - 150, originalPosition.z);
				}
				else
				{
					modPosition = new Vector3 (originalPosition.x + 380, originalPosition.y - 84, originalPosition.z);
				}
			}
			else
			{
				modPosition = new Vector3 (originalPosition.x - 380, originalPosition.y - 150, originalPosition.z);
			}
		}
		else
		{
			if (agent.isPlayer == 1 || agent.isPlayer == 3)
			{
				modPosition = new Vector3 (originalPosition.x + 380, originalPosition.y - 60, originalPosition.z);
			}
			else if (agent.isPlayer == 2 || agent.isPlayer == 4)
			{
				modPosition = new Vector3 (originalPosition.x - 380, originalPosition.y - 60, originalPosition.z);
			}
		}

		if (agent.isPlayer == 2 || agent.isPlayer == 4)
		{
			statusEffectText.alignment = TextAnchor.UpperRight;
		}
	}

	IEnumerator Start2()
	{
		yield return null;
		RefreshStatusEffectText();
	}

	/// <summary>
	/// If both arguments are non-null the piece shows the status effect; the trait is then only
	/// used in the duplicate check.
	/// </summary>
	public void AddDisplayPiece (StatusEffect myStatusEffect, Trait myTrait)
	{
		// Traits are never shown in four-player mode.
		if (myTrait != null && gc.fourPlayerMode)
		{
			return;
		}

		// A name already shown by a piece that is not done is not added again. A done piece that
		// is still sliding out does not block a new one.
		if (myStatusEffect != null)
		{
			for (int i = 0; i < textPieces.Count; i++)
			{
				if (myStatusEffect.statusEffectName == textPieces[i].statusEffect.statusEffectName && !textPieces[i].isDone)
				{
					return;
				}
			}
		}
		if (myTrait != null)
		{
			for (int i = 0; i < textPieces.Count; i++)
			{
				if (myTrait.traitName == textPieces[i].trait.traitName && !textPieces[i].isDone)
				{
					return;
				}
			}
		}

		GameObject newGO = gc.spawnerMain.statusEffectDisplayPiecePrefab.Spawn(tr.position, tr.rotation);
		StatusEffectDisplayPiece newPiece = new StatusEffectDisplayPiece();
		newPiece.go = newGO;
		newPiece.myText = newGO.GetComponent<Text>();
		newPiece.tr = newGO.GetComponent<Transform>();
		newPiece.tr.SetParent(tr.Find("Mask").transform);
		textPieces.Add(newPiece);
		// New pieces start off-screen in the new last row. For example, the third piece of a
		// single-player status display starts at y = -101 + 3 * -40 = -221, and Update then slides
		// it in.
		newPiece.tr.localPosition = new Vector3 (pieceXPosition, pieceYPosition + (textPieces.Count * -pieceYSeparation), 0);
		newPiece.tr.localScale = new Vector3 (.5f, .5f, 1);

		if (gc.changeFont)
		{
			gc.SetFont(newPiece.myText);
		}

		// Status effects use larger, top-anchored text and traits smaller, bottom-anchored text,
		// each aligned toward its own screen edge.
		if (myStatusEffect != null)
		{
			newPiece.isTrait = false;
			newPiece.statusEffect = myStatusEffect;
			newPiece.trait = null;

			newPiece.myText.fontSize = 80;
			if (agent.isPlayer == 1 || agent.isPlayer == 3)
			{
				newPiece.myText.alignment = TextAnchor.UpperLeft;
			}
			else if (agent.isPlayer == 2 || agent.isPlayer == 4)
			{
				newPiece.myText.alignment = TextAnchor.UpperRight;
			}
		}
		else
		{
			newPiece.isTrait = true;
			newPiece.trait = myTrait;
			newPiece.statusEffect = null;

			newPiece.myText.fontSize = 60;
			if (agent.isPlayer == 1 || agent.isPlayer == 3)
			{
				newPiece.myText.alignment = TextAnchor.LowerLeft;
			}
			else if (agent.isPlayer == 2 || agent.isPlayer == 4)
			{
				newPiece.myText.alignment = TextAnchor.LowerRight;
			}
		}
	}

	/// <summary>
	/// Matches by reference, not by name, and flags only the first match; Update then slides that
	/// piece out and recycles it.
	/// </summary>
	public void RemoveDisplayPiece (StatusEffect myStatusEffect, Trait myTrait)
	{
		if (myTrait != null && gc.fourPlayerMode)
		{
			return;
		}

		for (int i = 0; i < textPieces.Count; i++)
		{
			if (textPieces[i].statusEffect == myStatusEffect && myStatusEffect != null)
			{
				textPieces[i].isDone = true;
				break;
			}
			else if (textPieces[i].trait == myTrait && myTrait != null)
			{
				textPieces[i].isDone = true;
				break;
			}
		}
	}

	/// <summary>
	/// Removes the piece from the list before recycling its object, so every later index shifts
	/// down by one.
	/// </summary>
	public void DestroyDisplayPiece (StatusEffectDisplayPiece myPiece)
	{
		textPieces.Remove(myPiece);
		myPiece.go.Recycle();
	}

	public void DestroyAllDisplayPieces()
	{
		// Always takes index 0 because each call shrinks the list.
		while (textPieces.Count > 0)
		{
			DestroyDisplayPiece(textPieces[0]);
		}
	}

	/// <summary>
	/// Checks both status effect and trait names, and also counts pieces already flagged as done.
	/// </summary>
	public bool HasPiece (string pieceName)
	{
		for (int i = 0; i < textPieces.Count; i++)
		{
			if (textPieces[i].statusEffect != null && textPieces[i].statusEffect.statusEffectName == pieceName)
			{
				return true;
			}
			if (textPieces[i].trait != null && textPieces[i].trait.traitName == pieceName)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Rebuilds each piece's rich text; in the HomeBase level every piece is left blank.
	/// </summary>
	public void RefreshStatusEffectText()
	{
		for (int i = 0; i < textPieces.Count; i++)
		{
			// The old text is kept so an unchanged effect can be restored instead of rebuilt.
			string tempStore = textPieces[i].myText.text;
			textPieces[i].myText.text = string.Empty;
			if (gc.levelType != "HomeBase")
			{
				if (!textPieces[i].isTrait)
				{
					StatusEffect statusEffect = textPieces[i].statusEffect;
					// Rebuilt only when curTime differs from prevTime or the effect has not been
					// shown yet.
					if (statusEffect.prevTime != statusEffect.curTime || !statusEffect.onDisplay)
					{
						string sEName = gc.nameDB.GetName(statusEffect.statusEffectName, "StatusEffect");
						textPieces[i].myText.text += "<color=magenta>" + sEName;
						// The timer is white at 10 or more and red below that. It shows curTime +
						// 1, so a curTime of 9 appears as a red 10.
						if (statusEffect.curTime >= 10)
						{
							textPieces[i].myText.text += " </color><color=white>";
						}
						else
						{
							textPieces[i].myText.text += " </color><color=red>";
						}
						// Effects with infinite time show only their name.
						if (statusEffect.infiniteTime)
						{
							textPieces[i].myText.text += "</color>";
						}
						else
						{
							textPieces[i].myText.text += statusEffect.curTime + 1 + "</color>";
						}
						// Debt effects also show the agent's current debt in dollars.
						if (statusEffect.statusEffectName.Contains("InDebt"))
						{
							textPieces[i].myText.text += " <color=white>$" + agent.CalculateDebt() + "</color>";
						}
						statusEffect.onDisplay = true;
					}
					else
					{
						textPieces[i].myText.text = tempStore;
					}
				}
				else
				{
					// A trait is shown only if it was added in game and no status effect of the
					// same name is active; otherwise its text stays blank.
					Trait myTrait = textPieces[i].trait;
					bool activeTrait = false;
					if (!myTrait.addedInGame)
					{
						activeTrait = true;
					}
					if (statusEffects.hasStatusEffect(myTrait.traitName))
					{
						activeTrait = true;
					}
	                if (!activeTrait)
					{
						string tName = gc.nameDB.GetName(myTrait.traitName, "StatusEffect");
						textPieces[i].myText.text += "<color=cyan>" + tName + "</color>";
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Writes every entry as its own line into the single statusEffectText, using the same colour
	/// and filter rules. Status effects are written when this object is named StatusEffectDisplay,
	/// and traits otherwise.
	/// </summary>
	public void RefreshStatusEffectTextOld()
	{
		statusEffectText.text = string.Empty;
		if (gc.levelType != "HomeBase")
		{
			if (name == "StatusEffectDisplay")
			{
				foreach (StatusEffect statusEffect in statusEffects.StatusEffectList)
				{
					if (statusEffect.prevTime != statusEffect.curTime || !statusEffect.onDisplay)
					{
						string sEName = gc.nameDB.GetName(statusEffect.statusEffectName, "StatusEffect");
						statusEffectText.text += "<color=magenta>" + sEName;
						if (statusEffect.curTime >= 10)
						{
							statusEffectText.text += " </color><color=white>";
						}
						else
						{
							statusEffectText.text += " </color><color=red>";
						}
						if (statusEffect.infiniteTime)
						{
							statusEffectText.text += "</color>\n";
						}
						else
						{
							statusEffectText.text += statusEffect.curTime + 1 + "</color>\n";
						}
						statusEffect.onDisplay = true;
					}
				}
			}
			else
			{
				foreach (Trait myTrait in statusEffects.TraitList)
				{
					bool activeTrait = false;
					if (!myTrait.addedInGame)
					{
						activeTrait = true;
					}
					if (statusEffects.hasStatusEffect(myTrait.traitName))
					{
						activeTrait = true;
					}

					if (!activeTrait)
					{
	                	string tName = gc.nameDB.GetName(myTrait.traitName, "StatusEffect");
	                	statusEffectText.text += "<color=cyan>" + tName + "</color>\n";
	                }
				}
			}
		}
	}

	/// <summary>
	/// Runs only while time is not paused, after game events have started and after RealStart.
	/// </summary>
	public void Update()
	{
		if (Time.timeScale != 0 && gc.gameEventsStarted && realStarted)
		{
			// Becomes true when a chest is open and the selection is the TakeAllButton or a chest
			// slot; the panel then stays at its resting position even with the inventory open.
			bool canMove = false;
			if (agent.worldSpaceGUI.openedChest || agent.worldSpaceGUI.openedNPCChest)
			{
				if (agent.mainGUI.curSelected != null)
				{
					if (agent.mainGUI.curSelected.name == "TakeAllButton")
					{
						canMove = true;
					}
					else
					{
						InvSlot invSlot = agent.mainGUI.curSelected.GetComponent<InvSlot>();
						if (invSlot != null)
						{
							if (invSlot.slotType == "Chest" || invSlot.slotType == "NPCChest")
							{
								canMove = true;
							}
						}
					}
				}
			}
			// With the inventory open outside four-player mode, trait panels always move aside.
			// Status panels move only for non-keyboard controllers that have two or more pieces.
			if (agent.mainGUI.openedInventory && !canMove && !gc.fourPlayerMode)
			{
				if (name == "TraitDisplay")
				{
					// The lerp factor is 0.2 per 60 fps frame, divided by timeScale so slow motion
					// does not slow it. At 60 fps and timeScale 1 it is 0.2 * (1/60) * 60 = 0.2.
					tr.localPosition = Vector3.Lerp(tr.localPosition, modPosition,	.2f * Time.deltaTime * 60 * (1/Time.timeScale));
				}
				else if (agent.controllerType != "Keyboard" && textPieces.Count > 1)
				{
					tr.localPosition = Vector3.Lerp(tr.localPosition, modPosition,	.2f * Time.deltaTime * 60 * (1/Time.timeScale));
				}
			}
			else
			{
				tr.localPosition = Vector3.Lerp(tr.localPosition, originalPosition,	.2f * Time.deltaTime * 60 * (1/Time.timeScale));
			}

			// The panel is hidden while the character sheet or big image is open.
			if (agent.mainGUI.openedCharacterSheet || agent.mainGUI.openedBigImage)
			{
				canvasGroup.alpha = 0;
			}
			else
			{
				canvasGroup.alpha = 1;
			}

			// Each row follows the piece's current index, so pieces below a recycled one slide up
			// a row.
			for (int i = 0; i < textPieces.Count; i++)
			{
				if (!textPieces[i].isDone)
				{
					textPieces[i].tr.localPosition = Vector3.Lerp(textPieces[i].tr.localPosition, new Vector3 (pieceXPosition2, pieceYPosition + ((i + 1) * -pieceYSeparation), 0),	.2f * Time.deltaTime * 60 * (1/Time.timeScale));
				}
				else
				{
					textPieces[i].tr.localPosition = Vector3.Lerp(textPieces[i].tr.localPosition, new Vector3 (pieceXPosition, pieceYPosition + ((i + 1) * -pieceYSeparation), 0),	.2f * Time.deltaTime * 60 * (1/Time.timeScale));
					// A done piece is recycled once it is within 20 units of the off-screen X.
					// After the removal, continue moves on to i + 1, which skips the piece that
					// shifted into index i until the next frame.
					if (agent.isPlayer == 1 || agent.isPlayer == 3)
					{
						if (textPieces[i].tr.localPosition.x < pieceXPosition + 20)
						{
							DestroyDisplayPiece(textPieces[i]);
							continue;
						}
					}
					if (agent.isPlayer == 2 || agent.isPlayer == 4)
					{
						if (textPieces[i].tr.localPosition.x > pieceXPosition - 20)
						{
							DestroyDisplayPiece(textPieces[i]);
							continue;
						}
					}
				}
			}
		}
	}
}
