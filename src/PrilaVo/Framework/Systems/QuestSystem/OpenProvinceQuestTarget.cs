/*
 * Completes a quest target when a province unlocks. Any unlocked province counts under category
 * Any; otherwise only the province whose id matches the target property's First value counts.
 */
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Properties;

namespace PrilaVo.Framework.Systems.QuestSystem
{
    public class OpenProvinceQuestTarget : QuestTarget
    {
        public OpenProvinceQuestTarget(QuestProfileBase questProfile, int id, QuestTargetComponent target) : base(questProfile, id, target)
        {
            PlayerDataManager.OnUnlockProvince += OnUnlockProvince;
        }

        public void OnUnlockProvince(ProvinceProfileBase profile)
        {
            if (this.target.TargetCategory == PeldaTia.QuestTargetCategories.Any)
            {
                this.Complete();
            }
            else if (this.target.QuestTargetProperty.First == profile.Id)
            {
                this.Complete();
            }
        }

        /// <summary>
        /// Quest calls Break when the target completes, and that is what stops further Complete
        /// calls from later unlocks.
        /// </summary>
        public override void Break()
        {
            base.Break();
            PlayerDataManager.OnUnlockProvince -= OnUnlockProvince;
        }
    }
}
