/*
 * A toilet that, outside the home base level, lets a small agent flush itself to another toilet
 * and lets any agent purge most status effects, and that bursts in a water explosion when
 * destroyed. Interacting always opens the button menu; DetermineButtons fills it from the
 * interacting agent's traits and effects, and the agent speaks a refusal line when nothing
 * applies. Purging and flushing act on interactingAgent, so they depend on an interaction already
 * being in progress.
 */
using UnityEngine;
using UnityEngine.Networking;
using Rewired;
using System.Collections.Generic;
using System.Linq;
public class Toilet : ObjectReal
{
	public void SetVars()
	{
		NetworknoLight = true;
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		shiftAmountEW = 0.2f;
		shiftAmountN = 0.36f;
		NetworkdamageThreshold = 15;
		pickUppable = true;
		customShadow = true;
		// In the home base level the toilet cannot be interacted with.
		if (gc.levelType == "HomeBase")
		{
			Networkinteractable = false;
		}
        itemObjectStatusEffect = "Poisoned";
    }

	public override void RevertAllVars ()
	{ 
		base.RevertAllVars ();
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

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
        ShowObjectButtons();
    }

	public override void DetermineButtons()
	{
		base.DetermineButtons();

		bool showedAButton = false;

		if (gc.levelType != "HomeBase")
		{
			// Flushing needs the Diminutive trait or the Shrunk effect, and FlushYourself checks
			// the same condition again.
			if (interactingAgent.statusEffects.hasTrait("Diminutive") || interactingAgent.statusEffects.hasStatusEffect("Shrunk"))
			{
				buttons.Add("FlushYourself");
				showedAButton = true;
			}
			if (hasPurgeStatusEffects())
			{
				buttons.Add("PurgeStatusEffects");
				showedAButton = true;
			}
		}

		// In the home base level no button is ever added, so the agent always speaks this line
		// there.
		if (!showedAButton)
		{
			interactingAgent.SayDialogue("ToiletWontGo");
		}
	}

	public override void PressedButton(string buttonText, int buttonPrice)
	{
		base.PressedButton(buttonText, buttonPrice);
		switch (buttonText)
		{
			case "FlushYourself":
                FlushYourself();
                break;
            case "PurgeStatusEffects":
                PurgeStatusEffects();
                break;
            default:
				StopInteraction();
				break;
		}
	}



	public void PurgeStatusEffects()
	{
		bool removedAnEffect = false;
		// Caps the purge at 100 passes.
		int loopSafety = 0;

		do
		{
			removedAnEffect = false;
			loopSafety++;
			// Passes repeat until one removes nothing, so effects missed while the list changes
			// during a pass are caught on a later pass.
			for (int i = 0; i < interactingAgent.statusEffects.StatusEffectList.Count; i++)
			{
				StatusEffect statEff = interactingAgent.statusEffects.StatusEffectList[i];
				if (isStatusEffectPurgeable(statEff.statusEffectName))
				{
					interactingAgent.statusEffects.RemoveStatusEffect(statEff.statusEffectName);
					removedAnEffect = true;
				}
			}
		}
		while (removedAnEffect && loopSafety < 100);

		StopInteraction();
	}

	public bool hasPurgeStatusEffects()
	{
		for (int i = 0; i < interactingAgent.statusEffects.StatusEffectList.Count; i++)
		{
			StatusEffect statEff = interactingAgent.statusEffects.StatusEffectList[i];
			if (isStatusEffectPurgeable(statEff.statusEffectName))
			{
				return true;
			}
		}

		return false;
	}

	public bool isStatusEffectPurgeable(string statusEffectName)
	{
		// The listed effects are kept and every other name counts as purgeable, so "Poisoned" is
		// purged while "ExtraLife" is not.
		if (statusEffectName != "Withdrawal" && statusEffectName != "FeelingGood" && statusEffectName != "WerwolfEffect" &&
			statusEffectName != "InDebt" && statusEffectName != "InDebt2" && statusEffectName != "InDebt3" && statusEffectName != "ExtraLife" &&
			statusEffectName != "AboveTheLaw" && statusEffectName != "ResistDamageSmall" && statusEffectName != "StrengthSmall" && statusEffectName != "ResistBullets" && statusEffectName != "ResistFire" && statusEffectName != "ResistGas")
		{
			return true;
		}

		return false;
	}

