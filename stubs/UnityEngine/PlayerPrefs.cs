// Stand-in for the Unity engine's PlayerPrefs: kept in memory, written by Save() to a plain text file in the
// current folder and read from it on first use.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerPrefs {
		private const string file = "PlayerPrefs.json";
		private static Dictionary<string, string> data;

		private static Dictionary<string, string> Data {
			get { return data ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>(); }
		}

		public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue; }
		public static void SetInt(string key, int value) { Data[key] = value.ToString(); }
		public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out string value) ? value : defaultValue; }
		public static void SetString(string key, string value) { Data[key] = value; }
		public static void DeleteAll() { Data.Clear(); }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(Data)); }
	}
}
