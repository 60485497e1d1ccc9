// Stand-in for Steamworks.NET: Steam is not running here, so requests fail, lookups come back empty,
// callbacks never fire and nothing is owned or unlocked.
using System;

namespace Steamworks
{
	[Serializable]
	public struct CSteamID : IEquatable<CSteamID>
	{
		public static readonly CSteamID Nil = new CSteamID();

		public ulong m_SteamID;

		public CSteamID(ulong id)
		{
			m_SteamID = id;
		}

		public static explicit operator CSteamID(ulong value)
		{
			return new CSteamID(value);
		}

		public static explicit operator ulong(CSteamID id)
		{
			return id.m_SteamID;
		}

		public static bool operator ==(CSteamID a, CSteamID b)
		{
			return a.m_SteamID == b.m_SteamID;
		}

		public static bool operator !=(CSteamID a, CSteamID b)
		{
			return a.m_SteamID != b.m_SteamID;
		}

		public bool Equals(CSteamID other)
		{
			return m_SteamID == other.m_SteamID;
		}

		public override bool Equals(object obj)
		{
			return obj is CSteamID && Equals((CSteamID)obj);
		}

		public override int GetHashCode()
		{
			return m_SteamID.GetHashCode();
		}

		public override string ToString()
		{
			return m_SteamID.ToString();
		}
	}

	public struct SteamAPICall_t
	{
		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(ulong.MaxValue);

		public ulong m_SteamAPICall;

		public SteamAPICall_t(ulong value)
		{
			m_SteamAPICall = value;
		}
	}

	/// <summary>A registration for one kind of Steam callback. Steam is not running, so it is never called.</summary>
	public class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		DispatchDelegate func;

		Callback(DispatchDelegate func)
		{
			this.func = func;
		}

		public static Callback<T> Create(DispatchDelegate func)
		{
			return new Callback<T>(func);
		}

		/// <summary>Drops the registration.</summary>
		public void Unregister()
		{
			func = null;
		}
	}

	public static class SteamApps
	{
		/// <summary>Steam is not running: no language is reported.</summary>
		public static string GetCurrentGameLanguage()
		{
			return string.Empty;
		}
	}

	public static class SteamFriends
	{
		/// <summary>Steam is not running: there is no signed-in user, so the name is empty.</summary>
		public static string GetPersonaName()
		{
			return string.Empty;
		}

		public static void ActivateGameOverlay(string pchDialog)
		{
		}
	}

	/// <summary>Steam's lobbies. Steam is not running: no lobby is made, found or joined.</summary>
	public static class SteamMatchmaking
	{
		public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
		{
			return SteamAPICall_t.Invalid;
		}

		public static SteamAPICall_t RequestLobbyList()
		{
			return SteamAPICall_t.Invalid;
		}

		public static void AddRequestLobbyListDistanceFilter(ELobbyDistanceFilter eLobbyDistanceFilter)
		{
		}

		public static CSteamID GetLobbyByIndex(int iLobby)
		{
			return CSteamID.Nil;
		}

		public static bool RequestLobbyData(CSteamID steamIDLobby)
		{
			return false;
		}

		public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
		{
			return string.Empty;
		}

		public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
		{
			return false;
		}

		public static void LeaveLobby(CSteamID steamIDLobby)
		{
		}
	}

	/// <summary>Achievements. Steam is not running: nothing is set, cleared or stored.</summary>
	public static class SteamUserStats
	{
		public static bool SetAchievement(string pchName)
		{
			return false;
		}

		public static bool ClearAchievement(string pchName)
		{
			return false;
		}

		public static bool StoreStats()
		{
			return false;
		}
	}

	/// <summary>The Big Picture on-screen keyboard. Steam is not running: it cannot be shown.</summary>
	public static class SteamUtils
	{
		public static bool ShowGamepadTextInput(EGamepadTextInputMode eInputMode, EGamepadTextInputLineMode eLineInputMode, string pchDescription, uint unCharMax, string pchExistingText)
		{
			return false;
		}

		public static uint GetEnteredGamepadTextLength()
		{
			return 0;
		}

		public static bool GetEnteredGamepadTextInput(out string pchText, uint cchText)
		{
			pchText = string.Empty;
			return false;
		}
	}

	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultFail = 2
	}

	public enum ELobbyType
	{
		k_ELobbyTypePrivate = 0,
		k_ELobbyTypeFriendsOnly = 1,
		k_ELobbyTypePublic = 2,
		k_ELobbyTypeInvisible = 3
	}

	public enum ELobbyDistanceFilter
	{
		k_ELobbyDistanceFilterClose,
		k_ELobbyDistanceFilterDefault,
		k_ELobbyDistanceFilterFar,
		k_ELobbyDistanceFilterWorldwide
	}

	public enum EGamepadTextInputMode
	{
		k_EGamepadTextInputModeNormal,
		k_EGamepadTextInputModePassword
	}

	public enum EGamepadTextInputLineMode
	{
		k_EGamepadTextInputLineModeSingleLine,
		k_EGamepadTextInputLineModeMultipleLines
	}

	public enum EChatRoomEnterResponse
	{
		k_EChatRoomEnterResponseSuccess = 1,
		k_EChatRoomEnterResponseDoesntExist = 2,
		k_EChatRoomEnterResponseNotAllowed = 3,
		k_EChatRoomEnterResponseFull = 4,
		k_EChatRoomEnterResponseError = 5
	}

	public struct LobbyCreated_t
	{
		public EResult m_eResult;
		public ulong m_ulSteamIDLobby;
	}

	public struct LobbyMatchList_t
	{
		public uint m_nLobbiesMatching;
	}

	public struct LobbyEnter_t
	{
		public ulong m_ulSteamIDLobby;
		public uint m_EChatRoomEnterResponse;
	}

	public struct LobbyDataUpdate_t
	{
		public ulong m_ulSteamIDLobby;
	}

	public struct GameLobbyJoinRequested_t
	{
		public CSteamID m_steamIDLobby;
	}

	public struct GamepadTextInputDismissed_t
	{
		public bool m_bSubmitted;
	}
}
