/*
 * Turns a floor plate into a trap trigger. On the server, FindPos measures the corridor around the
 * plate, picks a trap type and slides the plate along the narrower axis, then SpawnTrap places
 * traps at the corridor's end facing back toward it. The first contact while the plate is off
 * switches it on, retags the pathfinding graph and fires its traps. In level theme 1 the plate
 * renames itself and is removed once its trap exists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Pathfinding;
using UnityEngine.Networking;

public class SwitchFloor : ObjectReal
{
	[SyncVar]
	public bool switchOn;
	/// <summary>
	/// Chosen by FindPos: true for a north-south trap axis.
	/// </summary>
	public bool moveNS;
	/// <summary>
	/// Spawn point saved in Start before FindPos moves the plate; single traps are placed relative
	/// to it.
	/// </summary>
	public Vector3 originalPosition;
	/// <summary>
	/// Tiles from the spawn point to the first wall in each direction, wall tile included, capped
	/// at 100.
	/// </summary>
	public int stepCountN;
	public int stepCountS;
	public int stepCountE;
	public int stepCountW;
	/// <summary>
	/// Traps spawned by this plate; the server triggers them from this list.
	/// </summary>
	public List<ObjectReal> myTraps = new List<ObjectReal>();

	public void SetVars()
	{
		OnFloor = true;
		Networkinteractable = false;
		NetworkfireProof = true;
		bulletsCanPass = true;
		meleeCanPass = true;
		noInterest = true;
		NetworknoLight = true;
		collidersDontDisappear = true;
		NetworkdamageAccumulates = false;
		noShadow = true;
		StartCoroutine(FindTraps());
		alwaysVisibleRogueVision = true;
		if (gc.levelType == "Tutorial")
		{
			spawnChanceSpecial = false;
		}
		else
		{
			spawnChanceSpecial = true;
		}
		StartCoroutine(WaitForLoadCompleteEarly());
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		moveNS = false;
		stepCountN = 0;
		stepCountS = 0;
		stepCountE = 0;
		stepCountW = 0;
		originalPosition = Vector3.zero;
		myTraps = new List<ObjectReal>();
		SetObjectSprite("SwitchFloor");
		StopAllCoroutines();
	}

	protected override void Awake()
	{
		base.Awake();
		SetVars();
		// Requires a child named PathingHelper whose GraphUpdateScene sets the pathfinding tag
		// under the plate.
		pathingHelper = tr.Find("PathingHelper").GetComponent<PlayfieldObject>();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		SetVars();
	}

	private IEnumerator WaitForLoadCompleteEarly()
	{
		while (!gc.loadCompleteEarly)
		{
			yield return null;
		}
		if (gc.serverPlayer)
		{
			// Tag 3 stays while the plate is armed; SwitchOn resets it to 0.
			pathingHelper.GetComponent<GraphUpdateScene>().setTag = 3;
			pathingHelper.GetComponent<GraphUpdateScene>().Apply();
		}
	}

	protected override void Start()
	{
		base.Start();
		originalPosition = tr.position;
		if (gc.serverPlayer)
		{
			FindPos();
		}
		objectCollider.offset = new Vector2(0f, 0.2f);
		objectCollider.size = new Vector2(0.4f, 0.16f);
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!noMoreObjectActions)
		{
			switch (myAction)
			{
			case "SwitchOn":
				SwitchOn(causerAgent);
				break;
			}
		}
		noMoreObjectActions = false;
	}

	public void FindPos()
	{
		bool flag = false;
		Vector2 vector;
		// Steps one 0.64-unit tile at a time until a tile has a wall material; e.g. a wall three
		// tiles east leaves stepCountE at 3. North probes add 0.08 to y.
		while (!flag && stepCountE < 100)
		{
			stepCountE++;
			vector = Vector2.zero;
			vector = new Vector2(tr.position.x + (float)stepCountE * 0.64f, tr.position.y);
			if (gc.tileInfo.GetTileData(vector).wallMaterial != 0)
			{
				flag = true;
			}
		}
		flag = false;
		Vector2 vector2;
		while (!flag && stepCountW < 100)
		{
			stepCountW++;
			vector2 = Vector2.zero;
			vector2 = new Vector2(tr.position.x - (float)stepCountW * 0.64f, tr.position.y);
			if (gc.tileInfo.GetTileData(vector2).wallMaterial != 0)
			{
				flag = true;
			}
		}
		flag = false;
		Vector2 vector3;
		while (!flag && stepCountN < 100)
		{
			stepCountN++;
			vector3 = Vector2.zero;
			vector3 = new Vector2(tr.position.x, tr.position.y + (float)stepCountN * 0.64f + 0.08f);
			if (gc.tileInfo.GetTileData(vector3).wallMaterial != 0)
			{
				flag = true;
			}
		}
		flag = false;
		Vector2 vector4;
		while (!flag && stepCountS < 100)
		{
			stepCountS++;
			vector4 = Vector2.zero;
			vector4 = new Vector2(tr.position.x, tr.position.y - (float)stepCountS * 0.64f);
			if (gc.tileInfo.GetTileData(vector4).wallMaterial != 0)
			{
				flag = true;
			}
		}
		// The narrower corridor sets the axis, with ties going north-south; e.g. N+S of 4 against
		// E+W of 6 gives moveNS.
		if (stepCountN + stepCountS <= stepCountE + stepCountW)
		{
			moveNS = true;
		}
		else
		{
			moveNS = false;
		}
		string text;
		// Theme 1 forces a Crusher when the chosen axis spans 4 tiles or fewer, and otherwise
		// picks Crusher or SawBlade; other themes pick from three types on either axis.
		if (gc.levelTheme == 1)
		{
			if (moveNS)
			{
				if (stepCountN + stepCountS <= 4)
				{
					text = "Crusher";
				}
				else
				{
					text = gc.Choose("Crusher", "SawBlade");
				}
			}
			else if (stepCountE + stepCountW <= 4)
			{
				text = "Crusher";
			}
			else
			{
				text = gc.Choose("Crusher", "SawBlade");
			}
		}
		else if (moveNS)
		{
			text = gc.Choose("Crusher", "DartTrap", "TrapDoor");
		}
		else
		{
			text = gc.Choose("Crusher", "DartTrap", "TrapDoor");
		}
		if (moveNS)
		{
			// Crushers and dart traps always take this branch, where the plate moves north 0 to
			// stepCountN-1 tiles and the trap goes at the south end facing north; other types take
			// it on a coin flip.
			if (gc.percentChance(50) || text == "Crusher" || text == "DartTrap")
			{
				tr.position = new Vector3(tr.position.x, tr.position.y + (float)(Random.Range(0, stepCountN) * 1) * 0.64f, tr.position.z);
				SpawnTrap("S", text);
			}
			else
			{
				tr.position = new Vector3(tr.position.x, tr.position.y - (float)(Random.Range(0, stepCountS) * 1) * 0.64f, tr.position.z);
				SpawnTrap("N", text);
			}
		}
		else if (gc.percentChance(50))
		{
			// East-west is a coin flip: either the plate moves east and the trap sits at the west
			// end, or the reverse.
			tr.position = new Vector3(tr.position.x + (float)(Random.Range(0, stepCountE) * 1) * 0.64f, tr.position.y, tr.position.z);
			SpawnTrap("W", text);
		}
		else
		{
			tr.position = new Vector3(tr.position.x - (float)(Random.Range(0, stepCountW) * 1) * 0.64f, tr.position.y, tr.position.z);
			SpawnTrap("E", text);
		}
		// The plate renames itself and is removed after the trap is spawned.
		if (gc.levelTheme == 1)
		{
			NetworkobjectName = "Turret";
			RemoveMe();
		}
	}

	public void SpawnTrap(string myDir, string trapType)
	{
		// Trapdoors come as a pair 1.28 units either side of the plate's current position, across
		// the axis. Other traps are one object at the last open tile before the wall, measured
		// from originalPosition.
		int num = 1;
		Vector3 vector = Vector3.zero;
		Vector3 vector2 = Vector3.zero;
		if (trapType == "TrapDoor")
		{
			num = 2;
			if (myDir == "N" || myDir == "S")
			{
				vector = new Vector3(tr.position.x + 1.28f, tr.position.y, tr.position.z);
				vector2 = new Vector3(tr.position.x - 1.28f, tr.position.y, tr.position.z);
			}
			else if (myDir == "E" || myDir == "W")
			{
				vector = new Vector3(tr.position.x, tr.position.y + 1.28f, tr.position.z);
				vector2 = new Vector3(tr.position.x, tr.position.y - 1.28f, tr.position.z);
			}
		}
		else
		{
			switch (myDir)
			{
			case "N":
				vector = new Vector3(originalPosition.x, originalPosition.y + (float)(stepCountN - 1) * 0.64f, originalPosition.z);
				break;
			case "S":
				// e.g. stepCountS 4 gives 1.92 - 0.16 = 1.76 units below the original position.
				vector = new Vector3(originalPosition.x, originalPosition.y - ((float)(stepCountS - 1) * 0.64f - 0.16f), originalPosition.z);
				break;
			case "E":
				vector = new Vector3(originalPosition.x + (float)(stepCountE - 1) * 0.64f, originalPosition.y, originalPosition.z);
				break;
			case "W":
				vector = new Vector3(originalPosition.x - (float)(stepCountW - 1) * 0.64f, originalPosition.y, originalPosition.z);
				break;
			}
		}
		for (int i = 0; i < num; i++)
		{
			Vector3 position = vector;
			if (i == 1)
			{
				position = vector2;
			}
			GameObject gameObject = gr.objectPrefabDic[trapType];
			GameObject gameObject2 = null;
			if (gc.objectPools)
			{
				gameObject2 = gc.poolsScene.SpawnObjectReal(trapType, gameObject, position);
			}
			else
			{
				gameObject2 = UnityEngine.Object.Instantiate(gameObject, position, Quaternion.Euler(0f, 0f, 0f));
			}
			ObjectReal component = gameObject2.GetComponent<ObjectReal>();
			gameObject2.name = string.Concat(trapType, " (", component.UID, ")");
			component.NetworkobjectName = trapType;
			component.Networkowner = owner;
			component.NetworkstartingChunk = startingChunk;
			component.NetworkstartingPosition = component.transform.position;
			component.transform.parent = gc.objectRealsNest.transform;
			component.extraVar = extraVar;
			if (trapType == "TrapDoor")
			{
				component.Networkdirection = myDir;
				component.GetComponent<TrapDoor>().switchFloor = this;
			}
			myTraps.Add(component);
			// Clients find the plate's traps through this id in OperateCreatedTraps.
			component.NetworktrapSwitch = objectNetID;
			// Z follows y: y 3.2 gives -2 + 320/100000 = -1.9968.
			component.transform.position = new Vector3(component.transform.position.x, component.transform.position.y, -2f + component.transform.position.y * 100f / 100000f);
			// Each trap faces back toward the plate, which also replaces the trapdoor direction
			// set above.
			if (myDir == "N")
			{
				component.Networkdirection = "S";
			}
			else if (myDir == "S")
			{
				component.Networkdirection = "N";
			}
			else if (myDir == "E")
			{
				component.Networkdirection = "W";
			}
			else if (myDir == "W")
			{
				component.Networkdirection = "E";
			}
			// Wall-attached traps flag their own tile and one neighbour opposite their direction;
			// e.g. direction W flags posX + 1.
			if (component.attachedToWall)
			{
				TileData tileData = gc.tileInfo.GetTileData(component.tr.position);
				gc.tileInfo.tileArray[tileData.posX, tileData.posY].isNearAttachedObject = true;
				if (component.direction == "W")
				{
					gc.tileInfo.tileArray[tileData.posX + 1, tileData.posY].isNearAttachedObject = true;
				}
				else if (component.direction == "E")
				{
					gc.tileInfo.tileArray[tileData.posX - 1, tileData.posY].isNearAttachedObject = true;
				}
				else if (component.direction == "S")
				{
					gc.tileInfo.tileArray[tileData.posX, tileData.posY + 1].isNearAttachedObject = true;
				}
				else if (component.direction == "N")
				{
					gc.tileInfo.tileArray[tileData.posX, tileData.posY - 1].isNearAttachedObject = true;
				}
			}
			if (gc.multiplayerMode && gc.serverPlayer)
			{
				NetworkServer.Spawn(component.gameObject);
			}
		}
	}

	public void SwitchOn(Agent myAgent)
	{
		// Acts only while the plate is off, so the retag, sprite and sound are not repeated.
		if (!switchOn)
		{
			NetworkswitchOn = true;
			pathingHelper.GetComponent<GraphUpdateScene>().setTag = 0;
			pathingHelper.GetComponent<GraphUpdateScene>().Apply();
			SetObjectSprite("SwitchFloorOn");
			NetworkInstanceId objectId = NetworkInstanceId.Invalid;
			if (myAgent != null)
			{
				objectId = myAgent.objectNetID;
			}
			gc.audioHandler.Play(this, "FloorTrap", objectId);
		}
	}

	public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide(collidingObject, isTrigger);
		// An agent is credited; any other colliding object fires the traps with no agent.
		if (!switchOn)
		{
			if (collidingObject.playfieldObjectType == "Agent")
			{
				OperateCreatedTraps((Agent)collidingObject);
			}
			else
			{
				OperateCreatedTraps(null);
			}
		}
	}

	public void OperateCreatedTraps(Agent myAgent)
	{
		// An agent also sends SwitchOn through its objectMult; the plate is then switched on
		// locally either way.
		if (myAgent != null)
		{
			myAgent.objectMult.ObjectAction(objectNetID, "SwitchOn");
		}
		SwitchOn(myAgent);
		// The server fires the traps in myTraps; clients scan every object for a trapSwitch equal
		// to this plate's id.
		if (gc.serverPlayer)
		{
			for (int i = 0; i < myTraps.Count; i++)
			{
				myTraps[i].Trap(myAgent);
			}
		}
		else
		{
			for (int j = 0; j < gc.objectRealList.Count; j++)
			{
				if (gc.objectRealList[j].trapSwitch == objectNetID)
				{
					gc.objectRealList[j].Trap(myAgent);
				}
			}
		}
	}


	private void UNetVersion()
	{
	}

	public bool NetworkswitchOn
	{
		get
		{
			return switchOn;
		}
		[param: In]
		set
		{
			SetSyncVar(value, ref switchOn, 1048576u);
		}
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		// Full writes send switchOn; delta writes send the dirty mask, then switchOn only if bit
		// 20 is set, matching OnDeserialize.
		bool flag = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.Write(switchOn);
			return true;
		}
		bool flag2 = false;
		if ((base.syncVarDirtyBits & 1048576) != 0)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(switchOn);
		}
		if (!flag2)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return flag2 || flag;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			switchOn = reader.ReadBoolean();
			return;
		}
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			switchOn = reader.ReadBoolean();
		}
	}
}
