/*
 * Holds one saved game as plain serializable fields, with no logic of its own. Run-wide values
 * such as the seed, level and mode flags sit beside arrays that hold character data. Small light
 * classes carry colors and status effects in a form that can be written along with everything
 * else.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using CustomCharacters;

/// <summary>
/// Marked serializable so the whole object, including its nested arrays, lists and light classes,
/// can be written out. Every type it references must also be serializable for that to work.
/// </summary>
[System.Serializable]
public class SaveGameData
{
    /// <summary>
    /// Set to false explicitly, which is also a bool's default value. No member here ever changes
    /// it.
    /// </summary>
    public bool invalidate = false;

    public string randomSeedLetter;
    public int randomSeedNum;
    public string gameCode;

    /// <summary>
    /// None of the arrays below is allocated here, so each one stays null until it is assigned.
    /// Nothing here keeps their lengths equal.
    /// </summary>
    public bool[] filled;
    public string[] agentName;
    public string[] agentOriginalName;
    public string[] gender;
    public string[] firstName;
    public string[] lastName;

    public float[] health;
    public float[] healthMax;
    public bool[] ghost;
    public bool[] zombified;
    public bool[] loud;
    public bool[] shapeShifter;
    public bool[] inhuman;
    public bool[] enforcer;
    public bool[] shirtless;
    public bool[] pantsless;
    public bool[] scary;
	public bool[] feelingLucky;
	public bool[] feelingUnlucky;
    public bool[] confused;
    public bool[] upperCrusty;
    public float[] hardToSeeFromDistance;
    public float[] timeSinceLastTookDrugs;
    public int[] enduranceStatDefault;
    public int[] enduranceStatMod;
    public int[] speedMax;
    public int[] speedStatDefault;
    public int[] speedStatMod;
    public int[] strength;
    public int[] strengthMax;
    public int[] strengthStatDefault;
    public int[] strengthStatMod;
    public int[] accuracyStatDefault;
    public int[] accuracyStatMod;
    public int[] critChance;
    public int[] employerNum;
    public int[] debtAmount;
    public int[] investment;
    public int[] levelsGained;
    public string[] deathMethod;
    public string[] deathMethodItem;
    public string[] deathMethodObject;
    public string[] deathKiller;
    public int[] modMeleeSkill;
    public int[] modGunSkill;
    public int[] modToughness;
    public int[] modVigilant;
    public int playerColor;
    /// <summary>
    /// These are arrays of lists, so two allocations are needed: the outer array, and then each
    /// list inside it. Until a slot's list is assigned, that slot holds null.
    /// </summary>
    public List<StatusEffectLight>[] statusEffectList;
    public List<Trait>[] traitList;
    public List<InvItemLight>[] invItemList;
    public InvItemLight[] equippedWeapon;
    public InvItemLight[] equippedSpecialAbility;
    public InvItemLight[] equippedArmor;
    public InvItemLight[] equippedArmorHead;
    public InvItemLight[] defaultArmorHead;
    public int[] skillPoints;
    public int[] skillLevel;

    public int[] drankAlcoholicBeverages;
    public int[] usedOnlyFists;

    public string[] bigQuest;
    public string[] bigQuestStatusGame;
    public string[] bigQuestStatusTheme;
    public int[] bigQuestCountGame;
    public int[] bigQuestCountTheme;

    public int gangbangersKilled;
    public int gravestonesDestroyed;

    public float stockPrice;
    public float currentStockPrice;

    /// <summary>
    /// Colors are kept as Color32Light rather than a Unity color type, so each entry stays a plain
    /// object of four bytes.
    /// </summary>
    public Color32Light[] skinColor;
    public string[] skinColorName;
    public Color32Light[] hairColor;
    public string[] hairColorName;
    public Color32Light[] facialHairColor;
    public string[] facialHairColorName;
    public Color32Light[] bodyColor;
    public Color32Light[] legsColor;
    public Color32Light[] eyesColor;

    public string[] hairType;
    public string[] facialHairType;
    public string[] headPieceType;
    public bool[] canHaveFacialHair;
    public bool[] cantShowHairUnderHeadPiece;
    public SaveCharacterData[] customCharacterData;

    public EndStats[] endStats;
    public List<string> syringesIdentified;
    public List<SyringeReference> syringeReferences;
    public List<string> syringeColorsAvailable;

    public List<string> questItemsGiven;

    public List<int> usedChunks;
    public List<string> challenges;
    public List<string> originalChallenges;

    public bool coopMode;
    public bool fourPlayerMode;
    public bool threePlayer;
    public bool multiplayerMode;
    public int curLevel;
    public int curLevelEndless;

    public bool didCanalHoles;
    public int levelTheme;

    /// <summary>
    /// There are exactly four numbered lists here, not an array. Supporting a fifth machine, or a
    /// fifth starting-item list below, would need a new field.
    /// </summary>
    public List<string> loadoutsForMachine1;
    public List<string> loadoutsForMachine2;
    public List<string> loadoutsForMachine3;
    public List<string> loadoutsForMachine4;

    public List<string> characterStartingItems1;
    public List<string> characterStartingItems2;
    public List<string> characterStartingItems3;
    public List<string> characterStartingItems4;

    public int continues;
}

/// <summary>
/// Stores one RGBA color as four bytes, each from 0 to 255.
/// </summary>
[System.Serializable]
public class Color32Light
{
    public byte r;
    public byte g;
    public byte b;
    public byte a;
}

[System.Serializable]
public class StatusEffectLight
{
    /// <summary>
    /// New instances start with keepBetweenLevels set to true. Every other field keeps its language
    /// default of null, 0 or false.
    /// </summary>
    public StatusEffectLight()
    {
        keepBetweenLevels = true;
    }

    public string statusEffectName;
    public int curTime;
    public int prevTime;
    public bool onDisplay;
    public int startTime;
    public bool infiniteTime;
    public bool dontRemoveOnDeath;
    public bool removeOnKnockout;
    public bool keepBetweenLevels;
}
