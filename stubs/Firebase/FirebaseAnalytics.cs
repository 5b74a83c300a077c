// Stand-in for Firebase Analytics: records the events it is given.
using System.Collections.Generic;

namespace Firebase.Analytics
{
	public class Parameter
	{
		public string Name { get; }
		public string Value { get; }

		/// <summary>
		/// String values only; Firebase's Parameter also takes long and double.
		/// </summary>
		public Parameter(string name, string value)
		{
			Name = name;
			Value = value;
		}
	}

	public static class FirebaseAnalytics
	{
		public static readonly List<(string Name, Parameter[] Parameters)> Logged = new List<(string, Parameter[])>();

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			Logged.Add((name, parameters));
		}
	}
}
