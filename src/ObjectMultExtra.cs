using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// SyncVar changes are batched and sent at most every 0.1 seconds on channel 4, so clients can
/// briefly see stale values.
/// </summary>
[NetworkSettings(channel = 4, sendInterval = .1f)]
public class ObjectMultExtra : NetworkBehaviour {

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
	/// These flags are not SyncVars, so each stays local to the instance that called SetRelPlayer
	/// while the relPlayer values replicate.
	/// </summary>
	public bool didSetRelPlayer2;
	public bool didSetRelPlayer3;
	public bool didSetRelPlayer4;

	/// <summary>
	/// Only player numbers 2, 3 and 4 are recorded; any other number, including 1, changes nothing.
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
	/// Strings reset to empty rather than null and vectors to zero, so readers can compare without
	/// null checks.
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
		// The local flags are cleared too, so a later SetRelPlayer is seen as a fresh assignment.
		didSetRelPlayer2 = false;
		didSetRelPlayer3 = false;
		didSetRelPlayer4 = false;
	}
}
