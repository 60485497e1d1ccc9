using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Networking.Types;

/// <summary>
/// The game's side of a console build: saves and loads the game's data objects through the
/// platform's save service and hands each loaded object to the method that asked for it, keeps
/// the lobby data of matchmaking, and passes user, language, trophy and keyboard requests on to
/// the platform (Sony.NP, SonySavedGames). Made by StartScreen (InitializeConsole) or by
/// GameController (RealAwake) only when consoleVersion is set; it outlives scene loads so that
/// GameController finds it by its name.
/// </summary>
public class ConsoleFunctions : MonoBehaviour
{
	public GameController gc;

	public bool consoleInitialized;
	public bool multiplayerInitialized;

	/// <summary>
	/// Lobbies found by the last RequestLobbyList, by the index the menu uses; inviteLobbyData is
	/// the lobby of an invite, asked for with index -99.
	/// </summary>
	public List<Dictionary<string, string>> foundLobbies = new List<Dictionary<string, string>>();
	public Dictionary<string, string> inviteLobbyData;
	public bool inLobby;

	public void InitializeConsole()
	{
		DontDestroyOnLoad(gameObject);
		InitializePlatform();
		StartScreen startScreen = FindObjectOfType<StartScreen>();
		if (startScreen != null && consoleInitialized)
		{
			startScreen.SetConsoleInitialized();
		}
	}

	public void RealAwake()
	{
		gc = GameController.gameController;
		// Made by GameController without the start screen: the platform is set up here instead.
		if (!consoleInitialized)
		{
			DontDestroyOnLoad(gameObject);
			InitializePlatform();
		}
	}

	void InitializePlatform()
	{
		if (Sony.NP.Main.Initialize())
		{
			consoleInitialized = true;
		}
		else
		{
			Debug.LogError("ConsoleFunctions: platform services did not start");
		}
	}

	// Save data

	/// <summary>
	/// Writes the object as the desktop build writes its .dat files (BinaryFormatter), under the
	/// given name in the platform's save service.
	/// </summary>
	public void SaveData(object mySaveObject, string saveName)
	{
		try
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			MemoryStream memoryStream = new MemoryStream();
			binaryFormatter.Serialize(memoryStream, mySaveObject);
			if (!SonySavedGames.SavedGames.Save(saveName, memoryStream.ToArray()))
			{
				Debug.LogError("Couldn't save " + saveName);
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Couldn't save " + saveName + ": " + e.Message);
		}
	}

	public void LoadData(string saveName, string loadType, bool secondTry)
	{
		LoadData(saveName, loadType, secondTry, 0);
	}

	/// <summary>
	/// Reads the object saved under saveName and passes it on to the second half of the load that
	/// asked for it (loadType names it, e.g. "Load" goes to SaveGame.Load2), as the desktop build
	/// does after finding its file. Nothing saved gives foundFile false; data that cannot be read
	/// gives foundFile true with a null object, which the load methods treat as a broken file.
	/// myNum is the slot or button number of the character loads.
	/// </summary>
	public void LoadData(string saveName, string loadType, bool secondTry, int myNum)
	{
		if (gc == null)
		{
			gc = GameController.gameController;
		}
		object mySaveObject = null;
		bool foundFile = false;
		byte[] bytes = null;
		try
		{
			bytes = SonySavedGames.SavedGames.Load(saveName);
		}
		catch (Exception e)
		{
			Debug.LogError("Couldn't load " + saveName + ": " + e.Message);
		}
		if (bytes != null)
		{
			foundFile = true;
			try
			{
				BinaryFormatter binaryFormatter = new BinaryFormatter();
				mySaveObject = binaryFormatter.Deserialize(new MemoryStream(bytes));
			}
			catch (Exception e)
			{
				Debug.LogError("Couldn't read " + saveName + ": " + e.Message);
			}
		}

		switch (loadType)
		{
			case "OpenLoad":
				FindCharacterCreation().OpenLoad2(myNum, mySaveObject);
				break;
			case "LoadCharacterLight":
				FindCharacterCreation().LoadCharacterLight2(myNum, secondTry, foundFile, mySaveObject);
				break;
			case "LoadCharacter":
				FindCharacterCreation().LoadCharacter2(saveName.Substring("Ch_".Length), secondTry, foundFile, mySaveObject);
				break;
			case "LoadUnlockData":
				gc.unlocks.LoadUnlockData2(secondTry, foundFile, mySaveObject);
				break;
			case "IsValid":
				// The save's name tells which game it is: SavedGame, SavedGameHost or SavedGameClient.
				gc.saveGame.IsValid2(foundFile, mySaveObject, saveName.EndsWith("SavedGameHost") || saveName.EndsWith("SavedGameClient"), saveName.EndsWith("SavedGameClient"));
				break;
			case "DepleteContinue":
				gc.saveGame.DepleteContinue2(foundFile, mySaveObject);
				break;
			case "Load":
				gc.saveGame.Load2(secondTry, foundFile, mySaveObject, saveName.EndsWith("SavedGameHost"));
				break;
			case "LoadClient":
				gc.saveGame.LoadClient2(secondTry, foundFile, mySaveObject);
				break;
			case "LoadSettings":
				gc.saveLoad.LoadSettings2(secondTry, foundFile, mySaveObject);
				break;
			case "LoadTechSettings":
				gc.saveLoad.LoadTechSettings2(secondTry, foundFile, mySaveObject);
				break;
			default:
				Debug.LogError("ConsoleFunctions.LoadData: unknown load type " + loadType);
				break;
		}
	}

