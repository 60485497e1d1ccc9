/*
 * Drives a reusable temporary light that is recycled rather than destroyed and can be faked active
 * while its GameObject stays inactive. RealAwake caches components once and hides the child
 * LightSprite renderer. SetupLight resets the sprite flags and plays an animation chosen by
 * lightType, and a frame later it assigns one of two static materials that either treat walls as
 * obstacles or ignore them. LightFade reparents the light, fades its alpha and recycles it, and
 * the destroying flag stops recycling once FakeSetInactive has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LightTemp : MonoBehaviour {

	public GameController gc;
	public Transform tr;
	public GameObject go;

	public Agent playerAgent;
	public Agent playerAgent2;
	public Agent playerAgent3;
	public Agent playerAgent4;
	
	public Light myLight;
	public Light mySpriteLight;

	public int lightRange;

	public Light2D.LightSprite fancyLight;
	public GameObject fancyLightGo;
	public Renderer fancyLightRenderer;

	public bool wallsBlock;

	public string lightType;

	public Animator animator;

	private bool awoken = false;
	
	public static Material wallCollisionMaterial;
	public static Material noWallCollisionMaterial;
	public static bool setMaterials;

	public Sprite pointLight6;
	public Material light60Points;
	public Material light60PointsDupe;

	public bool fakeActive;

	public bool destroying;
	
	/// <summary>
	/// Set while TempAwake briefly activates the object, so OnEnable leaves the renderer hidden.
	/// </summary>
	bool doTempAwake;
	
	void Awake() {
		if (!awoken){
			RealAwake();
		}
	}
	
	/// <summary>
	/// Guarded by awoken so callers can force initialisation before Unity's Awake without it
	/// repeating.
	/// </summary>
	public void RealAwake(){
		if (awoken){
			return;
		}
		awoken = true;
		gc = GameController.gameController;
		go = gameObject;
		tr = transform;
		playerAgent = gc.playerAgent;
		playerAgent2 = gc.playerAgent2;
		playerAgent3 = gc.playerAgent3;
		playerAgent4 = gc.playerAgent4;
		myLight = GetComponent<Light>();
		
		animator = GetComponent<Animator>();
		
		try{
			fancyLight = tr.GetComponentInChildren<Light2D.LightSprite>();
			fancyLightGo = fancyLight.gameObject;
			fancyLightRenderer = fancyLight.GetComponent<Renderer>();
			fancyLightRenderer.enabled = false;
		}catch{}
		
		if (animator != null){
			animator.enabled = false;
		}
	}
	
	public void TempAwake(){
		// Before loading completes, this activates the object for one frame so Unity runs its
		// activation callbacks, and TempAwake2 then deactivates it.
		if (!gc.loadComplete){
			doTempAwake = true;
			go.SetActive(true);
			StartCoroutine(TempAwake2());
		}
	}
	
	IEnumerator TempAwake2() {
		yield return null;
		go.SetActive(false);
		doTempAwake = false;
	}

	void OnEnable(){
		if (doTempAwake){
			return;
		}
		destroying = false;
		fancyLightRenderer.enabled = true;
	}

	void OnDisable(){
		fancyLightRenderer.enabled = false;
	}

	/// <summary>
	/// Calls OnEnable directly, turning the LightSprite renderer on without activating the
	/// GameObject.
	/// </summary>
	public void FakeSetActive(){
		fakeActive = true;
		OnEnable();
	}

	public void FakeSetInactive(){
		fakeActive = false;
		// Setting destroying makes RecycleMe and both fade paths skip recycling.
		destroying = true;
		animator.enabled = false;
		OnDisable();
	}

	public void RecycleMe(){
		// Exceptions from Recycle are swallowed.
		try{
			if (destroying == false){
				gameObject.Recycle();
			}
		}catch{}
	}

	public void SetupLight(){
		// Each use starts from wallsBlock false and cleared LightSprite flags, so a pooled light
		// carries nothing over from its previous type.
		wallsBlock = false;
		bool hasFancy = false;
		if (animator != null){
			animator.enabled = true;
		}
		if (fancyLight != null){
			hasFancy = true;
			fancyLight.transform.localPosition = Vector3.zero;
			fancyLight.mustForceUpdate = false;
			fancyLight.animatedLight = false;
			fancyLight.animatedSimple = false;
			fancyLight.alphaChanged = false;
			fancyLight.rogueLight = false;
			fancyLight.bulletChanges = false;
		}

		// "Item" and unknown types play no animation. Only Lamp, Explosion and GunFlash set
		// wallsBlock, and only when a LightSprite exists.
		switch (lightType){
		case "Item":
			break;
		case "Lamp":
		{
			if (hasFancy){
				wallsBlock = true;
			}
			animator.Play("Lamp");
		}
			break;
		case "BulletNormal":
		{
			animator.Play("Bullet");
		}
			break;
		case "BulletShotgun":
		{
			animator.Play("ShotgunBullet");
		}
			break;
		case "BulletRocket":
		{
			animator.Play("Bullet");
		}
			break;
		case "BulletFire":
		{
			animator.Play("FlamethrowerLight");
		}
			break;
		case "BulletGhostBlaster":
		{
			animator.Play("GhostBlasterLight");
			if (hasFancy){
				fancyLight.animatedLight = true;
			}
		}
			break;
		case "Explosion":
		{
			if (hasFancy){
				wallsBlock = true;
				fancyLight.animatedLight = true;
			}
			animator.Play("Explosion");
		}
			break;
		case "GunFlash":
		{
			if (hasFancy){
				wallsBlock = true;
				fancyLight.animatedLight = true;
			}
			animator.Play("GunFlash");
		}
			break;
		case "Fire":
		{
			animator.Play("FireStart");
			if (hasFancy){
				fancyLight.animatedLight = true;
			}
		}
			break;
		case "BulletTranquilizer":
		{
			animator.Play("ShotgunBullet");
			if (hasFancy){
				fancyLight.animatedLight = true;
			}
		}
			break;
		case "BulletDart":
		{
			animator.Play("ShotgunBullet");
			if (hasFancy){
				fancyLight.animatedLight = true;
			}
		}
			break;
		case "BulletShrink":
		{
			animator.Play("Bullet");
			if (hasFancy){
				fancyLight.animatedLight = true;
			}
		}
			break;
		case "BulletFreezeRay":
		{
			animator.Play("Bullet");
			if (hasFancy){
				fancyLight.animatedLight = true;
			}
		}
			break;
		case "BulletTaser":
		{
			animator.Play("ShotgunBullet");
			if (hasFancy){
				fancyLight.animatedLight = true;
			}
		}
			break;
		case "BulletWaterPistol":
		{
			animator.Play("ShotgunBullet");
			if (hasFancy){
				fancyLight.animatedLight = true;
			}
		}
			break;
		}
		
		tr.localScale = Vector3.one;
		
		if (hasFancy){
			StartCoroutine(LateLight());
		}

		// Only a LightSprite light whose type left wallsBlock false gets the no-obstacle material,
		// and every other case starts SetWallCollisions.
		if (wallsBlock == false && hasFancy != false){
			StartCoroutine(SetNoWallCollisions());
		}else{
			StartCoroutine(SetWallCollisions());
		}
	}
	
	public void StartFireAnim(){
		animator.Play("Fire");
	}
	
	/// <summary>
	/// Holds the duplicate material until loading completes and one more frame ends, and forces a
	/// LightSprite update on each swap.
	/// </summary>
	IEnumerator LateLight(){
		fancyLight.mustForceUpdate = true;
		fancyLight.Material = light60PointsDupe;
		while (gc.loadComplete == false){
			yield return null;
		}
		
		yield return new WaitForEndOfFrame();
		
		fancyLight.Material = light60Points;
		fancyLight.mustForceUpdate = true;
	}
	
	public void LightFade(){
		tr.SetParent(gc.lightsNest.transform);
		animator.enabled = false;
		// Coroutines cannot start on an inactive object, so inactive lights skip the fade and
		// recycle at once.
		if (go.activeSelf){
			StartCoroutine(LightFade2());
		}else if (destroying == false){
			RecycleMe();
		}
	}
	
	IEnumerator LightFade2(){
		while (fancyLight.Color.a > 0){
			yield return new WaitForFixedUpdate();
			// Alpha drops by 0.05 per fixed step, so a light starting at alpha 1 takes about 20
			// steps to vanish.
			fancyLight.Color = new Color(fancyLight.Color.r, fancyLight.Color.g, fancyLight.Color.b, fancyLight.Color.a - 0.05f);
		}
		if (destroying == false){
			RecycleMe();
		}
		yield break;
	}
	
	public IEnumerator SetNoWallCollisions(){
		// Waits one frame before reading or assigning materials.
		yield return null;
		SetupMaterials();
		fancyLightRenderer.sharedMaterial = noWallCollisionMaterial;
	}
	
	public IEnumerator SetWallCollisions(){
		yield return null;
		SetupMaterials();
		fancyLightRenderer.sharedMaterial = wallCollisionMaterial;
	}
	
	public void SetupMaterials(){
		// Runs once for all LightTemp instances. The first light's renderer material gets
		// _ObstacleMul 500, and a clone set to 0 becomes the no-wall material, both then shared
		// through sharedMaterial.
		if (setMaterials == false){
			wallCollisionMaterial = fancyLight.GetComponent<Renderer>().material;
			wallCollisionMaterial.SetFloat("_ObstacleMul", 500);
			noWallCollisionMaterial = Instantiate(wallCollisionMaterial) as Material;
			noWallCollisionMaterial.SetFloat("_ObstacleMul", 0);
			setMaterials = true;
		}
	}
}
