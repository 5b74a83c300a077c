/*
 * Shows or hides this element each frame by whether the stat chosen by statType has pending points
 * in a running training. Update sets the CanvasGroup alpha to 1 or 0 from CheckUpgrade.
 * CheckUpgrade refreshes the training status, returns false once no training time remains, then
 * finds that stat's profile and its pending point count, writing it into addPointsText as "+ N".
 */
using System.Linq;
using PrilaVo.Framework.Profiles.Stats;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class GetStatsLastUpgrades : MonoBehaviour
    {
        [SerializeField]
        private StatTypes statType;
        [SerializeField]
        private Text addPointsText;

        private CanvasGroup canvasGroup;

        private void Awake()
        {
            canvasGroup = this.GetComponent<CanvasGroup>();
        }

        private void Update()
        {
            canvasGroup.alpha = (float)(this.CheckUpgrade() ? 1 : 0);
        }

        private bool CheckUpgrade()
        {
            PlayerDataManager.CheckTrainingStatus();
            
            if (PlayerDataManager.GetStatTrainigElapsedTime() <= 0)
                return false;
            
            var upgradesProperty = PlayerDataManager.GetStatsUpgrade();
            if (upgradesProperty != null)
            {
                // First throws if no stat profile has statType as its stat, so every configured
                // statType needs a matching profile.
                var statProfile = EntityProfilesDb.GetProfiles<StatProfileBase>().First(x => x.Stat.StatModelProperty.First == this.statType);
                var upgrade = upgradesProperty.StatsToUpgrade.Find(x => x.First == statProfile.Id);
                if (upgrade != null && upgrade.Second > 0)
                {
                    this.addPointsText.text = $"+ {upgrade.Second:0}";
                    return true;
                }
            }
            return false;
        }
    }
}