	public void DeleteData(string saveName)
	{
		if (!SonySavedGames.SavedGames.Delete(saveName))
		{
			Debug.Log("Nothing to delete: " + saveName);
		}
	}

	/// <summary>
	/// The character creation screen that is showing, as the character loads come from it; the
	/// one named CharacterCreation (as CharacterSelect finds it) when none is showing.
	/// </summary>
	CharacterCreation FindCharacterCreation()
	{
		MainGUI[] mainGUIs = { gc.mainGUI, gc.mainGUI2, gc.mainGUI3, gc.mainGUI4 };
		foreach (MainGUI mainGUI in mainGUIs)
		{
			if (mainGUI != null && mainGUI.characterCreationScript != null && mainGUI.characterCreationScript.showingCharacterCreation)
			{
				return mainGUI.characterCreationScript;
			}
		}
		return GameObject.Find("CharacterCreation").GetComponent<CharacterCreation>();
	}

	// User, language, trophies, keyboard

	public string GetUserName()
	{
		string userName = Sony.NP.Main.GetUserName();
		if (userName == null)
		{
			return string.Empty;
		}
		return userName;
	}

	/// <summary>
	/// Shows the platform's account picker; when it closes the menu checks whether the user
	/// changed (MenuGUI.ChangedUser compares the name with the one before).
	/// </summary>
	public void ChangeUser()
	{
		Sony.NP.Main.ShowUserSelect();
		if (gc == null)
		{
			gc = GameController.gameController;
		}
		gc.menuGUI.ChangedUser();
	}

	/// <summary>
	/// The system language as the game's language name; empty for a language the game does not
	/// have, which the caller turns into English.
	/// </summary>
	public string GetLanguage()
	{
		string code = Sony.NP.Main.GetSystemLanguage();
		if (code == null)
		{
			return string.Empty;
		}
		switch (code.ToLowerInvariant())
		{
			case "en":
				return "english";
			case "zh":
				return "schinese";
			case "de":
				return "german";
			case "es":
				return "spanish";
			case "pt":
				return "brazilian";
			case "ru":
				return "russian";
			case "fr":
				return "french";
			case "ko":
				return "koreana";
			default:
				return string.Empty;
		}
	}

	public void SetAchievement(string achievementName)
	{
		Sony.NP.Main.UnlockTrophy(achievementName);
	}

	public void RemoveAchievement(string achievementName)
	{
		Sony.NP.Main.ResetTrophy(achievementName);
	}

	/// <summary>
	/// True when the platform's text entry opened, as the Steam gamepad text input answers.
	/// </summary>
	public bool AccessVirtualKeyboard(string title, uint maxLength, string text)
	{
		return Sony.NP.Main.OpenKeyboard(title, maxLength, text);
	}

	// Matchmaking

	public void InitializeMultiplayer()
	{
		if (gc == null)
		{
			gc = GameController.gameController;
		}
		multiplayerInitialized = Sony.NP.Matching.Initialize();
		if (!multiplayerInitialized)
		{
			Debug.LogError("ConsoleFunctions: matchmaking did not start");
		}
	}

