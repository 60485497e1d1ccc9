/*
 * A small boulder that can be picked up and is fireproof, without the blocksView flag the large
 * one sets. Start picks one of two sprites at random, then sets a small collider and a larger
 * square hitbox. A single hit of 100 or more destroys it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BoulderSmall : ObjectReal
{
    public BoulderSmall()
    {
    }

    public void SetVars()
    {
        Networkinteractable = false;
        NetworkdamageThreshold = 100;
        NetworkdamageAccumulates = false;
        pickUppable = true;
        customShadow = true;
        NetworkfireProof = true;
        lightAlpha = 64;
        simpleObject = true;
        NetworkcantMakeFollowersAttack = true;
        noMetallicSound = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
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
        // Half the time the sprite switches to BoulderSmall2; otherwise the existing sprite stays.
        if (gc.percentChance(50))
        {
            spr.SetSprite("BoulderSmall2");
        }
        // The 0.4 by 0.2 collider sits 0.12 up, while the hitbox is a centred 0.56 square, so the
        // area that can be hit is larger than the collider.
        objectCollider.size = new Vector2(0.4f, 0.2f);
        objectCollider.offset = new Vector2(0f, 0.12f);
        objectHitbox.size = new Vector2(0.56f, 0.56f);
        objectHitbox.offset = new Vector2(0f, 0f);
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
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
