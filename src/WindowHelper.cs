/*
 * Companion object of a Window, which links the two through each other's window and windowHelper
 * fields and destroys the helper along with the window. On Start it makes the helper
 * non-interactive and non-mouseable, lets bullets and melee through, hides its shadow and sets
 * dontRecycleOrDestroy. It also sizes its own box collider and its sprite's box collider.
 */
using UnityEngine;
using UnityEngine.Networking;

public class WindowHelper : ObjectReal
{
    public Window window;

    protected override void Start()
    {
        base.Start();
        notRealObject = true;
        Networkinteractable = false;
        mouseable = false;
        bulletsCanPass = true;
        meleeCanPass = true;
        noInterest = true;
        noShadow = true;
        dontRecycleOrDestroy = true;
        base.GetComponent<BoxCollider2D>().size = new Vector2(0.64f, 0.64f);
        objectSprite.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.52f);
    }

    void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = false;
        // The helper adds no synced fields, so only the base class's result is returned.
        bool result = base.OnSerialize(writer, forceAll);
        return flag || result;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
