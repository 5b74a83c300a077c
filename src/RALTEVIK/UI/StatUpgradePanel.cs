/*
 * Runs the stat upgrade panel. Child StatUpgradeUISlot components collect points to add. The
 * upgrade button turns them into a timed training saved through PlayerDataManager, with an end
 * time taken from the server clock. Update counts the remaining time down, shows the timer and the
 * fast-upgrade button while it runs, and otherwise shows revert and upgrade whenever any slot
 * holds points. It ends the training once when the countdown reaches zero. The fast upgrade spends
 * currency to end the training at once, and shows a currency notice when the player cannot afford
 * it.
 */
using System;
using System.Linq;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.Notifies;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class StatUpgradePanel : MonoBehaviour
    {
        [SerializeField]
        private Button revertButton;
        [SerializeField]
        private Button upgradeButton;
        [SerializeField]
        private Button fastUpgradeButton;
        [SerializeField]
        private Image fastUpgradesImage;
        [SerializeField]
        private Text fastUpgradeCostText = null;
        [SerializeField]
        private Text timerText;
        [SerializeField]
        private GameObject statPointsPanel;

        /// <summary>
        /// Despite the name, this holds the seconds still remaining in the training. It is reduced
        /// by frame time in Update.
        /// </summary>
        private float elapsedTime;

        /// <summary>
        /// Marks a training started or found running. It lets Update end that training exactly once
        /// when the countdown reaches zero.
        /// </summary>
        private bool trainingInProgress;

        /// <summary>
        /// Static, so it is shared by every panel. When true, the fast upgrade still needs enough
        /// currency but does not remove it.
        /// </summary>
        public static bool tutorialMode = false;
        
        public bool TrainingInProgress => this.trainingInProgress;

        /// <summary>
        /// Cached in Awake for the point checks and the change events. The other handlers query the
        /// children again each time.
        /// </summary>
        private StatUpgradeUISlot[] slots;
        private bool hasPointsInSlots;

        private void OnEnable()
        {
            this.elapsedTime = (float)PlayerDataManager.GetStatTrainigElapsedTime();

            this.trainingInProgress = this.elapsedTime > 0;

            // When this call returns true, the panel treats the training as already finished. It
            // drops the countdown and clears the slots without calling EndStatTraining here.
            if (PlayerDataManager.CheckTrainingStatus())
            {
                this.elapsedTime = 0;
                this.trainingInProgress = false;

                var statsUpgradeUISlots = this.GetComponentsInChildren<StatUpgradeUISlot>();
                foreach (var statUpgradeSlot in statsUpgradeUISlots)
                {
                    statUpgradeSlot.Reset(false);
                }
            }

            this.UpdateButtons();
        }

        private void Awake()
        {
            this.revertButton.onClick.AddListener(this.RevertButton_OnClick);
            this.upgradeButton.onClick.AddListener(this.UpgradeButton_OnClick);
            this.fastUpgradeButton.onClick.AddListener(this.FastUpgradeButton_OnClick);

            this.slots = this.GetComponentsInChildren<StatUpgradeUISlot>();
            foreach (var statUpgradeUISlot in this.slots)
            {
                statUpgradeUISlot.OnChangeValue += this.SlotOnChangeValue;
            }
        }

        private void Update()
        {
            if (this.elapsedTime > 0)
            {
                this.timerText.enabled = true;
                
                this.elapsedTime -= Time.deltaTime;
                var time = TimeSpan.FromSeconds(this.elapsedTime);
                // The label is looked up each frame, then the remaining time is appended as hours,
                // minutes and seconds.
                this.timerText.text = LocalizationUtility.GetText("TraneAfter@UIText") + $" {time.Hours:00}:{time.Minutes:00}:{time.Seconds:00}";

                this.revertButton.gameObject.SetActive(false);
                this.upgradeButton.gameObject.SetActive(false);
                this.fastUpgradeButton.gameObject.SetActive(true);
            }
            else
            {
                this.timerText.enabled = false;

                // The slots are polled every frame, so revert and upgrade follow slot changes even
                // without a change event.
                this.hasPointsInSlots = this.GetSlotsPoints();
                
                this.revertButton.gameObject.SetActive(this.hasPointsInSlots);
                this.upgradeButton.gameObject.SetActive(this.hasPointsInSlots);
                this.fastUpgradeButton.gameObject.SetActive(false);

                statPointsPanel.SetActive(true);
                // Only the first frame at zero after a training ends it and clears the slots.
                // Later frames skip this block.
                if (this.trainingInProgress)
                {
                    PlayerDataManager.EndStatTraining(false);
                    this.trainingInProgress = false;

                    var statsUpgradeUISlots = this.GetComponentsInChildren<StatUpgradeUISlot>();
                    foreach (var statUpgradeSlot in statsUpgradeUISlots)
                    {
                        statUpgradeSlot.Reset(false);
                    }
                }
            }
            
            // Whatever the branch above set, statPointsPanel ends each frame shown only while
            // Stats currency remains.
            var points = PlayerDataManager.GetPlayerAvatar(0).Avatar.Wallet.GetCurrencyAmount(Currency.Stats);
            statPointsPanel.SetActive(points>0);
        }

        private void UpdateButtons()
        {
            var price = PlayerDataManager.GetPlayerAvatar(0).GetStatsUpgradePrice();
            this.fastUpgradeCostText.text = price.Price.Second.ToString();
            var currencyProfile = EntityProfilesDb.GetProfiles<CurrencyProfile>().First(x => x.Currency.CurrencyType == price.Price.First);
            this.fastUpgradesImage.sprite = currencyProfile.GetSprite(PeldaTia.Framework.Data.Properties.SpriteUsageTypes.StoreUI);
        }

        private void SlotOnChangeValue(StatUpgradeUISlot obj)
        {
            // Only the revert button is updated here. The upgrade button catches up in the next
            // Update.
            this.revertButton.gameObject.SetActive(this.GetSlotsPoints());
        }

        private bool GetSlotsPoints()
        {
            var hasPoints = false;

            foreach (var statUpgradeSlot in this.slots)
            {
                if (statUpgradeSlot.CurrentAddPoints > 0)
                {
                    hasPoints = true;
                    break;
                }
            }

            return hasPoints;
        }

        private void RevertButton_OnClick()
        {
            var statsUpgradeUISlots = this.GetComponentsInChildren<StatUpgradeUISlot>();
            foreach (var statUpgradeSlot in statsUpgradeUISlots)
            {
                statUpgradeSlot.Reset(true);
            }
        }

        /// <summary>
        /// Does nothing when no slot holds points. Otherwise it saves the training, refreshes the
        /// price display and lets every slot redraw from the new data.
        /// </summary>
        private void UpgradeButton_OnClick()
        {
            if (!this.GetSlotsPoints())
                return;

            this.trainingInProgress = true;
            this.SetUpgrades();

            this.UpdateButtons();

            var statsUpgradeUISlots = this.GetComponentsInChildren<StatUpgradeUISlot>();
            foreach (var statUpgradeSlot in statsUpgradeUISlots)
            {
                statUpgradeSlot.UpdateSlot();
            }
        }

        private void SetUpgrades()
        {
            var statUpgradeUISlots = this.GetComponentsInChildren<StatUpgradeUISlot>();

            var upgrades = new PeldaTia.Framework.Data.Properties.Stats.StatsUpgradesProperty();

            foreach (var statUpgradeUiSlot in statUpgradeUISlots)
            {
                // Every slot is recorded, including slots with zero points.
                upgrades.Add(statUpgradeUiSlot.StatProfile.Id, statUpgradeUiSlot.CurrentAddPoints);
            }

            // The end time comes from the server clock plus the training length. For example,
            // 10:00:00 plus 3600 seconds ends at 11:00:00. It is stored as a "G"-formatted string.
            var endUpgradeTime = PlayFabLogin.ServerDateTime + TimeSpan.FromSeconds(PlayerDataManager.GetStatTrainingTime());
            upgrades.EndUpgradeDateTime = endUpgradeTime.ToString("G");
            PlayerDataManager.SetStatsUpgrades(upgrades);

            PlayerDataManager.Save();
            
            // The remaining time is read back after saving, so the countdown starts from the
            // stored end time.
            this.elapsedTime = (float) PlayerDataManager.GetStatTrainigElapsedTime();
        }

        private void FastUpgradeButton_OnClick()
        {
            var statsUpgradesPrice = PlayerDataManager.GetPlayerAvatar(0).GetStatsUpgradePrice();
            
            var currencyAmount = PlayerDataManager.GetPlayerAvatar(0).Avatar.Wallet.GetCurrencyAmount(statsUpgradesPrice.Price.First);
            if (currencyAmount >= statsUpgradesPrice.Price.Second)
            {
                this.elapsedTime = 0;
                this.trainingInProgress = false;
                if (!tutorialMode)
                {
                    PlayerDataManager.RemoveCurrency(statsUpgradesPrice.Price.First, statsUpgradesPrice.Price.Second);
                }

                PlayerDataManager.EndStatTraining(true);

                var statsUpgradeUISlots = this.GetComponentsInChildren<StatUpgradeUISlot>();
                foreach (var statUpgradeSlot in statsUpgradeUISlots)
                {
                    statUpgradeSlot.Reset(false);
                }
            }
            else
            {
                // The notice gets the shortfall. A price of 50 with 20 held reports 30.
                CurrencyNotifyActivator.Trigger(statsUpgradesPrice.Price.First, statsUpgradesPrice.Price.Second - currencyAmount);
            }
        }
    }
}
