/*
 * Adds agents to LOSList while they stay inside this trigger circle, provided they fall within the
 * parent agent's sight cone and a ray reaches them before the nearest wall.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineOfSight : MonoBehaviour {

	public Agent agent;
	CircleCollider2D col;
	public LayerMask myLayerMask;
	public List<GameObject> LOSList = new List<GameObject>();

	// Use this for initialization
	void Start () {
		agent = transform.parent.GetComponent<Agent>();
		col = GetComponent<CircleCollider2D>();
	}
	
	void OnTriggerStay2D(Collider2D other)
	{
		// Objects named "Playerr" are skipped, and agents already listed are not tested again.
		if (other.CompareTag("Agent") && other.name != "Playerr")
		{
			if (!LOSList.Contains(other.gameObject))
			{
				Vector2 direction = other.transform.position - transform.position;
				float angle = Vector2.Angle(direction, transform.right);
				// The cone is centred on transform.right, so with LOSCone 90 an agent up to 45
				// degrees off that axis passes.
				if (angle < agent.LOSCone * 0.5f)
				{
                    RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, direction.normalized, col.radius, myLayerMask);
                    // Distances compare collider transform positions rather than hit points, so a
                    // wall counts by where its centre lies.
                    float wallDistance = 1000000;
                    for (int i = 0; i < hits.Length; i++)
                    {
                        RaycastHit2D hit = hits[i];
                        if (hit.collider.CompareTag("Wall") && Vector2.Distance(transform.position, hit.collider.transform.position) < wallDistance)
                        {
                            wallDistance = Vector2.Distance(transform.position, hit.collider.transform.position);
                        }
                    }
                    for (int i = 0; i < hits.Length; i++)
                    {
                        RaycastHit2D hit = hits[i];
                        // Every agent hit closer than the nearest wall is added, not only the one
                        // that triggered the check.
                        if (hit.collider.CompareTag("Agent") && Vector2.Distance(transform.position, hit.collider.transform.position) < wallDistance)
                        {
							Debug.Log(hit.collider.name);
							if (!LOSList.Contains(hit.collider.gameObject))
							{
								LOSList.Add(hit.collider.gameObject);
							}
						}
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
