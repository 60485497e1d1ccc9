/*
 * Holds per-object game values that the server replicates to clients as SyncVars, and resets them
 * all in one call. Plain fields carry the values. Each Network property reads its field, and on
 * write passes the new value to SetSyncVar with a one-bit mask that marks only that field as
 * changed. RevertAllVars returns every field to its starting value.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using Pathfinding;

using UnityEngine.Networking;

/// <summary>
/// ObjectMultExtraVars will be added to every object that needs extra variables, synchronized between players
/// </summary>

[NetworkSettings (channel = 4, sendInterval = 0.1f)]
public class ObjectMultExtraVars : NetworkBehaviour
{
	[SyncVar]
	public string gameCode;
	[SyncVar]
	public int levelTheme;
	[SyncVar]
	public int bigQuestObjectCount;
	[SyncVar]
	public int bigQuestObjectCountTotal;
	[SyncVar]
	public string bigQuestTarget1;
	[SyncVar]
	public string bigQuestTarget2;
	[SyncVar]
	public int continues;
	[SyncVar]
	public string originalName;
	[SyncVar]
	public bool hasMayorBadge;
	[SyncVar]
	public bool secretWerewolf;
	[SyncVar]
	public bool assassinTarget;
	[SyncVar]
	public bool assassinTargetExtra;
	[SyncVar]
	public bool offeredOfficeDrone;
	[SyncVar]
	public bool cantDoMoreTasks;

	/// <summary>
	/// Resets all fourteen SyncVars. levelTheme goes to -1, while the counts go to 0, the strings
	/// become empty and the flags become false.
	/// </summary>
	public void RevertAllVars ()
	{
		gameCode = string.Empty;
		levelTheme = -1;
		bigQuestObjectCount = 0;
		bigQuestObjectCountTotal = 0;
		bigQuestTarget1 = string.Empty;
		bigQuestTarget2 = string.Empty;
		continues = 0;
		originalName = string.Empty;
		hasMayorBadge = false;
		secretWerewolf = false;
		assassinTarget = false;
		assassinTargetExtra = false;
		offeredOfficeDrone = false;
		cantDoMoreTasks = false;
	}

	public bool NetworkassassinTargetExtra
	{
		get
		{
			return this.assassinTargetExtra;
		}
		[param: In]
		set
		{
			// Each mask is 1 shifted left by the field's zero-based position among the SyncVars
			// declared above. assassinTargetExtra is the twelfth, so its mask is 1 << 11 = 2048.
			// The masks are all distinct, so no two fields share one change flag.
			base.SetSyncVar<bool>(value, ref this.assassinTargetExtra, 2048U);
		}
	}

	public int NetworkbigQuestObjectCount
	{
		get
		{
			return this.bigQuestObjectCount;
		}
		[param: In]
		set
		{
			// bigQuestObjectCount is the third SyncVar, so its mask is 1 << 2 = 4.
			base.SetSyncVar<int>(value, ref this.bigQuestObjectCount, 4U);
		}
	}

	public int NetworkbigQuestObjectCountTotal
	{
		get
		{
			return this.bigQuestObjectCountTotal;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.bigQuestObjectCountTotal, 8U);
		}
	}

	public string NetworkbigQuestTarget2
	{
		get
		{
			return this.bigQuestTarget2;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.bigQuestTarget2, 32U);
		}
	}

	public int Networkcontinues
	{
		get
		{
			return this.continues;
		}
		[param: In]
		set
		{
			// continues is the seventh SyncVar, giving 1 << 6 = 64.
			base.SetSyncVar<int>(value, ref this.continues, 64U);
		}
	}

	public string NetworkgameCode
	{
		get
		{
			return this.gameCode;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.gameCode, 1U);
		}
	}

	public bool NetworkhasMayorBadge
	{
		get
		{
			return this.hasMayorBadge;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.hasMayorBadge, 256U);
		}
	}

	public int NetworklevelTheme
	{
		get
		{
			return this.levelTheme;
		}
		[param: In]
		set
		{
			// levelTheme is the second SyncVar and uses 1 << 1 = 2. SetSyncVar writes through the
			// ref argument, so the field itself holds the new value afterwards.
			base.SetSyncVar<int>(value, ref this.levelTheme, 2U);
		}
	}

	public bool NetworkofferedOfficeDrone
	{
		get
		{
			return this.offeredOfficeDrone;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.offeredOfficeDrone, 4096U);
		}
	}
}
