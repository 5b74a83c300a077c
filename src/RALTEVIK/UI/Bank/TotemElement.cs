/*
 * Shows one totem in the bank UI and lets the player buy or activate it. Init must run first: it
 * stores the profile, caches the player's inventory slot for it and fills the fixed parts (sprite,
 * price, name, description, stat gain), then UpdateUi refreshes the parts that change. The button
 * handlers wired in Awake change player data through PlayerDataManager, save, and call UpdateUi
 * again so the count, the activate button and the activations text match the new state. The cached
 * slot is shared by the count text, activation and purchase.
 */
using System;
using System.Linq;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Profiles.Stats;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using PrilaVo.Framework.Systems.Notifies;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

namespace RALTEVIK.UI.Bank
{
    public class TotemElement : MonoBehaviour
    {

        [SerializeField] private AudioClip buyClip;

        [SerializeField] private AudioClip activateClip;

        [SerializeField] private Image totemImage;

        [SerializeField] private Button buyButton;

        [SerializeField] private Button activateButton;

        [SerializeField] private Image activatedPanel;

        [SerializeField] private Text activationsAmountText;

        [SerializeField] private Image currencyImage;

        [SerializeField] private Text costText;

        [SerializeField] private Text countText;

        [SerializeField] private Image statGainImage;

        [SerializeField] private Text statGainText;

        [SerializeField] private Button showDescriptionButton;

        [SerializeField] private Transform descriptionPanel;

        [SerializeField] private Text nameText;

        [SerializeField] private Text description;

        private TotemProfile totemProfile;

        public TotemProfile TotemProfile
        {
            get
            {
                return totemProfile;
            }
        }


        /// <summary>
        /// Inventory slot of the first player avatar for this totem; First holds the item and
        /// Second the owned count. It is null while the player has never had the totem, so readers
        /// check for null and BuyButton_OnClick looks it up again after a purchase.
        /// </summary>
        private InventorySlotProperty totemSlot;

        /// <summary>
        /// Listeners are added once here rather than in Init, so calling Init again on the same
        /// element does not add more handlers.
        /// </summary>
        private void Awake()
        {
            if (buyButton)
            {
                buyButton.onClick.AddListener(BuyButton_OnClick);
            }
            if (activateButton)
            {
                activateButton.onClick.AddListener(ActivateButton_OnClick);
            }
            if (showDescriptionButton)
            {
                showDescriptionButton.onClick.AddListener(ShowDescriptionButton_OnClick);
            }
        }

