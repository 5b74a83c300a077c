// Stand-in for I2 Localization: terms read from <Resources.Root>/I2Languages.json, one JSON object of term -> translation
// (e.g. {"Level@UIText": "Level"}); an unknown term translates to itself.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> terms;
		static string loadedFrom;

		public static string TablePath => Path.Combine(Resources.Root, "I2Languages.json");

		public static string GetTranslation(string Term)
		{
			if (terms == null || loadedFrom != TablePath)
			{
				loadedFrom = TablePath;
				terms = File.Exists(loadedFrom) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, string>();
			}
			return Term != null && terms.TryGetValue(Term, out var translation) ? translation : Term;
		}
	}
}
