/*
 * A grill that is lit with a CigaretteLighter and, while lit, turns the interacting agent's whole
 * Fud stack into the same number of HotFud after a two-second operation. Whether it is lit is
 * tracked by objectMultObject.hasParticleEffect. That flag decides which button is offered, the
 * state the grill starts in, and whether destroying it spawns fire. Lighting and putting out
 * happen on the server, which creates or stops the particles and light and then relays an
 * ObjectAction so clients do the same. A client instead sends StartFireInObject or
 * StopFireInObject through its player's objectMult. A single hit at or above the threshold
 * destroys the grill.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Barbecue : ObjectReal
{
    /// <summary>
    /// Set by DestroyMe and reset in RevertAllVars, so a recycled grill holds no reference from its
    /// earlier use.
    /// </summary>
    private PlayfieldObject savedDamagerObject;

    public Barbecue()
    {
    }

    public void SetVars()
    {
        NetworkdamageThreshold = 15;
        pickUppable = true;
        customShadow = true;
        fireDoesntDamage = true;
        canStartFireInObject = true;
        customShadow = true;
        // The crackle loop is stopped in Start for an unlit grill, and CreateFireParticles starts
        // it again through WaitToStartAmbientAudio.
        ambientAudio = "FlamingBarrelCrackle";
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        savedDamagerObject = null;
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
        // An unlit grill starts silent; a grill whose flag already says lit gets its particles and
        // light built here.
        if (objectMultObject.hasParticleEffect == false)
        {
            gc.audioHandler.Stop(this, "FlamingBarrelCrackle");
        }
        else
        {
            CreateFireParticles();
        }
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        ShowObjectButtons();
    }

    public override void DetermineButtons()
    {
        base.DetermineButtons();
        // A lit grill offers grilling only to agents with Fud, and an unlit grill offers lighting
        // only to agents with a CigaretteLighter. Otherwise a dialogue line explains why and no
        // button is added.
        if (objectMultObject.hasParticleEffect == true)
        {
            if (interactingAgent.inventory.HasItem("Fud") == true)
            {
                buttons.Add("GrillFud");
            }
            else
            {
                interactingAgent.SayDialogue("CantGrillFud");
            }
        }
        else if (interactingAgent.inventory.HasItem("CigaretteLighter"))
        {
            buttons.Add("LightBarbecue");
        }
        else
        {
            interactingAgent.SayDialogue("CantOperateBarbecue");
        }
    }

    public override void PressedButton(string buttonText, int buttonPrice)
    {
        base.PressedButton(buttonText, buttonPrice);
        switch (buttonText)
        {
            case "LightBarbecue":
                // Lighting takes effect at once and closes the interaction.
                StartFireInObject();
                StopInteraction();
                break;
            case "GrillFud":
                // The interaction stays open during the two-second operation; FinishedOperating
                // then converts the food and closes it.
                StartCoroutine(Operating(interactingAgent, null, 2f, true, "Grilling"));
                break;
            default:
                StopInteraction();
                break;
        }
    }

    public override void FinishedOperating()
    {
        GrilledFud();
        StopInteraction();
    }

    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
        // When noMoreObjectActions is set, this call skips the grill's own actions. It is cleared
        // afterwards, so it only affects this one call.
        if (noMoreObjectActions == false)
        {
            switch (myAction)
            {
                case "StartFireInObject":
                    StartFireInObject();
                    break;
                case "StopFireInObject":
                    StopFireInObject();
                    break;
                case "CreateFireParticles":
                    // The particle actions apply only on clients, because the server has already
                    // run them locally before relaying.
                    if (gc.serverPlayer == false)
                    {
                        CreateFireParticles();
                    }
                    break;
                case "StopFireParticles":
                    if (gc.serverPlayer == false)
                    {
                        StopFireParticles();
                    }
                    break;
            }
        }
        noMoreObjectActions = false;
    }

    public override void StartFireInObject()
    {
        base.StartFireInObject();
        // The server builds particles only if the grill is not already lit, then tells clients. A
        // client forwards the request and marks the flag locally.
        if (gc.serverPlayer == true)
        {
            if (objectMultObject.hasParticleEffect == false)
            {
                CreateFireParticles();
                gc.playerAgent.objectMult.ObjectAction(objectNetID, "CreateFireParticles");
            }
        }
        else
        {
            gc.playerAgent.objectMult.ObjectAction(objectNetID, "StartFireInObject");
            objectMultObject.NetworkhasParticleEffect = true;
        }
    }

    public void GrilledFud()
    {
        // FindItem is expected to find Fud because the GrillFud button is added only when the
        // agent has some.
        InvItem BecameItem = interactingAgent.inventory.FindItem("Fud");
        // The stack count is kept so the whole stack converts; e.g. 3 Fud are destroyed and one
        // HotFud item with a count of 3 is added.
        int transformInvCount = BecameItem.invItemCount;
        interactingAgent.inventory.DestroyItem(BecameItem);
        InvItem GivenItem = new InvItem();
        GivenItem.invItemName = "HotFud";
        GivenItem.SetupDetails(false);
        GivenItem.invItemCount = transformInvCount;
        interactingAgent.inventory.AddItem(GivenItem);
        GivenItem.ShowPickingUpText(interactingAgent);
    }

    public void CreateFireParticles()
    {
        gc.spawnerMain.SpawnLightTemp(tr.position, this, "Fire");
        Vector3 effectPos;
        // The flame effect sits 0.24 above the grill's position.
        effectPos = new Vector3(tr.position.x, tr.position.y + 0.24f, tr.position.z);
        // An existing effect is reused and only moved, so lighting again does not spawn a second
        // effect.
        if (attachedParticleEffect == null)
        {
            attachedParticleEffect = gc.spawnerMain.SpawnParticleEffect("FireBarrel", effectPos, 0).GetComponent<ParticleEffect>();
        }
        else
        {
            attachedParticleEffect.tr.position = effectPos;
        }
        attachedParticleEffect.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        myParticleSystem = attachedParticleEffect.GetComponent<ParticleSystem>();
        var emission = myParticleSystem.emission;
        emission.enabled = true;
        StartCoroutine(WaitToStartAmbientAudio());
        // Setting the flag marks the grill as lit for DetermineButtons, Start and DestroyMe3.
        objectMultObject.NetworkhasParticleEffect = true;
    }

    public override void StopFireInObject()
    {
        base.StopFireInObject();
        // Follows the same server/client split as StartFireInObject, with StopFireParticles as the
        // relayed action.
        if (gc.serverPlayer == true)
        {
            StopFireParticles();
            gc.playerAgent.objectMult.ObjectAction(objectNetID, "StopFireParticles");
        }
        else
        {
            gc.playerAgent.objectMult.ObjectAction(objectNetID, "StopFireInObject");
        }
    }

    public override void StopFireParticles()
    {
        base.StopFireParticles();
        gc.audioHandler.Stop(this, "FlamingBarrelCrackle");
        // Recycles the attached temporary light, if there is one.
        if (lightTemp != null)
        {
            lightTemp.RecycleMe();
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
        savedDamagerObject = damagerObject;
        base.DestroyMe(damagerObject);
    }

    public override void DestroyMe3()
    {
        // Fire is spawned by the server, or by any peer when the grill is not being thrown, and
        // only if the grill was lit with its effect still attached.
        if (gc.serverPlayer || !objectBeingThrown)
        {
            if (attachedParticleEffect != null && objectMultObject.hasParticleEffect)
            {
                gc.spawnerMain.SpawnFire(tossedBy, tr.position);
            }
        }
    }

    private void UNetVersion()
    {
    }

    /// <summary>
    /// The grill writes no fields of its own, so the result is just the base result ORed with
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
