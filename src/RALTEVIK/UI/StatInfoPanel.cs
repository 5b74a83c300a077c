/*
 * Builds the list of stat rows for the configured stat categories and runs the shared fast-upgrade
 * button during a stat training. Init destroys the old rows and creates one StatInfoElement per
 * matching profile in index order. It also reads the remaining training time and shows the
 * fast-upgrade price and currency icon. Update counts that time down, shows the button only while
 * time remains, and ends the training once when it reaches zero.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Profiles.Stats;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class StatInfoPanel : MonoBehaviour
    {
        [Space]
        [SerializeField]
        private StatInfoElement statInfoElementPrefab;
        
        [SerializeField]
        private RectTransform container;

        [SerializeField]
        private Button fastUpgradeButton;
        [SerializeField]
        private Text fastUpgradeCostText;
        [SerializeField]
        private Image fastUpgradesImage;
        [SerializeField]
        private List<StatsCategories> category = new List<StatsCategories>();
        /// <summary>
        /// Remaining training seconds, counted down by frame time. statInTraining marks that a
        /// training was running when Init read this value.
        /// </summary>
        private double currentStatTrainingTime;
        private bool statInTraining;

        private void Awake()
        {
            this.fastUpgradeButton.onClick.AddListener(this.FastUpgradeButton_OnClick);
        }

        private void OnEnable()
        {
            this.Init();
        }

        private void Update()
        {
            if (this.currentStatTrainingTime > 0)
            {
                this.fastUpgradeButton.gameObject.SetActive(true);
                this.currentStatTrainingTime -= Time.deltaTime;
            }
            else
            {
                this.fastUpgradeButton.gameObject.SetActive(false);

                // Clearing the flag after the call keeps EndStatTraining(false) from running again
                // on later frames while the time stays at zero.
                if (this.statInTraining)
                {
                    PlayerDataManager.EndStatTraining(false);
                    this.statInTraining = false;
                }
            }
        }

        private void FastUpgradeButton_OnClick()
        {
            // The price is a currency type (First) and an amount (Second). The purchase happens
            // only when the wallet holds at least that amount.
            var statsUpgradesPrice = PlayerDataManager.GetPlayerAvatar(0).GetStatsUpgradePrice();
            
            var currencyAmount = PlayerDataManager.GetPlayerAvatar(0).Avatar.Wallet.GetCurrencyAmount(statsUpgradesPrice.Price.First);
            if (currencyAmount >= statsUpgradesPrice.Price.Second)
            {
                PlayerDataManager.RemoveCurrency(statsUpgradesPrice.Price.First, statsUpgradesPrice.Price.Second);
                PlayerDataManager.EndStatTraining(true);
            }
            // Init runs whether or not the purchase went through, so the rows and the timer always
            // reflect the current data.
            this.Init();
        }

        public void Init()
        {
            // Rows are found among the container's children, so anything placed under it as a
            // StatInfoElement is removed too.
            var oldElements = this.container.GetComponentsInChildren<StatInfoElement>();
            foreach (var oldElement in oldElements)
            {
                Destroy(oldElement.gameObject);
            }
            
           var stats = EntityProfilesDb.GetProfiles<StatProfileBase>().OrderBy(x => x.Stat.StatModelProperty.Index);

            foreach (var stat in stats)
            {
                // Only stats whose category index is in the serialized list get a row. An empty
                // list shows no rows.
                if (this.category.Contains(stat.Stat.StatModelProperty.Index))
                {
                    var element = Instantiate(this.statInfoElementPrefab, this.container);
                    element.gameObject.SetActive(true);
                    element.Init(stat);
                }
            }

            this.currentStatTrainingTime = PlayerDataManager.GetStatTrainigElapsedTime();
            this.statInTraining = this.currentStatTrainingTime > 0;
            
            var price = PlayerDataManager.GetPlayerAvatar(0).GetStatsUpgradePrice();
            this.fastUpgradeCostText.text = price.Price.Second.ToString();
            // First throws if no currency profile exists for the price's currency type.
            var currencyProfile = EntityProfilesDb.GetProfiles<CurrencyProfile>().First(x => x.Currency.CurrencyType == price.Price.First);
            this.fastUpgradesImage.sprite = currencyProfile.GetSprite(PeldaTia.Framework.Data.Properties.SpriteUsageTypes.StoreUI);
        }
    }
}
