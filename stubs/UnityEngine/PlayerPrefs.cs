// Stand-in for the Unity engine: PlayerPrefs, kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		// A key saved with another type reads as the default, as in Unity; a null key is "" (Unity's
		// native side receives null strings as empty ones).
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key ?? "", out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) => values[key ?? ""] = value;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => values.TryGetValue(key ?? "", out object v) && v is string s ? s : defaultValue;
		public static void SetString(string key, string value) => values[key ?? ""] = value;
		public static void DeleteAll() => values.Clear();

		// For the start's `prefs` command and the tests: every saved key and value, sorted by key.
		public static SortedDictionary<string, object> All() => new SortedDictionary<string, object>(values, System.StringComparer.Ordinal);
	}
}
