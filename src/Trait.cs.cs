/*
 * Serializable trait record: name, update flag, in-game addition flags.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Trait
{
	public string traitName;
	public bool requiresUpdates;
	public bool addedInGame;
	public bool justAddedForNewCharacterEveryLevel;
}
