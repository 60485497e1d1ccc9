/*
 * Burning barrel that can be picked up, with a temporary light, a fire particle effect and a
 * crackle sound. Both starting and putting out the fire are handled on the server. A client
 * forwards the request through objectMult.ObjectAction, and the server then sends
 * CreateFireParticles or StopFireParticles back, which only clients act on. The
 * objectMultObject.hasParticleEffect flag records whether the fire is lit. Start uses it to decide
 * whether a joining client shows fire, and DestroyMe3 uses it to decide whether destroying the
 * barrel leaves a fire behind.
 */
using UnityEngine;
using UnityEngine.Networking;

public class FlamingBarrel : ObjectReal
{
    PlayfieldObject savedDamagerObject;

    public void SetVars()
    {
        // Used with DamagedObject below: any single hit of 5 or more destroys the barrel.
        NetworkdamageThreshold = 5;
        Networkinteractable = false;
        NetworknoLight = true;
        pickUppable = true;
        customShadow = true;
        canStartFireInObject = true;
        ambientAudio = "FlamingBarrelCrackle";
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        // The light from SpawnLightTemp is a child named LightTemp2(Clone). It is recycled and
        // moved to (-100, -100) so that it does not stay at the barrel's old spot when the barrel
        // is reused.
        if (tr.Find("LightTemp2(Clone)") != null)
        {
            GameObject myTemp = tr.Find("LightTemp2(Clone)").gameObject;
            myTemp.Recycle();
            myTemp.transform.position = new Vector2(-100f, -100f);
        }
        savedDamagerObject = null;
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
        // The server always lights the barrel. A client lights it only if the synced flag says the
        // fire is on, and otherwise silences the crackle.
        if (!gc.serverPlayer && !objectMultObject.hasParticleEffect)
        {
            gc.audioHandler.Stop(this, "FlamingBarrelCrackle");
        }
        else
        {
            CreateFireParticles();
        }
    }

    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
        if (!noMoreObjectActions)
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
                    {
                        // The server has already made these particles locally before sending the
                        // action, so only clients run it.
                        if (!gc.serverPlayer)
                        {
                            CreateFireParticles();
                        }
                        break;
                    }
                case "StopFireParticles":
                    {
                        if (!gc.serverPlayer)
                        {
                            StopFireParticles();
                        }
                        break;
                    }
            }
        }
        // The flag is cleared after each call, so suppressing actions only lasts for one call.
        noMoreObjectActions = false;
    }

    public override void StartFireInObject()
    {
        base.StartFireInObject();
        if (gc.serverPlayer)
        {
            // The guard keeps particles from being created, and the action from being broadcast, a
            // second time for a barrel that is already burning.
            if (!objectMultObject.hasParticleEffect)
            {
                CreateFireParticles();
                gc.playerAgent.objectMult.ObjectAction(objectNetID, "CreateFireParticles");
            }
        }
        else
        {
            // A client does not light the barrel itself. It asks the server, which then runs the
            // server branch.
            gc.playerAgent.objectMult.ObjectAction(objectNetID, "StartFireInObject");
        }
    }

    public void CreateFireParticles()
    {
        gc.spawnerMain.SpawnLightTemp(tr.position, this, "Fire");
        // The effect sits 0.24 units above the barrel's position.
        Vector3 myNewPosition = new Vector3(tr.position.x, tr.position.y + 0.24f, tr.position.z);
        // An existing effect is moved and used again instead of spawning another one.
        if (attachedParticleEffect == null)
        {
            attachedParticleEffect = gc.spawnerMain.SpawnParticleEffect("FireBarrel", myNewPosition, 0f).GetComponent<ParticleEffect>();
        }
        else
        {
            attachedParticleEffect.tr.position = myNewPosition;
        }
        attachedParticleEffect.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        myParticleSystem = attachedParticleEffect.GetComponent<ParticleSystem>();
        var emission = myParticleSystem.emission;
        emission.enabled = true;
        StartCoroutine(WaitToStartAmbientAudio());
        // Setting this synced flag lets late clients and DestroyMe3 know that the barrel is
        // burning.
        objectMultObject.NetworkhasParticleEffect = true;
    }

    public override void StopFireInObject()
    {
        base.StopFireInObject();
        if (gc.serverPlayer)
        {
            StopFireParticles();
            // The server puts out its own copy first and then tells clients to do the same.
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
        if (lightTemp != null)
        {
            lightTemp.RecycleMe();
        }
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        // Only the size of the single hit is compared. For example, damage 4 leaves the barrel
        // standing here, while damage 5 destroys it.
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
        // Runs on the server, or on a client only when the barrel is not being thrown.
        if (gc.serverPlayer || !objectBeingThrown)
        {
            // Only a barrel that is burning leaves a fire where it is destroyed. The fire is
            // credited to tossedBy.
            if (attachedParticleEffect != null && objectMultObject.hasParticleEffect)
            {
                gc.spawnerMain.SpawnFire(tossedBy, tr.position);
            }
        }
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