        public void Init(TotemProfile totem)
        {
            totemProfile = totem;
            totemImage.sprite = totem.GetSprite(SpriteUsageTypes.StoreUI);
            totemSlot = PlayerDataManager.GetPlayerAvatar(0).GetInventorySlot(totem);
            // Price is a pair: First is the currency type, Second the amount. First throws if no
            // currency profile matches that type.
            var currency = EntityProfilesDb.GetProfiles<CurrencyProfile>()
                .First(x => x.Currency.CurrencyType == totemProfile.Store.Price.First);
            if (currencyImage)
            {
                currencyImage.sprite = currency.GetSprite(SpriteUsageTypes.StoreUI);
            }
            if (costText)
            {
                costText.text = totemProfile.Store.Price.Second.ToString();
            }
            if (nameText)
            {
                nameText.text = totemProfile.GetLocalizedName();
            }
            if (description)
            {
                description.text = totem.GetLocalizedDescription();
            }
            if (statGainImage)
            {
                var statModifierType = totemProfile.Totem.Modifier.Index;
                // Finds the stat profile whose stat index equals the modifier's index, to show
                // that stat's icon; First throws if none matches.
                var statProfile = EntityProfilesDb.GetProfiles<StatProfileBase>().First(x => x.Stat.StatModelProperty.First == statModifierType);
                statGainImage.sprite = statProfile.GetSprite(SpriteUsageTypes.StoreUI);
            }
            if (statGainText)
            {
                var statModifierType = totemProfile.Totem.Modifier.First;
                var value = totemProfile.Totem.Modifier.Second;
                // Percent modifiers are stored as fractions: 0.15 becomes (int)15 and shows
                // "+15%". Absolute ones are truncated, so 12.7 shows "+12". An unknown modifier
                // type throws, which stops Init before UpdateUi.
                switch (statModifierType)
                {
                    case StatModifierType.AbsoluteBase:
                        statGainText.text = string.Format("+{0}", (int)value);
                        break;
                    case StatModifierType.AbsoluteTotal:
                        statGainText.text = string.Format("+{0}", (int)value);
                        break;
                    case StatModifierType.PercentBase:
                        statGainText.text = string.Format("+{0}%", (int)(value * 100));
                        break;
                    case StatModifierType.PercentTotal:
                        statGainText.text = string.Format("+{0}%", (int)(value * 100));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            UpdateUi();
        }

        /// <summary>
        /// Refreshes the state that purchase and activation change; Init and both click handlers
        /// end here.
        /// </summary>
        private void UpdateUi()
        {
            UpdateAmountText();
            UpdateActiveButton();
            UpdateActivationsAmountText();
        }

        /// <summary>
        /// An active totem hides the activate button and shows the activated panel; otherwise the
        /// button is shown but clickable only when the player owns at least one totem.
        /// </summary>
        private void UpdateActiveButton()
        {
            var isActive = PlayerDataManager.IsTotemActive(TotemProfile);
            if (isActive)
            {
                if (activateButton != null)
                {
                    activateButton.gameObject.SetActive(false);
                    activateButton.interactable = false;
                }
                if (activatedPanel != null)
                {
                    activatedPanel.gameObject.SetActive(true);
                }
            }
            else
            {
                if (activateButton != null)
                {
                    var isEnough = PlayerDataManager.GetTotemsCount(TotemProfile) > 0;
                    activateButton.gameObject.SetActive(true);
                    activateButton.interactable = isEnough;
                }
                if (activatedPanel != null)
                {
                    activatedPanel.gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Shows the owned count from the cached slot, or clears the text when there is no slot
        /// yet.
        /// </summary>
        private void UpdateAmountText()
        {
            if (totemSlot != null)
            {
                if (countText)
                {
                    countText.text = totemSlot.Second.ToString();
                }
            }
            else if (countText)
            {
                countText.text = string.Empty;
            }
        }

        /// <summary>
        /// Writes the localized active label and the remaining activations only while the totem is
        /// active; when inactive the text is left as it was.
        /// </summary>
        private void UpdateActivationsAmountText()
        {
            var isActive = PlayerDataManager.IsTotemActive(TotemProfile);
            if (!isActive)
            {
                return;
            }
            var activationsLeft = PlayerDataManager.GetTotemActivationsLeft(TotemProfile);
            activationsAmountText.text = string.Format("{0} {1}", LocalizationManager.GetTranslation("active@button"), activationsLeft);
        }

        private void ActivateButton_OnClick()
        {
            // Needs a cached slot holding at least one totem; one is taken from the inventory
            // before activation, then the data is saved.
            if (totemSlot != null && totemSlot.Second > 0)
            {
                PlayerDataManager.RemoveItem(totemSlot.First.GetItemProfile(), 1);
                PlayerDataManager.ActivateTotem(totemProfile);
                PlayerDataManager.Save();
                UpdateUi();
                GameManager.Instance.Audio.PlayClip(activateClip);
            }
        }

        private void BuyButton_OnClick()
        {
            // Currency is checked before any change, so a failed purchase leaves player data
            // untouched.
            var playerCurrencyAmount = PlayerDataManager.GetCurrency(totemProfile.Store.Price.First);
            if (playerCurrencyAmount >= totemProfile.Store.Price.Second)
            {
                PlayerDataManager.RemoveCurrency(totemProfile.Store.Price.First, totemProfile.Store.Price.Second);
                PlayerDataManager.AddItem(totemProfile, 1);
                PlayerDataManager.TriggerBuyItemEvent(totemProfile, 1);
                PlayerDataManager.Save();
                // The slot may only exist after the first AddItem, so it is looked up here to let
                // the count text show it.
                if (totemSlot == null)
                {
                    totemSlot = PlayerDataManager.GetPlayerAvatar(0).GetInventorySlot(TotemProfile);
                }
                UpdateUi();
                GameManager.Instance.Audio.PlayClip(buyClip);
            }
            else
            {
                // Reports the shortfall: a price of 100 with 70 held triggers a notice for 30.
                CurrencyNotifyActivator.Trigger(totemProfile.Store.Price.First, totemProfile.Store.Price.Second - playerCurrencyAmount);
            }
        }

        private void ShowDescriptionButton_OnClick()
        {
            if (descriptionPanel != null)
            {
                // Each click flips the panel between shown and hidden.
                descriptionPanel.gameObject.SetActive(!descriptionPanel.gameObject.activeSelf);
            }
        }
    }
}
