/*
 * Marks agents inside this trigger as over a hole once loading is complete, on both entering and
 * staying, so an agent already inside when loading finishes is still caught. On leaving, the mark
 * is cleared unless the agent has fallen in; the exit check ignores loadComplete.
 */
using UnityEngine;

public class OverHoleProtector : MonoBehaviour
{

    private void Awake()
    {
        this.gc = GameController.gameController;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        this.EnterRange(other.gameObject);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        this.EnterRange(other.gameObject);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        this.ExitRange(other.gameObject);
    }

    public void EnterRange(GameObject myObject)
    {
        if (this.gc.loadComplete && myObject.CompareTag("Agent"))
        {
            Agent component = myObject.GetComponent<Agent>();
            component.SetOverHole(true);
        }
    }

    public void ExitRange(GameObject myObject)
    {
        if (myObject.CompareTag("Agent"))
        {
            Agent component = myObject.GetComponent<Agent>();
            if (!component.fellInHole)
            {
                component.SetOverHole(false);
            }
        }
    }

    private GameController gc;
}
