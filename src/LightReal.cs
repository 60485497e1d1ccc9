/*
 * Registers each instance in the GameController's light list on Awake with the next sequential ID,
 * and removes it on destroy. Colour and size are reset to sentinel values in Awake, so other code
 * must assign them before Start, which applies them to the child LightSprite and the transform
 * scale. A coroutine can toggle the mesh renderer by distance to the first player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class LightReal : MonoBehaviour {

	public GameController gc;
	public Transform tr;
	public GameObject go;

	public Agent playerAgent;
	public Agent playerAgent2;
	public Agent playerAgent3;
	public Agent playerAgent4;
	
	public Light myLight;
	public MeshRenderer myMeshRenderer;

	public int lightRange;

	public int lightRealID;

	public Light2D.LightSprite fancyLight;
	public GameObject fancyLightGo;

	public Sprite pointLightSpecial;

	public int startingChunk;

	public int lightSize;

	public Vector2 curPosition;
	public float curPosX;
	public float curPosY;

	public Color lightReal2Color;

	void Awake () {
		gc = GameController.gameController;
		go = gameObject;
		tr = transform;
		playerAgent = gc.playerAgent;
		playerAgent2 = gc.playerAgent2;
		playerAgent3 = gc.playerAgent3;
		playerAgent4 = gc.playerAgent4;
		myLight = GetComponent<Light>();
		myMeshRenderer = GetComponent<MeshRenderer>();
		// Post-increment hands out the counter's current value, so IDs run 0, 1, 2 in creation
		// order.
		lightRealID = gc.lightRealCount++;
		gc.lightRealsList.Add(this);

		
		try{
			fancyLight = tr.GetComponentInChildren<Light2D.LightSprite>();
			fancyLightGo = fancyLight.gameObject;
		}catch{}

		lightReal2Color = Color.black;
		lightSize = -1;
	}

	void Start () {
		if (lightReal2Color != Color.black){
			fancyLight.Color = lightReal2Color;
		}
		// Size 2 under "Med" lighting scales to 9 instead of 12, while for example size 3 scales
		// to 18.
		if (lightSize == 2 && gc.lightingType == "Med"){
			tr.localScale = new Vector3(9, 9, 1);
		}else if (lightSize != -1){
			tr.localScale = new Vector3((lightSize*6), (lightSize*6), 1);
		}
	}
	
	void OnDestroy(){
		gc.lightRealsList.Remove(this);
	}

	IEnumerator LightUpWhenClose(){
		do {
			if (Vector2.Distance(tr.position, playerAgent.tr.position) > 15){
				myMeshRenderer.enabled = false;
			}else{
				myMeshRenderer.enabled = true;
			}
			yield return new WaitForSeconds(0.2f);
		} while (playerAgent != null);
		yield break;
	}
}
