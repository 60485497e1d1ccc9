/*
 * Fountain that takes a one-coin toss from each agent. Interact turns away an agent already in
 * tossedAgents, and otherwise shows the TossCoin button. PressedButton charges the price, records
 * the agent and adds the coin to the fountain's own inventory. Start moves the sprite, collider
 * and hitbox, and nudges the light once it exists. A big enough hit destroys the fountain with a
 * water explosion.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class Fountain : ObjectReal
{
    /// <summary>
    /// Agents who have already paid. The list is only added to in the code shown.
    /// </summary>
    public List<Agent> tossedAgents = new List<Agent>();

    public void SetVars()
    {
        Networkinteractable = true;
        NetworkdamageThreshold = 30;
        pickUppable = false;
        customShadow = true;
        chestMoneyTier = 1;
        chestReal = true;
        NetworkfireProof = true;
        lightAlpha = 64;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
    }

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        SetVars();
    }

    // Use this for initialization
    public override void RecycleAwake()
    {
        base.RecycleAwake();
        SetVars();
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        // The sprite is raised 0.24 units, and the collider and hitbox keep their heights but get
        // new widths of 1.12 and 0.6.
        spr.transform.position = new Vector3(spr.transform.position.x, spr.transform.position.y + 0.24f, spr.transform.position.z);
        objectCollider.size = new Vector2(1.12f, objectCollider.size.y);
        objectHitbox.size = new Vector2(0.6f, objectHitbox.size.y);
        StartCoroutine(SetLightExtras());
    }

    IEnumerator SetLightExtras()
    {
        // lightReal may not exist yet at Start, so the coroutine checks each frame until it does.
        while (lightReal == null)
        {
            yield return null;
        }
        lightReal.tr.position = new Vector3(lightReal.tr.position.x, lightReal.tr.position.y + 0.16f, lightReal.tr.position.z);
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        // An agent already in the list is sent away with dialogue and a failure sound before any
        // buttons are shown.
        if (tossedAgents.Contains(interactingAgent))
        {
            interactingAgent.SayDialogue("CantTossAnotherCoin");
            gc.audioHandler.Play(this, "CantDo");
            StopInteraction();
            return;
        }
        ShowObjectButtons();
    }

    public override void DetermineButtons()
    {
        base.DetermineButtons();
        buttons.Add("TossCoin");
        // buttonPrices lines up with buttons by index, so TossCoin costs 1.
        buttonPrices.Add(1);
    }

    public override void PressedButton(string buttonText, int buttonPrice)
    {
        base.PressedButton(buttonText, buttonPrice);
        if (buttonText != null)
        {
            if (buttonText == "TossCoin")
            {
                // If the payment fails, nothing is recorded and the interaction just ends. Every
                // path through this method ends with StopInteraction.
                if (moneySuccess(buttonPrice))
                {
                    Debug.Log("Tossed Coin");
                    tossedAgents.Add(interactingAgent);
                    // The coin goes into the fountain's own inventory.
                    objectInvDatabase.AddItem("Money", 1);
                }
                StopInteraction();
                return;
            }
            StopInteraction();
            return;
        }
        StopInteraction();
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
        if (gc.serverPlayer)
        {
            Vector3 vector = tr.position;
            // The explosion is spawned before base.DestroyMe runs, while tr.position still refers
            // to the fountain, and only the server spawns it.
            gc.spawnerMain.SpawnExplosion(damagerObject, vector, "Water", false, -1, false, FindMustSpawnExplosionOnClients(damagerObject));
        }
        base.DestroyMe(damagerObject);
    }

    void UNetVersion()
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
