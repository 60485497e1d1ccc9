using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public partial class ObjectMult : NetworkBehaviour
{
	/// <summary>
	/// Writes the synced fields; the order and encodings here must match OnDeserialize exactly,
	/// since the reader has no field tags and relies on position alone.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		// Initial-state path: every field is written in bit order with no dirty mask, and true is
		// always returned so the full snapshot is sent.
		if (forceAll)
		{
			writer.Write(this.hostPlayer);
			writer.Write(this.equippedWeapon);
			writer.Write(this.equippedArmor);
			writer.Write(this.equippedArmorHead);
			writer.Write(this.employerID);
			writer.Write(this.followingID);
			writer.Write(this.opponentID);
			// ownerID is sent packed as uint; a negative value would wrap to a large number and
			// only come back correctly because the reader casts back to int.
			writer.WritePackedUInt32((uint)this.ownerID);
			writer.Write(this.ghost);
			writer.Write(this.frozen);
			writer.Write(this.burnt);
			writer.Write(this.shrunk);
			writer.Write(this.job);
			writer.WritePackedUInt32((uint)this.prisoner);
			writer.Write(this.skinColor);
			writer.Write(this.hairColor);
			writer.Write(this.hairType);
			writer.Write(this.facialHairType);
			writer.Write(this.questStatus1);
			writer.Write(this.questStatus2);
			writer.Write(this.questStatus3);
			writer.Write(this.questStatus4);
			writer.Write(this.hasKey);
			writer.Write(this.hasSafeCombination);
			writer.Write(this.hasQuestItem);
			writer.Write(this.hasAttacked);
			writer.Write(this.rescuingForQuest);
			writer.WritePackedUInt32((uint)this.modProtectsProperty);
			writer.Write(this.mustBeGuilty);
			writer.Write(this.mustBeInnocent);
			writer.Write(this.rioter);
			return true;
		}
		// Tracks whether the dirty mask has been written yet; the mask must precede the first
		// changed field so the reader knows which fields follow.
		bool flag = false;
		if ((base.syncVarDirtyBits & 1U) != 0U)
		{
			if (!flag)
			{
				// The whole mask is written once, before the first dirty field; each later set bit
				// then appends its field in ascending bit order.
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.hostPlayer);
		}
		if ((base.syncVarDirtyBits & 2U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.equippedWeapon);
		}
		if ((base.syncVarDirtyBits & 4U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.equippedArmor);
		}
		if ((base.syncVarDirtyBits & 8U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.equippedArmorHead);
		}
		if ((base.syncVarDirtyBits & 16U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.employerID);
		}
		if ((base.syncVarDirtyBits & 32U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.followingID);
		}
		if ((base.syncVarDirtyBits & 64U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.opponentID);
		}
		if ((base.syncVarDirtyBits & 128U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.WritePackedUInt32((uint)this.ownerID);
		}
		if ((base.syncVarDirtyBits & 256U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.ghost);
		}
		if ((base.syncVarDirtyBits & 512U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.frozen);
		}
		if ((base.syncVarDirtyBits & 1024U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.burnt);
		}
		if ((base.syncVarDirtyBits & 2048U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.shrunk);
		}
		if ((base.syncVarDirtyBits & 4096U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.job);
		}
		if ((base.syncVarDirtyBits & 8192U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.WritePackedUInt32((uint)this.prisoner);
		}
		if ((base.syncVarDirtyBits & 16384U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.skinColor);
		}
		if ((base.syncVarDirtyBits & 32768U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.hairColor);
		}
		if ((base.syncVarDirtyBits & 65536U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.hairType);
		}
		if ((base.syncVarDirtyBits & 131072U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.facialHairType);
		}
		if ((base.syncVarDirtyBits & 262144U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.questStatus1);
		}
		if ((base.syncVarDirtyBits & 524288U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.questStatus2);
		}
		if ((base.syncVarDirtyBits & 1048576U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.questStatus3);
		}
		if ((base.syncVarDirtyBits & 2097152U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.questStatus4);
		}
		if ((base.syncVarDirtyBits & 4194304U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.hasKey);
		}
		if ((base.syncVarDirtyBits & 8388608U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.hasSafeCombination);
		}
		if ((base.syncVarDirtyBits & 16777216U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.hasQuestItem);
		}
		if ((base.syncVarDirtyBits & 33554432U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.hasAttacked);
		}
		if ((base.syncVarDirtyBits & 67108864U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.rescuingForQuest);
		}
		if ((base.syncVarDirtyBits & 134217728U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.WritePackedUInt32((uint)this.modProtectsProperty);
		}
		if ((base.syncVarDirtyBits & 268435456U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.mustBeGuilty);
		}
		if ((base.syncVarDirtyBits & 536870912U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.mustBeInnocent);
		}
		if ((base.syncVarDirtyBits & 1073741824U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.rioter);
		}
		// Nothing was dirty, so a mask of zero is still written; the reader always reads a mask
		// first on delta updates and would misalign without it.
		if (!flag)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		// False means no field changed, so the update carries only the zero mask.
		return flag;
	}

	/// <summary>
	/// Mirror of OnSerialize: the initial state reads every field in the same fixed order, while
	/// deltas read the mask and then only the fields whose bits are set.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		if (initialState)
		{
			this.hostPlayer = reader.ReadBoolean();
			this.equippedWeapon = reader.ReadString();
			this.equippedArmor = reader.ReadString();
			this.equippedArmorHead = reader.ReadString();
			this.employerID = reader.ReadNetworkId();
			this.followingID = reader.ReadNetworkId();
			this.opponentID = reader.ReadNetworkId();
			// Cast back to int restores values that were written as packed uint, including
			// negatives that wrapped.
			this.ownerID = (int)reader.ReadPackedUInt32();
			this.ghost = reader.ReadBoolean();
			this.frozen = reader.ReadBoolean();
			this.burnt = reader.ReadBoolean();
			this.shrunk = reader.ReadBoolean();
			this.job = reader.ReadString();
			this.prisoner = (int)reader.ReadPackedUInt32();
			this.skinColor = reader.ReadString();
			this.hairColor = reader.ReadString();
			this.hairType = reader.ReadString();
			this.facialHairType = reader.ReadString();
			this.questStatus1 = reader.ReadString();
			this.questStatus2 = reader.ReadString();
			this.questStatus3 = reader.ReadString();
			this.questStatus4 = reader.ReadString();
			this.hasKey = reader.ReadBoolean();
			this.hasSafeCombination = reader.ReadBoolean();
			this.hasQuestItem = reader.ReadBoolean();
			this.hasAttacked = reader.ReadBoolean();
			this.rescuingForQuest = reader.ReadBoolean();
			this.modProtectsProperty = (int)reader.ReadPackedUInt32();
			this.mustBeGuilty = reader.ReadBoolean();
			this.mustBeInnocent = reader.ReadBoolean();
			this.rioter = reader.ReadBoolean();
			return;
		}
		// Bit values must match those used in OnSerialize; for example a mask of 6 (2 + 4) means
		// only equippedWeapon and equippedArmor follow, in that order.
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1) != 0)
		{
			this.hostPlayer = reader.ReadBoolean();
		}
		if ((num & 2) != 0)
		{
			this.equippedWeapon = reader.ReadString();
		}
		if ((num & 4) != 0)
		{
			this.equippedArmor = reader.ReadString();
		}
		if ((num & 8) != 0)
		{
			this.equippedArmorHead = reader.ReadString();
		}
		if ((num & 16) != 0)
		{
			this.employerID = reader.ReadNetworkId();
		}
		if ((num & 32) != 0)
		{
			this.followingID = reader.ReadNetworkId();
		}
		if ((num & 64) != 0)
		{
			this.opponentID = reader.ReadNetworkId();
		}
		if ((num & 128) != 0)
		{
			this.ownerID = (int)reader.ReadPackedUInt32();
		}
		if ((num & 256) != 0)
		{
			this.ghost = reader.ReadBoolean();
		}
		if ((num & 512) != 0)
		{
			this.frozen = reader.ReadBoolean();
		}
		if ((num & 1024) != 0)
		{
			this.burnt = reader.ReadBoolean();
		}
		if ((num & 2048) != 0)
		{
			this.shrunk = reader.ReadBoolean();
		}
		if ((num & 4096) != 0)
		{
			this.job = reader.ReadString();
		}
		if ((num & 8192) != 0)
		{
			this.prisoner = (int)reader.ReadPackedUInt32();
		}
		if ((num & 16384) != 0)
		{
			this.skinColor = reader.ReadString();
		}
		if ((num & 32768) != 0)
		{
			this.hairColor = reader.ReadString();
		}
		if ((num & 65536) != 0)
		{
			this.hairType = reader.ReadString();
		}
		if ((num & 131072) != 0)
		{
			this.facialHairType = reader.ReadString();
		}
		if ((num & 262144) != 0)
		{
			this.questStatus1 = reader.ReadString();
		}
		if ((num & 524288) != 0)
		{
			this.questStatus2 = reader.ReadString();
		}
		if ((num & 1048576) != 0)
		{
			this.questStatus3 = reader.ReadString();
		}
		if ((num & 2097152) != 0)
		{
			this.questStatus4 = reader.ReadString();
		}
		if ((num & 4194304) != 0)
		{
			this.hasKey = reader.ReadBoolean();
		}
		if ((num & 8388608) != 0)
		{
			this.hasSafeCombination = reader.ReadBoolean();
		}
		if ((num & 16777216) != 0)
		{
			this.hasQuestItem = reader.ReadBoolean();
		}
		if ((num & 33554432) != 0)
		{
			this.hasAttacked = reader.ReadBoolean();
		}
		if ((num & 67108864) != 0)
		{
			this.rescuingForQuest = reader.ReadBoolean();
		}
		if ((num & 134217728) != 0)
		{
			this.modProtectsProperty = (int)reader.ReadPackedUInt32();
		}
		if ((num & 268435456) != 0)
		{
			this.mustBeGuilty = reader.ReadBoolean();
		}
		if ((num & 536870912) != 0)
		{
			this.mustBeInnocent = reader.ReadBoolean();
		}
		if ((num & 1073741824) != 0)
		{
			this.rioter = reader.ReadBoolean();
		}
	}

	/// <summary>
	/// Sends the walls destroyed during this frame in one batch rather than one message per wall.
	/// </summary>
	public IEnumerator DestroyWallsEndOfFrame()
	{
		// Waits a frame and then until its end, so walls destroyed later in the same frame are
		// collected into this batch too.
		yield return null;
		yield return new WaitForEndOfFrame();
		Vector2[] destroyedWallArray = new Vector2[this.destroyingWallsPos.Count];
		Vector2[] destroyedWallObjectArray = new Vector2[this.destroyingWallsObjectPos.Count];
		// Indexes both lists by the same i, so destroyingWallsObjectPos must hold at least as many
		// entries as destroyingWallsPos.
		for (int i = 0; i < this.destroyingWallsPos.Count; i++)
		{
			destroyedWallArray[i] = this.destroyingWallsPos[i];
			destroyedWallObjectArray[i] = this.destroyingWallsObjectPos[i];
		}
		// The server broadcasts to clients directly; a client has to route through a command to
		// reach the server.
		if (this.gc.serverPlayer)
		{
			this.CallRpcDestroyWall(destroyedWallArray, destroyedWallObjectArray, this.destroyingWallsBurntDown);
		}
		else
		{
			this.CallCmdDestroyWall(destroyedWallArray, destroyedWallObjectArray, this.destroyingWallsBurntDown);
		}
		// Resets the batch state only after sending, so the next destruction starts a new batch.
		this.destroyingWallsEndOfFrame = false;
		this.destroyingWallsBurntDown = false;
		this.destroyingWallsPos.Clear();
		this.destroyingWallsObjectPos.Clear();
		yield break;
	}

