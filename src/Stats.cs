/*
 * Keeps per-player tallies in ten-slot arrays indexed by Agent.isPlayer. AddToStat picks the array
 * by stat name, adding to integer counters and overwriting boolean flags. In multiplayer the
 * server also relays stats for non-local agents by RPC, and clients ignore them. UpdateStats adds
 * elapsed time per call. RealStart allocates the arrays and must run before either method.
 */
using UnityEngine;

public class Stats : MonoBehaviour {
    /// <summary>
    /// Cached in Awake; AddToStat and UpdateStats depend on it.
    /// </summary>
    GameController gc;
    public int[] killed;
    public int[] knockedOut;
    public int[] indirectlyKilled;
    public int[] innocentsKilled;
    public int[] angered;
    public int[] hostiled;
    public int[] damageTaken;
    public float[] timeTaken;
    public bool[] gunsUsed;
    public bool[] meleeUsed;
    public int[] destruction;
    public int[] stoleItems;
    public int[] treasuresFound;
    public int[] moneyFound;
    public int[] moneySpent;
    public int[] itemsUsed;

    void Awake () {
        gc = GameController.gameController;
    }

    void Start () {
        RealStart();
    }

    /// <summary>
    /// Reallocating zeroes every tally, so calling it again resets all players. isPlayer must lie
    /// in 0 to 9.
    /// </summary>
    public void RealStart () {
        killed = new int[10];
        knockedOut = new int[10];
        indirectlyKilled = new int[10];
        innocentsKilled = new int[10];
        angered = new int[10];
        hostiled = new int[10];
        damageTaken = new int[10];
        timeTaken = new float[10];
        destruction = new int[10];
        stoleItems = new int[10];
        treasuresFound = new int[10];
        moneyFound = new int[10];
        moneySpent = new int[10];
        itemsUsed = new int[10];
        gunsUsed = new bool[10];
        meleeUsed = new bool[10];
    }

    /// <summary>
    /// Integer form: valueType 0 makes the RPC path send numPoints.
    /// </summary>
    public void AddToStat (Agent myAgent, string statName, int numPoints) {
        AddToStat(myAgent, statName, numPoints, false, 0);
    }

    /// <summary>
    /// Boolean form: valueType 1 sends trueFalse, and numPoints is 0.
    /// </summary>
    public void AddToStat(Agent myAgent, string statName, bool trueFalse) {
        AddToStat(myAgent, statName, 0, trueFalse, 1);
    }

    public void AddToStat (Agent myAgent, string statName, int numPoints, bool trueFalse, int valueType) {
        // The server relays a non-local agent's stat to that agent's owner and still records it
        // here. A client returns without recording non-local agents. Local agents are always
        // recorded.
        if (gc.multiplayerMode) {
            if (gc.serverPlayer && !myAgent.localPlayer) {
                if (valueType == 0) {
                    myAgent.objectMult.CallRpcAddToStatInt(statName, numPoints);
                } else {
                    myAgent.objectMult.CallRpcAddToStatBool(statName, trueFalse);
                }
            }
            if (!gc.serverPlayer && !myAgent.localPlayer) {
                return;
            }
        }

        // Unknown names are ignored. Destruction and Destruction2 add to the same counter and
        // differ only in the skill-point key awarded.
        switch (statName) {
            case "Killed":
                killed[myAgent.isPlayer] += numPoints;
                break;
            case "KnockedOut":
                knockedOut[myAgent.isPlayer] += numPoints;
                break;
            case "IndirectlyKilled":
                indirectlyKilled[myAgent.isPlayer] += numPoints;
                break;
            case "InnocentsKilled":
                innocentsKilled[myAgent.isPlayer] += numPoints;
                break;
            case "Angered":
                angered[myAgent.isPlayer] += numPoints;
                break;
            case "Hostiled":
                hostiled[myAgent.isPlayer] += numPoints;
                break;
            case "DamageTaken":
                damageTaken[myAgent.isPlayer] += numPoints;
                break;
            case "Destruction":
                destruction[myAgent.isPlayer] += numPoints;
                if (myAgent.statusEffects.hasTrait("DestructionXP")) {
                    myAgent.skillPoints.AddPoints("DestructionPoints");
                }
                break;
            case "Destruction2":
                destruction[myAgent.isPlayer] += numPoints;
                if (myAgent.statusEffects.hasTrait("DestructionXP")) {
                    myAgent.skillPoints.AddPoints("DestructionPoints2");
                }
                break;
            case "StoleItems":
                stoleItems[myAgent.isPlayer] += numPoints;
                break;
            case "TreasuresFound":
                treasuresFound[myAgent.isPlayer] += numPoints;
                break;
            case "MoneyFound":
                moneyFound[myAgent.isPlayer] += numPoints;
                break;
            case "MoneySpent":
                moneySpent[myAgent.isPlayer] += numPoints;
                break;
            case "ItemsUsed":
                itemsUsed[myAgent.isPlayer] += numPoints;
                break;
            // Flags are overwritten rather than accumulated, so a later false clears an earlier
            // true.
            case "GunsUsed":
                gunsUsed[myAgent.isPlayer] = trueFalse;
                break;
            case "MeleeUsed":
                meleeUsed[myAgent.isPlayer] = trueFalse;
                break;
        }
    }

    /// <summary>
    /// Adds one Time.deltaTime per call, so it must run once per frame: 60 calls at 1/60 s add one
    /// second. Only local players count, and only when stopTime is off and gc.loadCompleteReally is
    /// true.
    /// </summary>
    public void UpdateStats () {
        for (int i = 0; i < gc.playerAgentList.Count; i++) {
            if (!gc.playerAgentList[i].stopTime && gc.playerAgentList[i].localPlayer && gc.loadCompleteReally) {
                timeTaken[gc.playerAgentList[i].isPlayer] += Time.deltaTime;
            }
        }
    }
}
