/*
 * Keeps currency balances as a list of (Currency, amount) slots. A new wallet is seeded with four
 * default balances. Lookups, additions and removals all act on the first slot with a matching
 * currency.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class WalletProperty
    {
        [SerializeField] List<WalletSlotProperty> slots = new List<WalletSlotProperty>(3);

        public WalletProperty()
        {
            InitDefaultSlots();
        }

        public List<WalletSlotProperty> Slots => slots;

        /// <summary>
        /// Appends four Soft slots, then overwrites indices 0 to 3 as Soft 12000, Hard 50, Valor 0,
        /// Iron 0. If the list already had entries, those earlier entries are the ones overwritten.
        /// </summary>
        public void InitDefaultSlots()
        {
            for (var i = 0; i < 4; i++) AddSlot();
            slots[0].First = Currency.Soft; slots[0].Second = 12000;
            slots[1].First = Currency.Hard; slots[1].Second = 50;
            slots[2].First = Currency.Valor; slots[2].Second = 0;
            slots[3].First = Currency.Iron; slots[3].Second = 0;
        }

        /// <summary>
        /// Example: with Hard at 50, AddCurrency(Hard, 25) gives 75. A currency with no slot gets a
        /// new slot holding amount.
        /// </summary>
        public void AddCurrency(Currency currency, int amount)
        {
            var res = Slots.Find(x => x.First == currency);
            if (res != null)
            {
                res.Second += amount;
            }
            else
            {
                res = new WalletSlotProperty(currency, amount);
                Slots.Add(res);
            }
        }

        /// <summary>
        /// A currency without a slot is ignored. Otherwise amount is subtracted as given, so Valor
        /// 0 minus 5 leaves -5.
        /// </summary>
        public void RemoveCurrency(Currency currency, int amount)
        {
            var res = Slots.Find(x => x.First == currency);
            if (res != null)
            {
                res.Second -= amount;
            }
        }

        /// <summary>
        /// Returns 0 both when no slot exists and when the slot holds 0.
        /// </summary>
        public int GetCurrencyAmount(Currency type)
        {
            var res = Slots.Find(x => x.First == type);
            if (res != null)
                return res.Second;
            return 0;
        }

        public WalletSlotProperty AddSlot(Currency currency = Currency.Soft)
        {
            var newSlot = new WalletSlotProperty {First = currency};
            slots.Add(newSlot);
            return newSlot;
        }
    }
}
