/*
 * Per-object targeting data that caches its Transform and Movement. AttackTowardTarget returns
 * true only when magnitude is positive, so zero or negative gives false.
 */
using UnityEngine;

public class Target : MonoBehaviour {

	public Transform tr;
	public Movement movement;
	public float curTargetDistance;
	public float curTargetDistanceItem;
	public float targetOffset;
	public float magnitude;
	public PlayfieldObject playfieldObject;
	public string targetType;

	void Awake () {
		tr = transform;
		movement = GetComponent<Movement>();
	}

	void Start () {
        
	}

	public bool AttackTowardTarget() {
		if (magnitude > 0) {
			return true;
		}
		return false;
	}
}
