// Stand-in for UnityEngine.Application: paths and the running program.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// Names the folder kept data (saves, settings, PlayerPrefs) goes to.
		public const string PersistentDataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

		private static string BaseDirectory
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\').Replace('\\', '/'); }
		}

		// The folder from UNITY_PERSISTENT_DATA_PATH, else "PersistentData" beside the program; made if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
				if (string.IsNullOrEmpty(path))
					path = BaseDirectory + "/PersistentData";
				path = path.TrimEnd('/', '\\');
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// The game's data folder ("<program folder>/Data"); files the game reads beside it live in the program folder.
		public static string dataPath
		{
			get { return BaseDirectory + "/Data"; }
		}

		// Nothing is opened here; the address is logged.
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		// Raised when the game asks to quit; the host decides how to stop.
		public static event Action quitting;

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Action handler = quitting;
			if (handler != null)
				handler();
		}
	}
}
