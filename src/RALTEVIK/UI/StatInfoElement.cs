/*
 * Fills one stat row from a stat profile. The row shows the name and icon, the player's current
 * value formatted by stat type, any pending training points as a next value, and icons for the
 * stats it depends on. Init reads the remaining training time once. Update then counts it down
 * locally and shows or hides the timer, the training marker and the next value until it reaches
 * zero.
 */
using System;
using System.Linq;
using AdapterRPGtoTPC;
using DZ_RPG_Engine;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Profiles.Stats;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class StatInfoElement : MonoBehaviour
    {
        [SerializeField] 
        private Text statName;
        [SerializeField]
        private Image statImage;
        [SerializeField]
        private Text statValue = null;
        [SerializeField]
        private Text statNextValue = null;
        [SerializeField]
        private Text trainingTimeText = null;
        [SerializeField]
        private RectTransform dependantStatContainer = null;
        [SerializeField]
        private Image dependantStatImage = null;
        [SerializeField]
        private GameObject trainingMarker = null;

        /// <summary>
        /// Remaining training seconds taken from PlayerDataManager in Init and reduced by frame
        /// time in Update.
        /// </summary>
        private double statCurrentTrainingTime;

        private bool statInTraining;
        
        private void Update()
        {
            // Both conditions must hold. A stat with no pending points never shows a timer, even
            // while another stat is training.
            if (this.statCurrentTrainingTime > 0 && this.statInTraining)
            {
                this.statCurrentTrainingTime -= Time.deltaTime;
                this.trainingMarker.SetActive(true);
                var time = TimeSpan.FromSeconds(this.statCurrentTrainingTime);
                this.trainingTimeText.gameObject.SetActive(true);
                // TimeSpan.Hours wraps at 24, so 90000 seconds (25 hours) shows as 01:00:00.
                this.trainingTimeText.text = $"{time.Hours:00}:{time.Minutes:00}:{time.Seconds:00}";
                this.statNextValue.gameObject.SetActive(true);
            }
            else
            {
                this.trainingMarker.SetActive(false);
                this.statNextValue.gameObject.SetActive(false);
                this.trainingTimeText.gameObject.SetActive(false);
            }
        }

        public void Init(StatProfileBase statProfile)
        {
            if (!statProfile)
                return;
            
            this.statName.text = statProfile.GetLocalizedName();
            this.statImage.sprite = statProfile.GetSprite(PeldaTia.Framework.Data.Properties.SpriteUsageTypes.StoreUI);

            HumanCharacter[] rpgList = RPGGOTransformsManager.GetAllRPG<HumanCharacter>();
            // First throws if no player-controlled HumanCharacter exists when Init runs.
            var player = rpgList.First(x => x.ControlledByPlayer);
            
            var statBase = player.StatsController.GetStatOfType(statProfile.Stat.StatModelProperty.First);

            // A stat the player's controller lacks removes the whole row instead of showing an
            // empty one.
            if (statBase == null)
            {
                Destroy(this.gameObject);
                return;
            }
            
            var value = statBase.StatValue;
            
            statValue.text = value.ToString("0");
            // Only CritDamage and the three chance stats replace the default whole-number text.
            // Any StatTypes value not listed here throws.
            switch (statBase.Type)
            {
                case StatTypes.Misc:
                    break;
                case StatTypes.Strength:
                    break;
                case StatTypes.Vitality:
                    break;
                case StatTypes.Dexterity:
                    break;
                case StatTypes.Damage:
                    break;
                case StatTypes.CritDamage:
                    // A multiplier of 1.5 is shown as "x1.50".
                    statValue.text = $"x{value:0.00}";
                    break;
                case StatTypes.Health:
                    break;
                case StatTypes.Defense:
                    break;
                case StatTypes.CritChance:
                    // Chances are stored as fractions: 0.25 becomes "25%".
                    statValue.text = $"{value * 100}%";
                    break;
                case StatTypes.BlockChance:
                    statValue.text = $"{value * 100}%";
                    break;
                case StatTypes.AvoidChance:
                    statValue.text = $"{value * 100}%";
                    break;
                case StatTypes.Rage:
                    break;
                case StatTypes.Endurance:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            var upgrade = PlayerDataManager.GetStatsUpgrade().StatsToUpgrade.Find(x => x.First == statProfile.Id);
            // A stat counts as training only with at least one pending point.
            this.statInTraining = upgrade != null && upgrade.Second >= 1;
            if (this.statInTraining)
            {
                var time = PlayerDataManager.GetStatTrainigElapsedTime();
                this.statCurrentTrainingTime = time;
                this.statNextValue.gameObject.SetActive(true);
                // A current value of 10 with 3 pending points shows " > 13".
                this.statNextValue.text = $" > {(value + upgrade.Second):0}";
            }
            else
            {
                this.statNextValue.gameObject.SetActive(false);
            }
            
            var dependStats = statProfile.Stat.StatModelProperty.Second;
            if (dependStats.Count > 0)
            {
                foreach (var dependantStat in dependStats)
                {
                    // Each dependent stat's icon comes from its own profile, and First throws if
                    // none matches. The template image is cloned into the container and activated,
                    // so the template itself can stay hidden.
                    var dependantStatProfile = EntityProfilesDb.GetProfiles<StatProfileBase>().First(x => x.Stat.StatModelProperty.First == dependantStat.First);
                    var image = Instantiate(this.dependantStatImage, this.dependantStatContainer);
                    image.sprite = dependantStatProfile.GetSprite(PeldaTia.Framework.Data.Properties.SpriteUsageTypes.StoreUI);
                    image.gameObject.SetActive(true);
                }
            }
        }
    }
}
