/*
 * Pairs a culture with its text; the parameterless constructor starts at Ru with the placeholder
 * "Empty text".
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class LocalizationProperty : TupleDuoBlueprint<Cultures, string>
    {
        public LocalizationProperty()
        {
            first = Cultures.Ru;
            second = "Empty text";
        }

        public LocalizationProperty(Cultures culture, string content) : base(culture, content) { }
    }
}
