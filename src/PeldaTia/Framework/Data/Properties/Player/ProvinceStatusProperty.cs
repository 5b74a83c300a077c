/*
 * Pairs a province id with its ProvinceStatus; there is no parameterless constructor, so both
 * values come from the caller.
 */
using System;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties.Player
{
    [Serializable]
    public class ProvinceStatusProperty : TupleDuoBlueprint<int, ProvinceStatus>
    {
        public ProvinceStatusProperty(int provinceId, ProvinceStatus status) : base(provinceId, status)
        {
        }
    }
}
