/*
 * Counts items taken out of the inventory through PlayerDataManager.OnRemoveItem. Each removal
 * adds its whole amount to progress.
 */
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;

namespace PrilaVo.Framework.Systems.QuestSystem
{
    public class UseItemQuestTarget : QuestTarget
    {
        public UseItemQuestTarget(QuestProfileBase questProfile, int id, QuestTargetComponent target) : base(questProfile, id, target)
        {
            PlayerDataManager.OnRemoveItem += OnUseItem;
        }

        public void OnUseItem(ItemProfileBase profile, int amount)
        {
            // With category Any, every removal counts. Otherwise only items whose id matches the
            // target property's First value count.
            if(this.target.TargetCategory== PeldaTia.QuestTargetCategories.Any)
                this.AddProgress(amount);
            else if (this.target.QuestTargetProperty.First == profile.Id)
            {
                this.AddProgress(amount);
            }
        }

        public override void Break()
        {
            base.Break();
            PlayerDataManager.OnRemoveItem -= OnUseItem;
        }
    }
}
