/*
 * Builds the bank's list of purchasable offers and tracks a loading overlay around store
 * purchases. Load clears the container and fills it from PlayerDataManager according to offerType.
 * Currency offers use the regular element prefab with Init, and starter packs use InitStarterPack,
 * with the regular prefab for tier 1 and the gold prefab for any other tier. Each created element
 * reports store-purchase clicks here, which adds a LoaderJob; the scene IAPListener's result
 * callbacks remove that job and refresh the elements. A static completion event from
 * IAPListenerAdapter rebuilds the whole list.
 */
using System;
using PrilaVo.Framework.Data.Profiles.Store;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.IAP;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace RALTEVIK.UI.Bank
{
    public class InAppElement
    {
    }

    public class InAppsList : MonoBehaviour
    {
        [SerializeField] private RectTransform container;
        [SerializeField] private IAPElement element;
        [SerializeField] private IAPElement elementGold;
        /// <summary>
        /// Chooses both the data source and how each element is initialised. OfferType.None yields
        /// an empty list.
        /// </summary>
        [SerializeField] private OfferType offerType;

        [SerializeField] private System.Collections.Generic.List<int> listSilver =
            new System.Collections.Generic.List<int>();

        /// <summary>
        /// Holds the job added on the latest purchase click, so the result handlers remove that
        /// same job.
        /// </summary>
        private LoaderJob loaderJob;

        private void Awake()
        {
            Load();
            // Expects an IAPListener to be present in the scene when this list wakes.
            var inAppListener = FindObjectOfType<IAPListener>();
            inAppListener.onPurchaseComplete.AddListener(OnCompletePurchase);
            inAppListener.onPurchaseFailed.AddListener(OnFailedPurchase);
            // The event is reached through the type, so OnDestroy must unsubscribe, or Load would
            // keep being called on a destroyed list.
            IAPListenerAdapter.OnCompletePurchase += Load;
        }

        private void OnDestroy()
        {
            IAPListenerAdapter.OnCompletePurchase -= Load;
        }

        public void Load()
        {
            // Existing elements are destroyed before rebuilding, so a Load after each completed
            // purchase does not duplicate offers.
            foreach (var i in container.GetComponentsInChildren<IAPElement>())
            {
                Destroy(i.gameObject);
            }

            System.Collections.Generic.List<IAPProfile> profiles = null;
            switch (offerType)
            {
                case OfferType.Currency:
                    profiles = PlayerDataManager.GetCurrencyIap();
                    break;
                case OfferType.StarterPack:
                    profiles = PlayerDataManager.GetStarterPackInShop();
                    break;
                case OfferType.None:
                    break;
                default:
                    // An unknown offer type throws here, after the container has already been
                    // cleared.
                    throw new ArgumentOutOfRangeException();
            }

            // OfferType.None ends here, with the container left empty.
            if (profiles == null)
            {
                return;
            }

            foreach (var profile in profiles)
            {
                switch (offerType)
                {
                    case OfferType.Currency:
                        var iapElement = Instantiate(this.element, container);
                        iapElement.Init(profile);
                        iapElement.gameObject.SetActive(true);
                        iapElement.OnClickPurchaseButton += ElementOnClickPurchaseButton;
                        break;
                    case OfferType.StarterPack:
                        // Tier 1 packs use the regular prefab; tier 2, 3 or any other tier uses
                        // elementGold.
                        if (profile.AipModel.Tier == 1)
                        {
                            var starterPackElement = Instantiate(element, container);
                            starterPackElement.InitStarterPack(profile);
                            starterPackElement.gameObject.SetActive(true);
                            starterPackElement.OnClickPurchaseButton += ElementOnClickPurchaseButton;
                        }
                        else
                        {
                            var StarterPackGOld = Instantiate(elementGold, container);
                            StarterPackGOld.InitStarterPack(profile);
                            StarterPackGOld.gameObject.SetActive(true);
                            StarterPackGOld.OnClickPurchaseButton += ElementOnClickPurchaseButton;
                        }
                        break;

                    case OfferType.None:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public void UpdateUI()
        {
            var iapElements = GetComponentsInChildren<IAPElement>();
            foreach (var iapElement in iapElements)
            {
                iapElement.UpdateUI();
            }
        }

        private void ElementOnClickPurchaseButton(IAPElement element)
        {
            loaderJob = new LoaderJob(
                false,
                $"Processing...",
                10,
                "Error@UIText");
           LoaderScreenController.AddJob(loaderJob);
        }

        private void OnFailedPurchase(Product arg0, PurchaseFailureReason arg1)
        {
            // Failure and success both clear the overlay and refresh the elements; the list itself
            // is rebuilt only through IAPListenerAdapter on completion.
            LoaderScreenController.RemoveJob(loaderJob);
            UpdateUI();
        }

        private void OnCompletePurchase(Product arg0)
        {
            LoaderScreenController.RemoveJob(loaderJob);
            UpdateUI();
        }
    }
}
