/*
 * Plain serializable record holding one set of the counters and flags that Stats keeps per player
 * in arrays, with no behaviour of its own.
 */
using UnityEngine;
using System;

[Serializable]
public class EndStats {

    public int killed;
    public int knockedOut;
    public int indirectlyKilled;
    public int innocentsKilled;
    public int angered;
    public int damageTaken;
    public float timeTaken;
    public bool gunsUsed;
    public bool meleeUsed;
    public int destruction;
    public int stoleItems;
    public int treasuresFound;
    public int moneyFound;
    public int moneySpent;
    public int itemsUsed;

}
