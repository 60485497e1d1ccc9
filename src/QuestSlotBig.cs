/*
 * Builds the text for one large optional quest slot on a quest sheet, for the player who opened
 * that sheet. Start caches the shared game controller, the parent QuestSheet and the child UI
 * elements found by name. GetQuestInfo must be called after Start, once questSheet.openedByPlayer
 * holds an agent. It picks a branch by the agent's bigQuest string and builds questDescription in
 * a fixed order: the quest text, a current-run line, an area line, then a floor line. The Display
 * helpers add the run and area lines, reading per-player arrays in gc.sessionData at index
 * isPlayer - 1, and the floor counts come from agent.objectMultExtraVars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Assertions;
using Vectrosity;
using UnityEngine.UI;
using Rewired;
using UnityEngine.Profiling;

/// <summary>
/// Reads quest state from the game controller and from the agent that opened the parent sheet, and
/// writes it into its own child Text and Image elements. Its public Display methods only append to
/// questDescription and read agent and endlessMode, so they rely on GetQuestInfo having set those
/// fields first.
/// </summary>
public class QuestSlotBig : MonoBehaviour
{
    /// <summary>
    /// Cached from the static GameController.gameController in Start. Every method except Start
    /// reads it, so calling them before Start runs throws a NullReferenceException.
    /// </summary>
    GameController gc;
    public GameObject go;
    /// <summary>
    /// Assigned again at the start of each GetQuestInfo call. The Display helpers read
    /// agent.isPlayer from it to index the per-player session arrays, so they only give correct
    /// output after GetQuestInfo has set it.
    /// </summary>
    public Agent agent;
    /// <summary>
    /// Taken from the parent transform in Start, so this slot must sit directly under a QuestSheet
    /// object. That object supplies the opening player and otherAgent.
    /// </summary>
    public QuestSheet questSheet;
    public Image questBackground;
    public Text questTitle;
    public Text questDescription;
    public Material lineMaterial;
    public Texture lineTexture;
    public List<VectorLine> questLines = new List<VectorLine>();
    /// <summary>
    /// GetQuestInfo uses this group's alpha to show, hide or dim the whole slot. It does not change
    /// interactivity or raycast blocking.
    /// </summary>
    public CanvasGroup canvasGroup;
    public Text optionalText;
    public Image questColorIndicator;
    public Transform questColorIndicatorTr;
    /// <summary>
    /// Recomputed on every GetQuestInfo call from the challenge list. When it is true, the three
    /// run-line helpers return before writing anything, so only the area and floor lines appear.
    /// </summary>
    public bool endlessMode;

    // Start is called before the first frame update
    void Start()
    {
        // Each Find below looks up a direct child by exact name. If a child is renamed or missing,
        // Find returns null and the chained GetComponent call throws, so the prefab hierarchy has
        // to keep these names.
        gc = GameController.gameController;
        go = gameObject;
        // Needs the parent object to carry a QuestSheet component. Otherwise questSheet is null
        // and the first line of GetQuestInfo throws.
        questSheet = transform.parent.GetComponent<QuestSheet>();
        questBackground = transform.Find("QuestBackground").GetComponent<Image>();
        questTitle = transform.Find("QuestTitle").GetComponent<Text>();
        questDescription = transform.Find("QuestDescription").GetComponent<Text>();
        canvasGroup = GetComponent<CanvasGroup>();
        optionalText = transform.Find("OptionalText").GetComponent<Text>();
        questColorIndicator = transform.Find("QuestColorIndicator").GetComponent<Image>();
        // The transform is cached here alongside the image, but none of the methods shown here
        // read it.
        questColorIndicatorTr = questColorIndicator.transform;

    }

    /// <summary>
    /// Maps gc.levelTheme to a localized area name by key: 0 gives "Floor1Name" and so on up to 4,
    /// which gives "Floor5Name". Any other value returns an empty string, so area lines then start
    /// with ": ". For example, levelTheme 2 looks up "Floor3Name" in the "Interface" table.
    /// </summary>
    public string GetLevelName()
    {
        if (gc.levelTheme == 0)
        {
            return gc.nameDB.GetName("Floor1Name", "Interface");
        }
        if (gc.levelTheme == 1)
        {
            return gc.nameDB.GetName("Floor2Name", "Interface");
        }
        if (gc.levelTheme == 2)
        {
            return gc.nameDB.GetName("Floor3Name", "Interface");
        }
        if (gc.levelTheme == 3)
        {
            return gc.nameDB.GetName("Floor4Name", "Interface");
        }
        if (gc.levelTheme == 4)
        {
            return gc.nameDB.GetName("Floor5Name", "Interface");
        }
        // Reached when levelTheme is below 0 or above 4, which includes the value 5 that
        // GetQuestInfo handles on its own path.
        return string.Empty;
    }

    /// <summary>
    /// Refreshes the whole slot for the agent that opened the parent sheet. It sets visibility, the
    /// optional header and the title key, and then either shows the special text for levelTheme 5
    /// or builds the run, area and floor lines for the agent's bigQuest. Description text is reset
    /// with "=" before lines are appended, so repeated calls don't pile up old lines.
    /// </summary>
    public void GetQuestInfo()
    {
        // Must be non-null, because agent.agentName is read on the next line before any other
        // check.
        agent = questSheet.openedByPlayer;
        // When the quest system says this character can't have a big quest, the slot is made fully
        // transparent and nothing else is updated. Any text left from an earlier call stays in
        // place but can't be seen.
        if (!gc.quests.CanHaveBigQuest(agent.agentName))
        {
            canvasGroup.alpha = 0;
            return;
        }
        // The alpha is reset to 1 before the dimming check, so a slot that was dimmed for another
        // agent earlier becomes fully visible again once otherAgent is null.
        canvasGroup.alpha = 1f;
        // When the sheet also has another agent, the slot stays readable but is drawn at 25%
        // opacity.
        if (questSheet.otherAgent != null)
        {
            canvasGroup.alpha = 0.25f;
        }
        // Either the "Endless" or the "Sandbox" challenge turns on endlessMode, and that hides the
        // run line in the three helpers that check it.
        if (gc.challenges.Contains("Endless") || gc.challenges.Contains("Sandbox"))
        {
            endlessMode = true;
        } else
        {
            endlessMode = false;
        }
        // Plain assignment, so the header is rebuilt from scratch each time. The player tag below
        // is then appended to this fresh string.
        optionalText.text = gc.nameDB.GetName("BigQuest", "Interface") + " (" + gc.nameDB.GetName("Optional", "Interface") + ") (BETA!)";
        // The tag is added only in co-op or four-player mode. isPlayer values 1 to 4 each pick a
        // rich-text color and a localized player label, for example player 2 gives "
        // <color=lime>(" plus the "P2" name.
        if (gc.coopMode || gc.fourPlayerMode)
        {
            if (agent.isPlayer == 1)
            {
                optionalText.text += " <color=cyan>(" + gc.nameDB.GetName("P1", "Interface");
            }
            if (agent.isPlayer == 2)
            {
                optionalText.text += " <color=lime>(" + gc.nameDB.GetName("P2", "Interface");
            }
            if (agent.isPlayer == 3)
            {
                optionalText.text += " <color=magenta>(" + gc.nameDB.GetName("P3", "Interface");
            }
            if (agent.isPlayer == 4)
            {
                optionalText.text += " <color=yellow>(" + gc.nameDB.GetName("P4", "Interface");
            }
            // Closes the parenthesis and color tag opened above. It is appended whether or not
            // isPlayer matched one of the four values.
            optionalText.text += ")</color>";
        }
        // The title is hidden for every recognized quest, but its text is still updated on the
        // next line. Only the default branch of the switch shows it again.
        questTitle.gameObject.SetActive(false);
        // The title key is formed from the quest id, so a bigQuest of "Thief" looks up "Thief_BQ"
        // in the "Unlock" table.
        questTitle.text = gc.nameDB.GetName(agent.bigQuest + "_BQ", "Unlock");
        // For levelTheme 5 the description shows only a final result and returns before any run or
        // area lines are built. It uses a "BQC_" key when the quest id is in the session's
        // completed list, and a generic failed-end message otherwise.
        if (gc.levelTheme == 5)
        {
            if (gc.sessionData.bigQuestsCompleted.Contains(agent.bigQuest))
            {
                questDescription.text = gc.nameDB.GetName("BQC_" + agent.bigQuest, "Unlock");
            } else
            {
                questDescription.text = gc.nameDB.GetName("BigQuestFailedEnd", "Interface");
            }
            return;
        }
        // Assigning here resets the description. The trailing newline together with the extra one
        // on the next line leaves a blank line between the quest text and the status lines
        // appended by the switch.
        questDescription.text = gc.nameDB.GetName("D2_" + agent.bigQuest + "_BQ", "Unlock") + "\n";
        questDescription.text += "\n";
        // QuickGame changes the fixed run and area targets in the counter-based quests (Cop,
        // Doctor, Businessman, Hobo), and it changes the floor level at which Cop moves to its
        // promotion display.
        bool quickGame = gc.challenges.Contains("QuickGame");
        // These are the current floor's progress and target as stored on the agent. The counter
        // helpers add objectCount to stored session totals, so the floor's progress counts toward
        // the run and area figures shown.
        var objectCount = agent.objectMultExtraVars.bigQuestObjectCount;
        var objectCountTotal = agent.objectMultExtraVars.bigQuestObjectCountTotal;
        // These stay 0 unless a counter-based branch sets them. They are passed to the helpers
        // only after being set.
        int myTotal = 0;
        int myFloorTotal = 0;
        // Any exception raised in the switch, such as an out-of-range player index in a helper, is
        // caught below. The method then ends, and the description keeps whatever text had been
        // appended up to that point.
        try
        {
            // Each case calls its run helper and then its area helper, and then appends one floor
            // line. Keeping that order matters because every step appends to the same text.
            switch (agent.bigQuest)
            {
                // Count-based floor line. A total of 0 shows the "FloorClear2" text in green, a
                // completed floor shows "count/total" in green, and anything else shows it
                // uncolored, for example "Floor: 2/5 Neutralized".
                case "Gangbanger":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (objectCountTotal == 0)
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                    }
                    else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Neutralized", "Interface") + "</color>";
                    } else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Neutralized", "Interface");
                    }
                    break;
                // Uses the same count-based layout and wording as "Gangbanger".
                case "GangbangerB":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (objectCountTotal == 0)
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                    }
                    else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Neutralized", "Interface") + "</color>";
                    }
                    else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Neutralized", "Interface");
                    }
                    break;
                // Unlike most count-based cases, there is no zero-total check here, so a floor
                // with a total of 0 shows "0 / 0" colored by the completion check. The separators
                // also have spaces around the slash.
                case "Zombie":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + " / " + objectCountTotal + " " + gc.nameDB.GetName("Zombified", "Interface") + "</color>";
                    }
                    else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + " / " + objectCountTotal + " " + gc.nameDB.GetName("Zombified", "Interface");
                    }
                    break;
                case "Cop":
                    // Picks the display mode by floor. From curLevel 13, or 9 in a quick game, it
                    // shows the promotion goal. Below that it shows cop-point counters. For
                    // example, curLevel 12 in a normal game still shows counters, and curLevel 13
                    // switches.
                    if (((!quickGame) && (gc.sessionDataBig.curLevel >= 13)) || ((quickGame) && (gc.sessionDataBig.curLevel >= 9)))
                    {
                        DisplayBasicRunMessageIgnoreFloor();
                        DisplayBasicThemeMessageIgnoreFloor();
                        // The run check with its second argument true comes first. When that check
                        // fails, the promotion goal is shown in red before the floor completion
                        // check is consulted.
                        if (!gc.quests.CheckIfBigQuestCompleteRun(agent, true))
                        {
                            questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("GetPromotedBySupercop", "Interface") + "</color>";
                        }
                        else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("GetPromotedBySupercop", "Interface") + "</color>";
                        }
                        else
                        {
                            questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("GetPromotedBySupercop", "Interface");
                        }
                    } else
                    {
                        // Run and area targets for cop points: 100 and 20 in a quick game, 150 and
                        // 30 otherwise. These feed the counter helpers only, because the floor
                        // line below prints its own fixed "/10".
                        if (quickGame)
                        {
                            myTotal = 100;
                            myFloorTotal = 20;
                        } else
                        {
                            myTotal = 150;
                            myFloorTotal = 30;
                        }
                        // useRed is false for both helpers, so an unfinished run or area is shown
                        // uncolored with its running total, for example 40 stored plus 5 on this
                        // floor gives "45/150".
                        DisplayCounterRunMessage(objectCount, myTotal, "CopPoints", false, false);
                        DisplayCounterThemeMessage(objectCount, myFloorTotal, "CopPoints", false, false);
                        // Floor line in cop points. It is green once the floor check passes and
                        // uncolored otherwise.
                        if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/10 " + gc.nameDB.GetName("CopPoints", "Interface") + "</color>";
                        }
                        else
                        {
                            questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/10 " + gc.nameDB.GetName("CopPoints", "Interface");
                        }
                    }
                    break;
                case "Doctor":
                    // Targets of 20 run and 4 area in a quick game, or 30 and 6 otherwise. Both
                    // helpers get useRed and the wait flag set, so an unfinished goal is red and a
                    // waiting status replaces the count.
                    if (quickGame)
                    {
                        myTotal = 20;
                        myFloorTotal = 4;
                    } else
                    {
                        myTotal = 30;
                        myFloorTotal = 6;
                    }
                    DisplayCounterRunMessage(objectCount, myTotal, "StatsKilled", true, true);
                    DisplayCounterThemeMessage(objectCount, myFloorTotal, "StatsKilled", true, true);
                    // Here the floor line is red rather than uncolored until the floor check
                    // passes, matching the red used by the two helper lines above.
                    if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/2 " + gc.nameDB.GetName("StatsKilled", "Interface") + "</color>";
                    } else
                    {
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/2 " + gc.nameDB.GetName("StatsKilled", "Interface") + "</color>";
                    }
                    break;
                case "Businessman":
                    // Same targets and red styling as "Doctor", but it counts withdrawals instead.
                    if (quickGame)
                    {
                        myTotal = 20;
                        myFloorTotal = 4;
                    }
                    else
                    {
                        myTotal = 30;
                        myFloorTotal = 6;
                    }
                    DisplayCounterRunMessage(objectCount, myTotal, "Withdrawals", true, true);
                    DisplayCounterThemeMessage(objectCount, myFloorTotal, "Withdrawals", true, true);
                    if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/2 " + gc.nameDB.GetName("Withdrawals", "Interface") + "</color>";
                    }
                    else
                    {
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/2 " + gc.nameDB.GetName("Withdrawals", "Interface") + "</color>";
                    }
                    break;
                case "ShapeShifter":
                    // When the floor total is 999, the fail helpers replace the normal run and
                    // area lines and the floor reads as out of options. Otherwise the normal lines
                    // follow.
                    if (objectCountTotal == 999)
                    {
                        DisplayRunFail();
                        DisplayThemeFail();
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("OutOfOptions", "Interface") + "</color>";
                    } else
                    {
                        DisplayBasicRunMessage();
                        DisplayBasicThemeMessage();
                        // A completed floor names both targets: agent type bigQuestTarget2 as the
                        // victim and bigQuestTarget1 as the form to use. An empty bigQuestTarget1
                        // is shown as out of options, and the last branch highlights both names in
                        // yellow.
                        if (objectCountTotal == 0)
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                        }
                        else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Kill", "Interface") + " " + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget2, "Agent") + " " + gc.nameDB.GetName("With", "Interface") + " " + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Agent") + "</color>";
                        } else if(agent.objectMultExtraVars.bigQuestTarget1 == string.Empty)
                        {
                            // Checked only after the completion test, so a floor that is already
                            // complete shows its green line even when the target string is empty.
                            questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("OutOfOptions", "Interface") + "</color>";
                        } else
                        {
                            questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Kill", "Interface") + " <color=yellow>" + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget2, "Agent") + "</color> " + gc.nameDB.GetName("With", "Interface") + " <color=yellow>" + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Agent") + "</color>";
                        }
                    }
                    break;
                // The zero-total case comes first, then completion, and only then the 999 case. So
                // a floor whose total is 999 but whose check passes still shows green, and 999
                // changes only the unfinished floor line.
                case "Hacker":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (objectCountTotal == 0)
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                    }
                    else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("InstalledMalware", "Interface") + "</color>";
                    }
                    else if (objectCountTotal == 999)
                    {
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("NoComputersLeft", "Interface") + "</color>";
                    } else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("InstallMalware", "Interface");
                    }
                    break;
                // Count-based line with no zero-total check. The trailing empty string in the
                // unfinished branch adds nothing to the text.
                case "Werewolf":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Slain", "Interface") + "</color>";
                    }
                    else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Slain", "Interface") + string.Empty;
                    }
                    break;
                // Counts drinks served, with the same layout and behavior as "Werewolf".
                case "Bartender":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("DrinksServed", "Interface") + "</color>";
                    }
                    else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("DrinksServed", "Interface") + string.Empty;
                    }
                    break;
                // Count-based line with a zero-total check, using the "Freed" label.
                case "Gorilla":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (objectCountTotal == 0)
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                    } else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Freed", "Interface") + "</color>";
                    } else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Freed", "Interface");
                    }
                    break;
                // Count-based line with a zero-total check, using the "Robbed" label.
                case "Thief":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (objectCountTotal == 0)
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                    }
                    else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Robbed", "Interface") + "</color>";
                    }
                    else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Robbed", "Interface");
                    }
                    break;
                case "Wrestler":
                    // Single-target quest. A total of 999 gives fail lines. Otherwise it names
                    // agent type bigQuestTarget1 to defeat, green when the floor is complete, red
                    // out of options when the target is empty, and yellow-highlighted when
                    // pending.
                    if (objectCountTotal == 999)
                    {
                        DisplayRunFail();
                        DisplayThemeFail();
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("OutOfOptions", "Interface") + "</color>";
                    }
                    else
                    {
                        DisplayBasicRunMessage();
                        DisplayBasicThemeMessage();
                        if (objectCountTotal == 0)
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                        }
                        else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Defeat", "Interface") + " " + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Agent") + "</color>";
                        }
                        else if (agent.objectMultExtraVars.bigQuestTarget1 == string.Empty)
                        {
                            questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("OutOfOptions", "Interface") + "</color>";
                        }
                        else
                        {
                            questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Defeat", "Interface") + " <color=yellow>" + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Agent") + "</color> ";
                        }
                    }
                    break;
                case "Athlete":
                    // The floor count for the shown target comes from the live object list rather
                    // than the agent's counters: objAllThat counts objects named bigQuestTarget1,
                    // and destroyedAllThat counts those with the destroyed flag set.
                    int objAllThat = 0;
                    int destroyedAllThat = 0;
                    int objAllThat2 = 0;
                    int destroyedAllThat2 = 0;
                    // The loop walks gc.objectRealListWithDestroyed, so objects already destroyed
                    // are still counted. For example, 5 matching objects with 2 destroyed display
                    // as "2/5".
                    for (int z = 0; z < gc.objectRealListWithDestroyed.Count; z++)
                    {
                        ObjectReal objectReal = gc.objectRealListWithDestroyed[z];
                        if (objectReal.objectName == agent.objectMultExtraVars.bigQuestTarget1)
                        {
                            objAllThat++;
                            if (objectReal.destroyed)
                            {
                                destroyedAllThat++;
                            }
                        }
                        if (objectReal.objectName == agent.objectMultExtraVars.bigQuestTarget2)
                        {
                            objAllThat2++;
                            if (objectReal.destroyed)
                            {
                                destroyedAllThat2++;
                            }
                        }
                    }
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    // The zero test uses the agent's stored objectCountTotal, not the tally from
                    // the loop above. The tally is used only for the figures in the floor line.
                    if (objectCountTotal == 0)
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                    }
                    else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        // Unlike the other cases, both branches here put a newline at the end of
                        // the floor line.
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Destroy", "Interface") + " " + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Object") + " " + destroyedAllThat + "/" + objAllThat + "\n</color>";
                    }
                    else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Destroy", "Interface") + " <color=yellow>" + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Object") + "</color> " + destroyedAllThat + "/" + objAllThat + "\n";
                    }
                    break;
                // Counts entertained people with spaced separators, like "Zombie", and has no
                // zero-total check.
                case "Comedian":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + " / " + objectCountTotal + " " + gc.nameDB.GetName("Entertained", "Interface") + "</color>";
                    }
                    else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + " / " + objectCountTotal + " " + gc.nameDB.GetName("Entertained", "Interface");
                    }
                    break;
                case "Slavemaster":
                    // Single-target quest on agent type bigQuestTarget1. The 999 total gives fail
                    // lines, and an empty target gives an out-of-options floor.
                    if (objectCountTotal == 999)
                    {
                        DisplayRunFail();
                        DisplayThemeFail();
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("OutOfOptions", "Interface") + "</color>";
                    }
                    else
                    {
                        DisplayBasicRunMessage();
                        DisplayBasicThemeMessage();
                        // No zero-total check, so the floor line depends only on the completion
                        // test and on whether a target name is set.
                        if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Enslaved", "Interface") + " " + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Agent") + "</color>";
                        }
                        else if (agent.objectMultExtraVars.bigQuestTarget1 == string.Empty)
                        {
                            questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("OutOfOptions", "Interface") + "</color>";
                        }
                        else
                        {
                            questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Enslave", "Interface") + " <color=yellow>" + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Agent") + "</color> ";
                        }
                    }
                    break;
                // Count-based line with a zero-total check, using the "Destroyed" label.
                case "Soldier":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (objectCountTotal == 0)
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                    }
                    else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Destroyed", "Interface") + "</color>";
                    }
                    else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Destroyed", "Interface");
                    }
                    break;
                // Uses fixed text instead of a count. It shows "FloorClear2" for a total of 0, a
                // green killed message when the floor is complete, and a pending kill instruction
                // otherwise.
                case "Vampire":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (objectCountTotal == 0)
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                    } else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("KilledWerewolf", "Interface") + "</color>";
                    } else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("KillWerewolf", "Interface");
                    }
                    break;
                case "Hobo":
                    // Dollar targets: 500 run and 100 area in a quick game, or 750 and 150
                    // otherwise. With useRed false, the helpers show uncolored totals such as
                    // "$120/$750" until the goal is reached.
                    if (quickGame)
                    {
                        myTotal = 500;
                        myFloorTotal = 100;
                    } else
                    {
                        myTotal = 750;
                        myFloorTotal = 150;
                    }
                    DisplayDollarRunMessage(objectCount, myTotal, false, false);
                    DisplayDollarThemeMessage(objectCount, myFloorTotal, false, false);
                    // The floor line prints a fixed "$50" goal and is green once the floor check
                    // passes.
                    if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": $" + objectCount + "/$50</color>";
                    }
                    else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": $" + objectCount + "/$50";
                    }
                    break;
                case "Cannibal":
                    // Target-based quest. There is no empty-target branch, so a pending floor
                    // always names bigQuestTarget1 in yellow, even when that string is empty.
                    if (objectCountTotal == 999)
                    {
                        DisplayRunFail();
                        DisplayThemeFail();
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("OutOfOptions", "Interface") + "</color>";
                    }
                    else
                    {
                        DisplayBasicRunMessage();
                        DisplayBasicThemeMessage();
                        if (objectCountTotal == 0)
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                        }
                        else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("CannibalEat", "Interface") + " " + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Agent") + "</color>";
                        }
                        else
                        {
                            questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("CannibalEat", "Interface") + " <color=yellow>" + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Agent") + "</color> ";
                        }
                    }
                    break;
                case "Shopkeeper":
                    // The target name is looked up in the "Item" table rather than "Agent". There
                    // is no zero-total check, but an empty target gives an out-of-options floor.
                    if (objectCountTotal == 999)
                    {
                        DisplayRunFail();
                        DisplayThemeFail();
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("OutOfOptions", "Interface") + "</color>";
                    }
                    else
                    {
                        DisplayBasicRunMessage();
                        DisplayBasicThemeMessage();
                        if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Sell", "Interface") + " " + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Item") + "</color>";
                        }
                        else if (agent.objectMultExtraVars.bigQuestTarget1 == string.Empty)
                        {
                            questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("OutOfOptions", "Interface") + "</color>";
                        }
                        else
                        {
                            questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Sell", "Interface") + " <color=yellow>" + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Item") + "</color> ";
                        }
                    }
                    break;
                // Uses the same count-based layout and "Neutralized" label as "Gangbanger".
                case "Assassin":
                    DisplayBasicRunMessage();
                    DisplayBasicThemeMessage();
                    if (objectCountTotal == 0)
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                    }
                    else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                    {
                        questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Neutralized", "Interface") + "</color>";
                    }
                    else
                    {
                        questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + objectCount + "/" + objectCountTotal + " " + gc.nameDB.GetName("Neutralized", "Interface");
                    }
                    break;
                case "Scientist":
                    // Two-target quest. bigQuestTarget1 is looked up as an agent and
                    // bigQuestTarget2 as a status effect, and the floor line reads as researching
                    // that agent infected with that effect.
                    if (objectCountTotal == 999)
                    {
                        DisplayRunFail();
                        DisplayThemeFail();
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("OutOfOptions", "Interface") + "</color>";
                    }
                    else
                    {
                        DisplayBasicRunMessage();
                        DisplayBasicThemeMessage();
                        if (objectCountTotal == 0)
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("FloorClear2", "Interface") + "</color>";
                        }
                        else if (gc.quests.CheckIfBigQuestCompleteFloor(agent))
                        {
                            questDescription.text += "<color=lime>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Research", "Interface") + " " + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Agent") + " " + gc.nameDB.GetName("InfectedWith", "Interface") + " " + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget2, "StatusEffect") + "</color>";
                        }
                        else if (agent.objectMultExtraVars.bigQuestTarget1 == string.Empty)
                        {
                            questDescription.text += "<color=red>" + gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("OutOfOptions", "Interface") + "</color>";
                        }
                        else
                        {
                            questDescription.text += gc.nameDB.GetName("Floor", "Interface") + ": " + gc.nameDB.GetName("Research", "Interface") + " <color=yellow>" + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget1, "Agent") + "</color> " + gc.nameDB.GetName("InfectedWith", "Interface") + " <color=yellow>" + gc.nameDB.GetName(agent.objectMultExtraVars.bigQuestTarget2, "StatusEffect") + "</color>";
                        }
                    }
                    break;
                // An unrecognized bigQuest id shows the title again with "ComingSoon" text and
                // clears the description. That also discards the quest text appended before the
                // switch.
                default:
                    questTitle.gameObject.SetActive(true);
                    questTitle.text =  "(" + gc.nameDB.GetName("ComingSoon", "Interface") + ")";
                    questDescription.text = string.Empty;
                    break;
            }
        }
        catch
        {
            // Only this fixed message is logged, and the exception itself is not included.
            Debug.LogError("Error getting BigQuest info");
        }
    }

    /// <summary>
    /// Red run line used when a quest's total is 999. A "QuestWaitForNextGame" or
    /// "QuestStartFromBeginning" status is shown by its own localized key, and any other status
    /// reads as failed. Unlike the basic helpers, it does not check endlessMode, so it writes a
    /// line in endless and sandbox games too.
    /// </summary>
    public void DisplayRunFail()
    {
        // isPlayer is used 1-based, so player 1 reads element 0 of bigQuestStatusGame. The status
        // string is also used as the lookup key in the name table.
        if (gc.sessionData.bigQuestStatusGame[agent.isPlayer-1] == "QuestWaitForNextGame" || gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1] == "QuestStartFromBeginning")
        {
            questDescription.text += "<color=red>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + gc.nameDB.GetName(gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1], "Interface") + "\n</color>";
        }
        else
         {
            questDescription.text += "<color=red>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + gc.nameDB.GetName("QuestFailed", "Interface") + "\n</color>";
        }
    }

    /// <summary>
    /// Red area line paired with DisplayRunFail. "QuestWaitForNextArea" is shown by its own key,
    /// and any other status shows as failed, prefixed by the current area name.
    /// </summary>
    public void DisplayThemeFail()
    {
        if (gc.sessionData.bigQuestStatusTheme[agent.isPlayer - 1] == "QuestWaitForNextArea")
        {
            questDescription.text += "<color=red>" + GetLevelName() + ": " + gc.nameDB.GetName(gc.sessionData.bigQuestStatusTheme[agent.isPlayer - 1], "Interface") + "\n</color>";
        }
        else
        {
            questDescription.text += "<color=red>" + GetLevelName() + ": " + gc.nameDB.GetName("QuestFailed", "Interface") + "\n</color>";
        }
    }

    /// <summary>
    /// Run line for most quests. Checks go in priority order: completion first (green), then a
    /// failed, waiting or restart status (red by its own key), then a 999 floor total (red failed),
    /// and otherwise the raw status key uncolored.
    /// </summary>
    public void DisplayBasicRunMessage()
    {
        if (endlessMode) return;
        // The false argument gives the plain run check. The promotion helpers below also call it
        // with true, which returns a different answer here.
        if (gc.quests.CheckIfBigQuestCompleteRun(agent, false))
        {
            questDescription.text += "<color=lime>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + gc.nameDB.GetName("QuestCompleted", "Interface") + "\n</color>";
        } else if(gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1] == "QuestFailed" || gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1] == "QuestWaitForNextGame" || gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1] == "QuestStartFromBeginning")
        {
            // The status string doubles as the name-table key, so each status value needs an
            // "Interface" entry to show readable text.
            questDescription.text += "<color=red>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + gc.nameDB.GetName(gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1], "Interface") + "\n</color>";
        } else if(agent.objectMultExtraVars.bigQuestObjectCountTotal == 999)
        {
            // Reached only when the run isn't complete and the status isn't one of the three named
            // ones.
            questDescription.text += "<color=red>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + gc.nameDB.GetName("QuestFailed", "Interface") + "\n</color>";
        } else
        {
            questDescription.text += gc.nameDB.GetName("CurrentRun", "Interface") + ": " + gc.nameDB.GetName(gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1], "Interface") + "\n";
        }
    }

    /// <summary>
    /// Area counterpart of DisplayBasicRunMessage, with the same priority order but keyed to
    /// bigQuestStatusTheme. It has no endlessMode check, so the area line appears in every mode.
    /// </summary>
    public void DisplayBasicThemeMessage()
    {
        if (gc.quests.CheckIfBigQuestCompleteTheme(agent, false))
        {
            questDescription.text += "<color=lime>" + GetLevelName() + ": " + gc.nameDB.GetName("QuestCompleted", "Interface") + "\n</color>";
        }
        else if (gc.sessionData.bigQuestStatusTheme[agent.isPlayer - 1] == "QuestFailed" || gc.sessionData.bigQuestStatusTheme[agent.isPlayer - 1] == "QuestWaitForNextArea")
        {
            // Only "QuestFailed" and "QuestWaitForNextArea" are styled red here. Any other area
            // status falls through to the 999 test and then to the uncolored branch.
            questDescription.text += "<color=red>" + GetLevelName() + ": " + gc.nameDB.GetName(gc.sessionData.bigQuestStatusTheme[agent.isPlayer - 1], "Interface") + "\n</color>";
        }
        else if (agent.objectMultExtraVars.bigQuestObjectCountTotal == 999)
        {
            questDescription.text += "<color=red>" + GetLevelName() + ": " + gc.nameDB.GetName("QuestFailed", "Interface") + "\n</color>";
        }
        else
        {
            questDescription.text += GetLevelName() + ": " + gc.nameDB.GetName(gc.sessionData.bigQuestStatusTheme[agent.isPlayer - 1], "Interface") + "\n";
        }
    }

    /// <summary>
    /// Run line for the Cop promotion phase. The plain check (false) passing shows completed, the
    /// check with true passing shows in progress, and anything else shows failed in red.
    /// </summary>
    public void DisplayBasicRunMessageIgnoreFloor()
    {
        if (endlessMode) return;
        // The complete check comes before the in-progress check. A run that passes both shows only
        // the completed line.
        if (gc.quests.CheckIfBigQuestCompleteRun(agent, false))
        {
            questDescription.text += "<color=lime>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + gc.nameDB.GetName("QuestCompleted", "Interface") + "</color>\n";
        }
        else if (gc.quests.CheckIfBigQuestCompleteRun(agent, true))
        {
            questDescription.text += gc.nameDB.GetName("CurrentRun", "Interface") + ": " + gc.nameDB.GetName("QuestInProgress", "Interface") + "\n";
        }
        else
        {
            questDescription.text += "<color=red>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + gc.nameDB.GetName("QuestFailed", "Interface") + "\n</color>";
        }
    }

    /// <summary>
    /// Area line for the promotion phase. It uses the same two run checks as the run line, so its
    /// state always matches the run line, with the area name as prefix.
    /// </summary>
    public void DisplayBasicThemeMessageIgnoreFloor()
    {
        if (gc.quests.CheckIfBigQuestCompleteRun(agent, false))
        {
            questDescription.text += "<color=lime>" + GetLevelName() + ": " + gc.nameDB.GetName("QuestCompleted", "Interface") + "</color>\n";
        }
        else if (gc.quests.CheckIfBigQuestCompleteRun(agent, true))
        {
            questDescription.text += GetLevelName() + ": " + gc.nameDB.GetName("QuestInProgress", "Interface") + "\n";
        }
        else
        {
            questDescription.text += "<color=red>" + GetLevelName() + ": " + gc.nameDB.GetName("QuestFailed", "Interface") + "\n</color>";
        }
    }

    /// <summary>
    /// Run counter line. The displayed count is the stored game total for this player plus the
    /// current floor's objectCount, shown against myTotal with a localized unit. useRed colors
    /// unfinished progress red, and useWaitForNextGame lets a waiting or restart status replace the
    /// count.
    /// </summary>
    public void DisplayCounterRunMessage(int objectCount, int myTotal, string pointsType, bool useRed, bool useWaitForNextGame)
    {
        // Returns before appending anything in endless or sandbox mode, so the caller's area line
        // comes right after the quest text.
        if (endlessMode) return;
        if (gc.quests.CheckIfBigQuestCompleteRun(agent, false))
        {
            // Worked example: bigQuestCountGame of 18 for this player and objectCount 3 with
            // myTotal 30 gives "18+3" shown as "21/30", followed by the unit name.
            questDescription.text += "<color=lime>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + (gc.sessionData.bigQuestCountGame[agent.isPlayer - 1] + objectCount) + "/" + myTotal + " " + gc.nameDB.GetName(pointsType, "Interface") + "</color>\n";
        }
        else
        {
            if (useRed) {
                // The wait flag applies only together with useRed. With useRed false, the count is
                // shown uncolored whatever the status.
                if (useWaitForNextGame) {
                    if (gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1] == "QuestWaitForNextGame" || gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1] == "QuestStartFromBeginning") {
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + gc.nameDB.GetName(gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1], "Interface") + "\n</color>";
                    }
                    else 
                    {
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + (gc.sessionData.bigQuestCountGame[agent.isPlayer - 1] + objectCount) + "/" + myTotal + " " + gc.nameDB.GetName(pointsType, "Interface") + "</color>\n";
                    }
                }
                else
                {
                    questDescription.text += "<color=red>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + (gc.sessionData.bigQuestCountGame[agent.isPlayer - 1] + objectCount) + "/" + myTotal + " " + gc.nameDB.GetName(pointsType, "Interface") + "</color>\n";
                }
            } else
            {
                questDescription.text += gc.nameDB.GetName("CurrentRun", "Interface") + ": " + (gc.sessionData.bigQuestCountGame[agent.isPlayer - 1] + objectCount) + "/" + myTotal + " " + gc.nameDB.GetName(pointsType, "Interface") + "\n";
            }
        }
    }

    /// <summary>
    /// Area counter line. It adds the stored area total to objectCount in the same way as the run
    /// version, but reads bigQuestCountTheme and bigQuestStatusTheme. It always writes a line
    /// because there is no endlessMode check.
    /// </summary>
    public void DisplayCounterThemeMessage(int objectCount, int myTotal, string pointsType, bool useRed, bool useWaitForNextTheme)
    {
        if (gc.quests.CheckIfBigQuestCompleteTheme(agent, false))
        {
            questDescription.text += "<color=lime>" + GetLevelName() + ": " + (gc.sessionData.bigQuestCountTheme[agent.isPlayer - 1] + objectCount) + "/" + myTotal + " " + gc.nameDB.GetName(pointsType, "Interface") + "</color>\n";
        }
        else
        {
            if (useRed)
            {
                // Only "QuestWaitForNextArea" replaces the count, and only when useRed and the
                // wait flag are both set. Other statuses still show the red count.
                if (useWaitForNextTheme && gc.sessionData.bigQuestStatusTheme[agent.isPlayer - 1] == "QuestWaitForNextArea") {
                    questDescription.text += "<color=red>" + GetLevelName() + ": " + gc.nameDB.GetName("QuestWaitForNextArea", "Interface") + "\n</color>";
                } else
                {
                    questDescription.text += "<color=red>" + GetLevelName() + ": " + (gc.sessionData.bigQuestCountTheme[agent.isPlayer - 1] + objectCount) + "/" + myTotal + " " + gc.nameDB.GetName(pointsType, "Interface") + "</color>\n";
                }
            }
            else
            {
                questDescription.text += GetLevelName() + ": " + (gc.sessionData.bigQuestCountTheme[agent.isPlayer - 1] + objectCount) + "/" + myTotal + " " + gc.nameDB.GetName(pointsType, "Interface") + "\n";
            }
        }
    }

    /// <summary>
    /// Dollar version of DisplayCounterRunMessage. It uses the same branching and sums, formatted
    /// as "$count/$total" with no unit name. It also returns early in endless mode.
    /// </summary>
    public void DisplayDollarRunMessage(int objectCount, int myTotal, bool useRed, bool useWaitForNextGame)
    {
        if (endlessMode) return;
        if (gc.quests.CheckIfBigQuestCompleteRun(agent, false))
        {
            // Example: a stored game total of 300 plus objectCount 40 with myTotal 750 shows
            // "$340/$750" in green once the run check passes.
            questDescription.text += "<color=lime>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": $" + (gc.sessionData.bigQuestCountGame[agent.isPlayer - 1] + objectCount) + "/$" + myTotal + "</color>\n";
        }
        else
        {
            if (useRed)
            {
                if (useWaitForNextGame)
                {
                    if (gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1] == "QuestWaitForNextGame" || gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1] == "QuestStartFromBeginning")
                    {
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": " + gc.nameDB.GetName(gc.sessionData.bigQuestStatusGame[agent.isPlayer - 1], "Interface") + "\n</color>";
                    }
                    else
                    {
                        questDescription.text += "<color=red>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": $" + (gc.sessionData.bigQuestCountGame[agent.isPlayer - 1] + objectCount) + "/$" + myTotal + "</color>\n";
                    }
                }
                else
                {
                    questDescription.text += "<color=red>" + gc.nameDB.GetName("CurrentRun", "Interface") + ": $" + (gc.sessionData.bigQuestCountGame[agent.isPlayer - 1] + objectCount) + "/$" + myTotal + "</color>\n";
                }
            }
            else
            {
                questDescription.text += gc.nameDB.GetName("CurrentRun", "Interface") + ": $" + (gc.sessionData.bigQuestCountGame[agent.isPlayer - 1] + objectCount) + "/$" + myTotal + "\n";
            }
        }
    }

    /// <summary>
    /// Dollar version of DisplayCounterThemeMessage. It adds the stored area total to objectCount
    /// and prints "$count/$total". A waiting status replaces the amount only when useRed and the
    /// wait flag are both true.
    /// </summary>
    public void DisplayDollarThemeMessage(int objectCount, int myTotal, bool useRed, bool useWaitForNextTheme)
    {
        if (gc.quests.CheckIfBigQuestCompleteTheme(agent, false))
        {
            questDescription.text += "<color=lime>" + GetLevelName() + ": $" + (gc.sessionData.bigQuestCountTheme[agent.isPlayer - 1] + objectCount) + "/$" + myTotal + "</color>\n";
        }
        else
        {
            if (useRed)
            {
                // The Hobo case passes false for both flags, so with the shown callers this branch
                // is never taken and the uncolored amount line is used.
                if (useWaitForNextTheme && gc.sessionData.bigQuestStatusTheme[agent.isPlayer - 1] == "QuestWaitForNextArea")
                {
                    questDescription.text += "<color=red>" + GetLevelName() + ": " + gc.nameDB.GetName("QuestWaitForNextArea", "Interface") + "\n</color>";
                }
                else
                {
                    questDescription.text += "<color=red>" + GetLevelName() + ": $" + (gc.sessionData.bigQuestCountTheme[agent.isPlayer - 1] + objectCount) + "/$" + myTotal + "</color>\n";
                }
            } else
            {
                questDescription.text += GetLevelName() + ": $" + (gc.sessionData.bigQuestCountTheme[agent.isPlayer - 1] + objectCount) + "/$" + myTotal + "\n";
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
