/*
 * Serializable records of player progress: UnlockSaveData holds unlocks, death and win totals,
 * nuggets, tutorial and version state, custom character slots and a list of HighScore entries.
 * Each entry stores a run's score, floor, time and cause of death, both as values and as display
 * text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Timers;
using UnityEngine;

[Serializable]
public class UnlockSaveData
{
    public InvItemLight storedItem;

	public List<Unlock> unlocks = new List<Unlock>();

	public int totalDeaths;

    public int totalWins;

	public int nuggets;

	public string lastDailyRun;

	public bool finishedTutorial;

    public List<HighScore> highScores = new List<HighScore>();

    public bool viewedReadThis;

    public List<string> customCharacterSlots = new List<string>();

    public string currentVersion;

    /// <summary>
    /// Leaves the fields at their initializers, so a new instance starts with empty lists rather
    /// than null.
    /// </summary>
    public UnlockSaveData()
    {
    }
}

[Serializable]
public class HighScore
{
    public int skillPoints;

    public int skillLevel;

    public string agentName;

    public int finalFloor;

    public string finalFloorText;

    public float timeTaken;

    public string timeTakenText;

    public string deathMethod;

    public string deathKiller;
}
