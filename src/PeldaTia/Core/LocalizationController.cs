/*
 * Holds a serialized list of localization collections and registers itself with the GameManager
 * singleton through the SetupParams hook that MonoBlueprint calls from Start. It resolves text
 * first by key, then by culture.
 */
using System.Collections.Generic;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Core
{
    [DisallowMultipleComponent]
    public class LocalizationController : MonoBlueprint
    {
         /// <summary>
        /// Contains collections of localized texts that are grouped by appropriate keys.
        /// </summary>
        [SerializeField] private List<LocalizationCollection> localizations = new List<LocalizationCollection>();
        public List<LocalizationCollection> Localizations => localizations;

        protected override void SetupParams()
        {
            GameManager.Instance.SetLocalizator(this);
        }

        public LocalizationCollection GetByKey(string key)
        {
            // This is a linear scan where the first collection whose Key equals the argument wins,
            // so a duplicate key later in the list is never reached.
            foreach (var loc in localizations)
            {
                if (loc.Key.Equals(key))
                    return loc;
            }
            
            return null;
        }

        public string GetByCulture(string key, Cultures culture)
        {
            var localizationCollection = GetByKey(key);
            // A missing key yields null instead of throwing, so callers must handle null.
            return localizationCollection == null ? null : localizationCollection.GetTextByCulture(culture);
        }
    }
}
