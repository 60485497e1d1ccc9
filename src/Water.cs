/*
 * A lake object that flood-fills a liquid effect across connected tiles of tilemapFloors4 and
 * tracks which effects it holds. SpreadPoisonStart picks the effect from an item, a clean flag or
 * nothing. On the server it fills from the lake's own tile and rebuilds the map, and for items it
 * also records per-tile colour classes in TileInfo. A client only fills for a null item or
 * forwards syringes, cocktails and drugs to objectMult. EffectCountdown keeps effect names unique
 * and removes timed ones after 60 seconds, cleaning the lake once nothing is left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Water: PlayfieldObject
{
	public TileInfo tileInfo;
	public PlayfieldObject playfieldObject;
	public int agentsInHole;
	public BoxCollider2D noWalkZone;
	public bool holeJustOpened;
	public int lakeNTile;
	public int lakeSTile;
	public int lakeETile;
	public int lakeWTile;

	/// <summary>
	/// Grid coordinates of every tile a fill reached, each stored once; recolouring and cleaning
	/// iterate this list.
	/// </summary>
	public List<Vector2> waterTiles;
	/// <summary>
	/// Names from drugs and permanent effects, each held at most once.
	/// </summary>
	public List<string> effectContents = new List<string>();
	/// <summary>
	/// First contents of syringes and cocktails, each held at most once.
	/// </summary>
	public List<string> syringeContents = new List<string>();

	public WaterPump waterPump;
	public Chunk factory;
	/// <summary>
	/// Read from the first entry of gc.watersList to pick cleaning offsets and to decide whether
	/// one remaining effect still counts as empty.
	/// </summary>
	public bool poisonedWholeLevel;

	public Water()
	{
		waterTiles = new List<Vector2>();
	}

	protected override void Awake()
	{
		base.Awake();
		// Every lake registers itself, and watersList[0] is the one whose poisonedWholeLevel flag
		// is consulted.
		gc.watersList.Add(this);
	}

	// Use this for initialization
	void Start()
	{
		originalLocation = tr.position;
		curPosition = tr.position;
		tileInfo = gc.scriptObject.GetComponent<TileInfo>();
		NetworkobjectName = "Water";
	}

	public void EffectCountdown(string effectName, string effectType)
	{
		StartCoroutine(EffectCountdown2(effectName, effectType));
	}

	/// <summary>
	/// Re-adding an existing name moves it to the end rather than duplicating it. PermEffect names
	/// stay; others are removed after 60 seconds, and then the lake is cleaned if nothing remains,
	/// or if one entry remains while the whole level is poisoned. Example: a syringe at t=0 and a
	/// drug at t=30 on a level not wholly poisoned leave the lake clean at t=90.
	/// </summary>
	IEnumerator EffectCountdown2(string effectName, string effectType)
	{
		if (effectType == "Effect")
		{
			if (effectContents.Contains(effectName))
			{
				effectContents.Remove(effectName);
			}
			effectContents.Add(effectName);
		}
		else if (effectType == "PermEffect")
		{
			if (effectContents.Contains(effectName))
			{
				effectContents.Remove(effectName);
			}
			effectContents.Add(effectName);
		}
		else if (effectType == "Syringe")
		{
			if (syringeContents.Contains(effectName))
			{
				syringeContents.Remove(effectName);
			}
			syringeContents.Add(effectName);
		}

		if (effectType != "PermEffect")
		{
			yield return new WaitForSeconds(60);

			if (effectType == "Effect")
			{
				effectContents.Remove(effectName);
			}
			else if (effectType == "Syringe")
			{
				syringeContents.Remove(effectName);
			}

			if ((syringeContents.Count == 0 && effectContents.Count == 0) || (syringeContents.Count + effectContents.Count == 1 && gc.watersList[0].poisonedWholeLevel))
			{
				SpreadPoisonStart(null, true);
			}
			if (danger != null)
			{
				danger.DestroyLate();
			}
		}
	}

	public void SpreadPoisonWait(string statusEffect)
	{
		StartCoroutine(SpreadPoisonWait2(statusEffect));
	}

	/// <summary>
	/// Checks once per frame until gc.loadCompleteEarly is set, then spreads the effect.
	/// </summary>
	IEnumerator SpreadPoisonWait2(string statusEffect)
	{

		while (!gc.loadCompleteEarly)
		{
			yield return null;
		}
		SpreadPoisonStart(statusEffect);
	}
	/// <summary>
	/// Wraps the status effect in a throwaway Temp consumable so it counts as a permanent effect.
	/// On the server, the first call marks the connected tiles as belonging to this lake and the
	/// second tints them.
	/// </summary>
	public void SpreadPoisonStart(string statusEffect)
	{
		InvItem invItem = new InvItem();
		invItem.itemType = "Consumable";
		invItem.invItemName = "Temp";
		invItem.Categories.Add("Temp");
		invItem.statusEffect = statusEffect;

		SpreadPoisonStart(null, false);
		SpreadPoisonStart(invItem, false);
	}
	public void SpreadPoisonStart(InvItem item, bool doClean)
	{
		if (gc.serverPlayer)
		{
			string type = string.Empty;
			// The clean fill reverts tinted tiles and informs objectMult. It then drops each lake
			// tile from the changed-colour lists and clears its per-tile effect names.
			if (doClean)
			{
				TileData tileData = gc.tileInfo.GetTileData(tr.position);
				SpreadPoison(tileData.posX, tileData.posY, true, "Clean");
				gc.tileInfo.tilemapFloors4.Build();

				gc.playerAgent.objectMult.ChangeLakeColor(this, "Clean");
				for (int i = 0; i < waterTiles.Count; i++)
				{
					for (int j = 0; j < gc.tileInfo.changedLakeColorTiles.Count; j++)
					{
						if (waterTiles[i] == gc.tileInfo.changedLakeColorTiles[j])
						{
							gc.tileInfo.changedLakeColor.RemoveAt(j);
						}
					}
					gc.tileInfo.changedLakeColorTiles.Remove(waterTiles[i]);
					gc.tileInfo.tileArray[(int)waterTiles[i].x, (int)waterTiles[i].y].poisonWaterType.Clear();
				}
			}
			else if (item == null)
			{
				TileData tileData = gc.tileInfo.GetTileData(tr.position);
				SpreadPoison(tileData.posX, tileData.posY, true, type);
			}
			else
			{
				// The effect name is the first content of a syringe or cocktail, or the
				// statusEffect of a drug or Temp item; any other item keeps the empty name.
				if (item.invItemName.Contains("Syringe") || item.invItemName == "Cocktail")
				{
					type = item.contents[0];
					EffectCountdown(item.contents[0], "Syringe");
				}
				else if (item.itemType == "Consumable" && item.Categories.Contains("Drugs"))
				{
					type = item.statusEffect;
					EffectCountdown(item.statusEffect, "Effect");
				}
				else if (item.itemType == "Consumable" && item.Categories.Contains("Temp"))
				{
					type = item.statusEffect;
					EffectCountdown(item.statusEffect, "PermEffect");
				}

				TileData tileData = gc.tileInfo.GetTileData(tr.position);
				SpreadPoison(tileData.posX, tileData.posY, true, type);
				gc.tileInfo.tilemapFloors4.Build();

				// Per-tile effect names act as the fill's visited marks, so they are cleared once
				// the fill is done.
				for (int i = 0; i < waterTiles.Count; i++)
				{
					gc.tileInfo.tileArray[(int)waterTiles[i].x, (int)waterTiles[i].y].poisonWaterType.Clear();
				}
				for (int i = 0; i < waterTiles.Count; i++)
				{
					// Each tile is classed 0, 1 or 2 by the index range it now falls in,
					// defaulting to 0. The class overwrites the tile's existing entry, or both
					// lists gain an entry together, keeping changedLakeColorTiles and
					// changedLakeColor index-aligned.
					int galaxyTile = gc.tileInfo.tilemapFloors4.GetTile((int)waterTiles[i].x, (int)waterTiles[i].y, 0);

					byte colorType = 0;

					if ((galaxyTile >= 688 && galaxyTile <= 711) || (galaxyTile >= 1024 && galaxyTile <= 1043))
					{
						colorType = 0;
					}
					else if ((galaxyTile >= 776 && galaxyTile <= 799) || (galaxyTile >= 1284 && galaxyTile <= 1303))
					{
						colorType = 1;
					}
					else if (galaxyTile >= 800 && galaxyTile <= 823)
					{
						colorType = 2;
					}

					bool colorChanged = false;
					for (int k = 0; k < gc.tileInfo.changedLakeColorTiles.Count; k++)
					{
						if (gc.tileInfo.changedLakeColorTiles[k].x == waterTiles[i].x && gc.tileInfo.changedLakeColorTiles[k].y == waterTiles[i].y)
						{
							gc.tileInfo.changedLakeColor[k] = colorType;
							colorChanged = true;
							break;
						}
					}
					if (!colorChanged)
					{
						gc.tileInfo.changedLakeColorTiles.Add(new Vector2(waterTiles[i].x, waterTiles[i].y));
						gc.tileInfo.changedLakeColor.Add(colorType);
					}
				}

				gc.playerAgent.objectMult.ChangeLakeColor(this, type);
			}
		}
		else
		{
			// A client fills only for a null item and sends syringes, cocktails and drugs through
			// interactingAgent.objectMult; the tilemap is rebuilt in every case.
			string type = string.Empty;
			Debug.Log("SPREADPOISON");
			if (item == null)
			{
				TileData tileData = gc.tileInfo.GetTileData(tr.position);
				SpreadPoison(tileData.posX, tileData.posY, true, type);
			}
			else if (item.invItemName.Contains("Syringe") || item.invItemName == "Cocktail")
			{
				interactingAgent.objectMult.ObjectAction(objectNetID, item.invItemName, item.contents[0]);
			}
			else if (item.itemType == "Consumable" && item.Categories.Contains("Drugs"))
			{
				interactingAgent.objectMult.ObjectAction(objectNetID, item.invItemName);
			}
			gc.tileInfo.tilemapFloors4.Build();
		}
	}

	/// <summary>
	/// Recursive eight-neighbour flood fill. A tile passes the fill on only if it changes now or it
	/// is the starting tile, and the effect name (or poisonWaterFake for the empty effect) marks
	/// it, so no tile is changed twice for one effect. Any exception is logged and ends only that
	/// branch.
	/// </summary>
	public void SpreadPoison(int posX, int posY, bool firstSpread, string effectType)
	{
		bool spread = false;
		try
		{
			int queryGalaxyTile = gc.tileInfo.tilemapFloors4.GetTile(posX, posY, 0);
			// Cleaning shifts indices down: 776–799 by 88 (or up by 24 when the whole level is
			// poisoned), 1284–1303 by 260, and 800–823 by 24.
			if (effectType == "Clean")
			{
				if (((queryGalaxyTile >= 776 && queryGalaxyTile <= 799) || (queryGalaxyTile >= 1284 && queryGalaxyTile <= 1303)) && !gc.tileInfo.tileArray[posX, posY].poisonWaterType.Contains(effectType))
				{
					gc.tileInfo.tileArray[posX, posY].poisonWaterType.Add(effectType);
					if (queryGalaxyTile >= 1284 && queryGalaxyTile <= 1303)
					{
						gc.tileInfo.tilemapFloors4.SetTile(posX, posY, 0, gc.tileInfo.tilemapFloors4.GetTile(posX, posY, 0) - 260);
					}
					else
					{
						if (!gc.watersList[0].poisonedWholeLevel)
						{
							gc.tileInfo.tilemapFloors4.SetTile(posX, posY, 0, gc.tileInfo.tilemapFloors4.GetTile(posX, posY, 0) - 88);
						}
						else
						{
							//This is clean, but whole level was poisoned. Pull to separate layer
							gc.tileInfo.tilemapFloors4.SetTile(posX, posY, 0, gc.tileInfo.tilemapFloors4.GetTile(posX, posY, 0) + 24);
						}
					}
					spread = true;
				}
				else if (queryGalaxyTile >= 800 && queryGalaxyTile <= 823 && !gc.tileInfo.tileArray[posX, posY].poisonWaterType.Contains(effectType))
				{
					gc.tileInfo.tileArray[posX, posY].poisonWaterType.Add(effectType);
					gc.tileInfo.tilemapFloors4.SetTile(posX, posY, 0, gc.tileInfo.tilemapFloors4.GetTile(posX, posY, 0) - 24);
					spread = true;
				}
				else if (firstSpread)
				{
					spread = true;
				}
			}
			else if (effectType == string.Empty)
			{
				// The empty effect only claims the tile for this lake through waterReal and
				// waterRealID, without changing its index.
				if (((queryGalaxyTile >= 688 && queryGalaxyTile <= 711) || (queryGalaxyTile >= 1024 && queryGalaxyTile <= 1043)) && !gc.tileInfo.tileArray[posX, posY].poisonWaterFake)
				{
					gc.tileInfo.tileArray[posX, posY].poisonWaterFake = true;
					gc.tileInfo.tileArray[posX, posY].waterReal = this;
					gc.tileInfo.tileArray[posX, posY].waterRealID = UID;
					spread = true;
				}
				else if (firstSpread)
				{
					spread = true;
				}
			}
			else
			{
				// A named effect shifts 688–711 up by 88, 1024–1043 up by 260 and 800–823 down by
				// 24, and claims the tile for this lake.
				if (((queryGalaxyTile >= 688 && queryGalaxyTile <= 711) || (queryGalaxyTile >= 1024 && queryGalaxyTile <= 1043)) && !gc.tileInfo.tileArray[posX, posY].poisonWaterType.Contains(effectType))
				{
					gc.tileInfo.tileArray[posX, posY].poisonWaterType.Add(effectType);
					if (queryGalaxyTile >= 1024 && queryGalaxyTile <= 1043)
					{
						gc.tileInfo.tilemapFloors4.SetTile(posX, posY, 0, gc.tileInfo.tilemapFloors4.GetTile(posX, posY, 0) + 260);
					}
					else
					{
						gc.tileInfo.tilemapFloors4.SetTile(posX, posY, 0, gc.tileInfo.tilemapFloors4.GetTile(posX, posY, 0) + 88);
					}
					gc.tileInfo.tileArray[posX, posY].waterReal = this;
					gc.tileInfo.tileArray[posX, posY].waterRealID = UID;
					spread = true;
				}
				else if (queryGalaxyTile >= 800 && queryGalaxyTile <= 823 && !gc.tileInfo.tileArray[posX, posY].poisonWaterType.Contains(effectType))
				{
					gc.tileInfo.tileArray[posX, posY].poisonWaterType.Add(effectType);
					gc.tileInfo.tilemapFloors4.SetTile(posX, posY, 0, gc.tileInfo.tilemapFloors4.GetTile(posX, posY, 0) - 24);
					gc.tileInfo.tileArray[posX, posY].waterReal = this;
					gc.tileInfo.tileArray[posX, posY].waterRealID = UID;
					spread = true;
				}
				else if (firstSpread)
				{
					spread = true;
				}
			}
			if (spread)
			{
				// Records the tile once in waterTiles, then recurses into all eight neighbours.
				Vector2 pos = new Vector2(posX, posY);
				if (!waterTiles.Contains(pos))
				{
					waterTiles.Add(pos);
				}
				SpreadPoison(posX, posY + 1, false, effectType);
				SpreadPoison(posX + 1, posY + 1, false, effectType);
				SpreadPoison(posX + 1, posY, false, effectType);
				SpreadPoison(posX + 1, posY - 1, false, effectType);
				SpreadPoison(posX, posY - 1, false, effectType);
				SpreadPoison(posX - 1, posY - 1, false, effectType);
				SpreadPoison(posX - 1, posY, false, effectType);
				SpreadPoison(posX - 1, posY + 1, false, effectType);
			}
		}
		catch
		{
			Debug.LogError("Error spreading poison to " + posX + ", " + posY);
		}
	}

	void UNetVersion()
	{

	}

	public override bool OnSerialize(UnityEngine.Networking.NetworkWriter writer, bool forceAll)
	{
		// Adds no state of its own, so the result is whatever the base serialization reports.
		bool num = default;
		bool flag = base.OnSerialize(writer, forceAll);
		return num || flag;
	}

	public override void OnDeserialize(UnityEngine.Networking.NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
