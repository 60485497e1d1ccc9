// Stand-in for the console SDK pieces the game uses (Sony.NP user, trophy, keyboard and room services, SonySavedGames save data, TutoPS4): no console here.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Sony.NP
{
	// The signed-in user, trophies and the system's on-screen keyboard.
	public static class Main
	{
		// The signed-in user's name: the user running the program (the host may set another).
		public static string userName = Environment.UserName;

		// Trophies unlocked in this run.
		public static readonly HashSet<string> unlockedTrophies = new HashSet<string>();

		// The system's text entry: there is none here, so it never opens.
		public static bool OpenKeyboard(string title, uint maxLength, string text)
		{
			return false;
		}
	}

	// The platform's match rooms: each room is its data by key. No other console is reached, so the
	// rooms are the ones made in this process; an invite is handed in by the host.
	public static class Matching
	{
		public static readonly List<Dictionary<string, string>> rooms = new List<Dictionary<string, string>>();

		// The room of the invite the game was started from; null when there is none.
		public static Dictionary<string, string> invitedRoom;
	}
}

namespace SonySavedGames
{
	// Console save data, kept as files in a folder under Application.persistentDataPath.
	public static class SavedGames
	{
		static string PathOf(string saveName)
		{
			string folder = Application.persistentDataPath + "/ConsoleSaveData";
			Directory.CreateDirectory(folder);
			return folder + "/" + saveName + ".dat";
		}

		public static void Save(string saveName, byte[] data)
		{
			File.WriteAllBytes(PathOf(saveName), data);
		}

		// The saved bytes, or null when nothing is saved under that name.
		public static byte[] Load(string saveName)
		{
			string path = PathOf(saveName);
			if (!File.Exists(path))
			{
				return null;
			}
			return File.ReadAllBytes(path);
		}

		public static void Delete(string saveName)
		{
			File.Delete(PathOf(saveName));
		}
	}
}

namespace TutoPS4
{
	public static class TutoPS4Functions
	{
	}
}
