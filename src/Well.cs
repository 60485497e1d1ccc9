/*
 * A wishing well where each agent may toss one coin per well. The server keeps only one well per
 * level, and on Start it removes itself if another object named "Well" is already listed. A 1-coin
 * toss or a 30-coin toss that also grants "FeelingLucky" puts the agent in tossedAgents, and
 * Interact then refuses that agent. Destroying the well leaves a hole in its place and gives
 * "FeelingUnlucky" to the player who last hit it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Well : ObjectReal
{
    public Hole hole;
    /// <summary>
    /// Agents who have paid for a toss. It is cleared only when the object is recycled through
    /// RevertAllVars.
    /// </summary>
    public List<Agent> tossedAgents = new List<Agent>();

    //SETUP
    public Well()
    {
    }

    public void SetVars()
    {
        Networkinteractable = true;
        NetworkdamageThreshold = 30;
        pickUppable = false;
        customShadow = true;
        NetworkfireProof = true;
        customShadow = true;
        // Marks the well as dangerous to walk on, on top of the fire-proofing and the damage
        // threshold of 30.
        SetSDangerousToWalk(true);
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        hole = null;
        tossedAgents = new List<Agent>();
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
        // Shrinks and shifts the collider and hitbox down to fit the well's footprint. This runs
        // after base.Start, so these values override whatever it set.
        objectCollider.offset = new Vector2(0f, -0.06f);
        objectCollider.size = new Vector2(0.8f, 0.48f);
        objectHitbox.size = new Vector2(0.72f, 0.56f);
        if (gc.serverPlayer)
        {
            for (int i = 0; i < gc.objectRealList.Count; i++)
            {
                // The check runs on the server only. It removes this well as soon as it finds any
                // other object named "Well", then stops scanning.
                if (gc.objectRealList[i].objectName == "Well" && gc.objectRealList[i] != this)
                {
                    RemoveMe();
                    break;
                }
            }
        }
    }

    //INTERACTIONS
    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        // An agent who already tossed a coin here gets the refusal line and sound instead of the
        // buttons.
        if (tossedAgents.Contains(interactingAgent))
        {
            interactingAgent.SayDialogue("CantTossAnotherCoin");
            gc.audioHandler.Play(this, "CantDo");
            StopInteraction();
        }
        else
        {
            ShowObjectButtons();
        }
    }

    public override void DetermineButtons()
    {
        base.DetermineButtons();
        buttons.Add("TossCoin");
        // buttonPrices is filled in step with buttons, so each price sits at the same index as its
        // button. The 1 goes with "TossCoin" and the 30 with "TossCoin2".
        buttonPrices.Add(1);
        buttons.Add("TossCoin2");
        buttonPrices.Add(30);
    }

    public override void PressedButton(string buttonText, int buttonPrice)
    {
        base.PressedButton(buttonText, buttonPrice);
        if (buttonText != null)
        {
            if (!(buttonText == "TossCoin"))
            {
                if (!(buttonText == "TossCoin2"))
                {
                    StopInteraction();
                }
                else
                {
                    // Only a successful payment records the agent and grants the status effect. If
                    // moneySuccess fails, the agent can try again.
                    if (moneySuccess(buttonPrice))
                    {
                        tossedAgents.Add(interactingAgent);
                        interactingAgent.statusEffects.AddStatusEffect("FeelingLucky");
                    }
                    StopInteraction();
                }
            }
            else
            {
                if (moneySuccess(buttonPrice))
                {
                    Debug.Log("Tossed Coin");
                    tossedAgents.Add(interactingAgent);
                }
                StopInteraction();
            }
        }
        else
        {
            StopInteraction();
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

    public override void DestroyMe3()
    {
        Vector3 v = tr.position;
        Vector3 position = tr.position;
        // The hole is placed 0.24 below the well's position, keeping x and z, and scaled 1.5 by
        // 1.5.
        v = new Vector3(position.x, tr.position.y - 0.24f, tr.position.z);
        hole = gc.spawnerMain.SpawnHole(this, v, new Vector3(1.5f, 1.5f, 1f), Quaternion.identity, false, true);
        hole.ObjectHoleAppear("Well");
        // Only an agent whose isPlayer is non-zero gets the penalty. Damage from a non-player
        // leaves no status effect.
        if (lastHitByAgent != null && lastHitByAgent.isPlayer != 0)
        {
            lastHitByAgent.statusEffects.AddStatusEffect("FeelingUnlucky");
        }
    }

    void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = false;
        bool result = base.OnSerialize(writer, forceAll);
        return flag || result;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
