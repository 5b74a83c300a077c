/*
 * Pairs a numeric id with its EntityCategories value.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class IdProperty : TupleDuoBlueprint<int, EntityCategories>
    {
        public IdProperty() { }
        public IdProperty(int id, EntityCategories category) : base(id, category) { }
    }
}
