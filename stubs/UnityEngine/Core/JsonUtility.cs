// Stand-in for UnityEngine.JsonUtility: Unity's field rules (SerializationRules) over Newtonsoft's JSON tokens; enums as numbers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			return JsonIO.Write(obj, 0).ToString(prettyPrint ? Formatting.Indented : Formatting.None);
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (typeof(Object).IsAssignableFrom(type))
				throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			object target = SerializationRules.Create(type);
			JsonIO.ReadInto(target, Parse(json), JsonIO.InstanceIdRef);
			return target;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json)) return;
			if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
			JsonIO.ReadInto(objectToOverwrite, Parse(json), JsonIO.InstanceIdRef);
		}

		static JObject Parse(string json)
		{
			try
			{
				return JObject.Parse(json);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message);
			}
		}
	}

	internal static class JsonIO
	{
		internal delegate Object RefReader(JToken token, Type type);

		internal static Object InstanceIdRef(JToken token, Type type)
		{
			JToken id = token is JObject o ? o["instanceID"] : null;
			Object found = id != null ? EngineHost.FindById((int)id) : null;
			return found != null && type.IsInstanceOfType(found) ? found : null;
		}

		internal static JObject Write(object obj, int depth)
		{
			JObject result = new JObject();
			foreach (FieldInfo f in SerializationRules.Fields(obj.GetType()))
			{
				JToken value = WriteValue(f.GetValue(obj), f.FieldType, depth + 1);
				if (value != null) result[f.Name] = value;
			}
			return result;
		}

		static JToken WriteValue(object value, Type type, int depth)
		{
			if (typeof(UnityEventBase).IsAssignableFrom(type) || depth > 10) return null;
			if (typeof(Object).IsAssignableFrom(type))
				return new JObject { ["instanceID"] = Object.IsNull((Object)value) ? 0 : ((Object)value).GetInstanceID() };
			if (type == typeof(string)) return new JValue((string)value ?? "");
			if (type.IsEnum) return new JValue(Convert.ToInt64(value));
			if (type.IsPrimitive || type == typeof(decimal)) return new JValue(value);
			Type element = SerializationRules.ElementType(type);
			if (element != null)
			{
				JArray array = new JArray();
				if (value != null)
					foreach (object item in (IEnumerable)value) array.Add(WriteValue(item, element, depth + 1) ?? JValue.CreateNull());
				return array;
			}
			return Write(value ?? SerializationRules.Create(type), depth);
		}

		// fill >= 0 (assets): as Unity, a serialized plain class or list left out of the data is built empty, never null (10 deep, inside defaults too).
		internal static void ReadInto(object target, JObject json, RefReader refs, int fill = -1)
		{
			foreach (FieldInfo f in SerializationRules.Fields(target.GetType()))
			{
				JToken token = json[f.Name];
				object current = f.GetValue(target);
				if (token == null && fill >= 0 && fill < 10 && (current == null || !f.FieldType.IsValueType && SerializationRules.ElementType(f.FieldType) == null) && f.FieldType != typeof(string) && !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
				{
					token = new JObject();
				}
				if (token == null) continue;
				object value = ReadValue(token, f.FieldType, current, refs, 0, fill);
				if (value != null || !f.FieldType.IsValueType) f.SetValue(target, value);
			}
		}

		internal static object ReadValue(JToken token, Type type, object current, RefReader refs, int depth, int fill = -1)
		{
			if (typeof(UnityEventBase).IsAssignableFrom(type)) return current;
			if (token.Type == JTokenType.Null) return type.IsValueType ? current : null;
			if (typeof(Object).IsAssignableFrom(type)) return refs(token, type);
			if (type == typeof(string)) return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
			if (type.IsEnum)
				return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
			if (type.IsPrimitive || type == typeof(decimal)) return token.ToObject(type);
			Type element = SerializationRules.ElementType(type);
			if (element != null)
			{
				JArray array = token as JArray ?? new JArray();
				Array items = Array.CreateInstance(element, array.Count);
				for (int i = 0; i < array.Count; i++) items.SetValue(ReadValue(array[i], element, null, refs, depth + 1, fill < 0 ? -1 : fill + 1), i);
				if (type.IsArray) return items;
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in items) list.Add(item);
				return list;
			}
			if (!(token is JObject obj) || depth > 10) return current;
			object result = current ?? SerializationRules.Create(type);
			ReadInto(result, obj, refs, fill < 0 ? -1 : fill + 1);
			return result;
		}
	}
}
