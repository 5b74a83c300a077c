/*
 * Lets the player spend Iron to give an inventory item experience. In currentSlot.First.Second,
 * Index is the level, First is the current XP and Second is the required XP. Init sizes the iron
 * slider from the wallet and the XP left up to the max level, then shows or hides the controls.
 * The slider and the plus/minus buttons set currentAddIron, and each change previews the reached
 * level on a temporary LevelBase. Upgrading checks Soft and Iron, adds the XP, deducts both
 * currencies, saves, and then runs FusionAnimation, which ends by calling Init again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RALTEVIK.UI;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Data.Profiles.Game;
using PrilaVo.Framework.Profiles.Stats;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.Notifies;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Stats.Data.Leveling;
using UnityEngine;
using UnityEngine.UI;
 

namespace RALTEVIK.UI
{
    public class UpgradeItemPanel : MonoBehaviour
    {
        [SerializeField] private AudioClip upgradeClip;

        [SerializeField] private RectTransform statsContainer;
        [SerializeField] private GameObject statSlotPrefab;
        [SerializeField] private Button upgradeButton;
        [SerializeField] private Image upgradeCostImage;
        [SerializeField] private Text upgradeCostText;
        [SerializeField] private Text currentLeveltext;
        [SerializeField] private Text nextLevelText;

        /// <summary>
        /// Set by Init and read by every other method, so the handlers expect Init to have run
        /// first.
        /// </summary>
        private InventorySlotProperty currentSlot;

        [SerializeField] private ItemDescriptionPanel itemDescriptionPanel;

        [SerializeField] private Slider xpBarSlider;
        [SerializeField] private Image xpBarAddFill;
        [SerializeField] private Slider ironSlider;
        [SerializeField] private Button minusIronButton;
        [SerializeField] private Button plusIronButton;
        [SerializeField] private RectTransform ironPanel;
        [SerializeField] private Text ironAmountText;

        /// <summary>
        /// The amount of Iron currently chosen, and its upper bound as computed in Init.
        /// </summary>
        int currentAddIron;
        int maxAddIron;

        /// <summary>
        /// Captured just before XP is added, so the animation knows the starting level.
        /// </summary>
        int previousXpAmount;
        int previousLevel;

        private List<GameObject> statSlots = new List<GameObject>();
        private LevelBase levelBase = new LevelBase();

        private void Awake()
        {
            // Listeners are registered once here, so Init can run many times without adding
            // duplicate handlers.
            upgradeButton.onClick.AddListener(UpgradeButton_OnClick);

            ironSlider.onValueChanged.AddListener(OnChangeIronSliderValue);
            minusIronButton.onClick.AddListener(MinusIronButton_OnClick);
            plusIronButton.onClick.AddListener(PlusIronButton_OnClick);
        }

        void Update()
        {
             
        }

        public void Init(InventorySlotProperty slot)
        {
            // Turns interaction back on after FusionAnimation disabled it, since the animation
            // ends by calling Init.
            GetComponentInChildren<CanvasGroup>().interactable = true;
            currentSlot = slot;

            // The first preview compares the current level with the next one.
            UpdateItemStats(slot.First.Second.Index, slot.First.Second.Index + 1);

            int currentIron = PlayerDataManager.GetPlayerAvatar().Avatar.Wallet.GetCurrencyAmount(Currency.Iron);
            int currentSoft = PlayerDataManager.GetPlayerAvatar().Avatar.Wallet.GetCurrencyAmount(Currency.Soft);
            double ironToXpRate =
                EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0].Settings.IronToXpConvertRate;

            // This is the Iron needed to finish the current level, rounded up. For example,
            // current XP 30, required 100 and rate 5 give ceil(70/5) = 14.
            float maxAddIronInteger = Mathf.Ceil((currentSlot.First.Second.Second -
                                                  currentSlot.First.Second.First) / (float) ironToXpRate);

            if (currentIron == 0 || currentSoft == 0)
                ironPanel.gameObject.SetActive(false);
            else
                ironPanel.gameObject.SetActive(true);

            ItemProfileBase item = EntityProfilesDb.GetProfile(currentSlot.First.First) as ItemProfileBase;

            LevelProfileBase levelProfiles =
                EntityProfilesDb.GetProfile(item.Item.Fusion.TierUpgradesProfile) as LevelProfileBase;

            levelBase.Init(levelProfiles);
            levelBase.LevelCurrentValue = currentSlot.First.Second.Index;
            levelBase.ExperienceCurrent = currentSlot.First.Second.First;
            levelBase.ExperienceRequired = currentSlot.First.Second.Second;

            // Adds the XP left in the current level to every later level's requirement below
            // MaxLevel. For example, at level 2 with MaxLevel 5, XP 30 and requirements of 100,
            // 150 and 200 for levels 2 to 4, the total is 70 + 150 + 200 = 420.
            int maxAddXp =
                levelProfiles.GetExpRequiredForLevel(levelBase.LevelCurrentValue) -
                levelBase.ExperienceCurrent;

            for (int i = levelBase.LevelCurrentValue + 1; i < levelProfiles.Levels.MaxLevel; i++)
            {
                int req = levelProfiles.GetExpRequiredForLevel(i);
                maxAddXp += req;
            }

            // Converts the XP to Iron, rounding up, and caps it by the wallet. With rate 5, 420 XP
            // needs 84 Iron; a wallet of 50 gives 50.
            maxAddIron = Mathf.Min(currentIron, Mathf.CeilToInt(maxAddXp / (float) ironToXpRate));

            ironSlider.minValue = 0;
            ironSlider.maxValue = maxAddIron;

            // The default choice is enough Iron to fill the current level, or all the player's
            // Iron if they have less, clamped to the slider range.
            if (currentIron >= maxAddIronInteger)
                currentAddIron = (int) maxAddIronInteger;
            else
                currentAddIron = currentIron;
            currentAddIron = Mathf.Clamp(currentAddIron, 0, maxAddIron);
            // Unity's Slider raises onValueChanged when the value actually changes, which runs
            // OnChangeIronSliderValue and refreshes the preview.
            ironSlider.value = currentAddIron;

            // At or above MaxLevel, every upgrade control is hidden and only the stats stay
            // visible.
            if (levelBase.LevelCurrentValue >= levelProfiles.Levels.MaxLevel)
            {
                xpBarSlider.gameObject.SetActive(false);
                ironSlider.gameObject.SetActive(false);
                minusIronButton.gameObject.SetActive(false);
                plusIronButton.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(false);
                ironPanel.gameObject.SetActive(false);
            }
            else
            {
                xpBarSlider.gameObject.SetActive(true);
                ironSlider.gameObject.SetActive(true);
                minusIronButton.gameObject.SetActive(true);
                plusIronButton.gameObject.SetActive(true);
                upgradeButton.gameObject.SetActive(true);
                ironPanel.gameObject.SetActive(true);

                UpdateUpgradeButton();

                // The bar shows the current fraction, and the add fill shows the projected one.
                // For example, (30 + 14 × 5) / 100 fills it completely.
                xpBarSlider.value = (float) currentSlot.First.Second.First / currentSlot.First.Second.Second;
                xpBarAddFill.fillAmount = (float) (currentSlot.First.Second.First + currentAddIron * ironToXpRate) /
                                          currentSlot.First.Second.Second;
            }

            ironAmountText.text = currentAddIron.ToString();
        }

        /// <summary>
        /// Destroys the previous stat rows, then builds a main row (Damage for weapons, Defense for
        /// armor) and one row per stat modifier. Each row shows the value at itemLevel and at
        /// itemNextLevel.
        /// </summary>
        private void UpdateItemStats(int itemLevel, int itemNextLevel)
        {
            currentLeveltext.text = itemLevel.ToString();
            nextLevelText.text = itemNextLevel.ToString();

            EquipmentProfileBase pr = EntityProfilesDb.GetProfile(currentSlot.First.First) as EquipmentProfileBase;

            for (int i = 0; i < statSlots.Count; i++)
            {
                Destroy(statSlots[i]);
            }

            statSlots.Clear();

            // Values come from the first inventory slot whose profile id matches, looked up
            // through the player's inventory.
            InventorySlotProperty inventorySlot =
                PlayerDataManager.GetPlayerAvatar().Unit.Inventory.Inventory.Find(x => x.First.First == pr.Id);

            StatProfileBase statProfile = null;
            GameObject statSlot = Instantiate(statSlotPrefab, statsContainer);

            float currentValue = 0;
            float nextValue = 0;

            if (pr is WeaponProfileBase)
            {
                statProfile = EntityProfilesDb.GetProfiles<StatProfileBase>()
                    .First(x => x.Stat.StatModelProperty.First == StatTypes.Damage);
                currentValue = inventorySlot.First.GetStatCurrentValue(
                    (pr as WeaponProfileBase).Weapon.Damage.Index, itemLevel, true);
                nextValue = inventorySlot.First.GetStatCurrentValue(
                    (pr as WeaponProfileBase).Weapon.Damage.Index, itemNextLevel, true);
            }
            else if (pr is ArmorProfileBase)
            {
                statProfile = EntityProfilesDb.GetProfiles<StatProfileBase>()
                    .First(x => x.Stat.StatModelProperty.First == StatTypes.Defense);
                currentValue = inventorySlot.First.GetStatCurrentValue(
                    (pr as ArmorProfileBase).Armor.Defense.Index, itemLevel, true);
                nextValue = inventorySlot.First.GetStatCurrentValue(
                    (pr as ArmorProfileBase).Armor.Defense.Index, itemNextLevel, true);
            }

            statSlot.GetComponentInChildren<Image>().sprite =
                statProfile.GetSprite(SpriteUsageTypes.StoreUI);
            statSlot.transform.Find("Name").GetComponent<Text>().text = statProfile.GetLocalizedName();
            statSlot.transform.Find("CurrentValue").GetComponent<Text>().text = currentValue.ToString("0");
            statSlot.transform.Find("NextValue").GetComponent<Text>().text = nextValue.ToString("0");

            statSlots.Add(statSlot);
            statSlot.gameObject.SetActive(true);

            foreach (var statModifier in pr.Item.StatModifiers)
            {
                statSlot = Instantiate(statSlotPrefab, statsContainer);
                statProfile = EntityProfilesDb.GetProfiles<StatProfileBase>()
                    .First(x => x.Stat.StatModelProperty.First == statModifier.Index);

                // Absolute and AbsoluteTotal modifiers are flagged, and the flag is passed on to
                // GetStatCurrentValue.
                var abs = statModifier.First == StatModifierType.Absolute ||
                           statModifier.First == StatModifierType.AbsoluteTotal;

                currentValue = inventorySlot.First.GetStatCurrentValue(statModifier.Second, itemLevel, abs);
                nextValue = inventorySlot.First.GetStatCurrentValue(statModifier.Second, itemNextLevel, abs);

                statSlot.GetComponentInChildren<Image>().sprite =
                    statProfile.GetSprite(SpriteUsageTypes.StoreUI);

                // Percentage modifiers are stored as fractions and shown times 100; for example,
                // 0.15 is shown as "15 %".
                if (statModifier.First == StatModifierType.PercentBase ||
                    statModifier.First == StatModifierType.PercentTotal)
                {
                    statSlot.transform.Find("Name").GetComponent<Text>().text = statProfile.GetLocalizedName();
                    statSlot.transform.Find("CurrentValue").GetComponent<Text>().text =
                        string.Format("{0:0} %", currentValue * 100);
                    statSlot.transform.Find("NextValue").GetComponent<Text>().text =
                        string.Format("{0:0} %", nextValue * 100);
                }
                else
                {
                    statSlot.transform.Find("Name").GetComponent<Text>().text = statProfile.GetLocalizedName();
                    statSlot.transform.Find("CurrentValue").GetComponent<Text>().text = currentValue.ToString("0");
                    statSlot.transform.Find("NextValue").GetComponent<Text>().text = nextValue.ToString("0");
                }

                statSlots.Add(statSlot);
                statSlot.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Price is Iron × IronToXpConvertRate × ItemXpCost; for example, 14 × 5 × 2 = 140 Soft.
        /// The upgrade needs enough Soft and enough Iron. Otherwise the notification reports price
        /// minus the Soft balance.
        /// </summary>
        private void UpgradeButton_OnClick()
        {
            GameSettingsProfile gameSettingsProfile =
                EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0];

            double price = currentAddIron * gameSettingsProfile.Settings.IronToXpConvertRate *
                           gameSettingsProfile.Settings.ItemXpCost;

            if (PlayerDataManager.GetCurrency(Currency.Soft) >= price &&
                PlayerDataManager.GetCurrency(Currency.Iron) >= currentAddIron)
            {
                // Level and XP are recorded before AddXp changes the slot.
                previousLevel = currentSlot.First.Second.Index;
                previousXpAmount = currentSlot.First.Second.First;

                // The added XP is truncated to an integer; for example, 3 Iron at rate 2.5 adds 7
                // XP.
                currentSlot.First.AddXp(
                    (int) (currentAddIron * gameSettingsProfile.Settings.IronToXpConvertRate));

                EquipmentSlotProperty equipmentSlot =
                    PlayerDataManager.GetPlayerAvatar().GetEquipmentSlot(currentSlot);

                // The description and the equipment are refreshed after AddXp, so they use the
                // upgraded item.
                itemDescriptionPanel.Init(currentSlot, true);
                PlayerDataManager.GetPlayerAvatar().SetEquipment(equipmentSlot.First, currentSlot.Index);
                // The price is truncated to an integer before it is deducted, and Save runs after
                // both deductions.
                PlayerDataManager.RemoveCurrency(Currency.Soft, (int) price);
                PlayerDataManager.RemoveCurrency(Currency.Iron, currentAddIron);
                PlayerDataManager.Save();
                // The animation receives the level and XP after the upgrade, which it compares
                // with previousLevel.
                StartCoroutine(FusionAnimation(previousLevel, currentSlot.First.Second.Index,
                    currentSlot.First.Second.First, currentSlot.First.Second.Second));

                GameManager.Instance.Audio.PlayClip(upgradeClip);
            }
            else
            {
                CurrencyNotifyActivator.Trigger(Currency.Soft,
                    (int) price - PlayerDataManager.GetCurrency(Currency.Soft));
            }
        }

        /// <summary>
        /// Shows the Soft cost of the current choice and hides the button when no Iron can be
        /// added. Only Iron decides whether the button is interactable; Soft is checked when it is
        /// clicked.
        /// </summary>
        private void UpdateUpgradeButton()
        {
            GameSettingsProfile gameSettingsProfile =
                EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0];

            double price = currentAddIron * gameSettingsProfile.Settings.IronToXpConvertRate *
                           gameSettingsProfile.Settings.ItemXpCost;

            int currentSoft =
                PlayerDataManager.GetPlayerAvatar().Avatar.Wallet.GetCurrencyAmount(Currency.Soft);

            if (maxAddIron <= 0)
                upgradeButton.gameObject.SetActive(false);
            else
                upgradeButton.gameObject.SetActive(true);

            CurrencyProfile currencyProfile = EntityProfilesDb.GetProfiles<CurrencyProfile>()
                .First(x => x.Currency.CurrencyType == Currency.Soft);
            
            upgradeCostImage.sprite = currencyProfile.GetSprite(SpriteUsageTypes.StoreUI);
            upgradeCostText.text = price.ToString("0");

            if (PlayerDataManager.GetCurrency(Currency.Iron) >= currentAddIron)
                upgradeButton.interactable = true;
            else
                upgradeButton.interactable = false;
        }

        /// <summary>
        /// The slider value is truncated to whole Iron. The preview runs on a new LevelBase, so the
        /// slot and levelBase stay unchanged until the upgrade.
        /// </summary>
        private void OnChangeIronSliderValue(float val)
        {
            currentAddIron = (int) val;
            ironAmountText.text = currentAddIron.ToString();

            LevelBase tempLevel = new LevelBase();
            ItemProfileBase item = EntityProfilesDb.GetProfile(currentSlot.First.First) as ItemProfileBase;
            LevelProfileBase levelProfiles =
                EntityProfilesDb.GetProfile(item.Item.Fusion.TierUpgradesProfile) as LevelProfileBase;
            tempLevel.Init(levelProfiles);
            tempLevel.LevelCurrentValue = currentSlot.First.Second.Index;
            tempLevel.ExperienceCurrent = currentSlot.First.Second.First;
            tempLevel.ExperienceRequired = currentSlot.First.Second.Second;

            double ironToXpRate =
                EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0].Settings.IronToXpConvertRate;

            double addXp = currentAddIron * ironToXpRate;
            // The level reached after ModifyExp is used as the "next" level in the stat rows.
            tempLevel.ModifyExp((int) addXp);

            UpdateUpgradeButton();
            UpdateItemStats(currentSlot.First.Second.Index, tempLevel.LevelCurrentValue);
            UpdateAddXpSlider();
        }

        private void UpdateAddXpSlider()
        {
            double ironToXpRate =
                EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0].Settings.IronToXpConvertRate;

            xpBarAddFill.fillAmount = (float) (currentSlot.First.Second.First + currentAddIron * ironToXpRate) /
                                      currentSlot.First.Second.Second;
        }

        private void PlusIronButton_OnClick()
        {
            // The plus button stops at maxAddIron, which is also the slider's maximum.
            if (currentAddIron < maxAddIron)
            {
                currentAddIron++;
                ironSlider.value = currentAddIron;
            }
        }

        private void MinusIronButton_OnClick()
        {
            // The minus button stops at 1, though the slider itself can still be dragged to 0.
            if (currentAddIron > 1)
            {
                currentAddIron--;
                ironSlider.value = currentAddIron;
            }
        }

        /// <summary>
        /// Blocks input, then fills the bar once for each gained level, rebuilding the stats after
        /// each fill and resetting the bar to 0. It then grows the bar to the final XP fraction and
        /// calls Init to re-read the slot and re-enable input. The speed scales with the levels
        /// gained; for example, 2 levels fill at 1.2 bar widths per second.
        /// </summary>
        IEnumerator FusionAnimation(int prevLevel, int nextLevel, float currentXp, float requiredXp)
        {
            GetComponentInChildren<CanvasGroup>().interactable = false;
            float newLevelSliderValue = currentXp / requiredXp;
            int gainedLevels = nextLevel - prevLevel;
            if (gainedLevels > 0)
                for (int i = 0; i < gainedLevels; i++)
                {
                    while (xpBarSlider.value < 0.99f)
                    {
                        xpBarSlider.value = Mathf.MoveTowards(xpBarSlider.value, 1, 0.6f * Time.deltaTime *
                            gainedLevels);
                        yield return new WaitForEndOfFrame();
                    }

                    UpdateItemStats(prevLevel + i + 1, nextLevel);
                    xpBarSlider.value = 0;
                }

            // After any level-ups the bar starts from 0. With no level gained it continues from
            // its current value up to the new fraction.
            while (xpBarSlider.value < newLevelSliderValue)
            {
                xpBarSlider.value = Mathf.MoveTowards(xpBarSlider.value, newLevelSliderValue, 0.6f * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }

            Init(currentSlot);

            yield return null;
        }
    }
}
