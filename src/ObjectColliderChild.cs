/*
 * Forwards 2D collision and trigger callbacks from this child collider to the ObjectReal on its
 * parent or grandparent, with a flag marking trigger events. Collision enter is passed on only
 * while usingObjectColliderChild is false; stay and exit always pass through.
 */
using UnityEngine;

public class ObjectColliderChild : MonoBehaviour {
	private ObjectReal myObjectReal;

	void Awake(){
		myObjectReal = transform.parent.GetComponent<ObjectReal>();
		// The search stops at the grandparent and goes no higher.
		if(myObjectReal == null && transform.parent.transform.parent != null){ // Try parent's parent if it didn't get the ObjectReal from their parent's InsideZone
			myObjectReal = transform.parent.transform.parent.GetComponent<ObjectReal>();
		}
	}

	void OnCollisionEnter2D(Collision2D other){
		if(!myObjectReal.usingObjectColliderChild){
			myObjectReal.CollisionEnter(other.collider, false);
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		myObjectReal.CollisionEnter(other, true);
	}

	void OnCollisionStay2D(Collision2D other){
		myObjectReal.CollisionStay(other.collider, false);
	}

	void OnTriggerStay2D(Collider2D other){
		myObjectReal.CollisionStay(other, true);
	}

	void OnCollisionExit2D(Collision2D other){
		myObjectReal.CollisionExit(other.collider, false);
	}

	void OnTriggerExit2D(Collider2D other){
		myObjectReal.CollisionExit(other, true);
	}

	void Update(){
	}
}
