/*
 * Shows one shop offer and wires its buy button in one of two modes, chosen by AipModel.Currency.
 * With Currency.None the offer is a store product: the element gets an IAPButton for the product
 * id, and the buy button drives this object's Button. Otherwise the price is paid in in-game
 * currency, and PurchaseButton_OnClick spends it and grants the reward profile directly. Init
 * prepares regular offers, and InitStarterPack prepares starter packs with extra reward rows. For
 * store offers a click raises OnClickPurchaseButton, so a list can show a loader while the
 * purchase runs.
 */
using System;
using System.Linq;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Data.Profiles.Store;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;


namespace RALTEVIK.UI.Bank
{
    public class IAPElement : MonoBehaviour
    {
        /// <summary>
        /// Fetched from, or added to, this GameObject only in store mode.
        /// </summary>
        private IAPButton iapButton;
        [SerializeField] private Image icon;
        [SerializeField] private Text name;
        [SerializeField] private Text decription;
        [SerializeField] private Text amount;
        [SerializeField] private Text costText;
        [SerializeField] private Image currencyIcon;
        [SerializeField] private Button buyButton;
        [SerializeField] private Text goldAmount;

        [SerializeField] private RewardElement rewardElementUI;
        [SerializeField] private GameObject containerRewardElement;


        private IAPProfile profile;
        /// <summary>
        /// Looked up from AipModel.RewardProfileId during initialisation and used again when a
        /// currency purchase is granted.
        /// </summary>
        private RewardProfileBase rewardProfile;
        public IAPProfile Profile => profile;

        public Button BuyButton => buyButton;

        public event Action<IAPElement> OnClickPurchaseButton;
        private void Update()
        {
            // Only currency offers are greyed out here. For example, a cost of 50 with 40 held
            // disables the button, and it re-enables on the first frame the balance reaches 50.
            if (profile.AipModel.Currency != Currency.None)
            {
                buyButton.interactable = PlayerDataManager.GetCurrency(profile.AipModel.Currency) >=
                                     profile.AipModel.AmountCurrency;
            }
        }
        /// <summary>
        /// Fills the display and then wires the buy button. It can run again on the same element,
        /// so each wiring first removes listeners this class may have added earlier.
        /// </summary>
        public void Init(IAPProfile profile)
        {
            this.profile = profile;
            icon.sprite = profile.GetSprite(SpriteUsageTypes.StoreUI);
            if (name)
            {
                name.text = profile.GetLocalizedName();
            }

            if (decription)
            {
                decription.text = profile.GetLocalizedDescription();
            }
            // Cleared first, so an offer whose rewards hold no currency element shows an empty
            // amount.
            amount.text = string.Empty;
        
            rewardProfile = EntityProfilesDb.GetProfile(profile.AipModel.RewardProfileId) as RewardProfileBase;
        
            // Only the first reward element in the currency category feeds the amount label.
            var amountReward =
                rewardProfile.Reward.Elements.FirstOrDefault(x => x.Category == BonusCategories.Currency);
        
            if (amount && amountReward != null)
            {
                var count = amountReward.GetCount();
                amount.text = count.ToString();
            }

            if (profile.AipModel.Currency == Currency.None)
            {
                iapButton = GetComponent<IAPButton>();
                var btn = GetComponent<Button>();
                // The buy button passes its click on to the Button on this object, so both
                // trigger the same listeners; its own listeners (a panel's close) stay.
                buyButton.onClick.RemoveListener(PurchaseButton_OnClick);
                // Removing before adding leaves exactly one forwarding listener, even after
                // repeated Init calls, and also drops a PurchaseButton_OnClick left by a
                // currency-mode Init.
                buyButton.onClick.RemoveListener(btn.onClick.Invoke);
                buyButton.onClick.AddListener(btn.onClick.Invoke);
                // A store offer can always be tapped, whatever an earlier gem offer left greyed.
                buyButton.interactable = true;
                if (iapButton == null)
                {
                    iapButton = this.gameObject.AddComponent<IAPButton>();
                }
            
                if (costText)
                {
                    iapButton.priceText = costText;
                }

                iapButton.buttonType = IAPButton.ButtonType.Purchase;
                iapButton.productId = profile.AipModel.IapId;
                // New event objects replace any listeners from an earlier Init, so the log
                // callbacks do not pile up.
                iapButton.onPurchaseComplete = new IAPButton.OnPurchaseCompletedEvent();
                iapButton.onPurchaseComplete.AddListener(x =>
                {
                    Debug.Log("Purchase complete.");
                });

                iapButton.onPurchaseFailed = new IAPButton.OnPurchaseFailedEvent();
                iapButton.onPurchaseFailed.AddListener((x, y) =>
                {
                    Debug.Log("Purchase failed.");
                });
            }
            else
            {
                // Without a currency reward, the buy button keeps whatever listeners it already
                // had and the price label is not filled.
                if (amountReward != null)
                {
                    var icon = EntityProfilesDb.GetProfiles<CurrencyProfile>().First(x => x.Currency
                        .CurrencyType == profile.AipModel.Currency).GetSprite(SpriteUsageTypes.CombatUI);
                    currencyIcon.sprite = icon;
                    costText.text = profile.AipModel.AmountCurrency.ToString();
                    // Drops the forwarding set up by a store-mode Init and keeps a single
                    // PurchaseButton_OnClick listener.
                    buyButton.onClick.RemoveListener(GetComponent<Button>().onClick.Invoke);
                    buyButton.onClick.RemoveListener(PurchaseButton_OnClick);
                    buyButton.onClick.AddListener(PurchaseButton_OnClick);
                }
            }

        }

