// Stand-in for UnityEngine.PlayerPrefs: kept in the text file Engine.PrefsPath (one "type<TAB>key<TAB>value" a line), so a second start remembers the user.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static Dictionary<string, char> kinds;
		static string loadedFrom;

		static void Ensure()
		{
			if (values != null && loadedFrom == Engine.PrefsPath)
			{
				return;
			}
			values = new Dictionary<string, string>();
			kinds = new Dictionary<string, char>();
			loadedFrom = Engine.PrefsPath;
			if (!File.Exists(loadedFrom))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(loadedFrom))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3 && parts[0].Length == 1)
				{
					string key = Unescape(parts[1]);
					kinds[key] = parts[0][0];
					values[key] = Unescape(parts[2]);
				}
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
				{
					b.Append(s[i]);
				}
			}
			return b.ToString();
		}

		static void Set(string key, char kind, string value)
		{
			Ensure();
			values[key] = value;
			kinds[key] = kind;
			// Every write rewrites the whole file at once, unlike Unity, which writes preferences
			// to disk on quit or on an explicit Save.
			Save();
		}

		static string Get(string key, char kind)
		{
			Ensure();
			string v;
			if (values.TryGetValue(key, out v) && kinds[key] == kind)
			{
				return v;
			}
			return null;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static void SetString(string key, string value)
		{
			Set(key, 's', value ?? "");
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, 's') ?? defaultValue;
		}

		public static bool HasKey(string key)
		{
			Ensure();
			return values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Ensure();
			values.Clear();
			kinds.Clear();
			Save();
		}

		public static void Save()
		{
			Ensure();
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in values)
			{
				b.Append(kinds[pair.Key]).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(loadedFrom));
			Directory.CreateDirectory(dir);
			File.WriteAllText(loadedFrom, b.ToString());
		}

		// Drops what is held in memory, so the next use reads the file again (Engine.Reset).
		internal static void Forget()
		{
			values = null;
			kinds = null;
			loadedFrom = null;
		}
	}
}