#if false // a repeat of ChangeLakeColorClientWait (ObjectMult.ChatRelationsAndEffects.cs), which is the copy that is built
	/// <summary>
	/// Lake colours can only be applied once the level has loaded; when not set at start, one extra
	/// frame is waited before applying.
	/// </summary>
	public IEnumerator ChangeLakeColorClientWait(Color[] changedLakeColorArray, string lakeColor, bool setAtStart)
	{
		while (!this.gc.loadComplete)
		{
			yield return null;
		}
		if (!setAtStart)
		{
			yield return null;
		}
		this.ChangeLakeColorClient(changedLakeColorArray, lakeColor);
		yield break;
	}
#endif

	public IEnumerator ChangeLakeColorClientWait2(Vector2[] changedLakeColorArray, byte[] changedLakeColorByteArray, bool setAtStart)
	{
		while (!this.gc.loadComplete)
		{
			yield return null;
		}
		if (!setAtStart)
		{
			yield return null;
		}
		this.ChangeLakeColorClient2(changedLakeColorArray, changedLakeColorByteArray);
		yield break;
	}

	/// <summary>
	/// Server side: sends a joining client the state of the level as it is now. The game state is 1
	/// when everyone is dead, 2 when the level is finished, 3 when only the floor is complete and 4
	/// during the ending, as RetrieveGameState reads it; 0 otherwise.
	/// </summary>
	public void RetrieveLoadLevelStuff(NetworkConnection conn)
	{
		int gameState = 0;
		ObjectMult hostObjectMult = this.gc.playerAgent.objectMult;
		if (this.gc.ending.endingState != 0)
		{
			gameState = 4;
		}
		else if (hostObjectMult.allDead)
		{
			gameState = 1;
		}
		else if (hostObjectMult.finishedLevelAll)
		{
			gameState = 2;
		}
		else if (this.gc.quests.floorComplete)
		{
			gameState = 3;
		}
		TileInfo tileInfo = this.gc.tileInfo;
		this.CallTargetRetrieveLoadLevelStuff(conn, gameState, tileInfo.destroyedWalls.ToArray(), tileInfo.lakeTiles.ToArray(), tileInfo.lakeLightLocations.ToArray(), tileInfo.changedLakeColorTiles.ToArray(), tileInfo.changedLakeColor.ToArray(), tileInfo.waterTiles.ToArray(), tileInfo.oilTiles.ToArray(), tileInfo.oozeTiles.ToArray(), tileInfo.doorPositions.ToArray(), tileInfo.windowPositionsNS.ToArray(), tileInfo.windowPositionsEW.ToArray(), tileInfo.simpleObjects.ToArray(), tileInfo.simpleObjectPositions.ToArray(), tileInfo.lightsOffList.ToArray(), this.gc.challenges.ToArray(), this.gc.sessionData.charactersExceed);
		this.gc.quests.SendQuests(this, conn);
	}

	[Command]
	public void CmdRetrieveLoadLevelStuff()
	{
		Debug.Log("CmdRetrieveLoadLevelStuff: " + this.agent + " - " + this.agent.playerUniqueID);
		this.RetrieveLoadLevelStuff(base.connectionToClient);
	}

	[TargetRpc]
	public void TargetRetrieveLoadLevelStuff(NetworkConnection targetConnection, int gameState, Vector2[] destroyedWallArray, Vector2[] lakeArray, Vector2[] lakeLightArray, Vector2[] changedLakeColorArray, byte[] changedLakeColorByteArray, Vector2[] waterArray, Vector2[] oilArray, Vector2[] oozeArray, Vector2[] doorPositionsArray, Vector2[] windowPositionsNSArray, Vector2[] windowPositionsEWArray, string[] simpleObjectArray, Vector2[] simpleObjectPositionArray, int[] lightsOffArray, string[] challengesArray, bool charactersExceed)
	{
		Debug.Log("TargetRetrieveLoadLevelStuff - " + gameState);
		// The host already holds this state; only a joining client rebuilds from it.
		if (this.gc.serverPlayer)
		{
			return;
		}
		base.StartCoroutine(this.RetrieveLoadLevelStuff2(gameState, destroyedWallArray, lakeArray, lakeLightArray, changedLakeColorArray, changedLakeColorByteArray, waterArray, oilArray, oozeArray, doorPositionsArray, windowPositionsNSArray, windowPositionsEWArray, simpleObjectArray, simpleObjectPositionArray, lightsOffArray, challengesArray, charactersExceed));
	}

	/// <summary>
	/// Rebuilds a late joiner's level from server-sent arrays; nothing is applied until the level
	/// setup reports readyForSetupMore2.
	/// </summary>
	public IEnumerator RetrieveLoadLevelStuff2(int gameState, Vector2[] destroyedWallArray, Vector2[] lakeArray, Vector2[] lakeLightArray, Vector2[] changedLakeColorArray, byte[] changedLakeColorByteArray, Vector2[] waterArray, Vector2[] oilArray, Vector2[] oozeArray, Vector2[] doorPositionsArray, Vector2[] windowPositionsNSArray, Vector2[] windowPositionsEWArray, string[] simpleObjectArray, Vector2[] simpleObjectPositionArray, int[] lightsOffArray, string[] challengesArray, bool charactersExceed)
	{
		Debug.Log("RetrieveLoadLevelStuff2 - " + gameState + " - " + this.gc.loadLevel.readyForSetupMore2);
		while (!this.gc.loadLevel.readyForSetupMore2)
		{
			yield return null;
		}
		Debug.Log("RetrieveLoadLevelStuff2 - " + gameState + " - " + destroyedWallArray.Length);
		// Marks the game state as received before running RetrieveGameState, which is started
		// here and runs alongside the rest of the rebuild.
		this.gotGameState = true;
		base.StartCoroutine(this.RetrieveGameState(gameState));
		for (int j = 0; j < destroyedWallArray.Length; j++)
		{
			this.gc.tileInfo.DestroyWallTileAtPosition(destroyedWallArray[j].x, destroyedWallArray[j].y, Vector3.zero, false, null, false);
		}
		for (int k = 0; k < lakeArray.Length; k++)
		{
			string objectName = "Water";
			// The same lake tiles become ice rather than water when the level calls for it.
			if (this.gc.loadLevel.WaterToIce())
			{
				objectName = "Ice";
			}
			// Lake, water, oil and ooze positions arrive in tile units and are scaled by 0.64 to
			// world units, for example tile (10, 5) gives (6.4, 3.2).
			this.gc.tileInfo.CreateLakeTile(new Vector2((float)lakeArray[k].x * 0.64f, (float)lakeArray[k].y * 0.64f), objectName);
		}
		for (int l = 0; l < lakeLightArray.Length; l++)
		{
			// Lake light positions are used unscaled, unlike the tile arrays above.
			LightReal lr = this.gc.spawnerMain.SpawnLightReal(new Vector3(lakeLightArray[l].x, lakeLightArray[l].y, 0f), null, 2);
			lr.name = "LakeLight";
			lr.tr.localScale = new Vector3(8f, 8f, 1f);
			lr.GetComponent<Light2D.LightSprite>().Color = new Color32(0, 213, byte.MaxValue, 85);
			lr.GetComponent<Light2D.LightSprite>().Sprite = lr.pointLightSpecial;
			this.gc.tileInfo.lakeLightLocations.Add(lakeLightArray[l]);
		}
		// Colours are applied through the waiting coroutine so they land only after load
		// completes; true skips the extra frame of delay.
		base.StartCoroutine(this.ChangeLakeColorClientWait2(changedLakeColorArray, changedLakeColorByteArray, true));
		for (int m = 0; m < waterArray.Length; m++)
		{
			this.gc.tileInfo.SpillLiquid(new Vector2((float)waterArray[m].x * 0.64f, (float)waterArray[m].y * 0.64f), "Water", false);
		}
		for (int n = 0; n < oilArray.Length; n++)
		{
			this.gc.tileInfo.SpillLiquid(new Vector2((float)oilArray[n].x * 0.64f, (float)oilArray[n].y * 0.64f), "Oil", false);
		}
		for (int num = 0; num < oozeArray.Length; num++)
		{
			this.gc.tileInfo.SpillOoze(new Vector2((float)oozeArray[num].x * 0.64f, (float)oozeArray[num].y * 0.64f));
		}
		for (int num2 = 0; num2 < doorPositionsArray.Length; num2++)
		{
			this.gc.loadLevel.ClearDoorWindowWalls("Door", doorPositionsArray[num2].x, doorPositionsArray[num2].y);
		}
		for (int num3 = 0; num3 < windowPositionsNSArray.Length; num3++)
		{
			this.gc.loadLevel.ClearDoorWindowWalls("WindowNS", windowPositionsNSArray[num3].x, windowPositionsNSArray[num3].y);
		}
		for (int num4 = 0; num4 < windowPositionsEWArray.Length; num4++)
		{
			this.gc.loadLevel.ClearDoorWindowWalls("WindowEW", windowPositionsEWArray[num4].x, windowPositionsEWArray[num4].y);
		}
		// The simple object names and their positions are appended as two parallel lists that are
		// expected to stay index-aligned.
		for (int num5 = 0; num5 < simpleObjectArray.Length; num5++)
		{
			this.gc.tileInfo.simpleObjects.Add(simpleObjectArray[num5]);
		}
		for (int num6 = 0; num6 < simpleObjectPositionArray.Length; num6++)
		{
			this.gc.tileInfo.simpleObjectPositions.Add(simpleObjectPositionArray[num6]);
		}
		for (int num7 = 0; num7 < lightsOffArray.Length; num7++)
		{
			this.gc.tileInfo.TurnOffLights(lightsOffArray[num7]);
		}
		// Challenges are cleared first so the server's list replaces any local one; the Contains
		// check then skips duplicate entries.
		this.gc.sessionDataBig.challenges.Clear();
		this.gc.sessionDataBig.originalChallenges.Clear();
		for (int num8 = 0; num8 < challengesArray.Length; num8++)
		{
			if (!this.gc.sessionDataBig.challenges.Contains(challengesArray[num8]))
			{
				this.gc.challenges.Add(challengesArray[num8]);
				this.gc.originalChallenges.Add(challengesArray[num8]);
				this.gc.sessionDataBig.challenges = this.gc.challenges;
				this.gc.sessionDataBig.originalChallenges = this.gc.originalChallenges;
			}
		}
		this.gc.SetDailyRunText();
		this.gc.sessionData.charactersExceed = charactersExceed;
		this.gc.SetDailyRunText();
		base.StartCoroutine(this.WaitToSetupMore2());
		yield break;
	}

	/// <summary>
	/// Resumes the server's game state on this client: 1 means dead, 2 means level finished, 3
	/// means floor complete only, and 4 means the ending.
	/// </summary>
	public IEnumerator RetrieveGameState(int gameState)
	{
		while (!this.gc.loadComplete)
		{
			yield return null;
		}
		UnityEngine.Debug.Log("GameState: " + gameState);
		// A player still choosing a character is treated as finished (state 2), which keeps them
		// out of the level until the next one.
		if (this.gc.playerAgent.objectMult.waitingForClientCharacterSelection)
		{
			// Overrides whatever state the server sent.
			gameState = 2;
		}
		if (gameState == 1)
		{
			// Waits one second after load so that later dying and the death notice run on a
			// settled scene.
			yield return new WaitForSeconds(1f);
			this.agent.SuicideMult();
			this.agent.stopTime = true;
			this.agent.fakeDead = false;
			base.StartCoroutine(this.gc.mainGUI.questNotification.Dead());
			this.allDead = true;
		}
		else if (gameState == 2)
		{
			yield return new WaitForSeconds(1f);
			this.agent.tr.position = new Vector3(this.gc.exitPoint.tr.position.x, this.gc.exitPoint.tr.position.y, this.agent.tr.position.z);
			this.gc.quests.floorComplete = true;
			this.agent.finishedLevel = true;
			this.agent.finishedLevelImmediate = true;
			this.gc.spawnerMain.SpawnParticleEffect("Spawn", this.agent.tr.position, 0f);
			this.gc.audioHandler.Play(this.agent, "Spawn");
			// Turns off the collider and hides the agent so the finished player no longer
			// interacts with the level while the stats screen shows.
			this.agent.GetComponent<CircleCollider2D>().enabled = false;
			this.agent.statusEffects.Disappear();
			this.CallCmdDisappearNoDead();
			this.agent.stopTime = true;
			this.agent.fakeDead = true;
			// Bonuses are suppressed because this player joined a level that was already finished.
			this.gc.playerAgent.mainGUI.statsScreenScript.dontGiveBonuses = true;
			base.StartCoroutine(this.gc.playerAgent.mainGUI.ShowStatsScreenDelayed());
			this.finishedLevelAll = true;
			// Every player is marked finished and fakeDead, matching the server's state in which
			// the level is already over.
			for (int i = 0; i < this.gc.playerAgentList.Count; i++)
			{
				this.gc.playerAgentList[i].fakeDead = true;
				this.gc.playerAgentList[i].finishedLevel = true;
			}
		}
		else if (gameState == 3)
		{
			this.gc.quests.floorComplete = true;
		}
		else if (gameState == 4)
		{
			yield return new WaitForSeconds(1f);
			this.gc.quests.floorComplete = true;
			this.agent.finishedLevel = true;
			this.agent.finishedLevelImmediate = true;
			this.agent.stopTime = true;
			this.finishedLevelAll = true;
			this.gc.ending.enabled = true;
			// Starts from 9999 so the first player checked always counts as the closest.
			float highestDistance = 9999f;
			Agent closestAgent = null;
			for (int i = 0; i < this.gc.objectRealList.Count; i++)
			{
				if (this.gc.objectRealList[i].objectName == "Podium")
				{
					for (int j = 0; j < this.gc.playerAgentList.Count; j++)
					{
						float currentDistance = Vector2.Distance(this.gc.playerAgentList[j].tr.position, this.gc.objectRealList[i].tr.position);
						if (currentDistance < highestDistance)
						{
							highestDistance = currentDistance;
							closestAgent = this.gc.playerAgentList[j];
						}
					}
					// Only the first podium found is used.
					break;
				}
			}
			// closestAgent stays null when there is no podium or no players, and in that case no
			// cinematic is started.
			if (closestAgent != null)
			{
				this.gc.ending.StartCinematics(closestAgent);
			}
		}
		yield break;
	}

	private static int kTargetRpcTargetRetrieveLoadLevelStuff;
	private static int kCmdCmdRetrieveLoadLevelStuff;

	public void CallCmdRetrieveLoadLevelStuff()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdRetrieveLoadLevelStuff called on server.");
			return;
		}
		if (isServer)
		{
			CmdRetrieveLoadLevelStuff();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdRetrieveLoadLevelStuff);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdRetrieveLoadLevelStuff");
	}
}
