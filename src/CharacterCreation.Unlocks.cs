/*
 * Tracks the trait, item and ability choices made during character creation and builds the ordered
 * unlock lists the selection screens draw from. AddToList and RemoveFromList keep traitsChosen and
 * itemsChosen in step by matching unlock names. DoCancellations uses RemoveFromList and resets
 * button highlights to drop any choices that a pressed button's unlock cancels. SortUnlocks groups
 * each unlock as unlocked, available or unavailable, setting some flags along the way, and then
 * appends the groups in that order to the class-level lists. The selection methods take plural
 * keys ("Traits", "Items"), while SortUnlocks takes singular ones ("Trait", "Item", "Ability").
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;  //Streams
using System;

public partial class CharacterCreation : MonoBehaviour
{
    /// <summary>
    /// Adds the first session unlock whose name matches. It does not check whether that unlock is
    /// already chosen, so calling it twice adds it twice. An unknown listType or name changes
    /// nothing.
    /// </summary>
    public void AddToList(string listType, string unlockName)
    {
        if (listType == "Traits")
        {
            foreach (Unlock myUnlock in gc.sessionDataBig.traitUnlocksCharacterCreation)
            {
                if (myUnlock.unlockName == unlockName)
                {
                    traitsChosen.Add(myUnlock);
                    break;
                }
            }
        }
        else if (listType == "Items")
        {
            foreach (Unlock myUnlock in gc.sessionDataBig.itemUnlocksCharacterCreation)
            {
                if (myUnlock.unlockName == unlockName)
                {
                    itemsChosen.Add(myUnlock);
                    break;
                }
            }
        }
    }

    public void RemoveFromList(string listType, string unlockName)
    {
        if (listType == "Traits")
        {
            foreach (Unlock myUnlock in traitsChosen)
            {
                if (myUnlock.unlockName == unlockName)
                {
                    // The break right after Remove is required, because a List that is changed
                    // during foreach throws when the loop advances.
                    traitsChosen.Remove(myUnlock);
                    break;
                }
            }
        }
        else if (listType == "Items")
        {
            foreach (Unlock myUnlock in itemsChosen)
            {
                if (myUnlock.unlockName == unlockName)
                {
                    itemsChosen.Remove(myUnlock);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// For each name in the pressed button's cancellations, any selected trait or item with that
    /// name is deselected. The ability is cleared only when it is the current abilityChosen.
    /// </summary>
    public void DoCancellations(ButtonHelper myButton)
    {
        foreach (string cancel in myButton.scrollingButtonUnlock.cancellations)
        {
            if (HasUnlock("Traits", cancel))
            {
                foreach (ButtonHelper myCancelButton in buttonsTraits)
                {
                    if (myCancelButton.scrollingButtonType == cancel)
                    {
                        myCancelButton.scrollingHighlighted = false;
                        // A fresh SpriteState whose highlighted sprite is the solid button sprite
                        // makes the button stop looking selected.
                        SpriteState myState = new SpriteState();
                        myState.highlightedSprite = myCancelButton.solidObjectButton;
                        myCancelButton.button.spriteState = myState;
                        RemoveFromList("Traits", myCancelButton.scrollingButtonType);
                    }
                }
            }

            if (HasUnlock("Items", cancel))
            {
                foreach (ButtonHelper myCancelButton in buttonsItems)
                {
                    if (myCancelButton.scrollingButtonType == cancel)
                    {
                        myCancelButton.scrollingHighlighted = false;
                        SpriteState myState = new SpriteState();
                        myState.highlightedSprite = myCancelButton.solidObjectButton;
                        myCancelButton.button.spriteState = myState;
                        RemoveFromList("Items", myCancelButton.scrollingButtonType);
                    }
                }
            }

            foreach (ButtonHelper myCancelButton in buttonsAbilities)
            {
                // Once abilityChosen is emptied, no later button can match, so at most one ability
                // is cleared per cancellation.
                if (myCancelButton.scrollingButtonType == cancel && cancel == abilityChosen)
                {
                    myCancelButton.scrollingHighlighted = false;
                    SpriteState myState = new SpriteState();
                    myState.highlightedSprite = myCancelButton.solidObjectButton;
                    myCancelButton.button.spriteState = myState;
                    abilityChosen = string.Empty;
                }
            }
        }
    }

    public void SortUnlocks(List<Unlock> myUnlockList, string unlockType)
    {
        List<Unlock> unlockedList = new List<Unlock>();
        List<Unlock> prereqList = new List<Unlock>();
        List<Unlock> notReqList = new List<Unlock>();

        foreach (Unlock myUnlock in myUnlockList)
        {
            bool meetsPrereqs = true;
            bool validPrereqs = true;

            // nowAvailable is never reset here, so an unlock flagged by an earlier call stays
            // available.
            if (myUnlock.unlocked == false)
            {
                bool hasAgentUnlock = false;

                foreach (string req in myUnlock.prerequisites)
                {
                    if (!gc.unlocks.IsUnlocked(req, unlockType))
                        validPrereqs = false;

                    // A prerequisite that is an Agent unlock decides the outcome on its own. For
                    // example, with prerequisites ["A" (Agent, unlocked), "T" (not unlocked)],
                    // meetsPrereqs stays true and hasAgentUnlock is true, so the unlock becomes
                    // unlocked even though T is locked.
                    if (gc.unlocks.HasUnlock(req, "Agent"))
                    {
                        hasAgentUnlock = true;

                        if (!gc.unlocks.IsUnlocked(req, "Agent"))
                        {
                            meetsPrereqs = false;
                            validPrereqs = false;
                        }
                    }
                }

                if (meetsPrereqs && hasAgentUnlock != false)
                {
                    myUnlock.nowAvailable = true;
                    myUnlock.unlocked = true;
                }
                else if (validPrereqs)
                {
                    myUnlock.nowAvailable = true;
                }

                if (myUnlock.nowAvailable && myUnlock.unlocked == false)
                    prereqList.Add(myUnlock);
            }
        }

        // Unlocks set to unlocked in the first loop also land here, so they never appear in
        // prereqList twice.
        foreach (Unlock myUnlock in myUnlockList)
        {
            if (myUnlock.unlocked)
                unlockedList.Add(myUnlock);
        }

        foreach (Unlock myUnlock in myUnlockList)
        {
            if (!myUnlock.nowAvailable && !myUnlock.unlocked)
                notReqList.Add(myUnlock);
        }


        // Each group is sorted separately with Unlock's default comparison, so the unlocked,
        // available, unavailable order holds across groups.
        unlockedList.Sort();
        prereqList.Sort();
        notReqList.Sort();

        // Results are appended, not assigned, so the target list is not cleared by this method.
        if (unlockType == "Item")
        {
            foreach (Unlock myUnlock in unlockedList)
                listUnlocksItems.Add(myUnlock);

            foreach (Unlock myUnlock in prereqList)
                listUnlocksItems.Add(myUnlock);

            foreach (Unlock myUnlock in notReqList)
                listUnlocksItems.Add(myUnlock);

            Unlock clearSelections = new Unlock("ClearAllItems", "Item", true);
            // The clear entry is inserted after the groups are appended, so it always sits first.
            // Abilities get no such entry, and any other unlockType only updates flags.
            listUnlocksItems.Insert(0, clearSelections);
        }

        else if (unlockType == "Trait")
        {
            foreach (Unlock myUnlock in unlockedList)
                listUnlocksTraits.Add(myUnlock);

            foreach (Unlock myUnlock in prereqList)
                listUnlocksTraits.Add(myUnlock);

            foreach (Unlock myUnlock in notReqList)
                listUnlocksTraits.Add(myUnlock);

            Unlock clearSelections = new Unlock("ClearAllTraits", "Trait", true);
            listUnlocksTraits.Insert(0, clearSelections);
        }

        else if (unlockType == "Ability")
        {
            foreach (Unlock myUnlock in unlockedList)
                listUnlocksAbilities.Add(myUnlock);

            foreach (Unlock myUnlock in prereqList)
                listUnlocksAbilities.Add(myUnlock);

            foreach (Unlock myUnlock in notReqList)
                listUnlocksAbilities.Add(myUnlock);
        }
    }

    public void OpenCharacterCreation()
    {
        // Forwards false to the one-argument overload.
        OpenCharacterCreation(false);
    }
}
