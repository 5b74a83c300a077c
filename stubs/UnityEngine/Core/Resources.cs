// Stand-in for UnityEngine.Resources: assets read from JSON files under <AppContext.BaseDirectory>/Resources (or GAME_RESOURCES_PATH).
// Format: <path>.json is one object of the asset's serialized fields by name (JsonUtility's rules; "name" names it, "$type" picks a
// subclass). A field typed as a UnityEngine.Object holds: {"$type":"Class", ...fields} (an embedded ScriptableObject), {"$ref":"Resources/path"}
// (another asset, loaded once and cached), or a string: a ScriptableObject field reads it as a $ref path, an art field (Sprite, AudioClip,
// Material, GameObject prefab, a component...) becomes a blank placeholder with that name. Art asked of a non-JSON file that exists is a placeholder too.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static string Root
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
				return !string.IsNullOrEmpty(env) ? env : Path.Combine(AppContext.BaseDirectory, "Resources");
			}
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			path = Normalize(path);
			if (cache.TryGetValue(path, out Object cached) && !Object.IsNull(cached)) return type.IsInstanceOfType(cached) ? cached : null;
			string file = Path.Combine(Root, path + ".json");
			Object result = null;
			if (File.Exists(file))
				result = Read(JObject.Parse(File.ReadAllText(file)), type, Path.GetFileName(path), path);
			else if (!typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(Object) && ArtFileExists(path))
				result = Placeholder(type, Path.GetFileName(path));
			if (result != null) cache[path] = result;
			return type.IsInstanceOfType(result) ? result : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T))) result.Add((T)o);
			return result.ToArray();
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		public static Object[] LoadAll(string path, Type type)
		{
			path = Normalize(path);
			List<Object> result = new List<Object>();
			List<string> files = new List<string>();
			string dir = Path.Combine(Root, path);
			if (File.Exists(dir + ".json")) files.Add(dir + ".json");
			if (Directory.Exists(dir))
			{
				string[] found = Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories);
				Array.Sort(found, StringComparer.Ordinal);
				files.AddRange(found);
			}
			foreach (string f in files)
			{
				string rel = Path.GetRelativePath(Root, f);
				Object o = Load(rel.Substring(0, rel.Length - 5).Replace('\\', '/'), type);
				if (o != null) result.Add(o);
			}
			return result.ToArray();
		}

		/// <summary>
		/// Does nothing in this stub, so the asset stays in the cache and later loads return the
		/// same object; Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets()
		{
			// The operation returned here is already complete, whereas Unity's unloading finishes
			// over later frames.
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}

		internal static void ClearCache() { cache.Clear(); }

		static string Normalize(string path)
		{
			path = path.Replace('\\', '/').Trim('/');
			if (path.StartsWith("Resources/")) path = path.Substring("Resources/".Length);
			if (path.EndsWith(".asset") || path.EndsWith(".json")) path = path.Substring(0, path.LastIndexOf('.'));
			return path;
		}

		static bool ArtFileExists(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			return Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length > 0;
		}

		static Object Read(JObject json, Type type, string defaultName, string cachePath)
		{
			Type concrete = type;
			if (json["$type"] != null)
			{
				concrete = FindType((string)json["$type"]);
				if (concrete == null || !type.IsAssignableFrom(concrete)) return null;
			}
			else if (type == typeof(Object)) concrete = typeof(ScriptableObject);
			if (concrete.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(concrete)) return null;
			ScriptableObject so = ScriptableObject.CreateSilently(concrete);
			so.name = json["name"] != null ? (string)json["name"] : defaultName;
			if (cachePath != null) cache[cachePath] = so;
			JsonIO.ReadInto(so, json, ReadRef, 0);
			ScriptableObject.Enable(so);
			return so;
		}

		static Object ReadRef(JToken token, Type type)
		{
			if (token is JObject o)
			{
				if (o["$ref"] != null) return Load((string)o["$ref"], type);
				if (o["instanceID"] != null) return JsonIO.InstanceIdRef(token, type);
				return Read(o, type, "", null);
			}
			if (token.Type != JTokenType.String) return null;
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return Load((string)token, type);
			return Placeholder(type, (string)token);
		}

		static Object Placeholder(Type type, string name)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = EngineHost.NewPrefab(name);
				if (type == typeof(GameObject)) return prefab;
				return type == typeof(Transform) ? prefab.transform : prefab.AddComponent(type);
			}
			if (type.IsAbstract || type == typeof(Object)) return null;
			Object art = (Object)SerializationRules.Create(type);
			art.name = name;
			return art;
		}

		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type t)) return t;
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name);
				if (t != null) break;
				Type[] all;
				try { all = a.GetTypes(); }
				catch (System.Reflection.ReflectionTypeLoadException e) { all = e.Types; }
				foreach (Type c in all)
					if (c != null && c.Name == name) { t = c; break; }
				if (t != null) break;
			}
			types[name] = t;
			return t;
		}
	}
}
