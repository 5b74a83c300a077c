/*
 * Ties a level number to a list of prices. The parameterless constructor uses level 1 and a new
 * empty list, so a default instance never has a null list.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class MultiplePriceProperty : TupleDuoBlueprint<int, List<PriceProperty>>
    {
        public MultiplePriceProperty()
        {
            first = 1;
            second = new List<PriceProperty>();
        }

        public MultiplePriceProperty(int level, List<PriceProperty> price) : base(level, price)
        {
        }
    }
}
