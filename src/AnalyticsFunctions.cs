/*
 * Sends end-of-level and end-of-game statistics to Unity Analytics as custom events. SendData does
 * nothing in debug mode, without a player agent, or in co-op or four-player mode. Otherwise each
 * payload value is the entry in gc.stats plus the matching entry in gc.sessionData.endStats for
 * the player index. Every event is sent twice, once under a fixed "A_" name and once under a name
 * prefixed with the agent's name, and the end-of-game data is split across two events.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsFunctions : MonoBehaviour
{
	private GameController gc;

	void Awake ()
	{
		// Cached in Awake, so a SendData call from another component's Start finds it set,
		// provided GameController.gameController is already assigned.
		gc = GameController.gameController;
	}

	public void SendData (string dataType)
	{
		// Because co-op and four-player are excluded here, the inner condition below holds only
		// for i == 1, so only the first player's stats are sent and playerAgent2 is not read.
		if (!gc.debugMode && gc.playerAgent != null && !gc.coopMode && !gc.fourPlayerMode)
		{
			// The index is 1-based, and the same i indexes agentName, skillLevel, endStats and
			// every gc.stats array.
			for (int i = 1; i < 3; i++)
			{
				if (gc.coopMode || gc.fourPlayerMode || i != 2)
				{
					Agent thisAgent = null;
					if (i == 1)
						thisAgent = gc.playerAgent;
					else
						thisAgent = gc.playerAgent2;

					// Counts only slots with a non-null, non-empty name; the count is used only in
					// the EndLevel events.
					int inventorySize = 0;
					foreach (InvItem item in thisAgent.inventory.InvItemList)
					{
						if (item.invItemName != null && item.invItemName != string.Empty)
						{
							inventorySize++;
						}
					}

					// Any dataType other than "EndGame" or "EndLevel" sends no event but still
					// reaches the log line below.
					if (dataType == "EndGame")
					{
						string deathMethod = thisAgent.deathMethod;
						// skillLevel is prefixed with "L_", so it is sent as a string rather than
						// a number.
						Analytics.CustomEvent ("A_FinalStats_1", new Dictionary<string, object> {
							{"agentName", gc.sessionData.agentName[i]}, 
							{"finalFloor", gc.floorName},
							{"timeTaken", gc.stats.timeTaken[i] + gc.sessionData.endStats[i].timeTaken},
							{"deathMethod", deathMethod},
							{"skillLevel", "L_" + gc.sessionData.skillLevel[i]},
							{"killed", gc.stats.killed[i] + gc.sessionData.endStats[i].killed},
							{"knockedOut", gc.stats.knockedOut[i] + gc.sessionData.endStats[i].knockedOut},
							{"indirectlyKilled", gc.stats.indirectlyKilled[i] + gc.stats.indirectlyKilled[i]},
							{"innocentsKilled", gc.stats.innocentsKilled[i] + gc.sessionData.endStats[i].innocentsKilled},
							});

						Analytics.CustomEvent ("A_FinalStats_2", new Dictionary<string, object> {
							{"angered", gc.stats.angered[i] + gc.sessionData.endStats[i].angered},
							{"damageTaken", gc.stats.damageTaken[i] + gc.sessionData.endStats[i].damageTaken},
							{"stoleItems", gc.stats.stoleItems[i] + gc.sessionData.endStats[i].stoleItems},
							{"treasuresFound", gc.stats.treasuresFound[i] + gc.sessionData.endStats[i].treasuresFound},
							{"destruction", gc.stats.destruction[i] + gc.sessionData.endStats[i].destruction},
							{"itemsUsed", gc.stats.itemsUsed[i] + gc.sessionData.endStats[i].itemsUsed},
							{"money", thisAgent.inventory.money.invItemCount},
							{"moneyFound", gc.stats.moneyFound[i] + gc.sessionData.endStats[i].moneyFound},
							{"moneySpent", gc.stats.moneySpent[i] + gc.sessionData.endStats[i].moneySpent},
							});

						// Same payloads as the two events above, under agent-specific names; this
						// copy leaves out the agentName parameter.
						Analytics.CustomEvent (thisAgent.agentName + "_FinalStats_1", new Dictionary<string, object> {
							{"finalFloor", gc.floorName},
							{"timeTaken", gc.stats.timeTaken[i] + gc.sessionData.endStats[i].timeTaken},
							{"deathMethod", deathMethod},
							{"skillLevel", "L_" + gc.sessionData.skillLevel[i]},
							{"killed", gc.stats.killed[i] + gc.sessionData.endStats[i].killed},
							{"knockedOut", gc.stats.knockedOut[i] + gc.sessionData.endStats[i].knockedOut},
							{"indirectlyKilled", gc.stats.indirectlyKilled[i] + gc.stats.indirectlyKilled[i]},
							{"innocentsKilled", gc.stats.innocentsKilled[i] + gc.sessionData.endStats[i].innocentsKilled},
							});

						Analytics.CustomEvent (thisAgent.agentName + "_FinalStats_2", new Dictionary<string, object> {
							{"angered", gc.stats.angered[i] + gc.sessionData.endStats[i].angered},
							{"damageTaken", gc.stats.damageTaken[i] + gc.sessionData.endStats[i].damageTaken},
							{"stoleItems", gc.stats.stoleItems[i] + gc.sessionData.endStats[i].stoleItems},
							{"treasuresFound", gc.stats.treasuresFound[i] + gc.sessionData.endStats[i].treasuresFound},
							{"destruction", gc.stats.destruction[i] + gc.sessionData.endStats[i].destruction},
							{"itemsUsed", gc.stats.itemsUsed[i] + gc.sessionData.endStats[i].itemsUsed},
							{"money", thisAgent.inventory.money.invItemCount},
							{"moneyFound", gc.stats.moneyFound[i] + gc.sessionData.endStats[i].moneyFound},
							{"moneySpent", gc.stats.moneySpent[i] + gc.sessionData.endStats[i].moneySpent},
							});
					}
					else if (dataType == "EndLevel")
					{
						// Empty unless addedEndLevelTrait is set. In that case the last TraitList
						// entry is taken, which requires TraitList to be non-empty whenever the
						// flag is set.
						string traitName = string.Empty;
						if (thisAgent.addedEndLevelTrait)
						{
							traitName = thisAgent.statusEffects.TraitList [thisAgent.statusEffects.TraitList.Count - 1].traitName;
						}

						// The level number goes into the event name: with curLevel 3 this sends
						// "A_Level_3", and the next event sends agentName + "_Level_3".
						Analytics.CustomEvent ("A_Level_" + gc.sessionDataBig.curLevel, new Dictionary<string, object> {
							{"skillLevel", "L_" + gc.sessionData.skillLevel[i]},
							{"timeTaken", gc.stats.timeTaken[i] + gc.sessionData.endStats[i].timeTaken},
							{"inventorySize", inventorySize},
							{"traitChosen", traitName},
							{"money", thisAgent.inventory.money.invItemCount},
							{"moneyFound", gc.stats.moneyFound[i]+ gc.sessionData.endStats[i].moneyFound},
							{"moneySpent", gc.stats.moneySpent[i] + gc.sessionData.endStats[i].moneySpent},
							});

						Analytics.CustomEvent (thisAgent.agentName + "_Level_" + gc.sessionDataBig.curLevel, new Dictionary<string, object> {
							{"skillLevel", "L_" + gc.sessionData.skillLevel[i]},
							{"timeTaken", gc.stats.timeTaken[i] + gc.sessionData.endStats[i].timeTaken},
							{"inventorySize", inventorySize},
							{"traitChosen", traitName},
							{"money", thisAgent.inventory.money.invItemCount},
							{"moneyFound", gc.stats.moneyFound[i]+ gc.sessionData.endStats[i].moneyFound},
							{"moneySpent", gc.stats.moneySpent[i] + gc.sessionData.endStats[i].moneySpent},
						});
					}
					// Logged once for each processed index, whether or not dataType matched.
					Debug.Log ("Sent Analytics!");
				}
			}
		}
	}
}
