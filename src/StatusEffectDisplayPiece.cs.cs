/*
 * One HUD text piece: its object, shown effect or trait, done flag.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class StatusEffectDisplayPiece
{
	public GameObject go;
	public StatusEffect statusEffect;
	public Trait trait;
	public Text myText;
	public Transform tr;
	public bool isDone;
	public bool isTrait;
}
