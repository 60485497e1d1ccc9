// Stand-in for UnityEngine.PlayerPrefs: small settings kept in the file "PlayerPrefs.txt" in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		private const string FileName = "PlayerPrefs.txt";

		private static Dictionary<string, object> s_values;
		private static string s_loadedFrom;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		// The values, read from the file the first time (and again if the data folder moved).
		private static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (s_values == null || s_loadedFrom != path)
				{
					s_values = Load(path);
					s_loadedFrom = path;
				}
				return s_values;
			}
		}

		private static Dictionary<string, object> Load(string path)
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			if (!File.Exists(path))
				return values;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				switch (parts[0])
				{
					case "i":
						int i;
						if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
							values[key] = i;
						break;
					case "s":
						values[key] = text;
						break;
				}
			}
			return values;
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		public static void Save()
		{
			Dictionary<string, object> values = Values;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string type;
				string text;
				if (kv.Value is int)
				{
					type = "i";
					text = ((int)kv.Value).ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					type = "s";
					text = (string)kv.Value;
				}
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}

		private static void Set(string key, object value)
		{
			Values[key] = value;
			// Every set rewrites the whole file at once in this stub; Unity keeps changes in
			// memory until Save is called or the application quits.
			Save();
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static string GetString(string key)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : string.Empty;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}
	}
}
