/*
 * Relays mouse events on this box collider to the parent agent's objectSprite: hovering (every
 * frame), leaving and clicking each call a matching agent handler. Start places the box at the
 * agent's position at depth -9.5, or -10.5 for Playerr2 in debug mode, and deactivates it in the
 * console version.
 */
using UnityEngine;

public class AgentMouseBox : MonoBehaviour
{
    private ObjectSprite objectSprite;
    public Transform tr;
    public BoxCollider2D mouseBoxCollider;
    public Agent agent;

    private void Awake()
    {
        tr = transform;
        mouseBoxCollider = GetComponent<BoxCollider2D>();
    }

    private void Start()
    {
        agent = transform.parent.GetComponent<Agent>();
        objectSprite = agent.objectSprite;
        tr.position = new Vector3(agent.tr.position.x, agent.tr.position.y, -9.5f);
        if (agent.name == "Playerr2" && GameController.gameController.debugMode)
        {
            tr.position = new Vector3(agent.tr.position.x, agent.tr.position.y, -10.5f);
        }
        if (agent.gc.consoleVersion)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnMouseEnter()
    {
    }

    private void OnMouseOver()
    {
        objectSprite.MouseOverAgent();
    }

    private void OnMouseExit()
    {
        objectSprite.MouseExitAgent();
    }

    /// <summary>
    /// Public and virtual, unlike the other handlers, so subclasses can override click handling.
    /// </summary>
    public virtual void OnMouseDown()
    {
        objectSprite.MouseDownAgent();
    }
}
