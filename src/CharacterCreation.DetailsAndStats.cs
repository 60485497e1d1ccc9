/*
 * Builds the character creation screen's detail text and handles page navigation and stat and
 * appearance edits. ShowDetails fills the title, text and image of the details panel that fits the
 * highlighted button. While the load menu is open it shows a saved character's summary. Otherwise
 * it shows an unlock's description with its cancels and recommendations, or, for a locked unlock,
 * a list of its unmet prerequisites. IncreaseMenuSelector and DecreaseMenuSelector step
 * selectedSpace around a ring of six pages and swap which page object is active. The stat and
 * appearance methods change shared fields, rewrite their labels, then call CreatePointTallyText or
 * ShowSlotAgent so the tally and preview follow each change.
 */
using System.Collections.Generic;
using TwitchChatter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class CharacterCreation : MonoBehaviour
	{
	/// <summary>
	/// Called with the newly highlighted button. The locked pass runs first and sets isLocked, so
	/// the per-type branch further down leaves the '?????' title and prerequisite list alone but
	/// still runs its gamepad scroll step. The button's number and the button itself are recorded
	/// at the end on every path.
	/// </summary>
	public void ShowDetails (ButtonHelper myButton)
		{
		bool isLocked = false;

		//If the item is locked, remove the detail for the item. Just show "????"
		if (myButton.scrollingButtonUnlock != null)
			{
			if (myButton.scrollingButtonUnlock.unlockType == "Item" || myButton.scrollingButtonUnlock.unlockType == "Trait" || myButton.scrollingButtonUnlock.unlockType == "Ability")
				{
				// A button counts as locked when it can't be clicked or its label already contains
				// "??", so either condition alone switches the panel to the hidden view.
				if (myButton.button.interactable == false || myButton.myText.text.Contains ("??"))
					{
					isLocked = true;

					if (myButton.scrollingButtonUnlock.unlockType == "Item")
						{
						detailsTitleItems.text = ("?????");
						detailsImageItems.gameObject.SetActive (false);
						// The text opens with the prerequisite header, and the loop below appends
						// one line for each prerequisite that is not yet unlocked.
						detailsTextItems.text = "<color=cyan>" + gc.nameDB.GetName ("Prerequisites", "Unlock") + "\n</color>";
						}
					else if (myButton.scrollingButtonUnlock.unlockType == "Trait")
						{
						detailsTitleTraits.text = ("?????");
						detailsImageTraits.gameObject.SetActive (false);
						detailsTextTraits.text = "<color=cyan>" + gc.nameDB.GetName ("Prerequisites", "Unlock") + "\n</color>";
						}
					else if (myButton.scrollingButtonUnlock.unlockType == "Ability")
						{
						detailsTitleAbilities.text = ("?????");
						detailsImageAbilities.gameObject.SetActive (false);
						detailsTextAbilities.text = "<color=cyan>" + gc.nameDB.GetName ("Prerequisites", "Unlock") + "\n</color>";
						}

					//Show prerequisites for the button
					foreach (string prerequisiteString in myButton.scrollingButtonUnlock.prerequisites)
						{
						// Reset for each prerequisite, so one hidden prerequisite does not turn
						// the following ones into '?????' too.
						bool hasSessionButtonRequirement = false;

						if (myButton.scrollingButtonUnlock.unlockType == "Item")
							{
							//Check for prerequisite items
							if (gc.unlocks.IsUnlocked (prerequisiteString, "Item") == false)
								{
								//Check for session buttons first
								if (myButton.scrollingButtonUnlock.unlockType == "Item")
									{
									// A prerequisite that matches a character-creation unlock not
									// yet available this session is listed only as '?????' rather
									// than by name.
									foreach (Unlock unlockFromBig in gc.sessionDataBig.itemUnlocksCharacterCreation)
										{
										if (unlockFromBig.unlockName == prerequisiteString && unlockFromBig.nowAvailable == false)
											{
											hasSessionButtonRequirement = true;
											}
										}
									}

								//Show locked items or not
								if (hasSessionButtonRequirement)
									{
									detailsTextItems.text += "?????\n";
									}
								else if (myButton.scrollingButtonUnlock.unlockType == "Item")
									{
									// A lookup result containing "E_" is treated as a missing Item
									// entry, and the Agent table is tried instead. A prerequisite
									// that names a character rather than an item therefore still
									// gets a display name.
									string itemAdditionString = gc.nameDB.GetName (prerequisiteString, "Item") + "\n";

									if (itemAdditionString.Contains ("E_"))
										{
										itemAdditionString = gc.nameDB.GetName (prerequisiteString, "Agent") + "\n";
										}

									detailsTextItems.text += itemAdditionString;
									}
								}
							}
						else if (myButton.scrollingButtonUnlock.unlockType == "Trait")
							{
							//Check for prerequisite traits
							if (gc.unlocks.IsUnlocked (prerequisiteString, "Trait") == false)
								{
								//Check for session buttons first
								if (myButton.scrollingButtonUnlock.unlockType == "Trait")
									{
									foreach (Unlock unlockFromBig in gc.sessionDataBig.traitUnlocksCharacterCreation)
										{
										if (unlockFromBig.unlockName == prerequisiteString && unlockFromBig.nowAvailable == false)
											{
											hasSessionButtonRequirement = true;
											}
										}
									}

								//Show locked items or not
								if (hasSessionButtonRequirement)
									{
									detailsTextTraits.text += "?????\n";
									}
								else if (myButton.scrollingButtonUnlock.unlockType == "Trait")
									{
									// Same fallback as for items, but the first lookup uses the
									// StatusEffect table because trait names live there.
									string itemAdditionString = gc.nameDB.GetName (prerequisiteString, "StatusEffect") + "\n";

									if (itemAdditionString.Contains ("E_"))
										{
										itemAdditionString = gc.nameDB.GetName (prerequisiteString, "Agent") + "\n";
										}

									detailsTextTraits.text += itemAdditionString;
									}
								}
							}
						else if (myButton.scrollingButtonUnlock.unlockType == "Ability")
							{
							//Check for prerequisite abilities
							if (gc.unlocks.IsUnlocked (prerequisiteString, "Ability") == false)
								{
								//Check for session buttons first
								if (myButton.scrollingButtonUnlock.unlockType == "Ability")
									{
									foreach (Unlock unlockFromBig in gc.sessionDataBig.abilityUnlocks)
										{
										if (unlockFromBig.unlockName == prerequisiteString && unlockFromBig.nowAvailable == false)
											{
											hasSessionButtonRequirement = true;
											}
										}
									}

								//Show locked items or not
								if (hasSessionButtonRequirement)
									{
									detailsTextAbilities.text += "?????\n";
									}
								else if (myButton.scrollingButtonUnlock.unlockType == "Ability")
									{
									// Ability prerequisites are looked up only in the Agent table,
									// with no fallback.
									detailsTextAbilities.text += gc.nameDB.GetName (prerequisiteString, "Agent") + "\n";
									}
								}
							}
						}
					}
				}
			}

		//If we're in load mode, show details of the character
		if (loadMenu.gameObject.activeSelf)
			{
			// This check comes before the unlock branches, so whenever the load menu is active the
			// saved-character summary is shown and the unlock branches are skipped. The items
			// image is also hidden here.
			detailsTitleLoad.text = string.Empty;
			detailsImageItems.gameObject.SetActive (false);

			// yOffset cancels out of the ratio, so only the button counts matter, provided yOffset
			// is nonzero. Example: 20 load buttons and 8 on screen give 1/13 per step. Button 10
			// minus the center offset 3 is 7, so the value is 1 - 7/13, about 0.46. Button 3 gives
			// exactly 1, the top.
			if (agent.controllerType == "Gamepad")
				{
				//Scroll the list so the selected button stays in view
				scrollBarLoad.value = 1f - (yOffset / ((numButtonsLoad -
						numButtonsOnScreen + 1f) * yOffset) * (myButton.scrollingButtonNum -
						(numButtonsOnScreen / 2f - 1f)));
				}

			// Cleared first because every following line appends with +=.
			detailsTextLoad.text = string.Empty;
			detailsTextLoad.text += "<color=yellow>" + myButton.saveCharacterData.characterName + "</color>";
			detailsTextLoad.text += "\n\n";
			// Stats are stored from 0 to 3 and shown one higher, matching IncreaseStat's labels,
			// so a stored 0 reads as 1.
			detailsTextLoad.text += "<color=yellow>- " + gc.nameDB.GetName ("Stats", "Interface") + " - </color>\n" +
					gc.nameDB.GetName ("Endurance", "Interface") + ": " + (myButton.saveCharacterData.endurance + 1) + "\n" +
					gc.nameDB.GetName ("Speed", "Interface") + ": " + (myButton.saveCharacterData.speed + 1) + "\n" +
					gc.nameDB.GetName ("Strength", "Interface") + ": " + (myButton.saveCharacterData.strength + 1) + "\n" +
					gc.nameDB.GetName ("Accuracy", "Interface") + ": " + (myButton.saveCharacterData.accuracy + 1) + "\n";

			// Null and empty both mean there is no special ability, and the whole section is
			// skipped. The name is looked up in the Item table.
			if (myButton.saveCharacterData.specialAbility != null && myButton.saveCharacterData.specialAbility != string.Empty)
				{
				detailsTextLoad.text += "\n<color=yellow>- " + gc.nameDB.GetName ("SpecialAbility", "Interface") + " -</color>\n";
				detailsTextLoad.text += "<color=white>" + gc.nameDB.GetName (myButton.saveCharacterData.specialAbility, "Item") + "</color>\n";
				}

			// The header appears only when the list has traits. An empty list adds nothing,
			// because the loop below then runs zero times.
			if (myButton.saveCharacterData.traits.Count > 0)
				{
				detailsTextLoad.text += "\n<color=yellow>- " + gc.nameDB.GetName ("Traits", "Interface") + " -</color>\n";
				}
			foreach (string trait in myButton.saveCharacterData.traits)
				{
				detailsTextLoad.text += gc.nameDB.GetName (trait, "StatusEffect") + "\n";
				}

			detailsTextLoad.text += "\n";

			// Same pattern as traits: the header only for a non-empty list, then one line per item
			// name.
			if (myButton.saveCharacterData.items.Count > 0)
				{
				detailsTextLoad.text += "\n<color=yellow>- " + gc.nameDB.GetName ("StartingItems", "Interface") + " -</color>\n";
				}
			foreach (string itemString in myButton.saveCharacterData.items)
				{
				detailsTextLoad.text += gc.nameDB.GetName (itemString, "Item") + "\n";
				}
			}
		else if (myButton.scrollingButtonUnlock.unlockType == "Item")
			{
			// Skipped when locked, keeping the '?????' view built above. The scroll step after
			// this block still runs.
			if (isLocked == false)
				{
				detailsTitleItems.text = gc.nameDB.GetName (myButton.scrollingButtonUnlock.unlockName, myButton.scrollingButtonUnlock.unlockNameType);
				detailsTextItems.text = string.Empty;

				// When scrollingHighlighted3 is set, the home-base unlock note goes above the
				// description.
				if (myButton.scrollingHighlighted3)
					{
					detailsTextItems.text += "<color=cyan>" + gc.nameDB.GetName ("UnlockInHomeBase", "Unlock") + "\n</color>";
					}

				// The title uses unlockNameType as its lookup category, and the description uses
				// unlockDescriptionType, so the two can come from different tables.
				detailsTextItems.text += gc.nameDB.GetName (myButton.scrollingButtonUnlock.unlockName, myButton.scrollingButtonUnlock.unlockDescriptionType);

				//Show cancellation items for this item
				if (myButton.scrollingButtonUnlock.cancellations.Count > 0)
					{
					// Entries are joined with ", " and the first entry has no leading comma. For
					// example, cancellations ["A","B"] produce "Cancels: A, B".
					detailsTextItems.text += "\n<color=orange>" + gc.nameDB.GetName ("Cancels", "Interface") + ": </color>";

					for (int i = 0; i < myButton.scrollingButtonUnlock.cancellations.Count; i++)
						{
						//Add comma if we are needed
						if (i != 0)
							{
							detailsTextItems.text += ", ";
							}

						// A name is tried as a status effect first. If the result contains "E_",
						// the Item table is used instead.
						string statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.cancellations[i], "StatusEffect");

						//If it isn't a status effect, use the item name
						if (statusEffectString.Contains ("E_"))
							{
							statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.cancellations[i], "Item");
							}
						detailsTextItems.text += statusEffectString;
						}
					}

				//Show recommendation items for this item
				if (myButton.scrollingButtonUnlock.recommendations.Count > 0)
					{
					// Built the same way as the cancels line, on its own line, with a cyan
					// heading.
					detailsTextItems.text += "\n<color=cyan>" + gc.nameDB.GetName ("Recommends", "Interface") + ": </color>";

					for (int i = 0; i < myButton.scrollingButtonUnlock.recommendations.Count; i++)
						{
						//Add comma if we are needed
						if (i != 0)
							{
							detailsTextItems.text += ", ";
							}

						string statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.recommendations[i], "StatusEffect");

						//If it isn't a status effect, use the item name
						if (statusEffectString.Contains ("E_"))
							{
							statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.recommendations[i], "Item");
							}
						detailsTextItems.text += statusEffectString;
						}
					}

				//Now have image show for all items but clear item
				if (myButton.scrollingButtonUnlock.unlockName == "ClearAllItems")
					{
					detailsImageItems.gameObject.SetActive (false);
					}
				else
					{
					detailsImageItems.gameObject.SetActive (true);
					detailsImageItems.sprite = gr.itemDic[myButton.scrollingButtonUnlock.unlockName];
					}
				}

			// Items and traits use +2 in the denominator where load and abilities use +1, which
			// gives one extra step of travel. With 20 items and 8 on screen, each button moves the
			// bar 1/14: button 10 gives 0.5.
			if (agent.controllerType == "Gamepad")
				{
				//Scroll the list so the selected button stays in view
				scrollBarItems.value = 1f - (yOffset / ((numButtonsItems -
						numButtonsOnScreen + 2f) * yOffset) * (myButton.scrollingButtonNum -
						(numButtonsOnScreen / 2f - 1f)));
				}
			}
		else if (myButton.scrollingButtonUnlock.unlockType == "Trait")
			{
			if (isLocked == false)
				{
				// Follows the same steps as the item branch, writing to the trait panel.
				detailsTitleTraits.text = gc.nameDB.GetName (myButton.scrollingButtonUnlock.unlockName, myButton.scrollingButtonUnlock.unlockNameType);

				detailsTextTraits.text = string.Empty;

				if (myButton.scrollingHighlighted3)
					{
					detailsTextTraits.text += "<color=cyan>" + gc.nameDB.GetName ("UnlockInHomeBase", "Unlock") + "\n</color>";
					}

				detailsTextTraits.text += gc.nameDB.GetName (myButton.scrollingButtonUnlock.unlockName, myButton.scrollingButtonUnlock.unlockDescriptionType);

				//Show cancellation items for this trait
				if (myButton.scrollingButtonUnlock.cancellations.Count > 0)
					{
					detailsTextTraits.text += "\n<color=orange>" + gc.nameDB.GetName ("Cancels", "Interface") + ": </color>";

					for (int i = 0; i < myButton.scrollingButtonUnlock.cancellations.Count; i++)
						{
						//Add comma if we are needed
						if (i != 0)
							{
							detailsTextTraits.text += ", ";
							}

						string statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.cancellations[i], "StatusEffect");

						//If it isn't a status effect, use the item name
						if (statusEffectString.Contains ("E_"))
							{
							statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.cancellations[i], "Item");
							}
						detailsTextTraits.text += statusEffectString;
						}
					}

				//Show recommendation items for this trait
				if (myButton.scrollingButtonUnlock.recommendations.Count > 0)
					{
					detailsTextTraits.text += "\n<color=cyan>" + gc.nameDB.GetName ("Recommends", "Interface") + ": </color>";

					for (int i = 0; i < myButton.scrollingButtonUnlock.recommendations.Count; i++)
						{
						//Add comma if we are needed
						if (i != 0)
							{
							detailsTextTraits.text += ", ";
							}

						string statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.recommendations[i], "StatusEffect");

						//If it isn't a status effect, use the item name
						if (statusEffectString.Contains ("E_"))
							{
							statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.recommendations[i], "Item");
							}
						detailsTextTraits.text += statusEffectString;
						}
					}

				// The trait image is hidden whether or not the trait is locked.
				detailsImageTraits.gameObject.SetActive (false);
				}

			if (agent.controllerType == "Gamepad")
				{
				//Scroll the list so the selected button stays in view
				scrollBarTraits.value = 1f - (yOffset / ((numButtonsTraits -
						numButtonsOnScreen + 2f) * yOffset) * (myButton.scrollingButtonNum -
						(numButtonsOnScreen / 2f - 1f)));
				}

			}
		else if (myButton.scrollingButtonUnlock.unlockType == "Ability")
			{
			if (isLocked == false)
				{
				detailsTitleAbilities.text = gc.nameDB.GetName (myButton.scrollingButtonUnlock.unlockName, myButton.scrollingButtonUnlock.unlockNameType);
				// The description is assigned directly, which also clears the old text. Abilities
				// get no home-base note.
				detailsTextAbilities.text = gc.nameDB.GetName (myButton.scrollingButtonUnlock.unlockName, myButton.scrollingButtonUnlock.unlockDescriptionType);

				//Show cancellation items for this ability
				if (myButton.scrollingButtonUnlock.cancellations.Count > 0)
					{
					detailsTextAbilities.text += "\n<color=orange>" + gc.nameDB.GetName ("Cancels", "Interface") + ": </color>";

					for (int i = 0; i < myButton.scrollingButtonUnlock.cancellations.Count; i++)
						{
						//Add comma if we are needed
						if (i != 0)
							{
							detailsTextAbilities.text += ", ";
							}

						string statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.cancellations[i], "StatusEffect");

						//If it isn't a status effect, use the item name
						if (statusEffectString.Contains ("E_"))
							{
							statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.cancellations[i], "Item");
							}
						detailsTextAbilities.text += statusEffectString;
						}
					}

				//Show recommendation items for this ability
				if (myButton.scrollingButtonUnlock.recommendations.Count > 0)
					{
					detailsTextAbilities.text += "\n<color=cyan>" + gc.nameDB.GetName ("Recommends", "Interface") + ": </color>";

					for (int i = 0; i < myButton.scrollingButtonUnlock.recommendations.Count; i++)
						{
						//Add comma if we are needed
						if (i != 0)
							{
							detailsTextAbilities.text += ", ";
							}

						string statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.recommendations[i], "StatusEffect");

						//If it isn't a status effect, use the item name
						if (statusEffectString.Contains ("E_"))
							{
							statusEffectString = gc.nameDB.GetName (myButton.scrollingButtonUnlock.recommendations[i], "Item");
							}
						detailsTextAbilities.text += statusEffectString;
						}
					}

				//Now have image show for all items but clear item
				if (myButton.scrollingButtonUnlock.unlockName == "ClearAllItems")
					{
					detailsImageAbilities.gameObject.SetActive (false);
					}
				else
					{
					detailsImageAbilities.gameObject.SetActive (true);
					}

				detailsImageAbilities.sprite = gr.itemDic[myButton.scrollingButtonUnlock.unlockName];
				}

			// Uses +1 in the denominator, the same as the load list.
			if (agent.controllerType == "Gamepad")
				{
				//Scroll the list so the selected button stays in view
				scrollBarAbilities.value = 1f - (yOffset / ((numButtonsAbilities -
						numButtonsOnScreen + 1f) * yOffset) * (myButton.scrollingButtonNum -
						(numButtonsOnScreen / 2f - 1f)));
				}

			}

		// Recorded on every path, including the locked and load-mode ones.
		curSelectedButtonNum = myButton.scrollingButtonNum;
		curSelectedButton = myButton;
		}


	/// <summary>
	/// Acts only while the Traits page is open. buttonNum indexes smallTraitList directly, so it
	/// must be within that list's range.
	/// </summary>
	public void RefreshButtonText (int buttonNum, ButtonHelper myButtonHelper)
		{
		//Refresh the trait name shown on the button
		if (selectedSpace == "Traits")
			{
			myButtonHelper.myText.text = gc.nameDB.GetName (smallTraitList[buttonNum].unlockName, "StatusEffect");
			}
		}

	/// <summary>
	/// Strips every character for which char.IsSymbol or char.IsPunctuation is true, and keeps
	/// letters, digits and spaces. For example, "Ace$-99!" becomes "Ace99". The name and
	/// description are then stored, and the point tally is rebuilt.
	/// </summary>
	public void SetBasicDetails ()
		{
		//Remove symbols AND punctuation using char.IsSymbol and char.IsPunctuation
		string strippedString = string.Empty;
		foreach (char symbol in characterNameField.text)
			{
			if (!char.IsSymbol (symbol) && !char.IsPunctuation (symbol))
				{
				strippedString += symbol;
				}
			}
		// Written back so the input field shows the cleaned name, which is then the value read
		// into nameChosen.
		characterNameField.text = strippedString;

		//Store what we entered
		nameChosen = characterNameField.text;
		descriptionChosen = descriptionField.text;

		CreatePointTallyText ();
		}

	/// <summary>
	/// Moves forward through the ring BasicDetails, Appearance, Attributes, Abilities, Traits,
	/// Items and back to BasicDetails, hiding the old page and showing the new one. An unknown
	/// selectedSpace changes no page, but the shared steps after the switch still run.
	/// </summary>
	public void IncreaseMenuSelector ()
		{
		gc.audioHandler.PlayMust (gc.playerAgent, "MenuChangeOption");

		//Change rows
		switch (selectedSpace)
			{
			case "BasicDetails":
				//TO APPEARANCE
				selectedSpace = "Appearance";
				menuSelectorText.text = gc.nameDB.GetName ("Appearance", "Interface");
				basicDetails.gameObject.SetActive (false);
				appearance.gameObject.SetActive (true);
				// For any non-keyboard controller, the page's remembered selection is restored.
				// The first three pages set it on gc.menuGUI, and the three list pages set it on
				// agent.mainGUI.
				if (agent.controllerType != "Keyboard")
					{
					gc.menuGUI.curSelected = curSelectedAppearance;
					}
				break;
			case "Appearance":
				//TO ATTRIBUTES
				selectedSpace = "Attributes";
				menuSelectorText.text = gc.nameDB.GetName ("Attributes", "Interface");
				appearance.gameObject.SetActive (false);
				attributesMenu.gameObject.SetActive (true);
				if (agent.controllerType != "Keyboard")
					{
					gc.menuGUI.curSelected = curSelectedAttributes;
					}
				break;
			case "Attributes":
				//TO ABILITIES
				selectedSpace = "Abilities";
				menuSelectorText.text = gc.nameDB.GetName ("StartingSpecialAbility", "Interface");
				attributesMenu.gameObject.SetActive (false);
				abilitiesMenu.gameObject.SetActive (true);
				if (agent.controllerType != "Keyboard")
					{
					agent.mainGUI.curSelected = curSelectedAbilities;
					}
				break;
			case "Abilities":
				//TO TRAITS
				selectedSpace = "Traits";
				menuSelectorText.text = gc.nameDB.GetName ("TraitUnlocks", "Interface");
				abilitiesMenu.gameObject.SetActive (false);
				traitsMenu.gameObject.SetActive (true);
				if (agent.controllerType != "Keyboard")
					{
					agent.mainGUI.curSelected = curSelectedTraits;
					}
				break;
			case "Traits":
				//TO ITEMS
				selectedSpace = "Items";
				menuSelectorText.text = gc.nameDB.GetName ("ItemUnlocks", "Interface");
				traitsMenu.gameObject.SetActive (false);
				itemsMenu.gameObject.SetActive (true);
				if (agent.controllerType != "Keyboard")
					{
					agent.mainGUI.curSelected = curSelectedItems;
					}
				break;
			case "Items":
				//TO BASIC DETAILS
				selectedSpace = "BasicDetails";
				menuSelectorText.text = gc.nameDB.GetName ("BasicDetails", "Interface");
				itemsMenu.gameObject.SetActive (false);
				basicDetails.gameObject.SetActive (true);
				if (agent.controllerType != "Keyboard")
					{
					gc.menuGUI.curSelected = curSelectedBasicDetails;
					}
				break;
			default:
				break;
			}

		//Show the appropriate sort by button
		if (selectedSpace == "Abilities" || selectedSpace == "Traits" || selectedSpace == "Items")
			{
			sortByButton.gameObject.SetActive (true);
			sortByText.gameObject.SetActive (true);
			}
		else
			{
			sortByButton.gameObject.SetActive (false);
			sortByText.gameObject.SetActive (false);
			}

		//Show clear character button
		clearCharacterButton.gameObject.SetActive (true);

		SetInstructionText ();
		}

	/// <summary>
	/// Walks the same ring in reverse, so one Increase followed by one Decrease returns to the
	/// starting page. Each case sets the same text, visibility and selection as the matching
	/// forward step.
	/// </summary>
	public void DecreaseMenuSelector ()
		{
		gc.audioHandler.PlayMust (gc.playerAgent, "MenuChangeOption");

		//Change rows
		switch (selectedSpace)
			{
			case "BasicDetails":
				//TO ITEMS
				selectedSpace = "Items";
				menuSelectorText.text = gc.nameDB.GetName ("ItemUnlocks", "Interface");
				basicDetails.gameObject.SetActive (false);
				itemsMenu.gameObject.SetActive (true);
				if (agent.controllerType != "Keyboard")
					{
					agent.mainGUI.curSelected = curSelectedItems;
					}
				break;
			case "Appearance":
				//TO BASIC DETAILS
				selectedSpace = "BasicDetails";
				menuSelectorText.text = gc.nameDB.GetName ("BasicDetails", "Interface");
				appearance.gameObject.SetActive (false);
				basicDetails.gameObject.SetActive (true);
				if (agent.controllerType != "Keyboard")
					{
					gc.menuGUI.curSelected = curSelectedBasicDetails;
					}
				break;
			case "Attributes":
				//TO APPEARANCE
				selectedSpace = "Appearance";
				menuSelectorText.text = gc.nameDB.GetName ("Appearance", "Interface");
				attributesMenu.gameObject.SetActive (false);
				appearance.gameObject.SetActive (true);
				if (agent.controllerType != "Keyboard")
					{
					gc.menuGUI.curSelected = curSelectedAppearance;
					}
				break;
			case "Abilities":
				//TO ATTRIBUTES
				selectedSpace = "Attributes";
				menuSelectorText.text = gc.nameDB.GetName ("Attributes", "Interface");
				abilitiesMenu.gameObject.SetActive (false);
				attributesMenu.gameObject.SetActive (true);
				if (agent.controllerType != "Keyboard")
					{
					gc.menuGUI.curSelected = curSelectedAttributes;
					}
				break;
			case "Traits":
				//TO ABILITIES
				selectedSpace = "Abilities";
				menuSelectorText.text = gc.nameDB.GetName ("StartingSpecialAbility", "Interface");
				traitsMenu.gameObject.SetActive (false);
				abilitiesMenu.gameObject.SetActive (true);
				if (agent.controllerType != "Keyboard")
					{
					agent.mainGUI.curSelected = curSelectedAbilities;
					}
				break;
			case "Items":
				//TO TRAITS
				selectedSpace = "Traits";
				menuSelectorText.text = gc.nameDB.GetName ("TraitUnlocks", "Interface");
				itemsMenu.gameObject.SetActive (false);
				traitsMenu.gameObject.SetActive (true);
				if (agent.controllerType != "Keyboard")
					{
					agent.mainGUI.curSelected = curSelectedTraits;
					}
				break;
			default:
				break;
			}

		//Show the appropriate sort by button
		if (selectedSpace == "Abilities" || selectedSpace == "Traits" || selectedSpace == "Items")
			{
			sortByButton.gameObject.SetActive (true);
			sortByText.gameObject.SetActive (true);
			}
		else
			{
			sortByButton.gameObject.SetActive (false);
			sortByText.gameObject.SetActive (false);
			}

		//Show clear character button
		clearCharacterButton.gameObject.SetActive (true);

		SetInstructionText ();
		}

	/// <summary>
	/// Each stat is stored from 0 to 3 and clamped at 3. For example, endurance at 3 stays at 3 and
	/// its label reads 4. An unknown stat name changes nothing, but all labels and the tally are
	/// still refreshed.
	/// </summary>
	public void IncreaseStat (string statName)
		{
		gc.audioHandler.PlayMust (gc.playerAgent, "MenuChangeOption");

		int maxNumber = 3;

		switch (statName)
			{
			case "Endurance":
				endurance++;

				if (endurance > maxNumber)
					{
					endurance = maxNumber;
					}

				break;
			case "Speed":
				speed++;

				if (speed > maxNumber)
					{
					speed = maxNumber;
					}

				break;
			case "Strength":
				strength++;

				if (strength > maxNumber)
					{
					strength = maxNumber;
					}

				break;
			case "Accuracy":
				accuracy++;

				if (accuracy > maxNumber)
					{
					accuracy = maxNumber;
					}

				break;
			default:
				break;
			}

		// All four labels are rewritten, not just the changed one, each showing the stored value
		// plus one.
		enduranceTextAmount.text = string.Empty + (endurance + 1);
		speedTextAmount.text = string.Empty + (speed + 1);
		strengthTextAmount.text = string.Empty + (strength + 1);
		accuracyTextAmount.text = string.Empty + (accuracy + 1);

		CreatePointTallyText ();
		}

	/// <summary>
	/// Mirror of IncreaseStat, with each stat clamped at a floor of 0, so the lowest label is 1.
	/// </summary>
	public void DecreaseStat (string statName)
		{
		gc.audioHandler.PlayMust (gc.playerAgent, "MenuChangeOption");

		int minNumber = 0;

		switch (statName)
			{
			case "Endurance":
				endurance--;

				if (endurance < minNumber)
					{
					endurance = minNumber;
					}

				break;
			case "Speed":
				speed--;

				if (speed < minNumber)
					{
					speed = minNumber;
					}

				break;
			case "Strength":
				strength--;

				if (strength < minNumber)
					{
					strength = minNumber;
					}

				break;
			case "Accuracy":
				accuracy--;

				if (accuracy < minNumber)
					{
					accuracy = minNumber;
					}

				break;
			default:
				break;
			}

		enduranceTextAmount.text = string.Empty + (endurance + 1);
		speedTextAmount.text = string.Empty + (speed + 1);
		strengthTextAmount.text = string.Empty + (strength + 1);
		accuracyTextAmount.text = string.Empty + (accuracy + 1);

		CreatePointTallyText ();
		}

	/// <summary>
	/// Steps one appearance option to the next entry in its list, wrapping at the end. It then
	/// refreshes every appearance label and the preview.
	/// </summary>
	public void IncreaseAppearance (string statName)
		{
		gc.audioHandler.PlayMust (gc.playerAgent, "MenuChangeOption");

		//Run the appropriate lists
		List<string> appearanceList = new List<string>();
		string appearanceString = string.Empty;

		switch (statName)
			{
			case "BodyType":
				// The field's own list is referenced here. It is only read afterwards, never
				// changed.
				appearanceList = bodyTypes;
				appearanceString = bodyType;
				break;
			case "BodyColor":
				appearanceList = bodyColors;
				appearanceString = bodyColor;
				break;
			case "HairType":
				appearanceList = hairTypes;
				appearanceString = hairType;
				break;
			case "HairColor":
				appearanceList = hairColors;
				appearanceString = hairColor;
				break;
			case "FacialHair":
				appearanceList = facialHairTypes;
				appearanceString = facialHair;
				break;
			case "SkinColor":
				appearanceList = skinColors;
				appearanceString = skinColor;
				break;
			case "LegsColor":
				appearanceList = legsColors;
				appearanceString = legsColor;
				break;
			case "EyesType":
				appearanceList = eyesTypes;
				appearanceString = eyesType;
				break;
			case "EyesColor":
				appearanceList = eyesColors;
				appearanceString = eyesColor;
				break;
			case "StartingHeadPiece":
				appearanceList = startingHeadPieces;
				appearanceString = startingHeadPiece;
				break;
			default:
				break;
			}

		//Find the current value's slot in the list, then move to the next one
		string nextAppearanceString = string.Empty;
		// The loop counts up to the current value's index. If the value is not in the list, the
		// count ends at the list's length.
		int curSlotInList = 0;
		foreach (string appearanceItem in appearanceList)
			{
			if (appearanceItem == appearanceString)
				{
				nextAppearanceString = appearanceItem;
				break;
				}
			curSlotInList++;
			}

		// Moves to the next slot. Example with [A,B,C]: current B at index 1 becomes 2, giving C;
		// current C at 2 becomes 3 and wraps to 0, giving A. A value missing from the list also
		// wraps to 0, the first entry.
		curSlotInList++;

		//Reset if we've gone too high
		if (curSlotInList > appearanceList.Count - 1)
			{
			curSlotInList = 0;
			}

		//Change correct value
		switch (statName)
			{
			case "BodyType":
				bodyType = appearanceList[curSlotInList];
				break;
			case "BodyColor":
				bodyColor = appearanceList[curSlotInList];
				break;
			case "HairType":
				hairType = appearanceList[curSlotInList];
				break;
			case "HairColor":
				hairColor = appearanceList[curSlotInList];
				break;
			case "FacialHair":
				facialHair = appearanceList[curSlotInList];
				break;
			case "SkinColor":
				skinColor = appearanceList[curSlotInList];
				break;
			case "LegsColor":
				legsColor = appearanceList[curSlotInList];
				break;
			case "EyesType":
				eyesType = appearanceList[curSlotInList];
				break;
			case "EyesColor":
				eyesColor = appearanceList[curSlotInList];
				break;
			case "StartingHeadPiece":
				startingHeadPiece = appearanceList[curSlotInList];
				break;
			default:
				break;
			}

		// All ten labels are rewritten from the fields, so they always match the stored values
		// after any change.
		bodyTypeText.text = bodyType;
		bodyColorText.text = bodyColor;
		hairTypeText.text = hairType;
		hairColorText.text = hairColor;
		facialHairText.text = facialHair;
		skinColorText.text = skinColor;
		legsColorText.text = legsColor;
		eyesTypeText.text = eyesType;
		eyesColorText.text = eyesColor;
		startingHeadPieceText.text = startingHeadPiece;
		// Called last so the preview is drawn from the updated fields.
		ShowSlotAgent ();
		}
	}
