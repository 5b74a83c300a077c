// Stand-in for UnityEngine.ScriptableObject: data assets created by CreateInstance (Awake and OnEnable run) or loaded by Resources.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = CreateSilently(type);
			Enable(so);
			return so;
		}

		public static ScriptableObject CreateInstance(string className)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
			return null;
		}

		internal static ScriptableObject CreateSilently(Type type)
		{
			ScriptableObject so = (ScriptableObject)SerializationRules.Create(type);
			so.objName = "";
			return so;
		}

		internal static void Enable(ScriptableObject so)
		{
			EngineHost.Send(so, "Awake");
			EngineHost.Send(so, "OnEnable");
		}
	}
}
