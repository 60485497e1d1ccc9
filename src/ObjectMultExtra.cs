/*
 * Holds per-player and per-session multiplayer state as UNet SyncVar fields, so values written on
 * the server are replicated to clients. The Network-prefixed properties wrap the backing fields: a
 * read returns the field, and a write goes through NetworkBehaviour.SetSyncVar with a single-bit
 * mask that marks that variable dirty. SetRelPlayer and RevertAllVars write the fields directly
 * instead. The didSetRelPlayer flags have no SyncVar attribute and stay local to each instance.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Updates for this behaviour use channel index 4 and are sent at most once every 0.1 seconds.
/// </summary>
[NetworkSettings(channel = 4, sendInterval = .1f)]
public class ObjectMultExtra : NetworkBehaviour {

	/// <summary>
	/// Each SyncVar field is the backing store for replication, and its matching Network property
	/// is the path that flags it dirty.
	/// </summary>
	[SyncVar]	public string randomSeedLetter;
	[SyncVar]	public int randomSeedNum;
	[SyncVar]	public int clientDifficulty;
	[SyncVar]	public int curLevel;
	[SyncVar]	public int curLevelEndless;
	[SyncVar]	public string levelFeeling;
	[SyncVar]	public string levelType;
	[SyncVar]	public bool hasTracks;
	[SyncVar]	public bool quickGame;
	[SyncVar]	public string serverVersion;
	[SyncVar]	public bool pvp;
	[SyncVar]	public bool serverInitiallyFull;
	[SyncVar]	public bool notReadyToEnterLevel;
	[SyncVar]	public bool finishedLevel;
	[SyncVar]	public Vector2 multPos;
	[SyncVar]	public Vector2 finalDest;
	[SyncVar]	public bool hidden;
	[SyncVar]	public int sittingDir;
	[SyncVar]	public bool didAsk;
	[SyncVar]	public int clockTime;

	[SyncVar]	public int relPlayer2;
	[SyncVar]	public int relPlayer3;
	[SyncVar]	public int relPlayer4;
	[SyncVar]	public string bodyColor;
	[SyncVar]	public string bodyType;
	[SyncVar]	public string legsColor;
	[SyncVar]	public string eyesType;
	[SyncVar]	public string eyesColor;
	[SyncVar]	public string startingHeadPiece;
	[SyncVar]	public string realName;
	[SyncVar]	public bool effectsOnSpawn;
	/// <summary>
	/// These plain fields are not synchronized. They record locally whether SetRelPlayer has stored
	/// a value for that slot, which tells a deliberately set 0 apart from the default 0.
	/// </summary>
	public bool didSetRelPlayer2;
	public bool didSetRelPlayer3;
	public bool didSetRelPlayer4;

	/// <summary>
	/// Stores myRel in the relPlayer field for slot 2, 3 or 4 and raises the matching didSet flag.
	/// Any other number, such as 1 or 5, changes nothing, and at most one branch can match. The
	/// field is assigned directly rather than through a Network setter, so SetSyncVar is not called
	/// here.
	/// </summary>
	public void SetRelPlayer (int myPlayerNum, int myRel)
	{
		if (myPlayerNum == 2) {
			relPlayer2 = myRel;
			didSetRelPlayer2 = true;
		}
		if (myPlayerNum == 3) {
			relPlayer3 = myRel;
			didSetRelPlayer3 = true;
		}
		if (myPlayerNum == 4) {
			relPlayer4 = myRel;
			didSetRelPlayer4 = true;
		}
	}

	/// <summary>
	/// Resets every SyncVar field to its default (empty string, 0, false, Vector2.zero) and clears
	/// the three didSet flags. Like SetRelPlayer, it assigns the fields directly and sets no dirty
	/// bits.
	/// </summary>
	public void RevertAllVars ()
	{
		randomSeedLetter = string.Empty;
		randomSeedNum = 0;
		clientDifficulty = 0;
		curLevel = 0;
		curLevelEndless = 0;
		levelFeeling = string.Empty;
		levelType = string.Empty;
		hasTracks = false;
		quickGame = false;
		serverVersion = string.Empty;
		pvp = false;
		serverInitiallyFull = false;
		notReadyToEnterLevel = false;
		finishedLevel = false;
		multPos = Vector2.zero;
		finalDest = Vector2.zero;
		hidden = false;
		sittingDir = 0;
		didAsk = false;
		clockTime = 0;
		relPlayer2 = 0;
		relPlayer3 = 0;
		relPlayer4 = 0;
		bodyColor = string.Empty;
		bodyType = string.Empty;
		legsColor = string.Empty;
		eyesType = string.Empty;
		eyesColor = string.Empty;
		startingHeadPiece = string.Empty;
		realName = string.Empty;
		effectsOnSpawn = false;
		didSetRelPlayer2 = false;
		didSetRelPlayer3 = false;
		didSetRelPlayer4 = false;
	}

	/// <summary>
	/// A write calls SetSyncVar with bit 8388608, which assigns the field and marks that bit dirty
	/// so the value is serialized. Every wrapper in this class uses a distinct power-of-two bit, so
	/// any edited mask must stay unique.
	/// </summary>
	public string NetworkbodyColor
	{
		get
		{
			return this.bodyColor;
		}
		// [param: In] is the InteropServices attribute brought in by the using at the top. It
		// marks the setter's value parameter as input only.
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.bodyColor, 8388608U);
		}
	}

	public string NetworkbodyType
	{
		get
		{
			return this.bodyType;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.bodyType, 16777216U);
		}
	}

	/// <summary>
	/// The masks rise with the field declaration order (randomSeedLetter 1, randomSeedNum 2,
	/// clientDifficulty 4, curLevel 8), not with the alphabetical order of these properties.
	/// </summary>
	public int NetworkclientDifficulty
	{
		get
		{
			return this.clientDifficulty;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.clientDifficulty, 4U);
		}
	}

	public int NetworkclockTime
	{
		get
		{
			return this.clockTime;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.clockTime, 524288U);
		}
	}

	public int NetworkcurLevel
	{
		get
		{
			return this.curLevel;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.curLevel, 8U);
		}
	}

	public int NetworkcurLevelEndless
	{
		get
		{
			return this.curLevelEndless;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.curLevelEndless, 16U);
		}
	}

	public bool NetworkdidAsk
	{
		get
		{
			return this.didAsk;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.didAsk, 262144U);
		}
	}

	public string NetworkeyesColor
	{
		get
		{
			return this.eyesColor;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.eyesColor, 134217728U);
		}
	}

	public string NetworkeyesType
	{
		get
		{
			return this.eyesType;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.eyesType, 67108864U);
		}
	}

	public bool NetworkfinishedLevel
	{
		get
		{
			return this.finishedLevel;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.finishedLevel, 8192U);
		}
	}

	public bool NetworkhasTracks
	{
		get
		{
			return this.hasTracks;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.hasTracks, 128U);
		}
	}

	public bool Networkhidden
	{
		get
		{
			return this.hidden;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.hidden, 65536U);
		}
	}

	public string NetworklegsColor
	{
		get
		{
			return this.legsColor;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.legsColor, 33554432U);
		}
	}

	public string NetworklevelFeeling
	{
		get
		{
			return this.levelFeeling;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.levelFeeling, 32U);
		}
	}

	public string NetworklevelType
	{
		get
		{
			return this.levelType;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.levelType, 64U);
		}
	}

	/// <summary>
	/// multPos takes bit 16384, and the same generic SetSyncVar path handles Vector2 as it does
	/// ints, bools and strings.
	/// </summary>
	public Vector2 NetworkmultPos
	{
		get
		{
			return this.multPos;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Vector2>(value, ref this.multPos, 16384U);
		}
	}

	public bool NetworknotReadyToEnterLevel
	{
		get
		{
			return this.notReadyToEnterLevel;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.notReadyToEnterLevel, 4096U);
		}
	}

	public bool Networkpvp
	{
		get
		{
			return this.pvp;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.pvp, 1024U);
		}
	}

	public bool NetworkquickGame
	{
		get
		{
			return this.quickGame;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.quickGame, 256U);
		}
	}

	/// <summary>
	/// randomSeedLetter holds bit 1, the lowest mask, matching its place as the first declared
	/// field.
	/// </summary>
	public string NetworkrandomSeedLetter
	{
		get
		{
			return this.randomSeedLetter;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.randomSeedLetter, 1U);
		}
	}

	public int NetworkrandomSeedNum
	{
		get
		{
			return this.randomSeedNum;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.randomSeedNum, 2U);
		}
	}

	public string NetworkrealName
	{
		get
		{
			return this.realName;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.realName, 536870912U);
		}
	}

	public bool NetworkserverInitiallyFull
	{
		get
		{
			return this.serverInitiallyFull;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.serverInitiallyFull, 2048U);
		}
	}

	public string NetworkserverVersion
	{
		get
		{
			return this.serverVersion;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.serverVersion, 512U);
		}
	}

	public int NetworksittingDir
	{
		get
		{
			return this.sittingDir;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.sittingDir, 131072U);
		}
	}

	public string NetworkstartingHeadPiece
	{
		get
		{
			return this.startingHeadPiece;
		}
		[param: In]
		set
		{
			// startingHeadPiece uses 268435456 and realName uses 536870912. Because the mask is a
			// uint, any new bit must still fit within 32 bits.
			base.SetSyncVar<string>(value, ref this.startingHeadPiece, 268435456U);
		}
	}
}
