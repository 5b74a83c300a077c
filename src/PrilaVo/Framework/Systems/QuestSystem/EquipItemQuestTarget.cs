/*
 * Completes a quest target as soon as an equip event matches. It listens to
 * PlayerDataManager.OnEquipItem until Break.
 */
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;

namespace PrilaVo.Framework.Systems.QuestSystem
{
    public class EquipItemQuestTarget : QuestTarget
    {
        public EquipItemQuestTarget(QuestProfileBase questProfile, int id, QuestTargetComponent target) : base(questProfile, id, target)
        {
            PlayerDataManager.OnEquipItem+= OnEquipItem;
        }

        public void OnEquipItem(EquipmentProfileBase profile)
        {
            // Complete is called directly and does not check whether the target is already done.
            // Repeat calls stop only because Quest breaks the target on completion.
            if (this.target.TargetCategory == PeldaTia.QuestTargetCategories.Any)
            {
                this.Complete();
            }
            else if (this.target.QuestTargetProperty.First == profile.Id)
            {
                this.Complete();
            }
        }

        public override void Break()
        {
            base.Break();
            PlayerDataManager.OnEquipItem -= OnEquipItem;
        }
    }
}
