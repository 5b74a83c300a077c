/*
 * Completes a quest target when an arena unlocks. Any unlocked arena counts under category Any;
 * otherwise only the arena whose id matches the target property's First value counts.
 */
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Properties;

namespace PrilaVo.Framework.Systems.QuestSystem
{
    public class OpenArenaQuestTarget : QuestTarget
    {
        public OpenArenaQuestTarget(QuestProfileBase questProfile, int id, QuestTargetComponent target) : base(questProfile, id, target)
        {
            PlayerDataManager.OnUnlockArena += OnUnlockArena;
        }

        public void OnUnlockArena(ArenaProfileBase profile)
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
        /// Unsubscribing here matters because OnUnlockArena calls Complete without checking whether
        /// the target is already done.
        /// </summary>
        public override void Break()
        {
            base.Break();
            PlayerDataManager.OnUnlockArena -= OnUnlockArena;
        }
    }
}
