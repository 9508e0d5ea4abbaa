// Stand-in for UnityEngine.PlayerPrefs (Unity 4 API): key/value pairs kept in PlayerPrefs.json under Application.persistentDataPath
// (written on every change as well as on Save, since no application quit writes them here).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string s_File;

		// Values are stored as text with a type mark ("s:", "i:", "f:"), so that GetInt on a string key gives the default, as in Unity.
		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (s_Values == null || s_File != file)
				{
					s_File = file;
					s_Values = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
						: new Dictionary<string, string>();
				}
				return s_Values;
			}
		}

		static string Get(string key, string mark)
		{
			string stored;
			return Values.TryGetValue(key, out stored) && stored.StartsWith(mark) ? stored.Substring(mark.Length) : null;
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, "s:") ?? defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, "s:" + value);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string stored = Get(key, "i:");
			return stored == null ? defaultValue : int.Parse(stored, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value)
		{
			Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string stored = Get(key, "f:");
			return stored == null ? defaultValue : float.Parse(stored, CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
			{
				Save();
			}
		}

		public static void Save()
		{
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Values));
		}
	}
}
