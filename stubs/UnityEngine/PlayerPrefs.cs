// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in PlayerPrefs.txt under persistentDataPath, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Keys live in one dictionary, loaded from a tab-separated file whose type letter i, f or s
	/// restores ints, floats and strings, and reloaded whenever persistentDataPath names another
	/// folder; every setter, DeleteKey and DeleteAll rewrites the whole file under one lock,
	/// whereas Unity keeps preferences in platform storage and writes them out on Save or when the
	/// application quits.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly object gate = new object();
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		/// <summary>Reads the file on first use (again when persistentDataPath has changed).</summary>
		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (values != null && loadedFrom == path)
					return values;
				values = new Dictionary<string, object>();
				loadedFrom = path;
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3)
							continue;
						string key = Unescape(parts[1]), value = Unescape(parts[2]);
						if (parts[0] == "i")
							values[key] = int.Parse(value, CultureInfo.InvariantCulture);
						else if (parts[0] == "f")
							values[key] = float.Parse(value, CultureInfo.InvariantCulture);
						else
							values[key] = value;
					}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static void Set(string key, object value)
		{
			lock (gate)
			{
				Values[key] = value;
				Write();
			}
		}

		static void Write()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string text = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (gate)
			{
				object v;
				return Values.TryGetValue(key, out v) && v is T t ? t : defaultValue;
			}
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static bool HasKey(string key)
		{
			lock (gate)
				return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (gate)
			{
				Values.Remove(key);
				Write();
			}
		}

		public static void DeleteAll()
		{
			lock (gate)
			{
				Values.Clear();
				Write();
			}
		}

		public static void Save()
		{
			lock (gate)
				Write();
		}
	}
}
