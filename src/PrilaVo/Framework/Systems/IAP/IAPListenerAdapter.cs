/*
 * Bridges Unity IAP's IAPListener events to in-game rewards. Purchases that complete while the
 * active scene is "Boot" are queued, and Update retries them every frame until another scene is
 * active. A granted purchase looks up the IAPProfile by store product id and then its reward
 * profile. It computes rewards at avatar 0's level, adds them, records the purchase, saves, raises
 * OnCompletePurchase and shows the reward panel. The product leaves the queue whether or not the
 * lookups succeed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Data.Profiles.Store;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine.Purchasing;

namespace PrilaVo.Framework.Systems.IAP
{
    public class IAPListenerAdapter : UnityEngine.MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so listeners stay attached across instances and must unsubscribe themselves.
        /// </summary>
        public static event Action OnCompletePurchase;

        /// <summary>
        /// Products waiting for a non-Boot scene. Contains checks keep each product in the list at
        /// most once.
        /// </summary>
        private List<Product> purchases = new List<Product>();
        
        private void Awake ()
        {
            var iapListener = FindObjectOfType<IAPListener>();
            // Requires an IAPListener in the scene when this component wakes.
            iapListener.onPurchaseComplete.AddListener(OnPurchaseComplete);
            iapListener.onPurchaseFailed.AddListener(OnPurchaseFailed);
        }

        private void Update()
        {
            // Retries each queued product through OnPurchaseComplete. With two queued products
            // outside Boot, the first frame grants P0 and the index arithmetic exits before P1, so
            // P1 is granted on the next frame. While Boot stays active, each product is re-logged
            // every frame.
            for (var i = 0; i < purchases.Count; i++)
            {
                var product = purchases[i];
                OnPurchaseComplete(product);
                if (!purchases.Contains(product) && i > 0)
                {
                    i--;
                }
            }
        }
             
        public void OnPurchaseComplete(Product product)
        {
            // Rewards are held back while the Boot scene is active, presumably because player data
            // and UI are not ready there.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Boot")
            {
                if (!purchases.Contains(product))
                {
                    purchases.Add(product);
                }
                
                UnityEngine.Debug.Log($"Product {product.definition.id} wait for complete.");
                
                return;
            }
            
            var iap = EntityProfilesDb.GetProfiles<IAPProfile>().FirstOrDefault(x => x.AipModel.IapId == product.definition.id);

            if (iap != null)
            {
                var rewardProfile = EntityProfilesDb.GetProfile(iap.AipModel.RewardProfileId) as RewardProfileBase;

                if (rewardProfile != null)
                {
                    // Rewards scale with the current level of avatar 0.
                    var playerLevel = PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel();
                    var rewards = rewardProfile.GetReward(playerLevel, false);
                    
                    PlayerDataManager.GetPlayerAvatar(0).AddRewards(rewards);
                    PlayerDataManager.Purchase(iap);
                    // Saved before the event and the panel, so listeners observe the persisted
                    // state.
                    PlayerDataManager.Save();

                    OnCompletePurchase?.Invoke();

                    PeldaTia.Features.UI.UIController.ShowRewardPanel(rewards);
                }
                else
                {
                    UnityEngine.Debug.LogError($"Reward Profile with id : {iap.AipModel.IapId} not found in DB.");
                }
            }
            else
            {
                UnityEngine.Debug.LogError($"IAP Profile with iap id : {product.definition.id} not found in DB.");
            }
            
            // Reached after both success and failure, so a product with no matching profile is not
            // retried.
            if (purchases.Contains(product))
            {
                purchases.Remove(product);
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
        }

        /// <summary>
        /// Reports every purchase as complete right away; granting happens through the IAPListener
        /// callback instead.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {

        }
    }
}
