// Stand-in for UnityEngine.PlayerPrefs: int, float and string values by key, kept in a file in the stand-in's data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// The file has one line per key: type letter (i, f, s), key and value, tab-separated and escaped.
		private const string FileName = "PlayerPrefs.txt";

		private static readonly object gate = new object();
		private static Dictionary<string, object> values;
		private static bool dirty;

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
					Load();
				return values;
			}
		}

		private static string FilePath { get { return Path.Combine(StandInData.Folder, FileName); } }

		private static void Load()
		{
			values = new Dictionary<string, object>();
			string path = FilePath;
			if (File.Exists(path))
			{
				foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
				{
					string[] parts = line.Split('\t');
					if (parts.Length != 3)
						continue;
					string key = Unescape(parts[1]);
					string text = Unescape(parts[2]);
					if (parts[0] == "i")
						values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else if (parts[0] == "f")
						values[key] = float.Parse(text, CultureInfo.InvariantCulture);
					else if (parts[0] == "s")
						values[key] = text;
				}
			}
			// Like the engine, unsaved changes are written when the player quits.
			AppDomain.CurrentDomain.ProcessExit += delegate
			{
				if (dirty)
					Save();
			};
		}

		// A value of another type under the key counts as missing.
		private static T Get<T>(string key, T defaultValue)
		{
			lock (gate)
			{
				object value;
				if (key != null && Values.TryGetValue(key, out value) && value is T)
					return (T)value;
				return defaultValue;
			}
		}

		private static void Set(string key, object value)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			lock (gate)
			{
				Values[key] = value;
				dirty = true;
			}
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }

		// A null value is kept as an empty string.
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static bool HasKey(string key)
		{
			lock (gate)
			{
				return key != null && Values.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (gate)
			{
				if (key != null && Values.Remove(key))
					dirty = true;
			}
		}

		// Forgets the values read, so the next use reads them from the player's data folder (a new start of the player).
		internal static void Unload()
		{
			lock (gate)
			{
				values = null;
				dirty = false;
			}
		}

		public static void DeleteAll()
		{
			lock (gate)
			{
				Values.Clear();
				dirty = true;
			}
		}

		// Writes all values to the file (through a temporary file, so a crash leaves the old one whole).
		public static void Save()
		{
			lock (gate)
			{
				StringBuilder text = new StringBuilder();
				foreach (KeyValuePair<string, object> pair in Values)
				{
					string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
					string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
					text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
				}
				string path = FilePath;
				string temp = path + "." + Environment.ProcessId + ".tmp";
				File.WriteAllText(temp, text.ToString(), new UTF8Encoding(false));
				File.Move(temp, path, true);
				dirty = false;
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					result.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
					result.Append(c);
			}
			return result.ToString();
		}
	}
}
