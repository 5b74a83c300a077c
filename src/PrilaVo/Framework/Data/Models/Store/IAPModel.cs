/*
 * Describes one in-app purchase entry as serializable data: a store id, a reward profile, a Unity
 * IAP ProductType, a currency and amount, a store sticker, an offer type, a tier and a per-user
 * count.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace PrilaVo.Framework.Data.Models.Store
{
    using PeldaTia;
    [Serializable]
    public class IAPModel
    {
        public IAPModel()
        {
            // A new instance starts with rewardProfileId -1, tier 1, countForUser -1, and None for
            // currency and sticker. The other fields start at their type defaults, so productType
            // and offerType hold enum value 0 and amountCurrency is 0.
            rewardProfileId = -1;
        }

        [SerializeField] private string iapId;
        [SerializeField] private int rewardProfileId;
        [SerializeField] private ProductType productType;
        [SerializeField] private Currency currency = Currency.None;
        [SerializeField] private int amountCurrency;
        [SerializeField] private StoreStickers storeSticker = StoreStickers.None;
        [SerializeField] private OfferType offerType;
        [SerializeField] private int tier = 1;
        [SerializeField] private int countForUser = -1;

        public string IapId { get => iapId; set => iapId = value; }
        public int RewardProfileId { get => rewardProfileId; set => rewardProfileId = value; }
        public ProductType ProductType { get => productType; set => productType = value; }
        public Currency Currency { get => currency; set => currency = value; }
        public int AmountCurrency { get => amountCurrency; set => amountCurrency = value; }
        public StoreStickers StoreSticker { get => storeSticker; set => storeSticker = value; }
        public OfferType OfferType { get => offerType; set => offerType = value; }
        public int Tier { get => tier; set => tier = value; }
        public int CountForUser { get => countForUser; set => countForUser = value; }
    }
}
