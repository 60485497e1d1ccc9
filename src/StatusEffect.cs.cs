/*
 * Serializable status effect record holding its name, timers, flags for display and persistence,
 * and the agent that caused it.
 */
using UnityEngine;

[System.Serializable]
public class StatusEffect
{
	public string statusEffectName;
	public int curTime;
	public int prevTime;
	public bool onDisplay;
	public int startTime;
	public bool keepBetweenLevels = true;
	public bool infiniteTime;
	public bool dontRemoveOnDeath;
	public bool removeOnKnockout;
	public Agent causingAgent;
}
