/*
 * Fills one row of a marathon reward list for a zero-based day index. The player's marathon
 * progress decides whether the day counts as reached: reached days show the collect button and a
 * "you got" label, later days a "you will get" label. The reward is looked up by the id stored for
 * that day. Its description lists each item name with its amount, computed at avatar 0's current
 * level.
 */
using System.Text;
using PrilaVo.Framework.Data.Profiles.Marathons;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class MarathonElement : MonoBehaviour
    {
        [SerializeField]
        private Text nameText;

        [SerializeField]
        private Image icon;

        [SerializeField]
        private Text dayText;

        [SerializeField]
        private Button collectButton;

        [SerializeField]
        private Button descriptionButton;

        [SerializeField]
        private Text rewardNameText;

        [SerializeField]
        private Text rewardDescriptionText;

        [SerializeField]
        private string dayCompleteString;

        [SerializeField]
        private string dayIncompleteString;

        private MarathonProfile marathonProfile;

        public void Init(MarathonProfile marathonProfile, int day)
        {
            this.marathonProfile = marathonProfile;
            nameText.text = marathonProfile.GetLocalizedName();
            // Shown one-based: day 0 displays "1".
            dayText.text = (day + 1).ToString();

            int startMarathonDay = PlayerDataManager.GetMarathonProgress(marathonProfile);
            // Days below the progress count as reached, e.g. progress 3 marks days 0, 1 and 2.
            // Init only activates the button, so otherwise the prefab's state stands.
            if (day < startMarathonDay)
            {
                collectButton.gameObject.SetActive(true);
            }
            // If the day's id has no RewardProfileBase profile, both reward texts are hidden and
            // the icon is left unchanged.
            if (EntityProfilesDb.GetProfile(marathonProfile.Model.Rewards[day]) is RewardProfileBase rewardProfile)
            {
                icon.sprite = rewardProfile.GetSprite(PeldaTia.Framework.Data.Properties.SpriteUsageTypes.StoreUI);
                rewardNameText.text = day < startMarathonDay ? LocalizationUtility.GetText("YouGot@UIText") : LocalizationUtility.GetText("YouWillGet@UIText");
                string desc = GenerateDescription(rewardProfile);
                rewardDescriptionText.text = desc;
                // An empty description leaves nothing to show, so the description button is
                // disabled.
                if (string.IsNullOrEmpty(desc))
                {
                    descriptionButton.interactable = false;
                }
            }
            else
            {
                rewardNameText.gameObject.SetActive(false);
                rewardDescriptionText.gameObject.SetActive(false);
            }

        }
        private string GenerateDescription(RewardProfileBase rewardProfile)
        {
            StringBuilder sb = new StringBuilder();
            var rewardItems = rewardProfile.GetReward(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel(), true);
            foreach (var rewardItem in rewardItems)
            {
                var profile = EntityProfilesDb.GetProfile(rewardItem.EntityId);
                // Items whose entity id has no profile are skipped, so a reward with no known
                // items yields an empty description.
                if (profile != null)
                {
                    // One line per item, e.g. "Name X 5".
                    sb.AppendLine($"{profile.GetLocalizedName()} X {rewardItem.Amount}");
                }
            }
            return sb.ToString();
        }
    }
}
