/*
 * A usable booth that, on Start, picks up to three traits that no current player already has, and
 * lets an agent trade one AugmentationCanister for one of them. FindAugmentations fills
 * finalTraitList. DetermineButtons turns that list into buttons, EnteredButton shows the hovered
 * trait in the tooltip, and PressedButton grants the trait and removes it from the list. The booth
 * sets Networkfunctional to false whenever the list is empty, either right after setup or once the
 * last trait is bought. SetVars runs on both Awake and RecycleAwake, so pooled booths get the same
 * setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class AugmentationBooth : ObjectReal
{
    /// <summary>
    /// Candidate pool; after FindAugmentations it holds only the candidates that were neither owned
    /// by a player nor picked.
    /// </summary>
    public List<string> potentialTraitList = new List<string>();
    /// <summary>
    /// Traits offered as buttons; it shrinks by one with each purchase.
    /// </summary>
    public List<string> finalTraitList = new List<string>();

    public AugmentationBooth()
    {
    }

    public void SetVars()
    {
        shiftTowardWalls = true;
        faceAwayFromWalls = true;
        fourDirection = true;
        shiftAmountEW = 0.2f;
        shiftAmountN = 0.36f;
        NetworkdamageThreshold = 15;
        buttonsHaveTooltips = true;
        pickUppable = true;
        customShadow = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        // New lists give a recycled booth empty lists before Start refills them; otherwise
        // FindAugmentations would append to the old contents.
        potentialTraitList = new List<string>();
        finalTraitList = new List<string>();
    }

    protected override void Awake()
    {
        base.Awake();
        SetVars();
    }

    public override void RecycleAwake()
    {
        base.RecycleAwake();
        SetVars();
    }

    protected override void Start()
    {
        base.Start();
        MinimapDisplay();
        // FindAugmentations appends to the lists, so it relies on them starting empty here.
        FindAugmentations();
    }

    public override void MakeNonFunctional(PlayfieldObject damagerObject)
    {
        base.MakeNonFunctional(damagerObject);
        // The check keeps a booth that is already non-functional from switching off and destroying
        // its light a second time.
        if (functional)
        {
            Networkfunctional = false;
            DestroyLightReal();
        }
    }

    public void FindAugmentations()
    {
        // Find a trait that the player doesn't have
        potentialTraitList.Add("Likeable");
        potentialTraitList.Add("MoreFollowers");
        potentialTraitList.Add("GoodTrader");
        potentialTraitList.Add("KnockbackLess");
        potentialTraitList.Add("MedicalProfessional");
        potentialTraitList.Add("IdentifyScience");
        potentialTraitList.Add("RegenerateHealthWhenLow");
        // A trait owned by any player agent is dropped for everyone; e.g. if one player has
        // Likeable and another GoodTrader, five of the seven candidates remain.
        for (int i = 0; i < gc.playerAgentList.Count; i++)
        {
            foreach (Trait trait in gc.playerAgentList[i].statusEffects.TraitList)
            {
                if (potentialTraitList.Contains(trait.traitName))
                {
                    potentialTraitList.Remove(trait.traitName);
                }
            }
        }

        // Pick a one, two, or three different traits
        if (potentialTraitList.Count > 0)
        {
            // Integer Random.Range excludes its upper bound, so the index lies in 0..Count-1.
            // Removing each pick keeps the three choices distinct; with only two candidates left,
            // just two buttons appear.
            string trait1 = potentialTraitList[Random.Range(0, potentialTraitList.Count)];
            finalTraitList.Add(trait1);
            potentialTraitList.Remove(trait1);
        }
        if (potentialTraitList.Count > 0)
        {
            string trait2 = potentialTraitList[Random.Range(0, potentialTraitList.Count)];
            finalTraitList.Add(trait2);
            potentialTraitList.Remove(trait2);
        }
        if (potentialTraitList.Count > 0)
        {
            string trait3 = potentialTraitList[Random.Range(0, potentialTraitList.Count)];
            finalTraitList.Add(trait3);
            potentialTraitList.Remove(trait3);
        }

        // If nothing, become non-functional
        if (finalTraitList.Count == 0)
        {
            // This happens only when players already own all seven candidate traits between them.
            Networkfunctional = false;
        }
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        // Checking the canister here means an agent without one gets a dialogue line and the
        // interaction ends before any buttons are shown.
        if (isBroken() == false)
        {
            if (interactingAgent.inventory.HasItem("AugmentationCanister"))
            {
                ShowObjectButtons();
            }
            else
            {
                interactingAgent.SayDialogue("AugmentationBoothNoCanister");
                StopInteraction();
            }
        }
    }

    public override void DetermineButtons()
    {
        base.DetermineButtons();
        // Display buttons
        foreach (string finalTrait in finalTraitList)
        {
            // The button text is the trait name itself; EnteredButton and PressedButton treat any
            // text other than "Done" as a trait name.
            buttons.Add(finalTrait);
        }
    }

    public override void EnteredButton(string buttonText)
    {
        base.EnteredButton(buttonText);
        Text useText;
        Text useText2;
        Text useText3;
        // Keyboard players use the screen-space tooltip and other controllers the world-space one;
        // both are read as having Text components on child indexes 0, 1 and 2.
        if (interactingAgent.controllerType == "Keyboard")
        {
            useText = interactingAgent.mainGUI.invInterface.tooltip.transform.GetChild(0).GetComponent<Text>();
            useText2 = interactingAgent.mainGUI.invInterface.tooltip.transform.GetChild(1).GetComponent<Text>();
            useText3 = interactingAgent.mainGUI.invInterface.tooltip.transform.GetChild(2).GetComponent<Text>();
        }
        else
        {
            useText = interactingAgent.mainGUI.invInterface.tooltipWorldSpace.transform.GetChild(0).GetComponent<Text>();
            useText2 = interactingAgent.mainGUI.invInterface.tooltipWorldSpace.transform.GetChild(1).GetComponent<Text>();
            useText3 = interactingAgent.mainGUI.invInterface.tooltipWorldSpace.transform.GetChild(2).GetComponent<Text>();
        }
        if (buttonText == "Done")
        {
            useText.text = string.Empty;
            useText2.text = string.Empty;
            useText3.text = string.Empty;
        }
        else
        {
            // The first line shows the trait's display name, the second its description, and the
            // third is blanked.
            useText.text = gc.nameDB.GetName(buttonText, "StatusEffect");
            useText2.text = gc.nameDB.GetName(buttonText, "Description");
            useText3.text = string.Empty;
        }
    }

    public override void PressedButton(string buttonText, int buttonPrice)
    {
        base.PressedButton(buttonText, buttonPrice);
        if (buttonText == "Done")
        {
            StopInteraction();
        }
        else
        {
            // The canister is checked again at press time, so a trait is granted only if a
            // canister can be taken from the inventory now.
            if (interactingAgent.inventory.HasItem("AugmentationCanister"))
            {
                interactingAgent.inventory.SubtractFromItemCount(interactingAgent.inventory.FindItem("AugmentationCanister"), 1);
                interactingAgent.statusEffects.AddTrait(buttonText);
                interactingAgent.SayDialogue("AugmentationBoothSuccess");
                // Removing the bought trait stops it being offered again by this booth; when the
                // last one goes, the booth switches off.
                finalTraitList.Remove(buttonText);
                if (finalTraitList.Count == 0)
                {
                    Networkfunctional = false;
                }
            }
            else
            {
                interactingAgent.SayDialogue("AugmentationBoothNoCanister");
            }
            // The interaction ends after every press, so each interaction buys at most one trait.
            StopInteraction();
        }
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        // Each hit is compared on its own; with a threshold of 15, a hit of 15 destroys the booth
        // and a hit of 14 does not.
        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    private void UNetVersion()
    {
    }

    /// <summary>
    /// The booth writes no fields of its own, so the result is just the base result ORed with
    /// false.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = default;
        bool num = base.OnSerialize(writer, forceAll);
        return flag | num;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
