using UnityEngine;
using System.Collections;

/// <summary>
/// A spawned (pooled) particle effect. While it is attached to an object it follows it; once its
/// particle system has stopped and its last particles had time to fade, it returns to the pool.
/// </summary>
public class ParticleEffect : MonoBehaviour {
	GameController gc;
	public Transform tr;
	public ParticleSystem ps;
	public bool hasParent;
	public bool hasAttachedToObject;
	public PlayfieldObject attachedToObject;
	public Transform attachedToObjectTr;

	float stoppedTime;
	bool removing;

	void Awake () {
		gc = GameController.gameController;
		tr = transform;
		ps = GetComponent<ParticleSystem>();
	}

	/// <summary>
	/// Runs on every spawn from the pool: the effect starts playing afresh, with no parent flag or
	/// attachment left from an earlier use.
	/// </summary>
	void OnEnable () {
		if (gc == null) {
			gc = GameController.gameController;
		}
		hasParent = false;
		hasAttachedToObject = false;
		attachedToObject = null;
		attachedToObjectTr = null;
		stoppedTime = 0f;
		removing = false;
		if (ps != null) {
			ps.Play();
		}
		if (gc != null && !gc.particleEffectsList.Contains(this)) {
			gc.particleEffectsList.Add(this);
		}
	}

	void OnDestroy () {
		if (gc != null) {
			gc.particleEffectsList.Remove(this);
		}
	}

	void LateUpdate () {
		if (removing) {
			return;
		}
		if (hasAttachedToObject) {
			if (attachedToObject == null || attachedToObjectTr == null || !attachedToObject.gameObject.activeInHierarchy) {
				// What it was attached to is gone, so it stops emitting and lets its particles
				// fade where they are.
				DetachFromObject();
			} else if (tr.parent != attachedToObjectTr) {
				tr.position = new Vector3(attachedToObjectTr.position.x, attachedToObjectTr.position.y, tr.position.z);
			}
		}
		if (ps == null || ps.isPlaying) {
			stoppedTime = 0f;
			return;
		}
		// A stopped effect still under an object's own hierarchy belongs to that object, which
		// recycles it.
		if (tr.parent != null && !IsLooseParent(tr.parent)) {
			return;
		}
		stoppedTime += Time.deltaTime;
		if (stoppedTime >= ps.main.duration) {
			RemoveMe();
		}
	}

	bool IsLooseParent (Transform parent) {
		if (gc == null) {
			return true;
		}
		if (gc.particleEffectsNest != null && parent == gc.particleEffectsNest.transform) {
			return true;
		}
		if (gc.spawnerMain != null && parent == gc.spawnerMain.particleEffectTransform) {
			return true;
		}
		return false;
	}

	void DetachFromObject () {
		hasAttachedToObject = false;
		attachedToObject = null;
		attachedToObjectTr = null;
		if (ps != null && ps.isPlaying) {
			ps.Stop();
		}
		if (gc != null && gc.particleEffectsNest != null && tr.parent != null && !IsLooseParent(tr.parent)) {
			tr.SetParent(gc.particleEffectsNest.transform);
		}
	}

	void RemoveMe () {
		removing = true;
		if (gc != null) {
			gc.particleEffectsList.Remove(this);
		}
		gameObject.Recycle();
	}
}
