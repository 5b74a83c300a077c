// Stand-in for UnityEngine.PlayerPrefs: typed keys kept in PlayerPrefs.json under Application.persistentDataPath, written on each change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) Reload();
				return values;
			}
		}

		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(FilePath)))
				values[p.Key] = p.Value.Type == JTokenType.Integer ? (object)(int)p.Value
					: p.Value.Type == JTokenType.Float ? (object)(float)p.Value : (string)p.Value;
		}

		public static void Save()
		{
			JObject o = new JObject();
			foreach (KeyValuePair<string, object> p in Values) o[p.Key] = JToken.FromObject(p.Value);
			File.WriteAllText(FilePath, o.ToString());
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Every change writes the whole file at once in this stub, DeleteKey and DeleteAll
			// included, while Unity keeps changes in memory until Save is called or the
			// application quits.
			Save();
		}

		static T Get<T>(string key, T defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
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
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}
}
