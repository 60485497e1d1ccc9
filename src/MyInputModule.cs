/*
 * Extends the standalone input module so a chosen target object gets a select event on every
 * Process while WhileDown is set, and one deselect event when OnRelease is set, which also clears
 * OnRelease. The usual processing then runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MyInputModule : StandaloneInputModule
{

    public override void Process()
    {
        if (this.m_TargetObject != null)
        {
            if (this.WhileDown)
            {
                ExecuteEvents.Execute<ISelectHandler>(this.m_TargetObject, new BaseEventData(this.eventSystem), ExecuteEvents.selectHandler);
            }
            else if (this.OnRelease)
            {
                ExecuteEvents.Execute<IDeselectHandler>(this.m_TargetObject, new BaseEventData(this.eventSystem), ExecuteEvents.deselectHandler);
                this.OnRelease = false;
            }
        }
        base.Process();
    }

    public GameObject m_TargetObject;

    public bool WhileDown;

    public bool OnRelease;
}
