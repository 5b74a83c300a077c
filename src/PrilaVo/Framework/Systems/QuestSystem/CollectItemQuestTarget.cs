/*
 * Counts collected items toward a quest target. It listens to PlayerDataManager.OnAddItem from
 * construction until Break.
 */
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;

namespace PrilaVo.Framework.Systems.QuestSystem
{
    public class CollectItemQuestTarget : QuestTarget
    {
        public CollectItemQuestTarget(QuestProfileBase questProfile, int id, QuestTargetComponent target) : base(questProfile, id, target)
        {
            PlayerDataManager.OnAddItem += OnCollectItem;
        }

        public void OnCollectItem(ItemProfileBase profile, int count)
        {
            // The arena-mode check applies only while a battle controller exists. Outside battle,
            // every collection counts regardless of the quest's category.
            if (BattleGenerator.GG2WaveSpawner.CurrentBattleController!=null)
            {
                var arenaModeData=PlayerDataManager.GetCurrentArenaMode(BattleGenerator.StaticBattleGenerator.CurrentArena);
                // During battle, PvP-category quests count only in PvP arenas, and all other
                // quests count only outside them.
                if (arenaModeData.Mode == PeldaTia.ArenaMode.PvP && questProfile.Model.Category != PeldaTia.QuestCategories.PvP) return;
                if (arenaModeData.Mode != PeldaTia.ArenaMode.PvP && questProfile.Model.Category == PeldaTia.QuestCategories.PvP) return;
            }
            // Each collected amount is added at once, so picking up 3 items adds 3.
            if (this.target.TargetCategory== PeldaTia.QuestTargetCategories.Any)
            {
                this.AddProgress(count);
            }
            else if (this.target.QuestTargetProperty.First == profile.Id)
            {
                this.AddProgress(count);
            }
        }

        public override void Break()
        {
            base.Break();
            PlayerDataManager.OnAddItem -= OnCollectItem;
        }
    }
}
