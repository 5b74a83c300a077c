/*
 * Holds one key and a list of culture-to-text pairs for it. InitComponent rebuilds the list with
 * six placeholder entries. The lookup methods return the text of the first entry whose culture
 * matches, given either as the enum or as its integer value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
	[Serializable]
	public class LocalizationCollection
	{
        #region Serialize fields
        [SerializeField]
		private string key;

		[SerializeField]
		private List<LocalizationProperty> localizations = new List<LocalizationProperty>(6);
		#endregion Serialize fields

		#region Constructors
		public LocalizationCollection()
		{
			localizations = new List<LocalizationProperty>(6);
		}
        #endregion Constructors

        #region Public properties
        /// <summary>
        /// The key is stored and returned as is; nothing here uses it for lookup.
        /// </summary>
        public string Key
		{
			get
			{
				return key;
			}

			set
			{
				key = value;
			}
		}

		public List<LocalizationProperty> Localizations
		{
			get
			{
				return localizations;
			}
		}
        #endregion Public properties

        #region Public functions
        /// <summary>
        /// Resets the list to six entries, one per culture, with placeholder texts.
        /// </summary>
        public void InitComponent()
        {
            // Any existing entries are discarded, and the list is rebuilt in the fixed order Ru,
            // En, De, Fr, It, Sp.
            localizations = new List<LocalizationProperty>(6);
            for (int i = 0; i < 6; i++)
            {
                localizations.Add(new LocalizationProperty());
            }

            localizations[0].First = Cultures.Ru;
            localizations[0].Second = "Empty Ru text";

            localizations[1].First = Cultures.En;
            localizations[1].Second = "Empty En text";

            localizations[2].First = Cultures.De;
            localizations[2].Second = "Empty De text";

            localizations[3].First = Cultures.Fr;
            localizations[3].Second = "Empty Fr text";

            localizations[4].First = Cultures.It;
            localizations[4].Second = "Empty It text";

            localizations[5].First = Cultures.Sp;
            localizations[5].Second = "Empty Sp text";
        }

        public string GetTextByCulture(Cultures culture)
        {
            foreach (LocalizationProperty element in localizations)
            {
                // Returns the first match only, so later entries for the same culture are never
                // read; no match yields an empty string.
                if (element.First.Equals(culture))
                {
                    return element.Second;
                }
            }

            return string.Empty;
        }

        public string GetTextByCulture(int cultureIndex)
        {
            foreach (LocalizationProperty element in localizations)
            {
                // The integer is cast to the enum, so it selects by the enum's underlying value,
                // not by list position; entries reordered in the inspector still resolve by
                // culture.
                if (element.First.Equals((Cultures)cultureIndex))
                {
                    return element.Second;
                }
            }

            return string.Empty;
        }
        #endregion Public functions
    }
}