	/// <summary>
	/// Hosts through NAT traversal, as the Steam build does; OnMatchCreate then asks for the lobby
	/// (CreateLobby).
	/// </summary>
	public void StartHost(string matchName, int matchSize, string matchPassword)
	{
		NetworkManagerExtra networkManagerExtra = gc.networkManagerExtra;
		networkManagerExtra.StartHostAll(matchName, (uint)matchSize, true, matchPassword, 0, 0, networkManagerExtra.OnMatchCreate);
	}

	public void StartClient(string publicIP, string internalIP, ulong guid, NetworkID networkID, string externalIPv6, string internalIPv6, string myPassword)
	{
		NetworkManagerExtra networkManagerExtra = gc.networkManagerExtra;
		networkManagerExtra.StartClientAll(publicIP, internalIP, guid, networkID, externalIPv6, internalIPv6, networkManagerExtra.OnMatchJoined, myPassword, 0, 0, false);
	}

	/// <summary>
	/// Opens the platform lobby of a created match; NetworkManagerExtra.CreatedLobby then fills in
	/// the lobby data (SetLobbyData).
	/// </summary>
	public void CreateLobby(int matchSize)
	{
		if (Sony.NP.Matching.CreateRoom(matchSize))
		{
			inLobby = true;
			gc.networkManagerExtra.CreatedLobby();
		}
		else
		{
			Debug.LogError("ConsoleFunctions: couldn't create lobby");
		}
	}

	public void SetLobbyData(string myKey, string myVal)
	{
		if (inLobby)
		{
			Sony.NP.Matching.SetRoomData(myKey, myVal);
		}
	}

	/// <summary>
	/// A value of a found lobby (index -99 is the invite's lobby); empty when there is no such
	/// lobby or key.
	/// </summary>
	public string GetLobbyData(int lobbyNum, string myKey)
	{
		Dictionary<string, string> lobbyData = null;
		if (lobbyNum == -99)
		{
			lobbyData = inviteLobbyData;
		}
		else if (lobbyNum >= 0 && lobbyNum < foundLobbies.Count)
		{
			lobbyData = foundLobbies[lobbyNum];
		}
		string myVal;
		if (lobbyData != null && lobbyData.TryGetValue(myKey, out myVal) && myVal != null)
		{
			return myVal;
		}
		return string.Empty;
	}

	/// <summary>
	/// Finds the lobbies of the region setting; like the Steam list, only lobbies that carry a
	/// version are kept, and the browser says when none was found.
	/// </summary>
	public void RequestLobbyList(string regionSetting)
	{
		foundLobbies.Clear();
		List<Dictionary<string, string>> rooms = Sony.NP.Matching.SearchRooms(regionSetting);
		if (rooms != null)
		{
			foreach (Dictionary<string, string> room in rooms)
			{
				string version;
				if (room != null && room.TryGetValue("version", out version) && !string.IsNullOrEmpty(version))
				{
					foundLobbies.Add(room);
				}
			}
		}
		if (foundLobbies.Count == 0)
		{
			gc.menuGUI.gameBrowserMessage.text = gc.nameDB.GetName("NoGamesFound", "Interface");
		}
		else
		{
			gc.menuGUI.gameBrowserMessage.text = string.Empty;
		}
	}

	public void LeaveLobby()
	{
		if (inLobby)
		{
			Sony.NP.Matching.LeaveRoom();
			inLobby = false;
		}
	}

	/// <summary>
	/// Drops the lobbies found when the network manager goes away. An invite's lobby is kept: the
	/// main menu still joins it after the way back to the menu has closed the network.
	/// </summary>
	public void UnregisterLobby()
	{
		foundLobbies.Clear();
	}

	/// <summary>
	/// Asked once at start: a pending invite is kept as lobby -99 and the game goes to the main
	/// menu, which joins it (the "InvitedToMatch" reason), as a Steam invite does.
	/// </summary>
	public void CheckIfInvitedToMatch()
	{
		Dictionary<string, string> invitedRoom = Sony.NP.Matching.GetInvitedRoom();
		if (invitedRoom != null)
		{
			inviteLobbyData = invitedRoom;
			gc.loadLevel.QuitToMainMenu("InvitedToMatch");
		}
	}
}
