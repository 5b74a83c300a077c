/*
 * Pairs a name (first) with its description text (second), both strings.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class DescriptionProperty : TupleDuoBlueprint<string, string>
    {
        public DescriptionProperty() { }
        public DescriptionProperty(string name, string description) : base(name, description) { }
    }
}
