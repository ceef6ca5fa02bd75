// Stand-in for Unity's PlayerPrefs: values in memory; Save writes them as JSON to the file named by Open.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, nothing is stored unless Open has named a file and Save is then called, and
	/// Open discards all values held before it.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		// Each key is saved as [type, text]: "i" int, "f" float, "s" string.
		public static void Open(string file)
		{
			values.Clear();
			path = file;
			if (file == null || !File.Exists(file)) return;
			Dictionary<string, string[]> saved = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file));
			foreach (KeyValuePair<string, string[]> kv in saved)
			{
				string v = kv.Value[1];
				if (kv.Value[0] == "i") values[kv.Key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (kv.Value[0] == "f") values[kv.Key] = float.Parse(v, CultureInfo.InvariantCulture);
				else values[kv.Key] = v;
			}
		}

		public static void Save()
		{
			if (path == null) return;
			Dictionary<string, string[]> saved = new Dictionary<string, string[]>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				if (kv.Value is int) saved[kv.Key] = new string[] { "i", ((int)kv.Value).ToString(CultureInfo.InvariantCulture) };
				else if (kv.Value is float) saved[kv.Key] = new string[] { "f", ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) };
				else saved[kv.Key] = new string[] { "s", (string)kv.Value };
			}
			File.WriteAllText(path, JsonSerializer.Serialize(saved));
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void DeleteKey(string key) { values.Remove(key); }
	}
}