	public void FlushYourself()
	{
		if (interactingAgent.statusEffects.hasTrait("Diminutive") || interactingAgent.statusEffects.hasStatusEffect("Shrunk"))
		{
			List<ObjectReal> toiletsNearby = new List<ObjectReal>();
			ObjectReal furthestToilet = null;
			float furthestRange = 0;
			for (int i = 0; i < gc.objectRealList.Count; i++)
			{
				ObjectReal oReal = gc.objectRealList[i];
				// The first choice is any other intact toilet whose starting chunk differs from
				// this one.
				if (oReal.objectName == "Toilet" && oReal != this && !oReal.destroyed && oReal.startingChunk != startingChunk)
				{
					toiletsNearby.Add(oReal);
					float range = Vector2.Distance(tr.position, oReal.tr.position);
					if (range > furthestRange)
					{
						furthestToilet = oReal;
                        furthestRange = range;
                    }
				}
			}

			// If there is none, any other intact toilet anywhere qualifies.
			if (toiletsNearby.Count == 0)
			{
				for (int i = 0; i < gc.objectRealList.Count; i++)
				{
					ObjectReal oReal = gc.objectRealList[i];
					if (oReal.objectName == "Toilet" && oReal != this && !oReal.destroyed)
					{
						toiletsNearby.Add(oReal);
						float range = Vector2.Distance(tr.position, oReal.tr.position);
						if (range > furthestRange)
						{
							furthestToilet = oReal;
							furthestRange = range;
						}
					}
				}
			}

			ObjectReal usedToilet = null;

			if (toiletsNearby.Count > 0)
			{
				// The integer Range excludes its upper bound, so each index from 0 to Count - 1
				// can be chosen.
				usedToilet = toiletsNearby[UnityEngine.Random.Range(0, toiletsNearby.Count)];
			}
			else
			{
				// With no other toilet, the agent comes out of this same toilet.
				usedToilet = this;
			}

			Vector3 agentInPosition = Vector3.zero;
			string dir = usedToilet.direction;

			// The agent lands 0.32 units out in the toilet's facing direction, so a toilet at (10,
			// 4) facing E places it at (10.32, 4).
			switch (dir)
			{
				case "N":
					agentInPosition = new Vector3(usedToilet.tr.position.x, usedToilet.tr.position.y + 0.32f, usedToilet.tr.position.z);
					break;
				case "S":
					agentInPosition = new Vector3(usedToilet.tr.position.x, usedToilet.tr.position.y - 0.32f, usedToilet.tr.position.z);
					break;
				case "E":
					agentInPosition = new Vector3(usedToilet.tr.position.x + 0.32f, usedToilet.tr.position.y, usedToilet.tr.position.z);
					break;
				case "W":
					agentInPosition = new Vector3(usedToilet.tr.position.x - 0.32f, usedToilet.tr.position.y, usedToilet.tr.position.z);
					break;
			}

			interactingAgent.Teleport(agentInPosition);
		}
	}

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);

        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    public override void DestroyMe(PlayfieldObject damagerObject)
    {
        // Only the server spawns the water explosion, while base destruction runs on every
        // machine. For a south-facing toilet the explosion sits 0.08 units lower.
        if (gc.serverPlayer)
        {
            Vector3 expSpawn = tr.position;
            if (direction == "S")
            {
                expSpawn = new Vector3(tr.position.x, tr.position.y - 0.08f, tr.position.z);
            }
            gc.spawnerMain.SpawnExplosion(damagerObject, expSpawn, "Water", false, -1, false, FindMustSpawnExplosionOnClients(damagerObject));
        }
        base.DestroyMe(damagerObject);
    }

    void UNetVersion()
    {
    }


    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool wroteSyncVarValue = false;
        wroteSyncVarValue = base.OnSerialize(writer, forceAll);
        return wroteSyncVarValue;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
