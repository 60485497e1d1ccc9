/*
 * A large boulder that blocks view, is fireproof and cannot be picked up, with damageAccumulates
 * turned off. Start raises the sprite by 0.16 and sets a wide 0.96 by 0.32 collider raised by
 * 0.04. A single hit of 100 or more destroys it, which also switches off its child BoulderWall
 * object.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Boulder : ObjectReal
{
    public Boulder()
    {
    }

    public void SetVars()
    {
        Networkinteractable = false;
        NetworkdamageThreshold = 100;
        NetworkdamageAccumulates = false;
        pickUppable = false;
        customShadow = true;
        NetworkfireProof = true;
        lightAlpha = 64;
        simpleObject = true;
        blocksView = true;
        NetworkcantMakeFollowersAttack = true;
        alwaysVisibleRogueVision = true;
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
        spr.transform.position = new Vector3(spr.transform.position.x, spr.transform.position.y + 0.16f, spr.transform.position.z);
        objectCollider.offset = new Vector2(0f, 0.04f);
        objectCollider.size = new Vector2(0.96f, 0.32f);
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        // Only this one hit's amount is compared: a hit of 99 leaves the boulder standing, while a
        // hit of 100 destroys it.
        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    public override void DestroyMe(PlayfieldObject damagerObject)
    {
        base.DestroyMe(damagerObject);
        // After the base destruction, the child BoulderWall is deactivated; tr.Find must locate it
        // under this transform.
        tr.Find("BoulderWall").gameObject.SetActive(false);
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
