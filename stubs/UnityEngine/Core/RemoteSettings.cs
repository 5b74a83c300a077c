// Stand-in for UnityEngine.RemoteSettings: a key/value table the host or a test fills (empty by default); Updated fires on ForceUpdate.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class RemoteSettings
	{
		public delegate void UpdatedEventHandler();

		public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

		public static event UpdatedEventHandler Updated;

		/// <summary>
		/// This only raises Updated and fetches nothing, unlike Unity, which asks the server for
		/// new values first.
		/// </summary>
		public static void ForceUpdate() { Updated?.Invoke(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		static T Get<T>(string key, T defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static bool GetBool(string key) { return Get(key, false); }
		public static bool GetBool(string key, bool defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
	}
}