        /// <summary>
        /// Fills a starter-pack offer in the same two modes as Init, and adds the hard-currency
        /// amount and one row per non-currency reward. The object stays inactive while it is
        /// filled, so its Update does not run in between, and it is shown again at the end.
        /// </summary>
        public void InitStarterPack(IAPProfile profile)
        {
            gameObject.SetActive(false);
            this.profile = profile;
            if (icon)
            {
                icon.sprite = profile.GetSprite(SpriteUsageTypes.StoreUI);
            }

            if (name)
            {
                name.text = profile.GetLocalizedName();
            }

            if (decription)
            {
                decription.text = profile.GetLocalizedDescription();
            }

            rewardProfile = EntityProfilesDb.GetProfile(profile.AipModel.RewardProfileId) as RewardProfileBase;
        
            var amountReward =
                rewardProfile.Reward.Elements.FirstOrDefault(x => x.Category == BonusCategories.Currency);
        
            if (amount)
            {
                // The amount label is guarded here as a whole, so starter-pack prefabs without one
                // still work.
                amount.text = string.Empty;

                if (amountReward != null)
                {
                    var count = amountReward.GetCount();
                    amount.text = count.ToString();
                }
            }
        
            if (profile.AipModel.Currency == Currency.None)
            {
                iapButton = GetComponent<IAPButton>();
                var btn = GetComponent<Button>();
                // Assigning the event object itself makes the buy button and this object's Button
                // share one listener list, instead of the forwarding used in Init.
                buyButton.onClick = btn.onClick;
                if (iapButton == null)
                {
                    iapButton = this.gameObject.AddComponent<IAPButton>();
                }
            
                if (costText)
                {
                    iapButton.priceText = costText;
                }

                iapButton.buttonType = IAPButton.ButtonType.Purchase;
                iapButton.productId = profile.AipModel.IapId;
                iapButton.onPurchaseComplete = new IAPButton.OnPurchaseCompletedEvent();
                iapButton.onPurchaseComplete.AddListener(x =>
                {
                    Debug.Log("Purchase complete.");
                });

                iapButton.onPurchaseFailed = new IAPButton.OnPurchaseFailedEvent();
                iapButton.onPurchaseFailed.AddListener((x, y) =>
                {
                    Debug.Log("Purchase failed.");
                });
            }
            else
            {
                if (amountReward != null)
                {
                    var icon = EntityProfilesDb.GetProfiles<CurrencyProfile>().First(x => x.Currency
                        .CurrencyType == profile.AipModel.Currency).GetSprite(SpriteUsageTypes.CombatUI);
                    currencyIcon.sprite = icon;
                    costText.text = profile.AipModel.AmountCurrency.ToString();
                    // Unlike Init, this clears every listener on the buy button, not just those
                    // added by this class.
                    buyButton.onClick.RemoveAllListeners();
                    buyButton.onClick.AddListener(PurchaseButton_OnClick);
                }
            }

            if (goldAmount)
            {
                // Shows the amount of the hard-currency reward from the reward list computed as at
                // level 1.
                var rewardPremiumAmount = rewardProfile.GetReward(1, false).Find(y =>
                        y.Category == BonusCategories.Currency && (EntityProfilesDb.GetProfile((y as CurrencyReward).EntityId) as CurrencyProfile)
                        .Currency.CurrencyType == Currency.Hard);
                goldAmount.text = rewardPremiumAmount.Amount.ToString();
            }
            
            if (rewardElementUI != null && containerRewardElement != null)
            {
                // Rows are made only for non-currency rewards, since currency already appears in
                // the amount and gold labels.
                var rewardListWithoutCurrency =
                    rewardProfile.GetReward(1, false)
                        .FindAll(y => y.Category != BonusCategories.Currency);
                var list = rewardProfile.GetReward(1, false);
            
                // Existing rows are destroyed first, so repeated calls do not duplicate them.
                foreach (var i in containerRewardElement.GetComponentsInChildren<RewardElement>())
                {
                    Destroy(i.gameObject);
                }
            
                foreach (var reward in rewardListWithoutCurrency)
                {
                    var element = Instantiate(rewardElementUI, containerRewardElement.transform)
                        .GetComponent<RewardElement>();
                    element.Init(reward);
                }
            }
            gameObject.SetActive(true);
        }
        public void PurchaseButton_OnClick()
        {
          
            // For currency offers, an insufficient balance does nothing. Otherwise the reward is
            // computed at the avatar's current level (for example, level 7 calls GetReward(7,
            // false)), and the spend and rewards are saved together.
            if (profile.AipModel.Currency != Currency.None)
            {
                if (PlayerDataManager.GetCurrency(profile.AipModel.Currency) >=
                    profile.AipModel.AmountCurrency)
                {
                    PlayerDataManager.RemoveCurrency(profile.AipModel.Currency, profile.AipModel.AmountCurrency);
                    var playerAvatar = PlayerDataManager.GetPlayerAvatar();
                    playerAvatar.AddRewards(rewardProfile.GetReward(playerAvatar.GetCurrentLevel(), false));
                    PlayerDataManager.Save();
                }
            }
            else
            {
                // For store offers the click only raises the event; the purchase itself is left to
                // the IAPButton.
                OnClickPurchaseButton?.Invoke(this);
            }
        }

        /// <summary>
        /// Has no body; InAppsList calls it on each element after each store purchase result.
        /// </summary>
        public void UpdateUI()
        {
            
        }
    
    
    }
}
