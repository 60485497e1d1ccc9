/*
 * Serializable record of one map grid chunk: its position and ID, per-direction exit, blocked and
 * door flags, plus special, function, challenge and sector tags.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MapChunk {
	public int posX;
	public int posY;
	public bool filled;
	public bool exitN;
	public bool exitS;
	public bool exitE;
	public bool exitW;
	public bool blockedN;
	public bool blockedS;
	public bool blockedE;
	public bool blockedW;
	public bool doorN;
	public bool doorS;
	public bool doorE;
	public bool doorW;
	public string special = string.Empty;
	public string functionType = string.Empty;
	public int chunkID;
	public string challenge;
	public int sector;
}
