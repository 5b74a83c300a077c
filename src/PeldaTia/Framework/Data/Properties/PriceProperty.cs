/*
 * Pairs a currency with an amount; a parameterless instance is a price of 1 Soft.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class PriceProperty : TupleDuoBlueprint<Currency, int>
    {
        public PriceProperty()
        {
            first = Currency.Soft;
            second = 1;
        }

        public PriceProperty(Currency currency, int amount) : base(currency, amount) { }
    }
}
