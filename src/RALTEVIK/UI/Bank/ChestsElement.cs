/*
 * Displays one chest, chosen by a fixed id from the profile database, and lets the player pay the
 * chest's opening price to open it at once. Awake wires the force-open button, and OnEnable calls
 * Init, which reads the ChestProfile and fills the sprite, texts and price label. A paid click
 * spends the currency, generates and grants rewards, asks the parent BankScreen to show the reward
 * panel, refreshes the display, saves and then raises OnForceOpenButtonClick. Subclasses can
 * extend the per-frame UpdateUi and override Init and OpenChest.
 */
using System;
using System.Linq;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.Notifies;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.UI;


namespace RALTEVIK.UI.Bank
{
    public class ChestsElement :MonoBehaviour
    {

        [SerializeField] protected AudioClip openClip;
        [SerializeField] protected int chestId;
        [SerializeField] protected Image chestImage;
        [SerializeField] private Button forceOpenButton;
        [SerializeField] private Image forceOpenImage;
        [SerializeField] private Text forceOpenText;
        [SerializeField] protected Text nameText;
        [SerializeField] protected Text descriptionText;
        [SerializeField] protected GameObject descriptionPanel;

        public event System.Action<ChestsElement> OnOpenButtonClick;
        public event System.Action<ChestsElement> OnForceOpenButtonClick;

        protected ChestProfile profile;

        protected float currentPrice;
        protected virtual void OnEnable()
        {
            Init();
        }

        protected virtual void Awake()
        {
            if (forceOpenButton != null)
            {
                forceOpenButton.onClick.AddListener(ForceOpenButton_OnClick);
            }
        }
        protected void Update()
        {
            // Unscaled time keeps the per-frame update advancing even when Time.timeScale is 0.
            UpdateUi(Time.unscaledDeltaTime);
        }


        public virtual void Init()
        {
            profile = EntityProfilesDb.GetProfile(chestId) as ChestProfile;
            chestImage.sprite = profile.GetSprite(SpriteUsageTypes.StoreUI);

            // OpeningPrice pairs a currency type (First) with an amount (Second). The icon comes
            // from the first CurrencyProfile of that type, and LINQ First throws if none matches.
            var price = profile.Chest.OpeningPrice;
            var icon = EntityProfilesDb.GetProfiles<CurrencyProfile>().First(x => x.Currency.CurrencyType == price.First).GetSprite(SpriteUsageTypes.StoreUI);

            nameText.text = profile.GetLocalizedName();
            descriptionText.text = profile.GetLocalizedDescription();

            if (forceOpenButton != null)
            {
                forceOpenButton.gameObject.SetActive(true);
            }

            if (forceOpenImage)
            {
                forceOpenImage.sprite = icon;
            }

            if (forceOpenText)
            {
                forceOpenText.text = price.Second.ToString();
            }

            // Every Init collapses the description panel, including the refresh after opening a
            // chest.
            descriptionPanel.SetActive(false);
        }
        
        protected virtual void UpdateUi(float deltaTime)
        {

        }

        private void ForceOpenButton_OnClick()
        {
            var currency = profile.Chest.OpeningPrice.First;
            // Rounds a fractional price up, so 12.3 becomes 13 and the charge is never below the
            // listed price.
            var amount = Mathf.CeilToInt(profile.Chest.OpeningPrice.Second);
            var playerCurrencyAmount = PlayerDataManager.GetCurrency(currency);
            
            if (playerCurrencyAmount >= amount)
            {
                // Currency is deducted before the chest opens, and the save follows both steps, so
                // a single save stores the spend and the rewards together. Listeners are notified
                // only after saving.
                PlayerDataManager.RemoveCurrency(currency, amount);
                OpenChest();
                PlayerDataManager.Save();
                OnForceOpenButtonClick?.Invoke(this);
            }
            else
            {
                // Reports the shortfall and leaves the balance untouched. For example, a cost of
                // 13 with 5 held reports 8.
                CurrencyNotifyActivator.Trigger(currency, (amount - playerCurrencyAmount));
            }
        }

        protected virtual void OpenChest()
        {
           var rawRewardsList = PlayerDataManager.GenerateChestRewards(profile);
            PlayerDataManager.GetPlayerAvatar().AddRewards(rawRewardsList);
           // Needs a BankScreen among this object's parents. The following Init redraws this
           // element for the next opening.
           GetComponentInParent<BankScreen>().OpenCloseChestRewardPanel();
            Init();
            GameManager.Instance.Audio.PlayClip(openClip);
        }
    }
}
