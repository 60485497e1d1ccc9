/*
 * Tears down everything left from the level that just ended and puts the shared game state back to
 * its starting values, then starts building the next level. Every step reads or writes the object
 * cached in `gc`, so `Start` must have run before `ChangeLevel` is called. The order is: block
 * input, clear the HUD, destroy or return to pools the walls, agents and level objects, drain each
 * runtime list, rebuild the map and tile arrays, reset every subsystem, drop the player references
 * and free memory. Only then does it create a new main player, start `WaitForRealStart` and, in
 * multiplayer, start the network level. Most steps sit in their own try blocks, so one failing
 * cleanup is skipped and the rest still run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelTransition : MonoBehaviour
{
	/// <summary>
	/// Set once in `Start` from `GameController.gameController`; `ChangeLevel` called before
	/// `Start` would dereference null on its first use.
	/// </summary>
	private GameController gc;

	private void Start()
	{
		this.gc = GameController.gameController;
	}

	public void ChangeLevel()
	{
		Debug.Log ("ChangeLevel");
		// In multiplayer, only the server sends the RPC, and it goes out before any local
		// teardown. Clients and single-player games skip it.
		if (this.gc.multiplayerMode && this.gc.serverPlayer)
		{
			this.gc.playerAgent.objectMult.CallRpcLevelTransition();
		}
		// Stays true for the whole synchronous body and is cleared only on the last line. Other
		// code can therefore see it as true only while this method is still running.
		this.gc.levelTransitioning = true;
		// Locks the gameplay buttons for "All" before anything is destroyed, so no input reaches
		// agents that are about to disappear.
		this.gc.playerControl.SetCantPressGameplayButtons("All", 1, 0);
		// All player skill bars share one try block. If player 1's bar throws, the clearing for
		// players 2 to 4 is skipped too, and nothing is logged.
		try
		{
			this.gc.playerAgent.skillBar.DynamicTextQueue.Clear();
			this.gc.playerAgent.skillBar.ColorQueue.Clear();
			this.gc.playerAgent.skillBar.skillBarDynamicText.text = string.Empty;
			// Player 2 exists in co-op and four-player mode. Players 3 and 4 exist only in
			// four-player mode, so each block is gated to match.
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				this.gc.playerAgent2.skillBar.DynamicTextQueue.Clear();
				this.gc.playerAgent2.skillBar.ColorQueue.Clear();
				this.gc.playerAgent2.skillBar.skillBarDynamicText.text = string.Empty;
			}
			if (this.gc.fourPlayerMode)
			{
				this.gc.playerAgent3.skillBar.DynamicTextQueue.Clear();
				this.gc.playerAgent4.skillBar.DynamicTextQueue.Clear();
				this.gc.playerAgent3.skillBar.skillBarDynamicText.text = string.Empty;
				this.gc.playerAgent3.skillBar.ColorQueue.Clear();
				this.gc.playerAgent4.skillBar.ColorQueue.Clear();
				this.gc.playerAgent4.skillBar.skillBarDynamicText.text = string.Empty;
			}
		}
		catch
		{
		}
		// The per-level counters go back to zero here, before any object is removed, so the next
		// level starts counting from zero.
		this.gc.mainGUICount = 0;
		this.gc.worldSpaceGUICount = 0;
		this.gc.nonClickableGUICount = 0;
		this.gc.playfieldObjectCount = 0;
		this.gc.agentCount = 0;
		this.gc.bulletCount = 0;
		this.gc.itemCount = 0;
		this.gc.noiseCount = 0;
		this.gc.invItemCount = 0;
		this.gc.objectRealCount = 0;
		this.gc.chestCount = 0;
		this.gc.spawnerCount = 0;
		this.gc.floorPenaltiesCount = 0;
		this.gc.lightRealCount = 0;
		// When the pools scene is loaded, `ResetPool` handles the walls and `wallsList` is left as
		// it is. Otherwise each wall is destroyed and the list is cleared.
		if (this.gc.loadPoolsScene)
		{
			this.gc.poolsScene.ResetPool();
		}
		else
		{
			foreach (GameObject wall in this.gc.wallsList)
			{
				UnityEngine.Object.Destroy(wall.gameObject);
			}
			this.gc.wallsList.Clear();
		}
        
		// Each agent gets its own try, so one agent that throws is logged and the loop goes on to
		// the rest.
		foreach (Agent agent in this.gc.agentList)
		{
			try
			{
				if (agent.agentSecurityBeams != null)
				{
					agent.agentSecurityBeams.RemoveParticles(false, false);
				}
			}
			catch
			{
				Debug.LogError("Error Removing agentSecurityBeams Particles: " + agent);
			}
		}
		// This loop uses the list that includes backups. Each of the four cleanups has its own
		// try, so a failure in talk text, indicator or health bar does not stop the others.
		foreach (Agent agent2 in this.gc.agentListWithBackups)
		{
			try
			{
				if (agent2.talkText != null)
				{
					agent2.talkText.DestroyMe();
				}
			}
			catch
			{
				Debug.LogError("Error Destroying Agent TalkText: " + agent2);
			}
			try
			{
				if (agent2.stateIndicator != null)
				{
					agent2.stateIndicator.StateIndicatorOff();
				}
			}
			catch
			{
				Debug.LogError("Error Destroying Agent StateIndicator: " + agent2);
			}
			try
			{
				if (agent2.agentHealthBar != null)
				{
					UnityEngine.Object.Destroy(agent2.agentHealthBar.gameObject);
				}
			}
			catch
			{
				Debug.LogError("Error Destroying AgentHealthBar: " + agent2);
			}
			try
			{
				// Example: with agent pools on, a non-player agent (`isPlayer == 0`) is kept for
				// `ResetPoolAgent` below. With pools off, or for any player agent, the GameObject
				// is destroyed.
				if (!this.gc.agentPools || agent2.isPlayer != 0)
				{
					UnityEngine.Object.Destroy(agent2.gameObject);
				}
			}
			catch
			{
				Debug.LogError("Error Destroying Agent: " + agent2);
			}
		}
		try
		{
			// Runs after the loop so that every non-player agent left undestroyed above is handed
			// back to the pool in one call.
			if (this.gc.agentPools)
			{
				this.gc.poolsScene.ResetPoolAgent();
			}
		}
		catch
		{
			Debug.LogError("Error in ResetPoolAgent");
		}
		// The agent lists are cleared only after the loops above have finished iterating them.
		// Clearing earlier would skip the per-agent cleanup.
		this.gc.agentList.Clear();
		this.gc.agentListWithBackups.Clear();
		this.gc.agentDic.Clear();
		this.gc.agentDicWithBackups.Clear();
		this.gc.lastSawAgentList.Clear();
		this.gc.activeBrainAgentList.Clear();
		this.gc.activeBrainAgentListIDs.Clear();
		this.gc.agentFixedUpdateList.Clear();
		this.gc.butlerBotList.Clear();
		this.gc.backupAgent0.Clear();
		if (this.gc.dummyAgent != null)
		{
			UnityEngine.Object.Destroy(this.gc.dummyAgent.gameObject);
		}
		// Indexed loop over live objects. It stops security-camera particles (matched by the exact
		// `objectName` "SecurityCam") and recycles any temporary light, each step in its own try.
		for (int i = 0; i < this.gc.objectRealList.Count; i++)
		{
			try
			{
				if (this.gc.objectRealList[i].objectName == "SecurityCam")
				{
					this.gc.objectRealList[i].GetComponent<SecurityCam>().RemoveParticles(false, false);
				}
			}
			catch
			{
				Debug.LogError("Error Removing SecurityCam Particles : " + this.gc.objectRealList[i]);
			}
			try
			{
				if (this.gc.objectRealList[i].lightTemp != null)
				{
					this.gc.objectRealList[i].lightTemp.RecycleMe();
				}
			}
			catch
			{
				Debug.LogError("Error Removing LightTemp on: " + this.gc.objectRealList[i]);
			}
		}
		// The outer try swallows any failure in reading the list entry itself. The inner tries log
		// failures for each step.
		for (int j = 0; j < this.gc.objectRealListWithDestroyed.Count; j++)
		{
			try
			{
				ObjectReal theObject = this.gc.objectRealListWithDestroyed[j];
				try
				{
					if (theObject.talkText != null)
					{
						theObject.talkText.DestroyMe();
					}
				}
				catch
				{
					Debug.LogError("Error Destroying ObjectReal TalkText: " + theObject);
				}
				try
				{
					if (theObject.stateIndicator != null)
					{
						theObject.stateIndicator.StateIndicatorOff();
					}
				}
				catch
				{
					Debug.LogError("Error Destroying ObjectReal StateIndicator: " + theObject);
				}
				try
				{
					// Example: a poolable object with object pools on and `mustDestroyNotRecycle`
					// false skips destruction and is left for `ResetPoolObjectReal`. A
					// non-poolable object is destroyed unless `dontRecycleOrDestroy` is set.
					// `mustDestroyNotRecycle` forces destruction in every case.
					if (!this.gc.poolsScene.CanPoolObject(theObject.objectName) || !this.gc.objectPools || theObject.mustDestroyNotRecycle)
					{
						// Unity's bool conversion is false for an object that has already been
						// destroyed, so those entries are passed over.
						if (theObject)
						{
							if (!theObject.dontRecycleOrDestroy || theObject.mustDestroyNotRecycle)
							{
								UnityEngine.Object.Destroy(this.gc.objectRealListWithDestroyed[j].gameObject);
							}
						}
					}
				}
				catch
				{
					Debug.LogError("Error Destroying ObjectReal: " + theObject);
				}
			}
			catch
			{
			}
		}
		// Runs after the loop so pooled objects that were not destroyed above go back to the pool
		// together. The lists are cleared after that.
		if (this.gc.objectPools)
		{
			this.gc.poolsScene.ResetPoolObjectReal();
		}
		this.gc.objectRealListWithDestroyed.Clear();
		this.gc.objectRealList.Clear();
		this.gc.objectRealListActive.Clear();
		this.gc.objectRealListAnimatedSprite.Clear();
		this.gc.objectRealListAnimator.Clear();
		this.gc.objectRealListLateUpdate.Clear();
		this.gc.objectRealListTemp.Clear();
		this.gc.objectRealListUpdate.Clear();
		this.gc.chestList.Clear();
		this.gc.chestDic.Clear();
		this.gc.windowList.Clear();
		this.gc.lockdownWallList.Clear();
		// Drains from the front. `Remove` sits outside the try, so the loop still advances when
		// `DestroyMe` throws. `List.Remove` returns false without error if the item is already
		// gone, so the loop ends whichever code removed it.
		while (this.gc.itemList.Count > 0)
		{
			Item item = this.gc.itemList[0];
			try
			{
				// The item is also removed from the playfield dictionary, and from the money and
				// weapon lists below, because an item may appear in those as well.
				this.gc.playfieldObjectDic.Remove(item.UID);
			}
			catch
			{
			}
			try
			{
				item.DestroyMe();
			}
			catch
			{
			}
			this.gc.itemList.Remove(item);
			this.gc.moneyList.Remove(item);
			this.gc.weaponList.Remove(item);
		}
		this.gc.itemDic.Clear();
		while (this.gc.wreckageList.Count > 0)
		{
			Item item2 = this.gc.wreckageList[0];
			try
			{
				item2.DestroyMe();
			}
			catch
			{
			}
			this.gc.wreckageList.Remove(item2);
		}
		// A plain indexed loop is enough here because `Object.Destroy` is deferred to the end of
		// the frame, so the list does not change while it is being walked. The list is then
		// cleared in one step.
		for (int k = 0; k < this.gc.wreckageList2.Count; k++)
		{
			try
			{
				UnityEngine.Object.Destroy(this.gc.wreckageList2[k].gameObject);
			}
			catch
			{
			}
		}
		this.gc.wreckageList2.Clear();
		// Factory items are cleaned up through their `Item` component. A missing component throws
		// inside a try, and the entry is still removed, so the loop ends.
		while (this.gc.factoryItemList.Count > 0)
		{
			FactoryItem factoryItem = this.gc.factoryItemList[0];
			try
			{
				this.gc.playfieldObjectDic.Remove(factoryItem.GetComponent<Item>().UID);
			}
			catch
			{
			}
			try
			{
				factoryItem.GetComponent<Item>().DestroyMe();
			}
			catch
			{
			}
			this.gc.factoryItemList.Remove(factoryItem);
		}
		for (int l = 0; l < this.gc.floorDecalsList.Count; l++)
		{
			try
			{
				UnityEngine.Object.Destroy(this.gc.floorDecalsList[l]);
			}
			catch
			{
			}
		}
		this.gc.floorDecalsList.Clear();
		this.gc.extraObjectSprites.Clear();
		while (this.gc.conveyorBeltList.Count > 0)
		{
			ConveyorBelt conveyorBelt = this.gc.conveyorBeltList[0];
			try
			{
				conveyorBelt.DestroyMe();
			}
			catch
			{
			}
			this.gc.conveyorBeltList.Remove(conveyorBelt);
		}
		while (this.gc.explosionList.Count > 0)
		{
			Explosion explosion = this.gc.explosionList[0];
			try
			{
				explosion.DestroyMe();
			}
			catch
			{
			}
			this.gc.explosionList.Remove(explosion);
		}
		for (int m = 0; m < this.gc.particleEffectsList.Count; m++)
		{
			try
			{
				UnityEngine.Object.Destroy(this.gc.particleEffectsList[m].gameObject);
			}
			catch
			{
			}
		}
		this.gc.particleEffectsList.Clear();
		while (this.gc.bulletList.Count > 0)
		{
			Bullet bullet = this.gc.bulletList[0];
			try
			{
				bullet.DestroyMe();
			}
			catch
			{
			}
			this.gc.bulletList.Remove(bullet);
		}
		this.gc.bulletDic.Clear();
		while (this.gc.gasesList.Count > 0)
		{
			Gas gas = this.gc.gasesList[0];
			try
			{
				gas.DestroyMe();
			}
			catch
			{
			}
			this.gc.gasesList.Remove(gas);
		}
		while (this.gc.firesList.Count > 0)
		{
			Fire fire = this.gc.firesList[0];
			try
			{
				fire.DestroyMe();
			}
			catch
			{
			}
			this.gc.firesList.Remove(fire);
		}
		while (this.gc.bombsFallingList.Count > 0)
		{
			BombFalling bombFalling = this.gc.bombsFallingList[0];
			try
			{
				bombFalling.DestroyMe();
			}
			catch
			{
			}
			this.gc.bombsFallingList.Remove(bombFalling);
		}
		while (this.gc.watersList.Count > 0)
		{
			Water water = this.gc.watersList[0];
			try
			{
				water.DestroyMe();
			}
			catch
			{
			}
			this.gc.watersList.Remove(water);
		}
		// A danger is removed from both danger lists, so it cannot remain in the no-collider list
		// after its main entry is gone.
		while (this.gc.dangerList.Count > 0)
		{
			Danger danger = this.gc.dangerList[0];
			try
			{
				danger.DestroyMe(false);
			}
			catch
			{
			}
			this.gc.dangerList.Remove(danger);
			this.gc.dangerListNoCollider.Remove(danger);
		}
		while (this.gc.noiseList.Count > 0)
		{
			Noise noise = this.gc.noiseList[0];
			try
			{
				noise.DestroyMe();
			}
			catch
			{
			}
			this.gc.noiseList.Remove(noise);
		}
		this.gc.noiseDic.Clear();
		// First every entry in `objectInfoList` is recycled. The second loop then covers the full
		// list, hiding each canvas, clearing its flags, calling `SetupForDestroy` and taking it
		// out of `objectInfoList`. There is no separate `Clear` for `objectInfoList`.
		for (int n = 0; n < this.gc.objectInfoList.Count; n++)
		{
			try
			{
				this.gc.objectInfoList[n].Recycle<ObjectInfo>();
			}
			catch
			{
				Debug.LogError("CATCHED");
			}
		}
		for (int num = 0; num < this.gc.objectInfoListAll.Count; num++)
		{
			try
			{
				ObjectInfo objectInfo = this.gc.objectInfoListAll[num];
				if (objectInfo != null)
				{
					objectInfo.canvas.enabled = false;
					objectInfo.isActive = false;
					objectInfo.fakeActive = false;
					objectInfo.SetupForDestroy();
					this.gc.objectInfoList.Remove(objectInfo);
				}
			}
			catch
			{
				Debug.LogError("Error Removing ObjectInfo");
			}
		}
		for (int num2 = 0; num2 < this.gc.lightRealsList.Count; num2++)
		{
			try
			{
				UnityEngine.Object.Destroy(this.gc.lightRealsList[num2].gameObject);
			}
			catch
			{
			}
		}
		this.gc.lightRealsList.Clear();
		for (int num3 = 0; num3 < this.gc.lightRealsAmbientList.Count; num3++)
		{
			try
			{
				UnityEngine.Object.Destroy(this.gc.lightRealsAmbientList[num3].gameObject);
			}
			catch
			{
			}
		}
		this.gc.lightRealsAmbientList.Clear();
		// Sound helpers are recycled one by one. Their list is not cleared here.
		for (int num4 = 0; num4 < this.gc.soundHelperList.Count; num4++)
		{
			try
			{
				this.gc.soundHelperList[num4].go.Recycle();
			}
			catch
			{
			}
		}
		for (int num5 = 0; num5 < this.gc.questMarkerList.Count; num5++)
		{
			try
			{
				UnityEngine.Object.Destroy(this.gc.questMarkerList[num5].gameObject);
			}
			catch
			{
			}
		}
		this.gc.questMarkerList.Clear();
		for (int num6 = 0; num6 < this.gc.questMarkerSmallList.Count; num6++)
		{
			try
			{
				UnityEngine.Object.Destroy(this.gc.questMarkerSmallList[num6].gameObject);
			}
			catch
			{
			}
		}
		this.gc.questMarkerSmallList.Clear();
		foreach (PatrolPoint patrolPoint in this.gc.patrolPointList)
		{
			try
			{
				UnityEngine.Object.Destroy(patrolPoint.gameObject);
			}
			catch
			{
			}
		}
		this.gc.patrolPointList.Clear();
		foreach (Hole hole in this.gc.holeList)
		{
			try
			{
				UnityEngine.Object.Destroy(hole.gameObject);
			}
			catch
			{
			}
		}
		this.gc.holeList.Clear();
		for (int num7 = 0; num7 < this.gc.loadLevel.levelChunks.Count; num7++)
		{
			try
			{
				UnityEngine.Object.Destroy(this.gc.loadLevel.levelChunks[num7].gameObject);
			}
			catch
			{
			}
		}
		this.gc.loadLevel.levelChunks.Clear();
		foreach (GameObject obj in this.gc.floorPenaltiesList)
		{
			try
			{
				UnityEngine.Object.Destroy(obj);
			}
			catch
			{
			}
		}
		this.gc.floorPenaltiesList.Clear();
		foreach (GameObject obj2 in this.gc.ownerPropertyList)
		{
			try
			{
				UnityEngine.Object.Destroy(obj2);
			}
			catch
			{
			}
		}
		this.gc.ownerPropertyList.Clear();
		// Walking the transform's children while destroying them works because destruction is
		// deferred until the frame ends.
		foreach (object obj3 in this.gc.particleEffectsNest.transform)
		{
			Transform transform = (Transform)obj3;
			try
			{
				UnityEngine.Object.Destroy(transform.gameObject);
			}
			catch
			{
			}
		}
		// Only entries with `playfieldObjectType` "Agent" are destroyed, and only when agent pools
		// are off and the object is not marked to survive the level. `Destroy` receives the
		// component, so it removes that component rather than its GameObject.
		foreach (KeyValuePair<int, PlayfieldObject> keyValuePair in this.gc.playfieldObjectDic)
		{
			PlayfieldObject value = keyValuePair.Value;
			if (value != null && !value.dontDestroyOnLevelEnd && value.playfieldObjectType == "Agent" && !this.gc.agentPools)
			{
				UnityEngine.Object.Destroy(value);
			}
		}
		this.gc.playfieldObjectDic.Clear();
		// Runs while `playerAgentList` still holds the players. That list is cleared near the end
		// of the method.
		for (int num8 = 0; num8 < this.gc.playerAgentList.Count; num8++)
		{
			try
			{
				if (this.gc.playerAgentList[num8].playerIndicator != null)
				{
					UnityEngine.Object.Destroy(this.gc.playerAgentList[num8].playerIndicator.gameObject);
				}
			}
			catch
			{
				Debug.LogError("Error Destroying PlayerIndicator for: " + this.gc.playerAgentList[num8]);
			}
			try
			{
				if (this.gc.playerAgentList[num8].operatingBar != null)
				{
					UnityEngine.Object.Destroy(this.gc.playerAgentList[num8].operatingBar.gameObject);
				}
			}
			catch
			{
				Debug.LogError("Error Destroying OperatingBar for: " + this.gc.playerAgentList[num8]);
			}
		}
		this.gc.quests.mainQuestList.Clear();
		this.gc.quests.unchangingQuestList.Clear();
		this.gc.quests.questItemsGiven.Clear();
		this.gc.quests.questRetrieveItemsGiven.Clear();
		this.gc.quests.levelQuestTypes.Clear();
		this.gc.quests.settingUpQuests = false;
		this.gc.quests.questTriesMain = 0;
		this.gc.quests.numQuests = 0;
		this.gc.quests.floorComplete = false;
		this.gc.quests.secretWerewolfAssigned = false;
		this.gc.quests.createdAssassinTargets = false;
		// Both `questTriesTotal` and `totalQuests` go back to 4, while `questTriesMain` and
		// `numQuests` start at zero.
		this.gc.quests.questTriesTotal = 4;
		this.gc.quests.totalQuests = 4;
		this.gc.quests.oneQuest = string.Empty;
		this.gc.quests.bigQuestObjectList.Clear();
		this.gc.quests.determinedIfCanHaveBigQuests = false;
		this.gc.quests.canHaveBigQuestsAllPlayers = false;
		try
		{
			// Clears the quest reference held by each quest sheet slot, so no slot still points at
			// a quest from the old level.
			for (int num9 = 0; num9 < this.gc.mainGUI.questSheetScript.questSlot.Length; num9++)
			{
				this.gc.mainGUI.questSheetScript.questSlot[num9].myQuest = null;
			}
		}
		catch
		{
		}
		this.gc.levelFeelingsScript.startFeeling = false;
		this.gc.levelFeelingsScript.awoken = false;
		try
		{
			this.gc.levelFeelingsScript.floorCover.color = Vector4.zero;
		}
		catch
		{
		}
		// Stops every coroutine and pending `Invoke` on the level feelings script, so none can
		// fire into the new level.
		this.gc.levelFeelingsScript.StopAllCoroutines();
		this.gc.levelFeelingsScript.CancelInvoke();
		this.gc.spawnerDic.Clear();
		this.gc.spawnerBasicList.Clear();
		this.gc.loadLevel.spawners.Clear();
		this.gc.loadLevel.spawnersBasic.Clear();
		this.gc.loadLevel.hasSetLevelTheme = false;
		this.gc.loadLevel.levelSizeModifier = 0f;
		// Example: with `levelSizeAxis` 10 this gives 10 × 16 × 0.64 = 102.4. It uses whatever
		// value `levelSizeAxis` holds at this moment.
		this.gc.loadLevel.levelSizePixels = (float)(this.gc.loadLevel.levelSizeAxis * 16) * 0.64f;
		this.gc.loadLevel.levelSize = 0;
		this.gc.loadLevel.mapSizeDetermined = false;
		this.gc.loadLevel.curMapChunk = 0;
		this.gc.loadLevel.mapChunksAdded = 0;
		this.gc.loadLevel.chunkDx = 0f;
		this.gc.loadLevel.chunkDy = 0f;
		this.gc.loadLevel.chunksInLevel.Clear();
		this.gc.loadLevel.usedChunksThisLevel.Clear();
		this.gc.loadLevel.usedChunksThisLevelBasic.Clear();
		this.gc.loadLevel.usedChunksBeforeLevelLoad.Clear();
		// A fresh axis-by-axis array is built, with a new `MapChunk` in every cell, so no chunk
		// data carries over from the old level.
		this.gc.loadLevel.mapChunkArray = new MapChunk[this.gc.loadLevel.levelSizeAxis, this.gc.loadLevel.levelSizeAxis];
		for (int num10 = 0; num10 < this.gc.loadLevel.levelSizeAxis; num10++)
		{
			for (int num11 = 0; num11 < this.gc.loadLevel.levelSizeAxis; num11++)
			{
				this.gc.loadLevel.mapChunkArray[num10, num11] = new MapChunk();
			}
		}
		this.gc.loadLevel.staticChunk = null;
		this.gc.loadLevel.levelNorth = 5;
		this.gc.loadLevel.levelSouth = 5;
		this.gc.loadLevel.levelEast = 5;
		this.gc.loadLevel.levelWest = 5;
		this.gc.loadLevel.totalAISpeedOffset = 0f;
		this.gc.loadLevel.curAIOffsetGroup = 0;
		// Clears groups 0 through 5. Each index has its own try, so a missing or null group skips
		// only that index.
		for (int num12 = 0; num12 < 6; num12++)
		{
			try
			{
				this.gc.loadLevel.AIOffsetGroups[num12].Clear();
			}
			catch
			{
			}
		}
		this.gc.loadLevel.spawnFromPreviousLevel = false;
		this.gc.loadLevel.recentlyStartedLevel = false;
		this.gc.loadLevel.readyForSetupMore2 = false;
		this.gc.loadLevel.startedSetupMore = false;
		this.gc.loadLevel.placedDeportationCenter = false;
		this.gc.loadLevel.placedConfiscationCenter = false;
		this.gc.loadLevel.oneOfEachList.Clear();
		this.gc.loadLevel.settingNewLightingRenderer = false;
		this.gc.loadLevel.squareMap = false;
		this.gc.loadLevel.hasLakes = false;
		this.gc.loadLevel.hasLockdownWalls = false;
		this.gc.loadLevel.hasFlameGrates = false;
		this.gc.loadLevel.hasTracks = false;
		this.gc.loadLevel.quickGame = false;
		this.gc.loadLevel.continueGame = false;
		this.gc.loadLevel.switchingLevel = false;
		this.gc.loadLevel.switchLevelMessage = string.Empty;
		this.gc.loadLevel.restartingGame = false;
		this.gc.loadLevel.didComeFromElevator = false;
		this.gc.loadLevel.replaceCopWithGangbanger = false;
		this.gc.loadLevel.allChunksFilled = false;
		this.gc.loadLevel.setSecretWerewolf = false;
		try
		{
			// Wrapped in a try because the stored coroutine may not be running or may not be set.
			this.gc.loadLevel.StopCoroutine(this.gc.loadLevel.AIOffsetGroupsCoroutine);
		}
		catch
		{
		}
		// The tile array is 16 tiles per chunk on each side. Example: axis 10 gives 160 × 160 =
		// 25,600 cells. Each cell gets a new `TileData` plus 20 `SetTile` calls (one wall layer,
		// wall-top layers 0 to 9, four floor maps, liquid, shadows, two outside maps and
		// overlays), or 512,000 calls in all.
		this.gc.tileInfo.tileArray = new TileData[this.gc.loadLevel.levelSizeAxis * 16, this.gc.loadLevel.levelSizeAxis * 16];
		for (int num13 = 0; num13 < this.gc.loadLevel.levelSizeAxis * 16; num13++)
		{
			for (int num14 = 0; num14 < this.gc.loadLevel.levelSizeAxis * 16; num14++)
			{
				this.gc.tileInfo.tileArray[num13, num14] = new TileData();
				this.gc.tileInfo.tilemapWalls.SetTile(num13, num14, 0, -1);
				this.gc.tileInfo.tilemapWallTops.SetTile(num13, num14, 0, -1);
				this.gc.tileInfo.tilemapWallTops.SetTile(num13, num14, 1, -1);
				this.gc.tileInfo.tilemapWallTops.SetTile(num13, num14, 2, -1);
				this.gc.tileInfo.tilemapWallTops.SetTile(num13, num14, 3, -1);
				this.gc.tileInfo.tilemapWallTops.SetTile(num13, num14, 4, -1);
				this.gc.tileInfo.tilemapWallTops.SetTile(num13, num14, 5, -1);
				this.gc.tileInfo.tilemapWallTops.SetTile(num13, num14, 6, -1);
				this.gc.tileInfo.tilemapWallTops.SetTile(num13, num14, 7, -1);
				this.gc.tileInfo.tilemapWallTops.SetTile(num13, num14, 8, -1);
				this.gc.tileInfo.tilemapWallTops.SetTile(num13, num14, 9, -1);
				this.gc.tileInfo.tilemapFloors.SetTile(num13, num14, 0, -1);
				this.gc.tileInfo.tilemapFloors2.SetTile(num13, num14, 0, -1);
				this.gc.tileInfo.tilemapFloors3.SetTile(num13, num14, 0, -1);
				this.gc.tileInfo.tilemapFloors4.SetTile(num13, num14, 0, -1);
				this.gc.tileInfo.tilemapLiquid.SetTile(num13, num14, 0, -1);
				this.gc.tileInfo.tilemapShadows.SetTile(num13, num14, 0, -1);
				this.gc.tileInfo.tilemapOutsideE.SetTile(num13, num14, 0, -1);
				this.gc.tileInfo.tilemapOutsideW.SetTile(num13, num14, 0, -1);
				this.gc.tileInfo.tilemapOverlays.SetTile(num13, num14, 0, -1);
			}
		}
		this.gc.tileInfo.wallsDirtied = false;
		this.gc.tileInfo.numWallsDirtied = 0;
		this.gc.tileInfo.prisonsBroken.Clear();
		this.gc.tileInfo.destroyedWalls.Clear();
		this.gc.tileInfo.lakeTiles.Clear();
		this.gc.tileInfo.lakeLightLocations.Clear();
		this.gc.tileInfo.changedLakeColor.Clear();
		this.gc.tileInfo.changedLakeColorTiles.Clear();
		this.gc.tileInfo.oilTiles.Clear();
		this.gc.tileInfo.waterTiles.Clear();
		this.gc.tileInfo.oozeTiles.Clear();
		this.gc.tileInfo.oozeEdges.Clear();
		this.gc.tileInfo.doorPositions.Clear();
		this.gc.tileInfo.windowPositionsEW.Clear();
		this.gc.tileInfo.windowPositionsNS.Clear();
		this.gc.tileInfo.simpleObjects.Clear();
		this.gc.tileInfo.simpleObjectPositions.Clear();
		this.gc.tileInfo.doorLightObstacles.Clear();
		this.gc.tileInfo.conveyorBeltList.Clear();
		this.gc.tileInfo.minimapUpdates.Clear();
		this.gc.tileInfo.lightsOffList.Clear();
		this.gc.tileInfo.lockdownZones.Clear();
		this.gc.tileInfo.conveyorBeltPosition = 0;
		this.gc.tileInfo.justSetWallTop = false;
		this.gc.tileInfo.endOfFrameBuild = false;
		this.gc.tileInfo.justSettingUpWindow = false;
		this.gc.tileInfo.cantRegen = false;
		this.gc.tileInfo.lakeN = 0f;
		this.gc.tileInfo.lakeS = 0f;
		this.gc.tileInfo.lakeE = 0f;
		this.gc.tileInfo.lakeW = 0f;
		this.gc.tileInfo.lakeNTile = 0;
		this.gc.tileInfo.lakeSTile = 0;
		this.gc.tileInfo.lakeETile = 0;
		this.gc.tileInfo.lakeWTile = 0;
		this.gc.tileInfo.oozeMinimapCount = 0;
		this.gc.tileInfo.origX = 0;
		this.gc.tileInfo.origY = 0;
		// The clock is cleared and its GameObject is made active again, and any countdown
		// coroutines are stopped.
		this.gc.clock.clockText.text = string.Empty;
		this.gc.clock.timeLeft = 0f;
		this.gc.clock.prevMinutes = string.Empty;
		this.gc.clock.prevSeconds = string.Empty;
		this.gc.clock.flashing = false;
		this.gc.clock.reachedZero = false;
		this.gc.clock.countingDown = false;
		this.gc.clock.startFindServerAgent = false;
		this.gc.clock.clockFlashing = false;
		this.gc.clock.gameObject.SetActive(true);
		this.gc.clock.StopAllCoroutines();
		// The music player is stopped only when a fade coroutine reference exists. The coroutine
		// fields themselves are not set to null here.
		if (this.gc.audioHandler.musicFadeCoroutine != null)
		{
			this.gc.audioHandler.StopCoroutine(this.gc.audioHandler.musicFadeCoroutine);
			this.gc.musicPlayer.Stop();
		}
		if (this.gc.audioHandler.musicFadeInCoroutine != null)
		{
			this.gc.audioHandler.StopCoroutine(this.gc.audioHandler.musicFadeInCoroutine);
			this.gc.musicPlayer.Stop();
		}
		this.gc.audioHandler.fadeOutMusic = 0f;
		this.gc.audioHandler.fadeInMusic = 0f;
		// Each stop is wrapped in its own try, so one bad entry does not leave the rest running.
		// The list is cleared afterwards.
		for (int num15 = 0; num15 < this.gc.quests.questCoroutineList.Count; num15++)
		{
			try
			{
				base.StopCoroutine(this.gc.quests.questCoroutineList[num15]);
			}
			catch
			{
			}
		}
		this.gc.quests.questCoroutineList.Clear();
		// All of the GUI resets below depend on `awakenedObjects`. Players 2 to 4 use the same
		// gating as above: player 2 in co-op or four-player mode, players 3 and 4 only in
		// four-player mode.
		if (this.gc.awakenedObjects)
		{
			this.gc.mainGUI.HideEverything();
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				this.gc.mainGUI2.HideEverything();
			}
			if (this.gc.fourPlayerMode)
			{
				this.gc.mainGUI3.HideEverything();
				this.gc.mainGUI4.HideEverything();
			}
			this.gc.worldSpaceGUI.HideEverything();
			this.gc.mainGUI.HideStatsScreen();
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				this.gc.mainGUI2.HideStatsScreen();
			}
			if (this.gc.fourPlayerMode)
			{
				this.gc.mainGUI3.HideStatsScreen();
				this.gc.mainGUI4.HideStatsScreen();
			}
			this.gc.mainGUI.overInterface = false;
			this.gc.worldSpaceGUI.overInterface = false;
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				this.gc.mainGUI2.overInterface = false;
				this.gc.worldSpaceGUI2.overInterface = false;
			}
			if (this.gc.fourPlayerMode)
			{
				this.gc.mainGUI3.overInterface = false;
				this.gc.mainGUI4.overInterface = false;
				this.gc.worldSpaceGUI3.overInterface = false;
				this.gc.worldSpaceGUI4.overInterface = false;
			}
			// Resets the hover flag on every inventory slot, so no slot begins the next level
			// already marked as hovered.
			if (this.gc.mainGUI.invInterface != null)
			{
				foreach (InvSlot invSlot in this.gc.mainGUI.invInterface.Slots)
				{
					invSlot.overSlot = false;
				}
			}
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				if (this.gc.mainGUI2.invInterface != null)
				{
					foreach (InvSlot invSlot2 in this.gc.mainGUI2.invInterface.Slots)
					{
						invSlot2.overSlot = false;
					}
				}
			}
			if (this.gc.fourPlayerMode)
			{
				if (this.gc.mainGUI3.invInterface != null)
				{
					foreach (InvSlot invSlot3 in this.gc.mainGUI3.invInterface.Slots)
					{
						invSlot3.overSlot = false;
					}
				}
				if (this.gc.mainGUI4.invInterface != null)
				{
					foreach (InvSlot invSlot4 in this.gc.mainGUI4.invInterface.Slots)
					{
						invSlot4.overSlot = false;
					}
				}
			}
			// Armor, head and special-ability buffs are removed one by one in separate tries, so a
			// missing entry does not stop the others. This has to happen before the player
			// references are set to null below.
			try
			{
				this.gc.playerAgent.inventory.buffDisplay.RemoveArmor("Armor");
			}
			catch
			{
			}
			try
			{
				this.gc.playerAgent.inventory.buffDisplay.RemoveArmor("Head");
			}
			catch
			{
			}
			try
			{
				this.gc.playerAgent.inventory.buffDisplay.RemoveSpecialAbility();
			}
			catch
			{
			}
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				try
				{
					this.gc.playerAgent2.inventory.buffDisplay.RemoveArmor("Armor");
				}
				catch
				{
				}
				try
				{
					this.gc.playerAgent2.inventory.buffDisplay.RemoveArmor("Head");
				}
				catch
				{
				}
				try
				{
					this.gc.playerAgent2.inventory.buffDisplay.RemoveSpecialAbility();
				}
				catch
				{
				}
			}
			if (this.gc.fourPlayerMode)
			{
				try
				{
					this.gc.playerAgent3.inventory.buffDisplay.RemoveArmor("Armor");
				}
				catch
				{
				}
				try
				{
					this.gc.playerAgent3.inventory.buffDisplay.RemoveArmor("Head");
				}
				catch
				{
				}
				try
				{
					this.gc.playerAgent3.inventory.buffDisplay.RemoveSpecialAbility();
				}
				catch
				{
				}
				try
				{
					this.gc.playerAgent4.inventory.buffDisplay.RemoveArmor("Armor");
				}
				catch
				{
				}
				try
				{
					this.gc.playerAgent4.inventory.buffDisplay.RemoveArmor("Head");
				}
				catch
				{
				}
				try
				{
					this.gc.playerAgent4.inventory.buffDisplay.RemoveSpecialAbility();
				}
				catch
				{
				}
			}
			this.gc.minimap.playerMarker.gameObject.SetActive(true);
			this.gc.minimapBig.playerMarker.gameObject.SetActive(true);
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				this.gc.minimap.playerMarker2.gameObject.SetActive(true);
				this.gc.minimapBig.playerMarker2.gameObject.SetActive(true);
			}
			if (this.gc.fourPlayerMode)
			{
				this.gc.minimap.playerMarker3.gameObject.SetActive(true);
				this.gc.minimapBig.playerMarker3.gameObject.SetActive(true);
				this.gc.minimap.playerMarker4.gameObject.SetActive(true);
				this.gc.minimapBig.playerMarker4.gameObject.SetActive(true);
			}
			this.gc.mainGUI.questNotification.messageOnScreen = false;
			this.gc.mainGUI.questNotification.showedFloorComplete = false;
			this.gc.mainGUI.questNotification.deathAnimationComplete = false;
			this.gc.mainGUI.questNotification.deathSequenceBegan = false;
			this.gc.mainGUI.questNotification.gameIsOver = false;
			this.gc.mainGUI.questNotification.continues = 0;
			this.gc.mainGUI.questNotification.showedLevelStart = false;
			this.gc.mainGUI.questNotification.showingLevelFeeling = false;
			this.gc.mainGUI.questNotification.canStopAnim = false;
			this.gc.mainGUI.questNotification.showingWinMessage = false;
			this.gc.mainGUI.questNotification.showingSoon = false;
			this.gc.mainGUI.questNotification.AnimationCompleted();
			this.gc.mainGUI.questNotification.StopAllCoroutines();
			// The notification is moved under a scene object found by that exact name. The object
			// must exist, because this line is not in a try.
			this.gc.mainGUI.questNotification.transform.SetParent(GameObject.Find("QuestNotificationInFrontHolder").transform);
			// The fader's animator is turned off and the fader is made invisible through its
			// `CanvasGroup` alpha, while its image colour is set back to opaque black.
			this.gc.mainGUI.fader2.GetComponent<Animator>().enabled = false;
			this.gc.mainGUI.fader2.GetComponent<CanvasGroup>().alpha = 0f;
			this.gc.mainGUI.fader2.GetComponent<Image>().color = new Color32(0, 0, 0, byte.MaxValue);
			this.gc.mainGUI.statsScreenScript.RevertValues();
			this.gc.mainGUI.scrollingMenuScript.hasSetupLoadouts = false;
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				this.gc.mainGUI2.statsScreenScript.RevertValues();
				this.gc.mainGUI2.scrollingMenuScript.hasSetupLoadouts = false;
			}
			if (this.gc.fourPlayerMode)
			{
				this.gc.mainGUI3.statsScreenScript.RevertValues();
				this.gc.mainGUI4.statsScreenScript.RevertValues();
				// The personal loadout menus are reset only in four-player mode, for all four
				// GUIs.
				this.gc.mainGUI.scrollingMenuPersonalScript.hasSetupLoadouts = false;
				this.gc.mainGUI2.scrollingMenuPersonalScript.hasSetupLoadouts = false;
				this.gc.mainGUI3.scrollingMenuPersonalScript.hasSetupLoadouts = false;
				this.gc.mainGUI4.scrollingMenuPersonalScript.hasSetupLoadouts = false;
			}
			// Only `startingInfo` is checked for null. `startingInfo2` is hidden alongside it.
			if (this.gc.worldSpaceGUI.startingInfo != null)
			{
				this.gc.worldSpaceGUI.startingInfo.gameObject.SetActive(false);
				this.gc.worldSpaceGUI.startingInfo2.gameObject.SetActive(false);
			}
			this.gc.menuGUI.endedGame = false;
			this.gc.menuGUI.demoOver = false;
			this.gc.menuGUI.firstStartup = false;
			this.gc.menuGUI.startingGame = false;
			this.gc.menuGUI.canResumeSavedGame = false;
			this.gc.menuGUI.canResumeSavedMultGame = false;
			this.gc.menuGUI.onFirstUserSelect = false;
		}
		// A running cinematic is ended and the interface is shown again. The cinematic fields are
		// reset below either way.
		if (this.gc.cinematic)
		{
			this.gc.mainGUI.HideDialogueBox();
			this.gc.cinematics.ShowInterface();
			this.gc.cinematics.EndCinematic();
		}
		this.gc.cinematics.cinematicPart = 0;
		this.gc.cinematics.cinematicPlayer = null;
		this.gc.cinematics.currentCinematic = string.Empty;
		this.gc.cinematics.canSkip = false;
		this.gc.ending.enabled = false;
		this.gc.ending.endingState = 0;
		this.gc.tutorial.enabled = false;
		this.gc.rnd.loadedRandomness = false;
		this.gc.rnd.loadedRandomnessEarly = false;
		this.gc.rnd.setupRandomness = false;
		// New dictionaries replace the old ones rather than being cleared, so any code still
		// holding the old tables keeps its own copy.
		this.gc.rnd.randomListTable = new Dictionary<string, RandomList>();
		this.gc.rnd.randomListTableStatic = new Dictionary<string, RandomList>();
		// The player references are dropped only after every per-player cleanup above has
		// finished. `CreateMainPlayerAgent` below creates the main player again.
		this.gc.playerAgent = null;
		this.gc.playerAgent2 = null;
		this.gc.playerAgent3 = null;
		this.gc.playerAgent4 = null;
		this.gc.playerAgentList.Clear();
		// Runs after the references above are dropped, so that memory can be reclaimed.
		// `Resources.UnloadUnusedAssets` starts an asynchronous operation that this method does
		// not wait for.
		GC.Collect();
		Resources.UnloadUnusedAssets();
		Debug.Log("------- LEVEL TRANSITION -------");
		this.gc.loadComplete = false;
		this.gc.loadCompleteEarly = false;
		this.gc.loadCompleteReally = false;
		this.gc.gameEventsStarted = false;
		this.gc.levelEnded = false;
		this.gc.finishedLevel = false;
		this.gc.finishedLevelPlayer = null;
		this.gc.timeSinceLoad = 0f;
		this.gc.clientLevelChange = false;
		// In debug mode a non-empty original level feeling is kept. Otherwise the feeling is set
		// to empty.
		if (this.gc.debugMode && this.gc.originalLevelFeeling != string.Empty && this.gc.originalLevelFeeling != null)
		{
			this.gc.levelFeeling = this.gc.originalLevelFeeling;
		}
		else
		{
			this.gc.levelFeeling = string.Empty;
		}
		this.gc.waitingForHostToSelect = false;
		this.gc.justFinishedTutorial = false;
		this.gc.tutorialSeeDoctor = false;
		this.gc.clientControlling = false;
		this.gc.hideCursor = false;
		this.gc.levelHasGlassWall = false;
		this.gc.lockdown = false;
		this.gc.wanderersNeedRepath = false;
		this.gc.justEndedLockdown = false;
		this.gc.stopThreeDSounds = false;
		this.gc.didWaitForRealStart = false;
		// Only camera containers that are currently active get `ChangeLayers(false)`. Split-screen
		// cameras that are off are left as they are.
		if (this.gc.cameraContainer.activeSelf)
		{
			this.gc.cameraScript.ChangeLayers(false);
		}
		if (this.gc.cameraContainerS1.activeSelf)
		{
			this.gc.cameraScriptS1.ChangeLayers(false);
		}
		if (this.gc.cameraContainerS2.activeSelf)
		{
			this.gc.cameraScriptS2.ChangeLayers(false);
		}
		if (this.gc.cameraContainerS3.activeSelf)
		{
			this.gc.cameraScriptS3.ChangeLayers(false);
		}
		if (this.gc.cameraContainerS4.activeSelf)
		{
			this.gc.cameraScriptS4.ChangeLayers(false);
		}
		// The load amount is set to 1 before `IncreaseLoadAmount` is called.
		this.gc.proTip.loadAmount = 1f;
		this.gc.proTip.IncreaseLoadAmount();
		// The new main player must be created after the reset above, because every list it could
		// join was cleared there. `WaitForRealStart` runs on this component, so it stops if this
		// component is disabled or destroyed.
		this.gc.CreateMainPlayerAgent();
		base.StartCoroutine(this.gc.WaitForRealStart());
		// Every multiplayer peer calls `StartNewLevel`. Only the server then calls
		// `AddPlayersNewLevel`.
		if (this.gc.multiplayerMode)
		{
			this.gc.networkManagerExtra.StartNewLevel();
			if (this.gc.serverPlayer)
			{
				this.gc.networkManagerExtra.AddPlayersNewLevel();
			}
		}
		// `StartCoroutine` returns once the coroutine reaches its first yield, so the flag is
		// cleared while `WaitForRealStart` may still be running.
		this.gc.levelTransitioning = false;
	}
}
