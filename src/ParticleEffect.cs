using UnityEngine;
using System.Collections;

public class ParticleEffect : MonoBehaviour {
	public GameController gc;
	public Transform tr;
	public ParticleSystem ps;
	public bool hasParent;
	public bool hasAttachedToObject;
	public PlayfieldObject attachedToObject;
	public Transform attachedToObjectTr;
}
