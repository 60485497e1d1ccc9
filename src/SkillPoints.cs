/*
 * Awards skill points to player agents, raises their skill level when a threshold is crossed, and
 * applies the rewards that come with a level-up. AddPoints filters out non-players, game over,
 * level transitions and, in multiplayer, agents this machine should not score, then starts the
 * AddPointsLate coroutine. AddPointsLate maps the point type to an amount, applies trait
 * multipliers, and writes the total into gc.sessionData indexed by agent.isPlayer. Level
 * thresholds come from findLevelThreshold, which also sets the floor that negative awards cannot
 * push points below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillPoints : MonoBehaviour
{
  private GameController gc;
  private Agent agent;
  /// <summary>
  /// Counts level-ups for this agent, alongside the per-player count kept in
  /// gc.sessionData.levelsGained.
  /// </summary>
  public int levelsGained;
  /// <summary>
  /// Set true on a level-up and cleared by CancelJustGainedLevel after 0.1 seconds.
  /// </summary>
  public bool justGainedLevel;

  private void Awake()
  {
    this.gc = GameController.gameController;
    this.agent = base.GetComponent<Agent>();
  }

  public void AddPoints(string pointsType)
  {
    // A single award uses extraNum 1, which is the value the count-based and tiered cases below
    // expect for one unit.
    this.AddPoints(pointsType, 1);
  }

  public void AddPoints(string pointsType, int extraNum)
  {
    // Only player agents (isPlayer above 0) earn points, and none are given after game over or
    // during a level transition.
    if (this.agent.isPlayer > 0 && !this.gc.mainGUI.questNotification.gameIsOver && !this.gc.levelTransitioning)
    {
      if (this.gc.multiplayerMode)
      {
        // On the server, awards for a remote player's agent are handed to CallRpcAddSkillPoints
        // and not applied here.
        if (this.gc.serverPlayer && !this.agent.localPlayer)
        {
          this.agent.objectMult.CallRpcAddSkillPoints(pointsType, extraNum);
          return;
        }
        else if (!this.gc.serverPlayer && !this.agent.localPlayer)
        {
          // A client ignores awards for agents it does not control locally.
          return;
        }
        else if (!this.gc.serverPlayer && this.gc.mainGUI.doingInitialCharacterSelect)
        {
          // A client also ignores awards for its own agent during the initial character select.
          return;
        }
      }

      base.StartCoroutine(this.AddPointsLate(pointsType, extraNum));
    }
  }

  public IEnumerator AddPointsLate(string pointsType, int extraNum)
  {
    // Destruction awards wait one frame, and every other type waits 0.3 seconds before being
    // applied.
    if (pointsType == "DestructionPoints" || pointsType == "DestructionPoints2")
    {
      yield return null;
    }
    else
    {
      yield return new WaitForSeconds(0.3f);
    }
    // In single player, a paused game (timeScale 0) holds the award until play resumes, then waits
    // another 0.2 seconds.
    if (UnityEngine.Time.timeScale == 0f && !this.gc.multiplayerMode)
    {
      while (UnityEngine.Time.timeScale == 0f)
      {
        yield return null;
      }
      yield return new WaitForSeconds(0.2f);
    }
    // Any type not listed in the switch leaves pointAmount at 0, and the award still goes through
    // the display steps below.
    int pointAmount = 0;
    bool isDestruction = false;
    switch (pointsType)
    {
      case "KillPoints":
        pointAmount = 50;
        break;
      case "KillPointsInnocent":
        // Innocent-victim types give a small bonus normally but a penalty for an agent with the
        // TheLaw trait.
        if (this.agent.statusEffects.hasTrait("TheLaw"))
        {
          pointAmount = -40;
        }
        else
        {
          pointAmount = 20;
        }
        break;
      case "KnockOutPoints":
        pointAmount = 100;
        break;
      case "KnockOutPointsInnocent":
        if (this.agent.statusEffects.hasTrait("TheLaw"))
        {
          pointAmount = -40;
        }
        else
        {
          pointAmount = 20;
        }
        break;
      case "KillPointsRival":
        pointAmount = 150;
        break;
      case "ArrestedPoints":
        pointAmount = 100;
        break;
      case "ArrestedPointsInnocent":
        if (this.agent.statusEffects.hasTrait("TheLaw"))
        {
          pointAmount = -80;
        }
        else
        {
          pointAmount = 20;
        }
        break;
      case "IndirectlyKill":
        pointAmount = 30;
        break;
      case "IndirectlyKillInnocent":
        if (this.agent.statusEffects.hasTrait("TheLaw"))
        {
          pointAmount = -30;
        }
        else
        {
          pointAmount = 15;
        }
        break;
      case "IndirectlyKillRival":
        pointAmount = 90;
        break;
      case "FindTreasure":
        pointAmount = 100;
        this.gc.stats.AddToStat(this.agent, "TreasuresFound", 1);
        break;
      case "FreedSlave":
        // extraNum is a count here, so freeing 3 gives 150 points, and the type is switched to the
        // plural name so the label matches.
        pointAmount = 50 * extraNum;
        if (extraNum > 1)
        {
          pointsType = "FreedSlaves";
        }
        break;
      case "FreedPrisoner":
        pointAmount = 20 * extraNum;
        if (extraNum > 1)
        {
          pointsType = "FreedPrisoners";
        }
        break;
      case "Enslaved":
        pointAmount = 30;
        break;
      case "StealPoints":
        // extraNum picks a tier from 1 to 3 (10, 20 or 30 points); any other value gives 0.
        if (extraNum == 1)
        {
          pointAmount = 10;
        }
        if (extraNum == 2)
        {
          pointAmount = 20;
        }
        if (extraNum == 3)
        {
          pointAmount = 30;
        }
        break;
      case "StealPointsNegative":
        if (extraNum == 1)
        {
          pointAmount = -10;
        }
        if (extraNum == 2)
        {
          pointAmount = -20;
        }
        if (extraNum == 3)
        {
          pointAmount = -30;
        }
        break;
      case "PickpocketPoints":
        pointAmount = 15;
        break;
      case "LockpickPoints":
        pointAmount = 20;
        break;
      case "UnlockSafePoints":
        pointAmount = 20;
        break;
      case "DisarmDetonatorPoints":
        pointAmount = 20;
        break;
      case "HackPoints":
        pointAmount = 20;
        break;
      case "RemoveWindowPoints":
        pointAmount = 20;
        break;
      case "PoisonAirPoints":
        pointAmount = 20;
        break;
      case "TamperGeneratorPoints":
        pointAmount = 20;
        break;
      case "TamperPoliceBoxPoints":
        pointAmount = 20;
        break;
      case "TamperLaserEmitterPoints":
        pointAmount = 20;
        break;
      case "TamperSatelliteDishPoints":
        pointAmount = 20;
        break;
      case "RemoveSlaveHelmetPoints":
        pointAmount = 20;
        break;
      case "DestructionPoints":
        pointAmount = 1;
        isDestruction = true;
        break;
      case "DestructionPoints2":
        pointAmount = 2;
        isDestruction = true;
        break;
      case "NotAlertedBonus":
        pointAmount = 100;
        break;
      case "NoKillBonus":
        pointAmount = 100;
        break;
      case "CompleteMission":
        // Each extraNum from 1 to 5 gives 300 points; any other value gives 0.
        if (extraNum == 1)
        {
          pointAmount = 300;
        }
        else if (extraNum == 2)
        {
          pointAmount = 300;
        }
        else if (extraNum == 3)
        {
          pointAmount = 300;
        }
        else if (extraNum == 4)
        {
          pointAmount = 300;
        }
        else if (extraNum == 5)
        {
          pointAmount = 300;
        }
        break;
      case "CompleteMissionReduced":
        if (extraNum == 1)
        {
          pointAmount = 150;
        }
        else if (extraNum == 2)
        {
          pointAmount = 150;
        }
        else if (extraNum == 3)
        {
          pointAmount = 150;
        }
        else if (extraNum == 4)
        {
          pointAmount = 150;
        }
        else if (extraNum == 5)
        {
          pointAmount = 150;
        }
        break;
      case "TwoPlayerWinner1":
        pointAmount = 200;
        break;
      case "TwoPlayerWinner2":
        pointAmount = 200;
        break;
      case "Destruction":
        pointAmount = 200;
        break;
      case "NoDestruction":
        pointAmount = 200;
        break;
      case "StoleLots":
        pointAmount = 200;
        break;
      case "OnlyFists":
        pointAmount = 200;
        break;
      case "NoGuns":
        pointAmount = 200;
        break;
      case "NoAngerLevel":
        pointAmount = 100;
        break;
      case "NoKillLevel":
        pointAmount = 100;
        break;
      case "Massacre":
        pointAmount = 100;
        break;
      case "ManySleeping":
        pointAmount = 100;
        break;
      case "TimeBonus":
        pointAmount = 100;
        break;
      case "NoDamageTaken":
        pointAmount = 100;
        break;
      case "KilledRobot":
        pointAmount = 1000;
        break;
      case "BigQuestBonusFloor":
        pointAmount = 300;
        break;
      case "BigQuestBonusSlums":
        pointAmount = 500;
        break;
      case "BigQuestBonusIndustrial":
      case "BigQuestBonusPark":
      case "BigQuestBonusDowntown":
      case "BigQuestBonusUptown":
        pointAmount = 500;
        break;
      case "BigQuestBonusGame":
        pointAmount = 1000;
        break;
    }
    // The trait multipliers apply only to gains, and they stack when both traits are present,
    // truncating each time: 100 becomes 130, then 195.
    if (pointAmount > 0)
    {
      if (this.agent.statusEffects.hasTrait("MoreSkillPoints"))
      {
        pointAmount = (int)(pointAmount * 1.3f);
      }
      if (this.agent.statusEffects.hasTrait("MoreSkillPoints2"))
      {
        pointAmount = (int)(pointAmount * 1.5f);
      }
    }
    // Points are stored per player slot in session data, so they belong to the player index rather
    // than to this component.
    this.gc.sessionData.skillPoints[this.agent.isPlayer] += pointAmount;
    Color32 skillTextColor;
    if (pointAmount < 0)
    {
      skillTextColor = new Color32(255, 0, 0, 255);
      // A loss cannot take points below the start of the current level: at level 2 the floor is
      // findLevelThreshold(1) = 1000.
      if (this.gc.sessionData.skillPoints[this.agent.isPlayer] < this.findLevelThreshold(this.gc.sessionData.skillLevel[this.agent.isPlayer] - 1))
      {
        this.gc.sessionData.skillPoints[this.agent.isPlayer] = this.findLevelThreshold(this.gc.sessionData.skillLevel[this.agent.isPlayer] - 1);
      }
    }
    else
    {
      skillTextColor = new Color32(255, 216, 0, 255);
    }
    // Because this is an if and not a loop, at most one level is gained per award, even when the
    // new total passes several thresholds.
    if (this.gc.sessionData.skillPoints[this.agent.isPlayer] >= this.findLevelThreshold(this.gc.sessionData.skillLevel[this.agent.isPlayer]))
    {
      this.gc.audioHandler.Play(this.agent, "LevelUp");
      if (this.agent.isPlayer == 1)
      {
        this.gc.alienFX.GainLevel();
      }
      this.gc.sessionData.skillLevel[this.agent.isPlayer] = this.gc.sessionData.skillLevel[this.agent.isPlayer] + 1;
      this.levelsGained++;
      this.gc.sessionData.levelsGained[this.agent.isPlayer] = this.gc.sessionData.levelsGained[this.agent.isPlayer] + 1;
      this.justGainedLevel = true;
      base.StartCoroutine(this.CancelJustGainedLevel());
      // A level-up grants 3 Nuggets when unlocks are allowed, or 2 for an agent with
      // MoreSkillPoints2.
      if (this.gc.unlocks.CanDoUnlocks())
      {
        if (this.agent.statusEffects.hasTrait("MoreSkillPoints2"))
        {
          this.gc.unlocks.AddNuggets(2);
          this.gc.spawnerMain.SpawnStatusText(this.agent, "ItemPickupSlower", "+2 " + this.gc.nameDB.GetName("Nuggets", "Item"));
        }
        else
        {
          this.gc.unlocks.AddNuggets(3);
          this.gc.spawnerMain.SpawnStatusText(this.agent, "ItemPickupSlower", "+3 " + this.gc.nameDB.GetName("Nuggets", "Item"));
        }
      }
      this.agent.objectMult.SendChatAnnouncement("LevelUp", this.gc.sessionData.skillLevel[this.agent.isPlayer].ToString(), string.Empty);
      if (this.agent.localPlayer)
      {
        // For the local player, the x scale of the skill bar's dTr is set to zero after the
        // level-up.
        this.agent.skillBar.dTr.localScale = new Vector3(0f, this.agent.skillBar.dTr.localScale.y, this.agent.skillBar.dTr.localScale.z);
      }
      if (!this.agent.finishedLevel)
      {
        this.gc.spawnerMain.SpawnStatusText(this.agent, "LevelUp", this.gc.nameDB.GetName("LevelUp", "Interface"));
      }
      if (this.agent.statusEffects.hasTrait("IncreaseStatEvery2Levels"))
      {
        // With IncreaseStatEvery2Levels, a stat rises at each even level from 2 to 20.
        if (this.gc.sessionData.skillLevel[this.agent.isPlayer] == 2 || this.gc.sessionData.skillLevel[this.agent.isPlayer] == 4 || this.gc.sessionData.skillLevel[this.agent.isPlayer] == 6 || this.gc.sessionData.skillLevel[this.agent.isPlayer] == 8 || this.gc.sessionData.skillLevel[this.agent.isPlayer] == 10 || this.gc.sessionData.skillLevel[this.agent.isPlayer] == 12 || this.gc.sessionData.skillLevel[this.agent.isPlayer] == 14 || this.gc.sessionData.skillLevel[this.agent.isPlayer] == 16 || this.gc.sessionData.skillLevel[this.agent.isPlayer] == 18 || this.gc.sessionData.skillLevel[this.agent.isPlayer] == 20)
        {
          // The stats capped here are those whose mod equals 3, and this check makes sure at least
          // one is not capped before the loop below starts.
          if (this.agent.strengthStatMod != 3 || this.agent.enduranceStatMod != 3 || this.agent.accuracyStatMod != 3 || this.agent.speedStatMod != 3)
          {
            string statPick;
            bool readyToLeave = false;
            // gc.Choose is called again until it returns a stat whose mod is not 3.
            do
            {
              statPick = this.gc.Choose("Strength", "Endurance", new string[]
                {
                  "Accuracy",
                  "Speed"
                });
              readyToLeave = true;
              if (statPick == "Strength" && this.agent.strengthStatMod == 3)
              {
                readyToLeave = false;
              }
              else if (statPick == "Endurance" && this.agent.enduranceStatMod == 3)
              {
                readyToLeave = false;
              }
              else if (statPick == "Accuracy" && this.agent.accuracyStatMod == 3)
              {
                readyToLeave = false;
              }
              else if (statPick == "Speed" && this.agent.speedStatMod == 3)
              {
                readyToLeave = false;
              }
            }
            while (!readyToLeave);
            switch (statPick)
            {
              case "Strength":
                this.agent.SetStrength(this.agent.strengthStatMod + 1);
                this.gc.spawnerMain.SpawnStatusText(this.agent, "BuffSpecial", this.gc.nameDB.GetName("Strength", "Interface") + " +1");
                break;
              case "Endurance":
                this.agent.SetEndurance(this.agent.enduranceStatMod + 1);
                this.gc.spawnerMain.SpawnStatusText(this.agent, "BuffSpecial", this.gc.nameDB.GetName("Endurance", "Interface") + " +1");
                break;
              case "Accuracy":
                this.agent.SetAccuracy(this.agent.accuracyStatMod + 1);
                this.gc.spawnerMain.SpawnStatusText(this.agent, "BuffSpecial", this.gc.nameDB.GetName("Accuracy", "Interface") + " +1");
                break;
              case "Speed":
                this.agent.SetSpeed(this.agent.speedStatMod + 1);
                this.gc.spawnerMain.SpawnStatusText(this.agent, "BuffSpecial", this.gc.nameDB.GetName("Speed", "Interface") + " +1");
                break;
            }
          }
        }
      }
      // A living agent is restored to full health on a level-up, unless the demo is over.
      if (this.agent.health > 0f && !this.gc.menuGUI.demoOver)
      {
        // For a possessing agent, the stored backup agent is healed instead; it is looked up by
        // isPlayer in single player and by playerColor in multiplayer.
        if (this.agent.possessing)
        {
          if (!this.gc.multiplayerMode)
          {
            if (this.agent.isPlayer == 1)
            {
              this.gc.backupAgent1.health = this.gc.backupAgent1.healthMax;
            }
            if (this.agent.isPlayer == 2)
            {
              this.gc.backupAgent2.health = this.gc.backupAgent2.healthMax;
            }
            if (this.agent.isPlayer == 3)
            {
              this.gc.backupAgent3.health = this.gc.backupAgent3.healthMax;
            }
            if (this.agent.isPlayer == 4)
            {
              this.gc.backupAgent4.health = this.gc.backupAgent4.healthMax;
            }
          }
          else
          {
            if (this.agent.playerColor == 1)
            {
              this.gc.backupAgent1.health = this.gc.backupAgent1.healthMax;
            }
            if (this.agent.playerColor == 2)
            {
              this.gc.backupAgent2.health = this.gc.backupAgent2.healthMax;
            }
            if (this.agent.playerColor == 3)
            {
              this.gc.backupAgent3.health = this.gc.backupAgent3.healthMax;
            }
            if (this.agent.playerColor == 4)
            {
              this.gc.backupAgent4.health = this.gc.backupAgent4.healthMax;
            }
          }
          this.gc.spawnerMain.SpawnStatusText(this.agent, "HealthUpSlower", this.gc.nameDB.GetName("FullHealth", "StatusEffect"));
        }
        else
        {
          this.agent.statusEffects.ChangeHealth(this.agent.healthMax);
        }
      }
      // Only the local player sees the award, and destruction awards are never shown one by one;
      // four-player mode uses floating text in place of the skill bar.
      if (this.agent.localPlayer && !isDestruction)
      {
        if (!this.gc.fourPlayerMode)
        {
          // StartChange is passed true after a level-up and false otherwise, in the branch below.
          this.agent.skillBar.StartChange(true);
          this.agent.skillBar.StartAnim(pointAmount, pointsType, skillTextColor);
        }
        else
        {
          this.SpawnSkillPointsStatusText(pointsType, pointAmount);
        }
      }
    }
    else if (this.agent.localPlayer && !isDestruction)
    {
      if (!this.gc.fourPlayerMode)
      {
        this.agent.skillBar.StartChange(false);
        this.agent.skillBar.StartAnim(pointAmount, pointsType, skillTextColor);
      }
      else
      {
        this.SpawnSkillPointsStatusText(pointsType, pointAmount);
      }
    }
    // The skill text is refreshed for the local player after every award, including destruction
    // awards.
    if (this.agent.localPlayer)
    {
      this.agent.skillBar.UpdateSkillText();
    }
    yield break;
  }

  private IEnumerator CancelJustGainedLevel()
  {
    yield return new WaitForSeconds(0.1f);
    this.justGainedLevel = false;
    yield break;
  }

  public void SpawnSkillPointsStatusText(string pointsType, int myPoints)
  {
    // The label is looked up from the point type, so renamed types such as FreedSlaves need their
    // own entries.
    string text = this.gc.nameDB.GetName(pointsType, "Interface");
    // Zero counts as a gain and shows "+0"; a negative int already carries its minus sign, so only
    // a space is added, giving text like "label -40".
    if (myPoints >= 0)
    {
      text = text + " +" + myPoints;
      this.gc.spawnerMain.SpawnStatusText(this.agent, "SkillPointsUp", text);
      UnityEngine.Debug.Log(text);
    }
    else
    {
      text = text + " " + myPoints;
      this.gc.spawnerMain.SpawnStatusText(this.agent, "SkillPointsDown", text);
    }
  }

  public int findLevelThreshold(int skillLevel)
  {
    // The threshold for level n is 1000 times the nth triangular number: level 0 gives 0, 1 gives
    // 1000, 2 gives 3000 and 3 gives 6000.
    int num = 1000 * (skillLevel * (skillLevel + 1) / 2);
    return num;
  }

  /// <summary>
  /// Sets treasureVal to 1 on every matching item, both in gc.itemList and in each chest inventory
  /// in gc.chestList.
  /// </summary>
  public void RemoveTreasureVal(int treasureVal)
  {
    for (int i = 0; i < this.gc.itemList.Count; i++)
    {
      if (this.gc.itemList[i].invItem.treasureVal == treasureVal)
      {
        this.gc.itemList[i].invItem.treasureVal = 1;
      }
    }
    for (int i = 0; i < this.gc.chestList.Count; i++)
    {
      for (int j = 0; j < this.gc.chestList[i].objectInvDatabase.InvItemList.Count; j++)
      {
        if (this.gc.chestList[i].objectInvDatabase.InvItemList[j].treasureVal == treasureVal)
        {
          this.gc.chestList[i].objectInvDatabase.InvItemList[j].treasureVal = 1;
        }
      }
    }
  }
}
