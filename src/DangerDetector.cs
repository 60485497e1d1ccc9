/*
 * Caches the parent object's Agent at Start in a public field.
 */
using UnityEngine;

public class DangerDetector : MonoBehaviour
{
	private void Start()
	{
		this.agent = base.transform.parent.GetComponent<Agent>();
	}

	public Agent agent;
}
