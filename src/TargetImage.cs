/*
 * Holds the reticle's fade value alphaVal and its owning agent. Awake caches the child tk2dSprite
 * and its MeshRenderer.
 */
using UnityEngine;

public class TargetImage : MonoBehaviour {

	public int alphaVal;
	public tk2dSprite spr;
	public Transform tr;
	public Agent agent;
	public MeshRenderer meshRenderer;

	void Awake () {
		tr = transform;
		spr = tr.GetChild(0).GetComponent<tk2dSprite>();
		meshRenderer = spr.GetComponent<MeshRenderer>();
	}

	void Start () {
	}

}
