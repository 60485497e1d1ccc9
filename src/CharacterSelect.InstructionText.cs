/*
 * Fills in the per-player instruction labels and button-prompt icons on the character selection
 * screen, and toggles the appearance arrow buttons for one player. A coroutine waits until loading
 * finishes, then fills in prompts for player 0 and for each extra player the active mode has.
 * While it runs it raises a flag so SetInstructionText skips its screen-open check.
 * SetInstructionText picks one layout per call from the controller type, the accepted choice, and
 * the focused control. The label and icon arrays are indexed by player number and shared with the
 * rest of the partial class.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterSelect : MonoBehaviour
{
	/// <summary>
	/// Yields once per frame until gc.loadComplete is true, so names and agents are read only after
	/// loading. Coop adds player 1, and four-player mode adds players 1 and 2, plus player 3 unless
	/// threePlayer is set.
	/// </summary>
	private IEnumerator SetInstructionTextWhenPossible()
	{
		while (!gc.loadComplete)
		{
			yield return null;
		}
		settingInitialInstructionText = true;
		// Any exception ends the remaining calls silently, and the flag below is still cleared
		// because the catch absorbs it.
		try
		{
			SetInstructionText(0);
			if (gc.coopMode || gc.fourPlayerMode)
			{
				SetInstructionText(1);
			}
			if (gc.fourPlayerMode)
			{
				SetInstructionText(2);
			}
			// Example: four-player mode with threePlayer true fills players 0, 1 and 2 only.
			if (gc.fourPlayerMode && !gc.sessionDataBig.threePlayer)
			{
				SetInstructionText(3);
			}
		}
		catch
		{
		}
		// Cleared so that later calls again return early unless the screen has been opened.
		settingInitialInstructionText = false;
	}

	/// <summary>
	/// Rewrites all four labels and icons for one player; each branch sets positions explicitly
	/// because the previous layout's positions and active states stay on the shared objects.
	/// </summary>
	public void SetInstructionText(int playerNum)
	{
		// A keyboard user in slot 0 gets text-only prompts: every icon is hidden, and rich-text
		// color tags mark the key part of each line yellow.
		if (playerNum == 0 && gc.playerAgent.controllerType == "Keyboard")
		{
			// Once the choice is accepted, only the first line is shown; the other three are
			// emptied.
			if (choiceAccepted[playerNum])
			{
				instructionText1[playerNum].text = "<color=yellow>" + gc.nameDB.GetName("CharacterSelectInstr1", "Interface") + "</color> " + gc.nameDB.GetName("CharacterSelectInstr1_2", "Interface");
				instructionText2[playerNum].text = string.Empty;
				instructionText3[playerNum].text = string.Empty;
				instructionText4[playerNum].text = string.Empty;
				instructionTextImage1[playerNum].gameObject.SetActive(value: false);
				instructionTextImage2[playerNum].gameObject.SetActive(value: false);
				instructionTextImage3[playerNum].gameObject.SetActive(value: false);
				instructionTextImage4[playerNum].gameObject.SetActive(value: false);
			}
			else
			{
				// Before acceptance, three lines are shown and the fourth is left empty.
				instructionText1[playerNum].text = "<color=yellow>" + gc.nameDB.GetName("CharacterSelectInstr2", "Interface") + "</color> " + gc.nameDB.GetName("CharacterSelectInstr2_2", "Interface");
				instructionText2[playerNum].text = "<color=yellow>" + gc.nameDB.GetName("CharacterSelectInstr3", "Interface") + "</color> " + gc.nameDB.GetName("CharacterSelectInstr3_2", "Interface");
				instructionText3[playerNum].text = "<color=yellow>" + gc.nameDB.GetName("CharacterSelectInstr9", "Interface") + "</color> " + gc.nameDB.GetName("CharacterSelectInstr9_2", "Interface");
				instructionText4[playerNum].text = string.Empty;
				instructionTextImage1[playerNum].gameObject.SetActive(value: false);
				instructionTextImage2[playerNum].gameObject.SetActive(value: false);
				instructionTextImage3[playerNum].gameObject.SetActive(value: false);
				instructionTextImage4[playerNum].gameObject.SetActive(value: false);
			}
		}
		else
		{
			// Outside the initial pass, nothing changes until the screen has been opened, and
			// nothing changes at all while character creation is open.
			if (!gc.mainGUI.openedCharacterSelect && !settingInitialInstructionText)
			{
				return;
			}
			if (gc.mainGUI.openedCharacterCreation)
			{
				return;
			}
			// Becomes true only when the agent matching playerNum has a current selection without
			// an InvSlot component. Each check pairs one playerNum with its own agent, so only one
			// of them can match per call.
			bool selectedNonSlot = false;
			if (gc.playerAgent.mainGUI.curSelected != null && playerNum == 0 && gc.playerAgent.mainGUI.curSelected.GetComponent<InvSlot>() == null)
			{
				selectedNonSlot = true;
			}
			if (gc.coopMode)
			{
				if (gc.playerAgent2.mainGUI.curSelected != null && playerNum == 1 && gc.playerAgent2.mainGUI.curSelected.GetComponent<InvSlot>() == null)
				{
					selectedNonSlot = true;
				}
			}
			else if (gc.fourPlayerMode)
			{
				if (gc.playerAgent2.mainGUI.curSelected != null && playerNum == 1 && gc.playerAgent2.mainGUI.curSelected.GetComponent<InvSlot>() == null)
				{
					selectedNonSlot = true;
				}
				if (gc.playerAgent3.mainGUI.curSelected != null && playerNum == 2 && gc.playerAgent3.mainGUI.curSelected.GetComponent<InvSlot>() == null)
				{
					selectedNonSlot = true;
				}
				// Player 3 is checked only when the session is not in three-player mode.
				if (!gc.sessionDataBig.threePlayer && gc.playerAgent4.mainGUI.curSelected != null && playerNum == 3 && gc.playerAgent4.mainGUI.curSelected.GetComponent<InvSlot>() == null)
				{
					selectedNonSlot = true;
				}
			}
			// Accepted layout: one label, with four icons in a horizontal row 40 units apart. If
			// the first icon sits at x=10, the others go to 50, 90 and 130, keeping its y and
			// their own z.
			if (choiceAccepted[playerNum])
			{
				_ = gc.nameDB.GetName("CharacterSelectionInstr1", "Interface");
				instructionText1[playerNum].text = gc.nameDB.GetName("CharacterSelectInstr4", "Interface");
				instructionText2[playerNum].text = string.Empty;
				instructionText3[playerNum].text = string.Empty;
				instructionText4[playerNum].text = string.Empty;
				Vector3 textPos = instructionText1[playerNum].rectTransform.localPosition;
				// Moves the single label to a fixed spot, keeping only its z; the default branch
				// moves it to (172, 57.25) instead.
				instructionText1[playerNum].rectTransform.localPosition = new Vector3(118f, 27.25f, textPos.z);
				instructionTextImage1[playerNum].sprite = gc.playerControl.buttonA;
				instructionTextImage2[playerNum].sprite = gc.playerControl.buttonX;
				instructionTextImage3[playerNum].sprite = gc.playerControl.buttonY;
				instructionTextImage4[playerNum].sprite = gc.playerControl.buttonB;
				Vector3 firstImagePos = instructionTextImage1[playerNum].rectTransform.localPosition;
				Vector3 secondImagePos = instructionTextImage2[playerNum].rectTransform.localPosition;
				Vector3 thirdImagePos = instructionTextImage3[playerNum].rectTransform.localPosition;
				Vector3 fourthImagePos = instructionTextImage4[playerNum].rectTransform.localPosition;
				instructionTextImage2[playerNum].rectTransform.localPosition = new Vector3(firstImagePos.x + 40f, firstImagePos.y, secondImagePos.z);
				instructionTextImage3[playerNum].rectTransform.localPosition = new Vector3(firstImagePos.x + 80f, firstImagePos.y, thirdImagePos.z);
				instructionTextImage4[playerNum].rectTransform.localPosition = new Vector3(firstImagePos.x + 120f, firstImagePos.y, fourthImagePos.z);
				instructionTextImage3[playerNum].gameObject.SetActive(value: true);
				instructionTextImage4[playerNum].gameObject.SetActive(value: true);
			}
			else if (selectedNonSlot)
			{
				// Non-slot layout: same row of icons as the accepted layout, but the third and
				// fourth icons show B and Y in swapped order.
				instructionText1[playerNum].text = gc.nameDB.GetName("CharacterSelectInstr5", "Interface");
				instructionText2[playerNum].text = string.Empty;
				instructionText3[playerNum].text = string.Empty;
				instructionText4[playerNum].text = string.Empty;
				Vector3 textPos = instructionText1[playerNum].rectTransform.localPosition;
				instructionText1[playerNum].rectTransform.localPosition = new Vector3(118f, 27.25f, textPos.z);
				instructionTextImage1[playerNum].sprite = gc.playerControl.buttonA;
				instructionTextImage2[playerNum].sprite = gc.playerControl.buttonX;
				instructionTextImage3[playerNum].sprite = gc.playerControl.buttonB;
				instructionTextImage4[playerNum].sprite = gc.playerControl.buttonY;
				Vector3 firstImagePos = instructionTextImage1[playerNum].rectTransform.localPosition;
				Vector3 secondImagePos = instructionTextImage2[playerNum].rectTransform.localPosition;
				Vector3 thirdImagePos = instructionTextImage3[playerNum].rectTransform.localPosition;
				Vector3 fourthImagePos = instructionTextImage4[playerNum].rectTransform.localPosition;
				instructionTextImage2[playerNum].rectTransform.localPosition = new Vector3(firstImagePos.x + 40f, firstImagePos.y, secondImagePos.z);
				instructionTextImage3[playerNum].rectTransform.localPosition = new Vector3(firstImagePos.x + 80f, firstImagePos.y, thirdImagePos.z);
				instructionTextImage4[playerNum].rectTransform.localPosition = new Vector3(firstImagePos.x + 120f, firstImagePos.y, fourthImagePos.z);
				instructionTextImage4[playerNum].gameObject.SetActive(value: true);
			}
			else
			{
				// Picks the agent whose selection decides the slot-specific labels below; any
				// playerNum other than 1, 2 or 3 uses the first player's agent.
				Agent agent = gc.playerAgent;
				if (playerNum == 1)
				{
					agent = gc.playerAgent2;
				}
				else if (playerNum == 2)
				{
					agent = gc.playerAgent3;
				}
				else if (playerNum == 3)
				{
					agent = gc.playerAgent4;
				}
				// Default layout: four labels with A, X, Y and B icons, all made visible before
				// any later hiding.
				instructionText1[playerNum].text = gc.nameDB.GetName("CharacterSelectInstr6", "Interface");
				instructionText2[playerNum].text = gc.nameDB.GetName("CharacterSelectInstr7", "Interface");
				instructionText3[playerNum].text = gc.nameDB.GetName("CharacterSelectInstr10", "Interface");
				instructionText4[playerNum].text = gc.nameDB.GetName("CharacterSelectInstr8", "Interface");
				instructionTextImage3[playerNum].gameObject.SetActive(value: true);
				instructionTextImage4[playerNum].gameObject.SetActive(value: true);
				Vector3 firstTextPos = instructionText1[playerNum].rectTransform.localPosition;
				Vector3 secondTextPos = instructionText2[playerNum].rectTransform.localPosition;
				Vector3 thirdTextPos = instructionText3[playerNum].rectTransform.localPosition;
				Vector3 fourthTextPos = instructionText4[playerNum].rectTransform.localPosition;
				// All labels move to x=172, keeping their own y, and only the first also gets a
				// fixed y of 57.25.
				instructionText1[playerNum].rectTransform.localPosition = new Vector3(172f, 57.25f, firstTextPos.z);
				instructionText2[playerNum].rectTransform.localPosition = new Vector3(172f, secondTextPos.y, secondTextPos.z);
				instructionText3[playerNum].rectTransform.localPosition = new Vector3(172f, thirdTextPos.y, thirdTextPos.z);
				instructionText4[playerNum].rectTransform.localPosition = new Vector3(172f, fourthTextPos.y, fourthTextPos.z);
				instructionTextImage1[playerNum].sprite = gc.playerControl.buttonA;
				instructionTextImage2[playerNum].sprite = gc.playerControl.buttonX;
				instructionTextImage3[playerNum].sprite = gc.playerControl.buttonY;
				instructionTextImage4[playerNum].sprite = gc.playerControl.buttonB;
				Vector3 firstImagePos = instructionTextImage1[playerNum].rectTransform.localPosition;
				Vector3 secondImagePos = instructionTextImage2[playerNum].rectTransform.localPosition;
				Vector3 thirdImagePos = instructionTextImage3[playerNum].rectTransform.localPosition;
				Vector3 fourthImagePos = instructionTextImage4[playerNum].rectTransform.localPosition;
				// Icons form a column 30 units apart below the first. A first icon at y=100 puts
				// the others at 70, 40 and 10.
				instructionTextImage2[playerNum].rectTransform.localPosition = new Vector3(firstImagePos.x, firstImagePos.y - 30f, secondImagePos.z);
				instructionTextImage3[playerNum].rectTransform.localPosition = new Vector3(firstImagePos.x, firstImagePos.y - 60f, thirdImagePos.z);
				instructionTextImage4[playerNum].rectTransform.localPosition = new Vector3(firstImagePos.x, firstImagePos.y - 90f, fourthImagePos.z);
				// Hides the fourth prompt at the home base in alphas or must-select sessions, and
				// in multiplayer between the early and the full load.
				if (((gc.alphasMode || gc.sessionDataBig.mustSelectCharacter) && gc.levelType == "HomeBase") || (gc.multiplayerMode && gc.loadCompleteEarly && !gc.loadComplete))
				{
					instructionText4[playerNum].text = string.Empty;
					instructionTextImage4[playerNum].gameObject.SetActive(value: false);
				}
				// Refines the labels by the slot the agent has focused; with no focus or no
				// InvSlot, the default text stays.
				if (agent.mainGUI.curSelected != null)
				{
					InvSlot invSlot = agent.mainGUI.curSelected.GetComponent<InvSlot>();
					if (invSlot != null)
					{
						// For slots numbered 40 and up, the second label reads EditCharacter. The
						// first label reads the same only when the slot has no character select
						// type, either null or empty.
						if (invSlot.slotNumber >= 40)
						{
							if (invSlot.characterSelectType == string.Empty || invSlot.characterSelectType == null)
							{
								instructionText1[playerNum].text = gc.nameDB.GetName("EditCharacter", "Interface");
							}
							instructionText2[playerNum].text = gc.nameDB.GetName("EditCharacter", "Interface");
						}
						else if (invSlot.characterSelectType == string.Empty || invSlot.characterSelectType == null)
						{
							// A slot below 40 with no character select type shows just two prompts
							// on Y and B. Their icons keep the column positions set above, and the
							// other two icons are hidden.
							instructionText1[playerNum].text = gc.nameDB.GetName("CharacterSelectInstr10", "Interface");
							instructionText2[playerNum].text = gc.nameDB.GetName("CharacterSelectInstr8", "Interface");
							instructionText3[playerNum].text = string.Empty;
							instructionText4[playerNum].text = string.Empty;
							instructionTextImage1[playerNum].sprite = gc.playerControl.buttonY;
							instructionTextImage2[playerNum].sprite = gc.playerControl.buttonB;
							instructionTextImage3[playerNum].gameObject.SetActive(value: false);
							instructionTextImage4[playerNum].gameObject.SetActive(value: false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// For one player, sets the interactable state of the up and down buttons for hair type, hair
	/// color, facial hair and skin color. Each button is found by name among the children of its
	/// selectable's parent. Every named child must exist there, because Find returns null for a
	/// missing name.
	/// </summary>
	public void MakeSelectablesInteractable(int playerNum, bool isInteractable)
	{
		selectableHairType[playerNum].transform.parent.transform.Find("ButtonHairTypeDown").GetComponent<Button>().interactable = isInteractable;
		selectableHairType[playerNum].transform.parent.transform.Find("ButtonHairTypeUp").GetComponent<Button>().interactable = isInteractable;
		selectableHairColor[playerNum].transform.parent.transform.Find("ButtonHairColorDown").GetComponent<Button>().interactable = isInteractable;
		selectableHairColor[playerNum].transform.parent.transform.Find("ButtonHairColorUp").GetComponent<Button>().interactable = isInteractable;
		selectableFacialHairType[playerNum].transform.parent.transform.Find("ButtonFacialHairTypeDown").GetComponent<Button>().interactable = isInteractable;
		selectableFacialHairType[playerNum].transform.parent.transform.Find("ButtonFacialHairTypeUp").GetComponent<Button>().interactable = isInteractable;
		selectableSkinColor[playerNum].transform.parent.transform.Find("ButtonSkinColorDown").GetComponent<Button>().interactable = isInteractable;
		selectableSkinColor[playerNum].transform.parent.transform.Find("ButtonSkinColorUp").GetComponent<Button>().interactable = isInteractable;
	}
}
