using UnityEngine;
using System.Collections;

public class ObjectMouseBox : MonoBehaviour {
	GameController gc;
	ObjectSprite objectSprite;
	public Transform tr;
	public BoxCollider2D mouseBoxCollider;

	public ObjectReal objectReal;//will be null for non-single use mouse boxes

	// Use this for initialization
	void Awake () {
		gc = GameController.gameController;
		tr = transform;
		mouseBoxCollider = GetComponent<BoxCollider2D>();
	}

	void Start(){
		StartCoroutine(WaitToSetup());
	}
	/// <summary>
	/// Polls each frame for the parent ObjectReal. It gives up once loading has fully finished,
	/// then logs an error.
	/// </summary>
	IEnumerator WaitToSetup(){
		if(objectReal == null){
			objectReal = transform.parent.GetComponent<ObjectReal>();
		}
		while(objectReal == null && !gc.loadCompleteReally){
			//Parent isn't usually setup before this, so we must wait..
			objectReal = transform.parent.GetComponent<ObjectReal>();
			yield return null;
		}

		if(objectReal != null){
			objectSprite = objectReal.objectSprite;
			objectSprite.hasObjectMouseBox = true;
			objectSprite.objectMouseBox = this;
			// z -9.5 puts the box in front of the object so mouse raycasts hit it first.
			tr.position = new Vector3(objectReal.tr.position.x, objectReal.tr.position.y, -9.5f);
			if(objectReal.gc.consoleVersion){//Console controllers don't support touch, so no point in having this active.
				gameObject.SetActive(false);
			}
		} else {
			Debug.LogError("MouseBox Error (Parent): " + tr.parent);
			Debug.LogError("MouseBox Error (Parent's Parent): " + tr.parent.transform.parent);
		}
		yield break;
	}
	void OnMouseEnter(){
	}
	void OnMouseOver(){
		if(objectSprite != null){
			// Mouse hover is always credited to the first player, whatever the mode.
			objectSprite.MouseOrTargetOver(gc.playerAgent);
		}
	}
	void OnMouseExit(){
		if(objectSprite != null){
			objectSprite.MouseOrTargetExit(gc.playerAgent);
		}
	}
	/// <summary>
	/// Does nothing until setup has found a sprite, so clicks during loading are dropped.
	/// </summary>
	public virtual void OnMouseDown(){//It'll be around here the player can get an object info
		if(objectSprite != null){
			objectSprite.OnMouseDown();
		}
	}
}
