// Stand-in for Unity's serialization rules (shared by Instantiate and JsonUtility): which fields are serialized, and creating instances.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class SerializationRules
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> cloned = new Dictionary<Type, FieldInfo[]>();

		// Unity's rule: public or [SerializeField], not static, readonly or [NonSerialized], of a type Unity serializes; base classes too.
		internal static FieldInfo[] Fields(Type type)
		{
			if (serialized.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			HashSet<string> names = new HashSet<string>();
			for (Type t = type; t != null && t != typeof(object) && !IsCoreType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized
						&& IsSerializableType(f.FieldType) && names.Add(f.Name))
						list.Add(f);
			found = list.ToArray();
			serialized[type] = found;
			return found;
		}

		// Fields Instantiate copies: Unity's rule, and for the stand-ins' own types (they hold native state) every field not [NonSerialized].
		internal static FieldInfo[] ClonedFields(Type type)
		{
			if (cloned.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>(Fields(type));
			for (Type t = type; t != null && t != typeof(object) && !IsCoreType(t); t = t.BaseType)
				if (t.Assembly == typeof(Object).Assembly)
					foreach (FieldInfo f in t.GetFields(Declared))
						if (!f.IsNotSerialized && !f.IsInitOnly && !list.Contains(f) && IsClonable(f.FieldType))
							list.Add(f);
			found = list.ToArray();
			cloned[type] = found;
			return found;
		}

		static bool IsCoreType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(ScriptableObject) || t == typeof(GameObject);
		}

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
			return IsElementType(t);
		}

		static bool IsElementType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
			if (t.IsInterface || t.IsAbstract || t.IsPointer || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericTypeDefinition) return false;
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>))) return false;
			if ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return (t.Attributes & TypeAttributes.Serializable) != 0 || (t.Namespace != null && t.Namespace.StartsWith("UnityEngine"));
		}

		static bool IsClonable(Type t)
		{
			return IsSerializableType(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsValueType;
		}

		internal static object Create(Type t)
		{
			if (t.IsValueType) return Activator.CreateInstance(t);
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		// Deep copy as Instantiate makes it: lists, arrays and plain [Serializable] objects copied; references into the clone remapped.
		internal static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null value stays null in this stub, whereas Unity's serializer has no null for
			// plain [Serializable] class fields, so a Unity clone would hold a default instance
			// there.
			if (value == null) return null;
			Type t = value.GetType();
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
			if (value is Delegate d) return Rebind(d, map);
			if (depth > 10) return null;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CloneValue(item, map, depth + 1));
				return copy;
			}
			if (!IsSerializableType(t) && !t.IsValueType) return null;
			object result = t.IsValueType ? value : Create(t);
			foreach (FieldInfo f in ClonedFields(t)) f.SetValue(result, CloneValue(f.GetValue(value), map, depth + 1));
			return result;
		}

		static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
		{
			Delegate result = null;
			foreach (Delegate part in d.GetInvocationList())
			{
				Delegate one = part;
				if (part.Target is Object target && map.TryGetValue(target, out Object mapped))
					one = Delegate.CreateDelegate(part.GetType(), mapped, part.Method, false) ?? part;
				result = Delegate.Combine(result, one);
			}
			return result;
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in ClonedFields(from.GetType())) f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
		}
	}
}
