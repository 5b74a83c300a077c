/*
 * One wallet balance: a currency (first) and its amount (second), set to Soft with 0 when built
 * without arguments.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class WalletSlotProperty : TupleDuoBlueprint<Currency, int>
    {
        public WalletSlotProperty()
        {
            first = Currency.Soft;
            second = 0;
        }

        public WalletSlotProperty(Currency type, int amount) : base(type, amount)
        {
        }
    }
}
