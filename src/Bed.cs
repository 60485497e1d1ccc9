/*
 * A bed prop that can be linked to a sleeping agent. While that agent sleeps, the bed refuses
 * interactions, melee hits and pickup. Moving the bed from its original spot stops the agent from
 * sleeping. Picking the bed up or destroying it sends the agent to a Guard default goal. Using the
 * bed, either directly or through the Sleep button, only makes the user say a refusal line.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Bed : ObjectReal
{
    public Agent sleeperAgent;

    /// <summary>
    /// SetSleeperAgent sets this together with sleeperAgent. ObjectUpdate checks this flag rather
    /// than testing sleeperAgent for null.
    /// </summary>
    public bool hasSleeperAgent;

    public Bed()
    {
    }

    public void SetVars()
    {
        shiftTowardWalls = true;
        faceAwayFromWallsFlipEW = true;
        bulletsCanPass = true;
        NetworkdamageThreshold = 30;
        NetworknoLight = true;
        pickUppable = true;
        customShadow = true;
        // Beds are made non-interactive only in the HomeBase level type; elsewhere the base value
        // stays.
        if (gc.levelType == "HomeBase")
        {
            Networkinteractable = false;
        }
        hasUpdate = true;
        breakForAthleteQuest = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        sleeperAgent = null;
        hasSleeperAgent = false;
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
        // Depth comes from height: z = -2 + (y + 1.28) / 1000. For example, y = 0.72 gives -1.998,
        // and beds placed higher get a z closer to zero.
        transform.position = new Vector3(transform.position.x, transform.position.y, -2f + (transform.position.y + 1.28f) * 100f / 100000f);
        // Moves the first child a tiny step toward negative z relative to the bed.
        transform.GetChild(0).transform.localPosition = new Vector3(0f, 0f, -0.000001f);
    }

    public void SetSleeperAgent(Agent myAgent)
    {
        sleeperAgent = myAgent;
        hasSleeperAgent = true;
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        Sleep();
    }

    public override void DetermineButtons()
    {
        base.DetermineButtons();
        buttons.Add("Sleep");
    }

    public override void PressedButton(string buttonText)
    {
        base.PressedButton(buttonText);
        switch (buttonText)
        {
            case "Sleep":
                Sleep();
                break;
            default:
                StopInteraction();
                break;
        }
    }

    public void Sleep()
    {
        // This always refuses: the agent says BedWontSleep and the interaction ends.
        interactingAgent.SayDialogue("BedWontSleep");
        StopInteraction();
    }

    public override void TossObjectPickUp()
    {
        base.TossObjectPickUp();
        if (sleeperAgent != null)
        {
            sleeperAgent.SetDefaultGoal("Guard");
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
        // Only the server reassigns the sleeper's goal before the bed goes away.
        if (gc.serverPlayer && sleeperAgent != null)
        {
            sleeperAgent.SetDefaultGoal("Guard");
        }
        base.DestroyMe(damagerObject);
    }

    public override void ObjectUpdate()
    {
        if (hasSleeperAgent)
        {
            // These values are recomputed on every update, so the locks lift as soon as the
            // sleeper is no longer sleeping.
            if (sleeperAgent.sleeping)
            {
                tempNoInteractions = true;
                tempNoMeleeHits = true;
                pickUppable = false;
            }
            else
            {
                tempNoInteractions = false;
                tempNoMeleeHits = false;
                pickUppable = true;
            }
            if (notInOriginalLocation)
            {
                sleeperAgent.cantSleep = true;
            }
        }
        else
        {
            tempNoInteractions = false;
            tempNoMeleeHits = false;
            pickUppable = true;
        }
    }

    private void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = base.OnSerialize(writer, forceAll);
        return flag;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
