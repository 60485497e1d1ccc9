/*
 * A billboard that blocks view and cannot be picked up. On Start it raises its sprite by 0.24 and
 * widens its collider to 0.64. Once its light object exists, it lifts the light by 0.16. When
 * destroyed, it also switches off its child TreeWall object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;

public class Billboard : ObjectReal
{
    public Billboard()
    {
    }

    public void SetVars()
    {
        Networkinteractable = false;
        chestMoneyTier = 1;
        NetworkdamageThreshold = 30;
        canSpill = false;
        colliderSize = "Long";
        pickUppable = false;
        customShadow = true;
        lightAlpha = 64;
        blocksView = true;
        alwaysVisibleRogueVision = true;
        breakForAthleteQuest = true;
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
        spr.transform.position = new Vector3(spr.transform.position.x, spr.transform.position.y + 0.24f, spr.transform.position.z);
        // Only the width changes; the collider keeps its existing height.
        objectCollider.size = new Vector2(0.64f, objectCollider.size.y);
        StartCoroutine(SetLightExtras());
    }

    private IEnumerator SetLightExtras()
    {
        // Polls each frame because lightReal may still be null when Start runs, and keeps waiting
        // for as long as it stays null.
        while (lightReal == null)
        {
            yield return null;
        }
        lightReal.tr.position = new Vector3(lightReal.tr.position.x, lightReal.tr.position.y + 0.16f, lightReal.tr.position.z);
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
        base.DestroyMe(damagerObject);
        // Runs after the base destruction and deactivates the child named TreeWall, which tr.Find
        // has to locate under this transform.
        tr.Find("TreeWall").gameObject.SetActive(false);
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
