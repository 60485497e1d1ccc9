using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Networking.Types;

/// <summary>
/// The game's side of a console build: saves and loads the game's data objects through the
/// platform's save data (SonySavedGames) and hands each loaded object on through
/// SaveLoad.ConsoleDataLoadCompleted/Failed, keeps the lobby of matchmaking (Sony.NP.Matching),
/// and answers user, language, trophy and keyboard requests. Made by StartScreen
/// (InitializeConsole) or by GameController (RealAwake) only when consoleVersion is set; it
/// outlives scene loads so that GameController finds it by its name.
/// </summary>
public class ConsoleFunctions : MonoBehaviour
{
	public GameController gc;

	public bool consoleInitialized;

	/// <summary>
	/// Lobbies found by the last RequestLobbyList, by the number the menu lists them with;
	/// inviteLobbyData is the lobby of an invite, asked for with number -99.
	/// </summary>
	public List<Dictionary<string, string>> foundLobbies = new List<Dictionary<string, string>>();
	public Dictionary<string, string> inviteLobbyData;

	/// <summary>The lobby of the match this console hosts; null when it hosts none.</summary>
	public Dictionary<string, string> myLobbyData;

	/// <summary>
	/// Made by the start screen: nothing of the platform needs starting here, so the start screen,
	/// which waits for this, is told at once and goes on to load the game.
	/// </summary>
	public void InitializeConsole()
	{
		DontDestroyOnLoad(gameObject);
		FindObjectOfType<StartScreen>().SetConsoleInitialized();
	}

	public void RealAwake()
	{
		gc = GameController.gameController;
		// Made by GameController without the start screen.
		if (!consoleInitialized)
		{
			DontDestroyOnLoad(gameObject);
			consoleInitialized = true;
		}
	}

	// Save data

	/// <summary>
	/// Writes the object as the desktop build writes its .dat files (BinaryFormatter), under the
	/// given name in the platform's save data.
	/// </summary>
	public void SaveData(object mySaveObject, string saveName)
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		MemoryStream memoryStream = new MemoryStream();
		binaryFormatter.Serialize(memoryStream, mySaveObject);
		SonySavedGames.SavedGames.Save(saveName, memoryStream.ToArray());
	}

	public void LoadData(string saveName, string loadType, bool secondTry)
	{
		LoadData(saveName, loadType, secondTry, 0);
	}

	/// <summary>
	/// Reads the object saved under saveName and hands it to SaveLoad.ConsoleDataLoadCompleted,
	/// which passes it to the second half of the load named by loadType (e.g. "Load" goes to
	/// SaveGame.Load2); nothing saved goes to ConsoleDataLoadFailed. Data that cannot be read is
	/// handed on as a null object, which the load methods treat as a broken file, as the desktop
	/// build does with a file it cannot read. myNum is the slot or button number of the character
	/// loads.
	/// </summary>
	public void LoadData(string saveName, string loadType, bool secondTry, int myNum)
	{
		// SaveLoad tells the saved games apart by their names without the save slot ("2_SavedGame"
		// is "SavedGame"); the character loads take the character's name (saved as "Ch_" + name).
		string slotText = gc.sessionDataBig.GetSaveSlotText();
		string fileName = saveName;
		if (slotText != string.Empty && saveName.StartsWith(slotText))
		{
			fileName = saveName.Substring(slotText.Length);
		}
		string characterName = string.Empty;
		if (saveName.StartsWith("Ch_"))
		{
			characterName = saveName.Substring("Ch_".Length);
		}

		byte[] bytes = SonySavedGames.SavedGames.Load(saveName);
		if (bytes == null)
		{
			gc.saveLoad.ConsoleDataLoadFailed(fileName, loadType, secondTry, myNum, characterName);
			return;
		}

		object mySaveObject = null;
		try
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			mySaveObject = binaryFormatter.Deserialize(new MemoryStream(bytes));
		}
		catch (Exception e)
		{
			Debug.LogError("Couldn't read " + saveName + ": " + e.Message);
		}
		gc.saveLoad.ConsoleDataLoadCompleted(mySaveObject, fileName, loadType, secondTry, myNum, characterName);
	}

	public void DeleteData(string saveName)
	{
		SonySavedGames.SavedGames.Delete(saveName);
	}

	// User, language, trophies, keyboard

	public string GetUserName()
	{
		string userName = Sony.NP.Main.userName;
		if (userName == null)
		{
			return string.Empty;
		}
		return userName;
	}

	/// <summary>
	/// The account picker: the platform offers none here, so the signed-in user stays and the menu
	/// is told the picker has closed (MenuGUI.ChangedUser compares the name with the one before).
	/// </summary>
	public void ChangeUser()
	{
		gc.menuGUI.ChangedUser();
	}

	/// <summary>
	/// The system language as the game's language name; empty for a language the game does not
	/// have, which the caller turns into English.
	/// </summary>
	public string GetLanguage()
	{
		switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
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
		Sony.NP.Main.unlockedTrophies.Add(achievementName);
	}

	public void RemoveAchievement(string achievementName)
	{
		Sony.NP.Main.unlockedTrophies.Remove(achievementName);
	}

	/// <summary>
	/// True when the system's text entry opened, as the Steam gamepad text input answers.
	/// </summary>
	public bool AccessVirtualKeyboard(string title, uint maxLength, string text)
	{
		return Sony.NP.Main.OpenKeyboard(title, maxLength, text);
	}

	// Matchmaking

	/// <summary>
	/// Made ready when a network manager wakes: no lobby is hosted and none is listed yet.
	/// </summary>
	public void InitializeMultiplayer()
	{
		LeaveLobby();
		foundLobbies.Clear();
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
	/// Opens the platform room of a created match for matchSize players; NetworkManagerExtra's
	/// CreatedLobby then fills in the lobby data (SetLobbyData).
	/// </summary>
	public void CreateLobby(int matchSize)
	{
		LeaveLobby();
		myLobbyData = new Dictionary<string, string>();
		myLobbyData["maxPlayers"] = string.Empty + matchSize;
		Sony.NP.Matching.rooms.Add(myLobbyData);
		gc.networkManagerExtra.CreatedLobby();
	}

	public void SetLobbyData(string myKey, string myVal)
	{
		if (myLobbyData != null)
		{
			myLobbyData[myKey] = myVal;
		}
	}

	/// <summary>
	/// A value of a found lobby (number -99 is the invite's lobby); empty when there is no such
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
	/// Lists the platform's rooms in the game browser. The rooms here are all made in this process,
	/// so every region setting finds the same ones. Like the Steam list, only lobbies that carry a
	/// version are kept, and the browser says when none was found.
	/// </summary>
	public void RequestLobbyList(string regionSetting)
	{
		foundLobbies.Clear();
		foreach (Dictionary<string, string> room in Sony.NP.Matching.rooms)
		{
			string version;
			if (room.TryGetValue("version", out version) && version != string.Empty)
			{
				foundLobbies.Add(room);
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
		for (int i = 0; i < foundLobbies.Count; i++)
		{
			gc.menuGUI.ListIndividualMatchConsole(i);
		}
	}

	public void LeaveLobby()
	{
		if (myLobbyData != null)
		{
			Sony.NP.Matching.rooms.Remove(myLobbyData);
			myLobbyData = null;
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
		if (Sony.NP.Matching.invitedRoom != null)
		{
			inviteLobbyData = Sony.NP.Matching.invitedRoom;
			Sony.NP.Matching.invitedRoom = null;
			gc.loadLevel.QuitToMainMenu("InvitedToMatch");
		}
	}
}
